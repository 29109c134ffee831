/*
 * An Image that draws no geometry yet remains an Image component. It passes its colour on to child
 * Images and cancels its own scale through its size. Awake records the child list, colour, scale
 * and size, and LateUpdate compares against these so it acts only when the colour or scale
 * changes.
 */
using UnityEngine.UI;
using UnityEngine;

public class EmptyButtonImage : Image
{
    Image[] m_ChlidImageArray;
    Color m_PrevColor;

    Vector3 m_PrevScale;
    Vector2 m_OriginalSize;

    protected override void OnPopulateMesh(VertexHelper toFill)
    {
        toFill.Clear();
    }

    protected override void Awake()
    {
        m_ChlidImageArray = GetComponentsInChildren<Image>();
        m_PrevColor = color;

        m_PrevScale = transform.localScale;
        m_OriginalSize = rectTransform.sizeDelta;
    }

    void LateUpdate()
    {
        if (m_ChlidImageArray.Length > 1)
        {
            if (m_PrevColor != color)
            {
                m_PrevColor = color;
                // Starts at 1 because GetComponentsInChildren lists this object's own Image first.
                for (int i = 1; i < m_ChlidImageArray.Length; i++)
                    m_ChlidImageArray[i].color = color;
            }
        }

        if (m_PrevScale != transform.localScale)
        {
            m_PrevScale = transform.localScale;
            // Only the x scale is used. Example: an original size of 100x50 at scale 2 gives a
            // sizeDelta of 50x25, so the on-screen rect keeps its size.
            rectTransform.sizeDelta = m_OriginalSize / m_PrevScale.x;
        }
    }
    public void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.cyan;
        Vector3 size = rectTransform.sizeDelta;
        size.x *= rectTransform.lossyScale.x;
        size.y *= rectTransform.lossyScale.y;

        // Moves from the pivot to the rect's centre; with pivot (0,0) and a scaled width of 100,
        // the cube's centre sits 50 units right of the transform.
        Vector2 pos = new Vector2(transform.position.x + (0.5f - rectTransform.pivot.x) * size.x
            , transform.position.y + (0.5f - rectTransform.pivot.y) * size.y);
        Gizmos.DrawWireCube((Vector3)pos, size);
    }
}
