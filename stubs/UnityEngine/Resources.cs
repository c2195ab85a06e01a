// Stand-in for the Unity engine (UnityEngine.Resources): builds prefabs from the view files under EngineHost.resourcesRoot.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    // A view: one line a GameObject, indented two spaces a level: Name Component... key=value...
    // A value "@a/b" refers to an object of the view; any other value of an Object field is a resource path.
    // A file whose only line is "asset TypeName" is a plain asset. When <path>.txt is missing, the file of that
    // folder whose name has '%' for any text and matches (longest literal part first) serves it.
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static List<Type> types;
        static Dictionary<string, Type> componentTypes;

        public static Object Load(string path)
        {
            Object o;
            if (!cache.TryGetValue(path, out o))
            {
                cache[path] = o = Read(path);
            }
            return o;
        }

        public static Object Load(string path, Type type)
        {
            Object o = Load(path);
            if (o is GameObject && typeof(Component).IsAssignableFrom(type))
            {
                return ((GameObject)o).GetComponent(type);
            }
            return type.IsInstanceOfType(o) ? o : null;
        }

        internal static void Clear()
        {
            cache.Clear();
            types = null;
            componentTypes = null;
        }

        // Types of the game and the stand-ins (the Game assembly is loaded if nobody has yet).
        internal static List<Type> AllTypes()
        {
            if (types == null)
            {
                try
                {
                    Assembly.Load("Game");
                }
                catch (Exception)
                {
                }
                types = new List<Type>();
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    string n = a.GetName().Name;
                    if (a.IsDynamic || n.StartsWith("System") || n.StartsWith("Microsoft") || n == "mscorlib" || n == "netstandard")
                    {
                        continue;
                    }
                    try
                    {
                        types.AddRange(a.GetTypes());
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types.AddRange(e.Types.Where(t => t != null));
                    }
                }
            }
            return types;
        }

        static string Find(string path)
        {
            string file = Path.Combine(EngineHost.resourcesRoot, path + ".txt");
            if (File.Exists(file))
            {
                return file;
            }
            string dir = Path.GetDirectoryName(file);
            string want = Path.GetFileName(path);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            return Directory.GetFiles(dir, "*%*.txt")
                .Where(f => Regex.IsMatch(want, "^" + string.Join(".*", Path.GetFileNameWithoutExtension(f).Split('%').Select(Regex.Escape)) + "$"))
                .OrderByDescending(f => Path.GetFileName(f).Length - Path.GetFileName(f).Count(ch => ch == '%'))
                .FirstOrDefault();
        }

        static Object Read(string path)
        {
            string file = Find(path);
            if (file == null)
            {
                return null;
            }
            string name = Path.GetFileName(path);
            string[] raw = File.ReadAllLines(file).Where(l => l.Trim().Length > 0 && !l.TrimStart().StartsWith("#")).ToArray();
            string[][] lines = raw.Select(Tokens).ToArray();
            if (lines.Length == 1 && lines[0].Length == 2 && lines[0][0] == "asset")
            {
                // A plain asset is made with the type's constructor and given only its name, so it
                // carries no data, unlike a Unity asset, which is loaded with its serialized
                // contents.
                Object asset = (Object)Activator.CreateInstance(AllTypes().First(t => t.Name == lines[0][1] && typeof(Object).IsAssignableFrom(t)), true);
                asset.name = name;
                return asset;
            }
            List<GameObject> stack = new List<GameObject>();
            GameObject root = null;
            var settings = new List<(GameObject go, List<Component> comps, string key, string value)>();
            for (int i = 0; i < raw.Length; i++)
            {
                int depth = Math.Min((raw[i].Length - raw[i].TrimStart().Length) / 2, stack.Count);
                GameObject go = new GameObject(lines[i][0], false);
                if (depth > 0)
                {
                    go.tr.SetParent(stack[depth - 1].tr, false);
                }
                stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(go);
                root = root ?? go;
                List<Component> comps = new List<Component>();
                foreach (string token in lines[i].Skip(1))
                {
                    int eq = token.IndexOf('=');
                    componentTypes = componentTypes ?? AllTypes().Where(t => typeof(Component).IsAssignableFrom(t)).GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());
                    Type type = eq >= 0 ? null : componentTypes.GetValueOrDefault(token);
                    if (eq >= 0)
                    {
                        settings.Add((go, comps, token.Substring(0, eq), token.Substring(eq + 1)));
                    }
                    else if (type == null)
                    {
                        Debug.LogError(file + ": unknown component " + token);
                    }
                    else
                    {
                        // A component added already by a RequireComponent of this line is reused.
                        Component added = go.components.FirstOrDefault(k => type.IsInstanceOfType(k) && !comps.Contains(k));
                        comps.Add(added ?? go.AddComponent(type));
                    }
                }
            }
            // Only a view matched by a '%' pattern takes the requested name for its root;
            // otherwise the root keeps the name from the view's first line, whereas in Unity a
            // loaded prefab's root carries the asset's own name.
            if (root != null && Path.GetFileNameWithoutExtension(file).Contains("%"))
            {
                root.name = name;
            }
            foreach (var s in settings)
            {
                try
                {
                    Apply(root, s.go, s.comps, s.key, s.value);
                }
                catch (Exception e)
                {
                    Debug.LogError(file + ": " + s.go.name + " " + s.key + "=" + s.value + ": " + e.Message);
                }
            }
            return root;
        }

        static string[] Tokens(string line)
        {
            return Regex.Matches(line.Trim(), "(?:\"[^\"]*\"|[^\\s\"])+").Select(m => m.Value.Replace("\"", "")).ToArray();
        }

        static void Apply(GameObject root, GameObject go, List<Component> comps, string key, string value)
        {
            switch (key)
            {
                case "active": go.activeFlag = bool.Parse(value); return;
                case "tag": go.tag = value; return;
                case "layer": go.layer = int.Parse(value); return;
                case "pos": go.tr.lp = (Vector3)Convert(root, value, typeof(Vector3)); return;
                case "rot": go.tr.lr = Quaternion.Euler((Vector3)Convert(root, value, typeof(Vector3))); return;
                case "scale": go.tr.ls = (Vector3)Convert(root, value, typeof(Vector3)); return;
            }
            int dot = key.IndexOf('.');
            string typeName = key.Substring(0, Math.Max(dot, 0)), member = key.Substring(dot + 1);
            Component c = comps.FirstOrDefault(k => IsNamed(k.GetType(), typeName));
            if (c == null)
            {
                throw new ArgumentException("no component " + typeName + " on this line");
            }
            FieldInfo f = c.GetType().GetField(member, BindingFlags.Public | BindingFlags.Instance);
            PropertyInfo p = c.GetType().GetProperties().FirstOrDefault(x => x.Name == member && x.CanWrite);
            if (f != null)
            {
                f.SetValue(c, Convert(root, value, f.FieldType));
            }
            else if (p != null)
            {
                p.SetValue(c, Convert(root, value, p.PropertyType));
            }
            else
            {
                throw new ArgumentException("no public field or property " + member);
            }
        }

        static bool IsNamed(Type t, string name)
        {
            return t != null && (t.Name == name || IsNamed(t.BaseType, name));
        }

        static object Convert(GameObject root, string value, Type type)
        {
            Type item = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (item != null)
            {
                string[] parts = value.Length == 0 ? new string[0] : value.Split(';');
                System.Collections.IList list = type.IsArray ? Array.CreateInstance(item, parts.Length) : (System.Collections.IList)Activator.CreateInstance(type);
                for (int i = 0; i < parts.Length; i++)
                {
                    object v = Convert(root, parts[i], item);
                    if (type.IsArray)
                    {
                        list[i] = v;
                    }
                    else
                    {
                        list.Add(v);
                    }
                }
                return list;
            }
            if (value.StartsWith("@"))
            {
                Transform t = value.Length == 1 ? root.tr : root.tr.Find(value.Substring(1));
                if (t == null)
                {
                    throw new ArgumentException("no object " + value);
                }
                return type == typeof(GameObject) ? t.go : type == typeof(Transform) ? t : type.IsAssignableFrom(typeof(GameObject)) ? t.go : (object)t.go.GetComponent(type);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return Load(value, type) ?? throw new ArgumentException("no resource " + value);
            }
            float[] n = value.Split(',').Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f).Concat(new[] { 0f, 0f, 1f }).ToArray();
            return type == typeof(Vector3) ? new Vector3(n[0], n[1], n[2])
                : type == typeof(Vector2) ? new Vector2(n[0], n[1])
                : type == typeof(Color) ? new Color(n[0], n[1], n[2], value.Split(',').Length > 3 ? n[3] : 1f)
                : type.IsEnum ? Enum.Parse(type, value)
                : type == typeof(string) || type == typeof(object) ? value
                : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
