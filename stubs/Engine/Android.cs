// Plain stand-in for Unity's Java bridge (UnityEngine): CallStatic runs the public static method of the .NET class named like the Java class (stubs/AndroidPlugin.cs).
using System;
using System.Reflection;

namespace UnityEngine {
    public class AndroidJavaObject : IDisposable {
        readonly string className;
        readonly Type type;
        public AndroidJavaObject(string className) {
            this.className = className;
            type = typeof(AndroidJavaObject).Assembly.GetType(className);
        }
        public void CallStatic(string methodName, params object[] args) => Call(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Call(methodName, args) is T t ? t : default;
        object Call(string methodName, object[] args) {
            MethodInfo m = type?.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static);
            if (m != null) return m.Invoke(null, args);
            Debug.Log("[AndroidJavaClass] no " + className + "." + methodName);
            return null;
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
