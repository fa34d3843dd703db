// Plain stand-in for the Unity engine's physics and navigation: box colliders, CharacterController, Rigidbody,
// ray and sphere casts, trigger contacts and a NavMeshAgent that walks straight to its destination. No physics
// engine and no navmesh; written from this project's scripts, not Unity's code.
using System;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;
        public Vector3 center;

        internal virtual N.Vector3 Extents => N.Vector3.Zero;

        internal (N.Vector3 lo, N.Vector3 hi) Box()
        {
            // The box is axis aligned and ignores rotation, and center is added unscaled in world
            // axes; Unity takes center and size in local space, so its box turns and scales with
            // the object.
            N.Vector3 c = transform.position + center;
            return (c - Extents, c + Extents);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal override N.Vector3 Extents => N.Vector3.Abs((N.Vector3)size * transform.localScale) / 2;
    }

    public class CharacterController : Collider
    {
        public float height = 2, radius = 0.5f, skinWidth = 0.08f;
        public bool isGrounded { get; private set; }

        /// <summary>
        /// A box with half-sizes radius, height / 2 and radius, not Unity's capsule, and skinWidth
        /// is never read.
        /// </summary>
        internal override N.Vector3 Extents => new N.Vector3(radius, height / 2, radius);

        public void Move(Vector3 motion)
        {
            // A collider that has risen a little into the controller, as a lift does, carries it up on top.
            foreach (Collider c in Physics.Solid(-1).Where(c => c != this && Physics.Overlap(Box(), c.Box())))
            {
                float lift = c.Box().hi.Y - Box().lo.Y;
                transform.position += new Vector3(0, lift < .5f ? lift : 0, 0);
            }
            foreach (N.Vector3 axis in new[] { N.Vector3.UnitX, N.Vector3.UnitZ, N.Vector3.UnitY })
            {
                transform.position += (Vector3)Sweep(axis * N.Vector3.Dot(axis, motion));
            }
            isGrounded = Sweep(new N.Vector3(0, -0.01f, 0)).Y > -0.01f;
        }

        // How far the controller gets along one axis before it meets a solid collider.
        N.Vector3 Sweep(N.Vector3 d)
        {
            float len = d.Length();
            if (len == 0)
            {
                return d;
            }
            N.Vector3 u = d / len;
            (N.Vector3 lo, N.Vector3 hi) = Box();
            foreach (Collider c in Physics.Solid(-1).Where(c => c != this))
            {
                (N.Vector3 a, N.Vector3 b) = c.Box();
                if (!Physics.Overlap((lo, hi), (a, b)) && Physics.Overlap((N.Vector3.Min(lo, lo + d), N.Vector3.Max(hi, hi + d)), (a, b)))
                {
                    len = Math.Min(len, Math.Max(0, N.Vector3.Dot(u.X + u.Y + u.Z > 0 ? a - hi : lo - b, N.Vector3.Abs(u))));
                }
            }
            return u * len;
        }
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true, isKinematic;
        Vector3 velocity;

        /// <summary>
        /// Gravity moves the body with no collision test, so it passes through colliders that
        /// Unity's Rigidbody would stop on.
        /// </summary>
        internal override void PhysicsStep()
        {
            if (!isKinematic && useGravity)
            {
                velocity += Physics.gravity * Time.deltaTime;
                transform.position += velocity * Time.deltaTime;
            }
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        internal static System.Collections.Generic.IEnumerable<Collider> Solid(int layerMask) =>
            Engine.Live<Collider>().Where(c => !c.isTrigger && (layerMask >> c.gameObject.layer & 1) != 0);

        internal static bool Overlap((N.Vector3 lo, N.Vector3 hi) p, (N.Vector3 lo, N.Vector3 hi) q)
        {
            N.Vector3 e = new N.Vector3(1e-4f);
            return N.Vector3.LessThanAll(p.lo, q.hi - e) && N.Vector3.LessThanAll(q.lo, p.hi - e);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) => SphereCast(ray, 0, out hitInfo, maxDistance, layerMask);

        /// <summary>The nearest solid collider on the mask that the swept sphere meets; one it starts in is not hit.</summary>
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float best = maxDistance;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            foreach (Collider c in Solid(layerMask))
            {
                (N.Vector3 lo, N.Vector3 hi) = c.Box();
                float[] l = { lo.X - radius, lo.Y - radius, lo.Z - radius }, h = { hi.X + radius, hi.Y + radius, hi.Z + radius };
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    if (d[i] == 0)
                    {
                        enter = o[i] < l[i] || o[i] > h[i] ? float.PositiveInfinity : enter;
                        continue;
                    }
                    float a = (l[i] - o[i]) / d[i], b = (h[i] - o[i]) / d[i];
                    enter = Math.Max(enter, Math.Min(a, b));
                    exit = Math.Min(exit, Math.Max(a, b));
                }
                if (enter >= 0 && enter <= exit && enter <= best)
                {
                    best = enter;
                    hitInfo.collider = c;
                }
            }
            return hitInfo.collider;
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3? target;

        public Vector3 velocity { get; private set; }

        public Vector3 destination
        {
            get => target ?? transform.position;
            set => target = value;
        }

        internal override void FrameStep()
        {
            Vector3 to = destination - transform.position;
            to.y = 0;
            // Full speed at once, with no acceleration or stopping distance, and the transform is
            // not turned; Unity's agent accelerates and by default turns to face its path.
            Vector3 step = Vector3.MoveTowards(Vector3.zero, to, speed * Time.deltaTime);
            transform.position += step;
            velocity = step / Time.deltaTime;
        }
    }
}
