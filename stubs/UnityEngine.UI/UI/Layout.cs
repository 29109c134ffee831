// Stand-in for the UnityEngine.UI layout components (LayoutElement, LayoutGroup and its kinds): keep their settings; no layout pass moves children.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour
    {
        [SerializeField]
        private bool m_IgnoreLayout;

        [SerializeField]
        private float m_MinWidth = -1f;

        [SerializeField]
        private float m_MinHeight = -1f;

        [SerializeField]
        private float m_PreferredWidth = -1f;

        [SerializeField]
        private float m_PreferredHeight = -1f;

        [SerializeField]
        private float m_FlexibleWidth = -1f;

        [SerializeField]
        private float m_FlexibleHeight = -1f;

        [SerializeField]
        private int m_LayoutPriority = 1;

        protected LayoutElement()
        {
        }

        public virtual float preferredHeight
        {
            get { return m_PreferredHeight; }
            set { m_PreferredHeight = value; }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField]
        protected RectOffset m_Padding = new RectOffset(0, 0, 0, 0);

        [SerializeField]
        protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

        protected LayoutGroup()
        {
        }

        public RectOffset padding
        {
            get { return m_Padding; }
            set { m_Padding = value; }
        }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField]
        protected float m_Spacing;

        [SerializeField]
        protected bool m_ChildForceExpandWidth = true;

        [SerializeField]
        protected bool m_ChildForceExpandHeight = true;

        [SerializeField]
        protected bool m_ChildControlWidth = true;

        [SerializeField]
        protected bool m_ChildControlHeight = true;

        public float spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected HorizontalLayoutGroup()
        {
        }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected VerticalLayoutGroup()
        {
        }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner
        {
            UpperLeft = 0
        }

        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        public enum Constraint
        {
            Flexible = 0
        }

        [SerializeField]
        protected Corner m_StartCorner = Corner.UpperLeft;

        [SerializeField]
        protected Axis m_StartAxis = Axis.Horizontal;

        [SerializeField]
        protected Vector2 m_CellSize = new Vector2(100f, 100f);

        [SerializeField]
        protected Vector2 m_Spacing = Vector2.zero;

        [SerializeField]
        protected Constraint m_Constraint = Constraint.Flexible;

        [SerializeField]
        protected int m_ConstraintCount = 2;

        protected GridLayoutGroup()
        {
        }

        public Vector2 cellSize
        {
            get { return m_CellSize; }
            set { m_CellSize = value; }
        }

        public Vector2 spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }

        public int constraintCount
        {
            get { return m_ConstraintCount; }
            set { m_ConstraintCount = value < 1 ? 1 : value; }
        }
    }
}
