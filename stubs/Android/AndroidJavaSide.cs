/*
 * Stand-in for the Java side of the Android app (no Java VM): the engine stand-in's
 * AndroidJavaObject / AndroidJavaClass hand every construction, call and field access here
 * (UnityEngine.IAndroidJavaBridge). Each Java class the game names is a C# class of the same full
 * name in stubs/Android (com.unity3d.player.UnityPlayer, the app's activity, android.content.Intent,
 * java.io.File, android.net.Uri, com.tencent.msdk.tools.Logger), whose members carry the Java
 * names; calls are found on it by name and arguments, as JNI finds them.
 */
using System;
using System.Reflection;
using UnityEngine;

public class AndroidJavaSide : IAndroidJavaBridge
{
    public object Create(string className, object[] args)
    {
        Type type = JavaClass(className);
        if (type == null)
        {
            return null;
        }
        args = Unwrap(args);
        foreach (ConstructorInfo ctor in type.GetConstructors())
        {
            if (Fits(ctor.GetParameters(), args))
            {
                return ctor.Invoke(args);
            }
        }
        Debug.LogError("AndroidJavaObject: no constructor of " + className + " takes " + args.Length + " arguments");
        return null;
    }

    public object Call(string className, object javaObject, string methodName, Type returnType, object[] args)
    {
        Type type = javaObject != null ? javaObject.GetType() : JavaClass(className);
        if (type == null)
        {
            return null;
        }
        args = Unwrap(args);
        BindingFlags flags = BindingFlags.Public | (javaObject != null ? BindingFlags.Instance : BindingFlags.Static);
        foreach (MethodInfo method in type.GetMethods(flags))
        {
            if (method.Name == methodName && Fits(method.GetParameters(), args))
            {
                return method.Invoke(javaObject, args);
            }
        }
        Debug.LogError("AndroidJavaObject: no method " + methodName + " with " + args.Length + " arguments in " + type.FullName);
        return null;
    }

    public object GetField(string className, object javaObject, string fieldName, Type fieldType)
    {
        Type type = javaObject != null ? javaObject.GetType() : JavaClass(className);
        if (type == null)
        {
            return null;
        }
        BindingFlags flags = BindingFlags.Public | (javaObject != null ? BindingFlags.Instance : BindingFlags.Static);
        FieldInfo field = type.GetField(fieldName, flags);
        if (field != null)
        {
            return field.GetValue(javaObject);
        }
        PropertyInfo property = type.GetProperty(fieldName, flags);
        if (property != null)
        {
            return property.GetValue(javaObject, null);
        }
        Debug.LogError("AndroidJavaObject: no field " + fieldName + " in " + type.FullName);
        return null;
    }

    public void SetField(string className, object javaObject, string fieldName, object value)
    {
        Type type = javaObject != null ? javaObject.GetType() : JavaClass(className);
        if (type == null)
        {
            return;
        }
        BindingFlags flags = BindingFlags.Public | (javaObject != null ? BindingFlags.Instance : BindingFlags.Static);
        FieldInfo field = type.GetField(fieldName, flags);
        if (field == null)
        {
            Debug.LogError("AndroidJavaObject: no field " + fieldName + " in " + type.FullName);
            return;
        }
        field.SetValue(javaObject, value is AndroidJavaObject ? ((AndroidJavaObject)value).JavaObject : value);
    }

    /// <summary>
    /// The class of that Java name, or null (ClassNotFoundException) when the app has none.
    /// </summary>
    private static Type JavaClass(string className)
    {
        Type type = typeof(AndroidJavaSide).Assembly.GetType(className);
        if (type == null || !(className.StartsWith("com.") || className.StartsWith("java.") || className.StartsWith("android.")))
        {
            Debug.LogError("AndroidJavaObject: no Java class " + className);
            return null;
        }
        return type;
    }

    /// <summary>
    /// An AndroidJavaObject argument stands for its Java object.
    /// </summary>
    private static object[] Unwrap(object[] args)
    {
        object[] unwrapped = new object[args == null ? 0 : args.Length];
        for (int i = 0; i < unwrapped.Length; i++)
        {
            AndroidJavaObject javaObject = args[i] as AndroidJavaObject;
            unwrapped[i] = javaObject != null ? javaObject.JavaObject : args[i];
        }
        return unwrapped;
    }

    private static bool Fits(ParameterInfo[] parameters, object[] args)
    {
        if (parameters.Length != args.Length)
        {
            return false;
        }
        for (int i = 0; i < args.Length; i++)
        {
            Type type = parameters[i].ParameterType;
            if (args[i] == null ? type.IsValueType : !type.IsInstanceOfType(args[i]))
            {
                return false;
            }
        }
        return true;
    }
}
