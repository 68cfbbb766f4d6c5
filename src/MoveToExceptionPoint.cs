/*
 * Behavior-tree action that walks the AI, with an exploration animation, toward the fighting
 * controller's ExceptionPosition at its exploration speed and succeeds on arrival.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using FrameWork;

/// <summary>
/// 动作节点：移动到异常点（声音源）
/// </summary>
[TaskDescription("动作：移动到异常点（声音源）")]
[TaskCategory("MAction")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/custom.png")]
public class MoveToExceptionPoint : MAction {

    public float speed = 1.5f;

    [BehaviorDesigner.Runtime.Tasks.Tooltip("探察动作")]
    public AIExplorationAnimName explorationAnimName;

    [BehaviorDesigner.Runtime.Tasks.Tooltip("停止距离")]
    public float StopDistance = 1f;

    public override void OnStart() {
        GameDebug.Log(string.Format("AI:{0} MoveToExceptionPoint!!!" , ActionOwner.view.name));
        AiCtrl.AnimCtrl.OnExploration(explorationAnimName.ToString());
        // The target is read once here, so a later change of ExceptionPosition does not redirect
        // this move.
        AiCtrl.MoveCtrl.MoveTo(AiCtrl.FightingCtrl.ExceptionPosition, ActionOwner.AiInfo.explorationSpeed, StopDistance);
    }

    public override TaskStatus OnUpdate() {
        if (AiCtrl.MoveCtrl.IsMoveEnd()) {
            // Movement is stopped explicitly on arrival, before success is reported.
            AiCtrl.MoveCtrl.StopMove();
            return TaskStatus.Success;
        } else {
            return TaskStatus.Running;
        }
    }
}
