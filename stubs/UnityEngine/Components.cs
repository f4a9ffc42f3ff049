// Stand-in for the Unity engine (UnityEngine.dll): the engine's own components. Nothing is rendered, played or
// simulated: a camera, renderer, animator, particle system or audio source keeps the values set on it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public sealed class Camera : Behaviour
    {
        [SerializeField] private bool m_Orthographic;
        [SerializeField] private float m_OrthographicSize = 5f;
        [SerializeField] private float m_FieldOfView = 60f;
        [SerializeField] private float m_NearClip = 0.3f;
        [SerializeField] private float m_FarClip = 1000f;
        [SerializeField] private float m_Depth;
        [SerializeField] private int m_CullingMask = -1;
        [SerializeField] private Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        [SerializeField] private CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
        [SerializeField] private RenderTexture m_TargetTexture;

        // The enabled camera tagged "MainCamera", as in the engine.
        public static Camera main
        {
            get
            {
                foreach (Object o in Runtime.FindObjects(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (c.enabled && c.gameObject.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        /// <summary>
        /// In Unity, current is the camera rendering at that moment and is null outside rendering,
        /// but this stub always returns main.
        /// </summary>
        public static Camera current { get { return main; } }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Object o in Runtime.FindObjects(typeof(Camera)))
                    if (((Camera)o).enabled) list.Add((Camera)o);
                return list.ToArray();
            }
        }

        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public float nearClipPlane { get { return m_NearClip; } set { m_NearClip = value; } }
        public float farClipPlane { get { return m_FarClip; } set { m_FarClip = value; } }
        public float depth { get { return m_Depth; } set { m_Depth = value; } }
        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
        public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
        public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }
        public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }
        public float aspect { get { return pixelWidth / (float)pixelHeight; } }
        public int pixelWidth { get { return m_TargetTexture != null ? m_TargetTexture.width : Screen.width; } }
        public int pixelHeight { get { return m_TargetTexture != null ? m_TargetTexture.height : Screen.height; } }

        // Nothing is drawn.
        public void Render() { }

        private float PixelsPerUnitAt(float distance)
        {
            if (m_Orthographic) return pixelHeight / (2f * m_OrthographicSize);
            float half = (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad) * Math.Max(distance, 1E-05f);
            return pixelHeight / (2f * half);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformDirection(position - transform.position);
            float ppu = PixelsPerUnitAt(local.z);
            return new Vector3(pixelWidth * 0.5f + local.x * ppu, pixelHeight * 0.5f + local.y * ppu, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float ppu = PixelsPerUnitAt(position.z);
            Vector3 local = new Vector3((position.x - pixelWidth * 0.5f) / ppu, (position.y - pixelHeight * 0.5f) / ppu, position.z);
            return transform.position + transform.TransformDirection(local);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 s = WorldToScreenPoint(position);
            return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return ScreenToWorldPoint(new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z));
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials = new Material[0];
        [SerializeField] private int m_SortingOrder;
        [SerializeField] private string m_SortingLayerName = "Default";
        [NonSerialized] private bool m_instanced;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        /// <summary>
        /// Unity sets isVisible only while some camera draws the renderer, but here it only means
        /// enabled and active in the hierarchy.
        /// </summary>
        public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }
        /// <summary>
        /// In Unity this ID and sortingLayerName name the same layer, but here they are stored
        /// apart and are never kept in step.
        /// </summary>
        public int sortingLayerID { get; set; }

        public Material sharedMaterial
        {
            get { return m_Materials.Length == 0 ? null : m_Materials[0]; }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }

        public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = value ?? new Material[0]; } }

        // As in the engine: reading material gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!m_instanced)
                {
                    for (int i = 0; i < m_Materials.Length; i++)
                        if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
                    if (m_Materials.Length == 0) m_Materials = new Material[] { new Material((Shader)null) };
                    m_instanced = true;
                }
                return m_Materials[0];
            }
            set { sharedMaterial = value; m_instanced = true; }
        }

        public Material[] materials
        {
            get { Material m = material; return (Material[])m_Materials.Clone(); }
            set { m_Materials = value ?? new Material[0]; m_instanced = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }

    public sealed class TrailRenderer : Renderer
    {
        [SerializeField] private float m_Time = 5f;

        public float time { get { return m_Time; } set { m_Time = value; } }
        public float startWidth { get; set; }
        public float endWidth { get; set; }

        // Removes the trail's points; there are none to draw here.
        public void Clear() { }
    }

    public sealed class LineRenderer : Renderer
    {
        public int positionCount { get; set; }
        /// <summary>
        /// The position is dropped, whereas Unity stores it in the line's points so that
        /// GetPosition and drawing can use it.
        /// </summary>
        public void SetPosition(int index, Vector3 position) { }
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField] private Mesh m_Mesh;
        [NonSerialized] private bool m_instanced;

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }

        public Mesh mesh
        {
            get
            {
                if (!m_instanced)
                {
                    Mesh copy = new Mesh();
                    if (m_Mesh != null)
                    {
                        copy.name = m_Mesh.name + " Instance";
                        copy.vertices = (Vector3[])m_Mesh.vertices.Clone();
                        copy.triangles = (int[])m_Mesh.triangles.Clone();
                        copy.uv = (Vector2[])m_Mesh.uv.Clone();
                        copy.colors = (Color[])m_Mesh.colors.Clone();
                    }
                    m_Mesh = copy;
                    m_instanced = true;
                }
                return m_Mesh;
            }
            set { m_Mesh = value; m_instanced = true; }
        }
    }

    public struct AnimatorClipInfo
    {
        internal AnimationClip m_Clip;
        internal float m_Weight;
        public AnimationClip clip { get { return m_Clip; } }
        public float weight { get { return m_Weight; } }
    }

    public struct AnimatorStateInfo
    {
        internal int m_Name;
        internal float m_NormalizedTime;
        internal float m_Length;
        public bool IsName(string name) { return Animator.StringToHash(name) == m_Name; }
        public float normalizedTime { get { return m_NormalizedTime; } }
        public float length { get { return m_Length; } }
        public int shortNameHash { get { return m_Name; } }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    // Keeps the state it was told to play and its parameters; no animation runs.
    public class Animator : Behaviour
    {
        [SerializeField] private RuntimeAnimatorController m_Controller;
        [NonSerialized] private readonly Dictionary<string, object> m_parameters = new Dictionary<string, object>();
        [NonSerialized] private string m_state = "";
        [NonSerialized] private float m_normalizedTime;
        [NonSerialized] private double m_time;

        public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; } }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public string currentState { get { return m_state; } }

        /// <summary>
        /// Unity's hash gives the same number on every run, but string.GetHashCode gives other
        /// numbers, and on .NET Core they change from process to process, so hash constants taken
        /// from the engine never match.
        /// </summary>
        public static int StringToHash(string name) { return name == null ? 0 : name.GetHashCode(); }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_state = stateName;
            m_normalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        /// <summary>
        /// The hash is ignored, so the current state stays as it was and only the time changes,
        /// unlike Unity, which switches to that state.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime) { m_normalizedTime = normalizedTime; }
        /// <summary>
        /// The duration is ignored and the state changes at once, where Unity blends over that
        /// time.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
        public void Rebind() { }
        /// <summary>
        /// Unity's Update advances the animator by deltaTime, but here it does nothing, so
        /// normalizedTime stays where Play left it.
        /// </summary>
        public void Update(float deltaTime) { }

        public void SetTime(double time) { m_time = time; }
        public double GetTime() { return m_time; }

        public void SetBool(string name, bool value) { m_parameters[name] = value; }
        public bool GetBool(string name) { object v; return m_parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
        public void SetInteger(string name, int value) { m_parameters[name] = value; }
        public int GetInteger(string name) { object v; return m_parameters.TryGetValue(name, out v) && v is int ? (int)v : 0; }
        public void SetFloat(string name, float value) { m_parameters[name] = value; }
        public float GetFloat(string name) { object v; return m_parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
        /// <summary>
        /// Unity clears a trigger once a transition uses it, but here it stays set until
        /// ResetTrigger, and GetBool reads it as true.
        /// </summary>
        public void SetTrigger(string name) { m_parameters[name] = true; }
        public void ResetTrigger(string name) { m_parameters.Remove(name); }

        /// <summary>
        /// Unity returns an empty array when no clip plays, but this stub always returns one entry;
        /// it makes a new clip named after the state when the controller has none by that name, and
        /// the last matching clip wins.
        /// </summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            AnimationClip clip = null;
            if (m_Controller != null)
                foreach (AnimationClip c in m_Controller.animationClips)
                    if (c != null && c.name == m_state) clip = c;
            if (clip == null)
            {
                clip = new AnimationClip();
                clip.name = m_state;
            }
            AnimatorClipInfo info = new AnimatorClipInfo();
            info.m_Clip = clip;
            info.m_Weight = 1f;
            return new AnimatorClipInfo[] { info };
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info = new AnimatorStateInfo();
            info.m_Name = StringToHash(m_state);
            info.m_NormalizedTime = m_normalizedTime;
            info.m_Length = GetCurrentAnimatorClipInfo(layerIndex)[0].clip.length;
            return info;
        }
    }

    public sealed class ParticleSystem : Component
    {
        [NonSerialized] private bool m_playing;

        /// <summary>
        /// Unity's isPlaying turns false when a non-looping system finishes, but here it stays true
        /// until Stop or Pause.
        /// </summary>
        public bool isPlaying { get { return m_playing; } }
        public bool isStopped { get { return !m_playing; } }
        public bool loop { get; set; }
        public float duration { get; set; } = 5f;
        public float startDelay { get; set; }
        public bool playOnAwake { get; set; } = true;

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            m_playing = true;
            if (withChildren)
                foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.m_playing = true;
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            m_playing = false;
            if (withChildren)
                foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.m_playing = false;
        }

        /// <summary>
        /// Unity counts a paused system as neither playing nor stopped, but here Pause clears the
        /// flag, so isStopped turns true.
        /// </summary>
        public void Pause() { m_playing = false; }
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Simulate(float t) { }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [NonSerialized] private bool m_playing;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public int priority { get; set; } = 128;
        public float spatialBlend { get; set; }
        public bool isPlaying { get { return m_playing; } }
        public float time { get; set; }

        /// <summary>
        /// Unity's isPlaying turns false when a non-looping clip ends, but here it stays true until
        /// Stop or Pause; Play(ulong) also ignores its delay.
        /// </summary>
        public void Play() { m_playing = m_Clip != null; }
        public void Play(ulong delay) { Play(); }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { m_playing = false; }
        public void Pause() { m_playing = false; }
        public void UnPause() { m_playing = m_Clip != null; }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    public sealed class Canvas : Behaviour
    {
        [SerializeField] private RenderMode m_RenderMode;
        [SerializeField] private Camera m_Camera;
        [SerializeField] private bool m_OverrideSorting;
        [SerializeField] private int m_SortingOrder;
        [SerializeField] private float m_PlaneDistance = 100f;

        public RenderMode renderMode { get { return m_RenderMode; } set { m_RenderMode = value; } }
        public Camera worldCamera { get { return m_Camera; } set { m_Camera = value; } }
        public bool overrideSorting { get { return m_OverrideSorting; } set { m_OverrideSorting = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
        public float planeDistance { get { return m_PlaneDistance; } set { m_PlaneDistance = value; } }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public bool pixelPerfect { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public bool isRootCanvas { get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; } }

        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private bool m_BlocksRaycasts = true;
        [SerializeField] private bool m_IgnoreParentGroups;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
        public bool ignoreParentGroups { get { return m_IgnoreParentGroups; } set { m_IgnoreParentGroups = value; } }
    }

    public sealed class CanvasRenderer : Component
    {
        [NonSerialized] private Color m_color = Color.white;

        public bool cull { get; set; }
        public void SetColor(Color color) { m_color = color; }
        public Color GetColor() { return m_color; }
        public void SetAlpha(float alpha) { m_color.a = alpha; }
        public float GetAlpha() { return m_color.a; }
        public void Clear() { }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            if (cam == null)
            {
                worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
                return true;
            }
            // Unity intersects the screen ray with the rect's plane and returns false when they
            // don't meet. This stub places the point at the rect's depth along the camera's
            // forward axis, which lies on that plane only when the plane faces the camera, and it
            // always returns true.
            float distance = Vector3.Dot(rect.position - cam.transform.position, cam.transform.forward);
            worldPoint = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, distance));
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world;
            localPoint = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world)) return false;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 local;
            return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local) && rect.rect.Contains(local);
        }
    }

    public enum TextAnchor
    {
        UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5,
        LowerLeft = 6, LowerCenter = 7, LowerRight = 8
    }

    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
    public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }
    public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }

    public class GUIStyleState
    {
        public Color textColor;
        public Texture2D background;
    }

    public sealed class GUIStyle
    {
        public GUIStyle() { }
        /// <summary>
        /// Unity's copy constructor copies every setting of the other style, but this one copies
        /// only fontSize, alignment and wordWrap.
        /// </summary>
        public GUIStyle(GUIStyle other) { fontSize = other.fontSize; alignment = other.alignment; wordWrap = other.wordWrap; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; }
        public Font font { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
    }

    public sealed class GUISkin : Object
    {
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle box { get; set; } = new GUIStyle();
        public GUIStyle textField { get; set; } = new GUIStyle();
    }

    // Immediate-mode GUI draws nothing and is never pressed here.
    public static class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static int depth { get; set; }

        public static bool Button(Rect position, string text) { return false; }
        public static bool Button(Rect position, string text, GUIStyle style) { return false; }
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Box(Rect position, string text) { }
        public static void Box(Rect position, string text, GUIStyle style) { }
        public static string TextField(Rect position, string text) { return text; }
        public static string TextField(Rect position, string text, GUIStyle style) { return text; }
        public static string TextArea(Rect position, string text) { return text; }
        public static bool Toggle(Rect position, bool value, string text) { return value; }
    }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
    }

    public sealed class GUILayoutOption { }
}
