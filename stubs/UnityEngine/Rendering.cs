// Part of the stand-in for the Unity engine (UnityEngine): textures, sprites, materials, renderers, Animator,
// ParticleSystem, Camera, Canvas. No rendering: they keep state (textures keep CPU pixels).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, R8 = 63 }
    public enum RenderTextureFormat { ARGB32 = 0, Default = 7 }
    public enum SpriteMeshType { FullRect, Tight }
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    /// A texture with a CPU copy of its pixels (made on first use, filled with m_Fill).
    public class Texture : Object
    {
        internal int m_Width, m_Height;
        internal Color32[] m_Pixels;
        internal Color32 m_Fill;
        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

        internal Color32[] Pixels
        {
            get
            {
                int n = Math.Max(0, m_Width) * Math.Max(0, m_Height);
                if (m_Pixels == null || m_Pixels.Length != n) { m_Pixels = new Color32[n]; Array.Fill(m_Pixels, m_Fill); }
                return m_Pixels;
            }
        }
        internal Color32 At(int x, int y)
        {
            if (m_Width <= 0 || m_Height <= 0) return default;
            if (wrapMode == TextureWrapMode.Repeat) { x = ((x % m_Width) + m_Width) % m_Width; y = ((y % m_Height) + m_Height) % m_Height; }
            else { x = Math.Max(0, Math.Min(m_Width - 1, x)); y = Math.Max(0, Math.Min(m_Height - 1, y)); }
            return Pixels[y * m_Width + x];
        }
        /// Nearest-pixel copy, scaled to fit.
        internal static void Copy(Texture src, Texture dst)
        {
            if (src == null || dst == null) return;
            var d = dst.Pixels;
            for (int y = 0; y < dst.m_Height; y++)
                for (int x = 0; x < dst.m_Width; x++) d[y * dst.m_Width + x] = src.At(x * src.m_Width / dst.m_Width, y * src.m_Height / dst.m_Height);
        }
        internal override Object CloneAsset() { var t = (Texture)base.CloneAsset(); t.m_Pixels = (Color32[])m_Pixels?.Clone(); return t; }
    }

    public sealed class Texture2D : Texture
    {
        public TextureFormat format { get; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { m_Width = width; m_Height = height; format = textureFormat; }
        public override int width { get => m_Width; set => throw new UnityException("Texture2D width is read-only"); }
        public override int height { get => m_Height; set => throw new UnityException("Texture2D height is read-only"); }

        /// Size from the PNG header (big-endian ints at bytes 16 and 20), else 2x2; the pixels are white.
        internal static Texture2D FromBytes(byte[] data, string name)
        {
            var t = new Texture2D(2, 2) { name = name ?? "" };
            t.LoadImage(data);
            return t;
        }
        public bool LoadImage(byte[] d)
        {
            if (d == null || d.Length == 0) return false;
            bool png = d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G';
            m_Width = png ? (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19] : 2;
            m_Height = png ? (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23] : 2;
            m_Fill = new Color32(255, 255, 255, 255);
            m_Pixels = null;
            return true;
        }
        public Color GetPixel(int x, int y) => At(x, y);
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) Pixels[y * m_Width + x] = c; }
        public Color[] GetPixels() => GetPixels(0, 0, m_Width, m_Height);
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = At(x + i, y + j);
            return r;
        }
        public void SetPixels(Color[] colors) => SetPixels(0, 0, m_Width, m_Height, colors);
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }
        public Color32[] GetPixels32() => (Color32[])Pixels.Clone();
        public void SetPixels32(Color32[] colors) => Array.Copy(colors, Pixels, Math.Min(colors.Length, Pixels.Length));
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }
        /// From RenderTexture.active.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            var rt = RenderTexture.active;
            for (int j = 0; rt != null && j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++) SetPixel(destX + i, destY + j, rt.At((int)source.x + i, (int)source.y + j));
        }
    }

    public class RenderTexture : Texture
    {
        bool m_Created;
        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.Default) { m_Width = width; m_Height = height; this.depth = depth; this.format = format; }
        public bool Create() => m_Created = true;
        public void Release() { m_Created = false; m_Pixels = null; }
        public bool IsCreated() => m_Created;
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        /// In pixels from the rect's corner, as Unity reports it.
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100;
        public bool packed => false;
        public Bounds bounds => new Bounds(new Vector3((rect.width / 2 - pivot.x) / pixelsPerUnit, (rect.height / 2 - pivot.y) / pixelsPerUnit, 0), new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f, uint extrude = 0, SpriteMeshType meshType = SpriteMeshType.Tight, Vector4 border = default)
        {
            if (texture == null) return null;
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    /// Keeps its properties by name; mainTexture is "_MainTex", color "_Color".
    public class Material : Object
    {
        Dictionary<string, object> m_Props = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; m_Props = new Dictionary<string, object>(source.m_Props); name = source.name; }
        internal override Object CloneAsset() { var m = (Material)base.CloneAsset(); m.m_Props = new Dictionary<string, object>(m_Props); return m; }
        T Get<T>(string n, T d) => m_Props.TryGetValue(n, out var v) && v is T t ? t : d;
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public bool HasProperty(string name) => true;
        public void SetFloat(string name, float value) => m_Props[name] = value;
        public float GetFloat(string name) => Get(name, 0f);
        public void SetInt(string name, int value) => m_Props[name] = (float)value;
        public int GetInt(string name) => (int)GetFloat(name);
        public void SetColor(string name, Color value) => m_Props[name] = value;
        public Color GetColor(string name) => Get(name, Color.white);
        public void SetVector(string name, Vector4 value) => m_Props[name] = value;
        public Vector4 GetVector(string name) => Get(name, Vector4.zero);
        public void SetTexture(string name, Texture value) => m_Props[name] = value;
        public Texture GetTexture(string name) => Get<Texture>(name, null);
    }

    /// Blit without a material copies pixels (nearest); with one it does nothing. GL keeps no state.
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) => Texture.Copy(source, dest);
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
        public static void DrawTexture(Rect screenRect, Texture texture, Material mat = null) { }
    }

    public static class GL
    {
        public const int LINES = 1, TRIANGLES = 4, QUADS = 7;
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void LoadPixelMatrix() { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Vertex3(float x, float y, float z) { }
        public static void TexCoord2(float x, float y) { }
        public static void Color(Color c) { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth = 1f)
        {
            if (clearColor && RenderTexture.active != null) Array.Fill(RenderTexture.active.Pixels, (Color32)backgroundColor);
        }
    }

    public class TextAsset : Object
    {
        internal byte[] m_Bytes = new byte[0];
        public string text => Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF');
        public byte[] bytes => m_Bytes;
    }

    // ---- renderers ----
    public class Renderer : Component
    {
        Material m_Material;
        bool m_Instanced;
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Material sharedMaterial { get => m_Material; set { m_Material = value; m_Instanced = false; } }
        /// A copy of the shared material on first use, as in Unity.
        public Material material
        {
            get
            {
                if (!m_Instanced) { m_Material = m_Material != null ? new Material(m_Material) { name = m_Material.name + " (Instance)" } : new Material(Shader.Find("Sprites/Default")); m_Instanced = true; }
                return m_Material;
            }
            set { m_Material = value; m_Instanced = true; }
        }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                var b = sprite.bounds; var s = transform.lossyScale;
                return new Bounds(transform.position + Vector3.Scale(b.center, s), new Vector3(Math.Abs(b.size.x * s.x), Math.Abs(b.size.y * s.y), 0));
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> m_Positions = new List<Vector3> { Vector3.zero, new Vector3(0, 0, 1) };
        public int positionCount
        {
            get => m_Positions.Count;
            set { while (m_Positions.Count > value) m_Positions.RemoveAt(m_Positions.Count - 1); while (m_Positions.Count < value) m_Positions.Add(Vector3.zero); }
        }
        public float startWidth { get; set; } = 1;
        public float endWidth { get; set; } = 1;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;
        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
        public Vector3 GetPosition(int index) => m_Positions[index];
        public void SetPositions(Vector3[] positions) { positionCount = positions.Length; for (int i = 0; i < positions.Length; i++) m_Positions[i] = positions[i]; }
    }

    // ---- animation and effects: state only ----
    /// Keeps the last state played (currentState) and the parameters set.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        public string currentState;
        public float speed { get; set; } = 1;
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) => currentState = stateName;
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1) => currentState = stateName;
        public void SetTrigger(string name) => m_Params[name] = true;
        public void SetBool(string name, bool value) => m_Params[name] = value;
        public bool GetBool(string name) => m_Params.TryGetValue(name, out var v) && v is bool b && b;
        public void SetInteger(string name, int value) => m_Params[name] = value;
        public void SetFloat(string name, float value) => m_Params[name] = value;
    }

    /// Play / Stop / isPlaying (Play and Stop reach the child systems too); playCount counts Play calls.
    public class ParticleSystem : Component
    {
        bool m_Playing, m_Paused;
        public int playCount;
        public bool isPlaying => m_Playing && !m_Paused;
        public bool isStopped => !m_Playing;
        public bool isPaused => m_Paused;
        IEnumerable<ParticleSystem> All(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        public void Play(bool withChildren = true) { foreach (var p in All(withChildren)) { p.m_Playing = true; p.m_Paused = false; p.playCount++; } }
        public void Stop(bool withChildren = true) { foreach (var p in All(withChildren)) p.m_Playing = p.m_Paused = false; }
        public void Pause(bool withChildren = true) { foreach (var p in All(withChildren)) p.m_Paused = true; }
        public void Clear(bool withChildren = true) { }
    }

    // ---- camera and canvas ----
    /// Orthographic: world.x = cam.x + (screen.x / width - 0.5) * 2 * orthographicSize * aspect (y likewise);
    /// z: screen z + camera z, and back.
    public class Camera : Behaviour
    {
        float? m_Aspect;
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5;
        public float depth { get; set; }
        public Color backgroundColor { get; set; }
        public int cullingMask { get; set; } = -1;
        public RenderTexture targetTexture { get; set; }
        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
        public float aspect { get => m_Aspect ?? (float)pixelWidth / pixelHeight; set => m_Aspect = value; }
        public void Render() { }

        /// The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.LiveObjects())
                    if (go.CompareTag("MainCamera") && go.activeInHierarchy)
                        foreach (var c in go.m_Components) if (c is Camera cam && !cam.m_Destroyed && cam.m_Enabled) return cam;
                return null;
            }
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position; float h = orthographicSize, w = h * aspect;
            return new Vector3(c.x + (p.x / pixelWidth - 0.5f) * 2 * w, c.y + (p.y / pixelHeight - 0.5f) * 2 * h, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position; float h = orthographicSize, w = h * aspect;
            return new Vector3(((p.x - c.x) / (2 * w) + 0.5f) * pixelWidth, ((p.y - c.y) / (2 * h) + 0.5f) * pixelHeight, p.z - c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v) => ScreenToWorldPoint(new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z));
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public float scaleFactor { get; set; } = 1;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    /// Holds the alpha that Graphic.CrossFadeAlpha changes over engine time (Graphic.color stays, as in Unity).
    public class CanvasRenderer : Component
    {
        float m_From = 1, m_To = 1, m_Duration;
        double m_Start;
        public float GetAlpha() => m_Duration <= 0 ? m_To : Mathf.Lerp(m_From, m_To, (float)((Engine.s_Time - m_Start) / m_Duration));
        public void SetAlpha(float alpha) { m_From = m_To = alpha; m_Duration = 0; }
        internal void Fade(float to, float duration) { m_From = GetAlpha(); m_To = to; m_Start = Engine.s_Time; m_Duration = duration; }
    }
}

namespace UnityEngine.Rendering
{
    public enum BlendMode { Zero = 0, One = 1, DstColor = 2, SrcColor = 3, OneMinusDstColor = 4, SrcAlpha = 5, OneMinusSrcColor = 6, DstAlpha = 7, OneMinusDstAlpha = 8, SrcAlphaSaturate = 9, OneMinusSrcAlpha = 10 }
}
