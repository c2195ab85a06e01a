// Stand-in for the Unity engine (UnityEngine.Collider, BoxCollider, SphereCollider, Rigidbody): plain headless version for running the game's scripts.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            float distance;
            Vector3 normal;
            if (!Hit(ray, out distance, out normal) || distance > maxDistance)
            {
                return false;
            }
            hitInfo = new RaycastHit { point = ray.GetPoint(distance), normal = normal, distance = distance, collider = this };
            return true;
        }

        // Entry distance along the ray (a ray starting inside does not hit), and the surface normal.
        internal virtual bool Hit(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            return false;
        }

        // World bounds: a box, and for a sphere its centre and radius.
        internal struct Shape
        {
            public Vector3 min;
            public Vector3 max;
            public Vector3 center;
            public float radius;
        }

        internal virtual Shape GetShape()
        {
            return new Shape { min = transform.position, max = transform.position, radius = -1f };
        }

        internal static bool Overlap(Shape a, Shape b)
        {
            if (a.radius >= 0f && b.radius >= 0f)
            {
                return Vector3.Distance(a.center, b.center) <= a.radius + b.radius;
            }
            if (a.radius >= 0f || b.radius >= 0f)
            {
                Shape s = a.radius >= 0f ? a : b, box = a.radius >= 0f ? b : a;
                return Vector3.Distance(s.center, Vector3.Min(Vector3.Max(s.center, box.min), box.max)) <= s.radius;
            }
            return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y && a.min.z <= b.max.z && a.max.z >= b.min.z;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        // Slab test in the collider's own space, so rotation and scale count.
        internal override bool Hit(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < min[i] || o[i] > max[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                if (Math.Min(t1, t2) > enter)
                {
                    enter = Math.Min(t1, t2);
                    axis = i;
                }
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            if (axis < 0 || enter > exit || enter < 0f)
            {
                return false;
            }
            Vector3 n = Vector3.zero;
            n[axis] = d[axis] > 0f ? -1f : 1f;
            distance = enter;
            normal = transform.TransformDirection(n).normalized;
            return true;
        }

        internal override Shape GetShape()
        {
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            Vector3 c = transform.TransformPoint(center);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                Vector3 p = transform.TransformPoint(corner);
                min = Vector3.Min(min, p);
                max = Vector3.Max(max, p);
            }
            return new Shape { min = min, max = max, center = c, radius = -1f };
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal override bool Hit(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 c = WorldCenter;
            float r = WorldRadius;
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction);
            float disc = b * b - (oc.sqrMagnitude - r * r);
            if (disc < 0f)
            {
                return false;
            }
            distance = -b - (float)Math.Sqrt(disc);
            if (distance < 0f)
            {
                return false;
            }
            normal = (ray.GetPoint(distance) - c).normalized;
            return true;
        }

        internal override Shape GetShape()
        {
            return new Shape { center = WorldCenter, radius = WorldRadius };
        }
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        /// <summary>
        /// Has no effect here, since Step only moves the position and never rotates the body; in
        /// Unity it stops physics from changing the rotation.
        /// </summary>
        public bool freezeRotation;
        public Vector3 velocity;
        Vector3 pending;

        // A force on a mass of 1, applied at the next physics step, as in Unity.
        public void AddForce(Vector3 force)
        {
            // Only Unity's default force mode exists here. The velocity gains force times the
            // fixed step, so a force of (0, 30, 0) with a 0.02 s step adds 0.6 upward at the next
            // Step.
            pending += force * Time.fixedDeltaTime;
        }

        internal void Step(float dt)
        {
            velocity += pending + (useGravity ? Physics.gravity * dt : Vector3.zero);
            pending = Vector3.zero;
            transform.position += velocity * dt;
        }
    }
}
