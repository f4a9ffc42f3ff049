// Stand-in for the Unity engine (UnityEngine.dll): not engine API. The host-facing side of the stand-in: the
// program that plays the engine's part registers the scenes, runs frames and feeds clicks and keys through it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class EngineHost
    {
        private static string s_resourcesPath;
        private static string s_sharedDataPath = Path.Combine(Path.GetTempPath(), "snake-shared");

        // The pointers held down by Press, by the object each went down on.
        private static readonly Dictionary<GameObject, PointerEventData> s_pressed = new Dictionary<GameObject, PointerEventData>();

        // Where Resources.Load reads the views and tables (default: Resources beside the program).
        public static string ResourcesPath
        {
            get { return s_resourcesPath ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
            set { s_resourcesPath = value; Resources.ClearCache(); }
        }

        // Application.persistentDataPath.
        public static string PersistentDataPath
        {
            get { return Application.s_persistentDataPath; }
            set { Application.s_persistentDataPath = value; }
        }

        // A folder that every program on this machine shares (default: snake-shared in the temp folder): the
        // stand-ins of outside services keep there what all their users see.
        public static string SharedDataPath
        {
            get { Directory.CreateDirectory(s_sharedDataPath); return s_sharedDataPath; }
            set { s_sharedDataPath = value; }
        }

        // Hands the text of a file of the shared folder ("" when there is none) to change and writes what change
        // returns (null: nothing), all while no other program can open the file: no program reads it half
        // written and no update is lost. Returns the text the file holds afterwards.
        public static string UpdateSharedFile(string name, Func<string, string> change)
        {
            string path = Path.Combine(SharedDataPath, name);
            while (true)
            {
                FileStream file;
                try
                {
                    file = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                }
                catch (IOException)
                {
                    // another program holds it
                    Thread.Sleep(10);
                    continue;
                }
                using (file)
                {
                    string text = new StreamReader(file).ReadToEnd();
                    string changed = change(text);
                    if (changed == null)
                    {
                        return text;
                    }
                    file.SetLength(0);
                    StreamWriter writer = new StreamWriter(file);
                    writer.Write(changed);
                    writer.Flush();
                    return changed;
                }
            }
        }

        // Where AndroidJavaObject calls go (default: the first loaded class implementing IAndroidJavaBridge).
        public static IAndroidJavaBridge JavaBridge { get; set; }

        // An AndroidJavaObject for an object of the Java side (what a bridge returns for a Java object).
        public static AndroidJavaObject WrapJavaObject(string className, object javaObject)
        {
            return new AndroidJavaObject(className, javaObject, true);
        }

        // Where every web request goes when set (e.g. "http://127.0.0.1:6691"), as on a device whose network
        // sends the game's web addresses to this machine: the address's path and query are kept.
        public static string WebAddress { get; set; }

        // True once the game called Application.Quit.
        public static bool QuitRequested { get { return Runtime.s_quitRequested; } }

        // RunFor waits for the frame's real time to pass (network replies come in meanwhile) unless set false.
        public static bool Paced { get; set; } = true;

        // The builder creates the scene's root objects; SceneManager.LoadScene(name) runs it.
        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            Runtime.SceneEntry e = new Runtime.SceneEntry();
            e.name = name;
            e.buildIndex = buildIndex;
            e.build = build;
            Runtime.s_scenes[name] = e;
        }

        // Builds a registered scene directly (the start of the program).
        public static void LoadFirstScene(string name)
        {
            Runtime.SceneEntry e;
            if (!Runtime.s_scenes.TryGetValue(name, out e))
                throw new ArgumentException("scene '" + name + "' is not registered");
            Runtime.LoadSceneNow(e, false);
        }

        // Runs one frame.
        public static void Tick(float deltaTime)
        {
            Runtime.Tick(deltaTime);
        }

        // Runs frames at 30 per second for the given time.
        public static void RunFor(float seconds)
        {
            const float step = 1f / 30f;
            Stopwatch clock = Stopwatch.StartNew();
            int frames = Math.Max(1, (int)Math.Round(seconds / step));
            for (int i = 0; i < frames; i++)
            {
                Runtime.Tick(step);
                if (!Paced) continue;
                int wait = (int)((i + 1) * step * 1000f - clock.ElapsedMilliseconds);
                if (wait > 0) Thread.Sleep(wait);
            }
        }

        // An object by its path from a scene root, names joined with '/' (inactive objects too); a step
        // "name#n" is the n-th child of that name (from 1).
        public static GameObject Find(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            return Runtime.FindPath(path.TrimStart('/'), true, true);
        }

        // The live root objects of the scene (and those kept by DontDestroyOnLoad).
        public static IEnumerable<GameObject> Roots
        {
            get { return Runtime.Roots(); }
        }

        // A pointer press on the object: down, up and click, each to the handlers of the first object from the
        // clicked one up its parents that has any, as the engine's event system does.
        public static void Click(GameObject go)
        {
            Click(go, Vector2.zero);
        }

        // The same at a point of the screen (pixels from the bottom left).
        public static void Click(GameObject go, Vector2 position)
        {
            Press(go, position);
            Release(go);
        }

        // A pointer goes down on the object at a point of the screen and stays down until Release.
        public static void Press(GameObject go, Vector2 position)
        {
            if (go == null) return;
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.position = data.pressPosition = position;
            data.pointerEnter = go;
            GameObject down = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown((PointerEventData)d));
            data.pointerPress = down ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            data.rawPointerPress = go;
            data.eligibleForClick = true;
            s_pressed[go] = data;
        }

        // The pointer held down on the object comes up where it went down: up and click.
        public static void Release(GameObject go)
        {
            PointerEventData data;
            if (go == null || !s_pressed.TryGetValue(go, out data)) return;
            s_pressed.Remove(go);
            ExecuteEvents.ExecuteHierarchy<IPointerUpHandler>(go, data, (h, d) => h.OnPointerUp((PointerEventData)d));
            ExecuteEvents.ExecuteHierarchy<IPointerClickHandler>(go, data, (h, d) => h.OnPointerClick((PointerEventData)d));
        }

        // Input.GetKeyDown(key) is true during the next frame, GetKeyUp the frame after.
        public static void KeyDown(KeyCode key)
        {
            Input.Press(key, false);
        }

        // The key goes down in the next frame and stays down (Input.GetKey) until KeyUp.
        public static void KeyHold(KeyCode key)
        {
            Input.Press(key, true);
        }

        // A key held by KeyHold comes up: Input.GetKeyUp(key) is true during the next frame.
        public static void KeyUp(KeyCode key)
        {
            Input.Release(key);
        }

        // The application goes to the background (true) or comes back (false): OnApplicationPause.
        public static void Pause(bool paused)
        {
            Runtime.Broadcast("OnApplicationPause", paused);
        }

        // Destroys everything, clears the scene registry, time and the engine's statics.
        public static void Reset()
        {
            Runtime.Reset();
            Application.Reset();
            s_pressed.Clear();
            EventSystem.current = null;
        }
    }
}
