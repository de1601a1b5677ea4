// Part of the stand-in for the Unity engine (UnityEngine): textures, sprites, materials, renderers, Animator,
// ParticleSystem, Camera, Canvas. No rendering and no pixels: they keep the state the files read back.
namespace UnityEngine
{
    public enum TextureWrapMode { Repeat, Clamp }
    public enum FilterMode { Bilinear }
    public enum SpriteMeshType { FullRect, Tight }

    public class Texture : Object
    {
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        public int width { get; private set; }
        public int height { get; private set; }

        /// Size from the PNG header (big-endian ints at bytes 16 and 20), else 2x2.
        internal static Texture2D FromBytes(byte[] d, string name)
        {
            var t = new Texture2D { name = name ?? "", width = 2, height = 2 };
            if (d != null && d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                t.width = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                t.height = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
            }
            return t;
        }
    }

    /// Nothing draws into it or reads its size.
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect textureRect { get; private set; }
        public bool packed => false;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f, uint extrude = 0, SpriteMeshType meshType = SpriteMeshType.Tight) =>
            texture == null ? null : new Sprite { texture = texture, textureRect = rect };
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    /// Keeps mainTexture; nothing reads the other shader properties back, so SetFloat keeps nothing.
    public class Material : Object
    {
        public Material(Shader shader) { }
        public Texture mainTexture { get; set; }
        public void SetFloat(string name, float value) { }
    }

    // ---- renderers ----
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public Material material { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer { }

    /// Unity's two default positions, (0, 0, 0) and (0, 0, 1).
    public class LineRenderer : Renderer
    {
        readonly Vector3[] m_Positions = { Vector3.zero, new Vector3(0, 0, 1) };
        public int positionCount => m_Positions.Length;
        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
        public Vector3 GetPosition(int index) => m_Positions[index];
    }

    // ---- animation and effects: state only ----
    /// Keeps the last state played (currentState).
    public class Animator : Behaviour
    {
        public string currentState;
        public void Play(string stateName) => currentState = stateName;
    }

    /// Nothing reads a particle system back: Play keeps nothing.
    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    // ---- camera and canvas ----
    /// Orthographic: world.x = cam.x + (screen.x / width - 0.5) * 2 * orthographicSize * aspect (y likewise);
    /// z: screen z + camera z, and back.
    public class Camera : Behaviour
    {
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5;

        /// The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.LiveObjects())
                    if (go.m_Tag == "MainCamera" && go.activeInHierarchy)
                        foreach (var c in go.m_Components) if (c is Camera cam && !cam.m_Destroyed && cam.m_Enabled) return cam;
                return null;
            }
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position; float h = orthographicSize, w = h * ((float)Screen.width / Screen.height);
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * w, c.y + (p.y / Screen.height - 0.5f) * 2 * h, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position; float h = orthographicSize, w = h * ((float)Screen.width / Screen.height);
            return new Vector3(((p.x - c.x) / (2 * w) + 0.5f) * Screen.width, ((p.y - c.y) / (2 * h) + 0.5f) * Screen.height, p.z - c.z);
        }
    }

    public class Canvas : Behaviour { }

    /// Added by Graphic.CrossFadeAlpha, whose fade nothing reads back.
    public class CanvasRenderer : Component { }
}

namespace UnityEngine.Rendering
{
    /// The files only import this namespace.
    public enum BlendMode { }
}
