// Stand-in for the Unity engine (UnityEngine.dll): assets. They keep the values set on them; nothing is drawn
// or played. Texture2D keeps its pixels and encodes them as PNG.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Asset classes that only store what is set on them. ScriptableObject instances are built by
    /// reflection and then get Awake and OnEnable. Textures keep a pixel array indexed y * width +
    /// x, with row 0 at the bottom. An image loaded from bytes is kept so that EncodeToPNG or
    /// EncodeToJPG can return it until a pixel is changed. Materials keep their properties in a
    /// name-keyed dictionary, and curves interpolate between keys sorted by time.
    /// </summary>
    public class ScriptableObject : Object
    {
        public ScriptableObject() { }

        public static ScriptableObject CreateInstance(string className)
        {
            Type t = Runtime.FindType(className);
            return t == null ? null : CreateInstance(t);
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = Create(type);
            Awaken(so);
            return so;
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        internal static ScriptableObject Create(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            return so;
        }

        internal static void Awaken(ScriptableObject so)
        {
            Runtime.CallMethod(so, "Awake", null, false);
            Runtime.CallMethod(so, "OnEnable", null, false);
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] m_bytes;

        public TextAsset() { m_bytes = new byte[0]; }
        public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_bytes = bytes; }

        public string text
        {
            get
            {
                int start = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_bytes, start, m_bytes.Length - start);
            }
        }

        public byte[] bytes { get { return m_bytes; } }
        public override string ToString() { return text; }
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7,
        DXT1 = 10,
        DXT5 = 12,
        BGRA32 = 14,
        ETC_RGB4 = 34
    }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

    public class Texture : Object
    {
        internal int m_width;
        internal int m_height;

        public virtual int width { get { return m_width; } set { m_width = value; } }
        public virtual int height { get { return m_height; } set { m_height = value; } }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        private Color32[] m_pixels;
        // the encoded image this texture was made from, when its pixels were never read
        internal byte[] m_encoded;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// The mipmap flag is ignored here and mipmapCount is always 1, unlike Unity, where a
        /// mipmapped texture has a chain of smaller levels.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            m_width = width;
            m_height = height;
            this.format = format;
            m_pixels = new Color32[Math.Max(0, width) * Math.Max(0, height)];
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height, format, mipmap) { }

        public TextureFormat format { get; private set; }
        public int mipmapCount { get { return 1; } }

        public static Texture2D whiteTexture
        {
            get
            {
                Texture2D t = new Texture2D(4, 4);
                for (int i = 0; i < t.m_pixels.Length; i++) t.m_pixels[i] = new Color32(255, 255, 255, 255);
                return t;
            }
        }

        public static Texture2D blackTexture
        {
            get
            {
                Texture2D t = new Texture2D(4, 4);
                for (int i = 0; i < t.m_pixels.Length; i++) t.m_pixels[i] = new Color32(0, 0, 0, 255);
                return t;
            }
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_width || y >= m_height) return;
            m_pixels[y * m_width + x] = color;
            m_encoded = null;
        }

        /// <summary>
        /// Out-of-range coordinates are always clamped here and wrapMode is ignored, unlike Unity,
        /// which clamps or repeats them by the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y)
        {
            x = Mathf.Clamp(x, 0, m_width - 1);
            y = Mathf.Clamp(y, 0, m_height - 1);
            return m_pixels.Length == 0 ? new Color() : (Color)m_pixels[y * m_width + x];
        }

        public Color[] GetPixels()
        {
            Color[] c = new Color[m_pixels.Length];
            for (int i = 0; i < c.Length; i++) c[i] = m_pixels[i];
            return c;
        }

        public void SetPixels(Color[] colors)
        {
            for (int i = 0; i < colors.Length && i < m_pixels.Length; i++) m_pixels[i] = colors[i];
            m_encoded = null;
        }

        public Color32[] GetPixels32() { return (Color32[])m_pixels.Clone(); }

        public void SetPixels32(Color32[] colors)
        {
            Array.Copy(colors, m_pixels, Math.Min(colors.Length, m_pixels.Length));
            m_encoded = null;
        }

        public void SetPixels32(Color32[] colors, int miplevel) { SetPixels32(colors); }

        public void SetPixels32(int x, int y, int blockWidth, int blockHeight, Color32[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                {
                    int px = x + i, py = y + j;
                    if (px < 0 || py < 0 || px >= m_width || py >= m_height) continue;
                    m_pixels[py * m_width + px] = colors[j * blockWidth + i];
                }
            m_encoded = null;
        }

        /// <summary>
        /// Apply does nothing in this stub, unlike Unity, which uploads the pixels to the GPU.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public void Compress(bool highQuality) { }

        public bool Resize(int width, int height)
        {
            m_width = width;
            m_height = height;
            m_pixels = new Color32[width * height];
            m_encoded = null;
            return true;
        }

        // Nothing is rendered: the pixels read from the screen or render texture are those it was cleared to.
        public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            Color32 black = new Color32(0, 0, 0, 255);
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int px = destX + x, py = destY + y;
                    if (px < m_width && py < m_height) m_pixels[py * m_width + px] = black;
                }
            m_encoded = null;
        }

        /// <summary>
        /// Only the size is read from the PNG or JPEG header and every pixel stays transparent
        /// black, unlike Unity, which decodes the image into the pixels.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            int w, h;
            if (!ImageSize(data, out w, out h)) return false;
            m_width = w;
            m_height = h;
            m_pixels = new Color32[w * h];
            m_encoded = data;
            return true;
        }

        public bool LoadImage(byte[] data, bool markNonReadable) { return LoadImage(data); }

        public byte[] EncodeToPNG()
        {
            if (m_encoded != null && m_encoded.Length > 8 && m_encoded[0] == 0x89 && m_encoded[1] == (byte)'P') return m_encoded;
            return Png.Encode(m_width, m_height, m_pixels);
        }

        // No JPEG encoder in the stand-in: the picture's bytes are those of its PNG encoding (or the JPEG it came from).
        public byte[] EncodeToJPG() { return EncodeToJPG(75); }

        public byte[] EncodeToJPG(int quality)
        {
            if (m_encoded != null && m_encoded.Length > 2 && m_encoded[0] == 0xFF && m_encoded[1] == 0xD8) return m_encoded;
            return EncodeToPNG();
        }

        internal static Texture2D FromBytes(byte[] data)
        {
            Texture2D t = new Texture2D(0, 0);
            if (!t.LoadImage(data)) t.m_encoded = data;
            return t;
        }

        internal static bool ImageSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d.Length > 24 && d[0] == 0x89 && d[1] == (byte)'P' && d[2] == (byte)'N' && d[3] == (byte)'G')
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return true;
            }
            if (d.Length > 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF) { i++; continue; }
                    byte marker = d[i + 1];
                    int len = (d[i + 2] << 8) | d[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = (d[i + 5] << 8) | d[i + 6];
                        w = (d[i + 7] << 8) | d[i + 8];
                        return true;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }
    }

    internal static class Png
    {
        private static uint[] s_crcTable;

        private static uint Crc(byte[] data, int start, int count)
        {
            if (s_crcTable == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
                s_crcTable = table;
            }
            uint crc = 0xFFFFFFFFu;
            for (int i = start; i < start + count; i++) crc = s_crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }

        private static void Chunk(Stream s, string type, byte[] body)
        {
            byte[] buf = new byte[body.Length + 4];
            Encoding.ASCII.GetBytes(type, 0, 4, buf, 0);
            Array.Copy(body, 0, buf, 4, body.Length);
            WriteInt(s, body.Length);
            s.Write(buf, 0, buf.Length);
            WriteInt(s, (int)Crc(buf, 0, buf.Length));
        }

        private static void WriteInt(Stream s, int v)
        {
            s.WriteByte((byte)(v >> 24));
            s.WriteByte((byte)(v >> 16));
            s.WriteByte((byte)(v >> 8));
            s.WriteByte((byte)v);
        }

        // RGBA, 8 bits a channel; Unity's rows go bottom-up, a PNG's top-down.
        internal static byte[] Encode(int width, int height, Color32[] pixels)
        {
            MemoryStream raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[y * width + x];
                    raw.WriteByte(c.r);
                    raw.WriteByte(c.g);
                    raw.WriteByte(c.b);
                    raw.WriteByte(c.a);
                }
            }
            MemoryStream z = new MemoryStream();
            using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Fastest, true))
                raw.WriteTo(zs);
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            MemoryStream ihdr = new MemoryStream();
            WriteInt(ihdr, width);
            WriteInt(ihdr, height);
            ihdr.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
            Chunk(png, "IHDR", ihdr.ToArray());
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth)
        {
            m_width = width;
            m_height = height;
            this.depth = depth;
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { }

        public int depth { get; set; }
        public bool Create() { return true; }
        public void Release() { }
        public bool IsCreated() { return true; }
        /// <summary>
        /// GetTemporary always makes a new texture and ReleaseTemporary does nothing, unlike Unity,
        /// which reuses textures from a pool.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }

    public sealed class Sprite : Object
    {
        [SerializeField] private Rect m_Rect;
        [SerializeField] private Texture2D m_Texture;
        [SerializeField] private Vector2 m_Pivot;

        public Sprite() { }

        public Rect rect { get { return m_Rect; } }
        public Rect textureRect { get { return m_Rect; } }
        public Texture2D texture { get { return m_Texture; } }
        public Vector2 pivot { get { return m_Pivot; } }
        /// <summary>
        /// pixelsPerUnit is fixed at 100 and the Create overload drops its pixelsPerUnit argument,
        /// unlike Unity, which keeps the value passed.
        /// </summary>
        public float pixelsPerUnit { get { return 100f; } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite s = new Sprite();
            s.m_Texture = texture;
            s.m_Rect = rect;
            s.m_Pivot = pivot;
            s.name = texture == null ? "" : texture.name;
            return s;
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot); }
    }

    public sealed class Shader : Object
    {
        public Shader() { }

        /// <summary>
        /// A shader is made for any name here, unlike Unity, where Find gives null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.name = name;
            return s;
        }

        /// <summary>
        /// The ID here is the name's string hash code, not an ID assigned by the engine as in
        /// Unity.
        /// </summary>
        public static int PropertyToID(string name) { return name.GetHashCode(); }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();
        private readonly Dictionary<string, Vector2> m_scales = new Dictionary<string, Vector2>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? "" : shader.name;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            renderQueue = source.renderQueue;
            foreach (KeyValuePair<string, object> kv in source.m_values) m_values[kv.Key] = kv.Value;
            foreach (KeyValuePair<string, Vector2> kv in source.m_scales) m_scales[kv.Key] = kv.Value;
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
        public Vector2 mainTextureOffset { get; set; }

        /// <summary>
        /// Only properties set on this material count here, unlike Unity, where HasProperty checks
        /// the shader's properties.
        /// </summary>
        public bool HasProperty(string propertyName) { return m_values.ContainsKey(propertyName); }
        public void SetFloat(string name, float value) { m_values[name] = value; }
        public float GetFloat(string name) { object v; return m_values.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
        public void SetInt(string name, int value) { m_values[name] = (float)value; }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public void SetColor(string name, Color value) { m_values[name] = value; }
        public Color GetColor(string name) { object v; return m_values.TryGetValue(name, out v) && v is Color ? (Color)v : Color.white; }
        public void SetVector(string name, Vector4 value) { m_values[name] = value; }
        public Vector4 GetVector(string name) { object v; return m_values.TryGetValue(name, out v) && v is Vector4 ? (Vector4)v : Vector4.zero; }
        public void SetTexture(string name, Texture value) { m_values[name] = value; }
        public Texture GetTexture(string name) { object v; return m_values.TryGetValue(name, out v) ? v as Texture : null; }
        public void SetTextureScale(string name, Vector2 value) { m_scales[name] = value; }
        public Vector2 GetTextureScale(string name) { Vector2 v; return m_scales.TryGetValue(name, out v) ? v : Vector2.one; }
        /// <summary>
        /// Offsets are dropped here and mainTextureOffset is kept apart from any named texture,
        /// unlike Unity, where mainTextureOffset is the _MainTex offset.
        /// </summary>
        public void SetTextureOffset(string name, Vector2 value) { }
        public void EnableKeyword(string keyword) { }
        public void DisableKeyword(string keyword) { }
    }

    public sealed class Mesh : Object
    {
        public Mesh() { }

        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Color[] colors { get; set; } = new Color[0];
        public Color32[] colors32 { get; set; } = new Color32[0];
        public int vertexCount { get { return vertices.Length; } }

        public void Clear()
        {
            vertices = new Vector3[0];
            triangles = new int[0];
            uv = new Vector2[0];
            uv2 = new Vector2[0];
            normals = new Vector3[0];
            colors = new Color[0];
            colors32 = new Color32[0];
        }

        /// <summary>
        /// RecalculateNormals and RecalculateBounds do nothing here, unlike Unity, which computes
        /// them from the vertices.
        /// </summary>
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
        public void MarkDynamic() { }
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public int fontSize { get { return 14; } }
        public bool dynamic { get { return true; } }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
        public int samples { get; internal set; }
        public int channels { get; internal set; } = 1;
        public int frequency { get; internal set; } = 44100;
    }

    public sealed class AnimationClip : Object
    {
        public AnimationClip() { }
        [SerializeField] private float m_Length = 1f;
        public float length { get { return m_Length; } }
        public float frameRate { get; set; } = 60f;
        public bool legacy { get; set; }
    }

    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] private Keyframe[] m_Keys;

        public AnimationCurve() { m_Keys = new Keyframe[0]; }
        public AnimationCurve(params Keyframe[] keys) { m_Keys = keys ?? new Keyframe[0]; Sort(); }

        public Keyframe[] keys { get { return (Keyframe[])m_Keys.Clone(); } set { m_Keys = value ?? new Keyframe[0]; Sort(); } }
        public int length { get { return m_Keys.Length; } }
        public Keyframe this[int index] { get { return m_Keys[index]; } }
        public WrapMode preWrapMode { get; set; }
        public WrapMode postWrapMode { get; set; }

        private void Sort() { Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time)); }

        public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }

        /// <summary>
        /// A key at a time already present is added as a duplicate here, unlike Unity, which
        /// returns -1 and adds nothing.
        /// </summary>
        public int AddKey(Keyframe key)
        {
            List<Keyframe> list = new List<Keyframe>(m_Keys);
            list.Add(key);
            m_Keys = list.ToArray();
            Sort();
            return Array.IndexOf(m_Keys, key);
        }

        // Hermite interpolation between the keys, with their tangents; clamped outside them.
        public float Evaluate(float time)
        {
            // preWrapMode and postWrapMode are ignored and the curve always clamps outside its
            // keys, unlike Unity, which can also loop or ping-pong.
            if (m_Keys.Length == 0) return 0f;
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            Keyframe last = m_Keys[m_Keys.Length - 1];
            if (time >= last.time) return last.value;
            for (int i = 0; i < m_Keys.Length - 1; i++)
            {
                Keyframe a = m_Keys[i], b = m_Keys[i + 1];
                if (time > b.time) continue;
                float dt = b.time - a.time;
                if (dt <= 0f) return b.value;
                float t = (time - a.time) / dt;
                float t2 = t * t, t3 = t2 * t;
                float m0 = a.outTangent * dt, m1 = b.inTangent * dt;
                if (float.IsInfinity(m0) || float.IsInfinity(m1)) return a.value;
                return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * m0 + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * m1;
            }
            return last.value;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }
    }
}
