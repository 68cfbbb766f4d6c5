/*
 * Behavior-tree action that runs the AI at its run speed toward the player. It succeeds once the
 * AI is within StopDistance with nothing blocking the line to the player. While the player is in a
 * room, it opens that room's door once, when the AI comes within 3 units of the door nearest to
 * it.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using FrameWork;

/// <summary>
/// 动作节点：追捕目标
/// </summary>
[TaskDescription("动作：追捕目标")]
[TaskCategory("MAction")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/custom.png")]
public class Chase : MAction {

    public AIChaseAnimName chaseAnimName;

    public float StopDistance = 0.2f;

    public float ChaseSpeed = 1;

    private PropsGameObj.DoorProp door;

    private float startTime;

    // 是否开了门，防止重复开门
    private bool flag = false;

    public override void OnStart() {
        GameDebug.Log(string.Format("AI:{0} Chase!!!", ActionOwner.view.name));
        //行为状态转换为追捕状态
        AiCtrl.AnimCtrl.OnChase(chaseAnimName.ToString());
        AiCtrl.MoveCtrl.MoveTo(AiCtrl.FightingCtrl.GetPlayerPosition(), ActionOwner.AiInfo.runSpeed, StopDistance);
        ActionOwner.ChangeStation(AIState.Chase);
    }

    // 操作都放在逻辑节点上，状态节点很难被打断
    public override TaskStatus OnUpdate() {
        // 开始执行追缴行为 不再移动停止状态
        if (Vector3.Distance(transform.position, AiCtrl.FightingCtrl.GetPlayerPosition()) <= StopDistance && !ActionOwner.HasBarrier(transform, Player.player.role.transform)) {
            //已追到目标
            GameDebug.Log("Ai got player!!!");
            // Reached only when both tests hold; with StopDistance 0.2, an AI 0.15 units away with
            // a barrier between keeps running.
            return TaskStatus.Success;
        }
        // Ai room判断
        if (Player.player.role.room != null) {
            // The door is looked up once and kept for the rest of this run, even if the player's
            // room changes.
            if (door == null) {
                door = Player.player.role.room.GetNearestDoor(ActionOwner);
            }
            // Ai开门 AI进入开门范围 玩家自己开门
            if (door != null && Vector3.Distance(door.transform.position, transform.position) <= 3 && !flag) {
                // Set before opening, so the door opens only once per run.
                flag = true;
                Player.player.role.room.OpenDoor();
            }

            // MoveTo is issued on every update so the destination follows the player's current
            // position.
            AiCtrl.MoveCtrl.MoveTo(AiCtrl.FightingCtrl.GetPlayerPosition(), ActionOwner.AiInfo.runSpeed, StopDistance);
        } else {
            AiCtrl.MoveCtrl.MoveTo(AiCtrl.FightingCtrl.GetPlayerPosition(), ActionOwner.AiInfo.runSpeed, StopDistance);
        }
        return TaskStatus.Running;
    }

    public override void OnEnd() {
        startTime = 0;
        // Reset so the next run of this task finds the door of the player's current room and can
        // open a door again.
        flag = false;
        door = null;
    }
}
