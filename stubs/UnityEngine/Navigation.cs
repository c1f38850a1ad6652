// Stand-in for UnityEngine's navigation (NavMeshAgent, NavMeshPath, NavMesh) as in Unity 5: there is no
// navmesh, so every path is the straight line from source to target and the agent walks it directly.
namespace UnityEngine
{
    public class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new[] { sourcePosition, targetPosition };
            return true;
        }
    }

    // Moves in a straight line in 3D, y included (there is no ground surface to stay on), and turns
    // to face its horizontal direction of travel. Arriving (within stoppingDistance) ends the path.
    public class NavMeshAgent : MonoBehaviour
    {
        private Vector3 target;

        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public bool hasPath { get; private set; }
        public Vector3 velocity { get; set; }

        // 0 when there is no path or the agent has arrived.
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, target) : 0f;

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasPath = true;
            return true;
        }

        private void Update()
        {
            velocity = Vector3.zero;
            if (!hasPath || isStopped)
                return;
            Vector3 pos = transform.position;
            Vector3 toTarget = target - pos;
            float left = toTarget.magnitude - stoppingDistance;
            if (left <= 0f || toTarget.magnitude < 1e-5f)
            {
                hasPath = false;
                return;
            }
            float dt = Time.deltaTime;
            float step = Mathf.Min(speed * dt, left);
            Vector3 move = toTarget / toTarget.magnitude * step;
            transform.position = pos + move;
            if (dt > 0f)
                velocity = move / dt;
            var flat = new Vector3(move.x, 0f, move.z);
            if (flat.sqrMagnitude > 1e-10f)
                transform.rotation = Quaternion.LookRotation(flat);
            if (step >= left)
                hasPath = false;
        }
    }
}
