// Stand-in for UnityEngine.RectTransform (Unity engine): anchors, pivot, sizeDelta and anchoredPosition kept consistent
// with the local position through the parent's rect, as Unity computes them.
using System;

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        /// <summary>
        /// Only Horizontal is named here, while Unity also has Vertical = 1.
        /// SetSizeWithCurrentAnchors treats every value other than Horizontal as the vertical axis.
        /// </summary>
        public enum Axis
        {
            Horizontal = 0
        }

        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_SizeDelta = new Vector2(100f, 100f);
        Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform()
        {
        }

        internal void CopyRectFrom(RectTransform other)
        {
            m_AnchorMin = other.m_AnchorMin;
            m_AnchorMax = other.m_AnchorMax;
            m_SizeDelta = other.m_SizeDelta;
            m_Pivot = other.m_Pivot;
        }

        Rect ParentRect
        {
            get
            {
                RectTransform p = m_Parent as RectTransform;
                return p != null ? p.rect : new Rect(0f, 0f, 0f, 0f);
            }
        }

        // The point the anchored position is measured from, in the parent's local space.
        Vector2 AnchorReference
        {
            get
            {
                Rect pr = ParentRect;
                float minX = pr.x + m_AnchorMin.x * pr.width;
                float maxX = pr.x + m_AnchorMax.x * pr.width;
                float minY = pr.y + m_AnchorMin.y * pr.height;
                float maxY = pr.y + m_AnchorMax.y * pr.height;
                return new Vector2(minX + (maxX - minX) * m_Pivot.x, minY + (maxY - minY) * m_Pivot.y);
            }
        }

        public Vector2 anchoredPosition
        {
            get
            {
                Vector2 r = AnchorReference;
                return new Vector2(m_LocalPosition.x - r.x, m_LocalPosition.y - r.y);
            }
            set
            {
                Vector2 r = AnchorReference;
                m_LocalPosition = new Vector3(r.x + value.x, r.y + value.y, m_LocalPosition.z);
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
                m_LocalPosition = new Vector3(m_LocalPosition.x, m_LocalPosition.y, value.z);
            }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set
            {
                Vector2 a = anchoredPosition;
                m_AnchorMin = value;
                anchoredPosition = a;
            }
        }

        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set
            {
                Vector2 a = anchoredPosition;
                m_AnchorMax = value;
                anchoredPosition = a;
            }
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
            set
            {
                Vector2 a = anchoredPosition;
                m_Pivot = value;
                anchoredPosition = a;
            }
        }

        public Rect rect
        {
            get
            {
                Rect pr = ParentRect;
                float w = pr.width * (m_AnchorMax.x - m_AnchorMin.x) + m_SizeDelta.x;
                float h = pr.height * (m_AnchorMax.y - m_AnchorMin.y) + m_SizeDelta.y;
                return new Rect(-m_Pivot.x * w, -m_Pivot.y * h, w, h);
            }
        }

        public Vector2 offsetMin
        {
            get
            {
                Vector2 a = anchoredPosition;
                return new Vector2(a.x - m_SizeDelta.x * m_Pivot.x, a.y - m_SizeDelta.y * m_Pivot.y);
            }
            set
            {
                Vector2 current = offsetMin;
                Vector2 offset = new Vector2(value.x - current.x, value.y - current.y);
                Vector2 a = anchoredPosition;
                m_SizeDelta = new Vector2(m_SizeDelta.x - offset.x, m_SizeDelta.y - offset.y);
                anchoredPosition = new Vector2(a.x + offset.x * (1f - m_Pivot.x), a.y + offset.y * (1f - m_Pivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get
            {
                Vector2 a = anchoredPosition;
                return new Vector2(a.x + m_SizeDelta.x * (1f - m_Pivot.x), a.y + m_SizeDelta.y * (1f - m_Pivot.y));
            }
            set
            {
                Vector2 current = offsetMax;
                Vector2 offset = new Vector2(value.x - current.x, value.y - current.y);
                Vector2 a = anchoredPosition;
                m_SizeDelta = new Vector2(m_SizeDelta.x + offset.x, m_SizeDelta.y + offset.y);
                anchoredPosition = new Vector2(a.x + offset.x * m_Pivot.x, a.y + offset.y * m_Pivot.y);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Rect pr = ParentRect;
            if (axis == Axis.Horizontal)
            {
                m_SizeDelta = new Vector2(size - pr.width * (m_AnchorMax.x - m_AnchorMin.x), m_SizeDelta.y);
            }
            else
            {
                m_SizeDelta = new Vector2(m_SizeDelta.x, size - pr.height * (m_AnchorMax.y - m_AnchorMin.y));
            }
        }
    }
}
