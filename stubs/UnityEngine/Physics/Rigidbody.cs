// Stand-in for the Unity engine: plain headless replacement, not Unity's code.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionY = 4, FreezePosition = 14,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
    }

    // Moved by Physics.Simulate; no gravity and no contact response.
    public class Rigidbody : Component
    {
        public float mass = 1f, drag, angularDrag = 0.05f;
        public Vector3 velocity;
        public Vector3 angularVelocity; // radians per second, world space
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        private Vector3 pendingAcceleration, pendingVelocityChange;

        public Vector3 position { get => transform.position; set => transform.position = value; }

        // Accumulates; takes effect in the next physics step.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Force) pendingAcceleration += force / mass;
            else pendingVelocityChange += force / mass;
        }

        public void AddRelativeForce(Vector3 force) => AddForce(transform.rotation * force);

        // Only the linear part is simulated.
        public void AddForceAtPosition(Vector3 force, Vector3 position) => AddForce(force);

        // Pushes away from position (pulls for a negative force), fading linearly to 0 at radius;
        // radius 0 gives the full force at any distance. The direction is taken from a point
        // upwardsModifier below position.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius,
            float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 body = transform.position;
            float distance = Vector3.Distance(body, explosionPosition);
            if (explosionRadius > 0f && distance > explosionRadius) return;
            float scale = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            Vector3 dir = (body - explosionPosition + new Vector3(0, upwardsModifier, 0)).normalized;
            AddForce(dir * (explosionForce * scale), mode);
        }

        internal void Integrate(float step)
        {
            if (!isKinematic)
            {
                velocity = (velocity + pendingAcceleration * step + pendingVelocityChange) / (1f + drag * step);
                angularVelocity /= 1f + angularDrag * step;
                for (int i = 0; i < 3; i++)
                {
                    if (((int)constraints & (2 << i)) != 0) velocity[i] = 0f;
                    if (((int)constraints & (16 << i)) != 0) angularVelocity[i] = 0f;
                }
                if (velocity.sqrMagnitude > 0f) transform.position += velocity * step;
                float w = angularVelocity.magnitude;
                if (w > 0f) transform.rotation = Quaternion.AngleAxis(w * step * Mathf.Rad2Deg, angularVelocity / w) * transform.rotation;
            }
            pendingAcceleration = pendingVelocityChange = Vector3.zero;
        }
    }
}
