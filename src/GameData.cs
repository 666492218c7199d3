/*
 * Holds player progress and settings and saves them to PlayerPrefs. This covers coins, best score,
 * selected and unlocked skins, sound and vibration switches, ad flags and a gift countdown. Awake
 * loads everything through Init except the lock lists, which load on first request with the
 * catalogue size. Most setters store the field and save at once; coins and the sound switches also
 * raise GameDataChangeEvent. Update counts the gift timer down once a second and raises
 * GiftTimeEvent. The object sets a static Instance and survives scene loads unless isTest is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameData : MonoBehaviour {
    public bool isTest;
    public delegate void GameDataChangeHandle(GameDataType type);
    public event GameDataChangeHandle GameDataChangeEvent;

    public delegate void GiftTimeHandle(int num);
    public event GiftTimeHandle GiftTimeEvent;
    private static GameData instance;
    public static GameData Instance
    {
        get
        {
            return instance;
        }
    }

    public string[] textArray;
    #region 金币钻石
    //是否第一次玩游戏
    private int isFirstPlayGame;
    public int IsFirstPlayGame
    {
        get
        {
            return isFirstPlayGame;
        }

        set
        {
            isFirstPlayGame = value;
            SaveFirstGame(1);
        }
    }
    //是否可以播放广告（购买去广告会判定为真）
    private int isCanPlayADS;
    public int IsCanPlayADS
    {
        get
        {
            return isCanPlayADS;
        }

        set
        {
            isCanPlayADS = value;
            SaveIsCanPlayADS(1);
        }
    }

    /// <summary>
    /// Countdown length in ticks of about one second, so 600 is roughly ten minutes.
    /// </summary>
    private int giftTime=600;
    public int GiftTime
    {
        get
        {
            return giftTime;
        }
    }
    private int currentGiftTime;
    public int CurrentGiftTime
    {
        get
        {
            return currentGiftTime;
        }
        set
        {
            currentGiftTime = value;
        }
    }

    private float timer;
    private bool isNeedCaltime;
    public bool IsNeedCaltime
    {
        get
        {
            return isNeedCaltime;
        }

        // Assigning either true or false refills the countdown to giftTime.
        set
        {
            isNeedCaltime = value;
            currentGiftTime = giftTime;
        }
    }

    private int playGameNum;
    public int PlayGameNum
    {
        get
        {
            return playGameNum;
        }

        set
        {
            playGameNum = value;
        }
    }

    private bool isCanPlayInserAds=true;
    public bool IsCanPlayInserAds
    {
        get
        {
            return isCanPlayInserAds;
        }

        set
        {
            // Only a change from true to false starts the coroutine, so repeated false assignments
            // do not stack timers. The coroutine runs on this component.
            if (isCanPlayInserAds&&!value)
            {
                StartCoroutine(WaitResetInserAds());
            }
            isCanPlayInserAds = value;
        }
    }
    IEnumerator WaitResetInserAds()
    {
        yield return new WaitForSeconds(30.0f);
        // Writes the field directly, so the coroutine is not restarted.
        isCanPlayInserAds = true;
    }

    #endregion

    #region 皮肤
    //当前选择的衣服Id
    private int currentClothId;
    public int CurrentClothId
    {
        get
        {
            return currentClothId;
        }
        set
        {
            currentClothId = value;
            // Each assignment saves both selected ids together.
            SaveSelectSkinData();
        }
    }
    //当前选择的绳索Id
    private int currentRopeId;
    public int CurrentRopeId
    {
        get
        {
            return currentRopeId;
        }
        set
        {
            currentRopeId = value;
            SaveSelectSkinData();
        }
    }
    List<int> cloth_lock_list = new List<int>();
    public List<int> Cloth_lock_list
    {
        get
        {
            return cloth_lock_list;
        }

        set
        {
            cloth_lock_list = value;
            // Saving reads element 0, so the assigned list must not be empty.
            SaveClothLockListData();
        }
    }
    List<int> rope_lock_list = new List<int>();
    public List<int> Rope_lock_list
    {
        get
        {
            return rope_lock_list;
        }

        set
        {
            rope_lock_list = value;
            SaveRopeLockListData();
        }
    }
    #endregion

    //当前所拥有的金币数量
    private int coinAllNum;
    public int CoinAllNum
    {
        get
        {
            return coinAllNum;
        }
        set
        {
            coinAllNum = value;
            SaveGameMainData();
            if (GameDataChangeEvent != null)
            {
                // Raised after saving, tagged GameDataType.Diamond.
                GameDataChangeEvent(GameDataType.Diamond);
            }
        }
    }
    //目前历史最高分数
    private int score;
    public int Score
    {
        get
        {
            return score;
        }
        set
        {
            score = value;
            // Saves only; no change event is raised for the score.
            SaveGameMainData();
        }
    }
    #region 音乐
    //是否允许播放背景音乐
    private bool isCanPlayBgm;
    public bool IsCanPlayBgm
    {
        get
        {
            return isCanPlayBgm;
        }

        set
        {
            isCanPlayBgm = value;
            SaveMusicData();
            if (GameDataChangeEvent!=null)
            {
                GameDataChangeEvent(GameDataType.Music);
            }
        }
    }
    //是否允许播放音效
    private bool isCanPlaySounEffect;
    public bool IsCanPlaySounEffect
    {
        get
        {
            return isCanPlaySounEffect;
        }

        set
        {
            isCanPlaySounEffect = value;
            SaveMusicData();
            if (GameDataChangeEvent != null)
            {
                GameDataChangeEvent(GameDataType.Sound);
            }
        }
    }

    private bool isCanShake;
    public bool IsCanShake
    {
        get
        {
            return isCanShake;
        }

        set
        {
            isCanShake = value;
            SaveMusicData();
            if (GameDataChangeEvent != null)
            {
                GameDataChangeEvent(GameDataType.Shake);
            }
        }
    }
    #endregion

    #region 数据初始化
    private void Awake()
    {
        instance = this;
        if (!isTest)
        {
            // In test mode the object is left to be destroyed with its scene.
            DontDestroyOnLoad(gameObject);
        }
        
        // Loading in Awake lets other components read saved data from their Start.
        Init();
    }

    void Start () {
        currentGiftTime = giftTime;
    }

    void Update () {
		if (isNeedCaltime)
        {
            timer += Time.deltaTime;
            // Once a second has built up, the count drops by one and the timer resets to 0,
            // dropping any remainder. Example: frames of 0.4, 0.4 and 0.4 reach 1.2, tick once,
            // and the extra 0.2 is lost. The final tick reports 0 and stops counting.
            if (timer>=1)
            {
                currentGiftTime--;
                if (currentGiftTime<=0)
                {
                    isNeedCaltime = false;
                }
                if (GiftTimeEvent!=null)
                {
                    GiftTimeEvent(currentGiftTime);
                }
                timer = 0;
            }
        }
	}

    private void Init()
    {
        AnalysisGameMainData();
        AnaysisCurrentSelectSkinData();
        AnalysisMusicData();
        AnalysisFirstPlayGameData();
        AnalysisIsCanPlayADS();

    }

    /// <summary>
    /// 分析游戏账号金币 分数
    /// </summary>
    private void AnalysisGameMainData()
    {

        string str = PlayerPrefs.GetString("GameMainData");
        string[] strs = str.Split('/');
        // A missing key gives "", which splits into one element, so length 1 means no save yet. A
        // length other than 1 or 2 logs an error and leaves the fields at 0. Example: "120/50"
        // loads score 120 and coins 50.
        if (strs.Length > 1 && strs.Length != 2)
        {
            Debug.LogError("数据有误");
            return;
        }
        //如果是第一次储存
        if (strs.Length == 1)
        {
            // A first run starts with 50 coins and score 0, saved immediately.
            coinAllNum = 50;
            score = 0;
            SaveGameMainData();
        }
        else
        if (strs.Length == 2)
        {
            score = int.Parse(strs[0]);
            coinAllNum = int.Parse(strs[1]);          
        }
    }
    /// <summary>
    /// 分析衣服的解锁信息
    /// </summary>
    public List<int> AnalysisClothLockData(int num)
    {
        // After the first load the cached list is returned and num is ignored.
        if (cloth_lock_list.Count>0)
        {
            return cloth_lock_list;
        }
        string str = PlayerPrefs.GetString("Cloth_LockInfoID");
        string[] strs = str.Split('/');
        // With no save the list gets num locked entries with the first unlocked, so num must be at
        // least 1.
        if (strs.Length == 1)
        {
            for (int i = 0; i < num; i++)
            {
                cloth_lock_list.Add(0);
            }
            cloth_lock_list[0] = 1;
            SaveClothLockListData();
        }
        else
        {
            // A save from a catalogue of another size keeps the entries that still fit; items
            // added since start locked.
            for (int i = 0; i < num; i++)
            {
                cloth_lock_list.Add(i < strs.Length ? int.Parse(strs[i]) : 0);
            }
        }
        return cloth_lock_list;
    }
    /// <summary>
    /// 分析绳索的解锁信息
    /// </summary>
    public List<int> AnalysisRopeLockData(int num)
    {
        if (rope_lock_list.Count > 0)
        {
            return rope_lock_list;
        }
        string str = PlayerPrefs.GetString("Rope_LockInfoID");
        string[] strs = str.Split('/');
        if (strs.Length == 1)
        {
            for (int i = 0; i < num; i++)
            {
                rope_lock_list.Add(0);
            }
            rope_lock_list[0] = 1;
            SaveRopeLockListData();
        }
        else
        {
            // A save from a catalogue of another size keeps the entries that still fit; items
            // added since start locked.
            for (int i = 0; i < num; i++)
            {
                rope_lock_list.Add(i < strs.Length ? int.Parse(strs[i]) : 0);
            }
        }
        return rope_lock_list;
    }
    /// <summary>
    /// 分析当前选择的皮肤信息
    /// </summary>
    private void AnaysisCurrentSelectSkinData()
    {
        string str = PlayerPrefs.GetString("Skin_SelectedID");
        string[] strs = str.Split('/');
        // With no save both ids default to 0; otherwise the first two parts are parsed.
        if (strs.Length == 1)
        {
            currentClothId = 0;
            currentRopeId = 0;
        }
        else
        {
            currentClothId = int.Parse(strs[0]);
            currentRopeId = int.Parse(strs[1]);
        }
        
    }
    /// <summary>
    /// 分析音乐
    /// </summary>
    private void AnalysisMusicData()
    {
        string str = PlayerPrefs.GetString("Music");
        string[] strs = str.Split('/');
        // The stored form is three bool.ToString values such as "True/False/True". A missing key
        // gives all three switches on.
        if (strs.Length > 1 && strs.Length != 3)
        {
            Debug.LogError("数据有误");
            return;
        }
        //如果是第一次储存
        if (strs.Length == 1)
        {
            isCanPlayBgm = true;
            isCanPlaySounEffect = true;
            isCanShake = true;
        }
        else
        if (strs.Length == 3)
        {
            isCanPlayBgm=bool.Parse(strs[0]);
            isCanPlaySounEffect = bool.Parse(strs[1]);
            isCanShake = bool.Parse(strs[2]);
        }
    }
    /// <summary>
    /// 分析是否是第一次玩这款游戏
    /// </summary>
    public void AnalysisFirstPlayGameData()
    {
        // GetInt returns 0 for a missing key, so 0 means the flag was never saved.
        isFirstPlayGame = PlayerPrefs.GetInt("FirstGame");
    }
    public void AnalysisIsCanPlayADS()
    {
        isCanPlayADS = PlayerPrefs.GetInt("IsCanPlayADS");
    }
    #endregion
    #region 数据保存
    /// <summary>
    /// 保存基本游戏数据，过关最高分，金币
    /// </summary>
    public void SaveGameMainData()
    {
        // Written as score then coins, the order AnalysisGameMainData reads back.
        string str = Score + "/" + coinAllNum;
        PlayerPrefs.SetString("GameMainData", str);

    }
    /// <summary>
    /// 保存音乐设置
    /// </summary>
    public void SaveMusicData()
    {
        string str = isCanPlayBgm + "/" + isCanPlaySounEffect + "/" + isCanShake;
        PlayerPrefs.SetString("Music", str);
    }
    /// <summary>
    /// 保存当前选择的皮肤信息
    /// </summary>
    public void SaveSelectSkinData()
    {
        string str = currentClothId + "/" + currentRopeId;
        PlayerPrefs.SetString("Skin_SelectedID", str);
    }
    /// <summary>
    /// 保存衣服解锁情况
    /// </summary>
    public void SaveClothLockListData()
    {
        // Example: [1,0,1] becomes "1/0/1".
        string str = cloth_lock_list[0].ToString();
        for (int i = 1; i < cloth_lock_list.Count; i++)
        {
            str = str + "/" + cloth_lock_list[i];
        }
        PlayerPrefs.SetString("Cloth_LockInfoID", str);
    }
    /// <summary>
    /// 保存绳索解锁信息
    /// </summary>
    public void SaveRopeLockListData()
    {
        string str = rope_lock_list[0].ToString();
        for (int i = 1; i < rope_lock_list.Count; i++)
        {
            str = str + "/" + rope_lock_list[i];
        }
        PlayerPrefs.SetString("Rope_LockInfoID", str);
    }
    /// <summary>
    /// 保存是否是第一次玩游戏
    /// </summary>
    /// <param name="num"></param>
    public void SaveFirstGame(int num)
    {
        PlayerPrefs.SetInt("FirstGame", num);
    }
    
    public void SaveIsCanPlayADS(int num)
    {
        PlayerPrefs.SetInt("IsCanPlayADS", num);
    }
    /// <summary>
    /// 一键清除存储的所有数据，恢复初始状态
    /// </summary>
    public void RemoveStoreData()
    {
        // Clears every PlayerPrefs key of the app; the fields in memory keep their values until
        // data is loaded again.
        PlayerPrefs.DeleteAll();
    }
    #endregion
}
