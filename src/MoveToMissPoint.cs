/*
 * Behavior-tree action that walks the AI to MissTargetPosition, where the player was last
 * recorded, and succeeds on arrival.
 */
using UnityEngine;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using FrameWork;

using DG.Tweening;

/// <summary>
/// 动作节点：移动到目标丢失点
/// </summary>
[TaskDescription("动作：移动到目标丢失点")]
[TaskCategory("MAction")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/custom.png")]
public class MoveToMissPoint : MAction {

    public override void OnStart() {
        GameDebug.Log(string.Format("AI:{0} MoveToMissPoint!!!" , ActionOwner.view.name));
        AiCtrl.AnimCtrl.OnExploration(AIExplorationAnimName.M_wife_walk02.ToString());
        GameDebug.Log("移动到的记录玩家的位置：" + AiCtrl.FightingCtrl.MissTargetPosition);
        // Called with only the target, unlike the other movers, which pass an AiInfo speed.
        AiCtrl.MoveCtrl.MoveTo(AiCtrl.FightingCtrl.MissTargetPosition);
    }

    public override TaskStatus OnUpdate() {
        if (AiCtrl.MoveCtrl.IsMoveEnd()) {
            // 关门
            if (Player.player.role.room != null) {
                Player.player.role.room.OpenDoor();
            }

            return TaskStatus.Success;
        } else {
            return TaskStatus.Running;
        }
    }


}
