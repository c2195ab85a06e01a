// Stand-in for the Unity engine (UnityEngine.AndroidJavaObject, AndroidJavaClass): hands each call to the stand-in class marked [JavaClass] with that Java class name.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal readonly Type type;
        internal readonly object instance;

        // A new instance: the constructor with as many parameters as arguments, else the parameterless one.
        public AndroidJavaObject(string className, params object[] args) : this(className)
        {
            args = Unwrap(args);
            // Picks by parameter count alone and falls back to the parameterless constructor,
            // ignoring the arguments, where Unity picks by the JNI signature of the argument
            // types.
            ConstructorInfo ctor = Array.Find(type.GetConstructors(), c => c.GetParameters().Length == args.Length)
                ?? type.GetConstructor(Type.EmptyTypes);
            if (ctor == null)
            {
                throw new AndroidJavaException("java.lang.NoSuchMethodError: no constructor of " + className);
            }
            instance = ctor.Invoke(BindingFlags.DoNotWrapExceptions, null, ctor.GetParameters().Length == 0 ? null : args, null);
        }

        internal AndroidJavaObject(string className)
        {
            foreach (Type t in Resources.AllTypes())
            {
                JavaClassAttribute a = t.GetCustomAttribute<JavaClassAttribute>();
                if (a != null && a.name == className)
                {
                    type = t;
                }
            }
            if (type == null)
            {
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            }
        }

        AndroidJavaObject(object instance)
        {
            this.instance = instance;
            type = instance.GetType();
        }

        static object[] Unwrap(object[] args)
        {
            args = args ?? new object[0];
            return Array.ConvertAll(args, a => a is AndroidJavaObject ? ((AndroidJavaObject)a).instance : a);
        }

        static T Wrap<T>(object result)
        {
            if (result == null)
            {
                return default(T);
            }
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(result);
            }
            return result is T ? (T)result : (T)Convert.ChangeType(result, typeof(T));
        }

        object Invoke(string methodName, object[] args)
        {
            args = Unwrap(args);
            MethodInfo m = Array.Find(type.GetMethods(BindingFlags.Public | BindingFlags.Instance), x => x.Name == methodName && x.GetParameters().Length == args.Length);
            if (m == null)
            {
                throw new AndroidJavaException("java.lang.NoSuchMethodError: " + type.Name + "." + methodName);
            }
            return m.Invoke(instance, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Wrap<T>(Invoke(methodName, args));
        }

        // A public static field or property of the class.
        public T GetStatic<T>(string fieldName)
        {
            FieldInfo f = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
            PropertyInfo p = type.GetProperty(fieldName, BindingFlags.Public | BindingFlags.Static);
            if (f == null && p == null)
            {
                throw new AndroidJavaException("java.lang.NoSuchFieldError: " + type.Name + "." + fieldName);
            }
            return Wrap<T>(f != null ? f.GetValue(null) : p.GetValue(null));
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
