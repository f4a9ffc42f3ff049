// Stand-in for the Unity engine (UnityEngine.dll): the engine's player loop. It keeps the scene's objects, sends
// the script messages (Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy...) found
// by name as the engine does, runs end-of-frame destruction and scene loads.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Runtime
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        private static readonly List<Object> s_destroyQueue = new List<Object>();
        private static readonly List<KeyValuePair<float, Object>> s_destroyLater = new List<KeyValuePair<float, Object>>();
        internal static bool s_buildingTemplate;

        // time
        internal static float s_time;
        internal static float s_unscaledTime;
        internal static float s_deltaTime;
        internal static float s_unscaledDeltaTime;
        internal static float s_realtime;
        internal static float s_timeScale = 1f;
        internal static float s_fixedDeltaTime = 0.02f;
        internal static float s_fixedTime;
        internal static int s_frameCount;
        internal static bool s_inFixedStep;

        // scenes
        internal class SceneEntry
        {
            public string name;
            public int buildIndex;
            public Action build;
        }
        internal static readonly Dictionary<string, SceneEntry> s_scenes = new Dictionary<string, SceneEntry>();
        internal static SceneEntry s_currentScene;
        private static SceneEntry s_pendingScene;
        internal static bool s_quitRequested;
        private static bool s_quitSent;

        private const BindingFlags kAll = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        private static readonly Dictionary<string, Type> s_typeCache = new Dictionary<string, Type>();

        // ---- objects ----

        internal static void Register(GameObject go)
        {
            s_objects.Add(go);
        }

        internal static Component CreateComponent(Type type)
        {
            return (Component)Activator.CreateInstance(type, true);
        }

        internal static bool NeedsRectTransform(Type type)
        {
            return typeof(EventSystems.UIBehaviour).IsAssignableFrom(type) || type == typeof(Canvas)
                || type == typeof(CanvasGroup) || type == typeof(CanvasRenderer);
        }

        internal static void MakeRectTransform(GameObject go)
        {
            Transform old = go.m_transform;
            RectTransform rt = new RectTransform();
            rt.CopyFrom(old);
            rt.m_gameObject = go;
            rt.m_parent = old.m_parent;
            if (old.m_parent != null)
            {
                int i = old.m_parent.m_children.IndexOf(old);
                old.m_parent.m_children[i] = rt;
            }
            foreach (Transform c in old.m_children)
            {
                c.m_parent = rt;
                rt.m_children.Add(c);
            }
            old.m_children.Clear();
            go.m_components[go.m_components.IndexOf(old)] = rt;
            go.m_transform = rt;
            old.m_destroyed = true;
        }

        internal static bool ActiveChain(GameObject go)
        {
            for (Transform t = go.m_transform; t != null; t = t.m_parent)
                if (!t.m_gameObject.m_activeSelf) return false;
            return true;
        }

        internal static IEnumerable<Transform> TreeOf(Transform root, bool includeInactive)
        {
            List<Transform> list = new List<Transform>();
            Collect(root, includeInactive, list);
            return list;
        }

        private static void Collect(Transform t, bool includeInactive, List<Transform> list)
        {
            if (!includeInactive && !t.m_gameObject.m_activeSelf) return;
            list.Add(t);
            foreach (Transform c in t.m_children) Collect(c, includeInactive, list);
        }

        // The object itself (whatever its own state) and its descendants that are active themselves.
        internal static List<Transform> TreeFrom(GameObject go)
        {
            List<Transform> list = new List<Transform>();
            list.Add(go.m_transform);
            foreach (Transform c in go.m_transform.m_children) Collect(c, false, list);
            return list;
        }

        internal static IEnumerable<Component> ComponentsInTree(GameObject go, Type type, bool includeInactive)
        {
            if (!includeInactive && !ActiveChain(go)) yield break;
            foreach (Transform t in TreeOf(go.m_transform, includeInactive))
                foreach (Component c in t.m_gameObject.m_components.ToArray())
                    if (!c.m_destroyed && type.IsInstanceOfType(c)) yield return c;
        }

        internal static IEnumerable<GameObject> Roots()
        {
            foreach (GameObject go in s_objects.ToArray())
                if (!go.m_destroyed && !go.m_isTemplate && go.m_transform.m_parent == null) yield return go;
        }

        internal static int RootIndex(GameObject go)
        {
            int i = 0;
            foreach (GameObject r in Roots())
            {
                if (r == go) return i;
                i++;
            }
            return -1;
        }

        internal static GameObject FindPath(string path, bool rootOnly, bool numbered = false)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            foreach (GameObject root in Roots())
            {
                if (root.name != parts[0]) continue;
                if (parts.Length == 1) return root;
                Transform t = root.m_transform.Find(parts[1], numbered);
                if (t != null) return t.m_gameObject;
            }
            if (rootOnly) return null;
            // a relative path may start at any object
            foreach (GameObject go in s_objects.ToArray())
            {
                if (go.m_destroyed || go.m_isTemplate || go.name != parts[0]) continue;
                if (parts.Length == 1) return go;
                Transform t = go.m_transform.Find(parts[1]);
                if (t != null) return t.m_gameObject;
            }
            return null;
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (go.m_destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.m_components.ToArray())
                    if (!c.m_destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static Type FindType(string name)
        {
            Type found;
            if (s_typeCache.TryGetValue(name, out found)) return found;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                {
                    if (t == null || (t.Name != name && t.FullName != name)) continue;
                    if (!typeof(Object).IsAssignableFrom(t) && found != null) continue;
                    if (found == null || typeof(Object).IsAssignableFrom(t)) found = t;
                    if (typeof(Object).IsAssignableFrom(t)) break;
                }
                if (found != null && typeof(Object).IsAssignableFrom(found)) break;
            }
            if (found != null) s_typeCache[name] = found;
            return found;
        }

        // ---- messages ----

        // The script method the engine would call for a message: declared on the script's class or a base class
        // (private ones too); of several with that name, the one taking an argument when there is one to pass.
        internal static MethodInfo FindMethod(Type type, string name) { return FindMethod(type, name, false); }

        internal static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            Dictionary<string, MethodInfo> map;
            if (!s_methodCache.TryGetValue(type, out map))
            {
                map = new Dictionary<string, MethodInfo>();
                s_methodCache[type] = map;
            }
            string key = withArg ? name + "/1" : name;
            MethodInfo m;
            if (map.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(kAll))
                {
                    if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
                    int n = mi.GetParameters().Length;
                    if (n > 1) continue;
                    if (m == null || (n == 1) == withArg) m = mi;
                }
                if (m != null) break;
            }
            map[key] = m;
            return m;
        }

        // Calls a script method by name (no argument, or the one given); the engine logs what it throws.
        internal static object CallMethod(Object target, string name, object arg, bool logMissing)
        {
            MethodInfo m = FindMethod(target.GetType(), name, arg != null);
            if (m == null)
            {
                if (logMissing) Debug.LogError("Trying to call method " + target.GetType().Name + "." + name + " that doesn't exist");
                return null;
            }
            return Invoke(target, m, arg);
        }

        private static object Invoke(Object target, MethodInfo m, object arg)
        {
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new object[] { arg };
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e, target);
            }
            return null;
        }

        internal static void SendMsg(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return;
            object result = Invoke(mb, m, null);
            if (name == "Start" && result is System.Collections.IEnumerator && mb.gameObject != null && mb.gameObject.activeInHierarchy)
                Coroutines.Start(mb, (System.Collections.IEnumerator)result, null);
        }

        internal static bool SendMessageTo(GameObject go, string name, object value)
        {
            if (go == null || !go.activeInHierarchy) return false;
            bool any = false;
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_destroyed) continue;
                MethodInfo m = FindMethod(mb.GetType(), name, value != null);
                if (m == null) continue;
                any = true;
                Invoke(mb, m, value);
            }
            return any;
        }

        // Sends a message with an argument to every script on an active object.
        internal static void Broadcast(string name, object arg)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (mb.m_destroyed || !mb.m_gameObject.activeInHierarchy) continue;
                MethodInfo m = FindMethod(mb.GetType(), name, arg != null);
                if (m != null) Invoke(mb, m, arg);
            }
        }

        // ---- life cycle ----

        internal static void OnComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            s_behaviours.Add(mb);
            if (c.m_gameObject.activeInHierarchy) Wake(mb);
        }

        private static void Wake(MonoBehaviour mb)
        {
            if (mb.m_destroyed) return;
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                SendMsg(mb, "Awake");
            }
            if (mb.enabled && !mb.m_live && !mb.m_destroyed && mb.m_gameObject.activeInHierarchy)
            {
                mb.m_live = true;
                SendMsg(mb, "OnEnable");
            }
        }

        internal static void ActivateTree(GameObject go)
        {
            foreach (Transform t in TreeOf(go.m_transform, false))
            {
                foreach (Component c in t.m_gameObject.m_components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.m_destroyed && t.m_gameObject.activeInHierarchy) Wake(mb);
                }
            }
        }

        internal static void DeactivateTree(GameObject go) { DeactivateTree(TreeFrom(go)); }

        internal static void DeactivateTree(List<Transform> tree)
        {
            foreach (Transform t in tree)
            {
                foreach (Component c in t.m_gameObject.m_components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_destroyed) continue;
                    Coroutines.StopAll(mb);
                    if (mb.m_live)
                    {
                        mb.m_live = false;
                        SendMsg(mb, "OnDisable");
                    }
                }
            }
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.m_destroyed || mb.m_gameObject == null || !mb.m_gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(mb);
            else if (mb.m_live)
            {
                mb.m_live = false;
                SendMsg(mb, "OnDisable");
            }
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj)
        {
            if (!s_destroyQueue.Contains(obj)) s_destroyQueue.Add(obj);
        }

        internal static void DestroyLater(Object obj, float t)
        {
            s_destroyLater.Add(new KeyValuePair<float, Object>(s_time + t, obj));
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy) DeactivateTree(go);
                List<Transform> tree = new List<Transform>(TreeOf(go.m_transform, true));
                foreach (Transform t in tree)
                    foreach (Component c in t.m_gameObject.m_components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null && mb.m_awoken && !mb.m_destroyed) SendMsg(mb, "OnDestroy");
                    }
                if (go.m_transform.m_parent != null) go.m_transform.m_parent.m_children.Remove(go.m_transform);
                foreach (Transform t in tree)
                {
                    GameObject g = t.m_gameObject;
                    foreach (Component c in g.m_components)
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null) Forget(mb);
                        c.m_destroyed = true;
                    }
                    g.m_destroyed = true;
                    s_objects.Remove(g);
                }
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + comp.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    return;
                }
                MonoBehaviour mb = comp as MonoBehaviour;
                if (mb != null)
                {
                    Coroutines.StopAll(mb);
                    if (mb.m_live)
                    {
                        mb.m_live = false;
                        SendMsg(mb, "OnDisable");
                    }
                    if (mb.m_awoken) SendMsg(mb, "OnDestroy");
                    Forget(mb);
                }
                if (comp.m_gameObject != null) comp.m_gameObject.m_components.Remove(comp);
                comp.m_destroyed = true;
                return;
            }
            ScriptableObject so = obj as ScriptableObject;
            if (so != null) CallMethod(so, "OnDisable", null, false);
            if (so != null) CallMethod(so, "OnDestroy", null, false);
            obj.m_destroyed = true;
        }

        private static void Forget(MonoBehaviour mb)
        {
            Coroutines.StopAll(mb);
            Timers.Cancel(mb, null);
            mb.m_live = false;
            s_behaviours.Remove(mb);
        }

        // ---- the frame ----

        internal static void Tick(float dt)
        {
            if (dt < 0f) dt = 0f;
            s_frameCount++;
            s_unscaledDeltaTime = dt;
            // The scaled frame time is passed through unclamped, so a long tick gives an equally
            // long deltaTime and time step. Unity caps Time.deltaTime at Time.maximumDeltaTime,
            // which is a third of a second by default.
            s_deltaTime = dt * s_timeScale;
            s_unscaledTime += dt;
            s_realtime += dt;
            s_time += s_deltaTime;
            Input.NextFrame();

            StartPass();

            // FixedUpdate at the fixed step, as many times as the scaled time has covered
            int steps = 0;
            // Catch-up is capped at ten FixedUpdate passes per tick. When the cap is reached, the
            // fixed clock jumps to the current time and the remaining steps are dropped. Unity
            // does not use a step count: it bounds catch-up by Time.maximumDeltaTime, so with the
            // default 0.02 step it can run up to sixteen passes in one frame.
            while (s_fixedTime + s_fixedDeltaTime <= s_time && steps < 10)
            {
                s_fixedTime += s_fixedDeltaTime;
                steps++;
                s_inFixedStep = true;
                RunPass("FixedUpdate");
                s_inFixedStep = false;
            }
            if (steps == 10) s_fixedTime = s_time;

            RunPass("Update");
            Coroutines.Pass();
            Timers.Pass();
            RunPass("LateUpdate");
            EndOfFrame();
        }

        private static void StartPass()
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (mb.m_started || !mb.m_live || mb.m_destroyed || !mb.m_gameObject.activeInHierarchy) continue;
                mb.m_started = true;
                SendMsg(mb, "Start");
            }
        }

        private static void RunPass(string message)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (!mb.m_started || !mb.m_live || mb.m_destroyed || !mb.enabled) continue;
                MethodInfo m = FindMethod(mb.GetType(), message);
                if (m != null) Invoke(mb, m, null);
            }
        }

        internal static void EndOfFrame()
        {
            for (int i = 0; i < s_destroyLater.Count; i++)
            {
                if (s_destroyLater[i].Key > s_time) continue;
                QueueDestroy(s_destroyLater[i].Value);
                s_destroyLater.RemoveAt(i--);
            }
            while (s_destroyQueue.Count > 0)
            {
                Object o = s_destroyQueue[0];
                s_destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            if (s_pendingScene != null)
            {
                SceneEntry scene = s_pendingScene;
                s_pendingScene = null;
                LoadSceneNow(scene, true);
            }
            if (s_quitRequested && !s_quitSent)
            {
                s_quitSent = true;
                Broadcast("OnApplicationQuit", null);
            }
        }

        // ---- scenes ----

        internal static void RequestScene(SceneEntry scene)
        {
            s_pendingScene = scene;
        }

        internal static void LoadSceneNow(SceneEntry scene, bool sendLoaded)
        {
            foreach (GameObject root in new List<GameObject>(Roots()))
                if (!root.m_dontDestroyOnLoad) DestroyNow(root);
            s_currentScene = scene;
            scene.build();
            if (sendLoaded) Broadcast("OnLevelWasLoaded", scene.buildIndex);
        }

        internal static void Reset()
        {
            foreach (GameObject root in new List<GameObject>(Roots())) DestroyNow(root);
            foreach (GameObject go in s_objects.ToArray()) go.m_destroyed = true;
            s_objects.Clear();
            s_behaviours.Clear();
            s_destroyQueue.Clear();
            s_destroyLater.Clear();
            s_scenes.Clear();
            s_currentScene = null;
            s_pendingScene = null;
            s_quitRequested = false;
            s_quitSent = false;
            s_time = s_unscaledTime = s_deltaTime = s_unscaledDeltaTime = s_realtime = s_fixedTime = 0f;
            s_timeScale = 1f;
            s_fixedDeltaTime = 0.02f;
            s_frameCount = 0;
            Coroutines.Clear();
            Timers.Clear();
            Input.Clear();
            Resources.ClearCache();
        }
    }
}
