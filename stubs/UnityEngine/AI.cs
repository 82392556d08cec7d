// Stand-in for Unity's navigation (UnityEngine.AI): an agent that walks straight to its destination at its speed;
// the surface has nothing to bake here.
using UnityEngine;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        [SerializeField] private float m_Speed = 3.5f;
        [SerializeField] private float m_StoppingDistance;
        private Vector3 dest;

        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        public float stoppingDistance
        {
            get { return m_StoppingDistance; }
            set { m_StoppingDistance = value; }
        }

        public bool isStopped { get; set; }
        public bool hasPath { get; private set; }
        public bool pathPending { get { return false; } }
        public Vector3 velocity { get; private set; }

        public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, dest) : 0f; } }

        public Vector3 destination
        {
            get { return dest; }
            set { SetDestination(value); }
        }

        /// <summary>
        /// Takes the point as a straight-line goal with no path planning and always returns true;
        /// Unity's agent plans a route over the baked NavMesh and can return false.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            dest = target;
            hasPath = Vector3.Distance(transform.position, target) > 0f;
            return true;
        }

        internal void Step(float dt)
        {
            if (!hasPath || isStopped)
            {
                velocity = Vector3.zero;
                return;
            }
            Vector3 from = transform.position;
            transform.position = Vector3.MoveTowards(from, dest, m_Speed * dt);
            velocity = (transform.position - from) / dt;
            if (transform.position == dest)
            {
                velocity = Vector3.zero;
                hasPath = false;
            }
        }
    }

    public class NavMeshSurface : Behaviour
    {
        public void BuildNavMesh()
        {
        }
    }
}
