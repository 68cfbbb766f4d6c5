/*
 * These tests cover the battle lifecycle of level 100102: building AIs, props and the player role,
 * advancing task nodes on props and animator results, winning, losing, leaving to the main UI and
 * replacing a running battle. Results subscribes to the next-node and task-result events and turns
 * each into a string, so a test can compare whole event sequences. Made snapshots the objects a
 * level creates, so later asserts can check that they were destroyed. UmengManager.Calls and the
 * analytics death count serve as the record of what was reported.
 */
using System.Collections.Generic;
using com.android.terror.game.AnalyticsSDK;
using FrameWork;
using FrameWork.Battle;
using FrameWork.Data;
using FrameWork.UI;
using GameTask;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using Xunit;

public class BattleTests
{
    private static BattleController Battle => Singleton<BattleController>.Instance;
    private static PropsModel Prop(int id) => Battle.GetCtrl<BattlePropsCtrl>().GetProps(id);
    private static bool Shown(WinName name) => Singleton<UIController>.Instance.Get(name).gameObject.activeSelf;
    private static bool Level01 => SceneManager.GetSceneByName("Level01").isLoaded;

    private static List<string> Results()
    {
        List<string> seen = new List<string>();
        // p?.ID keeps the first transition printable when there is no previous node; entries read
        // like "node 0>1".
        EventCenter.GetEvent<GameEvent<GameNodeEvent, GameNodeEvent>>("Event_OnNextNode").Register((p, n) => seen.Add("node " + p?.ID + ">" + n.ID));
        // Result entries read as win flag, node id and task type name, for example "True 0
        // TriggerProps".
        EventCenter.GetEvent<GameEvent<bool, GameNodeEvent, GameTaskInfo>>("Event_OnTaskResult").Register((w, n, t) => seen.Add(w + " " + n.ID + " " + t.GetType().Name));
        return seen;
    }

    /// <summary>
    /// The order matters: ghost view, girl view, prop 1, prop 2, then player role; the first test
    /// checks made[2] and made[3] by type.
    /// </summary>
    private static Object[] Made() => new Object[] { Battle.aiList[0].ai.view, Battle.aiList[1].ai.view, Prop(1).view, Prop(2).view, Player.player.role };

    [Fact]
    public void DebugStartMakesTheLevelFromItsDataAndBackToMainClearsIt()
    {
        GameHost.Start(100102);
        Object[] made = Made();

        Assert.IsType<LadyGhost>(Battle.aiList[0].ai);
        Assert.True(Battle.aiList[0].ai.view.gameObject.activeSelf);
        Assert.IsType<LittleGirl>(Battle.aiList[1].ai);
        Assert.False(Battle.aiList[1].ai.view.gameObject.activeSelf);
        Assert.IsType<ADTVProp>(made[2]);
        Assert.Equal(new Vector3(3, 0, 3), Prop(1).view.transform.position);
        Assert.IsType<HidePropView>(made[3]);
        Assert.Equal(new Vector3(-3, 0, 2), Prop(2).view.transform.position);
        Assert.Equal(Vector3.zero, Player.player.role.transform.position);
        Assert.True(Level01);
        Assert.Equal(new[] { "StartLevel 100102" }, UmengManager.Calls);

        Battle.BackToMain();
        // A short run lets the deferred destruction happen before the objects compare equal to
        // null.
        EngineLoop.Run(0.2f);

        Assert.All(made, m => Assert.True(m == null));
        Assert.Empty(Battle.aiList);
        Assert.Null(Player.player.role);
        Assert.Null(Battle.GetCtrl<BattlePropsCtrl>());
        Assert.Null(Battle.GetCtrl<BattleBackpackCtrl>());
        Assert.Null(Battle.GetCtrl<BattleTimerCtrl>());
        Assert.False(Level01);
        Assert.True(Shown(WinName.MainUI));
    }

    [Fact]
    public void TriggeredPropGoesToTheNextNodeAndTheEndingAnimatorWinsTheLevel()
    {
        GameHost.Start(100102);
        List<string> seen = Results();

        Prop(3).view.Interactive();
        EngineLoop.Run(0.1f);
        Assert.Equal(new[] { "True 0 TriggerProps", "node 0>1" }, seen);
        Assert.Equal(1, Battle.CurrentNode.ID);

        GameObject ending = new GameObject("Ending");
        ending.AddComponent<PlayableDirector>();
        ending.AddComponent<AnimatorObject>().key = "Ending";
        // Adding an AnimatorObject keyed "Ending" lets node 1 finish its AnimatorFinish task
        // within 1.2 s, which wins the level.
        EngineLoop.Run(1.2f);

        Assert.Equal("True 1 AnimatorFinish", seen[2]);
        Assert.True(Shown(WinName.VictoryUI));
        Assert.Equal(new[] { "StartLevel 100102", "FinishLevel 100102" }, UmengManager.Calls);
        Assert.Equal(0, Singleton<AnalyticsManager>.Instance.PlayerDieCount);

        Battle.GetCtrl<BattleTimerCtrl>().FreezeEnvironment(0, 0, false, null, 0);
        // The return to main is timed. 3.8 s after the freeze the mission still exists; by 4.1 s
        // it is gone, the victory window is closed and the main UI is shown.
        EngineLoop.Run(3.8f);
        Assert.NotNull(Battle.mission);
        EngineLoop.Run(0.3f);
        Assert.True(Shown(WinName.MainUI));
        Assert.False(Shown(WinName.VictoryUI));
        Assert.Null(Battle.mission);
        Assert.Null(Player.player.role);
    }

    [Fact]
    public void DeadPlayerLosesTheLevelAndCountsADeath()
    {
        GameHost.Start(100102);
        List<string> seen = Results();

        Player.player.role.Die();
        EngineLoop.Run(0.1f);
        // Interacting with prop 3 after death must not advance the node, so only the failure
        // result is recorded.
        Prop(3).view.Interactive();
        EngineLoop.Run(0.5f);

        Assert.Equal(new[] { "False 0 PlayerDead" }, seen);
        Assert.Equal(0, Battle.CurrentNode.ID);
        Assert.Equal(new[] { "StartLevel 100102", "FailLevel 100102" }, UmengManager.Calls);
        Assert.Equal(1, Singleton<AnalyticsManager>.Instance.PlayerDieCount);
        Assert.False(Shown(WinName.VictoryUI));
    }

    [Fact]
    public void EnteringABattleWhileOneRunsReplacesIt()
    {
        GameHost.Start();
        // The host starts without a level, so no backpack exists until EnterBattle runs.
        Assert.Null(Battle.GetCtrl<BattleBackpackCtrl>());
        Battle.EnterBattle(100102, false);
        // One frame is enough for the first battle's objects to exist, so the second EnterBattle
        // interrupts a battle that is still starting.
        EngineLoop.Frame();
        Object[] first = { Battle.aiList[0].ai.view, Battle.aiList[1].ai.view, Player.player.role };
        BattlePropsCtrl loading = Battle.GetCtrl<BattlePropsCtrl>();
        // Prop 339, put in the first backpack, must be gone after re-entry, which shows the
        // backpack was rebuilt.
        Battle.GetCtrl<BattleBackpackCtrl>().AddProp(339);

        Battle.EnterBattle(100102, false);
        EngineLoop.Run(1);

        Assert.All(first, m => Assert.True(m == null));
        Assert.All(loading.propsList, p => Assert.True(p.view == null));
        Assert.All(Made(), m => Assert.True(m != null));
        Assert.Equal(2, Battle.aiList.Count);
        Assert.False(Battle.GetCtrl<BattleBackpackCtrl>().GetProp(339));
        Assert.True(Level01);
        // One entry is reported per EnterBattle call.
        Assert.Equal(new[] { "StartLevel 100102", "StartLevel 100102" }, UmengManager.Calls);
    }

    [Theory]
    [InlineData(4f, "B")]
    [InlineData(2.5f, null)]
    public void SceneDoorsGivesTheNearestDoorOnlyWithinTwoUnits(float x, string expected)
    {
        GameHost.Start();
        SceneDoors.Instance.DoorProps = new[] { Door("A", 0), Door("B", 5) };
        Transform ai = new GameObject("ai").transform;
        ai.position = new Vector3(x, 0, 0);

        // The doors sit at x 0 and 5. From x 4, B is 1 away and is returned; from x 2.5, both are
        // 2.5 away, beyond the two-unit limit, so the result is null.
        Assert.Equal(expected, SceneDoors.Instance.GetNearestDoor(ai)?.name);
    }

    private static PropsGameObj.DoorProp Door(string name, float x)
    {
        PropsGameObj.DoorProp door = new GameObject(name).AddComponent<PropsGameObj.DoorProp>();
        door.transform.position = new Vector3(x, 0, 0);
        return door;
    }

    [Theory]
    [InlineData("2", "1", true, true)]
    [InlineData("9", "0", true, false)]
    public void TriggerPropsComparesThePropsTriggeredState(string id, string state, bool interact, bool reached)
    {
        GameHost.Start(100102);
        if (interact)
        {
            Prop(2).view.Interactive();
        }

        Assert.Equal(interact, Prop(2).IsTrigger("1"));
        // Prop 2, after interaction, matches state "1", so the first row is reached; prop "9" with
        // state "0" is not reached in this level.
        Assert.Equal(reached, new TriggerProps(new GameTaskData_2 { arg1 = id, arg2 = state }).IsReachPredicate());
    }
}
