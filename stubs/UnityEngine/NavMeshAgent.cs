// Stand-in for the Unity engine (UnityEngine.NavMeshAgent): plain headless version for running the game's scripts.
namespace UnityEngine
{
    // No navigation mesh: the agent walks straight to its destination at its speed; its facing is left to the game.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        Vector3 target;
        bool hasTarget;

        public Vector3 destination
        {
            get { return hasTarget ? target : transform.position; }
            set
            {
                target = value;
                hasTarget = true;
            }
        }

        public float remainingDistance { get { return hasTarget ? Vector3.Distance(transform.position, target) : 0f; } }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        public void Stop() { isStopped = true; }
        public void Resume() { isStopped = false; }

        internal override void EngineUpdate()
        {
            if (!hasTarget || isStopped)
            {
                return;
            }
            Vector3 to = target - transform.position;
            float step = speed * Time.deltaTime;
            if (to.magnitude <= stoppingDistance)
            {
                return;
            }
            transform.position = Vector3.MoveTowards(transform.position, target, step);
        }
    }
}
