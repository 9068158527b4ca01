// Stand-in for the game engine: plain box physics. Every collider is an axis-aligned box; triggers
// and collisions are found by overlap once per physics step, and nothing is pushed apart.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        bool on = true;
        public bool isTrigger;

        /// <summary>Switching it off ends its contacts silently; switched on again, they enter anew.</summary>
        public bool enabled { get => on; set { if (!value) Physics.Forget(this); on = value; } }
        internal virtual Bounds LocalBox => new Bounds(Vector3.zero, Vector3.one);

        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBox;
                Quaternion r = transform.rotation;
                Vector3 e = Vector3.Abs(r * new Vector3(local.extents.x, 0, 0)) + Vector3.Abs(r * new Vector3(0, local.extents.y, 0))
                            + Vector3.Abs(r * new Vector3(0, 0, local.extents.z));
                return new Bounds(transform.position + r * local.center, e * 2f);
            }
        }

        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero, size = Vector3.one;
        internal override Bounds LocalBox => new Bounds(center, size);
    }

    /// <summary>Upright capsules only.</summary>
    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f, height = 2f;
        internal override Bounds LocalBox => new Bounds(center, new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2));
    }

    /// <summary>There are no meshes here, so a mesh collider is a unit box.</summary>
    public class MeshCollider : Collider { }

    public class CharacterController : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f, height = 2f;
        public bool isGrounded { get; private set; }
        internal override Bounds LocalBox => new Bounds(center, new Vector3(radius * 2, height, radius * 2));

        /// <summary>Moves the object, landing it on the top of a solid collider that it would fall through.</summary>
        public void Move(Vector3 motion)
        {
            if (!enabled) return;
            Bounds b = bounds;
            float bottom = b.min.y, newBottom = bottom + motion.y;
            isGrounded = false;
            if (motion.y <= 0f)
            {
                Bounds moved = new Bounds(b.center + new Vector3(motion.x, 0, motion.z), b.size);
                foreach (Collider c in Physics.Live().Where(c => !c.isTrigger && !c.transform.SelfAndDescendants().Contains(transform)
                                                                  && !transform.SelfAndDescendants().Contains(c.transform)))
                {
                    Bounds o = c.bounds;
                    bool below = moved.min.x < o.max.x && moved.max.x > o.min.x && moved.min.z < o.max.z && moved.max.z > o.min.z;
                    if (below && o.max.y <= bottom + 0.01f && o.max.y >= newBottom)
                    {
                        newBottom = o.max.y;
                        isGrounded = true;
                    }
                }
            }
            transform.position += new Vector3(motion.x, newBottom - bottom, motion.z);
        }
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
        FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public enum ForceMode { Force, Impulse }

    /// <summary>No gravity: velocity moves the object each physics step along the axes left free,
    /// unless it is kinematic.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public RigidbodyConstraints constraints;
        public bool isKinematic;
        internal bool movedThisStep;

        internal override void EngineClone() => velocity = angularVelocity = Vector3.zero;

        public Vector3 position { get => transform.position; set => transform.position = value; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += mode == ForceMode.Impulse ? force : force * Time.fixedDeltaTime;
        }

        public void MovePosition(Vector3 target)
        {
            Vector3 delta = Free(target - transform.position);
            velocity = delta / Time.fixedDeltaTime;
            transform.position += delta;
            movedThisStep = true;
        }

        Vector3 Free(Vector3 v) => new Vector3(
            (constraints & RigidbodyConstraints.FreezePositionX) != 0 ? 0 : v.x,
            (constraints & RigidbodyConstraints.FreezePositionY) != 0 ? 0 : v.y,
            (constraints & RigidbodyConstraints.FreezePositionZ) != 0 ? 0 : v.z);

        internal void Integrate(float dt)
        {
            if (!movedThisStep && !isKinematic) transform.position += Free(velocity) * dt;
            movedThisStep = false;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public ContactPoint[] contacts { get; internal set; }
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Player", "Obstacle", "Projectile", "Enemy" };
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
        public static int GetMask(params string[] layerNames) => layerNames.Sum(n => 1 << NameToLayer(n));
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static IEnumerable<Collider> Live() =>
            World.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToArray();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo);

        /// <summary>The nearest collider hit, triggers included; a collider holding the origin is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
                                   int layerMask = DefaultRaycastLayers)
        {
            Ray ray = new Ray(origin, direction);
            hitInfo = default;
            float best = maxDistance;
            bool hit = false;
            foreach (Collider c in Live())
            {
                Bounds b = c.bounds;
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || b.Contains(origin)) continue;
                if (b.IntersectRay(ray, out float d) && d <= best)
                {
                    best = d;
                    hit = true;
                    Vector3 p = ray.origin + ray.direction * d;
                    hitInfo = new RaycastHit { collider = c, distance = d, point = p, normal = FaceNormal(b, p) };
                }
            }
            return hit;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) =>
            Raycast(origin, direction, out _, maxDistance, layerMask);

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Live().Where(c =>
            {
                Bounds b = c.bounds;
                Vector3 closest = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y),
                                              Mathf.Clamp(position.z, b.min.z, b.max.z));
                return (closest - position).sqrMagnitude <= radius * radius;
            }).ToArray();

        static Vector3 FaceNormal(Bounds b, Vector3 p)
        {
            Vector3 d = p - b.center, e = b.extents;
            float x = Math.Abs(d.x) / Math.Max(e.x, 1e-6f), y = Math.Abs(d.y) / Math.Max(e.y, 1e-6f), z = Math.Abs(d.z) / Math.Max(e.z, 1e-6f);
            return x >= y && x >= z ? new Vector3(Math.Sign(d.x), 0, 0) : y >= z ? new Vector3(0, Math.Sign(d.y), 0) : new Vector3(0, 0, Math.Sign(d.z));
        }

        /// <summary>One physics step: moves the rigidbodies, then sends the trigger and collision messages.</summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in World.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToArray())
                rb.Integrate(dt);
            Collider[] live = Live().ToArray();
            bool[] moves = live.Select(Moves).ToArray();
            var before = new HashSet<(Collider, Collider)>(touching);
            touching.Clear();
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                    if (live[i].gameObject != live[j].gameObject && (moves[i] || moves[j]) && live[i].bounds.Intersects(live[j].bounds))
                        touching.Add((live[i], live[j]));
            foreach (var (a, b) in touching.ToArray())
            {
                if (!a.Live || !b.Live) continue;
                if (a.isTrigger || b.isTrigger)
                {
                    string message = before.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                    Deliver(a.gameObject, message, b);
                    Deliver(b.gameObject, message, a);
                }
                else if (!before.Contains((a, b)))
                {
                    Deliver(a.gameObject, "OnCollisionEnter", Contact(b, a));
                    Deliver(b.gameObject, "OnCollisionEnter", Contact(a, b));
                }
            }
            foreach (var (a, b) in before)
                if (!touching.Contains((a, b)) && a.Live && b.Live && (a.isTrigger || b.isTrigger))
                {
                    Deliver(a.gameObject, "OnTriggerExit", b);
                    Deliver(b.gameObject, "OnTriggerExit", a);
                }
        }

        /// <summary>Only a collider that moves with a body, its own or one above it, meets others.</summary>
        static bool Moves(Collider c) => c.GetComponentInParent<Rigidbody>() != null || c.GetComponentInParent<CharacterController>() != null;

        internal static void Clear() => touching.Clear();
        internal static void Forget(Collider c) => touching.RemoveWhere(p => p.Item1 == c || p.Item2 == c);

        static Collision Contact(Collider other, Collider self)
        {
            Bounds o = other.bounds, s = self.bounds;
            Vector3 overlap = Vector3.Abs(o.center - s.center) - (o.extents + s.extents);
            Vector3 d = s.center - o.center;
            Vector3 n = overlap.x >= overlap.y && overlap.x >= overlap.z ? new Vector3(Math.Sign(d.x), 0, 0)
                      : overlap.y >= overlap.z ? new Vector3(0, Math.Sign(d.y), 0) : new Vector3(0, 0, Math.Sign(d.z));
            return new Collision { collider = other, contacts = new[] { new ContactPoint { normal = n, point = s.center } } };
        }

        /// <summary>Trigger and collision messages reach disabled scripts too, as in the engine.</summary>
        static void Deliver(GameObject g, string message, object arg)
        {
            if (!g.activeInHierarchy) return;
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray()) World.Send(m, message, arg);
        }
    }
}
