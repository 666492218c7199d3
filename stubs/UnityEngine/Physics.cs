// Stand-in for Unity's physics, events only: colliders, rigidbodies, joints and constant forces keep
// their state; each frame, pairs of enabled colliders on active objects (one side with a Rigidbody
// on itself or a parent) whose world boxes begin or stop overlapping get OnTriggerEnter/Exit or
// OnCollisionEnter/Exit on both objects. There is no gravity, joint solving or motion.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5,
    }

    public enum RigidbodyInterpolation
    {
        None = 0,
        Interpolate = 1,
        Extrapolate = 2,
    }

    public enum CollisionDetectionMode
    {
        Discrete = 0,
        Continuous = 1,
        ContinuousDynamic = 2,
        ContinuousSpeculative = 3,
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeAll = 126,
    }

    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        public bool isTrigger;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; !(t is null); t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal virtual void WorldBox(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void WorldBox(out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            Vector3 origin = transform.position;
            Quaternion rotation = transform.rotation;
            Vector3 scale = transform.lossyScale;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                Vector3 p = origin + rotation * Vector3.Scale(scale, corner);
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public float mass = 1f;

        public void AddRelativeForce(Vector3 force, ForceMode mode)
        {
            Vector3 change = transform.rotation * force;
            // Unity scales Force and Acceleration by the fixed time step and applies no force to a
            // kinematic body; here Force acts like Impulse, Acceleration like VelocityChange, and
            // isKinematic is not checked, so with identity rotation a Force of (0,0,10) on mass 2
            // adds (0,0,5) to velocity at once.
            velocity += mode == ForceMode.Impulse || mode == ForceMode.Force ? change / mass : change;
        }
    }

    public class FixedJoint : Component
    {
        public Rigidbody connectedBody;
    }

    public class ConstantForce : Behaviour
    {
    }

    public class Collision
    {
        private readonly Collider other;

        internal Collision(Collider other)
        {
            this.other = other;
        }

        /// <summary>
        /// The body's transform when the other collider has one, else the collider's.
        /// </summary>
        public Transform transform
        {
            get
            {
                Rigidbody body = other.attachedRigidbody;
                return body != null ? body.transform : other.transform;
            }
        }
    }

    public static class Physics
    {
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        private static readonly HashSet<(Collider, Collider)> held = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            touching = new HashSet<(Collider, Collider)>();
            held.Clear();
        }

        private static bool Live(Collider c)
        {
            return c != null && c.enabled && c.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// The host's contact: the pair counts as overlapping until EndContact, through the same
        /// enter and exit path as overlapping boxes.
        /// </summary>
        public static void BeginContact(Collider a, Collider b)
        {
            (Collider, Collider) pair = Key(a, b);
            held.Add(pair);
            if (touching.Add(pair))
            {
                Send(a, b, true);
            }
        }

        public static void EndContact(Collider a, Collider b)
        {
            (Collider, Collider) pair = Key(a, b);
            held.Remove(pair);
            if (touching.Remove(pair) && Live(a) && Live(b))
            {
                Send(a, b, false);
            }
        }

        private static (Collider, Collider) Key(Collider a, Collider b)
        {
            return a.instanceId < b.instanceId ? (a, b) : (b, a);
        }

        internal static void Step()
        {
            List<Collider> all = Engine.colliders.Where(Live).ToList();
            Dictionary<Collider, (Vector3, Vector3)> boxes = new Dictionary<Collider, (Vector3, Vector3)>();
            Dictionary<Collider, Rigidbody> bodyOf = new Dictionary<Collider, Rigidbody>();
            foreach (Collider c in all)
            {
                c.WorldBox(out Vector3 min, out Vector3 max);
                boxes[c] = (min, max);
                bodyOf[c] = c.attachedRigidbody;
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (Collider a in all.Where(c => bodyOf[c] != null))
            {
                Rigidbody body = bodyOf[a];
                foreach (Collider b in all)
                {
                    if (a != b && bodyOf[b] != body && Overlap(boxes[a], boxes[b]))
                    {
                        now.Add(Key(a, b));
                    }
                }
            }
            foreach ((Collider, Collider) pair in held)
            {
                if (Live(pair.Item1) && Live(pair.Item2))
                {
                    now.Add(pair);
                }
            }
            HashSet<(Collider, Collider)> before = touching;
            touching = now;
            foreach ((Collider, Collider) pair in now)
            {
                if (!before.Contains(pair))
                {
                    Send(pair.Item1, pair.Item2, true);
                }
            }
            foreach ((Collider, Collider) pair in before)
            {
                if (!now.Contains(pair) && Live(pair.Item1) && Live(pair.Item2))
                {
                    Send(pair.Item1, pair.Item2, false);
                }
            }
        }

        private static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b)
        {
            return a.min.x <= b.max.x && b.min.x <= a.max.x
                && a.min.y <= b.max.y && b.min.y <= a.max.y
                && a.min.z <= b.max.z && b.min.z <= a.max.z;
        }

        private static void Send(Collider a, Collider b, bool enter)
        {
            // isKinematic plays no part here, so two kinematic bodies, or a kinematic body and a
            // collider without a body, still get OnCollisionEnter/Exit, while Unity sends only
            // trigger messages for such pairs.
            bool trigger = a.isTrigger || b.isTrigger;
            Deliver(a, b, trigger, enter);
            Deliver(b, a, trigger, enter);
        }

        /// <summary>
        /// The message goes to the collider's object and, when that differs, to its body's object.
        /// </summary>
        private static void Deliver(Collider self, Collider other, bool trigger, bool enter)
        {
            string message = (trigger ? "OnTrigger" : "OnCollision") + (enter ? "Enter" : "Exit");
            object argument = trigger ? (object)other : new Collision(other);
            List<GameObject> targets = new List<GameObject> { self.gameObject };
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
            {
                targets.Add(body.gameObject);
            }
            foreach (GameObject target in targets)
            {
                if (!target.destroyed && target.activeInHierarchy)
                {
                    foreach (MonoBehaviour mb in target.components.OfType<MonoBehaviour>().ToArray())
                    {
                        Engine.Invoke(mb, message, argument);
                    }
                }
            }
        }
    }
}
