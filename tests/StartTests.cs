/*
 * Covers both ways the game can boot. A normal start hides the splash, opens the main menu, closes
 * the loading screen, loads the shared controllers and starts no mission. A debug start enters the
 * level saved for the map editor directly.
 */
using com.android.terror.game;
using com.unity3d.player;
using FrameWork;
using FrameWork.Battle;
using FrameWork.UI;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void NormalStartRunsEveryStepHidesSplashAndOpensMainMenu()
    {
        GameHost.Start();

        Assert.Contains(UnityPlayerActivity.Calls, call => call.StartsWith("HideSplash"));
        Assert.True(Singleton<UIController>.Instance.Get(WinName.MainUI).gameObject.activeSelf);
        Assert.False(Singleton<UIController>.Instance.isLoading);
        Assert.False(Singleton<UIController>.Instance.commpont.loading.gameObject.activeSelf);
        Assert.NotNull(Singleton<AnimatorControllerMgr>.Instance.GetAC(AnimatorControllerName.LittleGirl));
        Assert.NotNull(Singleton<BehaviorMgr>.Instance.GetExternalBehaviorByBehaviorName(BehaviorName.Patrol));
        // A normal start stops at the menu, so there is no mission yet.
        Assert.Null(Singleton<BattleController>.Instance.mission);
    }

    [Fact]
    public void DebugStartGoesStraightIntoTheSavedLevel()
    {
        // The debug start is given level 100102 through the saved pref.
        GameHost.Start(100102);

        Assert.Equal(100102, Singleton<BattleController>.Instance.mission.missionID);
        Assert.True(GamePlay.Instance.isDebug);
        Assert.NotNull(Player.player.role);
        // The debug start makes no calls to UnityPlayerActivity at all, not even HideSplash.
        Assert.Empty(UnityPlayerActivity.Calls);
    }
}
