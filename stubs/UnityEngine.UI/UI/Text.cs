// Stand-in for UnityEngine.UI.Text (Unity UI): keeps the string and its font settings; preferred size is estimated from length and font size.
using System;
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        private static readonly Regex s_RichTag = new Regex(@"</?(b|i|size|color|material|quad)(=[^>]*)?>", RegexOptions.IgnoreCase);

        [SerializeField]
        private Font m_Font;

        [SerializeField]
        private int m_FontSize = 14;

        [SerializeField]
        private FontStyle m_FontStyle = FontStyle.Normal;

        [SerializeField]
        private bool m_BestFit;

        [SerializeField]
        private int m_MinSize = 10;

        [SerializeField]
        private int m_MaxSize = 40;

        [SerializeField]
        private TextAnchor m_Alignment = TextAnchor.UpperLeft;

        [SerializeField]
        private bool m_AlignByGeometry;

        [SerializeField]
        private bool m_RichText = true;

        [SerializeField]
        private HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;

        [SerializeField]
        private VerticalWrapMode m_VerticalOverflow = VerticalWrapMode.Truncate;

        [SerializeField]
        private float m_LineSpacing = 1f;

        [SerializeField]
        private string m_Text = String.Empty;

        protected Text()
        {
        }

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? String.Empty; }
        }

        public Font font
        {
            get { return m_Font; }
            set { m_Font = value; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set { m_Alignment = value; }
        }

        public bool resizeTextForBestFit
        {
            get { return m_BestFit; }
            set { m_BestFit = value; }
        }

        public HorizontalWrapMode horizontalOverflow
        {
            get { return m_HorizontalOverflow; }
            set { m_HorizontalOverflow = value; }
        }

        public VerticalWrapMode verticalOverflow
        {
            get { return m_VerticalOverflow; }
            set { m_VerticalOverflow = value; }
        }

        public float lineSpacing
        {
            get { return m_LineSpacing; }
            set { m_LineSpacing = value; }
        }

        // The widest line with nothing wrapped: about half the font size per Latin character and
        // the full size per wide (CJK, Hangul) character; rich-text tags take no room.
        public virtual float preferredWidth
        {
            get
            {
                float widest = 0f;
                foreach (string line in Lines())
                {
                    widest = Math.Max(widest, LineWidth(line));
                }
                return widest;
            }
        }

        // Lines times the line height (1.15 of the font size, scaled by lineSpacing after the
        // first); with Wrap, a line wider than the rect takes as many lines as it needs.
        public virtual float preferredHeight
        {
            get
            {
                float width = 0f;
                if (m_HorizontalOverflow == HorizontalWrapMode.Wrap)
                {
                    RectTransform rect = transform as RectTransform;
                    if (rect != null)
                    {
                        width = rect.rect.width;
                    }
                }
                int lines = 0;
                foreach (string line in Lines())
                {
                    float w = LineWidth(line);
                    lines += (width > 0f && w > width) ? (int)Math.Ceiling(w / width) : 1;
                }
                if (m_Text.Length == 0)
                {
                    return 0f;
                }
                float lineHeight = m_FontSize * 1.15f;
                return lineHeight + (lines - 1) * lineHeight * m_LineSpacing;
            }
        }

        private string[] Lines()
        {
            string visible = m_RichText ? s_RichTag.Replace(m_Text, String.Empty) : m_Text;
            return visible.Split('\n');
        }

        /// <summary>
        /// Width comes from character counts and font size alone: the font, its style and any size
        /// tag play no part, whereas Unity measures the font's glyphs at the sizes the tags give.
        /// </summary>
        private float LineWidth(string line)
        {
            float width = 0f;
            foreach (char c in line)
            {
                if (c == '\r')
                {
                    continue;
                }
                width += (c >= '\u1100') ? m_FontSize : m_FontSize * 0.5f;
            }
            return width;
        }
    }
}
