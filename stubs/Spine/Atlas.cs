// Replaces the Spine runtime (namespace Spine) for this project: texture atlas pages and regions (data only).
namespace Spine
{
    public enum TextureWrap { MirroredRepeat, ClampToEdge, Repeat }

    public class AtlasPage
    {
        public string name;
        public TextureWrap uWrap = TextureWrap.ClampToEdge, vWrap = TextureWrap.ClampToEdge;
        /// <summary>What renders the page (a Material in the Unity runtime).</summary>
        public object rendererObject;
        public int width, height;
    }

    public class AtlasRegion
    {
        public AtlasPage page;
        public int width, height;
        public int originalWidth, originalHeight;
        public bool rotate;
    }
}
