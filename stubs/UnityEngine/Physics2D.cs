// Part of the stand-in for the Unity engine (UnityEngine): 2D colliders as world boxes from their transform
// (position and lossyScale; rotation ignored) and the Physics2D ray query the files make.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        internal virtual Vector2 LocalSize => Vector2.zero;
        Vector2 Half { get { var s = transform.lossyScale; return new Vector2(Math.Abs(LocalSize.x * s.x) / 2, Math.Abs(LocalSize.y * s.y) / 2); } }
        /// World axis-aligned box: only its centre (the transform's position) is read.
        public Bounds bounds => new Bounds { center = transform.position };
        internal bool Contains(Vector2 p) { Vector2 c = transform.position, h = Half; return p.x >= c.x - h.x && p.x <= c.x + h.x && p.y >= c.y - h.y && p.y <= c.y + h.y; }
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
    }

    public static class Physics2D
    {
        /// The files cast with a zero direction: the hits are the enabled colliders on active objects that contain
        /// the point, in creation order. Every object is on layer 0 (Default), so the mask keeps all or none.
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask) =>
            Object.FindObjectsOfType<Collider2D>().Where(c => c.isActiveAndEnabled && (layerMask & 1) != 0 && c.Contains(origin))
                .Select(c => new RaycastHit2D { collider = c }).ToArray();
    }
}
