// Stand-in for the Unity engine (UnityEngine.dll): Resources.Load. It reads EngineHost.ResourcesPath/PATH plus
// ".prefab" (a view in the plain text form of DESIGN.md), ".asset" (a table as JSON) or any other ending (a
// TextAsset); art that isn't there is a blank object of the asked type when a file of that name exists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        private const BindingFlags kFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static void ClearCache() { s_cache.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            Type type = systemTypeInstance ?? typeof(Object);
            string file = FindFile(path);
            if (file == null) return null;
            string ext = Path.GetExtension(file).ToLowerInvariant();

            Object main;
            string key = path + "|" + ext;
            if (!s_cache.TryGetValue(key, out main) || Object.IsNull(main))
            {
                main = LoadMain(path, file, ext, type);
                if (main == null) return null;
                s_cache[key] = main;
            }
            if (type.IsInstanceOfType(main)) return main;
            GameObject go = main as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            // art that the stand-in doesn't have: a blank object of the asked type
            if (IsBlankArt(type))
            {
                Object art;
                string artKey = path + "|" + type.FullName;
                if (!s_cache.TryGetValue(artKey, out art))
                {
                    art = BlankArt(type, path, file);
                    s_cache[artKey] = art;
                }
                return art;
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            // This stub gives at most one object, the one Load finds at exactly this path, unlike
            // Unity, which returns every asset in the folder (or every sub-asset of the file) at
            // that path.
            T one = Load<T>(path);
            return one == null ? new T[0] : new T[] { one };
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which frees the asset's loaded data; the cache
        /// here keeps handing back the same object.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }

        /// <summary>
        /// Unloads nothing in this stub, unlike Unity, which frees assets that nothing references
        /// any more; the cache keeps every object it has loaded.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        // ---- files ----

        // PATH plus an ending, found without regard to case as the engine does.
        private static string FindFile(string path)
        {
            string root = EngineHost.ResourcesPath;
            if (!Directory.Exists(root)) return null;
            string dir = root;
            string[] parts = path.Replace('\\', '/').Trim('/').Split('/');
            for (int i = 0; i < parts.Length - 1; i++)
            {
                string next = Path.Combine(dir, parts[i]);
                if (!Directory.Exists(next))
                {
                    next = null;
                    foreach (string d in Directory.GetDirectories(dir))
                        if (string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) { next = d; break; }
                    if (next == null) return null;
                }
                dir = next;
            }
            string name = parts[parts.Length - 1];
            string best = null;
            int bestRank = int.MaxValue;
            foreach (string f in Directory.GetFiles(dir))
            {
                if (!string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)) continue;
                string ext = Path.GetExtension(f).ToLowerInvariant();
                if (ext == ".meta") continue;
                int rank = ext == ".prefab" ? 0 : ext == ".asset" ? 1 : ext == ".txt" ? 2 : 3;
                if (rank < bestRank) { best = f; bestRank = rank; }
            }
            return best;
        }

        private static Object LoadMain(string path, string file, string ext, Type type)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            try
            {
                if (ext == ".prefab") return PrefabLoader.Build(path, name, File.ReadAllLines(file));
                if (ext == ".asset") return AssetLoader.Build(path, name, File.ReadAllText(file));
                if (ext == ".png" || ext == ".jpg" || ext == ".jpeg")
                {
                    Texture2D tex = Texture2D.FromBytes(File.ReadAllBytes(file));
                    tex.name = name;
                    return tex;
                }
                TextAsset ta = new TextAsset(File.ReadAllBytes(file));
                ta.name = name;
                return ta;
            }
            catch (Exception e)
            {
                Debug.LogError("Resources.Load(\"" + path + "\"): " + e.Message);
                return null;
            }
        }

        private static bool IsBlankArt(Type t)
        {
            return t == typeof(Sprite) || typeof(Texture).IsAssignableFrom(t) || t == typeof(AudioClip) || t == typeof(Font)
                || t == typeof(Material) || t == typeof(Mesh) || t == typeof(AnimationClip) || t == typeof(Shader)
                || t == typeof(RuntimeAnimatorController);
        }

        internal static Object BlankArt(Type type, string path, string file)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            Object o;
            if (type == typeof(Sprite) || type == typeof(Texture) || type == typeof(Texture2D))
            {
                Texture2D tex = new Texture2D(2, 2);
                tex.name = name;
                o = type == typeof(Sprite) ? (Object)Sprite.Create(tex, new Rect(0f, 0f, 2f, 2f), new Vector2(0.5f, 0.5f)) : tex;
            }
            else if (type == typeof(Material)) o = new Material(Shader.Find("Standard"));
            else if (type == typeof(Shader)) o = Shader.Find(path);
            else o = (Object)Activator.CreateInstance(type == typeof(Texture) ? typeof(Texture2D) : type, true);
            o.name = name;
            return o;
        }

        // ---- values shared by the two readers ----

        internal static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, kFields);
                if (f != null && !f.IsStatic) return f;
            }
            return null;
        }

        internal static bool IsSceneType(Type t)
        {
            return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
        }

        internal static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        internal static object MakeCollection(Type t, IList items)
        {
            Type et = ElementType(t);
            if (t.IsArray)
            {
                Array a = Array.CreateInstance(et, items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                return a;
            }
            IList list = (IList)Cloner.NewInstance(t);
            foreach (object o in items) list.Add(o);
            return list;
        }

        // An engine object held by a field: the resource at that path, as the field's type.
        internal static object LoadReference(string path, Type fieldType)
        {
            if (string.IsNullOrEmpty(path)) return null;
            Object o = Load(path, fieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(fieldType) ? typeof(GameObject) : fieldType);
            if (o == null)
            {
                Debug.LogWarning("Resources: nothing at \"" + path + "\" for a field of type " + fieldType.Name);
                return null;
            }
            GameObject go = o as GameObject;
            if (go != null && fieldType != typeof(GameObject) && typeof(Component).IsAssignableFrom(fieldType)) return go.GetComponent(fieldType);
            return fieldType.IsInstanceOfType(o) ? o : null;
        }

        // A scalar from text: string, number, bool, enum (name or number), Vector2/3/4, Color (numbers by spaces).
        internal static object ParseScalar(string text, Type t)
        {
            if (t == typeof(string)) return text;
            if (t.IsEnum)
            {
                long n;
                if (long.TryParse(text, out n)) return Enum.ToObject(t, n);
                return Enum.Parse(t, text.Replace('|', ','), true);
            }
            if (t == typeof(bool)) return text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
            if (t.IsPrimitive) return Convert.ChangeType(text, t, System.Globalization.CultureInfo.InvariantCulture);
            string[] p = text.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
            Func<int, float> f = i => i < p.Length ? float.Parse(p[i], System.Globalization.CultureInfo.InvariantCulture) : 0f;
            if (t == typeof(Vector2)) return new Vector2(f(0), f(1));
            if (t == typeof(Vector3)) return new Vector3(f(0), f(1), f(2));
            if (t == typeof(Vector4)) return new Vector4(f(0), f(1), f(2), f(3));
            if (t == typeof(Color)) return new Color(f(0), f(1), f(2), p.Length > 3 ? f(3) : 1f);
            throw new FormatException("can't read a " + t.Name + " from \"" + text + "\"");
        }
    }

    // The .prefab text form (DESIGN.md, "Views and data"); besides, "field.parent: @field..." places the
    // object of a field under another object of the view (a text inside the panel that hides it).
    internal static class PrefabLoader
    {
        private class Line
        {
            public int number;
            public string[] path;
            public string value;
            public int depth;
        }

        private static string s_file;
        private static int s_line;
        private static Dictionary<GameObject, int> s_depth;

        private static void Error(string message)
        {
            Debug.LogError("prefab " + s_file + (s_line > 0 ? ":" + s_line : "") + ": " + message);
        }

        internal static GameObject Build(string path, string name, string[] lines)
        {
            // a field may load another prefab while this one is built
            bool old = Runtime.s_buildingTemplate;
            string oldFile = s_file;
            int oldLine = s_line;
            Dictionary<GameObject, int> oldDepth = s_depth;
            Runtime.s_buildingTemplate = true;
            s_file = path;
            s_line = 0;
            s_depth = new Dictionary<GameObject, int>();
            try
            {
                List<Line> directives = new List<Line>();
                string[] rootTypes = null;
                for (int i = 0; i < lines.Length; i++)
                {
                    string l = lines[i].Trim();
                    if (l.Length == 0 || l.StartsWith("#") || l.StartsWith("//")) continue;
                    if (rootTypes == null)
                    {
                        rootTypes = l.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                        continue;
                    }
                    int colon = l.IndexOf(':');
                    if (colon <= 0)
                    {
                        s_line = i + 1;
                        Error("a line must be 'field: value'");
                        continue;
                    }
                    Line d = new Line();
                    d.number = i + 1;
                    d.path = l.Substring(0, colon).Trim().Split('.');
                    d.value = l.Substring(colon + 1).Trim();
                    d.depth = d.path.Length;
                    directives.Add(d);
                }
                s_line = 0;
                List<Type> types = ResolveTypes(rootTypes ?? new string[0]);
                GameObject root = NewObject(name, null, types);
                s_depth[root] = 0;
                directives.Sort((a, b) => a.depth != b.depth ? a.depth.CompareTo(b.depth) : a.number.CompareTo(b.number));
                foreach (Line d in directives)
                {
                    s_line = d.number;
                    try
                    {
                        Apply(root, d);
                    }
                    catch (Exception e)
                    {
                        Error(e.Message);
                    }
                }
                s_line = 0;
                FillDefaults(root);
                // a placeholder for art holds blank art: a sprite renderer shows a blank sprite
                foreach (SpriteRenderer r in root.GetComponentsInChildren<SpriteRenderer>(true))
                    if (r.sprite == null) r.sprite = (Sprite)Resources.BlankArt(typeof(Sprite), path, name);
                return root;
            }
            finally
            {
                Runtime.s_buildingTemplate = old;
                s_file = oldFile;
                s_line = oldLine;
                s_depth = oldDepth;
            }
        }

        private static List<Type> ResolveTypes(IEnumerable<string> names)
        {
            List<Type> list = new List<Type>();
            foreach (string n in names)
            {
                if (n == "GameObject" || n == "Transform") continue;
                Type t = Runtime.FindType(n);
                if (t == null || !typeof(Component).IsAssignableFrom(t)) Error("no component type " + n);
                else if (t.IsAbstract) Error("component type " + n + " is abstract");
                else list.Add(t);
            }
            return list;
        }

        // Whether an object of these components is a UI object (it then gets a RectTransform).
        private static bool IsUI(IEnumerable<Type> types, Transform parent)
        {
            if (parent is RectTransform) return true;
            foreach (Type t in types)
            {
                if (t == typeof(RectTransform) || Runtime.NeedsRectTransform(t)) return true;
                if (t.Assembly == typeof(Object).Assembly) continue;
                foreach (FieldInfo f in Cloner.SerializedFields(t))
                {
                    Type ft = Resources.ElementType(f.FieldType) ?? f.FieldType;
                    if (ft == typeof(RectTransform) || ft.Namespace == "UnityEngine.UI" || ft.Namespace == "UnityEngine.EventSystems") return true;
                }
            }
            return false;
        }

        private static GameObject NewObject(string name, Transform parent, List<Type> types)
        {
            GameObject go = IsUI(types, parent) ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            if (parent != null)
            {
                go.m_transform.m_parent = parent;
                parent.m_children.Add(go.m_transform);
                int d;
                s_depth[go] = s_depth.TryGetValue(parent.gameObject, out d) ? d + 1 : 1;
            }
            foreach (Type t in types)
                if (t != typeof(RectTransform) && go.GetComponent(t) == null) go.AddComponent(t);
            return go;
        }

        // A child object for a field of a component or GameObject type, carrying these types (and the field's).
        private static object NewFieldObject(string name, Component holder, Type fieldType, List<Type> types)
        {
            List<Type> all = new List<Type>(types);
            if (fieldType != typeof(GameObject) && fieldType != typeof(Transform))
            {
                bool has = false;
                foreach (Type t in all) if (fieldType.IsAssignableFrom(t)) has = true;
                if (!has)
                {
                    if (fieldType.IsAbstract)
                    {
                        Error("field " + name + " of abstract type " + fieldType.Name + " needs a component type");
                        return null;
                    }
                    all.Add(fieldType);
                }
            }
            GameObject go = NewObject(name, holder.transform, all);
            if (fieldType == typeof(GameObject)) return go;
            return go.GetComponent(fieldType);
        }

        private static GameObject ObjectOf(object value)
        {
            if (value is GameObject) return (GameObject)value;
            if (value is Component) return ((Component)value).gameObject;
            return null;
        }

        // The component (on this object) that declares a serialized field of that name.
        private static Component Holder(GameObject go, string field, out FieldInfo info)
        {
            foreach (Component c in go.m_components)
            {
                FieldInfo f = Resources.FindField(c.GetType(), field);
                if (f == null) continue;
                if (!Cloner.SerializedFields(c.GetType()).Contains(f))
                    throw new InvalidOperationException(c.GetType().Name + "." + field + " is not a serialized field");
                info = f;
                return c;
            }
            throw new InvalidOperationException("no component of " + go.name + " has a field " + field);
        }

        private static void Apply(GameObject root, Line d)
        {
            GameObject go = root;
            for (int i = 0; i < d.path.Length; i++)
            {
                string seg = d.path[i];
                int index = -1;
                int br = seg.IndexOf('[');
                if (br > 0)
                {
                    index = int.Parse(seg.Substring(br + 1).TrimEnd(']'));
                    seg = seg.Substring(0, br);
                }
                if (seg == "parent" && i == d.path.Length - 1 && i > 0 && d.value.StartsWith("@")
                    && go.m_components.TrueForAll(c => Resources.FindField(c.GetType(), seg) == null))
                {
                    // the object of a field moves under another object of this view: field.parent: @field.field...
                    Transform parent = ((GameObject)Reference(root, d.value.Substring(1), typeof(GameObject))).transform;
                    go.m_transform.m_parent.m_children.Remove(go.m_transform);
                    go.m_transform.m_parent = parent;
                    parent.m_children.Add(go.m_transform);
                    return;
                }
                FieldInfo f;
                Component holder = Holder(go, seg, out f);
                bool last = i == d.path.Length - 1;
                if (last && index < 0)
                {
                    if (d.value.StartsWith("@"))
                    {
                        // a reference to an object of this view made by an earlier line: @field.field...
                        f.SetValue(holder, Reference(root, d.value.Substring(1), f.FieldType));
                        return;
                    }
                    SetField(holder, f, d.value);
                    return;
                }
                object cur = f.GetValue(holder);
                if (index >= 0)
                {
                    IList list = cur as IList;
                    if (list == null || index >= list.Count) throw new InvalidOperationException(seg + " has no element " + index);
                    if (last)
                    {
                        Type et = Resources.ElementType(f.FieldType);
                        object v = ValueFor(holder, seg + index, et, d.value);
                        list[index] = v;
                        return;
                    }
                    cur = list[index];
                }
                else if (ObjectOf(cur) == null && Resources.IsSceneType(f.FieldType))
                {
                    cur = NewFieldObject(seg, holder, f.FieldType, new List<Type>());
                    f.SetValue(holder, cur);
                }
                go = ObjectOf(cur);
                if (go == null) throw new InvalidOperationException(seg + " holds no object to reach into");
            }
        }

        // What a dotted field path from the root holds, as an object of the type (a toggle's shared group...).
        private static object Reference(GameObject root, string path, Type type)
        {
            object cur = root;
            foreach (string part in path.Split('.'))
            {
                // an element of an array field: field[index]
                int br = part.IndexOf('[');
                string seg = br > 0 ? part.Substring(0, br) : part;
                FieldInfo f;
                Component holder = Holder(ObjectOf(cur) ?? throw new InvalidOperationException(path + " holds no object"), seg, out f);
                cur = f.GetValue(holder);
                if (br > 0) cur = ((IList)cur)[int.Parse(part.Substring(br + 1).TrimEnd(']'))];
            }
            GameObject go = ObjectOf(cur);
            if (go == null) throw new InvalidOperationException(path + " holds no object");
            return type == typeof(GameObject) ? go : (object)go.GetComponent(type);
        }

        private static object ValueFor(Component holder, string name, Type type, string value)
        {
            if (Resources.IsSceneType(type))
            {
                string[] tokens = value.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (tokens.Length == 1 && (tokens[0].Contains("/") || Runtime.FindType(tokens[0]) == null))
                    return Resources.LoadReference(tokens[0], type);
                return NewFieldObject(name, holder, type, ResolveTypes(tokens));
            }
            if (typeof(Object).IsAssignableFrom(type)) return Resources.LoadReference(value, type);
            return Resources.ParseScalar(value, type);
        }

        private static void SetField(Component holder, FieldInfo f, string value)
        {
            Type et = Resources.ElementType(f.FieldType);
            if (et == null)
            {
                object existing = f.GetValue(holder);
                GameObject existingGo = ObjectOf(existing);
                if (existingGo != null && existingGo.m_transform.m_parent == holder.transform && Resources.IsSceneType(f.FieldType))
                {
                    // the object was made for a dotted path already: it takes the listed components
                    foreach (Type t in ResolveTypes(value.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)))
                        if (existingGo.GetComponent(t) == null) existingGo.AddComponent(t);
                    return;
                }
                f.SetValue(holder, ValueFor(holder, f.Name, f.FieldType, value));
                return;
            }
            List<object> items = new List<object>();
            string[] tokens = value.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            int count;
            if (tokens.Length == 1 && int.TryParse(tokens[0], out count) && (Resources.IsSceneType(et) || typeof(Object).IsAssignableFrom(et)))
            {
                for (int i = 0; i < count; i++)
                    items.Add(Resources.IsSceneType(et) ? NewFieldObject(f.Name + i, holder, et, new List<Type>()) : null);
            }
            else if (Resources.IsSceneType(et))
            {
                for (int i = 0; i < tokens.Length; i++)
                {
                    Type t = Runtime.FindType(tokens[i]);
                    if (tokens[i].Contains("/") || t == null) items.Add(Resources.LoadReference(tokens[i], et));
                    else items.Add(NewFieldObject(f.Name + i, holder, et, ResolveTypes(new[] { tokens[i] })));
                }
            }
            else if (typeof(Object).IsAssignableFrom(et))
            {
                foreach (string t in tokens) items.Add(Resources.LoadReference(t, et));
            }
            else
            {
                foreach (string t in tokens) items.Add(Resources.ParseScalar(t, et));
            }
            f.SetValue(holder, Resources.MakeCollection(f.FieldType, items));
        }

        // The engine components' own references that their default objects in the engine's menus come with.
        private static readonly Dictionary<string, Type> s_engineDefaults = new Dictionary<string, Type>
        {
            { "ScrollRect.m_Content", typeof(RectTransform) },
            { "InputField.m_TextComponent", typeof(UI.Text) },
            { "InputField.m_Placeholder", typeof(UI.Text) },
            { "Dropdown.m_CaptionText", typeof(UI.Text) },
            { "Toggle.graphic", typeof(UI.Image) },
        };

        // Every serialized field of the game's components still empty: a component or GameObject field gets a
        // child named after it (a field of one of the game's component types takes the component of that type on
        // the object or above it, when there is one); strings, arrays and lists are empty, not null. Of the
        // engine's components, only the references their default objects come with are filled.
        private static void FillDefaults(GameObject root)
        {
            Queue<GameObject> queue = new Queue<GameObject>();
            queue.Enqueue(root);
            while (queue.Count > 0)
            {
                GameObject go = queue.Dequeue();
                int depth;
                s_depth.TryGetValue(go, out depth);
                foreach (Component c in go.m_components.ToArray())
                {
                    foreach (FieldInfo f in Cloner.SerializedFields(c.GetType()))
                    {
                        object v = f.GetValue(c);
                        if (v != null && !(v is Object && Object.IsNull((Object)v))) continue;
                        Type fieldType = f.FieldType;
                        if (f.DeclaringType.Assembly == typeof(Object).Assembly)
                        {
                            if (!s_engineDefaults.TryGetValue(f.DeclaringType.Name + "." + f.Name, out fieldType)) continue;
                        }
                        else if (!Resources.IsSceneType(fieldType))
                        {
                            if (!typeof(Object).IsAssignableFrom(fieldType)) f.SetValue(c, Cloner.DefaultFor(fieldType, 0));
                            continue;
                        }
                        else if (fieldType != typeof(GameObject) && fieldType.Assembly != typeof(Object).Assembly)
                        {
                            Component above = null;
                            for (Transform t = go.m_transform; t != null && above == null; t = t.m_parent)
                                above = t.m_gameObject.GetComponent(fieldType);
                            if (above != null)
                            {
                                f.SetValue(c, above);
                                continue;
                            }
                        }
                        if (fieldType.IsAbstract || depth >= kMaxFillDepth) continue;
                        // Unity would leave such a reference null after loading; this stub makes a
                        // child object for it instead. Abstract field types are skipped, and so
                        // are objects at depth 6 or more below the root (kMaxFillDepth).
                        object made = NewFieldObject(f.Name, c, f.FieldType, fieldType == f.FieldType ? new List<Type>() : new List<Type> { fieldType });
                        if (made != null) f.SetValue(c, made);
                    }
                }
                foreach (Transform child in go.m_transform.m_children) queue.Enqueue(child.m_gameObject);
            }
        }

        private const int kMaxFillDepth = 6;
    }

    // The .asset JSON form: {"type": "ColorDataBase", field: value, ...}.
    internal static class AssetLoader
    {
        internal static ScriptableObject Build(string path, string name, string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
            {
                JsonElement root = doc.RootElement;
                JsonElement typeEl;
                if (!root.TryGetProperty("type", out typeEl)) throw new FormatException("no \"type\"");
                Type type = Runtime.FindType(typeEl.GetString());
                if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type))
                    throw new FormatException("no ScriptableObject type " + typeEl.GetString());
                ScriptableObject so = ScriptableObject.Create(type);
                so.name = name;
                SetFields(so, root, path);
                foreach (FieldInfo f in Cloner.SerializedFields(type))
                    if (f.GetValue(so) == null && !typeof(Object).IsAssignableFrom(f.FieldType)) f.SetValue(so, Cloner.DefaultFor(f.FieldType, 0));
                ScriptableObject.Awaken(so);
                return so;
            }
        }

        private static void SetFields(object target, JsonElement obj, string path)
        {
            foreach (JsonProperty p in obj.EnumerateObject())
            {
                if (p.Name == "type" && target is ScriptableObject) continue;
                FieldInfo f = Resources.FindField(target.GetType(), p.Name);
                if (f == null)
                {
                    Debug.LogWarning("asset " + path + ": " + target.GetType().Name + " has no field " + p.Name);
                    continue;
                }
                f.SetValue(target, Convert(p.Value, f.FieldType, path));
            }
        }

        private static object Convert(JsonElement v, Type t, string path)
        {
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (typeof(Object).IsAssignableFrom(t)) return Resources.LoadReference(v.GetString(), t);
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t.IsEnum)
                return v.ValueKind == JsonValueKind.Number ? Enum.ToObject(t, v.GetInt64()) : Enum.Parse(t, v.GetString(), true);
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0);
            if (t.IsPrimitive)
            {
                if (v.ValueKind == JsonValueKind.String) return Resources.ParseScalar(v.GetString(), t);
                if (t == typeof(float)) return (float)v.GetDouble();
                if (t == typeof(double)) return v.GetDouble();
                return System.Convert.ChangeType(v.GetDecimal(), t);
            }
            Type et = Resources.ElementType(t);
            if (et != null)
            {
                List<object> items = new List<object>();
                foreach (JsonElement e in v.EnumerateArray()) items.Add(Convert(e, et, path));
                return Resources.MakeCollection(t, items);
            }
            if (v.ValueKind == JsonValueKind.Array && t.IsValueType)
            {
                // Vector2/3/4, Color, Rect...: the numbers in field order
                object box = Activator.CreateInstance(t);
                FieldInfo[] fs = t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                int i = 0;
                foreach (JsonElement e in v.EnumerateArray())
                {
                    if (i >= fs.Length) break;
                    fs[i].SetValue(box, Convert(e, fs[i].FieldType, path));
                    i++;
                }
                return box;
            }
            if (v.ValueKind == JsonValueKind.String) return Resources.ParseScalar(v.GetString(), t);
            object o = t.IsValueType ? Activator.CreateInstance(t) : Cloner.NewInstance(t);
            SetFields(o, v, path);
            return o;
        }
    }
}
