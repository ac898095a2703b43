// Stand-in for Unity's UnityEngine physics, kept plain: rigidbodies move by their velocity, joints keep their settings,
// raycasts hit collider bounds. No collision response. Not Unity's code: written from what the game's scripts call.
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;

        /// <summary>A continuous force: the velocity changes by force / mass over one fixed step.</summary>
        public void AddForce(Vector3 force) { velocity += force / mass * Host.FrameTime; }

        public void AddTorque(Vector3 torque) { angularVelocity += torque / mass * Host.FrameTime; }

        internal void Step(float dt)
        {
            if (isKinematic) return;
            ConstantForce constant = GetComponent<ConstantForce>();
            if (constant != null) AddForce(constant.force);
            if (useGravity) velocity += new Vector3(0, -9.81f, 0) * dt;
            transform.position += velocity * dt;
        }
    }

    public class ConstantForce : Behaviour
    {
        public Vector3 force;
    }

    public class Collider : Component
    {
        public bool isTrigger;

        /// <summary>A box of the transform's scale around its position.</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, transform.localScale); } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.localScale;
                float diameter = 2 * radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
                return new Bounds(transform.position + center, Vector3.one * diameter);
            }
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; private set; }
        public Transform transform { get { return gameObject.transform; } }

        internal Collision(GameObject other) { gameObject = other; }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
    }

    public class HingeJoint : Joint { }

    public class SpringJoint : Joint
    {
        public float spring = 2f;
        public float damper = 0.2f;
        public float maxDistance;
    }

    public struct RaycastHit
    {
        public float distance;
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>The nearest active collider on the masked layers whose bounds the ray enters within the distance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float nearest = distance;
            foreach (Collider c in Host.Components<Collider>())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t = Enter(origin, d, c.bounds);
                if (t >= 0 && t <= nearest)
                {
                    nearest = t;
                    hitInfo = new RaycastHit { distance = t, point = origin + d * t, collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        // Distance along the ray to where it enters the box, or -1 when it misses or starts inside.
        private static float Enter(Vector3 o, Vector3 d, Bounds b)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] origin = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z }, min = { b.min.x, b.min.y, b.min.z }, max = { b.max.x, b.max.y, b.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1e-8f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i]) return -1;
                    continue;
                }
                float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && near >= 0 ? near : -1;
        }
    }
}
