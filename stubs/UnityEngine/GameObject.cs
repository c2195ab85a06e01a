// Stand-in for the Unity engine (UnityEngine.GameObject): plain headless version for running the game's scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool activeFlag = true;
        internal bool inScene;
        internal bool keep;
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        // inScene false builds a prefab that stays out of the scene (no messages).
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            tr = new Transform();
            tr.go = this;
            components.Add(tr);
            if (inScene)
            {
                Engine.EnterScene(this);
            }
        }

        public Transform transform { get { return tr; } }
        public bool activeSelf { get { return activeFlag; } }

        public bool activeInHierarchy
        {
            get { return activeFlag && (tr.par == null || tr.par.go.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == activeFlag || destroyed)
            {
                return;
            }
            bool parentActive = tr.par == null || tr.par.go.activeInHierarchy;
            activeFlag = value;
            if (inScene && parentActive)
            {
                if (value)
                {
                    Engine.Activate(this);
                }
                else
                {
                    Engine.Deactivate(this);
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            // Only the first type named by each RequireComponent is added here. Unity also adds
            // the second and third types that the attribute can name.
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.m_Type0) == null)
                {
                    AddComponent(req.m_Type0);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (inScene && activeInHierarchy)
            {
                Engine.Wake(c);
            }
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T)
                {
                    list.Add((T)(object)c);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<Component> list = new List<Component>();
            Collect(this, c => c is T, includeInactive, list);
            return list.ConvertAll(c => (T)(object)c).ToArray();
        }

        static void Collect(GameObject go, Predicate<Component> match, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            list.AddRange(go.components.FindAll(match));
            foreach (Transform child in go.tr.kids)
            {
                Collect(child.go, match, includeInactive, list);
            }
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Engine.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                // The leading slash is trimmed away, so "/A/B" matches any B whose parent is A,
                // and "/B" matches any B. In Unity a leading slash requires the first name in the
                // path to be a root object.
                if (go.activeInHierarchy && (name.Contains("/") ? Matches(go.tr, name.TrimStart('/')) : go.name == name))
                {
                    return go;
                }
            }
            return null;
        }

        static bool Matches(Transform t, string path)
        {
            int slash = path.LastIndexOf('/');
            if (slash < 0)
            {
                return t.name == path;
            }
            return t.name == path.Substring(slash + 1) && t.par != null && Matches(t.par, path.Substring(0, slash));
        }
    }
}
