/*
 * UI cell for one shop entry. Init copies a ShopData into the icon sprite and the labels and keeps
 * its ID. Type 1 entries show their quantity and hide the remove-ads mark. Other types hide the
 * quantity.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour {


    public UISprite shopIcon_sp;
    public UILabel goodNum_lb;
    public UILabel price_lb;
    public UISprite rightIcon;

    
    private int id;

    public int ID
    {
        get { return id; }
        set { id = value; }
    }
	void Start ()
    {
      
	}

	
	void Update ()
    {
	
	}

    public void Init(ShopData data)
    {
        int shopType = data.ShopType;
        switch (shopType)
        {
            case 1:
                goodNum_lb.gameObject.SetActive(true);
                goodNum_lb.text = string.Empty + data.GoodNum;
                UpdateRemoveAdsIcon(false);
                break;
            default:
                goodNum_lb.gameObject.SetActive(false);
                // The mark is shown only when IsCanPlayADS is 1; otherwise it keeps whatever state
                // it already had.
                if (GameData.Instance.IsCanPlayADS == 1)
                    UpdateRemoveAdsIcon(true);
                break;
        }


        shopIcon_sp.spriteName = data.PrefabName;
        // The price is shown as "$" followed by the float's default string form.
        price_lb.text = "$"+data.Price;
        id = data.ID;

    }
   
    //更新去广告的状态
    public void UpdateRemoveAdsIcon(bool showOrHide)
    {
        rightIcon.gameObject.SetActive(showOrHide);
    }



}
