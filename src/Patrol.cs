/*
 * Patrol action that walks the AI back and forth along its route points. On each arrival it
 * pauses, plays a random idle animation and sound, and waits for that animation's length. It then
 * steps one point forward or back and resumes moving.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using FrameWork;

/// <summary>
/// 条件节点：AI进入巡逻状态
/// </summary>
[TaskDescription("AI进入巡逻状态")]
[TaskCategory("MAction")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/custom.png")]
public class Patrol : MoveByRouteBase {

    public float stayTime = 1f;

    public float speed = 1f;

    // 是否更新巡逻策略
    private bool flag;
    private bool gotTime;
    private float sTime;
    // 状态转换前的停留时间
    private float checkTime;
    
    public override void OnStart() {
        // 设置当前状态为巡逻状态
        base.OnStart();
        AiCtrl.BehavCtrl.CurrentState = AIState.Patrol;
        ActionOwner.ChangeStation(AIState.Patrol);
        AiCtrl.MoveCtrl.SetSpeed(ActionOwner.AiInfo.walkSpeed);
        GameDebug.Log("bt is patrol...");
        GameDebug.Log(string.Format("AI:{0} Patrol!!!", ActionOwner.view.name));
    }

    public override TaskStatus OnUpdate() {
        // 开始AI的移动到下一个路径点的方法
        if (AiCtrl.MoveCtrl.IsMoveEnd()) {
            ////目的为了加入停顿时间
            if (!gotTime) {
                // Runs once per arrival; gotTime is reset only after the next move starts.
                sTime = Time.time;
                gotTime = true;
                // 暂停移动
                AiCtrl.MoveCtrl.PauseMove();

                // 随机播放一个待机动画
                string idleName = "M_wife_idle0" + Random.Range(1, 4);
                // Random.Range with ints excludes 4, so the name ends in 1, 2 or 3; the returned
                // animation length replaces stayTime.
                stayTime = AiCtrl.AnimCtrl.OnIdle(idleName);
                ActionOwner.PlayAudio(AIAudioClip.Idle);
            }

            // (待机动画的持续时间)
            if (Time.time - sTime > stayTime) {

                // 最后一个点和第一个点才会反转寻路的方向
                if (moveIndex == pathInfo.Count - 1 || moveIndex == 0) {
                    // Ping-pong trace with 3 points and flag starting false: at 0 flag turns true,
                    // so the AI goes to 1, then 2; at 2 it turns false, so it goes to 1, then 0;
                    // then forward again.
                    flag = !flag;
                }
                // true往前移动 否则往后移动
                if (flag) {
                    moveIndex++;
                } else {
                    moveIndex--;
                }

                // 开始移动
                StartMove();
                // 暂停结束 恢复移动
                AiCtrl.MoveCtrl.ResumeMove();
                // 重置
                gotTime = false;
            }
        }

        return TaskStatus.Running;
    }

}
