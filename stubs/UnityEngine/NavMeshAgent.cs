// Stand-in for the Unity engine (UnityEngine.NavMeshAgent): plain headless version for running the game's scripts.
namespace UnityEngine
{
    // No navigation mesh: the agent walks straight to its destination at its speed, facing its way.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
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

        internal override void EngineUpdate()
        {
            if (!hasTarget)
            {
                return;
            }
            Vector3 to = target - transform.position;
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            Vector3 flat = new Vector3(to.x, 0f, to.z);
            if (flat.sqrMagnitude > 1e-6f)
            {
                transform.rotation = Quaternion.LookRotation(flat);
            }
        }
    }
}
