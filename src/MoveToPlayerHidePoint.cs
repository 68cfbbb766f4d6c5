/*
 * Behavior-tree action that runs the AI to the attack point of the prop the player hides in. There
 * it turns the AI toward the player, plays the look animation and succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using FrameWork;

/// <summary>
/// 动作节点：移动到目标隐藏点
/// </summary>
[TaskDescription("动作：移动到目标隐藏点")]
[TaskCategory("MAction")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/custom.png")]
public class MoveToPlayerHidePoint : MAction {

    public AIChaseAnimName chaseAnimName;

    public override void OnStart() {
        GameDebug.Log(string.Format("AI:{0} MoveToPlayerHidePoint!!!",ActionOwner.view.name));
        // Player.player.role.HidePropView must be set when this node starts, since it is
        // dereferenced here.
        GameDebug.Log("Player.player.role.HidePropView point :" + Player.player.role.HidePropView.name + "  point = " + Player.player.role.HidePropView.attackTrans.position);
        AiCtrl.AnimCtrl.OnChase(chaseAnimName.ToString(), false, 0.1f);
        AiCtrl.MoveCtrl.MoveTo(Player.player.role.HidePropView.attackTrans.position, ActionOwner.AiInfo.runSpeed);
    }

    public override TaskStatus OnUpdate() {
        if (AiCtrl.MoveCtrl.IsMoveEnd()) {
            // The facing vector keeps the height difference, so the AI tilts when the player is
            // higher or lower.
            ActionOwner.view.transform.forward = (Player.player.role.transform.position - ActionOwner.view.transform.position);
            AiCtrl.AnimCtrl.OnCheck(AICheckAnimName.M_wife_look.ToString(), false, 0.1f);
            return TaskStatus.Success;
        } else {
            return TaskStatus.Running;
        }
    }
}
