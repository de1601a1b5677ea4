// Replaces the Spine runtime (namespace Spine) for this project: texture atlas pages and regions (data only).
namespace Spine
{
    public enum TextureWrap { MirroredRepeat, ClampToEdge, Repeat }
    public enum TextureFilter { Nearest, Linear, MipMap, MipMapNearestNearest, MipMapLinearNearest, MipMapNearestLinear, MipMapLinearLinear }
    public enum Format { Alpha, Intensity, LuminanceAlpha, RGB565, RGBA4444, RGB888, RGBA8888 }

    public class AtlasPage
    {
        public string name;
        public Format format = Format.RGBA8888;
        public TextureFilter minFilter = TextureFilter.Linear, magFilter = TextureFilter.Linear;
        public TextureWrap uWrap = TextureWrap.ClampToEdge, vWrap = TextureWrap.ClampToEdge;
        /// <summary>What renders the page (a Material in the Unity runtime).</summary>
        public object rendererObject;
        public int width, height;
    }

    public class AtlasRegion
    {
        public AtlasPage page;
        public string name;
        public int x, y, width, height;
        public float u, v, u2, v2;
        public float offsetX, offsetY;
        public int originalWidth, originalHeight;
        public int index = -1;
        public bool rotate;
    }
}
