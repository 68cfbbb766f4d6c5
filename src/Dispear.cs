/*
 * Behavior-tree action that unloads the AI's view when it starts and logs it; it overrides only
 * OnStart.
 */
using UnityEngine;
using FrameWork;
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// AI消失
/// </summary>
[TaskDescription("AI消失")]
[TaskCategory("MAction")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/custom.png")]
public class Dispear : MAction {
    public override void OnStart() {
        ActionOwner.UnloadView();
        GameDebug.Log(string.Format("AI:{0} Dispear!!!", ActionOwner.view.name));
    }
}
