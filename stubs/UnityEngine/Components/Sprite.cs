// Stand-in for UnityEngine.Sprite (Unity engine): a rectangle of a texture with a pivot; keeps the numbers, draws nothing.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        private Rect m_Rect = new Rect(0f, 0f, 100f, 100f);
        private Vector2 m_Pivot = new Vector2(50f, 50f);
        private float m_PixelsPerUnit = 100f;

        // A blank sprite (missing art) is 100 x 100 pixels, pivot in the middle, 100 pixels per unit: one unit square.
        public Sprite()
        {
        }

        public Rect rect
        {
            get { return m_Rect; }
        }

        // In pixels from the rect's bottom-left corner, as Unity reports it.
        public Vector2 pivot
        {
            get { return m_Pivot; }
        }

        // Local bounds in world units around the pivot.
        public Bounds bounds
        {
            get
            {
                float ppu = m_PixelsPerUnit;
                Vector3 center = new Vector3((m_Rect.width * 0.5f - m_Pivot.x) / ppu, (m_Rect.height * 0.5f - m_Pivot.y) / ppu, 0f);
                Vector3 size = new Vector3(m_Rect.width / ppu, m_Rect.height / ppu, 0.2f);
                return new Bounds(center, size);
            }
        }
    }
}
