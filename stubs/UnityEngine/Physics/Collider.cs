// Stand-in for the Unity engine: plain headless replacement, not Unity's code.
using System;

namespace UnityEngine
{
    public class PhysicMaterial
    {
        public float dynamicFriction = 0.6f, staticFriction = 0.6f;
    }

    // Shapes live in world space: boxes and capsules are tested as their world AABB, spheres as spheres.
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        private PhysicMaterial ownMaterial;

        // This collider's own material, made on first use (as Unity).
        public PhysicMaterial material
        {
            get { return ownMaterial ?? (ownMaterial = new PhysicMaterial()); }
            set { ownMaterial = value; }
        }

        // The Rigidbody on this object or its nearest parent.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        // World AABB; empty for a disabled or inactive collider.
        public Bounds bounds => IsLive ? WorldBounds() : new Bounds(Vector3.zero, Vector3.zero);

        internal bool IsLive => enabled && gameObject.activeInHierarchy;
        internal abstract Bounds WorldBounds();
        internal virtual bool IsSphere(out Vector3 c, out float r) { c = Vector3.zero; r = 0f; return false; }

        internal Vector3 WorldPoint(Vector3 local) => transform.position + transform.rotation * Vector3.Scale(local, transform.lossyScale);

        // World AABB of a local box (center, half size).
        internal Bounds BoxBounds(Vector3 center, Vector3 half)
        {
            Vector3 s = transform.lossyScale;
            half = new Vector3(Math.Abs(half.x * s.x), Math.Abs(half.y * s.y), Math.Abs(half.z * s.z));
            return new Bounds(WorldPoint(center), 2f * RotatedExtents(transform.rotation, half));
        }

        internal static Vector3 RotatedExtents(Quaternion q, Vector3 half)
        {
            Vector3 a = q * new Vector3(half.x, 0, 0), b = q * new Vector3(0, half.y, 0), c = q * new Vector3(0, 0, half.z);
            return new Vector3(Math.Abs(a.x) + Math.Abs(b.x) + Math.Abs(c.x), Math.Abs(a.y) + Math.Abs(b.y) + Math.Abs(c.y),
                               Math.Abs(a.z) + Math.Abs(b.z) + Math.Abs(c.z));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Bounds WorldBounds() => BoxBounds(center, size * 0.5f);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        // Centred on the object.
        internal override bool IsSphere(out Vector3 c, out float r)
        {
            Vector3 s = transform.lossyScale;
            c = transform.position;
            r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            return true;
        }

        internal override Bounds WorldBounds()
        {
            IsSphere(out Vector3 c, out float r);
            return new Bounds(c, Vector3.one * (2f * r));
        }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;

        // Upright, 2 high and centred on the object (Unity's defaults).
        internal override Bounds WorldBounds() => BoxBounds(Vector3.zero, new Vector3(radius, Math.Max(1f, radius), radius));
    }
}
