// Stand-in for the Unity engine's physics: no simulation. A collider is the axis-aligned box of
// its object's position and scale; Raycast finds boxes, each frame overlapping pairs get the
// trigger and collision messages, and a Rigidbody only keeps its values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only two modes here; Unity's ForceMode also has Acceleration and VelocityChange.
    /// </summary>
    public enum ForceMode
    {
        Force,
        Impulse
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger;

        internal bool takesPart { get { return !destroyed && enabled && gameObject.inScene && gameObject.activeInHierarchy; } }

        internal Vector3 min { get { return transform.position - Half(); } }
        internal Vector3 max { get { return transform.position + Half(); } }

        Vector3 Half()
        {
            Vector3 s = transform.localScale;
            return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2;
        }

        // The Rigidbody on this object or the nearest parent.
        internal Rigidbody body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody found = t.GetComponent<Rigidbody>();
                    if (found)
                    {
                        return found;
                    }
                }
                return null;
            }
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // Unlike Unity, where a Force is applied at the next physics step over the fixed time
            // step, this changes velocity at once by force / mass times Time.deltaTime; Impulse
            // adds force / mass, as in Unity.
            velocity = velocity + (mode == ForceMode.Impulse ? force / mass : force / mass * Time.deltaTime);
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider.transform; } }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void IgnoreCollision(Collider collider1, Collider collider2)
        {
            // No third argument here, so a pair cannot be un-ignored as Unity's ignore parameter
            // allows.
            ignored.Add((collider1, collider2));
            ignored.Add((collider2, collider1));
        }

        // The nearest enabled solid box that the ray enters within maxDistance; a box holding the
        // origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float[] o = { origin.x, origin.y, origin.z };
            float[] dir = { d.x, d.y, d.z };
            foreach (Collider c in Colliders())
            {
                // Triggers are skipped here, while Unity's Raycast by default also hits trigger
                // colliders.
                if (c.isTrigger)
                {
                    continue;
                }
                Vector3 lo = c.min;
                Vector3 hi = c.max;
                float[] min = { lo.x, lo.y, lo.z };
                float[] max = { hi.x, hi.y, hi.z };
                bool inside = true;
                float enter = float.NegativeInfinity;
                float leave = float.PositiveInfinity;
                for (int axis = 0; axis < 3; axis++)
                {
                    inside &= o[axis] >= min[axis] && o[axis] <= max[axis];
                    if (Math.Abs(dir[axis]) < 1e-7f)
                    {
                        if (o[axis] < min[axis] || o[axis] > max[axis])
                        {
                            leave = float.NegativeInfinity;
                        }
                        continue;
                    }
                    float t1 = (min[axis] - o[axis]) / dir[axis];
                    float t2 = (max[axis] - o[axis]) / dir[axis];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    leave = Math.Min(leave, Math.Max(t1, t2));
                }
                if (!inside && enter <= leave && enter >= 0 && enter <= maxDistance && (hitInfo.collider == null || enter < hitInfo.distance))
                {
                    hitInfo.collider = c;
                    hitInfo.distance = enter;
                }
            }
            return hitInfo.collider != null;
        }

        static List<Collider> Colliders()
        {
            List<Collider> found = new List<Collider>();
            foreach (GameObject go in Host.objects)
            {
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    if (c.takesPart)
                    {
                        found.Add(c);
                    }
                }
            }
            return found;
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
        }

        // Sends the trigger and collision messages of this frame to both objects of each pair.
        internal static void Step()
        {
            List<Collider> all = Colliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> order = new List<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    // Colliders of one body never meet.
                    Collider a = all[i], b = all[j];
                    Rigidbody bodyA = a.body, bodyB = b.body;
                    if ((bodyA || bodyB) && bodyA != bodyB && !ignored.Contains((a, b)) && Overlap(a, b))
                    {
                        now.Add((a, b));
                        order.Add((a, b));
                    }
                }
            }
            // For solid pairs only OnCollisionEnter is sent; unlike Unity, OnCollisionStay and
            // OnCollisionExit never are.
            foreach ((Collider a, Collider b) in order)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                if (!touching.Contains((a, b)) && !touching.Contains((b, a)))
                {
                    if (trigger)
                    {
                        Pair(a, b, "OnTriggerEnter");
                    }
                    else
                    {
                        Host.Send(a.gameObject, "OnCollisionEnter", new Collision { collider = b }, true);
                        Host.Send(b.gameObject, "OnCollisionEnter", new Collision { collider = a }, true);
                    }
                }
                else if (trigger)
                {
                    Pair(a, b, "OnTriggerStay");
                }
            }
            foreach ((Collider a, Collider b) in touching)
            {
                if (!now.Contains((a, b)) && a.takesPart && b.takesPart && (a.isTrigger || b.isTrigger))
                {
                    Pair(a, b, "OnTriggerExit");
                }
            }
            touching = now;
        }

        static void Pair(Collider a, Collider b, string message)
        {
            Host.Send(a.gameObject, message, b, true);
            Host.Send(b.gameObject, message, a, true);
        }

        internal static void Reset()
        {
            ignored.Clear();
            touching.Clear();
            gravity = new Vector3(0, -9.81f, 0);
        }
    }
}
