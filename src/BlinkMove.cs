/*
 * Behavior-tree action that plays the startle sound, unloads the AI's view and raises the event
 * that shows the girl in the UI. A delayed variant runs as coroutines on GamePlay.Instance. It
 * sets the idle pose and makes a quick turn toward the player, waits delay seconds, repeats the
 * same UI step, then unloads once more after dispearDelay seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using FrameWork;
using FrameWork.HotUpdate;

/// <summary>
/// 动作节点：AI闪现移动
/// </summary>
[TaskDescription("AI闪现移动")]
[TaskCategory("MAction")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/custom.png")]
public class BlinkMove : MAction {

    private float startTime;

    private int curIndex;

    private Vector3[] patrolPoints;

    public float delay = 1f;

    public float dispearDelay = 1f;

    public override void OnStart() {
        //设置为闪现移动状态
        GameDebug.Log(string.Format("AI:{0} BlinkMove!!!", ActionOwner.view.name));
        ActionOwner.PlayAudio(AIAudioClip.Jingxia);
        BlinkToUI();
    }

    /// <summary>
    /// 闪现
    /// </summary>
    private void Blink() {
        // Started on GamePlay.Instance, so the coroutine's lifetime follows that component, not
        // this task.
        GamePlay.Instance.StartCoroutine(WaitDelay());
    }

    private IEnumerator WaitDelay() {
        AiCtrl.AnimCtrl.OnSpecified(AISpecifiedAnimName.idle.ToString(), false, 0.1f);
        // Looks at a point 0.9 units below the player's position, turning over 0.2 seconds.
        ActionOwner.view.transform.DOLookAt(Player.player.role.transform.position - new Vector3(0, 0.9f, 0), 0.2f);
        yield return CoroutineUtil.WaitTime(delay);

        BlinkToUI();
        ActionOwner.UnloadView();
        GamePlay.Instance.StartCoroutine(WaitDelayDispear());
    }

    private IEnumerator WaitDelayDispear() {
        yield return CoroutineUtil.WaitTime(dispearDelay);
        ActionOwner.UnloadView();
    }

    /// <summary>
    /// 将效果移动到UI
    /// </summary>
    public void BlinkToUI() {
        ActionOwner.UnloadView();
        // The event carries the float 1f, as MoveToPlayerCamera's does.
        EventCenter.Dispatch("Event_UIShowGirl", 1f);
    }
}
