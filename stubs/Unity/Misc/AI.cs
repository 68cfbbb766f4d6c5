// Stand-in for the Unity engine (UnityEngine.AI): NavMeshAgent walking straight to its destination (no navmesh, no obstacles).
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float acceleration = 8f;
        public float stoppingDistance;
        public Vector3 velocity;
        bool stopped;
        Vector3 dest;

        public bool isOnNavMesh => isActiveAndEnabled && this != null;
        public bool pathPending => false;
        public bool hasPath { get; private set; }

        public bool isStopped
        {
            get => stopped;
            set
            {
                if (!isOnNavMesh) { Debug.LogError("\"isStopped\" can only be called on an active agent that has been placed on a NavMesh."); return; }
                stopped = value;
            }
        }

        public Vector3 destination { get => dest; set => SetDestination(value); }
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, dest) : 0f;

        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh) { Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh."); return false; }
            dest = target;
            hasPath = true;
            return true;
        }

        public void ResetPath()
        {
            if (!isOnNavMesh) { Debug.LogError("\"ResetPath\" can only be called on an active agent that has been placed on a NavMesh."); return; }
            hasPath = false;
            velocity = Vector3.zero;
        }

        // Leaving the navmesh (disabled or deactivated) drops the path and the stop, as Unity's agent does.
        private void OnDisable()
        {
            stopped = false;
            hasPath = false;
            velocity = Vector3.zero;
        }

        private void Update()
        {
            if (stopped || !hasPath) { velocity = Vector3.zero; return; }
            Vector3 pos = transform.position;
            Vector3 dir = dest - pos;
            if (dir.sqrMagnitude == 0f) { velocity = Vector3.zero; return; }
            Vector3 flat = new Vector3(dir.x, 0f, dir.z);
            transform.rotation = Quaternion.LookRotation(flat.sqrMagnitude > 0f ? flat : dir);
            float dt = Time.deltaTime;
            // Full speed from the first frame and arrival exactly at dest: acceleration,
            // angularSpeed and stoppingDistance are never read, unlike in Unity's agent.
            Vector3 next = Vector3.MoveTowards(pos, dest, speed * dt);
            transform.position = next;
            velocity = dt > 0f ? (next - pos) / dt : Vector3.zero;
        }
    }
}
