/*
 * Runs the in-game HUD. It shows the run's distance and the coin total, counts down the distance
 * left to the stored best, and stacks active item slots in a column below startPos. Score and coin
 * changes arrive through events that OnEnable subscribes to. OnDisable removes those handlers,
 * reports the run's score and coins to GameController and clears every slot. TriggerTool opens a
 * slot and adds it to currentContainerList, whose order sets each slot's height. UseOneTool,
 * UseOneHeart and the Update countdowns remove slots and tween the others into place. On the first
 * run a guide overlay is shown, and pressing it enables BuildMove movement.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class InGamePanel : MonoBehaviour {

    public UILabel scoreLabel;
    public UILabel coinLabel;
    public UILabel scoreLeastLabel;
    /// <summary>
    /// Holds the last distance received from ScoreChangeEvent, which OnDisable passes to
    /// GameController.UpdateData.
    /// </summary>
    int score = 0;
    /// <summary>
    /// Counts only the coins gained since the last OnEnable; OnDisable reports it and then resets
    /// it to 0.
    /// </summary>
    int coinNum = 0;
    /// <summary>
    /// Stored total reloaded from GameData in OnEnable plus every pickup since; this is the number
    /// the coin label shows.
    /// </summary>
    int coinAllNum = 0;
    /// <summary>
    /// Copied from GameData.Score by ResetScoreLeastInfo and used as the target for the
    /// remaining-distance label.
    /// </summary>
    private int bestScore = 0;
    public UILabel tiplb;


    /// <summary>
    /// Assigned in Awake, so Instance is null until this component has awakened.
    /// </summary>
    private static InGamePanel instance;
    /// <summary>
    /// Set through ResetDeathState and read in the next OnEnable, which then starts WaitAutoStart.
    /// </summary>
    bool isNeedAutoStart = false;
    int reviveHeartNum;//复活需要的心的个数、、、、、、、、、


    /// <summary>
    /// Full durations copied from GameController in Start; Update divides the remaining time by
    /// these to fill the sliders.
    /// </summary>
    float dunTool_time;
    float magnetTool_time;
    int curr_reviveHeartNum;//复活需要的心的个数
    float curr_dunTool_time;
    float curr_magnetTool_time;
    public GameObject heartObj;
    /// <summary>
    /// Captured one second after Start; every slot position is measured from it, so slots placed
    /// before then use Vector3.zero as the base.
    /// </summary>
    Vector3 startPos;

    /// <summary>
    /// Set by ResetDeathState, and set to true when UseOneHeart removes the last heart.
    /// </summary>
    bool isDeathState = false;

    /// <summary>
    /// While true, Update counts down the matching timer and removes the slot once it reaches zero.
    /// </summary>
    bool isInDunTool;
    bool isInMagnetTool;
    UISlider dunSlider;
    UISlider magnetSlider;

    public UILabel testNodeDeathLabel;


    //指引界面中的三个元素
    public GameObject director1;
    public GameObject director2;
    public GameObject directorBtn;

    /// <summary>
    /// Cleared once the run reaches the best distance, so the label stops updating until
    /// ResetScoreLeastInfo turns it back on.
    /// </summary>
    bool isShowRecorder = true;//是否需要继续显示我的记录


    public static InGamePanel Instance
    {
        get
        {
            return instance;
        }
    }


    /// <summary>
    /// Index 0 is the heart slot, 1 the dun slot and 2 the magnet slot; child 0 of a slot carries
    /// the TweenScale icon, and child 1 of slots 1 and 2 carries the slider.
    /// </summary>
    public List<Transform> containerList = new List<Transform>(); //按钮槽里面从从0到n的位置，
    /// <summary>
    /// A slot's index in this list is its row: row i sits i slot-heights below startPos.
    /// </summary>
    List<Transform> currentContainerList = new List<Transform>(); //当前按钮中装有的最新的信息

    //心（需要单独处理的）,在0编号下面、
    List<Transform> heartList = new List<Transform>();


	void Awake () {
        // Awake runs before any Start, so other components can reach Instance in their own Start.
        instance = this;
    }
	
	void Start () {

        ResetScoreLeastInfo();

        dunTool_time = GameController.Instance.dunTool_time;
        magnetTool_time = GameController.Instance.magnetTool_time;
        // Reads the heart slot's position only after a one-second delay instead of reading it
        // right away.
        StartCoroutine(WaitGetStartPos());

        dunSlider = containerList[1].GetChild(1).GetComponent<UISlider>();
        magnetSlider = containerList[2].GetChild(1).GetComponent<UISlider>();

        // 0 means the guide has never been dismissed; OnPressDirector stores 1, so the guide is
        // skipped on later runs.
        if (GameData.Instance.IsFirstPlayGame == 0) {//说明是第一次进入游戏
            director1.SetActive(true);
            director2.SetActive(true);
            directorBtn.SetActive(true);

            UIEventListener.Get(directorBtn).onPress += OnPressDirector;

        }
    }

    /// <summary>
    /// 点击游戏开始背景图，隐藏箭头，开始行动，可以移动
    /// </summary>
    public void OnPressDirector(GameObject go, bool state) {
        director1.SetActive(false);
        director2.SetActive(false);
        directorBtn.SetActive(false);

        // Stored before movement is enabled, so the guide does not come back even if the run ends
        // at once.
        GameData.Instance.IsFirstPlayGame = 1;
        BuildMove.Instance.IsCanManmaMove = true;
    }
	
    IEnumerator WaitGetStartPos() {
        yield return new WaitForSeconds(1);
        startPos = containerList[0].localPosition;
    }

	void Update () {

        if (isInDunTool)
        {
            // The slider shows the fraction of time left; for example, 2.5 s left of a 10 s
            // duration gives 0.25.
            curr_dunTool_time -= Time.deltaTime;
            dunSlider.value = curr_dunTool_time / dunTool_time;
            if (curr_dunTool_time <= 0)
            {
                UseOneTool(containerList[1]);
                isInDunTool = false;
            }
        }

        if (isInMagnetTool) {
            curr_magnetTool_time -= Time.deltaTime;
            magnetSlider.value = curr_magnetTool_time / magnetTool_time;
            if (curr_magnetTool_time <= 0)
            {
                UseOneTool(containerList[2]);
                isInMagnetTool = false;
            }
        }
    }

    private void OnEnable()
    {
        // Reloaded on every enable so the label starts from the saved total, which may have
        // changed while the panel was hidden.
        coinAllNum = GameData.Instance.CoinAllNum;

        if (isNeedAutoStart) {
            StartCoroutine(WaitAutoStart());
        }
       
        PlayerController1.Instance.CoinGetEvent += HandleCoinGetEvent;
        BuildMove.Instance.ScoreChangeEvent += HandleScoreChangeEvent;

        // A zero-coin call only redraws the label with the reloaded total; neither counter
        // changes.
        HandleCoinGetEvent(CoinGetType.common, 0);
    }
    private void OnDisable()
    {
        // Reported before coinNum is reset, so the coins of the run that just ended are passed on.
        GameController.Instance.UpdateData(score, coinNum);
        coinNum = 0;

        PlayerController1.Instance.CoinGetEvent -= HandleCoinGetEvent;
        BuildMove.Instance.ScoreChangeEvent -= HandleScoreChangeEvent;

        // Every slot is hidden and both timers stop when the panel is hidden; heartList is left as
        // it is.
        RemoveAllToolEffect();
    }
    //测试用，删除记录。
    public void OnClickClearBtn()
    {
        GameData.Instance.RemoveStoreData();
    }

    IEnumerator WaitAutoStart() {
        yield return new WaitForSeconds(0.5f);
        // After 0.5 s the camera switches; 1.5 s later the state moves to Enter, but only if it is
        // still 0.
        GameController.Instance.ChangeCiniCamera1();
        isNeedAutoStart = false;
        yield return new WaitForSeconds(1.5f);
        if (GameController.Instance.GameState == 0)
        {
            GameController.Instance.GameState = GameState.Enter;
        }
    }

    public void HandleScoreChangeEvent(UpdateScoreType type, int num)
    {
        score = num;
        scoreLabel.text = num + " m";

        //最高记录
       if (isShowRecorder) { 
            // With a best of 120 and a score of 100 the label reads "20 m"; at 120 or more the
            // record box is hidden.
            scoreLeastLabel.text = bestScore - score + " m";
            if (bestScore - score <= 0)
            {
                scoreLeastLabel.transform.parent.gameObject.SetActive(false);
                isShowRecorder = false;
            }
        }
    }

    public  void HandleCoinGetEvent(CoinGetType type, int num)
    {
        // The same amount is added to the run count and to the shown total.
        coinNum += num;
        coinAllNum += num;
        coinLabel.text = coinAllNum.ToString();
    }




    void InitHeart() {

        if (curr_reviveHeartNum > 0) {
            // Centres n hearts around the slot origin; with 3 hearts of width 40 the start is -40,
            // so the hearts sit at -40, 0 and 40.
            Vector3 posStart = -Vector3.right * (heartObj.GetComponent<UISprite>().width * ((curr_reviveHeartNum-1) / 2.0f));

            containerList[0].gameObject.SetActive(true);
            currentContainerList.Add(containerList[0]);

            for (int i = 0; i < curr_reviveHeartNum; i++) {
                GameObject one = GameObject.Instantiate(heartObj, containerList[0]);
                if (one != null) {
                    heartList.Add(one.transform);
                    one.transform.localPosition = posStart + Vector3.right * one.GetComponent<UISprite>().width* i; 
                }
            }
            // Hearts are placed first and then revealed one by one by the staggered coroutines.
            PlayHeartAni();
        }
    }

    /// <summary>
    /// 可能死不需要复活或者需要复活都可能会影响到是否死亡状态
    /// </summary>
    public void ResetDeathState(bool death, bool isNeedAutoStartTem) {
        // Also resets the best-distance display, so the next run starts counting down from the
        // stored record again.
        isDeathState = death;
        isNeedAutoStart = isNeedAutoStartTem;
        ResetScoreLeastInfo();
    }
    /// <summary>
    /// 根据道具编号（第i个）指定激活第几个道具，进而确定其相应的位置，
    //第一位置一直都是留给心的（0）
    //第二，三，四个位置留给磁铁、盾牌、金币加倍（1），（2），（3）
    //复活的需求道具应该放置到第五位。
    /// </summary>
    public void TriggerTool(int toolIndex) {
        // Only indices 0 (heart), 1 (dun) and 2 (magnet) have effects; larger indices return
        // before anything is shown.
        if (toolIndex > 2)
        {
            return;
        }
        switch (toolIndex)
        {
            case 0:
                break;
            case 1:
                // The timer restarts from the full duration even if it was already running.
                curr_dunTool_time = dunTool_time; isInDunTool = true;
                break;
            case 2:
                curr_magnetTool_time = magnetTool_time; isInMagnetTool = true;
                break;
            default:
                break;
        }

        containerList[toolIndex].gameObject.SetActive(true); //第toolIndex个位置激活，
        if (toolIndex != 0)
        {//不是心的位置

            // The new slot takes the next free row: with two slots showing and a height of 60 it
            // goes 120 below startPos.
            containerList[toolIndex].localPosition = startPos - Vector3.up * currentContainerList.Count * containerList[toolIndex].GetComponent<UIWidget>().height ;
            currentContainerList.Add(containerList[toolIndex]);

            // The slot's icon scale tween is rewound and played again each time the item is picked
            // up.
            TweenScale tsca = containerList[toolIndex].GetChild(0).GetComponent<TweenScale>();
            tsca.ResetToBeginning();
            tsca.PlayForward();
        }
        else
        {//是心的位置
            //如果第一次显示
            if (!currentContainerList.Contains(containerList[toolIndex]))//还不在当前列表中
            {
                containerList[toolIndex].localPosition = startPos - Vector3.up * currentContainerList.Count * containerList[toolIndex].GetComponent<UIWidget>().height;
                // The heart slot is added only when it is not in the stack, also after the panel
                // was hidden with hearts left. It goes to the front, and the rest move down in
                // InitHeart_New.
                currentContainerList.Insert(0, containerList[toolIndex]);
            }
            // A heart is added on every call, whether or not the slot was already showing.
            InitHeart_New();
        }
    }


    /// <summary>
    /// 投资心正常情况的时候
    /// </summary>
    void InitHeart_New() {
        GameObject one = GameObject.Instantiate(heartObj, containerList[0]);
        if (one != null)
        {
            heartList.Add(one.transform);
            // Each new heart goes one width further right, starting at -width: with a width of 40
            // the hearts sit at -40, 0, 40 and so on; they are not centred again.
            Vector3 posStart = -Vector3.right * (heartObj.GetComponent<UISprite>().width * 1f);
            one.transform.localPosition = posStart + Vector3.right * one.GetComponent<UISprite>().width * (heartList.Count-1);

            PlayHeartAni_New(one);
            // Re-tweens every row, because the heart slot may have been inserted at the front and
            // pushed the others down.
            AdjustCurrentContainerListPos(0);
        }
    }



    public void UseOneHeart() {
        if (heartList.Count > 0)
        {
            GameObject go = heartList[heartList.Count - 1].gameObject;
            heartList.Remove(go.transform);
            GameObject.Destroy(go);

            // Once the last heart is gone the slot is removed and hidden, and the other rows move
            // up.
            if (heartList.Count == 0)
            {
                currentContainerList.Remove(containerList[0]);
                containerList[0].gameObject.SetActive(false);
                AdjustCurrentContainerListPos(0);
                isDeathState = true;
            }
        }
    }

    void PlayHeartAdjustAni() { 
         // Computes centred targets like InitHeart, but tweens the hearts there over 0.2 s.
         Vector3 posStart = -Vector3.right * (heartObj.GetComponent<UISprite>().width * ((heartList.Count - 1) / 2.0f));
        for (int i = 0; i < heartList.Count; i++)
        {
            heartList[i].DOLocalMove(posStart+Vector3.right * heartList[i].GetComponent<UISprite>().width * i,0.2f);
        }
    }

    //从posIndex之后的在currentContainerList的对象进行位置的调整
    void AdjustCurrentContainerListPos(int posIndex) { 
        for (int i = posIndex; i < currentContainerList.Count; i++) {
            // Each slot from posIndex onward moves over 0.5 s to startPos minus its list index
            // times its own height.
            currentContainerList[i].DOLocalMove(startPos - Vector3.up * i * currentContainerList[i].GetComponent<UIWidget>().height, 0.5f);
        }
    }

    //移除一个道具。
    //传入的参数（道具的transform位置）
    void UseOneTool(Transform containerTrans) { 
        // The index is taken before removal, so every slot that was below the removed one moves up
        // one row.
        int index = currentContainerList.IndexOf(containerTrans);
        currentContainerList.Remove(containerTrans);
        containerTrans.gameObject.SetActive(false);
        //调整位置
        AdjustCurrentContainerListPos(index);
    }

    void RemoveAllToolEffect() {
        // Each slot is hidden as it leaves the list.
        while (currentContainerList.Count > 0)
        {
            currentContainerList[0].gameObject.SetActive(false);
            currentContainerList.RemoveAt(0);
        }
        isInDunTool = false;
        isInMagnetTool = false;
    }

    void PlayHeartAni_New(GameObject obj) {
        obj.SetActive(true);
        TweenScale ts = obj.transform.GetComponent<TweenScale>();
        if(ts!=null)
        {
            ts.ResetToBeginning();
            ts.PlayForward();
        }
    }

    void PlayHeartAni() {
        for (int i = 0; i < heartList.Count; i++) {
            StartCoroutine(WaitPlayHeartAni(heartList[i], i));
        }
    }
    IEnumerator WaitPlayHeartAni(Transform heartTrans,int i) {
        // Heart i appears 0.4 s times (i + 1) after the call: 0.4 s, 0.8 s, 1.2 s, and so on.
        yield return new WaitForSeconds(0.4f * (i + 1));
        heartTrans.gameObject.SetActive(true);
        TweenScale tweenScale = heartTrans.GetComponent<TweenScale>();
        if (tweenScale != null)
        {
            tweenScale.ResetToBeginning();
            tweenScale.PlayForward();
        }
    }
    public void OnClickGetOneTool() {
        TriggerTool(0);
    }
    public void OnClickChangeIsCanDeath() {
        // The label describes the state after the toggle below: if IsNoDeath is true now, it reads
        // as not invincible.
        if (PlayerController1.Instance.IsNoDeath)
        {
            testNodeDeathLabel.text = "没有处于无敌状态";
        }
        else {
            testNodeDeathLabel.text = "处于无敌状态";
        }

        PlayerController1.Instance.IsNoDeath = !PlayerController1.Instance.IsNoDeath;
    }
    public void OnClickUseOneHeart() {
        UseOneHeart();
    }

    public void GenerateOneNewTool()
    {
        // Random.Range on ints excludes the upper bound, so this gives 1 to 4; 3 and 4 pass
        // CheckToolRepeat, and TriggerTool then ignores them.
        int temInt = Random.Range(1, 5);
        while (CheckToolRepeat(temInt))
        {
            // A repeat stops the search when five slots are showing, or four with no heart slot;
            // otherwise another index is drawn.
            if (currentContainerList.Count == 5)
            {//满了
                return;
            }
            else if (currentContainerList.Count == 4)
            {
                if (!containerList[0].gameObject.activeInHierarchy)
                {//没有心了
                    
                    return;
                }
            }
            temInt = Random.Range(1, 5);
        }
        TriggerTool(temInt);
    }

    bool CheckToolRepeat(int toolIndex)
    {
        if (toolIndex == 1)
        {
            if (isInDunTool)
            {
                return true;
            }
        }
        else if (toolIndex == 2)
        {
            if (isInMagnetTool)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 用于测试界面
    /// </summary>
    public void OnClickShowPlayerStateTip() {
        tiplb.text = PlayerController1.Instance.GetPlayerGameState().ToString();
    }

    public void OnClickRevive() {
        GameController.Instance.Revive();
    }

    /// <summary>
    /// 在记录显示面板重置我的记录信息
    /// </summary>
    public void ResetScoreLeastInfo() {
        // Also shows the record box again, which HandleScoreChangeEvent hides once the best is
        // reached.
        bestScore = GameData.Instance.Score;
        scoreLeastLabel.text = bestScore + " m";
        isShowRecorder = true;
        scoreLeastLabel.transform.parent.gameObject.SetActive(true);
    }
}
