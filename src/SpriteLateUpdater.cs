/*
 * Mirrors another sprite renderer each frame by looking up a sprite of the same name in an atlas
 * loaded from Resources, showing it on this renderer along with the target's enabled state.
 * Nothing changes until Load has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteLateUpdater : MonoBehaviour
{
    public SpriteRenderer targetSpriteRenderer;

    private SpriteRenderer m_SpriteRenderer;
    private string m_TargetSpriteName;
    /// <summary>
    /// Sprite name at Awake, the fallback when the target's name is not in the loaded atlas, so the
    /// atlas must contain it or the dictionary lookup throws.
    /// </summary>
    private string m_SpriteName;
    private Dictionary<string, Sprite> m_SpriteDictionary;

    private bool m_IsLoaded;

    private void Awake()
    {
        m_SpriteRenderer = GetComponent<SpriteRenderer>();
        m_SpriteName = m_SpriteRenderer.sprite.name;
        m_SpriteDictionary = new Dictionary<string, Sprite>();
    }

    public void Load(string atlasSpritePath)
    {
        var sprites = Resources.LoadAll<Sprite>(atlasSpritePath);

        for (int i = 0; i < sprites.Length; i++)
        {
            // A repeated name replaces the earlier sprite, and repeated loads merge into the same
            // dictionary.
            m_SpriteDictionary[sprites[i].name] = sprites[i];
        }

        m_IsLoaded = true;
    }

    public Sprite GetSprite(string spriteName)
    {
        if (m_SpriteDictionary.ContainsKey(spriteName) == false)
            return null;

        return m_SpriteDictionary[spriteName];
    }

    private void LateUpdate()
    {
        if (m_IsLoaded == false)
            return;

        if (targetSpriteRenderer != null)
        {
            m_TargetSpriteName = targetSpriteRenderer.sprite.name;
            m_SpriteRenderer.enabled = targetSpriteRenderer.enabled;
        }
        else
            m_TargetSpriteName = m_SpriteRenderer.sprite.name;

        if (m_SpriteDictionary.ContainsKey(m_TargetSpriteName))
            m_SpriteRenderer.sprite = m_SpriteDictionary[m_TargetSpriteName];
        else
            m_SpriteRenderer.sprite = m_SpriteDictionary[m_SpriteName];
    }
}
