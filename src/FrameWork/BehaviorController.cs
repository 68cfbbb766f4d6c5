/*
 * Owns the Behavior Designer tree attached to one AI's view and tracks its lifecycle. The tree is
 * built from the external behavior registered in BehaviorMgr. BehaviorInfo.CurrentState gates each
 * control call: start from NONE or STOP, pause from RUNNING, continue from PAUSE, and stop from
 * RUNNING or PAUSE. Stopping also clears the recorded AI states and tells the owner to change to
 * AIState.None, while SwitchBT and ResetBT replace the tree component entirely.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;

namespace FrameWork
{
    public class BehaviorController
    {
        public BehaviorInfo BtInfo { get; protected set; }
        private AIBase _owner;
        public BTGlobalDataController BTGlobalData { set; get; }

        public AIState LastAiState { get; set; }

        /// 捕获异常前的状态
        public AIState BeforeFoundExceptionState { get; set; }

        private AIState currentState;

        public AIState CurrentState
        {
            get { return currentState; }
            set { currentState = value; }
        }

        /// <summary>
        /// 行为树状态变化记录
        /// </summary>
        public Vector3 LastAiStay { get; set; }

        public Quaternion LastAiRotation { get; set; }

        public BehaviorController(AIBase owner)
        {
            _owner = owner;
            this.BTGlobalData = new BTGlobalDataController();
            if (_owner.AiInfo.behaviorID != BehaviorName.None)
            {
                InitBehavior(_owner.AiInfo.behaviorID);
            }
        }

        /// <summary>
        /// The tree is added with StartWhenEnabled off and state NONE, so it waits for
        /// StartBehavior. BehaviorMgr must know btName, because the external behavior's source is
        /// read right afterwards. A dead or missing owner gets no tree.
        /// </summary>
        public void InitBehavior(BehaviorName btName)
        {
            if (_owner == null || _owner.isDead)
            {
                return;
            }

            BehaviorTree bt = _owner.aiView.gameObject.AddComponent<BehaviorTree>();
            bt.StartWhenEnabled = false;
            bt.Owner = _owner;
            bt.ExternalBehavior = Singleton<BehaviorMgr>.Instance.GetExternalBehaviorByBehaviorName(btName);
            bt.BehaviorName = bt.ExternalBehavior.BehaviorSource.behaviorName;
            bt.BehaviorDescription = bt.ExternalBehavior.BehaviorSource.behaviorDescription;
            BtInfo = new BehaviorInfo(btName, bt);
        }

        public void OnDie()
        {
            // Death is assigned after StopBehavior has reset CurrentState to None, so this order
            // is what keeps the Death value.
            StopBehavior();
            RemoveBehavior();
            CurrentState = AIState.Death;
        }

        public void OnHurt(IHitObject obj)
        {
            PauseBehavior();
        }

        #region 行为树控制

        public void StartBehavior()
        {
            if (BtInfo != null && BtInfo.Bt != null)
            {
                if ((BtInfo.CurrentState == BehaviorState.NONE || BtInfo.CurrentState == BehaviorState.STOP))
                {
                    BtInfo.Bt.EnableBehavior();
                    BtInfo.CurrentState = BehaviorState.RUNNING;
                    GameDebug.Log("Start BT");
                }
            }
        }

        public void StopBehavior()
        {
            if (BtInfo != null && BtInfo.Bt != null)
            {
                if (BtInfo.CurrentState == BehaviorState.RUNNING || BtInfo.CurrentState == BehaviorState.PAUSE)
                {
                    // DisableBehavior(false) ends the tree, whereas PauseBehavior passes true to
                    // pause it.
                    BtInfo.Bt.DisableBehavior(false);
                    BtInfo.CurrentState = BehaviorState.STOP;
                    LastAiState = AIState.None;
                    CurrentState = AIState.None;
                    BeforeFoundExceptionState = AIState.None;
                    _owner.ChangeStation(AIState.None);
                }
            }
        }

        public void PauseBehavior()
        {
            if (BtInfo != null && BtInfo.Bt != null && BtInfo.CurrentState == BehaviorState.RUNNING)
            {
                BtInfo.Bt.DisableBehavior(true);
                BtInfo.CurrentState = BehaviorState.PAUSE;
            }
        }

        public void ContinueBehavior()
        {
            if (BtInfo != null && BtInfo.Bt != null && BtInfo.CurrentState == BehaviorState.PAUSE)
            {
                BtInfo.Bt.EnableBehavior();
                BtInfo.CurrentState = BehaviorState.RUNNING;
            }
        }

        /// <summary>
        /// Destroys the component and drops BtInfo, so the start, stop, pause and continue calls do
        /// nothing until a tree is built again.
        /// </summary>
        public void RemoveBehavior()
        {
            if (BtInfo != null && BtInfo.Bt != null)
            {
                BtInfo.Bt.DisableBehavior();
                UnityEngine.Object.Destroy(BtInfo.Bt);
                BtInfo = null;
            }
        }

        #endregion

        #region 行为逻辑

        public void OnHit(AIHitAnimName hitName)
        {
            PauseBehavior();
            // replace is true, so a repeated hit restarts the hit animation.
            _owner.AiCtrl.AnimCtrl.OnHit(hitName.ToString(), true);
        }

        #endregion

        /// <summary>
        /// Unlike InitBehavior, the new tree starts by itself on enable and is recorded as RUNNING,
        /// and the given args are stored with it.
        /// </summary>
        public void SwitchBT(BehaviorName btName, params object[] args)
        {
            RemoveBehavior();
            BehaviorTree bt = _owner.aiView.gameObject.AddComponent<BehaviorTree>();
            bt.Owner = _owner;
            bt.ExternalBehavior = Singleton<BehaviorMgr>.Instance.GetExternalBehaviorByBehaviorName(btName);
            bt.StartWhenEnabled = true;
            bt.BehaviorName = bt.ExternalBehavior.BehaviorSource.behaviorName;
            bt.BehaviorDescription = bt.ExternalBehavior.BehaviorSource.behaviorDescription;
            BtInfo = new BehaviorInfo(btName, bt, BehaviorState.RUNNING, args);
        }

        /// <summary>
        /// Rebuilds the configured tree and starts it at once; when the configured ID is None, the
        /// AI is left without a tree.
        /// </summary>
        public void ResetBT()
        {
            RemoveBehavior();
            if (_owner.AiInfo.behaviorID != BehaviorName.None)
            {
                BehaviorTree bt = _owner.aiView.gameObject.AddComponent<BehaviorTree>();
                bt.StartWhenEnabled = false;
                bt.Owner = _owner;
                bt.ExternalBehavior =
                    Singleton<BehaviorMgr>.Instance.GetExternalBehaviorByBehaviorName(_owner.AiInfo.behaviorID);
                bt.BehaviorName = bt.ExternalBehavior.BehaviorSource.behaviorName;
                bt.BehaviorDescription = bt.ExternalBehavior.BehaviorSource.behaviorDescription;
                BtInfo = new BehaviorInfo(_owner.AiInfo.behaviorID, bt);
                StartBehavior();
            }
        }
    }
}
