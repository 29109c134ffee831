/*
 * Once at Start, moves the Image from its first-seen local position so the sprite's pivot, not its
 * rect centre, sits at that position, then sizes it to the sprite's native pixels. The origin is
 * cached on the first call, so later Init calls recompute from the same point.
 */
using UnityEngine;
using UnityEngine.UI;

public class AtlasPivotToPositionOnce : MonoBehaviour
{
    private Image m_Image;
    private Vector3 m_Origin;

    public void Init()
    {
        if (m_Image == null)
        {
            m_Image = GetComponent<Image>();
            m_Origin = transform.localPosition;
        }
        Vector2 newPosition = m_Origin;
        // Example: a 100x40 sprite with pivot (0,0) and scale 1 moves by (+50,+20); a centred
        // pivot gives no shift.
        newPosition += new Vector2(
            (-m_Image.sprite.pivot.x + m_Image.sprite.rect.size.x * 0.5f) * transform.localScale.x,
            (-m_Image.sprite.pivot.y + m_Image.sprite.rect.size.y * 0.5f) * transform.localScale.y);
        transform.localPosition = newPosition;
        m_Image.SetNativeSize();
    }
    private void Start()
    {
        Init();
    }
}
