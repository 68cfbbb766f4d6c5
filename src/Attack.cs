/*
 * Behavior-tree action that, on start, logs the attack and tells the fighting controller to kill
 * its target; it overrides only OnStart.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using FrameWork;

/// <summary>
/// 条件节点：AI进入攻击状态
/// </summary>
[TaskDescription("AI进入攻击状态")]
[TaskCategory("MAction")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/custom.png")]
public class Attack :MAction {

    public override void OnStart() {
        // 设置当前状态为攻击状态
        GameDebug.Log(string.Format("AI:{0} Attack!!!",ActionOwner.view.name));
        AiCtrl.FightingCtrl.KillTarget();
    }
}
