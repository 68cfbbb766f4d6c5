/*
 * Holds one AI character and connects its data, its scene model and its controllers. The
 * constructor only starts an asynchronous load of the model named by the AI's ID. View and AiCtrl
 * stay null until OnViewLoaded has instantiated the model, set its animator controller and built
 * the AIController. Because of this, ChangeStation, PlayAudio, DoAction and HasBarrier callers
 * must wait for the load. DoAction is the single entry point that prop events and patrol-point
 * functions use, via their numeric AIActionID. It maps each ID onto the behavior controller, the
 * view or the fighting controller.
 */
using System;
using BehaviorDesigner.Runtime.Tasks;
using FrameWork.Data;
using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// AI：加载并摆放模型，创建控制器，响应行为事件
    /// </summary>
    public abstract class AIBase
    {
        public AIInfo AiInfo { get; protected set; }
        public AIController AiCtrl { get; protected set; }
        public AITransform view { get; protected set; }
        /// <summary>
        /// Alias of view; both return the same AITransform.
        /// </summary>
        public AITransform aiView => view;
        public bool isDead { get; set; }

        protected abstract AnimatorControllerName ControllerName { get; }

        protected AIBase(AIInfo info, Transform parent)
        {
            AiInfo = info;
            // The parent travels through the args array so the callback can parent the instance;
            // args[0] is read back at instantiation.
            Singleton<ResMgr>.Instance.LoadAsset(info.ID.ToString(), new object[] { parent }, OnViewLoaded);
        }

        private void OnViewLoaded(UnityEngine.Object asset, object[] args)
        {
            GameObject go = UnityEngine.Object.Instantiate(asset as GameObject, args[0] as Transform);
            view = go.GetComponent<AITransform>();
            view.Init(this);
            // The Animator is searched in children, so it may sit on a child of the model root.
            view.GetComponentInChildren<Animator>().runtimeAnimatorController =
                Singleton<AnimatorControllerMgr>.Instance.GetAC(ControllerName);
            // AiCtrl is created only after view is set and initialised, so the controllers get an
            // owner whose view exists.
            AiCtrl = new AIController(this);
            GameDebug.Log("AI创建：" + AiInfo.ID + " " + AiInfo.createPoint);
            // Hiding is applied before the optional behavior start, so an AI configured as hidden
            // starts its tree while invisible.
            if (AiInfo.isHide)
            {
                view.Hide();
            }
            if (AiInfo.isActiveBTWhenCreate)
            {
                AiCtrl.BehavCtrl.StartBehavior();
            }
        }

        /// <summary>
        /// 销毁模型，之后的事件不再响应
        /// </summary>
        public virtual void UnloadView()
        {
            // Returns quietly when the model never finished loading, so Clear is allowed before or
            // without a load.
            if (view == null)
            {
                return;
            }
            GameDebug.Log("AI卸载模型：" + AiInfo.ID);
            view.Dispose();
        }

        public virtual void Clear()
        {
            UnloadView();
        }

        public virtual void OnBecameVisible()
        {
        }

        public void ChangeStation(AIState state)
        {
            // The previous state is saved before being overwritten, so LastAiState always holds
            // the state from one change earlier.
            AiCtrl.BehavCtrl.LastAiState = AiCtrl.BehavCtrl.CurrentState;
            AiCtrl.BehavCtrl.CurrentState = state;
        }

        public void PlayAudio(AIAudioClip clip)
        {
            // Idle and any value not listed fall back to view.Idle.
            AudioClip audio = clip == AIAudioClip.Walk ? view.WalkAC
                : clip == AIAudioClip.Threaten ? view.ThreatenAC
                : clip == AIAudioClip.Jingxia ? view.JingXiaAC
                : view.Idle;
            AudioSource source = view.GetComponent<AudioSource>();
            // A missing clip or AudioSource simply plays nothing.
            if (audio != null && source != null)
            {
                source.PlayOneShot(audio, Singleton<AudioController>.Instance.effectVolume);
            }
        }

        /// <summary>
        /// 道具事件和巡逻点方法的行为ID
        /// </summary>
        public void DoAction(int id, string arg1, string arg2)
        {
            GameDebug.Log(string.Format("AI:{0} DoAction {1} {2} {3}", AiInfo.ID, id, arg1, arg2));
            // Unknown IDs, including 0, since the enum starts at 1, reach the default branch and
            // are only logged.
            switch ((AIActionID)id)
            {
                case AIActionID.StartBT:
                    AiCtrl.BehavCtrl.StartBehavior();
                    break;
                case AIActionID.StopBT:
                    AiCtrl.BehavCtrl.StopBehavior();
                    break;
                case AIActionID.PauseBT:
                    AiCtrl.BehavCtrl.PauseBehavior();
                    break;
                case AIActionID.ContinueBT:
                    AiCtrl.BehavCtrl.ContinueBehavior();
                    break;
                case AIActionID.SwitchBT:
                    // Enum.Parse throws if arg1 is not exactly a BehaviorName, e.g. "Chase" works
                    // but "chase" fails.
                    AiCtrl.BehavCtrl.SwitchBT((BehaviorName)Enum.Parse(typeof(BehaviorName), arg1));
                    break;
                case AIActionID.ResetBT:
                    AiCtrl.BehavCtrl.ResetBT();
                    break;
                case AIActionID.Show:
                    view.Show();
                    break;
                case AIActionID.Hide:
                    view.Hide();
                    break;
                case AIActionID.Blink:
                    view.Blink(arg1.ToPosition());
                    break;
                case AIActionID.BlinkFaraway:
                    view.BlinkFaraway();
                    break;
                case AIActionID.ExceptionPosition:
                    AiCtrl.FightingCtrl.ExceptionPosition = arg1.ToPosition();
                    break;
                default:
                    GameDebug.LogError("未知的AI行为ID：" + id);
                    break;
            }
        }

        /// <summary>
        /// 两点之间是否有遮挡
        /// </summary>
        public bool HasBarrier(Transform from, Transform to)
        {
            // Linecast reports the first collider on the segment; it counts as a barrier unless
            // that collider's transform is 'to' itself. A hit on a collider placed on a child of
            // 'to' therefore also counts as a barrier.
            return Physics.Linecast(from.position, to.position, out RaycastHit hit) && hit.transform != to;
        }
    }

    /// <summary>
    /// AI的各个控制器
    /// </summary>
    public class AIController
    {
        public MoveController MoveCtrl { get; private set; }
        public AnimController AnimCtrl { get; private set; }
        public BehaviorController BehavCtrl { get; private set; }
        public FightingController FightingCtrl { get; private set; }

        public AIController(AIBase owner)
        {
            // BehaviorController is built last, after the move, animation and fighting controllers
            // it may rely on already exist.
            MoveCtrl = new MoveController(owner);
            AnimCtrl = new AnimController(owner);
            FightingCtrl = new FightingController();
            BehavCtrl = new BehaviorController(owner);
        }

        /// <summary>
        /// 瞬移后重新开启寻路并从头运行配置的行为树
        /// </summary>
        public void Reset()
        {
            // Pathfinding is re-enabled before the tree restarts, so the first task can move the
            // agent.
            MoveCtrl.EnableNavMesh();
            BehavCtrl.ResetBT();
        }
    }

    public class FightingController
    {
        /// <summary>
        /// 最后一次看到玩家的位置
        /// </summary>
        public Vector3 MissTargetPosition { get; set; }

        /// <summary>
        /// 异常点（声音源）
        /// </summary>
        public Vector3 ExceptionPosition { get; set; }

        public Vector3 GetPlayerPosition()
        {
            // Reading the player position also records it as the last seen position.
            MissTargetPosition = Player.player.role.transform.position;
            return MissTargetPosition;
        }

        public void KillTarget()
        {
            Player.player.role.Die();
        }
    }

    public class ObjectView : MonoBehaviour
    {
    }

    public interface IHitObject
    {
    }

    /// <summary>
    /// 行为树动作节点基类
    /// </summary>
    public class MAction : BehaviorDesigner.Runtime.Tasks.Action
    {
        /// <summary>
        /// Resolves the AIBase stored as the behavior tree's Owner; an owner of another type gives
        /// null here and a NullReferenceException in AiCtrl.
        /// </summary>
        public AIBase ActionOwner => (Owner as BehaviorDesigner.Runtime.BehaviorTree).Owner as AIBase;

        public AIController AiCtrl => ActionOwner.AiCtrl;

        public float ActionStartTime { get; protected set; }

        public override void OnStart()
        {
            // Stores the start time so subclasses can compare elapsed time against Time.time.
            ActionStartTime = Time.time;
        }
    }
}
