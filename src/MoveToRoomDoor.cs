/*
 * Behavior-tree action that walks the AI to the door of the player's room nearest to it, opens the
 * room's door on arrival and succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using FrameWork;

/// <summary>
/// 动作节点：移动到距离最近的房间门位置
/// </summary>
[TaskDescription("动作：移动到距离最近的房间门位置")]
[TaskCategory("MAction")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/custom.png")]
public class MoveToRoomDoor : MAction {

    public override void OnStart() {
        GameDebug.Log("移动到玩家所在房间距离最近的门位置");
        // Requires the player to be in a room where a nearest door is found; the door is chosen
        // once, at start.
        AiCtrl.MoveCtrl.MoveTo(Player.player.role.room.GetNearestDoor(ActionOwner).transform.position);
    }

    public override TaskStatus OnUpdate() {
        if (AiCtrl.MoveCtrl.IsMoveEnd()) {
            // 播放开门的动画 执行开门方法
            Player.player.role.room.OpenDoor();
            return TaskStatus.Success;
        } else {
            return TaskStatus.Running;
        }
    }
}
