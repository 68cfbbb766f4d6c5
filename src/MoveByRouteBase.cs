/*
 * Base action for walking an AI along the patrol points in its AiInfo. OnStart loads the points,
 * sets the walk animation and moves toward the point at moveIndex; subclasses pick the next index
 * and call StartMove. On arrival at a point that has functions, OnUpdate runs them once, in order,
 * through a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using FrameWork;
using UnityEngine;

/// <summary>
/// 根据路径点按序或者按距离管理路径点移动控制的基类
/// </summary>
public class MoveByRouteBase : MAction {

    /// <summary>
    /// 路径点列表
    /// </summary>
    protected List<GameTaskAiPointInfo> pathInfo;

    /// <summary>
    /// 移动的路径点索引
    /// </summary>
    protected int moveIndex;

    [BehaviorDesigner.Runtime.Tasks.Tooltip("移动方式")]
    public AIWalkAnimName moveAnim;

    [BehaviorDesigner.Runtime.Tasks.Tooltip("暂停方式")]
    public AIIdleAnimName IdleAnim;

    // 是否执行方法
    private bool flag = false;

    public override void OnStart() {
        pathInfo = ActionOwner.AiInfo.patrolPoints;
        SetAnim();
        StartMove();
    }

    /// <summary>
    /// 获取最近的点
    /// </summary>
    /// <returns></returns>
    protected int GetNearestIndex() {
        float min = float.MaxValue;
        int index = 0;
        // Linear scan; the strict < keeps the earliest of equal distances, so [5, 2, 2] gives 1,
        // and an empty list gives 0.
        for (int i = 0; i < pathInfo.Count; i++) {
            
            GameTaskAiPointInfo info = pathInfo[i];
            var dist = Vector3.Distance(transform.position, info.pos.ToPosition());
            if (dist < min) {
                min = dist;
                index = i;
            }
        }
        return index;
    }

    /// <summary>
    /// 设置动作
    /// </summary>
    private void SetAnim() {
        AiCtrl.AnimCtrl.OnWalk(moveAnim.ToString());
    }

    public override TaskStatus OnUpdate() {
        // 移动状态到达路径点  路径点的方法不为空
        if (AiCtrl.MoveCtrl.IsMoveEnd() && !pathInfo[moveIndex].functions.IsNullOrEmpty() && !flag) {
            // flag stops the same point's functions from starting again on later frames; StartMove
            // clears it for the next point.
            flag = true;
            var actions = pathInfo[moveIndex].functions;
            // 执行
            StartCoroutine(DoActions(actions));
        }
        return TaskStatus.Running;
    }

    /// <summary>
    /// 协程方式可持续性执行
    /// </summary>
    /// <param name="pointActions"></param>
    /// <returns></returns>
    private IEnumerator DoActions(GameTaskAiPointFunctionInfo[] pointActions) {
        foreach (var item in pointActions) {
            var func = item.function;
            func.SetAI(ActionOwner).Invoke(item.functionArg1, item.functronArg2);
            // Each function is polled every frame until it reports IsComplete, and only then does
            // the next one start.
            while (!func.IsComplete) {
                yield return 0;
            }
        }
    }

    /// <summary>
    /// 移动到目标脚位点
    /// </summary>
    protected void StartMove() {
        SetAnim();
        flag = false;
        // pathInfo must be non-empty and moveIndex in range, or the index throws; OnStart does not
        // reset moveIndex, so a rerun resumes from the last point.
        AiCtrl.MoveCtrl.MoveTo(pathInfo[moveIndex].pos.ToPosition(), AiCtrl.MoveCtrl.GetCurrentSpeed());
        Debug.Log("speed --------->>>" + AiCtrl.MoveCtrl.GetCurrentSpeed());
    }
}
