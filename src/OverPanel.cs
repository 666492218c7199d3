/*
 * Runs the game-over screen. On each enable it records the run's score and coins into GameData and
 * picks the buttons to show. When revives remain and GameBridge reports a playable video, the
 * revive offer appears with a draining fill over reviveTimeMax seconds. Restart and home then
 * animate in after reviveBtnWaitTime. Otherwise restart and home appear at once. Button clicks
 * start a video or an interstitial ad through GameBridge. Results return on CallBackEvent, which
 * revives the run or reloads a scene and hides this panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class OverPanel : MonoBehaviour
{

    public UILabel scoreLabel;

    public UISprite isNewLabel;

    public UILabel coinNumlabel;

    public UISprite reviveSp;

    private float timer;

    /// <summary>
    /// Gates the revive countdown in Update. It is cleared when the countdown ends, when revive is
    /// clicked, and in OnDisable. A VedioClosed callback sets it again, so the countdown resumes.
    /// </summary>
    private bool isNeedCalTime;

    public TweenScale reviveTweenScale;
    public TweenScale restartTweenScale;
    public TweenScale homeTweenScale;

    //controlle
    private int reviveNum = 1;      //复活次数
    /// <summary>
    /// Start resets this to reviveNum, but Unity runs OnEnable before Start. On the first enable
    /// the check in OnEnable therefore sees 100.
    /// </summary>
    private int currentReviveNum = 100;     //当前剩余次数
    private float currentBGMusicVolum;       //当前游戏背景音乐大小
    private float reviveTimeMax = 10f;      //复活时间
    private float reviveBtnWaitTime = 3f;       //显示复活按钮等待时间

    private void Start()
    {
        currentReviveNum = reviveNum;
    }

    private void Update()
    {
        if (isNeedCalTime)
        {
            timer += Time.deltaTime;
            // The fill drains linearly from 1 to 0. For example, after 2.5 s of the 10 s window
            // the fill is 1 - 2.5 / 10 = 0.75.
            reviveSp.fillAmount = 1 - timer / reviveTimeMax;
            if (timer>= reviveTimeMax)
            {
                isNeedCalTime = false;
            }
        }
    }

    private void OnEnable()
    {
        MusicWeak();
        // 播放游戏结束音乐
        AudioManager.Instance.PlaySpecialBGM(SoundEffects.Magma, false);
        AudioManager.Instance.PlaySpecialBGM(SoundEffects.Wind_Down, false);

        int temp = GameController.Instance.Score;
        int coinTemp = GameController.Instance.CoinNum;
        // A spent revive allowance shows restart and home immediately, whether or not a video is
        // available.
        if (currentReviveNum <= 0)
        {
            restartTweenScale.gameObject.SetActive(true);
            homeTweenScale.gameObject.SetActive(true);
            reviveTweenScale.gameObject.SetActive(false);
        }
        else if (GameBridge.Instance.SureIsCanPlayVedio()=="true")
        {
            isNeedCalTime = true;
            reviveTweenScale.gameObject.SetActive(true);
            reviveTweenScale.ResetToBeginning();
            // The revive button's TweenPosition is rewound with its TweenScale. WaitShowOtherBtn
            // later plays both together.
            reviveTweenScale.GetComponent<TweenPosition>().ResetToBeginning();
            restartTweenScale.gameObject.SetActive(false);
            homeTweenScale.gameObject.SetActive(false);
            StartCoroutine(WaitShowOtherBtn());
        }
        else
        {
            restartTweenScale.gameObject.SetActive(true);
            homeTweenScale.gameObject.SetActive(true);
            reviveTweenScale.gameObject.SetActive(false);
        }
        // A new best needs a strictly higher score. A tie leaves the stored best and hides the
        // "new" badge.
        if (temp > GameData.Instance.Score)
        {
            isNewLabel.gameObject.SetActive(true);
            GameData.Instance.Score = temp;
        }
        else
        {
            isNewLabel.gameObject.SetActive(false);
        }
        // Coins from the run are added to the total every time the panel is enabled.
        GameData.Instance.CoinAllNum += coinTemp;
        scoreLabel.text = temp + "m";
        coinNumlabel.text = "+" + coinTemp;
        GameBridge.Instance.CallBackEvent += HandleCallBackEvent;
    }

    IEnumerator WaitShowOtherBtn()
    {
        yield return new WaitForSeconds(reviveBtnWaitTime);
        reviveTweenScale.PlayForward();//复活按钮
        reviveTweenScale.GetComponent<TweenPosition>().PlayForward();//复活进度条
        restartTweenScale.gameObject.SetActive(true);
        restartTweenScale.ResetToBeginning();
        restartTweenScale.PlayForward();//重新开始按钮
        homeTweenScale.gameObject.SetActive(true);
        homeTweenScale.ResetToBeginning();
        homeTweenScale.PlayForward();//退出按钮
    }

    private void MusicWeak()
    {
        // The current music volume is saved here. OnDisable passes this saved value to
        // ChangeMusicVolum, doubled.
        currentBGMusicVolum = AudioManager.Instance.BackMusicAudio.volume;
        AudioManager.Instance.ChangeMusicVolum(currentBGMusicVolum);
    }

    private void OnDisable()
    {
        GameBridge.Instance.CallBackEvent -= HandleCallBackEvent;
        // Resetting the timer and fill here lets the next enable start a fresh full countdown.
        isNeedCalTime = false;
        timer = 0;
        reviveSp.fillAmount = 1;
        AudioManager.Instance.ChangeMusicVolum(currentBGMusicVolum * 2);
    }

    //点击复活按钮
    public void OnClickReviveBtn()
    {
        AudioManager.Instance.PlaySoundEffect(SoundEffects.ClickBtn);
        // The revive request is only sent when the controller's GameState equals 2. Otherwise the
        // click does nothing beyond the sound.
        if (GameController.Instance.GameState == 2)
        {
            // The countdown is paused while the video plays. It restarts only on a VedioClosed
            // callback.
            isNeedCalTime = false;
            GameBridge.Instance.VedioBackType = CallBackType.VedioRevive;
            GameBridge.Instance.OnClickPlayVedio();
            GameBridge.Instance.OnClickTriggerEvent("D_视频_复活", string.Empty);
        }
    }

    //点击重开按钮
    public void OnClickRestartBtn()
    {
        AudioManager.Instance.PlaySoundEffect(SoundEffects.ClickBtn);
        GameBridge.Instance.InserType = CallBackType.InserCallBack_Restart;
        GameBridge.Instance.OnClickPlayInserAd();
    }

    //点击回主之后
    public void OnClickHomeBtn()
    {
        AudioManager.Instance.PlaySoundEffect(SoundEffects.ClickBtn);
        GameBridge.Instance.InserType = CallBackType.InserCallBack_Home;
        GameBridge.Instance.OnClickPlayInserAd();
    }

    //点击分享按钮
    public void OnClickShareBtn()
    {
        AudioManager.Instance.PlaySoundEffect(SoundEffects.ClickBtn);
        GameBridge.Instance.ShareBackType = CallBackType.ShareOverPanel;
        GameBridge.Instance.OnClickShare();
        GameBridge.Instance.OnClickTriggerEvent("E_分享", string.Empty);
    }
    public void HandleCallBackEvent(CallBackType type,string info)
    {
        if (type == CallBackType.VedioRevive)
        {
            // A successful revive resumes the run, uses up one revive, and returns to the in-game
            // panel.
            GameController.Instance.GameState = GameState.Enter;
            GameController.Instance.Revive();
            currentReviveNum--;
            GameBridge.Instance.OnClickTriggerEvent("D_视频_复活_播放成功",string.Empty);
            //显示主页面，影藏失败界面
            UIManager.Instance.ShowHidePanel("InGamePanel", true, 3);
            UIManager.Instance.ShowHidePanel("OverPanel", false, 3);
        }
        else if (type == CallBackType.VedioClosed)
        {
            isNeedCalTime = true;
        }
        else if (type == CallBackType.VedioNoLoaded)
        {

        }
        else if (type == CallBackType.ShareOverPanel)
        {
            Debug.Log("分享成功");
        }
        else if (type == CallBackType.InserCallBack_Restart)
        {
            // Both the restart and home paths restore the revive allowance, so the next run gets
            // reviveNum revives again.
            currentReviveNum = reviveNum;
            GameData.Instance.PlayGameNum++;
            GameBridge.Instance.OnClickTriggerEvent("A_触发游戏", string.Empty);
            InGamePanel.Instance.ResetDeathState(false, true);
            LoadSceneManager.Instance.LoadEasyScene(1, "InGamePanel");
            UIManager.Instance.ShowHidePanel("OverPanel", false, 3);
            Debug.Log("重新开始");
        }
        else if (type == CallBackType.InserCallBack_Home)
        {
            currentReviveNum = reviveNum;
            InGamePanel.Instance.ResetDeathState(false, false);
            LoadSceneManager.Instance.LoadEasyScene(1, "MainPanel");
            //影藏游戏界面
            UIManager.Instance.ShowHidePanel("OverPanel", false, 3);
            Debug.Log("返回主界面");
        }
    }
}
