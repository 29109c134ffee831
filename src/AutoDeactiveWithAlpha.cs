/*
 * Waits lifeTime seconds after each enable, then fades the sprite's alpha linearly to zero over
 * alphaDurationTime and deactivates deactiveTarget, or this GameObject when none is set. The
 * colour read in Awake keeps its RGB, its alpha is reset to opaque on enable, and clearing isLive
 * pauses both timers.
 */
using UnityEngine;

public class AutoDeactiveWithAlpha : MonoBehaviour
{
    private Color defaultColor;

    public SpriteRenderer spriteRenderer;
    public GameObject deactiveTarget;

    public bool isLive = true;

    public float lifeTime = 5f;
    public float alphaDurationTime = 0.5f;
    public bool setDefaultColorOnEnable = true;

    private float m_AlphaLifeTime;
    private float m_LifeTime;


    void Awake()
    {
        defaultColor = spriteRenderer.color;
    }

    public void OnEnable()
    {
        m_LifeTime = lifeTime;
        m_AlphaLifeTime = alphaDurationTime;
        defaultColor.a = 1f;
        if (setDefaultColorOnEnable)
        {
            spriteRenderer.color = defaultColor;
        }
    }

    void Update()
    {
        if (!isLive)
        {
            return;
        }
        if (m_LifeTime <= 0f)
        {
            m_AlphaLifeTime -= Time.deltaTime;
            // Example: with a 0.5 s fade, 0.2 s remaining gives alpha 0.4.
            defaultColor.a = m_AlphaLifeTime / alphaDurationTime;
            spriteRenderer.color = defaultColor;
            if (m_AlphaLifeTime <= 0f)
            {
                // The fallback is stored in the field, so later fades reuse this GameObject as the
                // target.
                if (deactiveTarget == null)
                {
                    deactiveTarget = gameObject;
                }
                deactiveTarget.SetActive(false);
            }

        }
        else
        {
            m_LifeTime -= Time.deltaTime;
        }
    }
}
