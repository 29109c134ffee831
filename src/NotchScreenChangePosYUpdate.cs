/*
 * Checks for a notch once in Start. On notched screens, every LateUpdate then adds notchOffsetY to
 * the RectTransform's anchored Y.
 */
using UnityEngine;

public class NotchScreenChangePosYUpdate : MonoBehaviour
{
    public float notchOffsetY;
    private RectTransform m_rect;
    private bool m_isNotchScreen;

    private void Awake()
    {
        m_rect = GetComponent<RectTransform>();
    }

    private void Start()
    {
        if (NativeManager.ExistNotch())
        {
            m_isNotchScreen = true;
        }
    }

    private void LateUpdate()
    {
        if (m_isNotchScreen)
        {
            // LateUpdate runs after Update, so this offset is added on top of whatever position
            // was set earlier in the same frame.
            m_rect.anchoredPosition += new Vector2(0f, notchOffsetY);
        }
    }
}
