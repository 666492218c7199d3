/*
 * Builds both scenes in code and wires the game scripts the way the inspector would. The menu
 * builder creates the root managers, then a UIManager whose direct children are the panels. The
 * game builder creates a buildMove rig and a GameController. Next it builds the background, the
 * road generator with its pool of prefabs, and the player, and only then fills the controller's
 * fields from the player and the rig. Make creates every object. The small helpers add widgets,
 * tweens and box colliders with fixed settings. SetField uses reflection to fill fields that the
 * ToolCombineItem combinations cannot take by public assignment.
 */
using System.Collections.Generic;
using System.Reflection;
using DG.Tweening;
using PrinoDex.Utilities;
using UnityEngine;

/// <summary>
/// The game's two scenes, built as the inspector wires them: scene 0 holds the managers kept across
/// scenes and the UI with every panel, scene 1 the level. Objects are named after the field that
/// holds them; art is a blank placeholder; prefabs sit under an inactive root so they never run.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Height of one road piece: its "sign" child, where the next piece starts, sits this far up.
    /// </summary>
    public const float RoadPieceHeight = 2f;

    /// <summary>
    /// The managers are all root objects. Each panel is a direct child of UIManager and starts
    /// inactive, because Panel creates it with active set to false.
    /// </summary>
    public static void BuildMenuScene()
    {
        Make("GameData", null).AddComponent<GameData>();
        BuildAudio();
        Make("GameBridge", null).AddComponent<GameBridge>();
        Make("EventSender", null).AddComponent<EventSender>();
        Make("LoadSceneManager", null).AddComponent<LoadSceneManager>();

        Transform ui = Make("UIManager", null).transform;
        ui.gameObject.AddComponent<UIManager>();
        Panel("LoadingPanel", ui).AddComponent<LoadingPanel>();
        BuildMainPanel(ui);
        BuildShopPanel(ui);
        BuildSkinPanel(ui);
        BuildSetPanel(ui);
        BuildInGamePanel(ui);
        BuildOverPanel(ui);
    }

    private static void BuildAudio()
    {
        GameObject audio = Make("AudioManager", null);
        AudioManager manager = audio.AddComponent<AudioManager>();
        // All six audio sources sit on the same object as the AudioManager component.
        for (int i = 0; i < 6; i++)
        {
            audio.AddComponent<AudioSource>();
        }
        // Every public AudioClip field receives a clip named after that field. Each clip has 44100
        // samples on one channel at 44100 Hz, which is one second, and it is not streamed.
        foreach (FieldInfo field in typeof(AudioManager).GetFields())
        {
            if (field.FieldType == typeof(AudioClip))
            {
                field.SetValue(manager, AudioClip.Create(field.Name, 44100, 1, 44100, false));
            }
        }
        manager.backgroundMusicVolume = 1f;
        manager.soundEffectsVolume = 1f;
    }

    private static void BuildMainPanel(Transform ui)
    {
        GameObject panel = Panel("MainPanel", ui);
        MainPanel main = panel.AddComponent<MainPanel>();
        main.scoreLb = Label("scoreLb", panel.transform);
        main.coinNumlb = Label("coinNumlb", panel.transform);
        // The gift button gets no component of its own. Only its children are wired to MainPanel
        // fields.
        Transform gift = Make("giftBtn", panel.transform).transform;
        main.tanHaoSp = Sprite("tanHaoSp", gift, "mainPanel_tanHao");
        main.calTimeObj = Make("calTimeObj", gift);
        main.caltimeShowLabel = Label("caltimeShowLabel", main.calTimeObj.transform);
        // popTweenScale and tipPop start hidden, so the labels under them stay hidden until these
        // parents are switched on.
        GameObject pop = Make("popTweenScale", panel.transform, false);
        main.popTweenScale = Tween<TweenScale>(pop);
        main.giftLabel = Label("giftLabel", pop.transform);
        main.tipPop = Make("tipPop", panel.transform, false);
        main.vedioSuccessLb = Label("vedioSuccessLb", main.tipPop.transform);
        main.vedioSuccessCoinLabel = Label("vedioSuccessCoinLabel", main.vedioSuccessLb.transform);
        main.noVedioLb = Label("noVedioLb", main.tipPop.transform);
    }

    private static void BuildShopPanel(Transform ui)
    {
        GameObject panel = ScalingPanel("ShopPanel", ui);
        ShopPanel shop = panel.AddComponent<ShopPanel>();
        shop.coinNumlb = Label("coinNumlb", panel.transform);
        shop.itemParentGrid = Make("itemParentGrid", panel.transform).AddComponent<UIGrid>();
        // The shop item is a template that sits active inside the grid. Its rightIcon starts
        // hidden.
        shop.itemObj = Make("itemObj", shop.itemParentGrid.transform);
        ShopItem item = shop.itemObj.AddComponent<ShopItem>();
        item.shopIcon_sp = Sprite("shopIcon_sp", shop.itemObj.transform, string.Empty);
        item.goodNum_lb = Label("goodNum_lb", shop.itemObj.transform);
        item.price_lb = Label("price_lb", shop.itemObj.transform);
        item.rightIcon = Sprite("rightIcon", shop.itemObj.transform, "shopPanel_right");
        item.rightIcon.gameObject.SetActive(false);
        shop.tipPanel = Make("tipPanel", panel.transform, false);
        shop.tipLabel = Label("tipLabel", shop.tipPanel.transform);
    }

    private static void BuildSkinPanel(Transform ui)
    {
        GameObject panel = ScalingPanel("SkinPanel", ui);
        SkinPanel skin = panel.AddComponent<SkinPanel>();
        skin.coinNumlb = Label("coinNumlb", panel.transform);
        skin.clothSp = Sprite("clothSp", panel.transform, string.Empty);
        // clothIcon and ropeIcon are not stored in any field. They can only be reached by name or
        // path, for example "find SkinPanel/clothSp/clothIcon".
        Sprite("clothIcon", skin.clothSp.transform, string.Empty);
        skin.ropeSp = Sprite("ropeSp", panel.transform, string.Empty);
        Sprite("ropeIcon", skin.ropeSp.transform, string.Empty);
        // The cloth list starts visible and the rope list starts hidden, so the cloth grid is the
        // one shown when the panel opens.
        skin.clothObj = Make("clothObj", panel.transform);
        skin.clothGrid = Make("clothGrid", skin.clothObj.transform).AddComponent<UIGrid>();
        skin.clothItemObj = SkinItemTemplate("clothItemObj", skin.clothGrid.transform);
        skin.ropeObj = Make("ropeObj", panel.transform, false);
        skin.ropeGrid = Make("ropeGrid", skin.ropeObj.transform).AddComponent<UIGrid>();
        skin.ropeItemObj = SkinItemTemplate("ropeItemObj", skin.ropeGrid.transform);
        skin.popObj = Make("popObj", panel.transform, false);
        skin.vedioCoinNumLb = Label("vedioCoinNumLb", skin.popObj.transform);
        skin.tipPop = Make("tipPop", panel.transform, false);
        skin.noVedioLb = Label("noVedioLb", skin.tipPop.transform);
        skin.vedioSuccessLb = Label("vedioSuccessLb", skin.tipPop.transform);
        skin.vedioAwardNumLb = Label("vedioAwardNumLb", skin.vedioSuccessLb.transform);
    }

    /// <summary>
    /// Each skin item gets a background, an icon, a lock, and a price plate holding the unlock
    /// label. Its equip marker starts hidden.
    /// </summary>
    private static GameObject SkinItemTemplate(string name, Transform grid)
    {
        GameObject obj = Make(name, grid);
        SkinItem item = obj.AddComponent<SkinItem>();
        item.itemBg = Sprite("itemBg", obj.transform, "BagPanel_noSelect");
        item.skinIcon = Sprite("skinIcon", obj.transform, string.Empty);
        item.lockIcon = Sprite("lockIcon", obj.transform, "BagPanel_lock");
        item.priceBg = Sprite("priceBg", obj.transform, "BagPanel_default");
        item.unlockNum = Label("unlockNum", item.priceBg.transform);
        item.equipSp = Sprite("equipSp", obj.transform, "BagPanel_equip");
        item.equipSp.gameObject.SetActive(false);
        return obj;
    }

    private static void BuildSetPanel(Transform ui)
    {
        GameObject panel = Panel("SetPanel", ui);
        SetPanel set = panel.AddComponent<SetPanel>();
        // The scale tween sits on the background child, not on SetPanel itself, so the panel's
        // contents scale while the panel does not.
        GameObject background = Make("bgTweenScale", panel.transform);
        set.bgTweenScale = Tween<TweenScale>(background);
        set.soundSprite = Sprite("soundSprite", background.transform, string.Empty);
        set.musicSprite = Sprite("musicSprite", background.transform, string.Empty);
        // Each slider's only child is its bar, which is the object GameHost.Slide presses after it
        // sets the value.
        set.volumSlider_sound = Make("volumSlider_sound", background.transform).AddComponent<UISlider>();
        set.sliderBar_sound = Make("sliderBar_sound", set.volumSlider_sound.transform);
        set.volumSlider_music = Make("volumSlider_music", background.transform).AddComponent<UISlider>();
        set.sliderBar_music = Make("sliderBar_music", set.volumSlider_music.transform);
        set.restoreBtnObj = Make("restoreBtnObj", background.transform);
    }

    private static void BuildInGamePanel(Transform ui)
    {
        // The game HUD slides up from y -200. OverPanel uses the same helper with -600.
        GameObject panel = SlidingPanel("InGamePanel", ui, -200);
        InGamePanel hud = panel.AddComponent<InGamePanel>();
        hud.scoreLabel = Label("scoreLabel", panel.transform);
        hud.coinLabel = Label("coinLabel", panel.transform);
        // scoreLeastLabel sits under a scoreLeast object that no field points to.
        hud.scoreLeastLabel = Label("scoreLeastLabel", Make("scoreLeast", panel.transform).transform);
        hud.tiplb = Label("tiplb", panel.transform);
        hud.testNodeDeathLabel = Label("testNodeDeathLabel", panel.transform);
        hud.director1 = Sprite("director1", panel.transform, "inGamePanel_arrow").gameObject;
        hud.director2 = Sprite("director2", panel.transform, "inGamePanel_hand").gameObject;
        hud.directorBtn = Sprite("directorBtn", panel.transform, "inGamePanel_guide").gameObject;
        // The three guide sprites start hidden.
        hud.director1.SetActive(false);
        hud.director2.SetActive(false);
        hud.directorBtn.SetActive(false);
        // This makes three hidden slots, containerList0 to containerList2, each 60 high with a
        // scaling icon. Only slots 1 and 2 get a slider. The slots are added to containerList in
        // index order.
        for (int i = 0; i < 3; i++)
        {
            GameObject slot = Make("containerList" + i, panel.transform, false);
            slot.AddComponent<UIWidget>().height = 60;
            Tween<TweenScale>(Make("icon", slot.transform));
            if (i > 0)
            {
                Make("slider", slot.transform).AddComponent<UISlider>();
            }
            hud.containerList.Add(slot.transform);
        }
        // The heart template sits under a hidden templates object. It is 40 wide and has a scale
        // tween.
        GameObject templates = Make("templates", panel.transform, false);
        UISprite heart = Sprite("heartObj", templates.transform, "inGamePanel_heart");
        heart.width = 40;
        Tween<TweenScale>(heart.gameObject);
        hud.heartObj = heart.gameObject;
    }

    private static void BuildOverPanel(Transform ui)
    {
        GameObject panel = SlidingPanel("OverPanel", ui, -600);
        OverPanel over = panel.AddComponent<OverPanel>();
        over.scoreLabel = Label("scoreLabel", panel.transform);
        over.isNewLabel = Sprite("isNewLabel", panel.transform, "overPanel_new");
        over.coinNumlabel = Label("coinNumlabel", panel.transform);
        // The revive object carries both a scale tween and a position tween, but only the scale
        // tween is stored.
        GameObject revive = Make("reviveTweenScale", panel.transform);
        over.reviveTweenScale = Tween<TweenScale>(revive);
        Tween<TweenPosition>(revive);
        over.reviveSp = Sprite("reviveSp", revive.transform, "overPanel_reviveBar");
        over.restartTweenScale = Tween<TweenScale>(Make("restartTweenScale", panel.transform));
        over.homeTweenScale = Tween<TweenScale>(Make("homeTweenScale", panel.transform));
    }

    public static void BuildGameScene()
    {
        Transform prefabs = Make("Prefabs", null, false).transform;
        // This one material is shared by BuildMove.ropeMaterial and GameController.ropeMater.
        Material ropeMaterial = new Material("ropeMaterial");

        // The object tagged Magmat sits 9 units below the origin, rotated 180° about z. It has a
        // 20×2×20 trigger box.
        GameObject magma = Make("magmatTrans", null);
        magma.tag = "Magmat";
        magma.transform.position = new Vector3(0, -9, 0);
        magma.transform.rotation = Quaternion.Euler(0, 0, 180);
        Box(magma, new Vector3(20, 2, 20), true);

        // The player, camera, rope parts and scroll triggers are children of this rig, so their
        // local positions below are relative to it.
        GameObject rig = Make("buildMove", null);
        BuildMove move = rig.AddComponent<BuildMove>();
        move.ropeMaterial = ropeMaterial;
        move.magmatTrans = magma.transform;

        GameObject controllerObj = Make("GameController", null);
        GameController controller = controllerObj.AddComponent<GameController>();
        BuildBackground();
        BuildPath(prefabs);
        // The player is built after the path and background and is parented to the rig.
        // GameController's player fields can only be filled once it exists.
        GameObject player = BuildPlayer(rig.transform, prefabs);

        controller.playerTrans = player.transform;
        controller.playerFixedJoint = player.GetComponent<FixedJoint>();
        controller.playerMesh = player.GetComponent<PlayerController1>().playerSkin;
        controller.ropeUpObj = Make("ropeUpObj", rig.transform);
        controller.ropeUpObj.AddComponent<MeshRenderer>();
        controller.ropeUpObj.AddComponent<Rigidbody>();
        Make("ropeSegment", controller.ropeUpObj.transform).AddComponent<Rigidbody>();
        controller.ropeDownRopeRender = Make("ropeDownRopeRender", rig.transform).AddComponent<RopeRenderer>();
        controller.connect_downRope_obj = Make("connect_downRope_obj", rig.transform);
        // dropPoint starts hidden and has a kinematic body, so physics does not move it.
        controller.dropPoint = Make("dropPoint", rig.transform, false);
        controller.dropPoint.AddComponent<Rigidbody>().isKinematic = true;
        controller.rope_clone = Make("rope_clone", rig.transform);
        RopeClone_Control ropeClone = controller.rope_clone.AddComponent<RopeClone_Control>();
        ropeClone.effect_rigi = Make("effect_rigi", controller.rope_clone.transform).AddComponent<Rigidbody>();
        ropeClone.clone_rope_render = Make("clone_rope_render", controller.rope_clone.transform).AddComponent<RopeRenderer>();
        // The clone's rope renderer starts disabled.
        ropeClone.clone_rope_render.enabled = false;
        for (int i = 0; i < 5; i++)
        {
            controller.sceneEffectList.Add(Make("sceneEffectList" + i, rig.transform, false));
            controller.ropeTexList.Add(new Texture2D(1, 1) { name = "ropeTexList" + i });
            // ropeColorArray is written by index, so it must already have at least five slots. The
            // colours run from (0, 1, 0.5) for i = 0 to (0.8, 0.2, 0.5) for i = 4.
            controller.ropeColorArray[i] = new Color(i * 0.2f, 1f - i * 0.2f, 0.5f);
        }
        for (int i = 0; i < 6; i++)
        {
            controller.playerTexList.Add(new Texture2D(1, 1) { name = "playerTexList" + i });
        }
        controller.ropeMater = ropeMaterial;
        // startList0 starts active and gameList0 starts hidden, and both are scene roots. The same
        // applies to ciniCamera0 and ciniCamera1.
        controller.startList.Add(Make("startList0", null));
        controller.gameList.Add(Make("gameList0", null, false));
        controller.ciniCamera0 = Make("ciniCamera0", rig.transform);
        controller.ciniCamera1 = Make("ciniCamera1", rig.transform, false);
        controller.startMask = Make("startMask", rig.transform);
        // The start mask is black with zero alpha, so it starts fully transparent.
        controller.startMask.AddComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);

        CameraController cameraController = Make("CameraController", rig.transform).AddComponent<CameraController>();
        cameraController.transform.localPosition = new Vector3(-10, 2, -10);
        // Both player1 and player2 point at the single player, and the curve is empty.
        cameraController.player1 = player.transform;
        cameraController.player2 = player.transform;
        cameraController.curve = new AnimationCurve();

        Make("InputManager", null).AddComponent<InputManager>();

        // This trigger is 100×2×10 and sits at local (0, -25, 50) under the rig. It has a
        // kinematic body and CheckDestroyBg. Its z of 50 matches the background layers.
        GameObject destroyTrigger = Make("checkDestroyBg", rig.transform);
        destroyTrigger.transform.localPosition = new Vector3(0, -25, 50);
        Box(destroyTrigger, new Vector3(100, 2, 10), true);
        destroyTrigger.AddComponent<Rigidbody>().isKinematic = true;
        destroyTrigger.AddComponent<CheckDestroyBg>();

        // This is a 1×1×1 trigger at local (0, 0, 50) under the rig, with a kinematic body and
        // CheckBgPos.
        GameObject skyCheck = Make("checkBgPos", rig.transform);
        skyCheck.transform.localPosition = new Vector3(0, 0, 50);
        Box(skyCheck, new Vector3(1, 1, 1), true);
        skyCheck.AddComponent<Rigidbody>().isKinematic = true;
        skyCheck.AddComponent<CheckBgPos>();
    }

    private static void BuildBackground()
    {
        GenerateBg background = Make("GenerateBg", null).AddComponent<GenerateBg>();
        // Five root layers, Speed1 to Speed5, all sit at z 50. Layer index 3 gets nine pieces
        // named sky_1 to sky_9, spaced 30 apart. The other layers get two pieces each, spaced 40
        // apart. For example, mountain0 sits at y 0 and mountain1 at y 40.
        Transform[] layers = new Transform[5];
        string[] pieces = { "smallCloud", "mountain", "bigCloud", "sky_", "sun" };
        for (int i = 0; i < 5; i++)
        {
            layers[i] = Make("Speed" + (i + 1), null).transform;
            layers[i].position = new Vector3(0, 0, 50);
            int count = i == 3 ? 9 : 2;
            for (int j = 0; j < count; j++)
            {
                GameObject piece = Make(i == 3 ? "sky_" + (j + 1) : pieces[i] + j, layers[i]);
                piece.transform.localPosition = new Vector3(0, j * (i == 3 ? 30 : 40), 0);
                // Each background piece gets a solid 30×10×1 box, not a trigger.
                Box(piece, new Vector3(30, 10, 1), false);
            }
        }
        background.speed1_trans = layers[0];
        background.speed2_trans = layers[1];
        background.speed3_trans = layers[2];
        background.speed4_trans = layers[3];
        background.speed5_trans = layers[4];
        // Two hidden copies of each backdrop kind sit under GenerateBg. Each mountain copy has a
        // sign at local y 40.
        Transform backdrops = Make("backdrops", background.transform).transform;
        for (int i = 0; i < 2; i++)
        {
            background.bigBgList.Add(Make("bigBgList" + i, backdrops, false));
            background.bigCloudList.Add(Make("bigCloudList" + i, backdrops, false));
            GameObject mountain = Make("bigMountineList" + i, backdrops, false);
            Make("sign", mountain.transform).transform.localPosition = new Vector3(0, 40, 0);
            background.bigMountineList.Add(mountain);
            background.smallCloundList.Add(Make("smallCloundList" + i, backdrops, false));
        }
    }

    private static void BuildPath(Transform prefabs)
    {
        GeneratePath path = Make("GeneratePath", null).AddComponent<GeneratePath>();
        path.pathManagerAllTrans = Make("pathManagerAllTrans", path.transform).transform;
        path.currentPosBaseTrans = Make("currentPosBaseTrans", null).transform;
        // The road starts one piece height below the origin, at (4, -2, 0).
        path.currentPosBaseTrans.position = new Vector3(4, -RoadPieceHeight, 0);
        path.everyGroupNum = 10;
        for (int i = 0; i < 2; i++)
        {
            // This makes two road prefabs, flatRoad_1_0 and flatRoad_1_1. Each is tagged Building,
            // has two materials and a solid 2×2×2 box, and carries a trigger sign at local y 2.
            GameObject road = Make("flatRoad_1_" + i, prefabs);
            road.tag = "Building";
            road.AddComponent<MeshRenderer>().materials = new[] { new Material("road" + i + "a"), new Material("road" + i + "b") };
            Box(road, new Vector3(2, RoadPieceHeight, 2), false);
            GameObject sign = Make("sign", road.transform);
            sign.transform.localPosition = new Vector3(0, RoadPieceHeight, 0);
            Box(sign, Vector3.one, true);
            path.flatRoad_1.Add(road);
        }
        for (int i = 0; i < 10; i++)
        {
            path.roadMatList.Add(new Material("roadMatList" + i));
        }
        // The pickups go into obstacle_list in a fixed order: Life, portal, acce, Bomb, Dun,
        // Magnet, at indices 0 to 5. They get 2, 0, 2, 4, 2 and 2 hidden children.
        path.obstacle_list.Add(Tool(prefabs, "Life", ToolAniType.HeartAni, 2));
        path.obstacle_list.Add(Tool(prefabs, "Tool_portal", ToolAniType.ShakeAni, 0));
        path.obstacle_list.Add(Tool(prefabs, "Tool_acce", ToolAniType.ShakeAni, 2));
        path.obstacle_list.Add(Tool(prefabs, "Tool_Bomb", ToolAniType.ShakeAni, 4));
        path.obstacle_list.Add(Tool(prefabs, "Tool_Dun", ToolAniType.ShakeAni, 2));
        path.obstacle_list.Add(Tool(prefabs, "Tool_Magnet", ToolAniType.ShakeAni, 2));
        // This builds eight combinations, indices 0 to 7, in list order.
        for (int i = 0; i < 8; i++)
        {
            path.toolCombineList.Add(Combination(prefabs, i));
        }
        path.cloundMask = Make("cloundMask", prefabs);
        path.cloundMaskMat = new Material("cloundMaskMat");
        path.cloundMaskColor = new[] { Color.white, new Color(1, 0.8f, 0.6f), new Color(0.6f, 0.6f, 1f) };
        path.effect_crash_prefab = Make("effect_crash_prefab", prefabs);
    }

    /// <summary>
    /// A pickup: a trigger tagged with its kind, spinning or pulsing, with the given number of
    /// hidden children (its model and the bursts it leaves behind).
    /// </summary>
    private static GameObject Tool(Transform prefabs, string tag, ToolAniType animation, int children)
    {
        GameObject tool = Make(tag, prefabs);
        tool.tag = tag;
        // The heart's pulse scales it up to 3.5 times (5.25 across), so its box is that much
        // smaller: at the pulse's top it is as big as the other pickups' and stays clear of the player.
        Box(tool, animation == ToolAniType.HeartAni ? Vector3.one / 3.5f : Vector3.one, true);
        // Bomb and portal get no ToolAni, so the ShakeAni passed for them has no effect.
        if (tag != "Tool_Bomb" && tag != "Tool_portal")
        {
            tool.AddComponent<ToolAni>().anitype = animation;
        }
        // The hidden children are named effect0, effect1 and so on, one for each count.
        for (int i = 0; i < children; i++)
        {
            Make("effect" + i, tool.transform, false);
        }
        // GetChild(1) is effect1, so these three kinds need at least two children. Each of them is
        // built with two.
        if (tag == "Tool_acce" || tag == "Tool_Dun" || tag == "Tool_Magnet")
        {
            // The visual that a taken pickup shows and leaves behind shakes once it is switched on.
            tool.transform.GetChild(1).gameObject.AddComponent<ShakeAni>();
        }
        return tool;
    }

    /// <summary>
    /// Combination i: child 0 is the pickup slot, then thorns and coins; combination 7 holds them
    /// one level deeper in a row that it repeats down the piece.
    /// </summary>
    private static GameObject Combination(Transform prefabs, int index)
    {
        GameObject combination = Make("toolCombineList" + index, prefabs);
        ToolCombineItem item = combination.AddComponent<ToolCombineItem>();
        // toolSlot is created first, so child 0 is always the slot. For index 7, the row becomes
        // child 1.
        Make("toolSlot", combination.transform);
        Transform holder = index == 7 ? Make("row", combination.transform).transform : combination.transform;
        List<Transform> thorns = new List<Transform>();
        List<Transform> coins = new List<Transform>();
        // The number of thorns is index % 3 + 1. For example, index 0 gets 1 thorn, index 5 gets 3
        // and index 7 gets 2. They stack at local y 0.5, 1.5 and 2.5, each with a 0.5 trigger box
        // and a hidden burst.
        for (int i = 0; i <= index % 3; i++)
        {
            GameObject thorn = Make("Thorn", holder);
            thorn.tag = "Thorn";
            thorn.transform.localPosition = new Vector3(0, 0.5f + i, -0.5f);
            Box(thorn, Vector3.one * 0.5f, true);
            Make("burst", thorn.transform, false);
            thorns.Add(thorn.transform);
        }
        for (int i = 0; i < 2; i++)
        {
            GameObject coin = Make("Gold1", holder);
            coin.tag = "Gold1";
            // The two small coins sit at y -0.5 and -0.2, with 0.3 trigger boxes.
            coin.transform.localPosition = new Vector3(0, -0.5f + i * 0.3f, -0.5f);
            Box(coin, Vector3.one * 0.3f, true);
            coins.Add(coin.transform);
        }
        // Only even indices get a Gold2. It has a solid 0.6 box, not a trigger.
        if (index % 2 == 0)
        {
            GameObject bigCoin = Make("Gold2", holder);
            bigCoin.tag = "Gold2";
            bigCoin.transform.localPosition = new Vector3(0, 0, -0.5f);
            Box(bigCoin, Vector3.one * 0.6f, false);
            Make("burst", bigCoin.transform, false);
        }
        if (index == 3 || index == 6)
        {
            GameObject pop = Make("Tool_Pop", holder);
            pop.tag = "Tool_Pop";
            Box(pop, Vector3.one * 0.5f, true);
        }
        // Only the thorns and small coins are stored. Gold2 and Tool_Pop are reachable only as
        // children of the holder.
        SetField(item, "groupIndex", index);
        SetField(item, "deathList", thorns);
        SetField(item, "gold1List", coins);
        return combination;
    }

    private static GameObject BuildPlayer(Transform rig, Transform prefabs)
    {
        GameObject player = Make("player", rig);
        PlayerController1 controller = player.AddComponent<PlayerController1>();
        player.AddComponent<Rigidbody>();
        player.AddComponent<FixedJoint>();
        // The player's unit box is solid, unlike the triggers it meets.
        Box(player, Vector3.one, false);
        // Each animator trigger maps to a clip. Only the 0.5 s jump clip has an event,
        // FinishJumeAni, which fires at its end.
        RuntimeAnimatorController clips = new RuntimeAnimatorController();
        clips.clipsByTrigger["Tri_Jump"] = Clip("jump", 0.5f, "FinishJumeAni");
        clips.clipsByTrigger["Tri_Death"] = Clip("death", 1f, null);
        clips.clipsByTrigger["Tri_Space"] = Clip("space", 0.5f, null);
        clips.clipsByTrigger["Tri_Idle"] = Clip("idle", 1f, null);
        player.AddComponent<Animator>().runtimeAnimatorController = clips;
        controller.playerConstance = player.AddComponent<ConstantForce>();
        controller.playerSkin = Make("playerSkin", player.transform).AddComponent<SkinnedMeshRenderer>();
        controller.playerSkin.material = new Material("playerMaterial");

        // limitTrans is a child of the rig, not the player, so it does not move with the player.
        // It sits at local z -3 with a 0.5 trigger box tagged JumpLimt.
        controller.limitTrans = Make("limitTrans", rig).transform;
        controller.limitTrans.localPosition = new Vector3(0, 0, -3);
        controller.limitTrans.tag = "JumpLimt";
        Box(controller.limitTrans.gameObject, Vector3.one * 0.5f, true);
        controller.reviveTipObj = Make("reviveTipObj", player.transform, false);
        controller.magnetCenterPoint = Make("magnetCenterPoint", player.transform).transform;
        controller.collisionGold2CheckPoint = Make("collisionGold2CheckPoint", player.transform).transform;
        controller.toolFlyTargetTrans = Make("toolFlyTargetTrans", player.transform).transform;
        // The fly target is 3 units above the player.
        controller.toolFlyTargetTrans.localPosition = new Vector3(0, 3, 0);
        // This child starts hidden and carries a unit trigger box.
        controller.checkTriggerGold2WithAddStateObj = Make("checkTriggerGold2WithAddStateObj", player.transform, false);
        Box(controller.checkTriggerGold2WithAddStateObj, Vector3.one, true);
        controller.coinManagerTrans = Make("coinManagerTrans", rig).transform;
        controller.accelerate_effect = Make("accelerate_effect", player.transform, false);
        // Only bounceUp_effect and standEffect start active. The other effects on the player start
        // hidden.
        controller.bounceUp_effect = Make("bounceUp_effect", player.transform).AddComponent<ParticleSystem>();
        controller.portal_effect = Make("portal_effect", player.transform, false);
        controller.dun_effect = Make("dun_effect", player.transform, false);
        controller.magnet_effect = Make("magnet_effect", player.transform, false);
        controller.standEffect = Make("standEffect", player.transform);

        // These three prefabs sit under the inactive Prefabs root, so their components do not run
        // there.
        controller.exploreGold2Effect = Make("exploreGold2Effect", prefabs);
        controller.exploreGold2Effect.AddComponent<Rigidbody>();
        controller.exploreGold2Effect.AddComponent<ExploreAni>();
        controller.toolDoorDownPrefab = Make("toolDoorDownPrefab", prefabs);
        controller.coinAniPrefab = Make("coinAniPrefab", prefabs);
        controller.coinAniPrefab.AddComponent<CoinAni>();
        return player;
    }

    private static AnimationClip Clip(string name, float length, string endEvent)
    {
        AnimationClip clip = new AnimationClip { name = name, length = length };
        if (endEvent != null)
        {
            // The single event's time equals the clip length, so it fires as the clip finishes.
            // For the jump clip that is 0.5 s.
            clip.events = new[] { new AnimationEvent { time = length, functionName = endEvent } };
        }
        return clip;
    }

    public static GameObject Make(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // Passing false for worldPositionStays keeps the new object at local zero under its
            // parent. Callers then set localPosition.
            go.transform.SetParent(parent, false);
        }
        // The active state is set after parenting. Objects default to active.
        go.SetActive(active);
        return go;
    }

    private static GameObject Panel(string name, Transform ui)
    {
        // Every panel starts inactive and has a UIPanel.
        GameObject panel = Make(name, ui, false);
        panel.AddComponent<UIPanel>();
        return panel;
    }

    /// <summary>
    /// A panel that scales in, with the return button UIManager hides while it does.
    /// </summary>
    private static GameObject ScalingPanel(string name, Transform ui)
    {
        GameObject panel = Panel(name, ui);
        Tween<TweenScale>(panel);
        Make("BtnReturn", panel.transform);
        return panel;
    }

    /// <summary>
    /// A panel that slides in from below, from the given height.
    /// </summary>
    private static GameObject SlidingPanel(string name, Transform ui, float fromY)
    {
        GameObject panel = Panel(name, ui);
        // Only from is set here. Its y is the starting height below the panel.
        Tween<TweenPosition>(panel).from = new Vector3(0, fromY, 0);
        return panel;
    }

    private static UILabel Label(string name, Transform parent)
    {
        return Make(name, parent).AddComponent<UILabel>();
    }

    private static UISprite Sprite(string name, Transform parent, string spriteName)
    {
        UISprite sprite = Make(name, parent).AddComponent<UISprite>();
        sprite.spriteName = spriteName;
        return sprite;
    }

    private static T Tween<T>(GameObject go) where T : UITweener
    {
        T tween = go.AddComponent<T>();
        // Every tween lasts 0.3 s. Scale tweens start at one tenth of full size.
        tween.duration = 0.3f;
        if (tween is TweenScale scale)
        {
            scale.from = Vector3.one * 0.1f;
        }
        return tween;
    }

    private static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
    {
        // The box's center is left at the default, so it is centred on the object's own origin.
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    private static void SetField(object target, string name, object value)
    {
        // The field is looked up by its exact name, public or not. A misspelled name makes
        // GetField return null, and the SetValue call then throws a NullReferenceException.
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
