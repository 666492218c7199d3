/*
 * Drives the main menu: it shows the best score and coin total, runs a gift countdown, and lets
 * the player watch a video for a coin gift. GameData pushes each countdown tick through
 * GiftTimeEvent. When a tick reaches zero, isNeedPopTanHao switches the timer display for an alert
 * icon, and only then does the gift button open the popup. The popup's video button hands control
 * to GameBridge, and the result comes back on CallBackEvent. Both events are subscribed in
 * OnEnable and removed in OnDisable. GameDataChangeEvent is subscribed once in Start, and it keeps
 * the score and coin labels current.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MainPanel : MonoBehaviour
{
    public UILabel scoreLb;

    public UILabel coinNumlb;

    public UISprite tanHaoSp;

    public UILabel caltimeShowLabel;

    public GameObject calTimeObj;

    /// <summary>
    /// True from the moment the countdown reports zero until a video reward is granted. While
    /// false, the gift button does nothing and the countdown is shown instead of the alert icon.
    /// </summary>
    private bool isNeedPopTanHao;

    public TweenScale popTweenScale;

    public UILabel giftLabel;

    /// <summary>
    /// Coins granted per watched gift video. Both "X" labels in Start show this same value.
    /// </summary>
    private int giftCoinNum = 1000;

    public UILabel vedioSuccessCoinLabel;

    public GameObject tipPop;

    public UILabel vedioSuccessLb;

    public UILabel noVedioLb;

    private void Start()
    {
        giftLabel.text = "X" + giftCoinNum;
        vedioSuccessCoinLabel.text = "X" + giftCoinNum;
        UIManager.Instance.ShowHidePanel("LoadingPanel",false,3);
        GameData.Instance.GameDataChangeEvent += HandGameDataChangeEvent;
        // HandleCallBackEvent sets the same flag again after a successful gift video, so it is
        // raised here and after every reward.
        GameData.Instance.IsNeedCaltime = true;
    }

    private void Update()
    {
        
    }

    private void OnEnable()
    {
        scoreLb.text = GameData.Instance.Score + " m";
        coinNumlb.text = GameData.Instance.CoinAllNum.ToString();
        AudioManager.Instance.ChangeBGM(1, true);
        GameBridge.Instance.CallBackEvent += HandleCallBackEvent;
        GameData.Instance.GiftTimeEvent += HandleGiftTimeEvent;
        // Rebuilds the icon/timer state and label on each enable, because tick events that arrived
        // while the panel was hidden were not received.
        UpdateGiftState();
        //刷新banner
        GameBridge.Instance.OnClickShowBanner();
    }

    private void OnDisable()
    {
        GameBridge.Instance.CallBackEvent -= HandleCallBackEvent;
        GameData.Instance.GiftTimeEvent -= HandleGiftTimeEvent;
        popTweenScale.gameObject.SetActive(false);
        tipPop.SetActive(false);

    }

    #region 礼品时间倒计时
    /// <summary>
    /// Shows exactly one of the alert icon or the timer object, chosen by isNeedPopTanHao. It then
    /// fills the timer label from GameData's current gift time.
    /// </summary>
    private void UpdateGiftState()
    {
        if (!isNeedPopTanHao)
        {
            tanHaoSp.gameObject.SetActive(false);
            calTimeObj.SetActive(true);
        }
        else
        {
            tanHaoSp.gameObject.SetActive(true);
            calTimeObj.SetActive(false);
        }
        caltimeShowLabel.text = FormatTimeShow(GameData.Instance.CurrentGiftTime);
    }

    //礼品时间倒计时回调，每秒刷新一次
    public void HandleGiftTimeEvent(int num)
    {
        // Zero is the signal that the gift is ready. Any other value only refreshes the label and
        // leaves the icon state alone.
        if (num == 0)
        {
            isNeedPopTanHao = true;
            UpdateGiftState();
        }
        else
        {
            caltimeShowLabel.text = FormatTimeShow(num) + "";
        }
    }

    /// <summary>
    /// Converts whole seconds to a zero-padded "MM:SS" string. For example, 125 gives temp 2 and
    /// temp1 5, which yields "02:05". Minutes are not capped, so 3600 gives "60:00".
    /// </summary>
    private string FormatTimeShow(int num)
    {
        int temp = num / 60;
        int temp1 = num - temp * 60;
        return (temp <= 9 ? "0" + temp : temp.ToString()) + ":" + (temp1 <= 9 ? "0" + temp1 : temp1.ToString());
    }
    #endregion

    public void OnClickGameStartBtn()
    {
        AudioManager.Instance.ChangeBGM(2, true);
        GameBridge.Instance.OnClickTriggerEvent("A_触发游戏",string.Empty);
        // The play counter is raised here for a start from the menu. OverPanel raises it again on
        // its restart path.
        GameData.Instance.PlayGameNum++;
        UIManager.Instance.ShowHidePanel("InGamePanel",true,3);
        UIManager.Instance.ShowHidePanel("MainPanel",false,3);
        GameController.Instance.ChangeCiniCamera1();
    }

    public void OnClcikShopPanelBtn()
    {
        AudioManager.Instance.PlaySoundEffect(SoundEffects.ClickBtn);
        UIManager.Instance.ShowHidePanel("ShopPanel",true,2);
    }

    public void OnClickSkinPanelBtn()
    {
        AudioManager.Instance.PlaySoundEffect(SoundEffects.ClickBtn);
        UIManager.Instance.ShowHidePanel("SkinPanel",true,2);
    }

    public void OnClickSetPanelBtn()
    {
        AudioManager.Instance.PlaySoundEffect(SoundEffects.ClickBtn);
        UIManager.Instance.ShowHidePanel("SetPanel",true,3);
    }

    //点击礼品小图标
    public void OnClickGiftBtn()
    {
        AudioManager.Instance.PlaySoundEffect(SoundEffects.ClickBtn);
        // Clicks before the countdown reaches zero are ignored apart from the click sound.
        if (isNeedPopTanHao)
        {
            //显示礼包界面
            popTweenScale.gameObject.SetActive(true);
            // The popup is rewound before playing, so its scale animation runs from the start on
            // every opening.
            popTweenScale.ResetToBeginning();
            popTweenScale.PlayForward();
            GameBridge.Instance.OnClickTriggerEvent("B_视频_礼包打开",string.Empty);
        }
    }

    //点击礼品界面中视频获取按钮
    public void OnClickPopVedioGetCoinBtn()
    {
        AudioManager.Instance.PlaySoundEffect(SoundEffects.ClickBtn);
        GameBridge.Instance.OnClickTriggerEvent("B_视频_礼包中点击",string.Empty);
        popTweenScale.gameObject.SetActive(false);
        // VedioBackType tags the pending video, so its completion returns as VedioMainGetDiamond
        // and reaches the first branch of HandleCallBackEvent.
        GameBridge.Instance.VedioBackType = CallBackType.VedioMainGetDiamond;
        GameBridge.Instance.OnClickPlayVedio();
    }

    //点击关闭礼包界面按钮
    public void OnClickClosePopBtn()
    {
        AudioManager.Instance.PlaySoundEffect(SoundEffects.ClickBtn);
        popTweenScale.gameObject.SetActive(false);
    }
    public void HandleCallBackEvent(CallBackType type, string info)
    {
        // Each branch shares tipPop. On success it shows the success text and grants coins, and
        // with no video loaded it shows the other text. Either way, WaitHideTipPop closes it after
        // 2 seconds.
        if (type == CallBackType.VedioMainGetDiamond)
        {
            //看视频成功，获取钻石
            GameData.Instance.IsNeedCaltime = true;
            // Clearing the flag and calling UpdateGiftState puts the timer back in place of the
            // alert icon.
            isNeedPopTanHao = false;
            UpdateGiftState();
            tipPop.SetActive(true);
            vedioSuccessLb.gameObject.SetActive(true);
            noVedioLb.gameObject.SetActive(false);
            // Raising CoinAllNum presumably fires GameDataChangeEvent with Diamond, and the coin
            // label is updated through HandGameDataChangeEvent.
            GameData.Instance.CoinAllNum += giftCoinNum;
            StartCoroutine(WaitHideTipPop());
            GameBridge.Instance.OnClickTriggerEvent("B_视频_礼包播放成功",string.Empty);
        }
        else if (type == CallBackType.VedioNoLoaded)
        {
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
        yield return new WaitForSeconds(2f);
        tipPop.SetActive(false);
    }
    public void HandGameDataChangeEvent(GameDataType type)
    {
        switch (type)
        {
            case GameDataType.BestScore:
                scoreLb.text = GameData.Instance.Score + "m";
                break;
            case GameDataType.Diamond:
                coinNumlb.text = GameData.Instance.CoinAllNum.ToString();
                break;
        }
    }
}
