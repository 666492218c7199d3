/*
 * Runs xUnit facts, each starting from the fresh engine and saved-data folder that GameTest sets
 * up. Each fact advances simulated time with "wait", holds and releases with "down" and "up", and
 * fires handlers with "click Panel Method", "tap", "touch" and "slide". It then reads either the
 * text "show" prints or the game's singletons and components directly. The printed view lists open
 * panels in brackets and labels, sprites and sliders as path: value lines, so most checks are
 * substring matches. Many checks assert a state before and after a short wait to pin when a change
 * happens, and tests that need saved data write it with PlayerPrefs and call Launch so the game
 * reads it at start.
 */
using System.IO;
using System.Linq;
using PrinoDex.Utilities;
using UnityEngine;
using Xunit;

/// <summary>
/// One short test for each job the game must do, through the host's scenes and commands.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void Job01LaunchShowsTheSplashThenTheMainMenuWithFiftyCoinsAndBestZero()
    {
        // The splash is still up at 3.2 s and gone by 3.5 s, which pins the hand-off to the menu
        // between them; a first launch shows a best of 0 m and 50 coins.
        string splash = Run("wait 3.2", "show");
        Assert.Contains("[LoadingPanel]", splash);
        Assert.DoesNotContain("[MainPanel]", splash);
        string menu = Run("wait 0.3", "show");
        Assert.DoesNotContain("[LoadingPanel]", menu);
        Assert.Contains("MainPanel/scoreLb: \"0 m\"", menu);
        Assert.Contains("MainPanel/coinNumlb: \"50\"", menu);
    }

    [Fact]
    public void Job02GiftCountsDownAndItsVideoGivesAThousandCoinsOnlyOnceTimeIsUp()
    {
        Run("wait 3.5", "click MainPanel OnClickGiftBtn");
        // Before the countdown ends, the gift button opens no popup.
        Assert.False(Obj("popTweenScale").activeSelf);
        // Five seconds after the click, the label reads 09:55, and a restarted countdown below
        // reads 10:00, so it runs for ten minutes.
        Assert.Contains("caltimeShowLabel: \"09:55\"", Run("wait 5", "show"));
        // After 610 more seconds the countdown is over: the timer label is gone and the giftBtn
        // badge tanHaoSp shows.
        string due = Run("wait 610", "show");
        Assert.Contains("MainPanel/giftBtn/tanHaoSp", due);
        Assert.DoesNotContain("caltimeShowLabel", due);
        // Once time is up, the gift button opens the video offer, and the video adds 1000 to the
        // 50 launch coins, giving 1050; a tip shows for under 2 s and the countdown starts over.
        Run("click MainPanel OnClickGiftBtn", "click MainPanel OnClickPopVedioGetCoinBtn", "wait 0.1");
        string rewarded = Run("show");
        Assert.Contains("coinNumlb: \"1050\"", rewarded);
        Assert.Contains("MainPanel/tipPop", rewarded);
        Assert.Contains("caltimeShowLabel: \"10:00\"", rewarded);
        Assert.DoesNotContain("MainPanel/tipPop", Run("wait 2", "show"));
    }

    [Fact]
    public void Job03PlayStartsTheIntroAndTheFirstRunsTutorialStartsTheMagma()
    {
        Run("wait 3.5", "click MainPanel OnClickGameStartBtn");
        // Pressing play switches the music clip to bgm_game at once and turns on ciniCamera1.
        Assert.Equal("bgm_game", Get<AudioManager>("AudioManager").BackMusicAudio.clip.name);
        Assert.True(Obj("ciniCamera1").activeSelf);
        // By 1.25 s the start pieces are destroyed (Find gives null), the game pieces are on, the
        // player has the Tri_Jump trigger and GameState is 1.
        Run("wait 1.25");
        Assert.Null(GameObject.Find("startList0"));
        Assert.True(Obj("gameList0").activeSelf);
        Assert.Equal("Tri_Jump", Get<Animator>("player").LastTrigger);
        Assert.Equal(1, GameController.Instance.GameState);
        string hud = Run("wait 2.5", "show");
        Assert.Contains("InGamePanel/directorBtn", hud);
        // Checks exact equality: on the first run the magma stays at y = -9 until the tutorial
        // button is tapped. A second after the tap it has risen, and IsFirstPlayGame is 1.
        Assert.True(BuildMove.Instance.magmatTrans.position.y == -9f);
        Run("tap directorBtn", "wait 1");
        Assert.True(BuildMove.Instance.magmatTrans.position.y > -9f);
        Assert.Equal(1, GameData.Instance.IsFirstPlayGame);
    }

    [Fact]
    public void Job04HoldingClimbsTheHudCountsAndPassingSignsBuildsAndRemovesRoadGroups()
    {
        // GameMainData has the form best/coins, as the thorn-death test reads back, so this seeds
        // a best of 12 m and 50 coins before the relaunch loads them.
        PlayerPrefs.SetString("GameMainData", "12/50");
        Launch();
        StartRun();
        Transform road = Obj("pathManagerAllTrans").transform;
        // Counted before climbing, while the first road group still exists; the count is checked
        // below to be 10.
        int firstGroupPieces = road.Cast<Transform>().Count(t => t.GetComponent<RoadItem>().groupIndex == 1);
        Run("down", "wait 1");
        // One second of holding reaches the full speed of 5.
        Assert.Equal(5f, BuildMove.Instance.CurrentSpeed);
        string climbing = Run("show");
        int height = (int)BuildMove.Instance.transform.position.y;
        Assert.Contains("scoreLabel: \"" + height + " m\"", climbing);
        // The HUD shows the whole metres climbed and the distance left to the best; at 5 m, for
        // example, these read "5 m" and "7 m".
        Assert.Contains("scoreLeastLabel: \"" + (12 - height) + " m\"", climbing);
        // While climbing, the rope texture offset scrolls downward and the Speed1 object moves up.
        Assert.True(Get<BuildMove>("buildMove").ropeMaterial.mainTextureOffset.y < 0);
        Assert.True(Obj("Speed1").transform.position.y > 0);
        // Two more seconds carry the climb past 12 m, so the distance-to-best label is gone.
        Assert.DoesNotContain("scoreLeastLabel", Run("wait 2", "show"));
        Run("wait 3");
        // Three seconds later, road group 3 has been built and every piece of group 1 has been
        // removed.
        Assert.Contains(road.Cast<Transform>(), t => t.GetComponent<RoadItem>().groupIndex == 3);
        Assert.DoesNotContain(road.Cast<Transform>(), t => t.GetComponent<RoadItem>().groupIndex == 1);
        Assert.Equal(10, firstGroupPieces);
        // Releasing slows the climb in under 0.4 s: it is partway down after 0.1 s and stopped
        // after 0.4 s.
        Run("up", "wait 0.1");
        Assert.InRange(BuildMove.Instance.CurrentSpeed, 0.1f, 4.9f);
        Run("wait 0.3");
        Assert.Equal(0f, BuildMove.Instance.CurrentSpeed);
    }

    [Fact]
    public void Job05ABuildingStopsTheClimbUntilTheJumpClipEnds()
    {
        StartRun();
        // Touching a building mid-climb stops the climb at once and fires Tri_Jump; speed is still
        // 0 at 0.3 s and back above 0 by 0.8 s, without a new press.
        Run("down", "wait 1", "touch Building");
        Assert.Equal(0f, BuildMove.Instance.CurrentSpeed);
        Assert.Equal("Tri_Jump", Get<Animator>("player").LastTrigger);
        Run("wait 0.3");
        Assert.Equal(0f, BuildMove.Instance.CurrentSpeed);
        Run("wait 0.5");
        Assert.True(BuildMove.Instance.CurrentSpeed > 0);
        // A second building stops the climb again.
        Run("touch Building");
        Assert.Equal(0f, BuildMove.Instance.CurrentSpeed);
    }

    [Fact]
    public void Job06CoinsAddToTheRunAndABigCoinFromTheFrontKnocksThePlayerBack()
    {
        StartRun();
        // The in-run coin label starts from the 50 saved coins; a small coin adds one and spawns a
        // coinAniPrefab clone.
        Assert.Contains("InGamePanel/coinLabel: \"50\"", Run("show"));
        Run("touch Gold1");
        Assert.NotNull(GameObject.Find("coinAniPrefab(Clone)"));
        Assert.Contains("InGamePanel/coinLabel: \"51\"", Run("show"));
        Run("touch Gold2");
        // Gold2 pushes the player backward along z, and its exploreGold2Effect clone is gone
        // within 0.7 s, as the host's find command reports.
        Assert.True(Get<Rigidbody>("player").velocity.z < 0);
        Assert.Contains("nothing is named", Run("wait 0.7", "find exploreGold2Effect(Clone)"));
        // After the thorn death, the over panel credits the run with +2 coins.
        Run("touch Thorn", "wait 2");
        Assert.Contains("coinNumlabel: \"+2\"", Run("show"));
    }

    [Fact]
    public void Job07ShieldAndMagnetFillTheirHudSlotsAndTheShieldIgnoresThorns()
    {
        StartRun();
        Run("touch Tool_Dun", "touch Tool_Magnet", "wait 1");
        string hud = Run("show");
        // One second after both pickups, the shield slot's slider reads 0.8 to the first decimal
        // and the magnet slot's is below 1. The thorn then leaves GameState at 1, and 7.5 s later
        // the shield slot has left the HUD.
        Assert.Contains("InGamePanel/containerList1/slider: slider 0.8", hud);
        Assert.Contains("InGamePanel/containerList2/slider: slider 0.", hud);
        Run("touch Thorn");
        Assert.Equal(1, GameController.Instance.GameState);
        Assert.DoesNotContain("containerList1", Run("wait 7.5", "show"));
    }

    [Fact]
    public void Job08AThornWithoutAHeartKillsAndTheOverPanelSavesTheRun()
    {
        StartRun();
        // Without a heart, a thorn sets GameState to 2.
        Run("down", "wait 1.5", "up", "touch Gold1", "touch Thorn");
        Assert.Equal(2, GameController.Instance.GameState);
        // Hazards touched after death print nothing more: neither the second thorn nor the magma
        // logs the event string checked here again.
        Assert.DoesNotContain("A_结束位置", Run("touch Thorn", "touch Magmat"));
        // The lower rope's RopeRenderer is switched off.
        Assert.False(Obj("ropeDownRopeRender").GetComponent<RopeRenderer>().enabled);
        // The HUD closes within 0.4 s, and the over panel is up 1.2 s after that. It shows the
        // height with no space before m (unlike the HUD), the one coin from Gold1 and the new-best
        // label.
        Assert.DoesNotContain("[InGamePanel]", Run("wait 0.4", "show"));
        string over = Run("wait 1.2", "show");
        int height = (int)BuildMove.Instance.transform.position.y;
        Assert.Contains("OverPanel/scoreLabel: \"" + height + "m\"", over);
        Assert.Contains("OverPanel/coinNumlabel: \"+1\"", over);
        Assert.Contains("OverPanel/isNewLabel", over);
        // The save is height/coins: a climb to 3 m with 51 coins saves "3/51".
        Assert.Equal(height + "/51", PlayerPrefs.GetString("GameMainData"));
    }

    [Fact]
    public void Job09ReviveAfterAMagmaDeathLiftsThePlayerOutOnce()
    {
        StartRun();
        // Reviving after a magma death returns GameState to 1 within 0.1 s and brings back the HUD
        // 0.3 s later, with dropPoint hidden.
        Run("touch Magmat", "wait 2", "click OverPanel OnClickReviveBtn", "wait 0.1");
        Assert.Equal(1, GameController.Instance.GameState);
        Assert.Contains("[InGamePanel]", Run("wait 0.3", "show"));
        Assert.True(Obj("dropPoint").activeSelf == false);
        Run("wait 0.6");
        // After 0.6 s more, the player rises faster than the held speed of 5, and the magma may
        // move again.
        Assert.True(BuildMove.Instance.CurrentSpeed > 5f);
        Assert.True(BuildMove.Instance.IsCanManmaMove);
        // The next death offers no revive: reviveTweenScale stays off.
        Run("wait 3", "touch Thorn", "wait 2");
        Assert.False(Obj("reviveTweenScale").activeSelf);
    }

    [Fact]
    public void Job10RestartReloadsTheLevelStraightIntoANewRun()
    {
        StartRun();
        GameObject oldPlayer = Obj("player");
        // Restart destroys the old player, which then compares equal to null, and opens the HUD
        // straight away; after 3 s GameState is 1 and PlayGameNum is 2.
        Run("touch Thorn", "wait 2", "click OverPanel OnClickRestartBtn", "wait 0.1");
        Assert.True(oldPlayer == null);
        Assert.Contains("[InGamePanel]", Run("show"));
        Run("wait 3");
        Assert.Equal(1, GameController.Instance.GameState);
        Assert.Equal(2, GameData.Instance.PlayGameNum);
    }

    [Fact]
    public void Job11HomeReloadsTheLevelToTheMainMenu()
    {
        StartRun();
        // Home reloads into the main menu with no over panel, and GameState settles at 0.
        Run("touch Thorn", "wait 2", "click OverPanel OnClickHomeBtn", "wait 0.1");
        string menu = Run("show");
        Assert.Contains("[MainPanel]", menu);
        Assert.DoesNotContain("[OverPanel]", menu);
        Run("wait 3");
        Assert.Equal(0, GameController.Instance.GameState);
    }

    [Fact]
    public void Job12ShareCallsTheShareSheetAndReportsItsSuccess()
    {
        StartRun();
        Run("touch Thorn", "wait 2");
        // The share button prints the share success text within 0.1 s.
        Assert.Contains("分享成功", Run("click OverPanel OnClickShareBtn", "wait 0.1"));
    }

    [Fact]
    public void Job13ShopListsItsItemsAndAnUnpaidPurchaseFails()
    {
        Run("wait 3.5", "click MainPanel OnClcikShopPanelBtn", "wait 0.5");
        string shop = Run("show");
        // The shop lists a $2.99 price and a 500-coin item; tapping grid item 1 without payment
        // shows Failed purchase, keeps the 50 coins and hides the tip within 1 s.
        Assert.Contains("itemObj/price_lb: \"$2.99\"", shop);
        Assert.Contains("itemObj(Clone)/goodNum_lb: \"500\"", shop);
        Assert.Contains("ShopPanel/tipPanel/tipLabel: \"Failed purchase\"", Run("tap itemParentGrid 1", "wait 0.1", "show"));
        Assert.Equal(50, GameData.Instance.CoinAllNum);
        Assert.DoesNotContain("tipPanel", Run("wait 1", "show"));
    }

    [Fact]
    public void Job14SkinsAreBoughtWithEnoughCoinsAndOtherwiseOfferAVideo()
    {
        // With 50 coins, tapping skin 1 opens popObj instead of buying. After the video, a second
        // tap buys it, leaving 350 coins, and wears it (CurrentClothId 1, texture playerTexList1).
        // The slash-separated lock list is saved with its second entry set to 1.
        Run("wait 3.5", "click MainPanel OnClickSkinPanelBtn", "wait 0.5", "tap clothGrid 1");
        Assert.True(Obj("popObj").activeSelf);
        Run("click SkinPanel OnClickPopVedioGetCoinBtn", "wait 0.1", "tap clothGrid 1");
        Assert.Equal(350, GameData.Instance.CoinAllNum);
        Assert.Equal(1, GameData.Instance.CurrentClothId);
        Assert.Equal("playerTexList1", Get<PlayerController1>("player").playerSkin.material.mainTexture.name);
        Assert.Equal("1/1/0/0/0/0", PlayerPrefs.GetString("Cloth_LockInfoID"));
        // The rope tab swaps clothObj for ropeObj.
        Run("click SkinPanel OnClickRopeBtn");
        Assert.True(Obj("ropeObj").activeSelf);
        Assert.False(Obj("clothObj").activeSelf);
    }

    [Fact]
    public void Job15SettingsSwitchSoundAndMusicAndHideRestoreOnAndroid()
    {
        // Music off sets the sprite to setPanel_musicClose, sets the music slider to 0 and clears
        // IsCanPlayBgm.
        Run("wait 3.5", "click MainPanel OnClickSetPanelBtn", "wait 0.5", "click SetPanel OnClickMusicBtn");
        string off = Run("show");
        Assert.Contains("musicSprite: sprite setPanel_musicClose", off);
        Assert.Contains("volumSlider_music: slider 0", off);
        Assert.False(GameData.Instance.IsCanPlayBgm);
        Run("slide volumSlider_sound 0.5");
        // The sound slider at 0.5 gives audio source 3 a volume of 0.7, checked to three decimals.
        Assert.Equal(0.7f, Get<AudioManager>("AudioManager").GetComponents<AudioSource>()[3].volume, 3);
        // With the platform fixed at Android, restoreBtnObj stays hidden.
        Assert.False(Obj("restoreBtnObj").activeSelf);
        Assert.DoesNotContain("[SetPanel]", Run("click SetPanel OnClickCloseBtn", "show"));
    }

    [Fact]
    public void Job16ProgressSurvivesARestartOfTheProgram()
    {
        StartRun();
        // A short climb, one coin, a thorn death and then sound off in settings. Launch starts a
        // new host on the same Folder, so only saved data carries over: the best, 51 coins, the
        // first-play flag and the sound switch.
        Run("down", "wait 1", "up", "touch Gold1", "touch Thorn", "wait 2");
        Run("click OverPanel OnClickHomeBtn", "wait 0.1", "click MainPanel OnClickSetPanelBtn", "wait 0.1", "click SetPanel OnClickSoundBtn");
        int best = GameData.Instance.Score;
        Launch();
        string menu = Run("wait 3.5", "show");
        Assert.Contains("scoreLb: \"" + best + " m\"", menu);
        Assert.Contains("coinNumlb: \"51\"", menu);
        Assert.Equal(1, GameData.Instance.IsFirstPlayGame);
        Assert.False(GameData.Instance.IsCanPlaySounEffect);
    }

    [Fact]
    public void Job17MusicEffectsAndLoopsFollowTheSettings()
    {
        Run("wait 3.5");
        AudioSource[] sources = Get<AudioManager>("AudioManager").GetComponents<AudioSource>();
        // Sources are checked by index: 0 plays bgm_MainPanel, the two clicks land on 3 and 4, 2
        // plays magma once the run starts and 1 takes wind_up from the sky trigger.
        Assert.Equal("bgm_MainPanel", sources[0].clip.name);
        Assert.True(sources[0].isPlaying);
        Run("click MainPanel OnClickSkinPanelBtn", "click MainPanel OnClickSkinPanelBtn");
        Assert.Equal("clickBtn", sources[3].clip.name);
        Assert.Equal("clickBtn", sources[4].clip.name);
        Run("click SkinPanel OnClickClose", "click MainPanel OnClickGameStartBtn", "wait 3.5", "tap directorBtn", "wait 0.1");
        Assert.Equal("magma", sources[2].clip.name);
        Assert.True(sources[2].isPlaying);
        Run("touch sky_2 checkBgPos");
        Assert.Equal("wind_up", sources[1].clip.name);
        // The settings flags act as soon as they are set: music off stops source 0, effects off
        // mutes 1 and 2, and effects on unmutes 2 with it still playing.
        GameData.Instance.IsCanPlayBgm = false;
        Assert.False(sources[0].isPlaying);
        GameData.Instance.IsCanPlaySounEffect = false;
        Assert.True(sources[1].mute && sources[2].mute);
        GameData.Instance.IsCanPlaySounEffect = true;
        Assert.True(sources[2].isPlaying && !sources[2].mute);
        AudioManager audio = AudioManager.Instance;
        // A scene reload keeps the same AudioManager instance and creates no second one.
        LoadSceneManager.Instance.LoadSceneDirect(0);
        Run("wait 0.1");
        Assert.Same(audio, Assert.Single(Object.FindObjectsOfType<AudioManager>(true)));
    }

    [Fact]
    public void Job18SkySegmentsSwitchEffectsAndTheDestroyTriggerRemovesBackgroundPieces()
    {
        StartRun();
        // The sky triggers on sky_2 and sky_9 turn on sceneEffectList0 and sceneEffectList4.
        Run("touch sky_2 checkBgPos");
        Assert.True(Obj("sceneEffectList0").activeSelf);
        Run("touch sky_9 checkBgPos");
        Assert.True(Obj("sceneEffectList4").activeSelf);
        // After the destroy trigger removes both clouds, a second of climbing leaves Speed1 empty
        // at y 0 while Speed2 rises.
        Run("touch smallCloud0 checkDestroyBg", "touch smallCloud1 checkDestroyBg", "down", "wait 1");
        Assert.Equal(0, Obj("Speed1").transform.childCount);
        Assert.Equal(0f, Obj("Speed1").transform.position.y);
        Assert.True(Obj("Speed2").transform.position.y > 0);
        GeneratePath path = GeneratePath.Instance;
        // After thirteen more road groups, bigBgList0 is on and bigBgList1 is off.
        for (int i = 0; i < 13; i++)
        {
            path.GenerateGroupPath();
        }
        Assert.True(Obj("bigBgList0").activeSelf);
        Assert.False(Obj("bigBgList1").activeSelf);
    }

    [Fact]
    public void Job19BannerOnTheMenuInterstitialsFromTheSecondRunAndTheLanguageTable()
    {
        Run("wait 3.5");
        // The menu shows the banner and uses the same text-table instance that LanguageData gives
        // for the current UI culture's two-letter language code.
        Assert.True(AndroidJavaObject.BannerShown);
        Assert.Same(LanguageData.GetTextData(System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName), GameData.Instance.textArray);
        StartRun();
        // The first restart prints neither of the event lines checked here, the second restart
        // prints both, and a Home after the third run prints neither.
        string first = Run("touch Thorn", "wait 2", "click OverPanel OnClickRestartBtn", "wait 3.5");
        Assert.DoesNotContain("H_播放插屏", first);
        string second = Run("touch Thorn", "wait 2", "click OverPanel OnClickRestartBtn", "wait 0.1");
        Assert.Contains("TDTriggerEvent H_播放插屏", second);
        Assert.Contains("TDTriggerEvent H_插屏关闭", second);
        string third = Run("wait 3.5", "touch Thorn", "wait 2", "click OverPanel OnClickHomeBtn", "wait 0.1");
        Assert.DoesNotContain("H_播放插屏", third);
        Assert.Contains("[MainPanel]", Run("show"));
    }

    [Fact]
    public void Job20HudTestButtonsActOnTheRun()
    {
        StartRun();
        // OnClickGetOneTool puts a heart in HUD slot 0 within 0.6 s; the death switch and the
        // state tip write their labels; using the heart empties slot 0.
        Run("click InGamePanel OnClickGetOneTool", "wait 0.6");
        Assert.Contains("containerList0/heartObj(Clone): sprite inGamePanel_heart", Run("show"));
        Assert.Contains("testNodeDeathLabel: \"没有处于无敌状态\"", Run("click InGamePanel OnClickChangeIsCanDeath", "show"));
        Assert.Contains("tiplb: \"1\"", Run("click InGamePanel OnClickShowPlayerStateTip", "show"));
        Assert.DoesNotContain("containerList0", Run("click InGamePanel OnClickUseOneHeart", "wait 0.1", "show"));
        // After a thorn death, OnClickRevive returns GameState to 1, and the clear button wipes
        // GameMainData, which then reads as an empty string.
        Run("touch Thorn", "wait 0.1", "click InGamePanel OnClickRevive");
        Assert.Equal(1, GameController.Instance.GameState);
        Run("click InGamePanel OnClickClearBtn");
        Assert.Equal(string.Empty, PlayerPrefs.GetString("GameMainData"));
    }

    [Fact]
    public void Job21PublicCallsWorkAsTheGameUsesThem()
    {
        // FindChildByName, MakeList, GetTextData, Triangulate.Edge and the catalogue managers have
        // their own tests in HelperTests and PartTests.
        Run("wait 3.5");
        MyEventArgs received = null;
        EventSender.Instance.SkinSelectEvent += (sender, e) => received = (MyEventArgs)e;
        // The skin-select event passes the same id and message to a subscriber.
        EventSender.Instance.TriggerSkinSelectEvent(this, new MyEventArgs(4, "rope"));
        Assert.Equal(4, received.Id);
        Assert.Equal("rope", received.Message);
        // Text data loads from the Resources folder, while a texture load gives null and prints
        // its load-error line, matching the Resources stub, which returns null for types other
        // than TextAsset and Object.
        Assert.Contains("<ShopDatas>", ResourcesManager.Instance.GetDataAsset("ShopData").text);
        Assert.Null(ResourcesManager.Instance.GetTex("bg1"));
        Assert.Contains("资源加载错误：Tex/bg1", Output);
        // LoadSceneDirect(1) takes effect on the next frame: the player still exists until the
        // wait and is destroyed after it.
        LoadSceneManager.Instance.LoadSceneDirect(1);
        GameObject oldPlayer = Obj("player");
        Run("wait 0.1");
        Assert.True(oldPlayer == null);
        // LoadScene with a TweenAlpha added to ShopPanel and 0.5 leaves the shop panel showing 0.2
        // s later.
        LoadSceneManager.Instance.LoadScene(1, "ShopPanel", Obj("ShopPanel").AddComponent<TweenAlpha>(), 0.5f);
        Assert.Contains("[ShopPanel]", Run("wait 0.2", "show"));
    }

    [Fact]
    public void Job22DeveloperTestComponentsMoveAndLog()
    {
        Run("wait 3.5");
        // With the Horizontal axis at 1, mover reaches x 6 after 3 s, follower ends at z 4.8 once
        // the player is moved to z 5, and map stays between z -26 and -1.
        TestAccelaration mover = new GameObject("mover").AddComponent<TestAccelaration>();
        Input.SetAxis("Horizontal", 1f);
        TestMoveFixedPoint follower = new GameObject("follower").AddComponent<TestMoveFixedPoint>();
        MyTest_MiniMap map = new GameObject("map").AddComponent<MyTest_MiniMap>();
        GameObject buttons = new GameObject("buttons");
        buttons.AddComponent<Btn1>();
        buttons.AddComponent<Btn2>();
        buttons.AddComponent<MyTest>();
        buttons.AddComponent<MyTestRigibody>();
        buttons.AddComponent<BoxCollider>().isTrigger = true;
        buttons.AddComponent<Rigidbody>();
        Obj("player").transform.position = new Vector3(0, 0, 5);
        buttons.GetComponent<MyTest>().Set();
        string log = Run("wait 3");
        Assert.Equal(6f, mover.transform.position.x, 1);
        Assert.Equal(4.8f, follower.transform.position.z, 3);
        Assert.InRange(map.transform.position.z, -26f, -1f);
        // Tapping the buttons object and touching it with magmatTrans add lines to the earlier
        // log, which must then hold 1111, 2222 and bbbbbbbbb.
        log += Run("tap buttons", "touch magmatTrans buttons");
        Assert.Contains("1111", log);
        Assert.Contains("2222", log);
        Assert.Contains("bbbbbbbbb", log);
    }
}
