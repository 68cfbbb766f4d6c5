/*
 * Behavior-tree action that plays the AI's up animation, then dashes it onto the player in 0.25
 * seconds. It plays the startle sound, raises the UI show-girl event and unloads the AI's view.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using FrameWork;
using DG.Tweening;
using FrameWork.UI;

/// <summary>
/// 动作节点：AI冲向玩家摄像机中心点
/// </summary>
[TaskDescription("AI冲向玩家摄像机中心点")]
[TaskCategory("MAction")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/custom.png")]
public class MoveToPlayerCamera : MAction {

    public float moveSpeed = 10f;

    public override void OnStart() {
        GameDebug.Log(string.Format("AI:{0} MoveToPlayerCamera!!!",ActionOwner.view.name));
        // Navigation is turned off first because the later DOMove drives the transform directly.
        AiCtrl.MoveCtrl.DisableNavMesh();
        // The length returned by the up animation is used as the timer's duration.
        Timer delay = new Timer(AiCtrl.AnimCtrl.OnSpecified(AISpecifiedAnimName.up.ToString()));
        delay.OnComplete += delegate () {
            // 移动到玩家的相机位置
            transform.DOMove(Player.player.role.transform.position, 0.25f).OnStart(() => {
                ActionOwner.PlayAudio(AIAudioClip.Jingxia);
            }).onComplete = delegate () {
                // 到达目标点，UI小人闪现
                // 脸部3D模型出现
                EventCenter.Dispatch("Event_UIShowGirl",1f);
                ActionOwner.UnloadView();
            };
        };
        delay.Start();
    }
}
