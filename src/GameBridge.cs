/*
 * Connects game code to native Android ads, purchases, sharing and event logging. Each request
 * calls a static method through the current UnityPlayer activity. Results return through public
 * single-string methods, which raise CallBackEvent. VedioBackType, ShareBackType and InserType
 * choose which CallBackType a later result reports, so callers set them before starting a request.
 * In test mode, and on desktop for video, purchase and share, results are simulated at once; on
 * iPhone the request methods return without acting. The object survives scene loads and is reached
 * through a static Instance set in Awake.
 */
using UnityEngine;

public class GameBridge : MonoBehaviour {
    private static GameBridge instance;
    /// <summary>
    /// info carries the item id for PayItem and PayFailed and is empty for every other event raised
    /// here.
    /// </summary>
    public delegate void CallBackHandle(CallBackType type, string info);
    public event CallBackHandle CallBackEvent;

    public static GameBridge Instance
    {
        get
        {
            return instance;
        }
    }
    public bool isTest;
    /// <summary>
    /// Fetched in Awake on Android; every native call fetches it again if it is still null.
    /// </summary>
    private AndroidJavaClass unityClass;
    private AndroidJavaObject currentActivity;
    private static string UNITY_CLASS = "com.unity3d.player.UnityPlayer";

    //视频类型
    private CallBackType vedioBackType;

    /// <summary>
    /// Reported to listeners once a video has produced both its ready and its finished results.
    /// </summary>
    public CallBackType VedioBackType
    {
        get
        {
            return vedioBackType;
        }

        set
        {
            vedioBackType = value;
        }
    }
    //分享类型
    private CallBackType shareBackType;
    /// <summary>
    /// Reported by ShareSuccess.
    /// </summary>
    public CallBackType ShareBackType
    {
        get
        {
            return shareBackType;
        }

        set
        {
            shareBackType = value;
        }
    }
    
    private CallBackType inserType;
    /// <summary>
    /// Reported by every InserComplete outcome, including the ones raised when no ad is shown, so
    /// callers can carry on the same way.
    /// </summary>
    public CallBackType InserType
    {
        get
        {
            return inserType;
        }

        set
        {
            inserType = value;
        }
    }
    private bool isClickRestoreBuy;
    /// <summary>
    /// Once true, each later PayComplete turns ads off; nothing in this class clears it again.
    /// </summary>
    public bool IsClickRestoreBuy
    {
        get
        {
            return isClickRestoreBuy;
        }

        set
        {
            isClickRestoreBuy = value;
        }
    }

    private int isCanPlayAds;
    /// <summary>
    /// A value of 1 means ads are off. The setter hides the banner before storing the value because
    /// OnClickHideBanner returns early once isCanPlayAds is 1, so reversing the order would leave
    /// the banner up. The value is also written through to GameData, which saves it.
    /// </summary>
    public int IsCanPlayAds
    {
        get
        {
            return isCanPlayAds;
        }

        set
        {
            OnClickHideBanner();
            isCanPlayAds = value;
            GameData.Instance.IsCanPlayADS = value;
        }
    }
    /// <summary>
    /// Counts the ready and finished results since the last OnClickPlayVedio; the reward fires when
    /// it reaches 2.
    /// </summary>
    private int vedioJudgeNum;
    private string shareUrl = "https://image.baidu.com/search/detail?ct=503316480&z=0&ipn=d&word=yezi&hs=2&pn=1&spn=0&di=212653463440&pi=0&rn=1&tn=baiduimagedetail&is=0%2C0&ie=utf-8&oe=utf-8&cl=2&lm=-1&cs=108951881%2C697333436&os=3864784765%2C3260745692&simid=3432287160%2C456746889&adpicid=0&lpn=0&ln=30&fr=ala&fm=&sme=&cg=&bdtype=0&oriquery=yezi&objurl=http%3A%2F%2Fb-ssl.duitang.com%2Fuploads%2Fitem%2F201602%2F01%2F20160201171024_C32u5.jpeg&fromurl=ippr_z2C%24qAzdH3FAzdH3Fooo_z%26e3B17tpwg2_z%26e3Bv54AzdH3Fks52AzdH3F%3Ft1%3Dcdbmabdbm&gsm=0&islist=&querylist=";
    private void Awake()
    {
        //视频类型至初始化为空
        vedioBackType = CallBackType.None;
        shareBackType = CallBackType.None;
        instance = this;
        // Awake assigns instance every time, so a copy awakened later replaces the static
        // reference.
        DontDestroyOnLoad(gameObject);
        if (Application.platform == RuntimePlatform.Android)
        {
            unityClass = new AndroidJavaClass(UNITY_CLASS);
            currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
         
        }
    }
    
	void Start () {
        // Relies on GameData.Instance having been set in GameData's Awake.
        isCanPlayAds = GameData.Instance.IsCanPlayADS;
    }
    
    void Update () {
		
	}
    /// <summary>
    /// Returns the native answer as a string on Android and "true" on every other platform or in
    /// test mode.
    /// </summary>
    public string SureIsCanPlayVedio()
    {
        if (isTest)
        {
            return "true";
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            if (currentActivity == null)
            {
                unityClass = new AndroidJavaClass(UNITY_CLASS);
                currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
            }
          // CallStatic invokes a static Java method of the activity's class.
          return  currentActivity.CallStatic<string>("IsCanPlayVedio", new object[] { });
        }
        else
            if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return "true";
        }
        return "true";
    }

    /// <summary>
    /// 点击播放视频(视频回调)
    /// </summary>
    public void OnClickPlayVedio()
    {
        // Resets the counter so this playback needs its own two results before the reward fires.
        vedioJudgeNum = 0;
        if (isTest)
        {
            // Simulates the native sequence of ready then finished, which brings the counter to 2
            // and raises the reward.
            VedioComplete("0");
            VedioComplete("1");
            return;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            if (currentActivity == null)
            {
                unityClass = new AndroidJavaClass(UNITY_CLASS);
                currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
            }
            // The outcome arrives later through VedioComplete.
            currentActivity.CallStatic("ShowVedioAd", new object[] { });
        }
        else
            if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return;
        }
        else
        {
            VedioComplete("0");
            VedioComplete("1");
        }
    }
    public void OnClickPlayInserAd()
    {
        if (isTest)
        {
            InserComplete("1");
            return;
        }
        // The checks run in this order: ads off, then the first game (PlayGameNum must exceed 1),
        // then the 30-second cooldown. Each failure reports InserComplete("2") so callers proceed
        // without an ad.
        if (isCanPlayAds==1)
        {
            InserComplete("2");
            return;
        }
        if (GameData.Instance.PlayGameNum > 1)
        {
            if (!GameData.Instance.IsCanPlayInserAds)
            {

                InserComplete("2");
                return;
            }
        }
        else
        {
            InserComplete("2");
            return;
        }
      
        OnClickTriggerEvent("H_播放插屏", string.Empty);
        if (Application.platform == RuntimePlatform.Android)
        {
            if (currentActivity == null)
            {
                unityClass = new AndroidJavaClass(UNITY_CLASS);
                currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
            }
            currentActivity.CallStatic("ShowInserAd", new object[] { });
        }
        else
            if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return;
        }
        else
        {
            // On desktop outside test mode the interstitial path only logs, and no InserComplete
            // is raised.
            Debug.Log("play Inser");
           
        }   
    }

    // ShowBannerAd--显示Banner广告
    public void OnClickShowBanner()
    {
        // The banner is skipped in test mode and when ads are off.
        if (isTest)
        {
            return;
        }
        if (isCanPlayAds == 1)
        {
            return;
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            if (currentActivity == null)
            {
                unityClass = new AndroidJavaClass(UNITY_CLASS);
                currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
            }
            currentActivity.CallStatic("ShowBannerAd", new object[] {  });
        }
        else
            if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return;
        }
        else
        {
            Debug.Log("show banner");
        }
    }
    // HideBannerAd--隐藏Banner广告
    public void OnClickHideBanner()
    {
        if (isTest)
        {
            return;
        }
        if (isCanPlayAds == 1)
        {
            return;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            if (currentActivity == null)
            {
                unityClass = new AndroidJavaClass(UNITY_CLASS);
                currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
            }
            currentActivity.CallStatic("HideBannerAd", new object[] { });
        }
        else
            if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return;
        }
        else
        {
            Debug.Log("hide bannaer");
        }
    }

    /// <summary>
    /// 点击支付
    /// </summary>
    public void OnClickBuy(string iap)
    {
        if (isTest)
        {
            PayComplete(iap);
            return;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            if (currentActivity == null)
            {
                unityClass = new AndroidJavaClass(UNITY_CLASS);
                currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
            }
             // The result comes back through PayComplete or PayFailed with the item id.
             currentActivity.CallStatic("PayForItem",new object[] {iap });
        }
        else
            if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return;
        }
        else
        {
            Debug.Log("PayForItem");
            // Desktop simulates a successful purchase.
            PayComplete(iap);
        }
    }
    
    public void OnRestoreBuy()
    {
        // The flag is set first so the PayComplete produced by the restore turns ads off.
        isClickRestoreBuy = true;
        if (isTest)
        {
            // Test mode restores the fixed item id "speed001".
            PayComplete("speed001");
            return;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
           
        }
        else
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            
        }
    }
    /// <summary>
    /// 埋点---开始关卡
    /// </summary>
    /// <param name="eventName"></param>
    public void OnClickStartMission(string eventName)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (currentActivity == null)
            {
                unityClass = new AndroidJavaClass(UNITY_CLASS);
                currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
            }
            currentActivity.CallStatic("TDStartMission", new object[] { eventName });
        }
        else
            if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return;
        }
        else
        {
            Debug.Log("TDStartMission");
        }
    }
    /// <summary>
    /// 埋点---关卡失败
    /// </summary>
    /// <param name="eventName"></param>
    public void OnClickMissionFailure(string eventName)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (currentActivity == null)
            {
                unityClass = new AndroidJavaClass(UNITY_CLASS);
                currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
            }
            currentActivity.CallStatic("TDMissionFailed", new object[] { eventName });
        }
        else
            if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return;
        }
        else
        {
            Debug.Log("TDMissionFailed");
        }
    }
    public void OnClickTriggerEvent(string eventName, string paraName)
    {
        if (isTest)
        {
            return;
        }
        // Only an empty string is replaced with the default label; null is passed through
        // unchanged.
        if (paraName == string.Empty)
        {
            paraName = "事件触发";
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            if (currentActivity == null)
            {
                unityClass = new AndroidJavaClass(UNITY_CLASS);
                currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
            }
            currentActivity.CallStatic("TDTriggerEvent", new object[] { eventName, paraName });
        }
        else
            if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return;
        }
        else
        {
            Debug.Log("TDTriggerEvent");
        }
    }
    public void OnClickShare()
    {
        if (isTest)
        {
            ShareSuccess();
            return;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            if (currentActivity == null)
            {
                unityClass = new AndroidJavaClass(UNITY_CLASS);
                currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
            }
            // Passes the stored shareUrl to the native share call.
            currentActivity.CallStatic("FBShare", new object[] { shareUrl });
        }
        else
            if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return;
        }
        else
        {
            Debug.Log("FBShare");
            ShareSuccess();
        }
    }
    /// <summary>
    /// 视频播放(0-为准备完成，1-播放结束,2-播放失败)
    /// </summary>
    /// <param name="vedioInfo"></param>
    public void VedioComplete(string vedioInfo)
    {
        // With no subscriber the whole result is ignored, and the counter is not advanced either.
        if (CallBackEvent != null)
        {
            // "0" and "1" each raise the counter, and the reward fires on reaching 2 in either
            // order. Example: "0" gives 1 and nothing fires; then "1" gives 2, raising VedioClosed
            // and then the reward. "2" reports VedioNoLoaded and leaves the counter unchanged.
            if (vedioInfo == "0")
            {
                vedioJudgeNum++;
                if (vedioJudgeNum == 2)
                {
                    CallBackEvent(vedioBackType, string.Empty);
                }                
            }
            else
                if (vedioInfo == "1")
            {
                vedioJudgeNum++;
                CallBackEvent(CallBackType.VedioClosed, string.Empty);
                if (vedioJudgeNum == 2)
                {
                    CallBackEvent(vedioBackType, string.Empty);
                }               
            }
            else
                if (vedioInfo == "2")
            {
                CallBackEvent(CallBackType.VedioNoLoaded, string.Empty);
            }           
        }
    }
    /// <summary>
    /// 插屏广告播放(0-准备完成，1-播放结束,2-广告尚未准备好，回退到游戏中。)
    /// </summary>
    /// <param name="inserInfo"></param>
    public void InserComplete(string inserInfo)
    {
        if (CallBackEvent != null)
        {
            // "0", "1" and "2" all report inserType; any other string is ignored.
            if (inserInfo=="0")
            {
                CallBackEvent(inserType, string.Empty);
            }
            else
                if (inserInfo=="1")
            {
                OnClickTriggerEvent("H_插屏关闭", string.Empty);
                // Switching the flag from true to false starts GameData's 30-second cooldown
                // before the next interstitial.
                GameData.Instance.IsCanPlayInserAds = false;
                CallBackEvent(inserType, string.Empty);
            }
            else
                if (inserInfo == "2")
            {
                CallBackEvent(inserType, string.Empty);
            }
        }
    }
    /// <summary>
    /// 支付完成
    /// </summary>
    /// <param name="Str"></param>
    public void PayComplete(string Str)
    {
        if (isClickRestoreBuy)
        {
            // Goes through the property setter, so the banner is hidden and the flag is saved
            // before the purchase event fires.
            IsCanPlayAds = 1;
        }
        if (CallBackEvent != null)
        {
            CallBackEvent(CallBackType.PayItem,Str);
        }
    }
    /// <summary>
    /// 支付失败
    /// </summary>
    /// <param name="Str"></param>
    public void PayFailed(string Str)
    {
        if (CallBackEvent != null)
        {
            CallBackEvent(CallBackType.PayFailed, Str);
        }
    }
    /// <summary>
    /// 分享成功
    /// </summary>
    public void ShareSuccess()
    {
        if (CallBackEvent != null)
        {
            CallBackEvent(shareBackType,string.Empty);
        }
        
    }
    public void ReturnLanguage(string lanStr)
    {
        // Replaces GameData's text array with the LanguageData result for the given language
        // string.
        GameData.Instance.textArray = LanguageData.GetTextData(lanStr);
    }
}
