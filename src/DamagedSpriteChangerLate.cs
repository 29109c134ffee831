/*
 * Performs the same damaged-frame swap as the Update-based variant, but in LateUpdate, which Unity
 * runs after the frame's Update calls. SetDamagedImage here captures the original sprite only the
 * first time the renderer is fetched.
 */
using UnityEngine;

public class DamagedSpriteChangerLate : MonoBehaviour, IDamagedSpriteChanger
{
    public string[] spriteNameArray;
    public Sprite[] spriteArray;

    private SpriteRenderer m_SpriteRenderer;
    private Sprite m_Original;
    private Sprite m_PrevDamaged;
    private bool m_UseDamageImage = false;
    private string m_SpriteName = string.Empty;
      

    void LateUpdate()
    {
        if (!m_UseDamageImage)
        {
            return;
        }

        if (!m_SpriteRenderer.sprite.name.Equals(m_SpriteName))
        {
            m_SpriteName = m_SpriteRenderer.sprite.name;
            // Cleared so that a frame with no damaged counterpart leaves the renderer's sprite
            // alone instead of being reassigned every frame.
            m_PrevDamaged = null;
            for (int i = 0; i < spriteNameArray.Length; i++)
            {
                if (spriteNameArray[i] == m_SpriteName)
                {
                    m_PrevDamaged = spriteArray[i];
                    m_SpriteRenderer.sprite = m_PrevDamaged;
                    break;
                }
            }
        }
        else if (m_PrevDamaged != null)
        {
            m_SpriteRenderer.sprite = m_PrevDamaged;
        }
    }

    public void SetDamagedImage()
    {
        // A repeated call keeps the first captured original sprite, and clearing m_SpriteName
        // forces a lookup on the next LateUpdate.
        GetSpriteRenderer();
        m_SpriteName = string.Empty;
        m_UseDamageImage = true;
    }

    public void SetOriginalImage()
    {
        GetSpriteRenderer();
        m_SpriteRenderer.sprite = m_Original;
        m_UseDamageImage = false;
    }

    private void GetSpriteRenderer()
    {
        if (m_SpriteRenderer == null)
        {
            m_SpriteRenderer = GetComponent<SpriteRenderer>();
            m_Original = m_SpriteRenderer.sprite;
        }
    }
}
