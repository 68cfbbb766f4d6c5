/*
 * Wraps the NavMeshAgent on one AI's view for speed settings, moving to a point, pausing, stopping
 * and arrival checks. PauseMove keeps the agent enabled with isStopped set, so ResumeMove
 * continues the same path. StopMove also disables the agent, and MoveTo enables it again before
 * setting a destination.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace FrameWork
{
    public class MoveController
    {
        private NavMeshAgent navMeshAgent;

        private AIBase _owner;
        private Vector3 targetPosition;

        public MoveController(AIBase owner)
        {
            _owner = owner;
            Init();
        }

        /// <summary>
        /// The agent is turned off now and turned on again at the end of the frame by a coroutine
        /// run on the GamePlay singleton, so it stays off for the rest of the frame in which the
        /// controller is built.
        /// </summary>
        private void Init()
        {
            AITransform aiTransform = _owner.view;
            navMeshAgent = aiTransform.GetComponent<NavMeshAgent>();
            DisableNavMesh();
            MonoSingleton<GamePlay>.Instance.StartCoroutine(UpdatePosition());
        }

        IEnumerator UpdatePosition()
        {
            yield return new WaitForEndOfFrame();
            EnableNavMesh();
        }

        public void OnDie()
        {
            StopMove();
            DisableNavMesh();
            UnityEngine.Object.Destroy(navMeshAgent);
        }

        public void OnHurt(IHitObject obj)
        {
            PauseMove();
        }

        public float SetSpeed(float speed)
        {
            return navMeshAgent.speed = speed;
        }

        public float GetCurrentSpeed()
        {
            return navMeshAgent.speed;
        }


        public float SetAngularSpeed(float speed)
        {
            return navMeshAgent.angularSpeed = speed;
        }

        /// <summary>
        /// Reports only the isStopped flag, so an agent that has reached its goal without being
        /// stopped still counts as moving; off the navmesh, the result is false.
        /// </summary>
        public bool IsMoving()
        {
            if (!navMeshAgent.isOnNavMesh)
            {
                return false;
            }

            return !navMeshAgent.isStopped;
        }

        public bool IsOnNavMesh()
        {
            return navMeshAgent.isOnNavMesh;
        }

        public float GetAngularSpeed()
        {
            return navMeshAgent.angularSpeed;
        }

        public float SetAccelerationSpeed(float speed)
        {
            return navMeshAgent.acceleration = speed;
        }

        public float SetStopDistance(float distance)
        {
            return navMeshAgent.stoppingDistance = distance;
        }

        public void SetTargetPosition(Vector3 pos)
        {
            targetPosition = pos;
        }

        /// <summary>
        /// Enables the agent first, because isOnNavMesh and SetDestination need an enabled agent;
        /// off the navmesh the request is dropped silently, and a paused agent walks again.
        /// </summary>
        public void MoveTo(Vector3 position)
        {
            navMeshAgent.enabled = true;
            if (navMeshAgent.isOnNavMesh)
            {
                navMeshAgent.isStopped = false;
                navMeshAgent.ResetPath();
                navMeshAgent.SetDestination(position);
            }
        }

        /// <summary>
        /// stopDis defaults to 0, so unless a value is passed, this overload overwrites any
        /// stopping distance set earlier.
        /// </summary>
        public void MoveTo(Vector3 position, float newSpeed, float stopDis = 0)
        {
            navMeshAgent.enabled = true;
            if (navMeshAgent.isOnNavMesh)
            {
                navMeshAgent.speed = newSpeed;
                navMeshAgent.stoppingDistance = stopDis;
                navMeshAgent.isStopped = false;
                navMeshAgent.ResetPath();
                navMeshAgent.SetDestination(position);
            }
        }

        public void StopMove()
        {
            // isStopped may only be set on an active agent placed on a navmesh; these checks
            // ensure that before the agent is stopped and disabled.
            if (navMeshAgent != null && navMeshAgent.isActiveAndEnabled && navMeshAgent.enabled &&
                navMeshAgent.isOnNavMesh)
            {
                navMeshAgent.isStopped = true;
                navMeshAgent.enabled = false;
            }
        }

        public void PauseMove()
        {
            if ((navMeshAgent != null && navMeshAgent.isOnNavMesh) && navMeshAgent.enabled && navMeshAgent.isOnNavMesh)
            {
                navMeshAgent.isStopped = true;
            }
        }

        /// <summary>
        /// Enables the agent first, because isStopped can only be read on an active agent on a
        /// navmesh, then clears the flag if it is set.
        /// </summary>
        public void ResumeMove()
        {
            navMeshAgent.enabled = true;
            if (navMeshAgent != null && navMeshAgent.isActiveAndEnabled && navMeshAgent.isStopped &&
                navMeshAgent.isOnNavMesh)
            {
                navMeshAgent.isStopped = false;
                GameDebug.Log("continue move");
            }
        }

        /// <summary>
        /// Arrival means the agent is enabled, no path is still being computed, and the remaining
        /// distance is within stoppingDistance. For example, 0.3 left with a stopping distance of
        /// 0.5 counts as arrived. A disabled agent is never reported as arrived.
        /// </summary>
        public bool IsMoveEnd()
        {
            return navMeshAgent.isActiveAndEnabled && !navMeshAgent.pathPending &&
                   Mathf.Abs(navMeshAgent.remainingDistance) <= navMeshAgent.stoppingDistance;
        }

        public void EnableNavMesh()
        {
            navMeshAgent.enabled = true;
        }

        public void DisableNavMesh()
        {
            navMeshAgent.enabled = false;
        }
    }
}
