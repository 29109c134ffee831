// Stand-in for UnityEngine.UI.Image and RawImage (Unity UI): keep sprite or texture, fill and type; draw nothing.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple = 0
        }

        public enum FillMethod
        {
            Radial360 = 4
        }

        [SerializeField]
        private Sprite m_Sprite;

        [System.NonSerialized]
        private Sprite m_OverrideSprite;

        [SerializeField]
        private Type m_Type = Type.Simple;

        [SerializeField]
        private bool m_PreserveAspect;

        [SerializeField]
        private bool m_FillCenter = true;

        [SerializeField]
        private FillMethod m_FillMethod = FillMethod.Radial360;

        [SerializeField]
        private float m_FillAmount = 1f;

        [SerializeField]
        private bool m_FillClockwise = true;

        [SerializeField]
        private int m_FillOrigin;

        protected Image()
        {
        }

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        // Reads back the sprite shown: the override if one is set, else sprite.
        public Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; }
            set { m_OverrideSprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        // The sprite's pixel size, at the default 100 pixels per unit on both sprite and canvas.
        public override void SetNativeSize()
        {
            Sprite shown = overrideSprite;
            if (shown == null)
            {
                return;
            }
            RectTransform rect = rectTransform;
            rect.anchorMax = rect.anchorMin;
            rect.sizeDelta = new Vector2(shown.rect.width, shown.rect.height);
            SetAllDirty();
        }

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            toFill.Clear();
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField]
        private Texture m_Texture;

        [SerializeField]
        private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        protected RawImage()
        {
        }

        public Texture texture
        {
            get { return m_Texture; }
            set { m_Texture = value; }
        }

        public override void SetNativeSize()
        {
            if (m_Texture == null)
            {
                return;
            }
            RectTransform rect = rectTransform;
            rect.anchorMax = rect.anchorMin;
            // Unity rounds each side to whole pixels. Here the product is kept as is, so a
            // 100-pixel texture with a UV width of 0.333 gives 33.3, not 33.
            rect.sizeDelta = new Vector2(m_Texture.width * m_UVRect.width, m_Texture.height * m_UVRect.height);
            SetAllDirty();
        }
    }
}
