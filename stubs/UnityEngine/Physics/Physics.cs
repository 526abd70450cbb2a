// Stand-in for the Unity engine: plain headless replacement, not Unity's code.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Only collider, point and distance are filled in this stub, while Unity's RaycastHit also
    /// carries a normal and other fields.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;

        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
    }

    // What OnCollisionEnter/Stay/Exit receive; describes the other collider.
    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2); // all but Ignore Raycast
        public const int AllLayers = ~0;

        // Unordered pair of colliders, compared by reference.
        private sealed class Pairs : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) p, (Collider, Collider) q) =>
                ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2) || ReferenceEquals(p.Item1, q.Item2) && ReferenceEquals(p.Item2, q.Item1);
            public int GetHashCode((Collider, Collider) p) => RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
        }

        private static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>(new Pairs());
        private static Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>(new Pairs()); // value: trigger

        internal static void ResetState() { ignored.Clear(); contacts.Clear(); }

        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            if (ignore) ignored.Add((a, b)); else ignored.Remove((a, b));
        }

        // Enabled colliders of active objects on the mask's layers.
        private static List<Collider> Live(int layerMask)
        {
            var list = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.IsLive && (layerMask & (1 << c.gameObject.layer)) != 0) list.Add(c);
            return list;
        }

        // Nearest hit, triggers included; a collider the ray starts inside is ignored.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            if (d == Vector3.zero) return false;
            foreach (Collider c in Live(layerMask))
                if (RayTest(c, origin, d, out float t) && t <= maxDistance && (hitInfo.collider == null || t < hitInfo.distance))
                    hitInfo = new RaycastHit { collider = c, distance = t, point = origin + d * t };
            return hitInfo.collider != null;
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers) =>
            Raycast(start, end - start, out RaycastHit _, Vector3.Distance(start, end), layerMask);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) =>
            Live(layerMask).FindAll(c => SphereOverlaps(position, radius, c)).ToArray();

        // The box is tested as its world AABB.
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = AllLayers)
        {
            var box = new Bounds(center, 2f * Collider.RotatedExtents(orientation, halfExtents));
            return Live(layerMask).FindAll(c => BoxOverlaps(box, c)).ToArray();
        }

        private static bool RayTest(Collider c, Vector3 o, Vector3 d, out float t)
        {
            t = 0f;
            if (c.IsSphere(out Vector3 sc, out float r))
            {
                Vector3 m = o - sc;
                float b = Vector3.Dot(m, d), cc = m.sqrMagnitude - r * r, disc = b * b - cc;
                if (cc <= 0f || b > 0f || disc < 0f) return false; // starts inside, points away or misses
                t = Math.Max(0f, -b - (float)Math.Sqrt(disc));
                return true;
            }
            Bounds bb = c.WorldBounds();
            if (bb.Contains(o)) return false;
            Vector3 lo = bb.min, hi = bb.max;
            float tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-12f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                t = Math.Max(t, t1);
                tmax = Math.Min(tmax, t2);
                if (t > tmax) return false;
            }
            return true;
        }

        private static bool SphereOverlaps(Vector3 p, float r, Collider c) =>
            c.IsSphere(out Vector3 sc, out float sr) ? (p - sc).sqrMagnitude <= (r + sr) * (r + sr) : SphereBox(p, r, c.WorldBounds());

        private static bool BoxOverlaps(Bounds box, Collider c) =>
            c.IsSphere(out Vector3 sc, out float sr) ? SphereBox(sc, sr, box) : box.Intersects(c.WorldBounds());

        private static bool SphereBox(Vector3 p, float r, Bounds b)
        {
            Vector3 lo = b.min, hi = b.max;
            Vector3 q = new Vector3(Mathf.Clamp(p.x, lo.x, hi.x), Mathf.Clamp(p.y, lo.y, hi.y), Mathf.Clamp(p.z, lo.z, hi.z));
            return (q - p).sqrMagnitude <= r * r;
        }

        private static bool Overlaps(Collider a, Collider b) =>
            a.IsSphere(out Vector3 c, out float r) ? SphereOverlaps(c, r, b) : BoxOverlaps(a.WorldBounds(), b);

        // One fixed step (the engine calls it after FixedUpdate): moves the bodies, then raises
        // OnTrigger*/OnCollision* on both objects of each pair with a rigidbody that touches.
        public static void Simulate(float step)
        {
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>()) rb.Integrate(step);

            List<Collider> live = Live(AllLayers);
            var now = new Dictionary<(Collider, Collider), bool>(new Pairs());
            for (int i = 0; i < live.Count; i++)
            {
                Rigidbody ra = live[i].attachedRigidbody;
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    Rigidbody rb = b.attachedRigidbody;
                    // Any pair with at least one rigidbody counts, kinematic or not. Unity sends
                    // OnCollision messages only when one of the two has a non-kinematic Rigidbody,
                    // so this stub also reports contacts between kinematic bodies and between a
                    // kinematic body and a static collider.
                    if (ReferenceEquals(ra, rb) || ignored.Contains((a, b)) || !Overlaps(a, b)) continue;
                    now[(a, b)] = a.isTrigger || b.isTrigger;
                }
            }
            var old = contacts;
            contacts = now;
            foreach (var (pair, trigger) in old)
                // As Unity, no exit for a destroyed collider, nor for a deactivated or disabled one leaving a trigger.
                if (!now.ContainsKey(pair) && pair.Item1 != null && pair.Item2 != null && (!trigger || pair.Item1.IsLive && pair.Item2.IsLive))
                    Raise(pair.Item1, pair.Item2, trigger, "Exit");
            foreach (var (pair, trigger) in now)
                Raise(pair.Item1, pair.Item2, trigger, old.ContainsKey(pair) ? "Stay" : "Enter");
        }

        private static void Raise(Collider a, Collider b, bool trigger, string phase)
        {
            Send(a, b, trigger, phase);
            Send(b, a, trigger, phase);
        }

        // To the collider's object and, when the collider is on a child, to its Rigidbody's object.
        private static void Send(Collider self, Collider other, bool trigger, string phase)
        {
            if (self == null) return; // destroyed
            object arg = trigger ? (object)other : new Collision { collider = other, rigidbody = other == null ? null : other.attachedRigidbody };
            string name = (trigger ? "OnTrigger" : "OnCollision") + phase;
            self.gameObject.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
                body.gameObject.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
