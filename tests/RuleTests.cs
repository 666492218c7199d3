/*
 * Checks the level scripts' rules through the GameTest host: the rig's start and stop modes, path
 * building as the player climbs, where combinations and hearts are placed, HUD tool slots, the
 * single revive per run, buying in the skin panel, and the audio switches. Most tests start a run,
 * mix direct calls on singletons with host commands, and read state back from named scene objects.
 * Road lists the RoadItems on the path, and TreeExtensions provides the recursive walk used by
 * both test files' helpers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on, in the level's scripts, through the host's scenes.
/// </summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// Only direct children of pathManagerAllTrans are read, and a child without a RoadItem adds
    /// null.
    /// </summary>
    private static List<RoadItem> Road()
    {
        return Obj("pathManagerAllTrans").transform.Cast<Transform>().Select(t => t.GetComponent<RoadItem>()).ToList();
    }

    [Fact]
    public void StartAndStopMoveRampsEasesStopsAndLetsBoostAndPortalIgnoreTheCommonStates()
    {
        StartRun();
        BuildMove move = BuildMove.Instance;
        // Mode 1 ramps the speed up: between 2 and 3 after a quarter second, and the full 5 by
        // 0.75 s.
        move.StartAndStopMove(1);
        Host.Wait(0.25f);
        Assert.InRange(move.CurrentSpeed, 2f, 3f);
        Host.Wait(0.5f);
        Assert.Equal(5f, move.CurrentSpeed);
        // Mode 2 eases down: 2.5 to 3.5 after 0.1 s, then 0 with IsNeedMove cleared by 0.3 s. Mode
        // 3 stops at once.
        move.StartAndStopMove(2);
        Host.Wait(0.1f);
        Assert.InRange(move.CurrentSpeed, 2.5f, 3.5f);
        Host.Wait(0.2f);
        Assert.Equal(0f, move.CurrentSpeed);
        Assert.False(move.IsNeedMove);
        move.StartAndStopMove(1);
        Host.Wait(0.5f);
        move.StartAndStopMove(3);
        Assert.Equal(0f, move.CurrentSpeed);

        // During a boost, modes 2 and 3 are ignored and the speed stays 20 until the boost ends.
        // After it ends, mode 1 works again.
        move.StartAndStopMove(4);
        Host.Wait(0.6f);
        move.StartAndStopMove(2);
        move.StartAndStopMove(3);
        Assert.Equal(20f, move.CurrentSpeed);
        Host.Wait(3f);
        Assert.Equal(0f, move.CurrentSpeed);
        move.StartAndStopMove(1);
        Host.Wait(0.1f);
        Assert.True(move.CurrentSpeed > 0);

        // The portal, mode 5, ignores mode 3 in the same way at speed 50. When it ends, it spawns
        // the door prefab.
        move.StartAndStopMove(5);
        move.StartAndStopMove(3);
        Assert.Equal(50f, move.CurrentSpeed);
        Host.Wait(3.1f);
        Assert.Equal(0f, move.CurrentSpeed);
        Assert.NotNull(GameObject.Find("toolDoorDownPrefab(Clone)"));
        move.StartAndStopMove(1);
        Host.Wait(0.1f);
        Assert.True(move.CurrentSpeed > 0);
    }

    [Fact]
    public void PassingTheFirstSignOfAGroupBuildsTheNextAndTheSecondRemovesTheOldest()
    {
        StartRun();
        Transform player = Obj("player").transform;
        Run("down");
        // Climbing to y = 21.6 builds group 3 while all ten pieces of group 1 remain. Climbing
        // further removes group 1, leaving 2 groups × 10 = 20 pieces.
        while (player.position.y < 21.6f)
        {
            Host.Wait(GameHost.FrameTime);
        }
        Run("up", "wait 0.3");
        List<RoadItem> road = Road();
        Assert.Contains(road, r => r.groupIndex == 3);
        Assert.Equal(10, road.Count(r => r.groupIndex == 1));
        Run("down", "wait 0.5", "up");
        road = Road();
        Assert.Equal(0, road.Count(r => r.groupIndex == 1));
        Assert.Equal(20, road.Count);
    }

    [Fact]
    public void GeneratePathPlacesCombinationSevenEveryFifthPieceAndLeavesOnePieceEmptyAfterTwo()
    {
        Run("wait 4.6");
        List<RoadItem> second = Road().Where(r => r.groupIndex == 2).OrderBy(r => r.numIndex).ToList();
        // A piece's second child is its combination, so a piece with only one child counts as
        // empty and is written as "-".
        string[] combinations = second.Select(r => r.transform.childCount > 1 ? r.transform.GetChild(1).name : "-").ToArray();
        // In the second group, pieces 4 and 9 hold combination 7, and pieces 1, 5 and 8 are empty.
        Assert.Equal("toolCombineList7(Clone)", combinations[4]);
        Assert.Equal("toolCombineList7(Clone)", combinations[9]);
        Assert.Equal(new[] { 1, 5, 8 }, Enumerable.Range(0, 10).Where(i => combinations[i] == "-").ToArray());
    }

    [Fact]
    public void GeneratePathPlacesNoHeartOnceHeartsAreFull()
    {
        Launch(243);
        Run("wait 4.6");
        for (int i = 0; i < 6; i++)
        {
            GeneratePath.Instance.GenerateGroupPath();
        }
        Assert.Contains(Obj("pathManagerAllTrans").GetComponentsInTree(), t => t.tag == "Life");
        // Both passes use the same Launch argument, so they differ only in SetHeartBoolValue(true)
        // being called before the extra groups are built.
        Launch(243);
        Run("wait 3.4");
        GeneratePath.Instance.SetHeartBoolValue(true);
        Run("wait 1.2");
        for (int i = 0; i < 6; i++)
        {
            GeneratePath.Instance.GenerateGroupPath();
        }
        Assert.DoesNotContain(Obj("pathManagerAllTrans").GetComponentsInTree(), t => t.tag == "Life");
    }

    [Fact]
    public void ToolSlotsStackInOrderCloseTheGapAndHoldHearts()
    {
        StartRun();
        InGamePanel hud = InGamePanel.Instance;
        // Slots stack in the order tools arrive, 60 units apart: 0 and -60.
        hud.TriggerTool(1);
        hud.TriggerTool(2);
        Run("wait 0.6");
        Transform shield = Obj("containerList1").transform;
        Transform magnet = Obj("containerList2").transform;
        Assert.Equal(0f, shield.localPosition.y);
        Assert.Equal(-60f, magnet.localPosition.y);
        // Hearts take the top slot and push the other slots down to -60 and -120. Two triggers
        // show two hearts.
        hud.TriggerTool(0);
        hud.TriggerTool(0);
        Run("wait 0.6");
        Assert.Equal(0f, Obj("containerList0").transform.localPosition.y);
        Assert.Equal(-60f, shield.localPosition.y, 3);
        Assert.Equal(-120f, magnet.localPosition.y, 3);
        Assert.Equal(2, Obj("containerList0").transform.Cast<Transform>().Count(t => t.name == "heartObj(Clone)"));
        // Spending both hearts hides the heart slot and the shield moves up to 0. When the shield
        // runs out after 7 s, the magnet moves up to 0 as well.
        hud.UseOneHeart();
        hud.UseOneHeart();
        Run("wait 0.6");
        Assert.False(Obj("containerList0").activeSelf);
        Assert.Equal(0f, shield.localPosition.y, 3);
        Run("wait 7");
        Assert.False(shield.gameObject.activeSelf);
        Assert.Equal(0f, magnet.localPosition.y, 3);
    }

    [Fact]
    public void OneReviveARunAndANewRunGivesItBack()
    {
        StartRun();
        // After one revive, the next death offers only restart. A restarted run offers revive
        // again.
        Run("touch Thorn", "wait 2", "click OverPanel OnClickReviveBtn", "wait 0.5", "wait 2.5", "touch Thorn", "wait 2");
        Assert.False(Obj("reviveTweenScale").activeSelf);
        Assert.True(Obj("restartTweenScale").activeSelf);
        Run("click OverPanel OnClickRestartBtn", "wait 3.5", "touch Thorn", "wait 2");
        Assert.True(Obj("reviveTweenScale").activeSelf);
    }

    [Fact]
    public void SkinPanelSelectsOwnedItemsBuysWithEnoughCoinsAndOffersVideoCoinsOtherwise()
    {
        PlayerPrefs.SetString("GameMainData", "0/2000");
        Launch();
        Run("wait 3.5", "click MainPanel OnClickSkinPanelBtn", "wait 0.5", "click SkinPanel OnClickRopeBtn");
        // Buying rope 6 from 2000 coins leaves 500, selects it, and sets a plain color with no
        // texture.
        Run("tap ropeGrid 6");
        Assert.Equal(500, GameData.Instance.CoinAllNum);
        Assert.Equal(6, GameData.Instance.CurrentRopeId);
        Assert.Equal(new Color(0.2f, 0.8f, 0.5f), GameController.Instance.ropeMater.color);
        Assert.Null(GameController.Instance.ropeMater.mainTexture);
        Assert.Equal("BagPanel_selected", Obj("ropeGrid").transform.GetChild(6).GetComponent<SkinItem>().itemBg.spriteName);
        // Selecting an owned rope costs nothing, applies its texture and deselects rope 6.
        Run("tap ropeGrid 0");
        Assert.Equal(500, GameData.Instance.CoinAllNum);
        Assert.Equal("ropeTexList0", GameController.Instance.ropeMater.mainTexture.name);
        Assert.Equal("BagPanel_noSelect", Obj("ropeGrid").transform.GetChild(6).GetComponent<SkinItem>().itemBg.spriteName);
        // With 500 coins, rope 9 stays locked and the pop-up offers coins instead, which leads to
        // the shop.
        Run("tap ropeGrid 9");
        Assert.True(Obj("popObj").activeSelf);
        Assert.Equal(0, GameData.Instance.Rope_lock_list[9]);
        Run("click SkinPanel OnClickPopShopToGetCoinBtn");
        Assert.True(Obj("ShopPanel").activeSelf);
        Assert.False(Obj("SkinPanel").activeSelf);
        // Only ropes 0 and 6 are stored as unlocked.
        Assert.Equal("1/0/0/0/0/0/1/0/0/0", PlayerPrefs.GetString("Rope_LockInfoID"));
        Assert.Equal("0/0", PlayerPrefs.GetString("Skin_SelectedID"));
    }

    [Fact]
    public void AudioManagerPlaysNothingWithSoundOffAndNoMusicWithMusicOff()
    {
        Run("wait 3.5");
        AudioManager audio = AudioManager.Instance;
        AudioSource[] sources = audio.GetComponents<AudioSource>();
        // With effects off, no clip is put on source 3, and PlaySpecialBGM with false leaves
        // source 2 stopped.
        audio.PlaySpecialBGM(SoundEffects.Magma, true);
        GameData.Instance.IsCanPlaySounEffect = false;
        audio.PlaySoundEffect(SoundEffects.Jump);
        audio.PlaySpecialBGM(SoundEffects.Magma, false);
        Assert.Null(sources[3].clip);
        Assert.False(sources[2].isPlaying);
        GameData.Instance.IsCanPlaySounEffect = true;
        audio.PlaySoundEffect(SoundEffects.Jump);
        audio.PlaySoundEffect(SoundEffects.Gold2);
        audio.PlaySoundEffect(SoundEffects.Death);
        audio.PlaySoundEffect(SoundEffects.GetTool);
        // GetTool lands on source 3 at 1.4 times its base volume of 0.34, and Death lands on
        // source 5.
        Assert.Equal("get_tool", sources[3].clip.name);
        Assert.Equal(0.34f * 1.4f, sources[3].volume, 3);
        Assert.Equal("death", sources[5].clip.name);
        GameData.Instance.IsCanPlayBgm = false;
        Assert.False(sources[0].isPlaying);
        // With music off, ChangeBGM loads the clip without playing it. Turning music back on
        // starts the loaded clip.
        audio.ChangeBGM(2, true);
        Assert.False(sources[0].isPlaying);
        Assert.Equal("bgm_game", sources[0].clip.name);
        GameData.Instance.IsCanPlayBgm = true;
        Assert.True(sources[0].isPlaying);
    }
}

internal static class TreeExtensions
{
    /// <summary>
    /// Yields the root, then recurses into each child in turn, giving a depth-first order with each
    /// node before its subtree. Iterating a Transform includes inactive children.
    /// </summary>
    public static IEnumerable<Transform> GetComponentsInTree(this GameObject root)
    {
        yield return root.transform;
        foreach (Transform child in root.transform)
        {
            foreach (Transform t in child.gameObject.GetComponentsInTree())
            {
                yield return t;
            }
        }
    }
}
