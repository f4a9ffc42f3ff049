// Stand-in for the Unity engine (UnityEngine.dll): Application, Time, Screen, SystemInfo, Debug, Input and the
// enums they use. The platform is Android, the game's platform; folders are chosen by the host.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's Application, Time, Screen, SystemInfo, Debug, Input and SceneManager for an
    /// Android run off the device. Most values are fixed or settable. Time and the scene calls read
    /// and write the shared Runtime state. Input reports only the keys queued by Press and Release,
    /// which NextFrame moves into each frame's lists.
    /// </summary>
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7,
        Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15,
        Greek = 16, Hebrew = 17, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23,
        Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30,
        SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37,
        Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42,
        Hungarian = 18
    }

    public static class Application
    {
        internal static string s_persistentDataPath;
        private static string s_temporaryPath;

        /// <summary>
        /// Always Android and never the editor, unlike Unity, which reports the platform the player
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return true; } }
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// Version, product name, company, language and reachability have setters and fixed
        /// defaults here; in Unity they are read-only and come from the build or the device.
        /// </summary>
        public static string version { get; set; } = "1.0";
        public static string unityVersion { get { return "5.6.0f3"; } }
        public static string productName { get; set; } = "Snake";
        public static string companyName { get; set; } = "";
        public static string identifier { get; set; } = "";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.ChineseSimplified;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>
        /// A folder under the system temp directory, created on every read, instead of Unity's
        /// per-app folder on the device.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_persistentDataPath == null)
                    s_persistentDataPath = Path.Combine(Path.GetTempPath(), "snake-persistent");
                Directory.CreateDirectory(s_persistentDataPath);
                return s_persistentDataPath;
            }
        }

        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

        public static string temporaryCachePath
        {
            get
            {
                if (s_temporaryPath == null) s_temporaryPath = Path.Combine(Path.GetTempPath(), "snake-cache");
                Directory.CreateDirectory(s_temporaryPath);
                return s_temporaryPath;
            }
        }

        /// <summary>
        /// Only prints the URL, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("[Application] OpenURL " + url);
        }

        public static void Quit()
        {
            Runtime.s_quitRequested = true;
        }

        internal static void Reset()
        {
            targetFrameRate = -1;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }

    public static class Time
    {
        public static float time { get { return Runtime.s_inFixedStep ? Runtime.s_fixedTime : Runtime.s_time; } }
        public static float deltaTime { get { return Runtime.s_inFixedStep ? Runtime.s_fixedDeltaTime : Runtime.s_deltaTime; } }
        public static float unscaledTime { get { return Runtime.s_unscaledTime; } }
        public static float unscaledDeltaTime { get { return Runtime.s_unscaledDeltaTime; } }
        public static float realtimeSinceStartup { get { return Runtime.s_realtime; } }
        public static float timeSinceLevelLoad { get { return Runtime.s_time; } }
        public static float fixedTime { get { return Runtime.s_fixedTime; } }
        public static float fixedDeltaTime { get { return Runtime.s_fixedDeltaTime; } set { Runtime.s_fixedDeltaTime = value; } }
        public static float timeScale { get { return Runtime.s_timeScale; } set { Runtime.s_timeScale = value; } }
        public static int frameCount { get { return Runtime.s_frameCount; } }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum ScreenOrientation
    {
        Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5,
        Landscape = 3
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get { return 320f; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool fullScreen { get; set; } = true;
        /// <summary>
        /// Sets width and height at once and ignores fullscreen; in Unity width and height are
        /// read-only and the new resolution takes effect later.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public static class SystemInfo
    {
        private static string s_deviceId;

        /// <summary>
        /// A new GUID each run, unlike Unity's identifier, which stays the same for a device.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_deviceId == null)
                    s_deviceId = Guid.NewGuid().ToString("N");
                return s_deviceId;
            }
        }

        public static string deviceModel { get { return "StandIn"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string operatingSystem { get { return "Android OS (stand-in on " + Environment.OSVersion + ")"; } }
        /// <summary>
        /// A fixed size, not the device's memory as in Unity.
        /// </summary>
        public static int systemMemorySize { get { return 4096; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }

        private static void Write(string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            lock (typeof(Debug)) Console.WriteLine(prefix + text);
        }

        public static void Log(object message) { Write("", message); }
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
        public static void LogWarning(object message) { Write("[Warning] ", message); }
        public static void LogWarning(object message, Object context) { Write("[Warning] ", message); }
        public static void LogWarningFormat(string format, params object[] args) { Write("[Warning] ", string.Format(format, args)); }
        public static void LogError(object message) { Write("[Error] ", message); }
        public static void LogError(object message, Object context) { Write("[Error] ", message); }
        public static void LogErrorFormat(string format, params object[] args) { Write("[Error] ", string.Format(format, args)); }
        public static void LogException(Exception exception) { Write("[Exception] ", exception); }
        public static void LogException(Exception exception, Object context) { Write("[Exception] ", exception); }
        public static void Assert(bool condition) { if (!condition) Write("[Assert] ", "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write("[Assert] ", message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void Break() { }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55,
        Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108,
        M = 109, N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120,
        Y = 121, Z = 122, Delete = 127,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279,
        PageUp = 280, PageDown = 281, F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Menu = 319, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly List<KeyCode> s_pending = new List<KeyCode>();
        private static readonly List<KeyCode> s_released = new List<KeyCode>();
        private static readonly List<KeyCode> s_held = new List<KeyCode>();
        private static readonly List<KeyCode> s_down = new List<KeyCode>();
        private static readonly List<KeyCode> s_up = new List<KeyCode>();

        // The key goes down in the next frame; unless held, it comes up in the frame after.
        internal static void Press(KeyCode key, bool held)
        {
            lock (s_pending)
            {
                s_pending.Add(key);
                if (held && !s_held.Contains(key)) s_held.Add(key);
            }
        }

        // A held key comes up in the next frame (or the frame after its down, if that is still to come).
        internal static void Release(KeyCode key)
        {
            lock (s_pending)
            {
                if (s_held.Remove(key) && !s_pending.Contains(key)) s_released.Add(key);
            }
        }

        internal static void NextFrame()
        {
            lock (s_pending)
            {
                s_up.Clear();
                foreach (KeyCode key in s_down)
                    if (!s_held.Contains(key)) s_up.Add(key);
                s_up.AddRange(s_released);
                s_released.Clear();
                s_down.Clear();
                s_down.AddRange(s_pending);
                s_pending.Clear();
            }
        }

        internal static void Clear()
        {
            s_up.Clear();
            s_down.Clear();
            lock (s_pending)
            {
                s_pending.Clear();
                s_released.Clear();
                s_held.Clear();
            }
        }

        /// <summary>
        /// Keys come only from Press and Release; the mouse, touches and axes always report
        /// nothing, unlike Unity, which reads the device.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
        public static bool GetKey(KeyCode key) { return s_down.Contains(key) || s_held.Contains(key); }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException("index"); }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static bool anyKeyDown { get { return s_down.Count > 0; } }
        public static bool multiTouchEnabled { get; set; }
        public static float GetAxis(string axisName) { return 0f; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string m_name;
        internal int m_buildIndex;
        public string name { get { return m_name; } }
        public int buildIndex { get { return m_buildIndex; } }
        public bool isLoaded { get { return m_name != null; } }
        public bool IsValid() { return m_name != null; }
    }

    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public class SceneManager
    {
        /// <summary>
        /// Never more than one, since only single loads exist here.
        /// </summary>
        public static int sceneCount { get { return Runtime.s_currentScene == null ? 0 : 1; } }

        public static int sceneCountInBuildSettings { get { return Runtime.s_scenes.Count; } }

        public static Scene GetActiveScene()
        {
            Scene s = new Scene();
            if (Runtime.s_currentScene != null)
            {
                s.m_name = Runtime.s_currentScene.name;
                s.m_buildIndex = Runtime.s_currentScene.buildIndex;
            }
            return s;
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        /// <summary>
        /// The mode is ignored, so Additive acts like Single, unlike Unity, which keeps the open
        /// scenes when loading additively.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Runtime.SceneEntry e;
            if (!Runtime.s_scenes.TryGetValue(sceneName, out e))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            Runtime.RequestScene(e);
        }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            foreach (Runtime.SceneEntry e in Runtime.s_scenes.Values)
                if (e.buildIndex == sceneBuildIndex)
                {
                    Runtime.RequestScene(e);
                    return;
                }
            Debug.LogError("Cannot load scene: Invalid scene index " + sceneBuildIndex);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            return new AsyncOperation();
        }
    }
}
