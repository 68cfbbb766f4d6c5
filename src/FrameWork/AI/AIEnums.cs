/*
 * Enumerations shared by the AI code. BehaviorName names double as resource keys ("Behaviors/" +
 * name) and are parsed from strings by DoAction. AIActionID values are the numeric IDs that
 * configured events and patrol points send. The per-state animation enums hold exact clip names.
 */
namespace FrameWork
{
    public enum AIModelID
    {
        LadyGhost,
        MGirl,
    }

    public enum BehaviorName
    {
        /// <summary>
        /// None is 0, so it is the value of an unset BehaviorName field.
        /// </summary>
        None,
        Idle,
        Patrol,
        Route,
        Investigate,
        SearchRoom,
        Chase,
        CatchHidden,
        DashToCamera,
        BlinkMove,
        Disappear,
    }

    public enum AIType
    {
        Static,
        Dynamic,
    }

    public enum InHeritState
    {
        None,
        Modify,
        Delete,
    }

    public enum AIState
    {
        None,
        Idle,
        Patrol,
        Check,
        Chase,
        Attack,
        Death,
    }

    public enum AIAnimState
    {
        Idle,
        Walk,
        Run,
        Exploration,
        Check,
        Chase,
        Threaten,
        Attack,
        Hit,
        Death,
        Specified,
    }

    /// <summary>
    /// 动画类型：动画片段名以类型名开头
    /// </summary>
    public enum AIAnimType
    {
        M_wife_idle,
        M_wife_walk,
        M_wife_run,
        M_wife_look,
    }

    public enum BehaviorState
    {
        NONE,
        RUNNING,
        PAUSE,
        STOP,
    }

    public enum AnimatorControllerName
    {
        LadyGhost,
        LittleGirl,
    }

    public enum AIIdleAnimName
    {
        M_wife_idle01,
        M_wife_idle02,
        M_wife_idle03,
    }

    public enum AIWalkAnimName
    {
        M_wife_walk01,
    }

    public enum AIChaseAnimName
    {
        M_wife_run01,
    }

    public enum AIExplorationAnimName
    {
        M_wife_walk02,
    }

    public enum AICheckAnimName
    {
        M_wife_look,
    }

    public enum AISpecifiedAnimName
    {
        idle,
        up,
    }

    public enum AIHitAnimName
    {
        M_wife_hit01,
    }

    public enum AIAudioClip
    {
        Walk,
        Threaten,
        Jingxia,
        Idle,
    }

    /// <summary>
    /// AI.DoAction的行为ID
    /// </summary>
    public enum AIActionID
    {
        /// <summary>
        /// Numbering starts at 1, so IDs run 1 to 11 and 0 is not a valid action.
        /// </summary>
        StartBT = 1,
        StopBT,
        PauseBT,
        ContinueBT,
        SwitchBT,
        ResetBT,
        Show,
        Hide,
        Blink,
        BlinkFaraway,
        ExceptionPosition,
    }
}
