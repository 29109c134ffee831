/*
 * On Start, if the device reports a notch, the RectTransform's anchored Y is set to notchPositionY
 * and its X is kept.
 */
using UnityEngine;

public class NotchScreenChangePosY : MonoBehaviour
{
    public float notchPositionY;
    private RectTransform m_rect;

    private void Awake()
    {
        m_rect = GetComponent<RectTransform>();
    }

    private void Start()
    {
        if (NativeManager.ExistNotch())
        {
            m_rect.anchoredPosition = new Vector2(m_rect.anchoredPosition.x, notchPositionY);
        }
    }
}
