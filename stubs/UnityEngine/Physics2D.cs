// Part of the stand-in for the Unity engine (UnityEngine): 2D colliders as world boxes from their transform
// (position, offset, lossyScale; rotation ignored) and the Physics2D point and ray queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public bool isTrigger { get; set; }
        internal virtual Vector2 LocalSize => Vector2.zero;
        internal Vector2 Center { get { var p = transform.position; var s = transform.lossyScale; return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y); } }
        internal Vector2 Half { get { var s = transform.lossyScale; return new Vector2(Math.Abs(LocalSize.x * s.x), Math.Abs(LocalSize.y * s.y)) / 2; } }
        /// World axis-aligned box; z is the transform's, with no depth.
        public Bounds bounds { get { var c = Center; return new Bounds(new Vector3(c.x, c.y, transform.position.z), Half * 2); } }
        internal bool Contains(Vector2 p) { Vector2 c = Center, h = Half; return p.x >= c.x - h.x && p.x <= c.x + h.x && p.y >= c.y - h.y && p.y <= c.y + h.y; }
        public bool OverlapPoint(Vector2 point) => isActiveAndEnabled && Contains(point);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2 LocalSize => size;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public float distance { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    /// Queries see enabled colliders on active objects whose layer is in the mask, in creation order.
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5, AllLayers = -1;

        static IEnumerable<Collider2D> Colliders(int layerMask) =>
            Object.FindObjectsOfType<Collider2D>().Where(c => c.isActiveAndEnabled && (layerMask & (1 << c.gameObject.layer)) != 0);

        /// Where the segment origin + dir * t (t in 0..distance) enters the collider's box, or -1.
        static float Enter(Collider2D c, Vector2 o, Vector2 d, float distance)
        {
            if (c.Contains(o)) return 0;
            if (d == Vector2.zero || distance <= 0) return -1;
            Vector2 center = c.Center, h = c.Half;
            double t0 = 0, t1 = distance;
            for (int i = 0; i < 2; i++)
            {
                double oi = o[i], di = d[i], lo = center[i] - h[i], hi = center[i] + h[i];
                if (Math.Abs(di) < 1e-12) { if (oi < lo || oi > hi) return -1; continue; }
                double a = (lo - oi) / di, b = (hi - oi) / di;
                t0 = Math.Max(t0, Math.Min(a, b)); t1 = Math.Min(t1, Math.Max(a, b));
                if (t0 > t1) return -1;
            }
            return (float)t0;
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (var c in Colliders(layerMask))
            {
                float t = Enter(c, origin, dir, distance);
                if (t >= 0) hits.Add(new RaycastHit2D { collider = c, point = origin + dir * t, distance = t });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers) => Colliders(layerMask).Where(c => c.Contains(point)).ToArray();
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers) => OverlapPointAll(point, layerMask).FirstOrDefault();
    }
}
