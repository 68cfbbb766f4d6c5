/*
 * Plain holder for one AI's behavior-tree data: a target point and a flag for having seen a dead
 * body.
 */
using UnityEngine;

namespace FrameWork
{
    public class BTGlobalDataController
    {
        /// <summary>
        /// 逃跑的目标点
        /// </summary>
        public Vector3 TargetPosition { get; set; }

        //是否看见尸体异常 
        public bool IsSeeDeadBodyException { get; set; }
    }
}
