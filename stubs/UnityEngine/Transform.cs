// Part of the stand-in for the Unity engine (UnityEngine): Transform, RectTransform.
// World position = parent.position + Scale(parent.lossyScale, localPosition); rotations are kept but do not move children.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition, m_LocalScale = Vector3.one;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3? m_EulerHint;   // the euler angles last set, returned as set (e.g. 720)

        static Vector3 Div(Vector3 v, Vector3 s, Vector3 keep) => new Vector3(s.x == 0 ? keep.x : v.x / s.x, s.y == 0 ? keep.y : v.y / s.y, s.z == 0 ? keep.z : v.z / s.z);

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Quaternion localRotation { set { m_LocalRotation = value; m_EulerHint = null; } }
        public Vector3 localEulerAngles { get => m_EulerHint ?? m_LocalRotation.eulerAngles; set { m_LocalRotation = Quaternion.Euler(value); m_EulerHint = value; } }
        public Vector3 position
        {
            get => m_Parent is null ? m_LocalPosition : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, m_LocalPosition);
            set => m_LocalPosition = m_Parent is null ? value : Div(value - m_Parent.position, m_Parent.lossyScale, m_LocalPosition);
        }
        public Vector3 lossyScale => m_Parent is null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
        public Quaternion rotation
        {
            get => m_Parent is null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => localRotation = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }
        public Vector3 eulerAngles
        {
            get => m_Parent is null ? localEulerAngles : rotation.eulerAngles;
            set { if (m_Parent is null) localEulerAngles = value; else rotation = Quaternion.Euler(value); }
        }

        // ---- hierarchy ----
        public Transform parent => m_Parent;
        public int childCount => m_Children.Count;
        public void SetParent(Transform p) => SetParent(p, true);
        /// Moves under p (last sibling), keeping world position, rotation and scale if asked; activity follows.
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p is not null && p.m_Destroyed) p = null;
            if (ReferenceEquals(p, m_Parent)) return;
            for (var t = p; t is not null; t = t.m_Parent)
                if (ReferenceEquals(t, this)) { Debug.LogError("Can't make a transform a child of itself."); return; }
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            var hint = m_EulerHint;
            m_Parent?.m_Children.Remove(this);
            m_Parent = p;
            p?.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                m_LocalScale = p is null ? ws : Div(ws, p.lossyScale, m_LocalScale);
                if (p is null || p.rotation.w > 0.999999f) m_EulerHint = hint;   // the parent is not rotated
            }
            if (m_GameObject is not null) Engine.RefreshTree(m_GameObject);
        }
        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
            return m_Children[index];
        }
        /// A direct child by name (inactive too), or a "a/b" path of them.
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.m_Children.Find(c => c.name == part);
                if (t is null) return null;
            }
            return t;
        }
        public void SetSiblingIndex(int index)
        {
            if (m_Parent is null) return;
            var list = m_Parent.m_Children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
    }

    /// anchoredPosition is the local x/y; sizeDelta is kept.
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>
        /// Plain local x and y here, whatever the anchors and pivot; in Unity it is the pivot's
        /// offset from the anchor reference point.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(m_LocalPosition.x, m_LocalPosition.y);
            set => m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z);
        }
    }

    public class UnityException : Exception { public UnityException(string message) : base(message) { } }
}
