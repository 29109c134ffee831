/*
 * On Start, the RectTransform's X and Y scale become notchScale when a notch is reported, or when
 * applyToExceedMaxAspectRatio is set and the aspect ratio is too tall.
 */
using UnityEngine;

public class NotchScreenChangeScale : MonoBehaviour
{
    public float notchScale;
    public bool applyToExceedMaxAspectRatio;
    private RectTransform m_rect;

    private void Awake()
    {
        m_rect = GetComponent<RectTransform>();
    }

    private void Start()
    {
        if (NativeManager.ExistNotch() || (applyToExceedMaxAspectRatio && NativeManager.ExceedMaxHeightAspectRatio()))
        {
            m_rect.localScale = new Vector2(notchScale, notchScale);
        }
    }
}
