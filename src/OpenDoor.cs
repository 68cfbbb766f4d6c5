/*
 * Behavior-tree action that, on start, calls Interactive on the prop the player is hiding in and
 * logs it; it overrides only OnStart.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using FrameWork;

/// <summary>
/// 条件节点：AI打开柜门
/// </summary>
[TaskDescription("AI打开柜门")]
[TaskCategory("MAction")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/custom.png")]
public class OpenDoor : MAction {

    public override void OnStart() {
        GameDebug.Log(string.Format("AI:{0} OpenDoor!!!",ActionOwner.view.name));

        Player.player.role.HidePropView.Interactive();
    }
}
