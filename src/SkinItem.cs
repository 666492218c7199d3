/*
 * UI cell for one skin in the bag panel. Init copies the record's type, ID, icon name and unlock
 * price into the cell. UpdateLockState and UpdateSelectState then show or hide the lock and switch
 * between the selected and default sprites.
 */
using UnityEngine;

public class SkinItem : MonoBehaviour
{


    public UISprite itemBg;
    public UISprite skinIcon;
    public UISprite lockIcon;
    public UILabel unlockNum;
    public UISprite priceBg;
    public UISprite equipSp;

    private int id;

    public int ID
    {
        get { return id; }
        set { id = value; }
    }
    private int skinType;

    public int SkinType
    {
        get { return skinType; }
        set { skinType = value; }
    }
    
    void Start ()
    {
	    
	}
	

	void Update ()
    {
	
	}

    public void Init(SkinData data)
    {
        skinType = data.SkinType;
        id = data.ID;

        skinIcon.spriteName = data.PrefabName;

        // The unlock price is shown as a plain integer, with no currency prefix.
        unlockNum.text = data.UnlockDiamondNum.ToString();
    }

    //根据解锁状态改变显示状态
    public void UpdateLockState(int state)
    {
        // Only state 1 hides the lock; any other value, including 0, shows it.
        if (state == 1)
            lockIcon.gameObject.SetActive(false);
        else
            lockIcon.gameObject.SetActive(true);

    }

    //更新选中状态
    public void UpdateSelectState(bool isSelected)
    {
        if (isSelected)
        {
            // Selection swaps both background sprites and shows the equipped mark together. The
            // else branch reverses all three.
            itemBg.spriteName = "BagPanel_selected";
            equipSp.gameObject.SetActive(true);
            priceBg.spriteName = "BagPanel_selectBg";
            
        }else
        {
            itemBg.spriteName = "BagPanel_noSelect";
            equipSp.gameObject.SetActive(false);
            priceBg.spriteName = "BagPanel_default";
        }
    }
    


}
