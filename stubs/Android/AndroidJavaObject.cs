// Stand-in for Unity's Android JNI bridge (UnityEngine.AndroidJavaObject/AndroidJavaClass): Java classes map to C# stand-ins by full name, calls go by reflection.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>Wraps a C# stand-in object; Call invokes its public method of that name and argument count.</summary>
    public class AndroidJavaObject : IDisposable
    {
        internal object instance;
        internal Type type;

        internal AndroidJavaObject() { }

        internal AndroidJavaObject(object instance)
        {
            this.instance = instance;
            type = instance?.GetType();
        }

        public void Call(string methodName, params object[] args) => Invoke(methodName, args);

        public ReturnType Call<ReturnType>(string methodName, params object[] args) => Convert<ReturnType>(Invoke(methodName, args));

        /// <summary>Value of the public static field or property of that name.</summary>
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;
            FieldInfo f = type.GetField(fieldName, flags);
            PropertyInfo p = f == null ? type.GetProperty(fieldName, flags) : null;
            if (f == null && p == null)
                throw new MissingFieldException(type.FullName, fieldName);
            return Convert<FieldType>(f != null ? f.GetValue(null) : p.GetValue(null));
        }

        public void Dispose() { }

        object Invoke(string methodName, object[] args)
        {
            args = args ?? new object[0];
            if (instance == null) throw new NullReferenceException("AndroidJavaObject: no object to call " + methodName + " on");
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
            {
                if (m.Name != methodName || m.GetParameters().Length != args.Length) continue;
                try { return m.Invoke(m.IsStatic ? null : instance, args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            }
            throw new MissingMethodException(type.FullName, methodName);
        }

        static T Convert<T>(object value)
        {
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
                return value == null ? default(T) : (T)(object)(value as AndroidJavaObject ?? new AndroidJavaObject(value));
            if (value == null) return default(T);
            if (value is T t) return t;
            return (T)System.Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>A Java class: the C# type of the same full name in the stand-in assembly.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            type = typeof(AndroidJavaClass).Assembly.GetType(className);
            if (type == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
        }
    }
}
