/*
 * Runs each game part on a freshly reset engine and checks it from outside: child lookup and panel
 * tweening in the UI manager, the bridge's video, purchase and interstitial callbacks, the XML
 * catalogue loaders, and saving and reloading game data. The constructor sends console output to a
 * buffer, resets the engine and points the persistent data path at a temp folder used only by this
 * instance. Dispose undoes all three and clears the static purchase switch. xUnit builds a new
 * instance for each test, so every test starts from that state, and several assertions search the
 * captured console text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's parts on a fresh engine of their own: the UI manager, the bridge to the Android side,
/// the catalogue loaders and the saved data.
/// </summary>
public class PartTests : IDisposable
{
    /// <summary>
    /// A new GUID per instance keeps each test's saved files apart from every other test's. The
    /// folder need not exist, since Dispose deletes it only if something created it.
    /// </summary>
    private readonly string folder = Path.Combine(Path.GetTempPath(), "game-part-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Kept so Dispose can restore the real console writer after the constructor swaps it out.
    /// </summary>
    private readonly TextWriter console = Console.Out;
    /// <summary>
    /// Collects everything written to Console during the test, and assertions search it for logged
    /// messages.
    /// </summary>
    private readonly StringWriter output = new StringWriter();

    /// <summary>
    /// Output is redirected before the reset so messages from the reset and from scene building are
    /// captured. The data path is set after the reset, and the GameData test sets it again after
    /// each of its own resets.
    /// </summary>
    public PartTests()
    {
        Console.SetOut(output);
        Engine.Reset();
        Application.persistentDataPath = folder;
    }

    public void Dispose()
    {
        Console.SetOut(console);
        // The switch is static, so leaving it true would let purchases succeed in later tests.
        AndroidJavaObject.testPurchasesPaid = false;
        if (Directory.Exists(folder))
        {
            Directory.Delete(folder, true);
        }
    }

    /// <summary>
    /// Advances the engine in fixed 1/60 s steps, with the step count rounded: Frames(0.35f) runs
    /// 21 steps and Frames(1f / 60f) runs exactly one.
    /// </summary>
    private static void Frames(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60); i++)
        {
            Engine.Step(1f / 60f);
        }
    }

    /// <summary>
    /// Creates a named object under the parent, so nested calls build a path such as
    /// root/first/middle/target.
    /// </summary>
    private static GameObject Child(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    [Fact]
    public void FindChildByNameSearchesDepthFirstTestingEachChildBeforeItsSubtree()
    {
        GameObject root = new GameObject("root");
        GameObject first = Child("first", root);
        GameObject deep = Child("target", Child("middle", first));
        // The shallow target is added after first, so getting the deep one back shows that first's
        // whole subtree is searched before the next sibling. For the nested pair named same, the
        // outer one is returned because each child is tested before its own subtree.
        Child("target", root);
        GameObject same = Child("same", Child("same", root));
        Assert.Same(deep.transform, StringManager.FindChildByName(root.transform, "target"));
        Assert.Same(same.transform.parent, StringManager.FindChildByName(root.transform, "same"));
        Assert.Null(StringManager.FindChildByName(root.transform, "missing"));
    }

    [Fact]
    public void ShowHidePanelTweensByModeHidesTheReturnButtonAWhileAndIgnoresUnknownPanels()
    {
        GameObject ui = null;
        Engine.BuildScene(() =>
        {
            ui = new GameObject("UIManager");
            ui.AddComponent<UIManager>();
            foreach (string name in new[] { "PosPanel", "ScalePanel", "PlainPanel" })
            {
                GameObject panel = Child(name, ui);
                panel.AddComponent<UIPanel>();
                panel.SetActive(false);
                Child("BtnReturn", Child("frame", panel));
            }
            // Only PosPanel gets a position tween and only ScalePanel a scale tween starting at
            // zero. PlainPanel has neither, so it covers showing and hiding without any tween.
            TweenPosition move = ui.transform.Find("PosPanel").gameObject.AddComponent<TweenPosition>();
            move.from = new Vector3(0, -100, 0);
            move.duration = 0.3f;
            ui.transform.Find("ScalePanel").gameObject.AddComponent<TweenScale>().from = Vector3.zero;
        });
        // Six frames let the built scene start up before UIManager.Instance is read.
        Frames(0.1f);
        UIManager manager = UIManager.Instance;
        Transform pos = ui.transform.Find("PosPanel");
        GameObject button = pos.Find("frame/BtnReturn").gameObject;

        // Mode 1 activates the panel at the tween's start, y = -100, and keeps the return button
        // hidden. After 0.35 s, past the 0.3 s duration, the panel is at y = 0 and the button is
        // shown again.
        manager.ShowHidePanel("PosPanel", true, 1);
        Assert.True(pos.gameObject.activeSelf);
        Assert.Equal(-100f, pos.localPosition.y);
        Assert.False(button.activeSelf);
        Frames(0.35f);
        Assert.True(button.activeSelf);
        Assert.Equal(0f, pos.localPosition.y);

        // Mode 2 grows the panel from zero to full scale, and the return button stays hidden while
        // it does.
        manager.ShowHidePanel("ScalePanel", true, 2);
        Assert.Equal(Vector3.zero, ui.transform.Find("ScalePanel").localScale);
        Assert.False(ui.transform.Find("ScalePanel/frame/BtnReturn").gameObject.activeSelf);
        Frames(1.1f);
        Assert.Equal(Vector3.one, ui.transform.Find("ScalePanel").localScale);

        // Hiding with mode 1 plays the move back: the panel is still active and below zero after
        // 0.2 s, and inactive after 0.35 s in all.
        manager.ShowHidePanel("PosPanel", false, 1);
        Frames(0.2f);
        Assert.True(pos.gameObject.activeSelf);
        Assert.True(pos.localPosition.y < 0);
        Assert.False(button.activeSelf);
        Frames(0.15f);
        Assert.False(pos.gameObject.activeSelf);

        // Mode 3 deactivates the panel in the same call, without waiting for any frames.
        manager.ShowHidePanel("ScalePanel", false, 3);
        Assert.False(ui.transform.Find("ScalePanel").gameObject.activeSelf);
        manager.ShowHidePanel("PlainPanel", true, 1);
        manager.ShowHidePanel("PlainPanel", false, 1);
        Assert.False(ui.transform.Find("PlainPanel").gameObject.activeSelf);
        // An unknown name creates nothing, so the child count stays 3, and only a message is
        // logged.
        manager.ShowHidePanel("NoSuchPanel", true, 1);
        Assert.Equal(3, ui.transform.childCount);
        Assert.Contains("PANEL CanNot  Found", output.ToString());
    }

    /// <summary>
    /// Builds GameData and GameBridge, runs six frames so both start, then subscribes a recorder to
    /// CallBackEvent. The returned list receives (type, info) pairs in the order they arrive.
    /// </summary>
    private static List<(CallBackType, string)> StartBridge()
    {
        List<(CallBackType, string)> heard = new List<(CallBackType, string)>();
        Engine.BuildScene(() =>
        {
            new GameObject("GameData").AddComponent<GameData>();
            new GameObject("GameBridge").AddComponent<GameBridge>();
        });
        Frames(0.1f);
        GameBridge.Instance.CallBackEvent += (type, info) => heard.Add((type, info));
        return heard;
    }

    [Fact]
    public void ARewardedVideoReachesTheCallbackSetOnceBothAnswersCame()
    {
        List<(CallBackType, string)> heard = StartBridge();
        GameBridge.Instance.VedioBackType = CallBackType.VedioRevive;
        GameBridge.Instance.OnClickPlayVedio();
        Assert.Empty(heard);
        // Nothing arrives during the call itself. One frame later the closed notice comes first,
        // then the type stored in VedioBackType, both with empty info.
        Frames(1f / 60f);
        Assert.Equal(new[] { (CallBackType.VedioClosed, string.Empty), (CallBackType.VedioRevive, string.Empty) }, heard);
    }

    [Fact]
    public void APurchaseIsRefusedUnlessTheTestsOwnSwitchPaysIt()
    {
        List<(CallBackType, string)> heard = StartBridge();
        // With the switch off, the product id comes back with PayFailed. With it on, the same path
        // answers PayItem.
        GameBridge.Instance.OnClickBuy("coin001");
        Frames(1f / 60f);
        Assert.Equal(new[] { (CallBackType.PayFailed, "coin001") }, heard);
        AndroidJavaObject.testPurchasesPaid = true;
        GameBridge.Instance.OnClickBuy("coin002");
        Frames(1f / 60f);
        Assert.Equal((CallBackType.PayItem, "coin002"), heard[1]);
    }

    [Fact]
    public void InterstitialsComeFromTheSecondRunNotTwiceInThirtySecondsAndNotOnceAdsAreRemoved()
    {
        List<(CallBackType, string)> heard = StartBridge();
        GameBridge.Instance.InserType = CallBackType.InserCallBack_Home;
        // On the first run the request is answered inside the call, without waiting for a frame.
        GameData.Instance.PlayGameNum = 1;
        GameBridge.Instance.OnClickPlayInserAd();
        Assert.Single(heard);
        GameData.Instance.PlayGameNum = 2;
        // From the second run on, the answer comes one frame later, and a matching event line is
        // logged.
        GameBridge.Instance.OnClickPlayInserAd();
        Assert.Single(heard);
        Frames(1f / 60f);
        Assert.Equal(2, heard.Count);
        Assert.Contains("TDTriggerEvent H_插屏关闭", output.ToString());
        // A request right after a shown one is answered inside the call. After thirty seconds of
        // frames, the next request is again answered a frame later.
        GameBridge.Instance.OnClickPlayInserAd();
        Assert.Equal(3, heard.Count);
        Frames(30f);
        GameBridge.Instance.OnClickPlayInserAd();
        Assert.Equal(3, heard.Count);
        Frames(1f / 60f);
        Assert.Equal(4, heard.Count);
        Frames(30f);
        // With IsCanPlayAds at 1, the request is answered inside the call even though the spacing
        // has passed, and the value is found saved under IsCanPlayADS.
        GameBridge.Instance.IsCanPlayAds = 1;
        GameBridge.Instance.OnClickPlayInserAd();
        Assert.Equal(5, heard.Count);
        Assert.Equal(1, PlayerPrefs.GetInt("IsCanPlayADS"));
    }

    [Fact]
    public void CatalogueLoadersServeStageOneOnlyKeepTheFirstOfADuplicateAndRejectAMissingAttribute()
    {
        // GetData returns null for a stage other than 1 and for an index past the end, e.g. rope
        // 10.
        Assert.Null(new ShopDataManager().GetData(2, 0));
        Assert.Null(new SkinDataManager().GetData(0, 0));
        Assert.Null(new RopeDataManager().GetData(1, 10));
        SkinDataManager skins = new SkinDataManager();
        Assert.Equal(0, skins.GetData(1, 0).SkinType);
        Assert.Equal(6, skins.m_SkinDataDic.Count);
        Assert.Equal(0, new ShopDataManager().GetData(1, 0).ShopType);
        // Under de-DE a comma is the decimal separator, so getting 2.99 back shows the price is
        // not parsed with the current culture. The finally block restores the culture for other
        // tests.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Assert.Equal(2.99f, new ShopDataManager().GetData(1, 0).Price);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }

        // The test files go into the build's Resources/Config folder, where the loaders find them
        // by bare name, and the finally block removes them again.
        string config = Path.Combine(AppContext.BaseDirectory, "Resources", "Config");
        File.WriteAllText(Path.Combine(config, "TestDuplicate.xml"),
            "<SkinDatas><SkinData ID=\"0\" PrefabName=\"a\" UnlockDiamondNum=\"1\" SkinType=\"0\" />" +
            "<SkinData ID=\"0\" PrefabName=\"b\" UnlockDiamondNum=\"2\" SkinType=\"0\" /></SkinDatas>");
        File.WriteAllText(Path.Combine(config, "TestMissing.xml"),
            "<ShopDatas><ShopData ID=\"0\" PrefabName=\"a\" ShopType=\"1\" GoodNum=\"5\" Iap=\"x\" /></ShopDatas>");
        try
        {
            Dictionary<int, SkinData> duplicate = new Dictionary<int, SkinData>();
            // A rope loader filling a skin dictionary shows LoadLevelData works on whatever record
            // type the dictionary holds. Of two records with ID 0, the first one is kept.
            new RopeDataManager().LoadLevelData("TestDuplicate", "SkinDatas", "SkinData", duplicate);
            Assert.Equal("a", duplicate[0].PrefabName);
            // The shop record has no Price attribute, and loading fails with a FormatException
            // rather than using a default.
            Assert.ThrowsAny<FormatException>(() => new ShopDataManager().LoadLevelData("TestMissing", "ShopDatas", "ShopData", new Dictionary<int, ShopData>()));
        }
        finally
        {
            File.Delete(Path.Combine(config, "TestDuplicate.xml"));
            File.Delete(Path.Combine(config, "TestMissing.xml"));
        }
    }

    /// <summary>
    /// The returned component already holds the saved values, as the reload checks below show.
    /// </summary>
    private static GameData NewGameData()
    {
        GameData data = null;
        Engine.BuildScene(() => data = new GameObject("GameData").AddComponent<GameData>());
        return data;
    }

    [Fact]
    public void GameDataStartsWithFiftyCoinsReadsBackWhatItSavedAndRefusesAMalformedRecord()
    {
        GameData data = NewGameData();
        Assert.Equal(50, data.CoinAllNum);
        Assert.Equal(0, data.Score);
        data.CoinAllNum = 120;
        data.Score = 30;
        data.CurrentClothId = 2;
        data.CurrentRopeId = 5;
        // AnalysisClothLockData returns the list in use, so index 2 is changed in place. Assigning
        // Cloth_lock_list to itself sends that edit through the setter, and the reload shows it
        // was stored.
        data.AnalysisClothLockData(6)[2] = 1;
        data.Cloth_lock_list = data.Cloth_lock_list;
        data.AnalysisRopeLockData(10);
        data.IsCanPlayBgm = false;
        data.IsCanShake = false;
        data.IsFirstPlayGame = 1;

        // Resetting and rebuilding makes a new GameData that reads back what the first one saved.
        Engine.Reset();
        Application.persistentDataPath = folder;
        GameData loaded = NewGameData();
        Assert.Equal(120, loaded.CoinAllNum);
        Assert.Equal(30, loaded.Score);
        Assert.Equal(2, loaded.CurrentClothId);
        Assert.Equal(5, loaded.CurrentRopeId);
        Assert.Equal(new List<int> { 1, 0, 1, 0, 0, 0 }, loaded.AnalysisClothLockData(6));
        Assert.Equal(10, loaded.AnalysisRopeLockData(10).Count);
        Assert.False(loaded.IsCanPlayBgm);
        Assert.True(loaded.IsCanPlaySounEffect);
        Assert.False(loaded.IsCanShake);
        Assert.Equal(1, loaded.IsFirstPlayGame);

        // Records of the wrong shape: three cloth entries for six slots and twelve rope entries
        // for ten. Both lists still come back with the length asked for.
        PlayerPrefs.SetString("GameMainData", "1/2/3");
        PlayerPrefs.SetString("Cloth_LockInfoID", "1/0/1");
        PlayerPrefs.SetString("Rope_LockInfoID", "1/0/0/0/0/0/0/0/0/0/1/1");
        Engine.Reset();
        Application.persistentDataPath = folder;
        GameData refused = NewGameData();
        Assert.Equal(new List<int> { 1, 0, 1, 0, 0, 0 }, refused.AnalysisClothLockData(6));
        Assert.Equal(10, refused.AnalysisRopeLockData(10).Count);
        // A refused main record leaves the coins at 0, not the 50 of a first start, and the bad
        // string stays stored as it was.
        Assert.Equal(0, refused.CoinAllNum);
        Assert.Equal("1/2/3", PlayerPrefs.GetString("GameMainData"));
        Assert.Contains("数据有误", output.ToString());
    }
}
