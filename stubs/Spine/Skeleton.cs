// Replaces the Spine runtime (namespace Spine) for this project: Skeleton, Slot and attachments, set up by hand
// (as the skeleton data would) instead of loaded from exported files.
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        public readonly List<Slot> slots = new List<Slot>();
        public List<Slot> Slots { get { return slots; } }
        public float x, y, scaleX = 1, scaleY = 1, r = 1, g = 1, b = 1, a = 1;

        /// <summary>Adds a slot (as the skeleton data would have it) and returns it.</summary>
        public Slot AddSlot(Slot slot) { if (slot != null) { slot.skeleton = this; slots.Add(slot); } return slot; }
        public Slot AddSlot(string name, Attachment attachment = null) { return AddSlot(new Slot(name) { Attachment = attachment }); }

        /// <summary>The slot of that name, or null.</summary>
        public Slot FindSlot(string slotName)
        {
            foreach (var s in slots) if (s.Data.Name == slotName) return s;
            return null;
        }
    }

    public class SlotData
    {
        public string Name { get; private set; }
        public SlotData(string name) { Name = name; }
    }

    public class Slot
    {
        public SlotData Data { get; private set; }
        public string Name { get { return Data.Name; } }
        public Skeleton skeleton;
        public Skeleton Skeleton { get { return skeleton; } }
        /// <summary>Colour tint; a is the alpha the game sets to show or hide the slot.</summary>
        public float r = 1, g = 1, b = 1, a = 1;
        public float A { get { return a; } set { a = value; } }
        public Attachment Attachment { get; set; }

        public Slot(string name) { Data = new SlotData(name); }
        public Slot(SlotData data) { Data = data; }
        public override string ToString() { return Data.Name; }
    }

    public abstract class Attachment
    {
        public string Name { get; private set; }
        protected Attachment(string name) { Name = name; }
        public override string ToString() { return Name; }
    }

    public class RegionAttachment : Attachment
    {
        public object RendererObject { get; set; }
        public string Path { get; set; }
        public float X { get; set; }
        /// <summary>The same value as Y (the game writes y and reads Y).</summary>
        public float y;
        public float Y { get { return y; } set { y = value; } }
        public float Rotation { get; set; }
        public float ScaleX { get; set; } = 1;
        public float ScaleY { get; set; } = 1;
        public float Width { get; set; }
        public float Height { get; set; }
        public float R = 1, G = 1, B = 1, A = 1;
        /// <summary>Vertex offsets of the region's corners (8 floats).</summary>
        public float[] offset = new float[8];
        public float[] Offset { get { return offset; } }
        /// <summary>UVs of the corners (8 floats) as SetUVs stored them.</summary>
        public float[] uvs = new float[8];
        public float[] UVs { get { return uvs; } }
        public float u, v, u2, v2;
        public bool rotate;

        public RegionAttachment(string name) : base(name) { }

        /// <summary>Stores the region's texture coordinates (u,v top-left .. u2,v2 bottom-right; rotate = region turned 90°).</summary>
        public void SetUVs(float u, float v, float u2, float v2, bool rotate)
        {
            this.u = u; this.v = v; this.u2 = u2; this.v2 = v2; this.rotate = rotate;
            if (rotate) uvs = new[] { u2, v2, u, v2, u, v, u2, v };
            else uvs = new[] { u, v2, u, v, u2, v, u2, v2 };
        }
    }
}
