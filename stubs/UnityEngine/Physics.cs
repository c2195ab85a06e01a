// Stand-in for the Unity engine (UnityEngine.Physics, Ray, RaycastHit): plain headless version for running the game's scripts.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 dir;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            dir = direction.normalized;
        }

        public Vector3 origin { get; set; }

        public Vector3 direction
        {
            get { return dir; }
            set { dir = value.normalized; }
        }

        public Vector3 GetPoint(float distance)
        {
            return origin + dir * distance;
        }

        public override string ToString()
        {
            return "Origin: " + origin + ", Dir: " + dir;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    // Rays against enabled Box and Sphere colliders on active objects; bodies move by velocity and gravity;
    // trigger messages for overlapping colliders when one of them carries a Rigidbody.
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = -1;

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        // Nearest first.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(layerMask))
            {
                RaycastHit hit;
                if (c.Raycast(ray, out hit, maxDistance))
                {
                    hits.Add(hit);
                }
            }
            // Unity's RaycastAll returns hits in no guaranteed order. This stub sorts them by
            // distance, so the order that callers see here is one Unity does not promise.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        static List<Collider> Colliders(int layerMask = AllLayers)
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Engine.scene)
            {
                if ((layerMask & (1 << go.layer)) != 0 && go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is Collider && ((Collider)c).enabled)
                        {
                            list.Add((Collider)c);
                        }
                    }
                }
            }
            return list;
        }

        internal static void Simulate(float dt)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                Rigidbody body = go.GetComponent<Rigidbody>();
                if (body != null && go.activeInHierarchy)
                {
                    body.Step(dt);
                }
            }
            List<Collider> all = Colliders();
            Rigidbody[] bodies = all.ConvertAll(c => c.attachedRigidbody).ToArray();
            Collider.Shape?[] shapes = new Collider.Shape?[all.Count];
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = 0; j < all.Count && bodies[i] != null; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Pairs where neither collider is a trigger are skipped. Solid colliders in
                    // this stub therefore never push each other apart and never get OnCollision
                    // messages, while Unity gives both.
                    if ((a.isTrigger || b.isTrigger) && bodies[i] != bodies[j] && (bodies[j] == null || a.id < b.id)
                        && Collider.Overlap(shapes[i] ?? (shapes[i] = a.GetShape()).Value, shapes[j] ?? (shapes[j] = b.GetShape()).Value))
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach (var pair in now)
            {
                Notify(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            }
            foreach (var pair in touching)
            {
                if (!now.Contains(pair) && pair.Item1 && pair.Item2)
                {
                    Notify(pair, "OnTriggerExit");
                }
            }
            touching = now;
        }

        static void Notify((Collider a, Collider b) pair, string message)
        {
            Send(pair.a, pair.b, message);
            Send(pair.b, pair.a, message);
        }

        static void Send(Collider self, Collider other, string message)
        {
            Engine.SendMessage(self.gameObject, message, other);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
            {
                Engine.SendMessage(body.gameObject, message, other);
            }
        }

        internal static void Reset()
        {
            touching.Clear();
            gravity = new Vector3(0f, -9.81f, 0f);
        }
    }
}
