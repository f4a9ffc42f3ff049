// Stand-in for the Unity engine (UnityEngine.dll): AndroidJavaObject and AndroidJavaClass. There is no Java VM:
// each call goes to the stand-in of the app's Java half (an IAndroidJavaBridge), which answers as that code does.
using System;
using System.Reflection;

namespace UnityEngine
{
    // Not engine API: what the stand-in of the app's Java half implements. The first loaded class implementing it
    // is used unless EngineHost.JavaBridge is set.
    public interface IAndroidJavaBridge
    {
        // The Java-side object behind `new AndroidJavaObject(className, args)`.
        object Create(string className, object[] args);
        // A method call; javaObject is null for a static call on className.
        object Call(string className, object javaObject, string methodName, Type returnType, object[] args);
        // A field read; javaObject is null for a static field of className.
        object GetField(string className, object javaObject, string fieldName, Type fieldType);
        void SetField(string className, object javaObject, string fieldName, object value);
    }

    public class AndroidJavaObject : IDisposable
    {
        internal readonly string m_className;
        internal object m_javaObject;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_className = className;
            IAndroidJavaBridge bridge = Bridge;
            if (bridge != null) m_javaObject = bridge.Create(className, Unwrap(args));
        }

        internal AndroidJavaObject(string className, object javaObject, bool wrap)
        {
            m_className = className;
            m_javaObject = javaObject;
        }

        // The Java-side object (not engine API).
        public object JavaObject { get { return m_javaObject; } }
        public string JavaClassName { get { return m_className; } }

        private static IAndroidJavaBridge s_found;

        internal static IAndroidJavaBridge Bridge
        {
            get
            {
                if (EngineHost.JavaBridge != null) return EngineHost.JavaBridge;
                if (s_found != null) return s_found;
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = asm.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (Type t in types)
                        if (t != null && !t.IsAbstract && !t.IsInterface && typeof(IAndroidJavaBridge).IsAssignableFrom(t))
                        {
                            s_found = (IAndroidJavaBridge)Activator.CreateInstance(t, true);
                            return s_found;
                        }
                }
                Debug.LogWarning("AndroidJavaObject: no Java side is present");
                return null;
            }
        }

        private static object[] Unwrap(object[] args)
        {
            if (args == null) return new object[0];
            object[] r = new object[args.Length];
            for (int i = 0; i < args.Length; i++) r[i] = args[i];
            return r;
        }

        private static object Convert(object value, Type type)
        {
            if (type == null || type == typeof(void)) return null;
            if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value)) return value;
            // the Java side's object for a Java object: its class stands for the Java class
            if (type == typeof(AndroidJavaObject)) return new AndroidJavaObject(value.GetType().FullName, value, true);
            return System.Convert.ChangeType(value, type);
        }

        protected virtual object Target { get { return m_javaObject; } }

        public void Call(string methodName, params object[] args)
        {
            IAndroidJavaBridge b = Bridge;
            if (b != null) b.Call(m_className, Target, methodName, typeof(void), Unwrap(args));
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            IAndroidJavaBridge b = Bridge;
            object r = b == null ? null : b.Call(m_className, Target, methodName, typeof(ReturnType), Unwrap(args));
            return (ReturnType)Convert(r, typeof(ReturnType));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            IAndroidJavaBridge b = Bridge;
            if (b != null) b.Call(m_className, null, methodName, typeof(void), Unwrap(args));
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            IAndroidJavaBridge b = Bridge;
            object r = b == null ? null : b.Call(m_className, null, methodName, typeof(ReturnType), Unwrap(args));
            return (ReturnType)Convert(r, typeof(ReturnType));
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            IAndroidJavaBridge b = Bridge;
            object r = b == null ? null : b.GetField(m_className, Target, fieldName, typeof(FieldType));
            return (FieldType)Convert(r, typeof(FieldType));
        }

        public void Set<FieldType>(string fieldName, FieldType val)
        {
            IAndroidJavaBridge b = Bridge;
            if (b != null) b.SetField(m_className, Target, fieldName, val);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            IAndroidJavaBridge b = Bridge;
            object r = b == null ? null : b.GetField(m_className, null, fieldName, typeof(FieldType));
            return (FieldType)Convert(r, typeof(FieldType));
        }

        public void SetStatic<FieldType>(string fieldName, FieldType val)
        {
            IAndroidJavaBridge b = Bridge;
            if (b != null) b.SetField(m_className, null, fieldName, val);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, null, true) { }

        // A class object has no instance: its calls are static ones.
        protected override object Target { get { return null; } }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
    }
}
