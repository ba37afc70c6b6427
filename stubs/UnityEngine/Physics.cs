// Stand-in for the Unity 4 engine: plain per-frame physics, raycasts and overlap messages
// (shared/STANDINS.md). Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual Vector3 Size { get { return new Vector3(1, 1, 1); } }

        internal void Bounds(out Vector3 min, out Vector3 max) { Bounds(transform.position, out min, out max); }
        internal void Bounds(Vector3 centre, out Vector3 min, out Vector3 max)
        {
            // Every collider is an axis-aligned box of Size scaled by lossyScale, so rotation and
            // true shape are ignored, where Unity uses the collider's rotated shape.
            Vector3 s = Vector3.Scale(Size, transform.lossyScale);
            var half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2;
            min = centre - half;
            max = centre + half;
        }

        // The Rigidbody that owns this collider: on its GameObject or above it.
        internal Rigidbody Body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.rigidbody != null) return t.rigidbody;
                return null;
            }
        }

        // In the physics from the frame after it is made, once the scripts beside it have started.
        internal bool Live { get { return started && !destroyed && enabled && gameObject.inScene && gameObject.active; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        internal override Vector3 Size { get { return size; } }
    }

    public class CharacterController : Collider
    {
        public bool isGrounded;
        public float radius = 0.5f;
        public float height = 2;
        public Vector3 center;
        /// <summary>
        /// The capsule is treated as a box around the transform position, and center is not
        /// applied, unlike Unity.
        /// </summary>
        internal override Vector3 Size { get { return new Vector3(2 * radius, height, 2 * radius); } }

        public void Move(Vector3 motion)
        {
            Vector3 target = transform.position + motion;
            isGrounded = false;
            // Only downward motion is stopped, and only by static colliders, so sideways and
            // upward moves pass through everything, where Unity slides the controller against all
            // colliders.
            if (motion.y < 0)
            {
                Bounds(target, out Vector3 min, out Vector3 max);
                foreach (Collider c in Physics.Live())
                {
                    if (c.isTrigger || c.Body != null || c.transform.IsPartOf(transform)) continue;
                    c.Bounds(out Vector3 cmin, out Vector3 cmax);
                    if (!Physics.Overlap(min, max, cmin, cmax)) continue;
                    target.y = Math.Max(target.y, cmax.y + (target.y - min.y));
                    isGrounded = true;
                }
            }
            transform.position = target;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;
        public RigidbodyConstraints constraints;

        internal Vector3 torque;
        bool kinematic;

        // Made kinematic, a body comes to rest.
        public bool isKinematic { get { return kinematic; } set { kinematic = value; if (value) velocity = Vector3.zero; } }

        /// <summary>
        /// Mass is not applied, as if it were 1, where Unity's default force mode divides by mass.
        /// </summary>
        public void AddForce(Vector3 force) { velocity = velocity + force * Time.deltaTime; }
        public void AddRelativeForce(Vector3 force) { AddForce(transform.rotation * force); }
        /// <summary>
        /// The mode is ignored, and Step turns nothing, where Unity spins the body.
        /// </summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) { this.torque = this.torque + torque; }
        public void AddRelativeTorque(float x, float y, float z, ForceMode mode) { AddRelativeTorque(new Vector3(x, y, z), mode); }

        internal void Step()
        {
            float dt = Time.deltaTime;
            velocity.y -= 9.81f * dt;
            foreach (SpringJoint j in gameObject.components.OfType<SpringJoint>()) j.Pull(this);
            velocity = velocity * Math.Max(0, 1 - drag * dt);
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
            transform.position = transform.position + velocity * dt;
        }

        // Landing: a solid collider of this body that came down this frame onto the top of a solid collider without
        // a Rigidbody is set on that top, and the body comes to rest.
        internal void Land(float fromY, List<Collider> live)
        {
            float drop = fromY - transform.position.y, lift = float.NegativeInfinity;
            // A body only lands on the tops of static colliders and passes through in every other
            // case, where Unity resolves contacts in all directions.
            if (isKinematic || destroyed || velocity.y >= 0 || drop <= 0) return;
            foreach (Collider c in live.Where(c => !c.isTrigger && c.Live && c.Body == this))
            {
                c.Bounds(out Vector3 min, out Vector3 max);
                foreach (Collider g in live.Where(g => !g.isTrigger && g.Live && g.Body == null))
                {
                    g.Bounds(out Vector3 gmin, out Vector3 gmax);
                    if (Physics.Overlap(min, max, gmin, gmax) && min.y + drop >= gmax.y - 1e-4f) lift = Math.Max(lift, gmax.y - min.y);
                }
            }
            if (float.IsNegativeInfinity(lift)) return;
            transform.position = transform.position + new Vector3(0, lift, 0);
            velocity = Vector3.zero;
        }
    }

    public class SpringJoint : Component
    {
        public float maxDistance;
        public float spring;
        public float damper;
        public Rigidbody connectedBody; // HOST

        internal void Pull(Rigidbody body)
        {
            if (connectedBody == null) return;
            Vector3 to = connectedBody.transform.position - transform.position;
            float excess = to.magnitude - maxDistance;
            if (excess <= 0) return;
            body.velocity = body.velocity + (to.normalized * spring * excess - body.velocity * damper) * Time.deltaTime;
        }
    }

    // HOST: joins its body and connectedBody as one: both move with one velocity, so a pull on either moves both.
    public class FixedJoint : Component
    {
        public Rigidbody connectedBody; // HOST

        internal void Hold(Rigidbody body)
        {
            Rigidbody other = connectedBody;
            if (other == null || other.isKinematic) return;
            Vector3 shared = (body.velocity + other.velocity) / 2;
            body.transform.position = body.transform.position + (shared - body.velocity) * Time.deltaTime;
            other.transform.position = other.transform.position + (shared - other.velocity) * Time.deltaTime;
            body.velocity = other.velocity = shared;
        }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

        internal static List<Collider> Live()
        {
            return GameObject.ActiveInScene().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live).ToList();
        }

        internal static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
        {
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
        }

        internal static bool IsPartOf(this Transform t, Transform root)
        {
            for (; t != null; t = t.parent) if (t == root) return true;
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray, out hit, maxDistance, ~(1 << 2)); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit();
            float best = float.PositiveInfinity;
            foreach (Collider c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                c.Bounds(out Vector3 min, out Vector3 max);
                // A ray that starts inside a box hits it at distance 0, where Unity does not
                // detect a collider that contains the ray's origin.
                float near = 0, far = maxDistance;
                if (!Slab(ray.origin.x, ray.direction.x, min.x, max.x, ref near, ref far)) continue;
                if (!Slab(ray.origin.y, ray.direction.y, min.y, max.y, ref near, ref far)) continue;
                if (!Slab(ray.origin.z, ray.direction.z, min.z, max.z, ref near, ref far)) continue;
                if (near >= best) continue;
                best = near;
                hit = new RaycastHit { collider = c, distance = near, point = ray.origin + ray.direction * near };
            }
            return hit.collider != null;
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }

        internal static void Simulate()
        {
            List<Rigidbody> moving = GameObject.ActiveInScene().SelectMany(g => g.components.OfType<Rigidbody>()).Where(b => !b.isKinematic && !b.destroyed).ToList();
            var fromY = moving.ToDictionary(b => b, b => b.transform.position.y);
            foreach (Rigidbody b in moving) b.Step();
            foreach (Rigidbody b in moving)
                foreach (FixedJoint j in b.gameObject.components.OfType<FixedJoint>()) j.Hold(b);

            List<Collider> live = Live();
            var boxes = live.Select(c => { c.Bounds(out Vector3 min, out Vector3 max); return (min, max); }).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    Rigidbody ba = a.Body;
                    // Any two overlapping live colliders get messages, even with no Rigidbody on
                    // either, where Unity needs a Rigidbody for collision and trigger events.
                    if ((ba != null && ba == b.Body) || !Overlap(boxes[i].min, boxes[i].max, boxes[j].min, boxes[j].max)) continue;
                    now.Add((a, b));
                }
            foreach (var (a, b) in now)
            {
                bool trigger = a.isTrigger || b.isTrigger, first = !overlaps.Contains((a, b));
                if (trigger)
                {
                    if (first) Message(a, b, "OnTriggerEnter", false);
                    Message(a, b, "OnTriggerStay", false);
                }
                else
                {
                    if (first) Message(a, b, "OnCollisionEnter", true);
                    Message(a, b, "OnCollisionStay", true);
                }
            }
            // Only trigger exits are sent, and OnCollisionExit never is, unlike Unity.
            foreach (var (a, b) in overlaps.Where(p => !now.Contains(p)).ToList())
                if (a.Live && b.Live && (a.isTrigger || b.isTrigger)) Message(a, b, "OnTriggerExit", false);
            overlaps = now;
            foreach (Rigidbody b in moving) b.Land(fromY[b], live);
        }

        static void Message(Collider a, Collider b, string message, bool collision)
        {
            Deliver(a, message, collision ? new Collision { collider = b } : (object)b);
            Deliver(b, message, collision ? new Collision { collider = a } : (object)a);
        }

        static void Deliver(Collider to, string message, object arg)
        {
            if (!to.Live) return;
            var targets = new List<GameObject> { to.gameObject };
            Rigidbody body = to.Body;
            if (body != null && body.gameObject != to.gameObject) targets.Add(body.gameObject);
            foreach (GameObject g in targets)
                foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
                    if (!m.destroyed) m.Send(message, arg);
        }
    }
}
