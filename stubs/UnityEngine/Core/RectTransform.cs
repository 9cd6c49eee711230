// Stand-in for the Unity engine: RectTransform, the 2D layout rectangle of UI objects.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 m_SizeDelta = new Vector2(100f, 100f);
        private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public enum Axis
        {
            Horizontal,
            Vertical
        }

        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set { KeepAnchored(() => m_AnchorMin = value); }
        }

        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set { KeepAnchored(() => m_AnchorMax = value); }
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
            set { KeepAnchored(() => m_Pivot = value); }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { KeepAnchored(() => m_SizeDelta = value); }
        }

        /// <summary>Position of the pivot relative to the anchor reference point in the parent.</summary>
        public Vector2 anchoredPosition
        {
            get
            {
                Vector2 r = AnchorReference();
                return new Vector2(m_LocalPosition.x - r.x, m_LocalPosition.y - r.y);
            }
            set
            {
                Vector2 r = AnchorReference();
                m_LocalPosition = new Vector3(value.x + r.x, value.y + r.y, m_LocalPosition.z);
            }
        }

        public Vector3 anchoredPosition3D
        {
            get
            {
                Vector2 a = anchoredPosition;
                return new Vector3(a.x, a.y, m_LocalPosition.z);
            }
            set
            {
                anchoredPosition = new Vector2(value.x, value.y);
                m_LocalPosition.z = value.z;
            }
        }

        /// <summary>The rectangle in local space, around the pivot.</summary>
        public Rect rect
        {
            get
            {
                Vector2 size = m_SizeDelta;
                Rect pr = ParentRect();
                size.x += pr.width * (m_AnchorMax.x - m_AnchorMin.x);
                size.y += pr.height * (m_AnchorMax.y - m_AnchorMin.y);
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
            set
            {
                Vector2 offset = value - offsetMin;
                // Here the size changes through the field and not through sizeDelta, so child
                // RectTransforms keep their local positions and their anchoredPosition shifts. In
                // Unity a child keeps its anchoredPosition when its parent's size changes.
                m_SizeDelta -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - m_Pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
            set
            {
                Vector2 offset = value - offsetMax;
                // As in offsetMin, the children keep their local positions here rather than their
                // anchoredPosition, unlike in Unity.
                m_SizeDelta += offset;
                anchoredPosition += Vector2.Scale(offset, m_Pivot);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Rect pr = ParentRect();
            int i = (int)axis;
            Vector2 sd = m_SizeDelta;
            sd[i] = size - (i == 0 ? pr.width : pr.height) * (m_AnchorMax[i] - m_AnchorMin[i]);
            sizeDelta = sd;
        }

        private Rect ParentRect()
        {
            RectTransform p = m_Parent as RectTransform;
            if (p != null)
            {
                return p.rect;
            }
            return new Rect(0f, 0f, 0f, 0f);
        }

        private Vector2 AnchorReference()
        {
            RectTransform p = m_Parent as RectTransform;
            if (p == null)
            {
                return Vector2.zero;
            }
            Rect pr = p.rect;
            Vector2 a = m_AnchorMin + Vector2.Scale(m_AnchorMax - m_AnchorMin, m_Pivot);
            return new Vector2(pr.x + pr.width * a.x, pr.y + pr.height * a.y);
        }

        /// <summary>
        /// Makes a change to this rectangle while it and every RectTransform below it keep their
        /// anchoredPosition, as the engine keeps it (the local positions follow the new rectangles).
        /// </summary>
        private void KeepAnchored(System.Action change)
        {
            List<RectTransform> all = new List<RectTransform>();
            Collect(this, all);
            Vector2[] kept = new Vector2[all.Count];
            for (int i = 0; i < all.Count; i++)
            {
                kept[i] = all[i].anchoredPosition;
            }
            change();
            for (int i = 0; i < all.Count; i++)
            {
                all[i].anchoredPosition = kept[i];
            }
        }

        private static void Collect(RectTransform rt, List<RectTransform> all)
        {
            all.Add(rt);
            foreach (Transform child in rt.m_Children)
            {
                RectTransform c = child as RectTransform;
                if (c != null)
                {
                    Collect(c, all);
                }
            }
        }

        /// <summary>Reparents without keeping the world position: the anchoredPosition is kept.</summary>
        internal void SetParentKeepAnchored(Transform p)
        {
            Vector2 ap = anchoredPosition;
            m_Parent = p;
            anchoredPosition = ap;
        }    }
}
