// Stand-in for the A* pathfinding library: plain headless replacement, not the library's code.
using UnityEngine;

namespace Pathfinding
{
    // Steers straight at the target on the ground plane; there is no graph search.
    public class AIPath : MonoBehaviour
    {
        public float speed = 3f;
        public Transform target;
        public bool canMove = true;
        public bool canSearch = true;

        protected Rigidbody rigid;
        protected Vector3 targetDirection;

        private float endReachedDistance = 0.2f;
        private float turningSpeed = 360f; // degrees per second

        protected virtual void Awake()
        {
            rigid = GetComponent<Rigidbody>();
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        // The game's enemies override it and move themselves with the methods below.
        public virtual void Update()
        {
        }

        // Unit direction toward the target on the ground plane; zero without a target or once it is reached.
        protected Vector3 CalculateVelocity(Vector3 currentPosition)
        {
            targetDirection = Vector3.zero;
            if (target == null)
                return Vector3.zero;

            Vector3 direction = target.position - currentPosition;
            direction.y = 0;
            if (direction.magnitude <= endReachedDistance)
                return Vector3.zero;

            targetDirection = direction.normalized;
            return targetDirection;
        }

        protected virtual Vector3 GetFeetPosition()
        {
            return transform.position;
        }

        // Turns the body about the y axis toward direction.
        protected virtual void RotateTowards(Vector3 direction)
        {
            if (direction == Vector3.zero)
                return;
            float yaw = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
            yaw = Mathf.MoveTowardsAngle(transform.eulerAngles.y, yaw, turningSpeed * Time.deltaTime);
            transform.eulerAngles = new Vector3(0, yaw, 0);
        }
    }
}
