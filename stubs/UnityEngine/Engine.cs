// Stand-in for the Unity engine (the player loop behind UnityEngine's objects): plain headless version for running the game's scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // Scene list, life cycle messages, destruction, cloning, Invoke and coroutines.
    internal static class Engine
    {
        /// <summary>
        /// Frame hands this to Time.Advance, so each frame moves game time by a fixed 1/30 s (about
        /// 0.0333 s), however long the frame takes to run; Unity advances by the real time the
        /// frame took.
        /// </summary>
        internal const float Step = 1f / 30f;

        class InvokeCall
        {
            public MonoBehaviour mb;
            public string method;
            public float at;
        }

        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, bool), (MethodInfo, ParameterInfo[])> methods = new Dictionary<(Type, string, bool), (MethodInfo, ParameterInfo[])>();
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

        internal static void Clear()
        {
            foreach (GameObject go in SceneObjects())
            {
                if (go.transform.par == null)
                {
                    DestroyNow(go);
                }
            }
            scene.Clear();
            doomed.Clear();
            invokes.Clear();
            coroutines.Clear();
        }

        internal static GameObject[] SceneObjects()
        {
            return scene.FindAll(g => !g.destroyed).ToArray();
        }

        internal static void EnterScene(GameObject go)
        {
            go.inScene = true;
            scene.Add(go);
        }

        // ---------------------------------------------------------------- messages

        static MethodInfo FindMethod(Type type, string name, bool hasArg)
        {
            return Find(type, name, hasArg).method;
        }

        // The method of that name, preferring the one taking an argument when there is one; cached per type.
        static (MethodInfo method, ParameterInfo[] parameters) Find(Type type, string name, bool hasArg)
        {
            var key = (type, name, hasArg);
            if (methods.TryGetValue(key, out var cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name == name && n <= 1 && (found == null || n == (hasArg ? 1 : 0)))
                    {
                        found = m;
                    }
                }
            }
            return methods[key] = (found, found?.GetParameters());
        }

        internal static bool HasMethod(Object target, string name)
        {
            return FindMethod(target.GetType(), name, false) != null;
        }

        // Calls a method by name at any access level.
        internal static object CallMethod(Object target, string name, object arg, bool hasArg)
        {
            var (m, ps) = Find(target.GetType(), name, hasArg);
            if (m == null)
            {
                return null;
            }
            try
            {
                object a = ps.Length == 0 ? null : arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null);
                return m.Invoke(target, ps.Length == 0 ? null : new[] { a });
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
                return null;
            }
        }

        // A life cycle message; one that returns an IEnumerator starts as a coroutine.
        internal static void Message(Behaviour b, string name)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null && FindMethod(mb.GetType(), name, false) != null)
            {
                // Any message that returns an IEnumerator becomes a coroutine here, including
                // Awake, OnEnable and OnDestroy. Unity runs only some messages, such as Start, as
                // coroutines.
                IEnumerator routine = CallMethod(mb, name, null, false) as IEnumerator;
                if (routine != null)
                {
                    StartCoroutine(mb, routine);
                }
            }
        }

        internal static bool SendMessage(GameObject go, string name, object value)
        {
            bool any = false;
            if (go.destroyed || !go.activeInHierarchy)
            {
                return false;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed && FindMethod(c.GetType(), name, value != null) != null)
                {
                    any = true;
                    CallMethod(c, name, value, value != null);
                }
            }
            return any;
        }

        // ---------------------------------------------------------------- active state

        internal static void Wake(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || b.destroyed)
            {
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                Message(b, "Awake");
            }
            if (b.enabledFlag && !b.live && !b.destroyed && b.go.activeInHierarchy)
            {
                b.live = true;
                Message(b, "OnEnable");
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    Wake(c);
                }
            }
            foreach (Transform child in go.tr.kids.ToArray())
            {
                if (child.go.activeFlag && go.activeInHierarchy)
                {
                    Activate(child.go);
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null && b.live)
                {
                    b.live = false;
                    Message(b, "OnDisable");
                }
            }
            foreach (Coroutine co in coroutines)
            {
                if (co.owner.go == go)
                {
                    co.done = true;
                }
            }
            foreach (Transform child in go.tr.kids.ToArray())
            {
                Deactivate(child.go);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.go == null || !b.go.inScene || !b.awoken || !b.go.activeInHierarchy)
            {
                return;
            }
            if (b.enabledFlag && !b.live)
            {
                b.live = true;
                Message(b, "OnEnable");
            }
            else if (!b.enabledFlag && b.live)
            {
                b.live = false;
                Message(b, "OnDisable");
            }
        }

        // ---------------------------------------------------------------- destruction

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (Object.Alive(obj))
            {
                doomed.Add((obj, Time.time + delay));
            }
        }

        static void DestroyDue()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (var d in doomed.ToArray())
                {
                    if (Time.Reached(d.at))
                    {
                        doomed.Remove(d);
                        DestroyNow(d.obj);
                        any = true;
                    }
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj))
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component c = obj as Component;
            if (go != null)
            {
                if (go.inScene && go.activeInHierarchy)
                {
                    Deactivate(go);
                }
                Kill(go);
                if (go.tr.par != null)
                {
                    go.tr.par.kids.Remove(go.tr);
                    go.tr.par = null;
                }
            }
            else if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (c != null)
            {
                Behaviour b = c as Behaviour;
                if (b != null && b.live)
                {
                    b.live = false;
                    Message(b, "OnDisable");
                }
                KillComponent(c);
                c.go.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void Kill(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                KillComponent(c);
            }
            foreach (Transform child in go.tr.kids.ToArray())
            {
                Kill(child.go);
            }
            go.destroyed = true;
            scene.Remove(go);
        }

        static void KillComponent(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            Behaviour b = c as Behaviour;
            if (b != null && b.awoken)
            {
                Message(b, "OnDestroy");
            }
            c.destroyed = true;
            invokes.RemoveAll(i => i.mb == c);
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == c)
                {
                    co.done = true;
                }
            }
        }

        // ---------------------------------------------------------------- cloning

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!Object.Alive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src == null)
            {
                Object copy = original.CloneRaw();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = Clone(src, map);
            root.name = src.name + "(Clone)";
            if (position.HasValue)
            {
                root.tr.position = position.Value;
                root.tr.rotation = rotation.Value;
            }
            AddToScene(root);
            return map[original];
        }

        // Copies a tree out of the scene: fields as Unity serializes them (values, strings, references remapped
        // into the copy, arrays and lists copied); other reference fields start as the constructor leaves them.
        internal static GameObject Clone(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject root = CopyTree(src, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Value is Component && !(pair.Value is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            return root;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, false);
            go.layer = src.layer;
            go.tag = src.tag;
            go.activeFlag = src.activeFlag;
            go.tr.lp = src.tr.lp;
            go.tr.lr = src.tr.lr;
            go.tr.ls = src.tr.ls;
            map[src] = go;
            map[src.tr] = go.tr;
            if (parent != null)
            {
                go.tr.par = parent;
                parent.kids.Add(go.tr);
            }
            foreach (Component c in src.components)
            {
                if (!(c is Transform))
                {
                    Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.go = go;
                    if (c is Behaviour)
                    {
                        ((Behaviour)copy).enabledFlag = ((Behaviour)c).enabledFlag;
                    }
                    go.components.Add(copy);
                    map[c] = copy;
                }
            }
            foreach (Transform child in src.tr.kids)
            {
                CopyTree(child.go, go.tr, map);
            }
            return go;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            Type type = from.GetType();
            if (!fields.TryGetValue(type, out FieldInfo[] list))
            {
                List<FieldInfo> all = new List<FieldInfo>();
                for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    // Private fields are taken too, and so are fields marked non-serialized, so
                    // Instantiate here copies values that Unity would leave at their initial
                    // values. Unity copies only serialized fields.
                    all.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                }
                fields[type] = list = all.ToArray();
            }
            foreach (FieldInfo f in list)
            {
                object v = f.GetValue(from);
                if (v is Array && !(v is string))
                {
                    Array a = (Array)((Array)v).Clone();
                    for (int i = 0; i < a.Length; i++)
                    {
                        a.SetValue(Remap(a.GetValue(i), map), i);
                    }
                    f.SetValue(to, a);
                }
                else if (v != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                {
                    IList l = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object item in (IList)v)
                    {
                        l.Add(Remap(item, map));
                    }
                    f.SetValue(to, l);
                }
                else if (v == null || v is string || v is Object || f.FieldType.IsValueType)
                {
                    f.SetValue(to, Remap(v, map));
                }
            }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            return (object)o != null && map.TryGetValue(o, out Object copy) ? copy : v;
        }

        // All roots join the scene before the first Awake runs, as a loaded scene does.
        internal static void AddToScene(params GameObject[] roots)
        {
            foreach (GameObject root in roots)
            {
                Enter(root);
            }
            foreach (GameObject root in roots)
            {
                if (root.activeFlag && !root.destroyed)
                {
                    Activate(root);
                }
            }
        }

        static void Enter(GameObject go)
        {
            EnterScene(go);
            foreach (Transform child in go.tr.kids)
            {
                Enter(child.go);
            }
        }

        // ---------------------------------------------------------------- Invoke

        internal static void AddInvoke(MonoBehaviour mb, string method, float delay)
        {
            invokes.Add(new InvokeCall { mb = mb, method = method, at = Time.time + delay });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            invokes.RemoveAll(i => i.mb == mb && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeCall i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || !Time.Reached(i.at))
                {
                    continue;
                }
                invokes.Remove(i);
                if (!HasMethod(i.mb, i.method))
                {
                    Debug.LogError("Trying to Invoke method: " + i.mb.GetType().Name + "." + i.method + " couldn't be called.");
                    continue;
                }
                CallMethod(i.mb, i.method, null, false);
            }
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (!mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = mb };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    break;
                }
                if (!more)
                {
                    co.stack.Pop();
                    co.done = co.stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator)
                {
                    co.stack.Push((IEnumerator)top.Current);
                    continue;
                }
                co.wait = top.Current;
                co.frame = Time.frameCount;
                if (co.wait is WaitForSeconds)
                {
                    co.resumeAt = Time.time + ((WaitForSeconds)co.wait).seconds;
                }
                return;
            }
            // Whoever waits on this coroutine goes on at once.
            foreach (Coroutine waiting in coroutines.ToArray())
            {
                if (waiting.wait == co && !waiting.done)
                {
                    Advance(waiting);
                }
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && Ready(co, endOfFrame))
                {
                    Advance(co);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.wait;
            if (w is WaitForEndOfFrame || endOfFrame)
            {
                return w is WaitForEndOfFrame && endOfFrame;
            }
            if (co.frame == Time.frameCount)
            {
                return false;
            }
            if (w is WaitForSeconds)
            {
                return Time.Reached(co.resumeAt);
            }
            if (w is AsyncOperation)
            {
                return ((AsyncOperation)w).isDone;
            }
            if (w is WWW)
            {
                ((WWW)w).WaitDone();
                return true;
            }
            if (w is Coroutine)
            {
                return ((Coroutine)w).done;
            }
            return true;
        }

        // ---------------------------------------------------------------- the frame

        static void Pass(string message, bool startFirst)
        {
            foreach (GameObject go in scene.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b == null || !b.live || b.destroyed)
                    {
                        continue;
                    }
                    MonoBehaviour mb = b as MonoBehaviour;
                    if (mb == null)
                    {
                        if (message == "Update")
                        {
                            b.EngineUpdate();
                        }
                        continue;
                    }
                    if (!mb.started)
                    {
                        if (!startFirst)
                        {
                            continue;
                        }
                        mb.started = true;
                        Message(mb, "Start");
                        if (!mb.live || mb.destroyed)
                        {
                            continue;
                        }
                    }
                    if (message != null)
                    {
                        Message(mb, message);
                    }
                }
            }
        }

        internal static void Frame()
        {
            Application.LoadPending();
            Application.LoadPendingAsync();
            Time.Advance(Step);
            Pass(null, true);
            while (Time.Reached(Time.fixedTime + Time.fixedDeltaTime))
            {
                Time.BeginFixed();
                Pass("FixedUpdate", false);
                Physics.Simulate(Time.fixedDeltaTime);
                Time.EndFixed();
            }
            Pass("Update", true);
            RunInvokes();
            RunCoroutines(false);
            Pass("LateUpdate", false);
            RunCoroutines(true);
            DestroyDue();
            Application.LoadPending();
            Input.EndFrame();
        }
    }
}
