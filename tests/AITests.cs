/*
 * These tests check the AI layer of level 100102 end to end: each AIInfo builds its AIBase and
 * view, DoAction ids and tree names switch behavior trees, and the animation, movement and view
 * controllers respond. Every test starts a fresh host through GameHost. Time then advances through
 * EngineLoop.Run or single EngineLoop.Frame calls, so anything an AI does over time is checked
 * only after the loop has run. The static helpers re-read the battle singleton on each access, so
 * after an AI is recreated they return the new one rather than a stale reference.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BehaviorDesigner.Runtime;
using FrameWork;
using FrameWork.Battle;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class AITests
{
    /// <summary>
    /// Index 0 is the ghost and index 1 the little girl in this level, as the first test asserts.
    /// </summary>
    private static AIInfo Info(int i) => Singleton<BattleController>.Instance.aiList[i];
    private static AIBase Ghost => Info(0).ai;
    private static PropsModel Props(int id) => Singleton<BattleController>.Instance.GetCtrl<BattlePropsCtrl>().GetProps(id);
    private static GameTaskAIInfo NextNodeGirl => Singleton<BattleController>.Instance.mission.nodes[1].ais[0];
    private static Transform Root => Player.player.role.transform.parent;
    private static BehaviorInfo Bt(AIBase ai) => ai.AiCtrl.BehavCtrl.BtInfo;
    private static string State(AIBase ai) => ai.AiCtrl.AnimCtrl.animator.CurrentState;

    /// <summary>
    /// Compares the full 3D distance to (x, 0, z), so height counts too: (−4.04, 0, 2) passes
    /// Near(−4, 2) at the default range of 0.05, while (−4, 0.1, 2) fails.
    /// </summary>
    private static void Near(float x, float z, Vector3 at, float range = 0.05f)
    {
        Assert.True(Vector3.Distance(new Vector3(x, 0, z), at) <= range, at + " is not near " + x + "," + z);
    }

    [Fact]
    public void LevelAIsAreMadeFromTheirTableRowAndTaskEntry()
    {
        GameHost.Start(100102);

        AIInfo ghost = Info(0), girl = Info(1);
        Assert.IsType<LadyGhost>(ghost.ai);
        Assert.IsType<LittleGirl>(girl.ai);
        Assert.Equal(("Knife", 1.5f, 4f, 2f), (ghost.weaponPrefabName, ghost.walkSpeed, ghost.runSpeed, ghost.checkTime));
        Assert.Equal((1, 0.8f), (girl.IdleType, girl.explorationSpeed));
        Assert.True(new Vector3(0, 180, 0) == ghost.createRotation);
        Assert.Equal(2, ghost.allCreatePoint.Length);
        Assert.Same(Root, ghost.ai.view.transform.parent);
        Assert.Equal("LittleGirl", girl.ai.AiCtrl.AnimCtrl.GetRunningAC().name);
        // Only the ghost's tree runs at start; the girl's tree stays NONE and her view stays
        // hidden.
        Assert.Equal(BehaviorState.RUNNING, Bt(ghost.ai).CurrentState);
        Assert.Equal(BehaviorState.NONE, Bt(girl.ai).CurrentState);
        Assert.False(girl.ai.view.IsActive());
        Near(-6, 6, girl.ai.view.transform.position);
    }

    [Theory]
    [InlineData(InHeritState.None, true, false)]
    [InlineData(InHeritState.Modify, true, true)]
    [InlineData(InHeritState.Delete, false, true)]
    public void InheritStateMakesReplacesOrRemovesTheAI(InHeritState state, bool made, bool oldGone)
    {
        GameHost.Start(100102);
        AIInfo girl = Info(1);
        AITransform old = girl.ai.view;
        // Changing the next node's entry before ChangeData is what selects the inherit branch
        // CreateAIBase takes.
        NextNodeGirl.inheritState = state;

        girl.ChangeData(NextNodeGirl);
        AIBase ai = girl.CreateAIBase(Root);
        // Destroying the old view is deferred, so a short run is needed first; == null on engine
        // objects turns true once they are destroyed.
        EngineLoop.Run(0.1f);

        // The three cases differ: None keeps the old view and adds a new one, Modify replaces it,
        // and Delete removes it without making another.
        Assert.Equal(made, ai != null && ai.view != null && ai.view != old);
        Assert.Equal(oldGone, old == null);
    }

    [Theory]
    [InlineData(1f, true)]
    [InlineData(0f, false)]
    public void OpeningTheClosetRunsTheGirlsEventActionsByRate(float rate, bool runs)
    {
        GameHost.Start(100102);
        AIBase girl = Info(1).ai;
        // A rate of 1 or 0 on every event argument fixes the outcome. With 1, opening the closet
        // shows the girl and starts her tree; with 0, neither happens.
        Info(1).registerEvent[0].eventArgs.ForEach(arg => arg.rate = rate);

        Props(2).view.Interactive();
        EngineLoop.Run(1);

        Assert.Equal(runs, girl.view.IsActive());
        Assert.Equal(runs ? BehaviorState.RUNNING : BehaviorState.NONE, Bt(girl).CurrentState);
    }

    [Fact]
    public void TreesLoadSwitchResetAndAnswerHitAndDeath()
    {
        GameHost.Start(100102);
        BehaviorController ctrl = Ghost.AiCtrl.BehavCtrl;
        Assert.Equal(("Patrol", "Patrol"), (ctrl.BtInfo.Bt.BehaviorName, ctrl.BtInfo.Bt.BehaviorDescription));
        Assert.IsType<Patrol>(ctrl.BtInfo.Bt.CurrentTask);

        Ghost.DoAction(5, "Idle", null);
        EngineLoop.Run(0.5f);
        Assert.IsType<Idle>(ctrl.BtInfo.Bt.CurrentTask);
        // Switching trees must reuse the single BehaviorTree component rather than add a second
        // one.
        Assert.Single(Ghost.view.GetComponents<BehaviorTree>());

        Ghost.DoAction(6, null, null);
        EngineLoop.Run(0.5f);
        Assert.Equal(BehaviorName.Patrol, ctrl.BtInfo.BtName);
        Assert.IsType<Patrol>(ctrl.BtInfo.Bt.CurrentTask);

        // A hit pauses the tree rather than stopping it and plays the hit state named after the
        // enum value.
        ctrl.OnHit(AIHitAnimName.M_wife_hit01);
        Assert.Equal(BehaviorState.PAUSE, ctrl.BtInfo.CurrentState);
        Assert.Equal("Base.Hit.M_wife_hit01", State(Ghost));

        // Dying drops the tree info and removes the component entirely, leaving the controller in
        // Death.
        ctrl.OnDie();
        Assert.Null(ctrl.BtInfo);
        Assert.Equal(AIState.Death, ctrl.CurrentState);
        Assert.Empty(Ghost.view.GetComponents<BehaviorTree>());
    }

    [Fact]
    public void TreeStateChangesOnlyFromTheAllowedStates()
    {
        GameHost.Start(100102);
        AIBase girl = Info(1).ai;
        BehaviorController ctrl = girl.AiCtrl.BehavCtrl;
        girl.ChangeStation(AIState.Check);
        ctrl.BeforeFoundExceptionState = AIState.Patrol;

        // Each step is an action id digit followed by the first letter of the tree state expected
        // afterward. For example, '1R' sends DoAction(1) and expects a state whose name starts
        // with R, such as RUNNING; steps like 3N, 4N and 2N check that those actions leave NONE
        // unchanged.
        foreach (string step in "3N 4N 2N 1R 1R 4R 3P 1P 3P 4R 2S 3S 4S 1R".Split(' '))
        {
            // step[0] - '0' turns the digit character into its int, so '3' gives 3.
            girl.DoAction(step[0] - '0', null, null);
            Assert.Equal(step[1], ctrl.BtInfo.CurrentState.ToString()[0]);
        }
        // After the whole sequence, all three AI states read None, including the Check and Patrol
        // values set before the loop.
        Assert.Equal((AIState.None, AIState.None, AIState.None), (ctrl.CurrentState, ctrl.LastAiState, ctrl.BeforeFoundExceptionState));
    }

    [Fact]
    public void AIsIdleWalkTheirRouteAndDisappear()
    {
        GameHost.Start(100102);
        AIInfo girl = Info(1);
        girl.ai.DoAction(7, null, null);
        girl.ai.DoAction(1, null, null);
        EngineLoop.Run(0.5f);
        Assert.Equal("Base.Idle.M_wife_idle02", State(girl.ai));

        girl.ChangeData(NextNodeGirl);
        girl.CreateAIBase(Root);
        EngineLoop.Run(0.5f);
        Assert.Equal("Base.Walk.M_wife_walk01", State(girl.ai));
        // Half a second into the walk, z is checked only against a band, since the exact position
        // depends on the route and the speed.
        Assert.InRange(girl.ai.view.transform.position.z, 2.5f, 5.5f);
        EngineLoop.Run(2);
        // By two more seconds the route is expected to be finished and the view hidden again.
        Assert.False(girl.ai.view.IsActive());

        Ghost.DoAction(5, "Disappear", null);
        EngineLoop.Run(0.5f);
        Assert.True(Ghost.view == null);
    }

    [Fact]
    public void PatrolGoesBackAndForthRunningEachPointsActions()
    {
        GameHost.Start(100102);
        Ghost.DoAction(9, "10,0,0", null);
        Ghost.DoAction(6, null, null);
        NavMeshAgent agent = Ghost.view.GetComponent<NavMeshAgent>();
        List<int> order = new List<int>();

        // Runs at most 1200 frames (40 × 30) and stops early once six destination changes are
        // seen, so a stalled patrol fails on the order check instead of looping on.
        for (int frame = 0; frame < 40 * 30 && order.Count < 6; frame++)
        {
            EngineLoop.Frame();
            // Array.IndexOf gives −1 when the destination is not a patrol point, and that −1 would
            // show up in the recorded order.
            int index = Array.IndexOf(Info(0).allPatrolPoint, agent.destination);
            // Only changes are recorded, so many frames with the same destination count once; the
            // expected 0,1,2,1,0,1 shows the route reversing at each end instead of wrapping back
            // to 0.
            if (order.Count == 0 || order[order.Count - 1] != index)
            {
                order.Add(index);
            }
        }

        Assert.Equal(new[] { 0, 1, 2, 1, 0, 1 }, order);
    }

    [Theory]
    [InlineData("Investigate", AIState.Check, 0f, 0f, 1f)]
    [InlineData("SearchRoom", AIState.Check, 4f, 2f, 0.05f)]
    [InlineData("Chase", AIState.Chase, 0f, 0f, 0.2f)]
    public void GhostInvestigatesAndChasesOpeningTheRoomsDoor(string tree, AIState state, float x, float z, float range)
    {
        GameHost.Start(100102);
        Room room = MakeRoom(new Vector3(4, 0, 2));
        GameObject trigger = room.GetComponentInChildren<EnterTrigger>().gameObject;
        Collider player = Player.player.role.GetComponent<Collider>();
        // A collider that is not the player's is sent first, to check that it leaves the player's
        // room unset.
        trigger.SendMessage("OnTriggerEnter", new GameObject("Ball").AddComponent<Collider>());
        Assert.Null(Player.player.role.room);
        trigger.SendMessage("OnTriggerEnter", player);
        Assert.Same(room, Player.player.role.room);

        // Investigate is reached through the door-open props event and the other trees by
        // switching directly, so both entry paths are covered.
        if (tree == "Investigate")
        {
            EventCenter.Dispatch("Event_PropsEvent", "DoorOpen", Props(3));
        }
        else
        {
            Ghost.DoAction(5, tree, null);
        }
        // After twenty seconds, each tree is expected to have finished, with no current task and
        // the ghost in the given AI state.
        EngineLoop.Run(20);

        Assert.True(room.doors[0].isOpen);
        Assert.Null(Bt(Ghost).Bt.CurrentTask);
        Assert.Equal(state, Ghost.AiCtrl.BehavCtrl.CurrentState);
        Near(x, z, Ghost.view.transform.position, range);
        // Only Chase kills the player; Investigate and SearchRoom end with the player alive.
        Assert.Equal(tree == "Chase", Player.player.role.isDead);
        trigger.SendMessage("OnTriggerExit", player);
        Assert.Null(Player.player.role.room);
    }

    [Fact]
    public void GhostChasingAgainOpensTheDoorOfThePlayersNewRoom()
    {
        GameHost.Start(100102);
        Room far = MakeRoom(new Vector3(30, 0, 30)), near = MakeRoom(new Vector3(4, 0, 2));
        Collider player = Player.player.role.GetComponent<Collider>();
        far.GetComponentInChildren<EnterTrigger>().gameObject.SendMessage("OnTriggerEnter", player);
        Ghost.DoAction(5, "Chase", null);
        // The short run starts the chase toward the far room before the player moves to the near
        // one.
        EngineLoop.Run(0.1f);
        Ghost.DoAction(2, null, null);

        // The player changes rooms mid-chase, and the ghost must open the near room's door rather
        // than the far one's.
        near.GetComponentInChildren<EnterTrigger>().gameObject.SendMessage("OnTriggerEnter", player);
        Ghost.DoAction(1, null, null);
        EngineLoop.Run(20);

        Assert.True(near.doors[0].isOpen);
        Assert.True(Player.player.role.isDead);
    }

    private static Room MakeRoom(Vector3 door)
    {
        // The door is added as a child and doors is captured before the trigger exists, so doors
        // holds exactly that one DoorProp.
        Room room = new GameObject("Room").AddComponent<Room>();
        new GameObject("Door").AddComponent<PropsGameObj.DoorProp>().transform.SetParent(room.transform);
        room.doors = room.GetComponentsInChildren<PropsGameObj.DoorProp>();
        room.doors[0].transform.position = door;
        new GameObject("Trigger").AddComponent<EnterTrigger>().transform.SetParent(room.transform);
        return room;
    }

    [Fact]
    public void GhostPausedByPatrolWalksAgainAfterATreeSwitch()
    {
        GameHost.Start(100102);
        NavMeshAgent agent = Ghost.view.GetComponent<NavMeshAgent>();
        // Waits up to 300 frames for the patrol to stop the agent; the assert that follows fails
        // if it never does.
        for (int i = 0; i < 300 && !agent.isStopped; i++)
        {
            EngineLoop.Frame();
        }
        Assert.True(agent.isStopped);

        // The tree switch must restart movement on the stopped agent, which shows when the chase
        // reaches and kills the player.
        Ghost.DoAction(5, "Chase", null);
        EngineLoop.Run(10);

        Assert.True(Player.player.role.isDead);
    }

    [Fact]
    public void GhostCatchesThePlayerHidingInTheCloset()
    {
        GameHost.Start(100102);
        // Interacting with the closet hides the player inside and leaves the closet closed.
        HidePropView closet = (HidePropView)Props(2).view;
        closet.Interactive();
        Assert.Same(closet, Player.player.role.HidePropView);
        Assert.False(closet.isOpen);

        Ghost.DoAction(5, "CatchHidden", null);
        EngineLoop.Run(10);

        Assert.True(closet.isOpen);
        Assert.Null(Player.player.role.HidePropView);
        Assert.True(Player.player.role.isDead);
        // The ghost ends beside (−3, 2), which is where BattleTests places prop 2.
        Near(-3, 2, Ghost.view.transform.position);
    }

    [Theory]
    [InlineData("DashToCamera")]
    [InlineData("BlinkMove")]
    public void DashAndBlinkMoveShowTheGirlOnTheUI(string tree)
    {
        GameHost.Start(100102);
        float shown = 0;
        // The listener keeps the last value sent on the UI event; it stays 0 if the event never
        // fires.
        EventCenter.GetEvent<GameEvent<float>>("Event_UIShowGirl").Register(value => shown = value);

        Ghost.DoAction(5, tree, null);
        EngineLoop.Run(2);

        Assert.Equal(1f, shown);
        // Both trees end by removing the ghost's view.
        Assert.True(Ghost.view == null);
    }

    [Fact]
    public void AnimationPlaysStatesWithClipLengthsRandomClipsAndSpeed()
    {
        GameHost.Start(100102);
        Ghost.DoAction(2, null, null);
        AnimController anim = Ghost.AiCtrl.AnimCtrl;

        Assert.Equal(2f, anim.OnCheck("M_wife_look"));
        Assert.Equal("Base.Check.M_wife_look", State(Ghost));
        // plays is read after the first call, so only the two later calls are counted. plays + 1
        // means only one of them starts a play: asking for the current state again is expected not
        // to restart it unless true is passed.
        int plays = anim.animator.PlayCount;
        anim.OnCheck("M_wife_look");
        anim.OnCheck("M_wife_look", true);
        Assert.Equal(plays + 1, anim.animator.PlayCount);
        Assert.Equal(new[] { "M_wife_walk01", "M_wife_walk02" }, anim.GetAllAnimName(AIAnimType.M_wife_walk));
        Assert.StartsWith("M_wife_idle0", anim.GetRandomAnimName(AIAnimType.M_wife_idle));
        GameObject body = new GameObject("Body");
        body.AddComponent<Animator>().transform.SetParent(Ghost.view.BodyPoint);
        // A fresh AnimController is built after the Body child exists, so it also picks up that
        // Animator.
        anim = new AnimController(Ghost);
        anim.SetSpeed(2);
        // Speed 2 times scale 0.75 gives the 1.5 seen after Resume; Pause and Stop set both
        // animators to 0.
        anim.SetSpeedScale(0.75f);
        anim.Pause();
        Assert.Equal((0f, 0f), (anim.animator.speed, body.GetComponent<Animator>().speed));
        anim.Resume();
        Assert.Equal((1.5f, 1.5f), (anim.animator.speed, body.GetComponent<Animator>().speed));
        anim.Stop();
        Assert.Equal((0f, 0f), (anim.animator.speed, body.GetComponent<Animator>().speed));
    }

    [Theory]
    [InlineData("M_wife_idle03", 3f)]
    [InlineData("M_wife_idle09", 0f)]
    public void ClipLengthComesFromTheControllerAndAMissingClipGivesZero(string clip, float length)
    {
        GameHost.Start(100102);
        Ghost.DoAction(2, null, null);

        // A clip missing from the controller gives length 0, but its state is still played.
        Assert.Equal(length, Ghost.AiCtrl.AnimCtrl.OnIdle(clip));
        Assert.Equal("Base.Idle." + clip, State(Ghost));
    }

    [Fact]
    public void ViewIsPlacedShownBlinkedWalkedAndHidden()
    {
        GameHost.Start(100102);
        AIBase girl = Info(1).ai;
        Transform view = girl.view.transform;

        girl.DoAction(7, null, null);
        girl.DoAction(9, "-6,0,2", null);
        Assert.True(girl.view.IsActive());
        Near(-6, 2, view.position);
        girl.AiCtrl.MoveCtrl.MoveTo(new Vector3(-2, 0, 2), 2f);
        EngineLoop.Run(1);
        // MoveTo at 2 for one second covers about 2 of the 4 units to (−2, 2), leaving the view
        // near (−4, 2).
        Near(-4, 2, view.position, 0.1f);

        girl.DoAction(8, null, null);
        Assert.False(girl.view.IsActive());
        // Hiding also moves the view back to (−6, 6), where the girl started.
        Near(-6, 6, view.position);
        Ghost.DoAction(8, null, null);
        Ghost.DoAction(7, null, null);
        // Read straight after showing, the material's _Alpha is still 0.
        Assert.Equal(0f, Ghost.view.Render.material.GetFloat("_Alpha"));
    }

    [Fact]
    public void MoveEndsWithinTheStoppingDistanceOfAnEnabledAgent()
    {
        GameHost.Start(100102);
        Ghost.DoAction(2, null, null);
        MoveController move = Ghost.AiCtrl.MoveCtrl;
        Vector3 from = Ghost.view.transform.position;

        // Worked numbers: 4 units at 2 per second with 1 as the end distance. After 1 s about 2
        // units remain, so the move is not ended; after 1.6 s about 0.8 remain, inside the
        // distance.
        move.MoveTo(from + new Vector3(4, 0, 0), 2f, 1f);
        EngineLoop.Run(1);
        Assert.False(move.IsMoveEnd());
        EngineLoop.Run(0.6f);
        Assert.True(move.IsMoveEnd());
        move.StopMove();
        // After StopMove, IsMoveEnd is expected to read false even though the view is within
        // range.
        Assert.False(move.IsMoveEnd());
    }

    [Theory]
    [InlineData(0f, 0f, -10f, 8f)]
    [InlineData(-9f, 8f, 10f, 0f)]
    public void BlinkFarawayGoesToTheSpawnPointFarthestFromThePlayer(float px, float pz, float x, float z)
    {
        GameHost.Start(100102);
        Player.player.role.transform.position = new Vector3(px, 0, pz);

        // Both rows expect the candidate farther from the player. From (0, 0), (−10, 8) is about
        // 12.8 away and (10, 0) is 10 away; from (−9, 8) they are about 1 and 20.6 away.
        Ghost.DoAction(10, null, null);

        Near(x, z, Ghost.view.transform.position);
        Assert.Equal(BehaviorState.RUNNING, Bt(Ghost).CurrentState);
    }

    [Fact]
    public void DoActionWithAnUnknownIdOnlyLogs()
    {
        GameHost.Start(100102);
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is redirected to capture the log line and restored in finally, so later
        // tests write to the real console again.
        Console.SetOut(log);
        try
        {
            Ghost.DoAction(99, null, null);
        }
        finally
        {
            Console.SetOut(console);
        }

        // The unknown id is only logged: the tree keeps running and the view stays active.
        Assert.Contains("未知的AI行为ID：99", log.ToString());
        Assert.Equal(BehaviorState.RUNNING, Bt(Ghost).CurrentState);
        Assert.True(Ghost.view.IsActive());
    }
}
