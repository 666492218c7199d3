/*
 * Runs the skin shop for two categories, cloth and rope, each with its own data, item and lock
 * lists. Start reads coins, skin data, the saved selections and the lock states from GameData and
 * DataManager, then builds one grid item per skin. HandleClickEvent either selects an unlocked
 * skin or spends coins to unlock it, and pushes the new selection and lock list back to GameData.
 * When coins run short, a pop offers a rewarded video or the shop, and video results arrive
 * through GameBridge.CallBackEvent, which is subscribed only while the panel is enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;





public class SkinPanel : MonoBehaviour
{
    public UILabel coinNumlb;


    public GameObject clothObj;
    public GameObject ropeObj;

    public UIGrid clothGrid;
    public UIGrid ropeGrid;

    public UISprite clothSp;
    public UISprite ropeSp;

    private int clothNum;
    private int ropeNum;

    public GameObject clothItemObj;
    public GameObject ropeItemObj;

    private List<SkinData> clothDataList = new List<SkinData>();
    private List<SkinItem> clothItemList = new List<SkinItem>();

    private List<SkinData> ropeDataList = new List<SkinData>();
    private List<SkinItem> ropeItemList = new List<SkinItem>();

    /// <summary>
    /// Lock state per item: 0 is locked, and HandleClickEvent treats any other value as unlocked; a
    /// purchase sets the entry to 1.
    /// </summary>
    private List<int> clothLockInfoList = new List<int>();
    private List<int> ropeLockInfoList = new List<int>();

    private int currentSelectClothId;
    private int currentSelectRopeId;

    public GameObject popObj;

    public UILabel vedioCoinNumLb;

    /// <summary>
    /// Coins added after a completed video; Start also writes this amount into both video labels.
    /// </summary>
    private int vedioCanGetCoinNum=500;

    public GameObject tipPop;
    public UILabel noVedioLb;
    public UILabel vedioSuccessLb;
    public UILabel vedioAwardNumLb;

    /// <summary>
    /// Write-only; setting it updates the local field and GameData.CurrentClothId together so
    /// GameData holds the new choice.
    /// </summary>
    public int CurrentSelectClothId
    {
        set
        {
            currentSelectClothId = value;
            GameData.Instance.CurrentClothId = value;
        }
    }

    public int CurrentSelectRopeId
    {
        set
        {
            currentSelectRopeId = value;
            GameData.Instance.CurrentRopeId = value;
        }
    }

	// Use this for initialization
	void Start ()
    {

        GameData.Instance.GameDataChangeEvent += HandGameDataChangeEvent;

	    // Calls the handler once directly so the coin label shows the current balance before any
	    // change event arrives.
	    HandGameDataChangeEvent(GameDataType.Diamond);

        vedioCoinNumLb.text = "X" + vedioCanGetCoinNum;
        vedioAwardNumLb.text = "X" + vedioCanGetCoinNum;

        UpdateBtnColor(true);


        // GetData runs before the dictionary is read; the loop then looks up entries 0 through
        // Count-1, so the data must be stored under those consecutive keys.
        DataManager.m_SkinDataManager.GetData(1, 0);

        clothNum = DataManager.m_SkinDataManager.m_SkinDataDic.Count;
        for (int i = 0; i < clothNum; i++)
        {
            clothDataList.Add(DataManager.m_SkinDataManager.m_SkinDataDic[i]);
        }

        DataManager.m_RopeDataManager.GetData(1, 0);

        ropeNum = DataManager.m_RopeDataManager.m_SkinDataDic.Count;
        for (int i = 0; i < ropeNum; i++)
        {
            ropeDataList.Add(DataManager.m_RopeDataManager.m_SkinDataDic[i]);
        }

        // Copied straight into the fields, not through the setters, so nothing is written back to
        // GameData here.
        currentSelectClothId = GameData.Instance.CurrentClothId;
        currentSelectRopeId = GameData.Instance.CurrentRopeId;

        // ------------------analysis data--------
        clothLockInfoList = GameData.Instance.AnalysisClothLockData(clothNum);
        // Both init methods index these lists by item position, so each needs at least clothNum or
        // ropeNum entries.
        ropeLockInfoList = GameData.Instance.AnalysisRopeLockData(ropeNum);
        //--------------end------

        InitClothItems();
        // The init methods highlight the item at the saved selection id, so the ids and lock lists
        // must be loaded before this point.
        InitRopeItems();
	}



    // Update is called once per frame
    void Update ()
	{
	
	}

    /// <summary>
    /// Subscribing here and removing the handler in OnDisable means video results reach this panel
    /// only while it is shown.
    /// </summary>
    void OnEnable()
    {
        GameBridge.Instance.CallBackEvent += HandleCallBackEvent;
    }

    void OnDisable()
    {
        GameBridge.Instance.CallBackEvent -= HandleCallBackEvent;
        // Closing both overlays on disable means the panel reopens without a stale pop or tip.
        popObj.SetActive(false);

        tipPop.SetActive(false);
    }

    // ------------------------------init---------------

    private void InitClothItems()
    {
        for (int i = 0; i < clothNum; i++)
        {
            GameObject objClone = null;

            // The template already in the scene becomes item 0 and every other item is a clone of
            // it, so 3 skins give the template plus 2 clones.
            if (i == 0)
            {
                objClone = clothItemObj;
            }
            else
            {
                objClone = Instantiate(clothItemObj);
            }

            if (objClone != null)
            {
                UIEventListener.Get(objClone).onClick += HandleClickEvent;

                Transform itemTrans = objClone.transform;

                // Setting parent keeps the world scale, so localScale is reset to one to fit the
                // grid.
                itemTrans.parent = clothGrid.transform;

                itemTrans.localScale = Vector3.one;

                SkinItem scriptPointer = itemTrans.GetComponent<SkinItem>();

                // An item without SkinItem would be left out of clothItemList and shift the
                // indices that later lookups rely on.
                if (scriptPointer != null)
                {
                    clothItemList.Add(scriptPointer);

                    scriptPointer.Init(clothDataList[i]);

                    scriptPointer.UpdateLockState(clothLockInfoList[i]);
                }
            }
        }

        // Asks the grid to lay out the newly added children.
        clothGrid.repositionNow = true;

        // Throws if the saved cloth id is not below the number of items.
        clothItemList[currentSelectClothId].UpdateSelectState(true);
    }

    private void InitRopeItems()
    {
        for (int i = 0; i < ropeNum; i++)
        {
            GameObject objClone = null;

            if (i == 0)
            {
                objClone = ropeItemObj;
            }
            else
            {
                objClone = Instantiate(ropeItemObj);
            }

            if (objClone != null)
            {
                UIEventListener.Get(objClone).onClick += HandleClickEvent;

                Transform itemTrans = objClone.transform;

                itemTrans.parent = ropeGrid.transform;

                itemTrans.localScale = Vector3.one;

                SkinItem scriptPointer = itemTrans.GetComponent<SkinItem>();

                if (scriptPointer != null)
                {
                    ropeItemList.Add(scriptPointer);

                    scriptPointer.Init(ropeDataList[i]);

                    scriptPointer.UpdateLockState(ropeLockInfoList[i]);
                }
            }
        }

        ropeItemList[currentSelectRopeId].UpdateSelectState(true);

        ropeGrid.repositionNow = true;
    }

    /// <summary>
    /// Looks up the clicked item's ID and indexes the data, item and lock lists with it, so each ID
    /// must match its item's position. Example: locked cloth 3 costing 200 with 500 coins unlocks
    /// item 3, drops coins to 300, unhighlights the old item, changes the player skin, selects and
    /// highlights 3, and stores the lock list.
    /// </summary>
    public void HandleClickEvent(GameObject obj)
    {
        SkinItem scriptPointer = obj.GetComponent<SkinItem>();

        int id = scriptPointer.ID;

        // SkinType 0 is cloth; any other value takes the rope branch.
        int type = scriptPointer.SkinType;


        if (type == 0)
        {
            int state = clothLockInfoList[id];

            if (state == 0)
            {
                int needDiamondNum = clothDataList[id].UnlockDiamondNum;

                if (GameData.Instance.CoinAllNum >= needDiamondNum)
                {
                    clothItemList[id].UpdateLockState(1);

                    GameData.Instance.CoinAllNum = GameData.Instance.CoinAllNum - needDiamondNum;

                    // Must run before CurrentSelectClothId changes, because afterwards
                    // currentSelectClothId points at the new item.
                    clothItemList[currentSelectClothId].UpdateSelectState(false);

                    GameController.Instance.ChangePlayerSkin(id);

                    CurrentSelectClothId = id;

                    clothItemList[currentSelectClothId].UpdateSelectState(true);

                    clothLockInfoList[id] = 1;

                    // Assigns the whole local list back to GameData so the unlock is recorded
                    // there as well as locally.
                    GameData.Instance.Cloth_lock_list = clothLockInfoList;
                }
                else
                {
                    // Not enough coins: the offer pop opens and the tip is hidden so the two
                    // overlays do not show together.
                    popObj.SetActive(true);

                    tipPop.SetActive(false);
                }
            }
            else
            {
                // Already unlocked: picking the selected item again just unhighlights and
                // rehighlights it.
                clothItemList[currentSelectClothId].UpdateSelectState(false);

                GameController.Instance.ChangePlayerSkin(id);

                CurrentSelectClothId = id;

                clothItemList[currentSelectClothId].UpdateSelectState(true);

            }
        }
        else
        {
            // Mirrors the cloth branch with the rope lists, ChangeRopeSkin and Rope_lock_list.
            int state = ropeLockInfoList[id];

            if (state == 0)
            {
                int needDiamondNum = ropeDataList[id].UnlockDiamondNum;

                if (GameData.Instance.CoinAllNum >= needDiamondNum)
                {
                    ropeItemList[id].UpdateLockState(1);

                    GameData.Instance.CoinAllNum = GameData.Instance.CoinAllNum - needDiamondNum;

                    ropeItemList[currentSelectRopeId].UpdateSelectState(false);

                    GameController.Instance.ChangeRopeSkin(id);

                    CurrentSelectRopeId = id;

                    ropeItemList[currentSelectRopeId].UpdateSelectState(true);

                    ropeLockInfoList[id] = 1;

                    GameData.Instance.Rope_lock_list = ropeLockInfoList;
                }
                else
                {
                    popObj.SetActive(true);
                    tipPop.SetActive(false);
                }
            }
            else
            {
                ropeItemList[currentSelectRopeId].UpdateSelectState(false);

                GameController.Instance.ChangeRopeSkin(id);

                CurrentSelectRopeId = id;

                ropeItemList[currentSelectRopeId].UpdateSelectState(true);
            }
        }
    }

    //更新标签按钮状态
    private void UpdateBtnColor(bool isCloth)
    {
        // Swaps sprite names on both tab backgrounds and on their first child icons, so each tab
        // needs a UISprite as child 0.
        if (isCloth)
        {
            clothSp.spriteName = "BagPanel_signSelect";
            ropeSp.spriteName = "BagPanel_signNoSelect";

            clothSp.transform.GetChild(0).GetComponent<UISprite>().spriteName = "BagPanel_clothSelect";
            ropeSp.transform.GetChild(0).GetComponent<UISprite>().spriteName = "BagPanel_ropeNoSelect";

        }
        else
        {
            clothSp.spriteName = "BagPanel_signNoSelect";
            ropeSp.spriteName = "BagPanel_signSelect";

            clothSp.transform.GetChild(0).GetComponent<UISprite>().spriteName = "BagPanel_clothNoSelect";
            ropeSp.transform.GetChild(0).GetComponent<UISprite>().spriteName = "BagPanel_ropeSelect";
        }
    }


    public void OnClickClose()
    {
        // Mode 3 makes UIManager deactivate the panel without a tween.
        UIManager.Instance.ShowHidePanel("SkinPanel",false,3);
    }

    public void OnClickClothBtn()
    {
       
        AudioManager.Instance.PlaySoundEffect(SoundEffects.ClickBtn);

        clothObj.SetActive(true);
        ropeObj.SetActive(false);
        UpdateBtnColor(true);
    }

    public void OnClickRopeBtn()
    {
       
        AudioManager.Instance.PlaySoundEffect(SoundEffects.ClickBtn);

        clothObj.SetActive(false);
        ropeObj.SetActive(true);
        UpdateBtnColor(false);
    }
    public void OnClickClosePopBtn()
    {
        popObj.SetActive(false);
    }

   //弹出框的点击事件
    public void OnClickPopVedioGetCoinBtn()
    {
      
        // The pop closes before the video is requested.
        popObj.SetActive(false);

        GameBridge.Instance.OnClickTriggerEvent("C_视频_皮肤金币不足", string.Empty);

        // Set before the video is requested; HandleCallBackEvent adds the coins when a callback
        // arrives with this type.
        GameBridge.Instance.VedioBackType = CallBackType.VedioSkinDiamondNotEnough;

        //调用观看视频广告
        GameBridge.Instance.OnClickPlayVedio();
    }

    public void OnClickPopShopToGetCoinBtn()
    {
       
        // Opens the shop with the scale tween (2), then hides this panel without a tween (3).
        UIManager.Instance.ShowHidePanel("ShopPanel",true,2);
        UIManager.Instance.ShowHidePanel("SkinPanel",false,3);
       
    }


    //返回结果处理
    public void HandleCallBackEvent(CallBackType type,string info)
    {
        // Video finished: shows the success label, adds vedioCanGetCoinNum (500) coins and hides
        // the tip after 2 seconds.
        if (type == CallBackType.VedioSkinDiamondNotEnough)
        {
            tipPop.SetActive(true);

            vedioSuccessLb.gameObject.SetActive(true);

            noVedioLb.gameObject.SetActive(false);

            GameData.Instance.CoinAllNum += vedioCanGetCoinNum;

            StartCoroutine(WaitHideTipPop());

            GameBridge.Instance.OnClickTriggerEvent("C_视频_皮肤金币_不足播放成功", string.Empty);
        }
        else if (type == CallBackType.VedioNoLoaded)
        {
            // No video loaded: shows the tip with the no-video label instead, and grants no coins.
            tipPop.SetActive(true);

            vedioSuccessLb.gameObject.SetActive(false);

            noVedioLb.gameObject.SetActive(true);

            StartCoroutine(WaitHideTipPop());
        }
        else if (type == CallBackType.VedioReward)
        {
        }
    }

    IEnumerator WaitHideTipPop()
    {
        yield return new WaitForSeconds(2.0f);

        // Only hides the tip; the labels keep whichever one was last shown active.
        tipPop.SetActive(false);
    }

    //数据发生变化
    public void HandGameDataChangeEvent(GameDataType type)
    {
        if (type == GameDataType.BestScore)
        {
        }
        else if (type == GameDataType.Diamond)
        {
            // Prefixing string.Empty turns the int balance into the label text.
            coinNumlb.text = string.Empty + GameData.Instance.CoinAllNum;
        }
    }

}
