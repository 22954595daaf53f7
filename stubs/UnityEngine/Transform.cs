// Stand-in for Unity's engine (not available here): Transform and RectTransform (held values; world = parent offset).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        Vector3 m_LocalPosition, m_LocalScale = Vector3.one, m_LocalEuler;
        Quaternion m_LocalRotation = Quaternion.identity;

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        /// <summary>
        /// World position is the parent's world position plus the local offset, ignoring the
        /// parent's rotation and scale. Unity applies the parent's rotation and scale as well.
        /// </summary>
        public Vector3 position { get => m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; set => m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Quaternion localRotation { get => m_LocalRotation; set { m_LocalRotation = value; m_LocalEuler = value.eulerAngles; } }
        public Vector3 localEulerAngles { get => m_LocalEuler; set { m_LocalEuler = value; m_LocalRotation = Quaternion.Euler(value); } }
        public Quaternion rotation { get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; set => localRotation = m_Parent == null ? value : Inverse(m_Parent.rotation) * value; }
        public Vector3 eulerAngles { get => m_Parent == null ? m_LocalEuler : rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            var go = gameObject;
            bool was = go.activeInHierarchy;
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            else Runtime.Roots.Remove(go);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this);
            else if (!go.m_Limbo) Runtime.Roots.Add(go);
            // Only position and rotation are kept when the parent changes. Unity, with
            // worldPositionStays true, also adjusts localScale to keep the world scale.
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            Runtime.ActiveChanged(go, was);
        }

        public Transform Find(string path)
        {
            var t = this;
            if (path == "") return t;
            foreach (var part in path.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.m_Children)
                    if (c.name == part && !c.m_Destroyed) { next = c; break; }
                if (next == null)
                {
                    // Under an object marked m_Filled, a missing name is made as a new child
                    // instead of giving null. Unity's Find gives null when no child matches.
                    if (!t.gameObject.m_Filled || t.m_Destroyed) return null;
                    var go = new GameObject(part, false) { m_Filled = true };
                    next = go.transform;
                    next.m_Parent = t;
                    t.m_Children.Add(next);
                    Runtime.ActiveChanged(go, false);
                }
                t = next;
            }
            return t;
        }

        public int GetSiblingIndex() => m_Parent == null ? Runtime.Roots.IndexOf(gameObject) : m_Parent.m_Children.IndexOf(this);

        public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();

        internal virtual void CopyFrom(Transform s)
        {
            m_LocalPosition = s.m_LocalPosition;
            m_LocalScale = s.m_LocalScale;
            m_LocalEuler = s.m_LocalEuler;
            m_LocalRotation = s.m_LocalRotation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 pivot = new Vector2(0.5f, 0.5f), sizeDelta = new Vector2(100, 100);

        /// <summary>
        /// anchoredPosition is the local position, ignoring anchors. In Unity it is measured from
        /// the anchors' reference point.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }

        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
            set
            {
                var d = value - offsetMin;
                sizeDelta -= d;
                anchoredPosition += Vector2.Scale(d, Vector2.one - pivot);
            }
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
            set
            {
                var d = value - offsetMax;
                sizeDelta += d;
                anchoredPosition += Vector2.Scale(d, pivot);
            }
        }

        internal override void CopyFrom(Transform s)
        {
            base.CopyFrom(s);
            var r = (RectTransform)s;
            pivot = r.pivot;
            sizeDelta = r.sizeDelta;
        }
    }
}
