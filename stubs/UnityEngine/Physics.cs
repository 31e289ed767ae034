// Stand-in for the Unity engine (UnityEngine): plain physics: bodies moved by their velocities, box overlaps and casts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        VelocityChange = 2,
    }

    /// <summary>No gravity and no collision response: the body only moves by its velocities.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>Radians per second, in world space.</summary>
        public Vector3 angularVelocity;
        public float drag;
        public float angularDrag = 0.05f;
        public bool isKinematic;

        // Every call passes VelocityChange: the force is added to the velocity as it is.
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
        public void AddTorque(Vector3 torque, ForceMode mode) => angularVelocity += torque;
        public void AddTorque(float x, float y, float z, ForceMode mode) => AddTorque(new Vector3(x, y, z), mode);

        internal void Integrate(float dt)
        {
            velocity *= Math.Max(0, 1 - drag * dt);
            angularVelocity *= Math.Max(0, 1 - angularDrag * dt);
            transform.position += velocity * dt;
            float turn = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
            if (turn > 0)
            {
                transform.rotation = Quaternion.AngleAxis(turn, angularVelocity) * transform.rotation;
            }
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal virtual Vector3 Center => Vector3.zero;
        internal virtual Vector3 Size => Vector3.one;

        internal (Vector3 min, Vector3 max) WorldBounds()
        {
            Vector3 min = Vector3.one * float.MaxValue, max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = Center + Vector3.Scale(Size, new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f));
                Vector3 w = transform.TransformPoint(corner);
                min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
                max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
            }
            return (min, max);
        }

        /// <summary>A ray that starts inside the box does not hit it, as in Unity.</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            if (!enabled || !gameObject.activeInHierarchy)
            {
                return false;
            }
            Vector3 o = transform.InverseTransformPoint(ray.origin), s = transform.lossyScale;
            Vector3 d = Quaternion.Inverse(transform.rotation) * ray.direction;
            d = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            float near = float.MinValue, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float lo = Center[i] - Size[i] / 2, hi = Center[i] + Size[i] / 2;
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo || o[i] > hi)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || near < 0 || near > maxDistance)
            {
                return false;
            }
            hitInfo = new RaycastHit { collider = this, point = ray.GetPoint(near), distance = near };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 Center => center;
        internal override Vector3 Size => size;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        /// <summary>The nearest box on the layers of the mask between the two points.</summary>
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            var ray = new Ray(start, end - start);
            float length = (end - start).magnitude;
            hitInfo = default;
            bool found = false;
            foreach (Collider c in Object.FindObjectsOfType<Collider>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                if (c.Raycast(ray, out RaycastHit h, length) && (!found || h.distance < hitInfo.distance))
                {
                    hitInfo = h;
                    found = true;
                }
            }
            return found;
        }

        /// <summary>
        /// Compares the world-space axis-aligned boxes that enclose each collider, so a rotated box
        /// can report an overlap that Unity, which tests the exact shapes, would not.
        /// </summary>
        static bool Overlap(Collider a, Collider b)
        {
            var (aMin, aMax) = a.WorldBounds();
            var (bMin, bMax) = b.WorldBounds();
            return aMin.x <= bMax.x && aMax.x >= bMin.x && aMin.y <= bMax.y && aMax.y >= bMin.y && aMin.z <= bMax.z && aMax.z >= bMin.z;
        }

        static void Send(Collider to, string message, object arg)
        {
            GameObject body = to.attachedRigidbody?.gameObject;
            to.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            if (body != null && body != to.gameObject)
            {
                body.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>Moves the bodies, then sends enter and exit messages for boxes that began or ceased to overlap.</summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>().Where(r => !r.isKinematic))
            {
                rb.Integrate(dt);
            }
            Collider[] all = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
            {
                for (int j = i + 1; j < all.Length; j++)
                {
                    Rigidbody ra = all[i].attachedRigidbody, rb = all[j].attachedRigidbody;
                    // Any attached body counts, kinematic or not, whereas Unity sends
                    // OnCollisionEnter only when at least one of the two bodies is non-kinematic.
                    if ((ra != null || rb != null) && ra != rb && Overlap(all[i], all[j]))
                    {
                        now.Add((all[i], all[j]));
                    }
                }
            }
            foreach (var (a, b) in now.Where(p => !contacts.Contains(p)).ToArray())
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, "OnTriggerEnter", b);
                    Send(b, "OnTriggerEnter", a);
                }
                else
                {
                    Vector3 va = a.attachedRigidbody?.velocity ?? Vector3.zero, vb = b.attachedRigidbody?.velocity ?? Vector3.zero;
                    Send(a, "OnCollisionEnter", new Collision { collider = b, relativeVelocity = va - vb });
                    Send(b, "OnCollisionEnter", new Collision { collider = a, relativeVelocity = vb - va });
                }
            }
            // Only pairs with a trigger get an exit message, and no Stay messages are sent at all;
            // Unity also sends OnCollisionExit, OnTriggerStay and OnCollisionStay.
            foreach (var (a, b) in contacts.Where(p => !now.Contains(p) && p.Item1 && p.Item2 && (p.Item1.isTrigger || p.Item2.isTrigger)).ToArray())
            {
                Send(a, "OnTriggerExit", b);
                Send(b, "OnTriggerExit", a);
            }
            contacts.Clear();
            contacts.UnionWith(now);
        }
    }
}
