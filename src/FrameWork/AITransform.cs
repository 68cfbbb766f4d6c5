/*
 * Scene component for one AI's model. It holds the attachment points, ragdoll controller, renderer
 * and audio clips assigned in the inspector, and it moves, shows and hides the object using the
 * spawn data in the owner's AIInfo. Init must run first, because every placement method reads the
 * owner that Init sets.
 */
using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// ai变换信息
    /// </summary>
    public class AITransform : ObjectView
    {
        public AIBase parent;



        [Header("头节点")] public Transform HeadPoint;

        [Header("右手节点")] public Transform RightHandPoint;

        [Header("左手节点")] public Transform LeftHandPoint;

        [Header("背部节点")] public Transform BackPoint;

        [Header("身体节点")] public Transform BodyPoint;

        [Header("胸部节点")] public Transform ChestPoint;

        [Header("眼睛节点")] public Transform EyePoint;

        [Header("死亡布偶控制器")] public RootMotion.Dynamics.PuppetMaster Puppet;

        [Header("渲染器")] public SkinnedMeshRenderer Render;

        [Header("走路音效")] public AudioClip WalkAC;

        [Header("威胁音效")] public AudioClip ThreatenAC;

        [Header("警戒音效")] public AudioClip JingXiaAC;

        [Header("待机音效")] public AudioClip Idle;



        public float SoundRadius = 5.0f;

        public void Init(AIBase parent)
        {
            this.parent = parent;
            transform.position = parent.AiInfo.createPoint;
            transform.eulerAngles = parent.AiInfo.createRotation;
        }

        /// <summary>
        /// The search starts from float.MinValue, so the first point is always taken at first.
        /// Later points replace it only when strictly farther, so ties keep the earlier point.
        /// Example: distances 3, 8, 8 pick the second point. An empty list returns Vector3.zero.
        /// </summary>
        private Vector3 GetFarthestPointFromPlayer()
        {
            float maxDis = float.MinValue;
            Vector3 pos = Vector3.zero;
            for (int i = 0; i < parent.AiInfo.allCreatePoint.Length; i++)
            {
                float dis = Vector3.Distance(Player.player.role.transform.position, parent.AiInfo.allCreatePoint[i]);
                if (dis > maxDis)
                {
                    maxDis = dis;
                    pos = parent.AiInfo.allCreatePoint[i];
                }
            }

            Debug.Log("距离玩家最远的出生点是：" + pos);
            return pos;
        }

        public void ChangeTransform(AIInfo info)
        {
        }

        /// <summary>
        /// 可视化
        /// </summary>
        private void OnDrawGizmos()
        {
            DrawHearRadius();
        }

        public void Dispose()
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// Resets to the spawn pose before deactivating, so a later Show starts from there.
        /// </summary>
        public void Hide()
        {
            transform.position = parent.AiInfo.createPoint;
            transform.eulerAngles = parent.AiInfo.createRotation;
            gameObject.SetActive(false);
        }

        public void Show()
        {
            // Reading Render.material gives this renderer its own material copy, so the alpha
            // change stays on this AI only.
            if (parent is LadyGhost)
            {
                Render.material.SetFloat("_Alpha", 0f);
            }

            gameObject.SetActive(true);
        }

        public bool IsActive()
        {
            // Unity's overloaded null check makes a destroyed object count as inactive here.
            return gameObject != null && gameObject.activeSelf;
        }

        private void OnBecameVisible()
        {
            parent.OnBecameVisible();
        }

        /// <summary>
        /// Turns the agent off before teleporting to the spawn point farthest from the player,
        /// because moving the transform of an enabled NavMeshAgent can be overridden by the agent.
        /// </summary>
        public void BlinkFaraway()
        {
            if (transform == null)
            {
                Debug.LogError("ai 无法重置到出生点 transform is null!");
                return;
            }

            parent.AiCtrl.MoveCtrl.DisableNavMesh();
            transform.position = GetFarthestPointFromPlayer();
            transform.eulerAngles = parent.AiInfo.createRotation;
            parent.AiCtrl.Reset();
        }

        public void ResetPosition()
        {
            transform.position = parent.AiInfo.createPoint;
            transform.eulerAngles = parent.AiInfo.createRotation;
        }

        /// <summary>
        /// Moves the position only; unlike BlinkFaraway, it leaves the rotation and the
        /// NavMeshAgent state as they are.
        /// </summary>
        public void Blink(Vector3 point)
        {
            transform.position = point;
        }

        public void DrawHearRadius()
        {
        }
    }
}
