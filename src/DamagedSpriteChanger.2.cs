/*
 * Swaps a sprite renderer's frames for damaged versions while damage mode is on. SetDamagedImage
 * caches the renderer and its current sprite and enables the mode. Each Update maps the current
 * sprite name through spriteNameArray to the spriteArray entry at the same index. SetOriginalImage
 * restores the cached sprite and disables the mode.
 */
using UnityEngine;

public class DamagedSpriteChanger : MonoBehaviour, IDamagedSpriteChanger
{
    public string[] spriteNameArray;
    public Sprite[] spriteArray;

    private SpriteRenderer m_SpriteRenderer;
    private Sprite m_Original;
    private Sprite m_PrevDamaged;
    private bool m_UseDamageImage = false;
    private string m_SpriteName = string.Empty; 
    // Use this for initialization
    void Start()
    {
        m_SpriteRenderer = GetComponent<SpriteRenderer>();
        m_Original = m_SpriteRenderer.sprite;
    }

    void Update()
    {
        if (!m_UseDamageImage)
        {
            return;
        }
             
        // A new name means another frame was set and needs a lookup; an unchanged name just
        // reapplies the last choice.
        if (!m_SpriteRenderer.sprite.name.Equals(m_SpriteName))
        {            
            m_SpriteName = m_SpriteRenderer.sprite.name;
            // With no matching name, the current sprite itself is kept and reapplied on later
            // frames.
            m_PrevDamaged = m_SpriteRenderer.sprite;
            for (int i =0; i < spriteNameArray.Length; i++)
            {
                if(spriteNameArray[i] == m_SpriteName)
                {
                    m_PrevDamaged = spriteArray[i];
                    m_SpriteRenderer.sprite = m_PrevDamaged;
                    break;
                }
            }
        }
        else
        {            
            m_SpriteRenderer.sprite = m_PrevDamaged;
        }
    }

    public void SetDamagedImage()
    {
        m_SpriteRenderer = GetComponent<SpriteRenderer>();
        m_Original = m_SpriteRenderer.sprite;
        // Clearing the name forces a lookup on the next Update, even if the sprite has not
        // changed.
        m_SpriteName = string.Empty;
        m_UseDamageImage = true;       
    }

    public  void SetOriginalImage()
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
