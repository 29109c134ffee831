// Stand-in for UnityEngine.UI.Graphic, MaskableGraphic and VertexHelper (Unity UI): keeps colour, material and raycast flag; draws nothing.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    internal static class UIRect
    {
        // The component's RectTransform; a UI object always has one, so a plain Transform gets one.
        internal static RectTransform Of(Component component)
        {
            RectTransform rect = component.transform as RectTransform;
            if (rect == null)
            {
                rect = component.GetComponent<RectTransform>();
            }
            if (rect == null)
            {
                rect = component.gameObject.AddComponent<RectTransform>();
            }
            return rect;
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField]
        private Material m_Material;

        [SerializeField]
        private Color m_Color = Color.white;

        [SerializeField]
        private bool m_RaycastTarget = true;

        protected Graphic()
        {
        }

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public RectTransform rectTransform
        {
            get { return UIRect.Of(this); }
        }

        public virtual void SetAllDirty()
        {
            SetLayoutDirty();
            SetVerticesDirty();
            SetMaterialDirty();
        }

        /// <summary>
        /// These three are empty here. In Unity they queue the graphic for a layout, mesh or
        /// material rebuild in the canvas update.
        /// </summary>
        public virtual void SetLayoutDirty()
        {
        }

        public virtual void SetVerticesDirty()
        {
        }

        public virtual void SetMaterialDirty()
        {
        }

        public virtual void SetNativeSize()
        {
        }

        // What the graphic would draw; no renderer asks for it here.
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
        [SerializeField]
        private bool m_Maskable = true;

        protected MaskableGraphic()
        {
        }
    }

    public class VertexHelper : IDisposable
    {
        private readonly List<Vector3> m_Positions = new List<Vector3>();
        private readonly List<int> m_Indices = new List<int>();

        public void Clear()
        {
            m_Positions.Clear();
            m_Indices.Clear();
        }

        public void Dispose()
        {
            Clear();
        }
    }
}
