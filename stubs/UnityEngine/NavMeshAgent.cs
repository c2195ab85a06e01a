// Stand-in for the Unity engine (UnityEngine.NavMeshAgent): plain headless version for running the game's scripts.
namespace UnityEngine
{
    // No navigation mesh: the agent walks straight to its destination at its speed; its facing is left to the game.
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
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        }
    }
}
