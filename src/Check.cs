/*
 * Behavior-tree action that plays the look animation, switches the AI to the Check state and
 * succeeds once the animation's length has passed.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using FrameWork;

/// <summary>
/// 动作节点：查看
/// </summary>
[TaskDescription("动作：查看")]
[TaskCategory("MAction")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/custom.png")]
public class Check : MAction {

    // 查看的时间保证与动画一致
    public float CheckTime = 2;

    public override void OnStart() {
        base.OnStart();
        // 必须1个动作只会执行一个动画
        CheckTime = AiCtrl.AnimCtrl.OnCheck(AICheckAnimName.M_wife_look.ToString());
        GameDebug.Log("Check Time ->>" + CheckTime);
        GameDebug.Log(string.Format("AI:{0} Check!!!", ActionOwner.view.name));
        ActionOwner.ChangeStation(AIState.Check);
    }

    public override TaskStatus OnUpdate() {

        // ActionStartTime comes from the base class; for example, a start at 10.0 with CheckTime
        // 2.5 succeeds at 12.5.
        if (Time.time - ActionStartTime >= CheckTime) {
            return TaskStatus.Success;
        } else {
            return TaskStatus.Running;
        }
    }
}
