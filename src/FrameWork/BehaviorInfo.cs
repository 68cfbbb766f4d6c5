/*
 * Record of one AI's behavior tree component, its name, its lifecycle state (NONE by default) and
 * the optional arguments passed by SwitchBT.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;

namespace FrameWork
{
    public class BehaviorInfo
    {
        public BehaviorName BtName { get; protected set; }
        public BehaviorState CurrentState { get; set; }
        public BehaviorTree Bt { get; protected set; }

        public object[] args;

        public BehaviorInfo(BehaviorName btName, BehaviorTree bt, BehaviorState currentState = BehaviorState.NONE,
            params object[] args)
        {
            this.BtName = btName;
            this.CurrentState = currentState;
            this.Bt = bt;
            this.args = args;
        }
    }
}
