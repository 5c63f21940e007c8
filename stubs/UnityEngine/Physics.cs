// Stand-in for the Unity engine's physics: axis-aligned box and sphere colliders, rigidbodies, raycasts, trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class PhysicMaterial : Object
    {
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;
        internal Vector3 Center => transform.TransformPoint(Offset);
        internal virtual Vector3 Offset => Vector3.zero;
        /// <summary>Half sizes of the world box, or the radius in x for a sphere.</summary>
        internal virtual Vector3 Extents => Vector3.zero;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 Offset => center;
        /// <summary>
        /// Boxes stay aligned to the world axes here, so rotation is ignored in raycasts and
        /// overlaps, unlike Unity, whose box collider turns with its transform.
        /// </summary>
        internal override Vector3 Extents
        {
            get { Vector3 s = Vector3.Scale(size, transform.lossyScale) / 2; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Vector3 Offset => center;
        internal override Vector3 Extents
        {
            get { Vector3 s = transform.lossyScale; float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); return new Vector3(r, r, r); }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        /// <summary>
        /// Velocity changes at once, even on a kinematic body, whereas Unity applies Force and
        /// Acceleration during the next physics step and gives kinematic bodies no response to
        /// forces.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            float dt = Time.fixedDeltaTime;
            velocity += mode switch
            {
                ForceMode.Force => force * dt / mass,
                ForceMode.Acceleration => force * dt,
                ForceMode.Impulse => force / mass,
                _ => force,
            };
        }
        public void AddExplosionForce(float force, Vector3 position, float radius, float upwards)
        {
            Vector3 d = transform.position - (position - Vector3.up * upwards);
            float fall = radius > 0 ? Mathf.Clamp01(1 - d.magnitude / radius) : 1;
            // The push goes in as an impulse, whereas Unity's four-argument overload uses
            // ForceMode.Force.
            AddForce((d == Vector3.zero ? Vector3.up : d.normalized) * force * fall, ForceMode.Impulse);
        }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray, out hit, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            // Trigger colliders are always skipped here, unlike Unity, whose raycasts hit triggers
            // by default.
            foreach (Collider c in Colliders().Where(c => !c.isTrigger && (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                float d = Enter(c, ray);
                if (d >= 0 && d <= maxDistance && d < hit.distance)
                    hit = new RaycastHit { distance = d, point = ray.GetPoint(d), collider = c };
            }
            return hit.collider != null;
        }

        /// <summary>Distance at which the ray enters c; -1 when it misses or starts inside, as in the engine.</summary>
        static float Enter(Collider c, Ray r)
        {
            Vector3 o = r.origin - c.Center, e = c.Extents;
            if (c is SphereCollider)
            {
                float b = Vector3.Dot(o, r.direction), q = o.sqrMagnitude - e.x * e.x, disc = b * b - q;
                return q <= 0 || disc < 0 || -b - (float)Math.Sqrt(disc) < 0 ? -1 : -b - (float)Math.Sqrt(disc);
            }
            float near = float.MinValue, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? r.direction.x : i == 1 ? r.direction.y : r.direction.z;
                float ei = i == 0 ? e.x : i == 1 ? e.y : e.z;
                if (Math.Abs(di) < 1e-8f)
                {
                    if (Math.Abs(oi) > ei) return -1;
                    continue;
                }
                float t1 = (-ei - oi) / di, t2 = (ei - oi) / di;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near > far || near < 0 ? -1 : near;
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 d = b.Center - a.Center, ea = a.Extents, eb = b.Extents;
            if (a is SphereCollider && b is SphereCollider) return d.magnitude <= ea.x + eb.x;
            if (a is SphereCollider || b is SphereCollider)
            {
                Collider box = a is SphereCollider ? b : a;
                float r = (a is SphereCollider ? ea : eb).x;
                Vector3 e = box.Extents, p = a is SphereCollider ? -d : d;
                Vector3 closest = new Vector3(Mathf.Clamp(p.x, -e.x, e.x), Mathf.Clamp(p.y, -e.y, e.y), Mathf.Clamp(p.z, -e.z, e.z));
                return (p - closest).magnitude <= r;
            }
            return Math.Abs(d.x) <= ea.x + eb.x && Math.Abs(d.y) <= ea.y + eb.y && Math.Abs(d.z) <= ea.z + eb.z;
        }

        static Collider[] Colliders() =>
            Engine.all.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<Collider>().Where(c => c.enabled).ToArray();

        internal static void Reset() => touching.Clear();

        /// <summary>One fixed step: bodies move, agents walk, then contact messages go out.</summary>
        internal static void Simulate(float dt)
        {
            Collider[] ground = Colliders().Where(c => !c.isTrigger && c.attachedRigidbody == null).ToArray();
            foreach (Rigidbody rb in Engine.all.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<Rigidbody>())
            {
                if (rb.isKinematic) continue;
                if (rb.useGravity) rb.velocity += Vector3.down * (9.81f * dt);
                rb.velocity *= Mathf.Clamp01(1 - rb.drag * dt);
                rb.transform.position += rb.velocity * dt;
                // A body coming down onto a static collider rests on its top.
                Collider own = rb.GetComponent<Collider>();
                if (own == null || own.isTrigger || !own.enabled) continue;
                foreach (Collider c in ground.Where(c => own.Center.y > c.Center.y + c.Extents.y && Overlap(own, c)))
                {
                    // A body only settles onto the top of a static collider; other contacts get no
                    // push at all, unlike Unity's solver.
                    rb.transform.position += Vector3.up * (c.Center.y + c.Extents.y - (own.Center.y - own.Extents.y));
                    rb.velocity = new Vector3(rb.velocity.x, Math.Max(0, rb.velocity.y), rb.velocity.z);
                }
            }
            foreach (AI.NavMeshAgent agent in Engine.all.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<AI.NavMeshAgent>())
                agent.Move(dt);
            Collider[] cs = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cs.Length; i++)
                for (int j = i + 1; j < cs.Length; j++)
                {
                    Collider a = cs[i], b = cs[j];
                    if (a.gameObject == b.gameObject || !Overlap(a, b)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    // Trigger messages go out even when neither collider has a rigidbody, unlike
                    // Unity, which needs one; no Stay message or OnCollisionExit is sent either,
                    // unlike Unity.
                    if (!trigger && a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    if (trigger)
                    {
                        Tell(a, "OnTriggerEnter", b);
                        Tell(b, "OnTriggerEnter", a);
                    }
                    else
                    {
                        Tell(a, "OnCollisionEnter", new Collision { collider = b });
                        Tell(b, "OnCollisionEnter", new Collision { collider = a });
                    }
                }
            foreach (var (a, b) in touching.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)))
            {
                Tell(a, "OnTriggerExit", b);
                Tell(b, "OnTriggerExit", a);
            }
            touching = now;
        }

        static void Tell(Collider c, string message, object arg)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            foreach (MonoBehaviour mb in c.gameObject.comps.OfType<MonoBehaviour>().ToArray()) Engine.Send(mb, message, arg, true);
        }
    }
}
