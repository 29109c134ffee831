using UnityEngine;

public class NotchScreenChangeTopBottom : MonoBehaviour
{
    public float notchChangeTop;
    public float notchChangeBottom;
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
            m_rect.offsetMin = new Vector2(m_rect.offsetMin.x, notchChangeBottom);
            // offsetMax X is kept here, like offsetMin X; top inset is stored
            // positive and applied as negative.
            m_rect.offsetMax = new Vector2(m_rect.offsetMax.x, -notchChangeTop);
        }
    }
}
