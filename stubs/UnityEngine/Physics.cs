// Stand-in for the game engine's physics and navigation (UnityEngine, UnityEngine.AI), plainly: each
// collider is a sphere around its object, contacts are checked once a frame, rigidbodies move by
// their velocity with no gravity, and agents walk straight to their destination.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal virtual float reach => 0;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float reach => radius;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override float reach => size.magnitude / 2;
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2f;
        internal override float reach => System.Math.Max(radius, height / 2);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool isKinematic;
        public Vector3 position { get => transform.position; set => transform.position = value; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Force || mode == ForceMode.Impulse) force /= mass;
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration) force *= Engine.step;
            velocity += force;
        }

        /// <summary>Pushes away from the explosion, falling off linearly to nothing at radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius,
            float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 away = position - (explosionPosition - Vector3.up * upwardsModifier);
            float distance = away.magnitude;
            if (explosionRadius > 0 && distance > explosionRadius) return;
            float falloff = explosionRadius > 0 ? 1 - distance / explosionRadius : 1;
            AddForce(away.normalized * explosionForce * falloff, mode);
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> Live(int layerMask)
            => Engine.components.OfType<Collider>().Where(c => c.enabled && Engine.Live(c) && (layerMask & (1 << c.gameObject.layer)) != 0);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
            => Live(layerMask).Where(c => Vector3.Distance(c.transform.position, position) <= radius + c.reach).ToArray();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = -1)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float nearest = maxDistance;
            foreach (var c in Live(layerMask))
            {
                Vector3 oc = origin - c.transform.position;
                float b = Vector3.Dot(oc, d), inside = oc.sqrMagnitude - c.reach * c.reach;
                float disc = b * b - inside;
                if (inside <= 0 || disc < 0) continue;
                float t = -b - (float)System.Math.Sqrt(disc);
                if (t < 0 || t > nearest) continue;
                nearest = t;
                hitInfo = new RaycastHit { collider = c, point = origin + d * t };
            }
            return hitInfo.collider != null;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = -1)
            => Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end), layerMask);

        /// <summary>Moves bodies and agents, then sends contact messages for overlapping pairs that hold a Rigidbody.</summary>
        internal static void Step(float dt)
        {
            foreach (var rb in Engine.components.OfType<Rigidbody>().Where(r => !r.isKinematic && Engine.Live(r)).ToList())
                rb.position += rb.velocity * dt;
            foreach (var agent in Engine.components.OfType<AI.NavMeshAgent>().Where(a => a.enabled && Engine.Live(a)).ToList())
                agent.Move(dt);

            var colliders = Live(-1).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb || a.gameObject == b.gameObject) continue;
                    if (Vector3.Distance(a.transform.position, b.transform.position) > a.reach + b.reach) continue;
                    now.Add((a, b));
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (contacts.Contains((a, b)))
                    {
                        if (trigger) Both(a, b, "OnTriggerStay");
                    }
                    else if (trigger) Both(a, b, "OnTriggerEnter");
                    else
                    {
                        // This stub sends only OnCollisionEnter for solid contacts, even between
                        // two kinematic bodies. Unity also sends OnCollisionStay and
                        // OnCollisionExit, and sends no collision messages between two kinematic
                        // bodies.
                        Engine.SendToObject(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                        Engine.SendToObject(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
                    }
                }
            foreach (var (a, b) in contacts.Except(now).ToList())
                if ((a.isTrigger || b.isTrigger) && a.enabled && b.enabled && Engine.Live(a) && Engine.Live(b))
                    Both(a, b, "OnTriggerExit");
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static void Both(Collider a, Collider b, string message)
        {
            Engine.SendToObject(a.gameObject, message, b);
            Engine.SendToObject(b.gameObject, message, a);
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, stoppingDistance, acceleration = 8f;
        public bool isStopped;
        bool hasPath;
        Vector3 destination;

        public bool isOnNavMesh => enabled && gameObject.activeInHierarchy;

        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh) return false;
            destination = target;
            hasPath = true;
            return true;
        }

        internal void Move(float dt)
        {
            Vector3 toGo = destination - transform.position;
            if (!hasPath || isStopped || toGo.magnitude <= stoppingDistance) return;
            transform.position += toGo.normalized * System.Math.Min(speed * dt, toGo.magnitude);
        }
    }
}
