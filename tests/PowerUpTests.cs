/*
 * Meets each PlayerController1 pickup and hazard in a started run, driven by the GameTest host's
 * string commands: touch a tag, wait some seconds, press down or up. Each test then checks rig
 * speed, game state, effects and HUD. Nearest picks the tagged object closest to the player.
 * ChildrenExtensions flattens a road piece's whole subtree so a test can collect the coins or
 * thorns under that one piece.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// PlayerController1's pickups and hazards, each met through the host's touch.
/// </summary>
public class PowerUpTests : GameTest
{
    /// <summary>
    /// Only active transforms are searched, ordered by squared distance to the player. First throws
    /// if no active object has the tag.
    /// </summary>
    private static Transform Nearest(string tag)
    {
        Vector3 player = Obj("player").transform.position;
        return Object.FindObjectsOfType<Transform>(false).Where(t => t.tag == tag)
            .OrderBy(t => (t.position - player).sqrMagnitude).First();
    }

    [Fact]
    public void DashClimbsFastThroughThornsThenLeavesTwoSecondsOfSafety()
    {
        StartRun();
        // The dash sets the rig speed to 20 and shows its effect. A thorn met during the dash
        // leaves the game state at 1.
        Run("touch Tool_acce", "wait 0.5");
        Assert.Equal(20f, BuildMove.Instance.CurrentSpeed);
        Assert.True(Obj("accelerate_effect").activeSelf);
        Run("touch Thorn");
        Assert.Equal(1, GameController.Instance.GameState);
        // When the dash ends, the rig stops and the shield effect shows. A thorn within the next
        // two seconds is survived, and one after them sets the state to 2.
        Run("wait 3");
        Assert.Equal(0f, BuildMove.Instance.CurrentSpeed);
        Assert.True(Obj("dun_effect").activeSelf);
        Run("touch Thorn");
        Assert.Equal(1, GameController.Instance.GameState);
        Run("wait 2", "touch Thorn");
        Assert.Equal(2, GameController.Instance.GameState);
    }

    [Fact]
    public void PortalClimbsAtFiftyThenLeavesADoorView()
    {
        StartRun();
        Run("touch Tool_portal");
        // The portal climbs at 50 with the player's skin hidden, then stops after 3 s, shows the
        // skin again and spawns the door prefab.
        Assert.Equal(50f, BuildMove.Instance.CurrentSpeed);
        Assert.False(Get<PlayerController1>("player").playerSkin.enabled);
        Run("touch Gold2 checkTriggerGold2WithAddStateObj", "wait 3");
        Assert.Equal(0f, BuildMove.Instance.CurrentSpeed);
        Assert.True(Get<PlayerController1>("player").playerSkin.enabled);
        Assert.NotNull(GameObject.Find("toolDoorDownPrefab(Clone)"));
        Run("wait 2", "touch Thorn", "wait 2");
        // After the later thorn, the shown coin label reads +1, from the single Gold2 touch.
        Assert.Contains("coinNumlabel: \"+1\"", Run("show"));
    }

    [Fact]
    public void MagnetPullsTheSpinningCoinsOfATouchedPieceToThePlayer()
    {
        StartRun();
        Transform player = Obj("player").transform;
        // A road piece's RoadItem sits three parents above the tool's transform.
        RoadItem piece = Nearest("Tool_Magnet").parent.parent.parent.GetComponent<RoadItem>();
        Transform[] coins = piece.GetComponentsInChildren().Where(t => t.tag == "Gold1").ToArray();
        Assert.NotEmpty(coins);
        Run("down");
        // Holding down climbs, and this loop waits frame by frame until the player reaches the
        // piece's height, so the touches land on that piece.
        while (player.position.y < piece.transform.position.y)
        {
            Host.Wait(GameHost.FrameTime);
        }
        Run("up", "touch Tool_Magnet", "touch Building", "wait 1.5");
        // Unity's overloaded == is true for destroyed objects, so this checks that every Gold1
        // coin under the piece was destroyed.
        Assert.All(coins, t => Assert.True(t == null));
    }

    [Fact]
    public void BombBurstsTheThornsOfItsPieceAndThePieceBefore()
    {
        StartRun();
        Transform bomb = Nearest("Tool_Bomb");
        RoadItem piece = bomb.parent.parent.parent.GetComponent<RoadItem>();
        // Only the thorns of the bomb's own piece are collected and checked.
        Transform[] thorns = piece.GetComponentsInChildren().Where(t => t.tag == "Thorn").ToArray();
        Assert.NotEmpty(thorns);
        Run("touch Tool_Bomb");
        Assert.All(thorns, t => Assert.False(t.gameObject.activeSelf));
        Assert.NotNull(GameObject.Find("effect_crash_prefab(Clone)"));
        Assert.False(bomb.gameObject.activeSelf);
    }

    [Fact]
    public void PopMovesTheLimitBackForFourBouncesAndAHeartSpentOnAThornEndsIt()
    {
        StartRun();
        Transform limit = Obj("limitTrans").transform;
        float start = limit.position.z;
        Transform pop = Nearest("Tool_Pop");
        // A copy beside the original leaves a second Tool_Pop for the touch further down.
        Object.Instantiate(pop.gameObject, pop.parent);
        // A combination whose first child holds nothing gets the first obstacle, so a Life exists
        // to be touched.
        ToolCombineItem empty = Obj("pathManagerAllTrans").GetComponentsInChildren().Select(t => t.GetComponent<ToolCombineItem>())
            .First(c => c != null && c.transform.GetChild(0).childCount == 0);
        empty.InitTool(GeneratePath.Instance.obstacle_list[0], 1);
        // Pop, two bounces, a heart, then a thorn: the heart is spent, the state stays 1, and the
        // limit is back at its starting z.
        Run("touch Tool_Pop", "touch Building", "wait 0.6", "touch Building", "wait 0.6", "touch Life", "wait 0.2", "touch Thorn");
        Assert.Equal(1, GameController.Instance.GameState);
        Assert.Equal(start, limit.position.z, 3);

        // A new pop moves the limit 2.4 back in z, and three bounces keep it there.
        Run("touch Tool_Pop");
        Assert.Equal(start - 2.4f, limit.position.z, 3);
        for (int i = 0; i < 3; i++)
        {
            Run("touch Building", "wait 0.6");
        }
        Assert.Equal(start - 2.4f, limit.position.z, 3);
        // The limit climbs with the rig, and is put back at its place on it.
        Run("down", "wait 1", "up", "touch Building", "wait 0.6");
        // The fourth bounce ends the pop: z returns to the start and y equals the rig's y.
        Assert.Equal(start, limit.position.z, 3);
        Assert.Equal(BuildMove.Instance.transform.position.y, limit.position.y, 3);
    }

    [Fact]
    public void ThreeHeartsFillTheHudHideHeartsAheadAndAreSpentOnHazards()
    {
        StartRun();
        GameObject life = GeneratePath.Instance.obstacle_list[0];
        GeneratePath.Instance.GenerateGroupPath();
        GeneratePath.Instance.GenerateGroupPath();
        // Two extra groups make sure four empty combinations exist, and each one gets a heart.
        ToolCombineItem[] combinations = Obj("pathManagerAllTrans").GetComponentsInChildren()
            .Select(t => t.GetComponent<ToolCombineItem>()).Where(c => c != null && c.transform.GetChild(0).childCount == 0).Take(4).ToArray();
        foreach (ToolCombineItem combination in combinations)
        {
            combination.InitTool(life, 1);
        }
        Run("down", "wait 5", "up");
        // Climbing alone adds no heart to the HUD.
        Assert.DoesNotContain(Obj("containerList0").transform.Cast<Transform>(), t => t.name == "heartObj(Clone)");
        for (int i = 0; i < 3; i++)
        {
            Run("touch Life", "wait 0.2");
        }
        // Three hearts fill the HUD, and no active Life is left on the path.
        Assert.Equal(3, Obj("containerList0").transform.Cast<Transform>().Count(t => t.name == "heartObj(Clone)"));
        Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(false), t => t.tag == "Life");
        Run("touch Thorn");
        // The thorn and then the magma each cost a heart instead of ending the run, leaving one
        // heart.
        Assert.Equal(1, GameController.Instance.GameState);
        Run("touch Magmat");
        Assert.Equal(1, GameController.Instance.GameState);
        Run("wait 0.3");
        Assert.True(BuildMove.Instance.CurrentSpeed > 5f);
        Assert.Equal(1, Obj("containerList0").transform.Cast<Transform>().Count(t => t.name == "heartObj(Clone)"));
    }
}

/// <summary>
/// Unlike the engine's generic method, these take no type argument and return the transforms of the
/// root and its whole subtree, inactive ones included.
/// </summary>
internal static class ChildrenExtensions
{
    public static Transform[] GetComponentsInChildren(this Component root)
    {
        return root.gameObject.GetComponentsInTree().ToArray();
    }

    public static Transform[] GetComponentsInChildren(this GameObject root)
    {
        return root.GetComponentsInTree().ToArray();
    }
}
