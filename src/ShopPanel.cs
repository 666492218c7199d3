/*
 * Runs the shop screen. Once, in Start, it copies every entry from the shop data manager into
 * shopDataList. The itemObj template becomes the first item, and each further item is a clone.
 * Every item is parented to a grid and bound to its data. A click records the item as
 * currentBuyId, starts the purchase through GameBridge and shows a tip panel. The PayItem or
 * PayFailed callback then updates the tip text and applies the reward for that id. Items with
 * ShopType 0 are ad removal, and any other type grants GoodNum coins.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ShopPanel : MonoBehaviour
{
    public UILabel coinNumlb;

    public UIGrid itemParentGrid;

    public GameObject itemObj;

    List<ShopData> shopDataList = new List<ShopData>();
    List<ShopItem> itemList = new List<ShopItem>();

    private int shopDataNum;

    public GameObject tipPanel;

    public UILabel tipLabel;
    /// <summary>
    /// Only one pending purchase is tracked. A second click before the callback replaces the id
    /// that the reward will be applied to.
    /// </summary>
    private int currentBuyId;
    private void Awake()
    {
	}
    private void OnEnable()
    {
        GameBridge.Instance.CallBackEvent += HandleCallBackEvent;
        // Shows the remove-ads item as owned when ads are already disabled. This assumes that item
        // is the first in itemList, and nothing happens on the first enable, because the list is
        // filled in Start, which runs after it.
        if (GameData.Instance.IsCanPlayADS == 1)
        {
            if (itemList.Count>0)
            {
                itemList[0].UpdateRemoveAdsIcon(true);
            }
        }
	}
    private void OnDisable()
    {
        GameBridge.Instance.CallBackEvent -= HandleCallBackEvent;
	}
    void Start()
    {
        GameData.Instance.GameDataChangeEvent += HandGameDataChangeEvent;
        // The handler is called once directly so the coin label is filled before any change event
        // arrives.
        HandGameDataChangeEvent(GameDataType.Diamond);
        DataManager.m_ShopDataManager.GetData(1,0);
        shopDataNum = DataManager.m_ShopDataManager.m_ShopDataDic.Count;
        for (int i = 0; i < shopDataNum; i++)
        {
            // The dictionary is read by keys 0 through Count - 1. Each of those keys must exist,
            // or the lookup throws.
            shopDataList.Add(DataManager.m_ShopDataManager.m_ShopDataDic[i]);
        }
        InitItems();
    }

    //产生商品item
    private void InitItems()
    {
        for (int i = 0; i < shopDataNum; i++)
        {
            GameObject itemTemp = null;
            if (i == 0)
            {
                // The scene's template object itself is used as item 0, so no spare template
                // remains afterwards.
                itemTemp = itemObj;
            }
            else
            {
                itemTemp = Instantiate<GameObject>(itemObj);
            }
            if (itemTemp != null)
            {
                UIEventListener.Get(itemTemp).onClick += HandleClickEvent;
                Transform transform = itemTemp.transform;
                // Every item is reparented under the grid. repositionNow then asks the grid to lay
                // them out on its next update.
                transform.parent = itemParentGrid.transform;
                transform.localScale = Vector3.one;
                ShopItem tempScriptItem = transform.GetComponent<ShopItem>();
                if (tempScriptItem != null)
                {
                    itemList.Add(tempScriptItem);
                    tempScriptItem.Init(shopDataList[i]);
                }
            }
        }
        itemParentGrid.repositionNow = true;
    }

    public void HandleClickEvent(GameObject obj)
    {
        ShopItem shopItem = obj.GetComponent<ShopItem>();
        int id = shopItem.ID;
        // ShopItem.ID is used directly as an index into shopDataList, so each item's ID must equal
        // its position in the list.
        int shopType= shopDataList[id].ShopType;
        // A click on the ad-removal item after it has been bought is ignored.
        if (shopType == 0 && GameData.Instance.IsCanPlayADS==1)
        {
            //购买广告开关，且已经购买
            return;
        }
        GameBridge.Instance.OnClickTriggerEvent("F_点击购买", "购买商品"+ id);
        currentBuyId = id;
        tipLabel.text = "Purchasing...";
        GameBridge.Instance.OnClickBuy(shopDataList[id].Iap);
        tipPanel.SetActive(true);
    }

    //点击关闭按钮
    public void OnClickClose()
    {
        UIManager.Instance.ShowHidePanel("ShopPanel",false,3);
    }

    public void HandleCallBackEvent(CallBackType type, string info)
    {
        if (type == CallBackType.PayItem)
        {
            ShopData data = shopDataList[currentBuyId];
            tipLabel.text = "Successful purchase";
            // ShopType 0 marks the item as owned and turns ads off through GameBridge. Any other
            // type adds GoodNum coins, which refreshes coinNumlb through HandGameDataChangeEvent.
            if (data.ShopType == 0)
            {
                //关闭广告
                itemList[currentBuyId].UpdateRemoveAdsIcon(true);
                GameBridge.Instance.IsCanPlayAds = 1;
            }
            else
            {
                //获得钻石
                GameData.Instance.CoinAllNum += data.GoodNum;
            }
            GameBridge.Instance.OnClickTriggerEvent("F_点击购买", "购买商品" + currentBuyId+"成功");
            StartCoroutine(WaitHideTipPanel());
        }
        else if (type == CallBackType.PayFailed)
        {
            tipLabel.text = "Failed purchase";
            StartCoroutine(WaitHideTipPanel());
        }
    }

    System.Collections.IEnumerator WaitHideTipPanel()
    {
        yield return new WaitForSeconds(1f);
        tipPanel.SetActive(false);
    }
    public void HandGameDataChangeEvent(GameDataType type)
    {
        switch (type)
        {
            case GameDataType.BestScore:
                break;
            case GameDataType.Diamond:
                coinNumlb.text = string.Empty+ GameData.Instance.CoinAllNum;
                break;
        }
    }
}
