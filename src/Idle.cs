/*
 * Behavior-tree action that plays an idle animation on start and stays Running, so it ends only
 * when the tree stops it.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using FrameWork;

/// <summary>
/// 动作节点：待机
/// </summary>
[TaskDescription("待机")]
[TaskCategory("MAction")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/custom.png")]
public class Idle : MAction {

    [BehaviorDesigner.Runtime.Tasks.Tooltip("指定的待机动画")]
    public AIIdleAnimName IdleName;

    // 待机时间控制
    [BehaviorDesigner.Runtime.Tasks.Tooltip("待机时间 默认2秒")]
    public float StayTime = 2;

    public override void OnStart() {
        base.OnStart();
        // The animation name comes from AiInfo.IdleType converted to the AIIdleAnimName enum, not
        // from the IdleName field.
        AiCtrl.AnimCtrl.OnIdle(Util.ToEnum<FrameWork.AIIdleAnimName>(ActionOwner.AiInfo.IdleType).ToString(), true, 0.1f);
        GameDebug.Log(string.Format("AI:{0} Idle!!!",ActionOwner.view.name));
    }

    public override TaskStatus OnUpdate() {
        // 状态持续性运作
        return TaskStatus.Running;
    }
}
