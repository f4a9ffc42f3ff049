// Stand-in for the Unity engine (UnityEngine.dll): Object.Instantiate. Copies an object tree with its components
// and their serialized field values (public or [SerializeField]; arrays and lists element by element; value
// types by value); references into the copied tree point at the copies, references outside stay.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050 // the engine's serializer reads [Serializable] and [NonSerialized]

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags kFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, List<FieldInfo>> s_fieldCache = new Dictionary<Type, List<FieldInfo>>();
        /// <summary>
        /// The engine's serializer nests plain serializable classes down to ten levels, but this
        /// stub stops at seven, so deeper values come back null.
        /// </summary>
        private const int kMaxDepth = 7;

        private sealed class RefComparer : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }
            public int GetHashCode(object obj) { return RuntimeHelpers.GetHashCode(obj); }
        }

        // The serialized fields of a type, as the engine picks them: public or [SerializeField], not static,
        // readonly, const or [NonSerialized], of a type the engine can serialize.
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> list;
            if (s_fieldCache.TryGetValue(type, out list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(kFields))
                {
                    if (f.IsStatic || f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    if (!f.IsPublic && f.GetCustomAttributes(typeof(SerializeField), true).Length == 0) continue;
                    if (!IsSerializableType(f.FieldType)) continue;
                    list.Add(f);
                }
            }
            s_fieldCache[type] = list;
            return list;
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsGenericType || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsValueType) return t.Assembly == typeof(Object).Assembly || IsMarkedSerializable(t);
            return IsMarkedSerializable(t) && t != typeof(object);
        }

        private static bool IsMarkedSerializable(Type t)
        {
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        internal static object NewInstance(Type t)
        {
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        // The engine's serializer has no null for these: an empty string, array or list, a default object.
        internal static object DefaultFor(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return NewInstance(t);
            if (!t.IsValueType && !typeof(Object).IsAssignableFrom(t) && depth < kMaxDepth && IsSerializableType(t)) return NewInstance(t);
            return null;
        }

        private static object CopyValue(object value, Type type, Dictionary<object, object> map, int depth)
        {
            if (value == null) return DefaultFor(type, depth);
            Object uo = value as Object;
            if (uo != null || value is Object)
            {
                object mapped;
                return map.TryGetValue(value, out mapped) ? mapped : value;
            }
            Type vt = value.GetType();
            if (vt.IsPrimitive || vt.IsEnum || value is string || vt.IsValueType) return value;
            if (vt.IsArray)
            {
                Array src = (Array)value;
                Type et = vt.GetElementType();
                Array dst = Array.CreateInstance(et, src.Length);
                for (int i = 0; i < src.Length; i++) dst.SetValue(CopyValue(src.GetValue(i), et, map, depth + 1), i);
                return dst;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = vt.GetGenericArguments()[0];
                IList dst = (IList)NewInstance(vt);
                foreach (object o in (IList)value) dst.Add(CopyValue(o, et, map, depth + 1));
                return dst;
            }
            if (depth >= kMaxDepth) return null;
            object copy = NewInstance(vt);
            CopyFields(value, copy, map, depth + 1);
            return copy;
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, depth));
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if (go == null && comp == null) return CopyAsset(original);
            if (go == null) go = comp.gameObject;

            Dictionary<object, object> map = new Dictionary<object, object>(new RefComparer());
            bool old = Runtime.s_buildingTemplate;
            Runtime.s_buildingTemplate = true;
            GameObject root;
            List<GameObject> created = new List<GameObject>();
            try
            {
                root = CopyTree(go, null, map, created);
                foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map))
                    if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map, 0);
            }
            finally
            {
                Runtime.s_buildingTemplate = old;
            }
            root.name = go.name + "(Clone)";
            foreach (GameObject g in created) g.m_isTemplate = old;
            if (!old)
            {
                if (parent != null) root.transform.SetParent(parent, worldSpace);
                if (position.HasValue) root.transform.position = position.Value;
                if (rotation.HasValue) root.transform.rotation = rotation.Value;
                if (root.activeInHierarchy) Runtime.ActivateTree(root);
            }
            else if (parent != null) root.transform.SetParent(parent, worldSpace);
            return comp == null ? (Object)root : (Object)map[comp];
        }

        private static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<GameObject> created)
        {
            GameObject dst = src.m_transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            created.Add(dst);
            dst.m_activeSelf = src.m_activeSelf;
            dst.layer = src.layer;
            dst.tag = src.tag;
            map[src] = dst;
            map[src.m_transform] = dst.m_transform;
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                Component copy = Runtime.CreateComponent(c.GetType());
                copy.m_gameObject = dst;
                dst.m_components.Add(copy);
                Runtime.OnComponentAdded(copy);
                map[c] = copy;
            }
            if (parent != null)
            {
                dst.m_transform.m_parent = parent;
                parent.m_children.Add(dst.m_transform);
            }
            foreach (Transform child in src.m_transform.m_children)
                CopyTree(child.m_gameObject, dst.m_transform, map, created);
            return dst;
        }

        private static Object CopyAsset(Object original)
        {
            Object copy;
            if (original is Material) copy = new Material((Material)original);
            else if (original is ScriptableObject)
            {
                ScriptableObject so = ScriptableObject.Create(original.GetType());
                CopyFields(original, so, new Dictionary<object, object>(new RefComparer()), 0);
                copy = so;
            }
            else copy = original.ShallowCopy();
            copy.name = original.name + "(Clone)";
            if (copy is ScriptableObject) ScriptableObject.Awaken((ScriptableObject)copy);
            return copy;
        }
    }
}
