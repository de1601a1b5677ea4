// Replaces the Spine runtime (namespace Spine) for this project: Skeleton, Slot and attachments, set up by hand
// (as the skeleton data would) instead of loaded from exported files.
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        public readonly List<Slot> slots = new List<Slot>();

        /// <summary>Adds a slot (as the skeleton data would have it) and returns it.</summary>
        public Slot AddSlot(string name, Attachment attachment = null)
        {
            var slot = new Slot(name) { Attachment = attachment };
            slots.Add(slot);
            return slot;
        }

        /// <summary>The slot of that name, or null.</summary>
        public Slot FindSlot(string slotName)
        {
            return slots.Find(s => s.Name == slotName);
        }
    }

    public class Slot
    {
        public string Name { get; private set; }
        /// <summary>Alpha of the slot's colour; the game sets it to show or hide the slot.</summary>
        public float a = 1;
        public Attachment Attachment { get; set; }

        public Slot(string name) { Name = name; }
    }

    public abstract class Attachment
    {
        public string Name { get; private set; }
        protected Attachment(string name) { Name = name; }
    }

    public class RegionAttachment : Attachment
    {
        public object RendererObject { get; set; }
        public string Path { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Rotation { get; set; }
        public float ScaleX { get; set; } = 1;
        public float ScaleY { get; set; } = 1;
        public float Width { get; set; }
        public float Height { get; set; }
        /// <summary>Vertex offsets of the region's corners (8 floats).</summary>
        public float[] offset = new float[8];
        /// <summary>The region's texture coordinates as SetUVs stored them (rotate: turned 90°).</summary>
        public float u, v, u2, v2;
        public bool rotate;

        public RegionAttachment(string name) : base(name) { }

        public void SetUVs(float u, float v, float u2, float v2, bool rotate)
        {
            this.u = u; this.v = v; this.u2 = u2; this.v2 = v2; this.rotate = rotate;
        }
    }
}
