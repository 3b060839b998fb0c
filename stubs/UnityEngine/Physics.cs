// Stand-in for the Unity engine's 3-D physics, simple and real: colliders with world bounds
// (boxes, capsules and meshes as boxes, spheres as spheres), Rigidbody and CharacterController
// moves, trigger and collision messages (Enter, Stay, Exit) from overlaps, and raycasts with
// layer masks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
    }

    public struct LayerMask
    {
        int mask;
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int m) => new LayerMask { mask = m };
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;

        public Collider() { Physics.colliders.Add(this); }
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public Bounds bounds => WorldBounds();
        internal bool Live => m_Enabled && !destroyed && go.activeInHierarchy;

        /// <summary>The local box that this collider covers (centre, size); spheres override the tests.</summary>
        internal virtual Bounds LocalBox => new Bounds(Vector3.zero, Vector3.one);

        internal Bounds WorldBounds()
        {
            Bounds b = LocalBox;
            Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = b.center + Vector3.Scale(b.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                Vector3 w = transform.TransformPoint(corner);
                min = Vector3.Min(min, w);
                max = Vector3.Max(max, w);
            }
            return Bounds.FromMinMax(min, max);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Bounds LocalBox => new Bounds(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Bounds LocalBox => new Bounds(center, Vector3.one * radius * 2);
        internal Vector3 WorldCenter => transform.TransformPoint(center);
        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1, drag, angularDrag = 0.05f;
        public bool useGravity = true, isKinematic;
        public RigidbodyConstraints constraints;

        public Rigidbody() { Physics.bodies.Add(this); }

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddForce(Vector3 force, ForceMode mode) =>
            velocity += force / mass * (mode == ForceMode.Force ? Time.fixedDeltaTime : 1);
        public void AddRelativeForce(Vector3 force, ForceMode mode) => AddForce(transform.rotation * force, mode);
        /// <summary>
        /// Torque is divided by mass in this stub, whereas Unity divides it by the body's inertia
        /// tensor, so spin rates differ from Unity's for the same torque.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode) =>
            angularVelocity += torque / mass * (mode == ForceMode.Force ? Time.fixedDeltaTime : 1);
        public void AddRelativeTorque(float x, float y, float z) => AddTorque(transform.rotation * new Vector3(x, y, z), ForceMode.Force);

        internal void Integrate(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            velocity *= 1 / (1 + drag * dt);
            angularVelocity *= 1 / (1 + angularDrag * dt);
            var c = constraints;
            if ((c & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
            if ((c & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
            if ((c & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
            if ((c & RigidbodyConstraints.FreezeRotationX) != 0) angularVelocity.x = 0;
            if ((c & RigidbodyConstraints.FreezeRotationY) != 0) angularVelocity.y = 0;
            if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) angularVelocity.z = 0;
            transform.position += velocity * dt;
            if (angularVelocity.sqrMagnitude > 1e-12f)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2;
        float fallSpeed;

        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }
        internal override Bounds LocalBox => new Bounds(center, new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2));

        public bool SimpleMove(Vector3 speed)
        {
            fallSpeed = isGrounded ? 0 : fallSpeed + Physics.gravity.y * Time.deltaTime;
            Move(new Vector3(speed.x, fallSpeed, speed.z) * Time.deltaTime);
            return isGrounded;
        }

        public void Move(Vector3 motion)
        {
            Vector3 before = transform.position;
            transform.position += motion;
            isGrounded = false;
            foreach (Collider other in Physics.Live().Where(o => !o.isTrigger && o != this && !o.transform.IsUnder(transform)).ToList())
            {
                Vector3 push = Physics.Penetration(this, other);
                if (push == Vector3.zero) continue;
                transform.position += push;
                if (push.y > 0) isGrounded = true;
                // The hit point is the centre of the other collider's bounds, not the point on its
                // surface that Unity reports, and the hit carries no normal or move direction.
                var hit = new ControllerColliderHit { gameObject = other.gameObject, collider = other, point = other.bounds.center };
                foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>()) Lifecycle.Call(mb, "OnControllerColliderHit", hit);
            }
            velocity = Time.deltaTime > 0 ? (transform.position - before) / Time.deltaTime : Vector3.zero;
        }
    }

    public class ControllerColliderHit
    {
        public GameObject gameObject;
        public Collider collider;
        public Vector3 point;
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Collider collider;
        public Transform transform;
        public ContactPoint[] contacts;
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        static HashSet<(Collider, Collider)> triggerPairs = new HashSet<(Collider, Collider)>(), contactPairs = new HashSet<(Collider, Collider)>();
        /// <summary>Each contact's normal for its first collider, taken before the bodies are pushed apart.</summary>
        static readonly Dictionary<(Collider, Collider), Vector3> normals = new Dictionary<(Collider, Collider), Vector3>();
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        const int DefaultRaycastLayers = ~(1 << 2);

        internal static bool IsUnder(this Transform t, Transform root)
        {
            for (; t != null; t = t.parent) if (t == root) return true;
            return false;
        }

        internal static void Clear()
        {
            colliders.RemoveAll(c => c.destroyed);
            bodies.RemoveAll(b => b.destroyed);
            triggerPairs.Clear();
            contactPairs.Clear();
        }

        internal static IEnumerable<Collider> Live() => colliders.Where(c => c.Live);

        static bool Overlaps(Collider a, Collider b)
        {
            if (a is SphereCollider sa && b is SphereCollider sb)
                return (sa.WorldCenter - sb.WorldCenter).sqrMagnitude <= Sq(sa.WorldRadius + sb.WorldRadius);
            if (a is SphereCollider s1) return SphereBox(s1, b.WorldBounds());
            if (b is SphereCollider s2) return SphereBox(s2, a.WorldBounds());
            return a.WorldBounds().Overlaps(b.WorldBounds());
        }

        static float Sq(float f) => f * f;
        static bool SphereBox(SphereCollider s, Bounds b)
        {
            Vector3 c = s.WorldCenter;
            Vector3 closest = Vector3.Min(Vector3.Max(c, b.min), b.max);
            return (closest - c).sqrMagnitude <= Sq(s.WorldRadius);
        }

        /// <summary>The shortest move that takes a out of b (zero when they don't overlap).</summary>
        internal static Vector3 Penetration(Collider a, Collider b)
        {
            if (!Overlaps(a, b)) return Vector3.zero;
            Bounds x = a.WorldBounds(), y = b.WorldBounds();
            float[] pushes = { y.max.x - x.min.x, x.max.x - y.min.x, y.max.y - x.min.y, x.max.y - y.min.y, y.max.z - x.min.z, x.max.z - y.min.z };
            int best = Array.IndexOf(pushes, pushes.Min());
            float d = pushes[best] + 1e-4f;
            return best switch
            {
                0 => new Vector3(d, 0, 0), 1 => new Vector3(-d, 0, 0), 2 => new Vector3(0, d, 0),
                3 => new Vector3(0, -d, 0), 4 => new Vector3(0, 0, d), _ => new Vector3(0, 0, -d)
            };
        }

        static Component Body(Collider c) => (Component)c.attachedRigidbody ?? c.GetComponentInParent<CharacterController>();

        /// <summary>One fixed step: moves the bodies, pushes solid ones apart and sends the messages.</summary>
        internal static void Step(float dt)
        {
            colliders.RemoveAll(c => c.destroyed);
            bodies.RemoveAll(b => b.destroyed);
            foreach (Rigidbody rb in bodies.Where(b => b.go.activeInHierarchy).ToList()) rb.Integrate(dt);

            List<Collider> live = Live().ToList();
            var triggers = new HashSet<(Collider, Collider)>();
            var contacts = new HashSet<(Collider, Collider)>();
            normals.Clear();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    Component ba = Body(a), bb = Body(b);
                    if (ba == null && bb == null || ba != null && ba == bb || !Overlaps(a, b)) continue;
                    if (a.isTrigger || b.isTrigger) triggers.Add((a, b));
                    else if (ba is Rigidbody ra && !ra.isKinematic || bb is Rigidbody rb && !rb.isKinematic)
                    {
                        contacts.Add((a, b));
                        normals[(a, b)] = Penetration(a, b).normalized;
                        Separate(a, b, ba as Rigidbody, bb as Rigidbody);
                    }
                }
            Send(triggers, ref triggerPairs, "OnTrigger", (self, other) => other);
            Send(contacts, ref contactPairs, "OnCollision", MakeCollision);
        }

        static void Separate(Collider a, Collider b, Rigidbody ra, Rigidbody rb)
        {
            // Only one body is moved: the first when it is dynamic, otherwise the second. Its
            // velocity into the contact is then removed. Unity shares the response between two
            // dynamic bodies by mass and also applies friction and bounce, which this stub does
            // not.
            bool moveA = ra != null && !ra.isKinematic;
            Rigidbody moved = moveA ? ra : rb;
            Vector3 push = moveA ? Penetration(a, b) : Penetration(b, a);
            moved.transform.position += push;
            Vector3 n = push.normalized;
            float into = Vector3.Dot(moved.velocity, n);
            if (into < 0) moved.velocity -= n * into;
        }

        static Collision MakeCollision(Collider self, Collider other)
        {
            Bounds ob = other.WorldBounds();
            // A single contact point is made: the point of the other collider's box that lies
            // nearest to this collider's centre. Unity reports the actual contact points, and
            // there may be several.
            Vector3 point = Vector3.Min(Vector3.Max(self.WorldBounds().center, ob.min), ob.max);
            Vector3 n = normals.TryGetValue((self, other), out Vector3 v) ? v : normals.TryGetValue((other, self), out v) ? -v : Vector3.zero;
            return new Collision
            {
                gameObject = other.gameObject, collider = other, transform = other.transform,
                contacts = new[] { new ContactPoint { point = point, normal = n == Vector3.zero ? Vector3.up : n } }
            };
        }

        static void Send(HashSet<(Collider, Collider)> now, ref HashSet<(Collider, Collider)> before, string prefix, Func<Collider, Collider, object> arg)
        {
            foreach (var pair in now) Message(pair, before.Contains(pair) ? prefix + "Stay" : prefix + "Enter", arg);
            foreach (var pair in before.Where(p => !now.Contains(p) && p.Item1.Live && p.Item2.Live)) Message(pair, prefix + "Exit", arg);
            before = now;
        }

        static void Message((Collider a, Collider b) pair, string message, Func<Collider, Collider, object> arg)
        {
            Deliver(pair.a, message, arg(pair.a, pair.b));
            Deliver(pair.b, message, arg(pair.b, pair.a));
        }

        static void Deliver(Collider self, string message, object argument)
        {
            if (!self.Live) return;
            var targets = self.GetComponents<MonoBehaviour>().ToList();
            Component body = Body(self);
            if (body != null && body.gameObject != self.gameObject) targets.AddRange(body.GetComponents<MonoBehaviour>());
            foreach (MonoBehaviour mb in targets) Lifecycle.Call(mb, message, argument);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) =>
            Raycast(origin, direction, out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) =>
            Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            var ray = new Ray(origin, direction);
            float best = maxDistance;
            bool any = false;
            foreach (Collider c in Live().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0).ToList())
            {
                if (!Hit(ray, c, out float d, out Vector3 normal) || d > best) continue;
                best = d;
                any = true;
                hitInfo = new RaycastHit { point = ray.GetPoint(d), normal = normal, distance = d, collider = c };
            }
            return any;
        }

        /// <summary>
        /// A ray that starts inside a sphere or a box counts as a hit at distance 0 in this stub,
        /// unlike Unity, whose raycasts do not detect a collider that contains the ray's origin.
        /// </summary>
        static bool Hit(Ray ray, Collider c, out float distance, out Vector3 normal)
        {
            distance = 0;
            normal = Vector3.up;
            if (c is SphereCollider s)
            {
                Vector3 oc = ray.origin - s.WorldCenter;
                float b = Vector3.Dot(oc, ray.direction), cc = oc.sqrMagnitude - Sq(s.WorldRadius), disc = b * b - cc;
                if (disc < 0) return false;
                distance = -b - (float)Math.Sqrt(disc);
                if (distance < 0) distance = 0;
                normal = (ray.GetPoint(distance) - s.WorldCenter).normalized;
                return -b + Math.Sqrt(disc) >= 0;
            }
            Bounds box = c.WorldBounds();
            float tmin = 0, tmax = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = ray.origin[axis], d = ray.direction[axis], lo = box.min[axis], hi = box.max[axis];
                if (Math.Abs(d) < 1e-8f)
                {
                    if (o < lo || o > hi) return false;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                Vector3 n = Vector3.zero;
                n[axis] = d > 0 ? -1 : 1;
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin) { tmin = t1; normal = n; }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            distance = tmin;
            return true;
        }
    }
}
