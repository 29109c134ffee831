/*
 * After other updates each frame, places the Image so its sprite's pivot lands on the local
 * position recorded in Awake, then sets the Image to native size. Swapping in sprites with
 * different pivots keeps them anchored to that point.
 */
using UnityEngine;
using UnityEngine.UI;

public class AtlasPivotToPositionUpdate : MonoBehaviour
{
    protected Image m_Image;
    public Vector3 m_OriginalLocalPosition;

    protected virtual void Awake()
    {
        m_Image = GetComponent<Image>();
        m_OriginalLocalPosition = transform.localPosition;
    }

    protected virtual void LateUpdate()
    {
        // With no sprite there is no pivot or size to apply, so the position is left unchanged.
        if (m_Image.sprite == null)
        {
        return;
    }
        Vector2 newPosition = m_OriginalLocalPosition;
        newPosition += new Vector2(
            (-m_Image.sprite.pivot.x + m_Image.sprite.rect.size.x * 0.5f) * transform.localScale.x,
            (-m_Image.sprite.pivot.y + m_Image.sprite.rect.size.y * 0.5f) * transform.localScale.y);
        transform.localPosition = newPosition;
        m_Image.SetNativeSize();
    }

}
