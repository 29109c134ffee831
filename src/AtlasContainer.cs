/*
 * Caches sprites loaded from Resources paths, grouped under an atlas name and keyed by sprite
 * name. Loading an atlas that is already cached is skipped unless forced, which drops the old
 * entry and rebuilds it. The dictionary is created in Awake, so calls made before then fail.
 */
using UnityEngine;
using System.Collections.Generic;

public class AtlasContainer : MonoBehaviour
{
    private Dictionary<string, Dictionary<string, Sprite>> m_AtlasDic;

    private void Awake()
    {
        m_AtlasDic = new Dictionary<string, Dictionary<string, Sprite>>();
    }

    public Sprite GetSprite(string atlasName, string spriteName)
    {
        // Throws KeyNotFoundException if either the atlas or the sprite is not cached.
        return m_AtlasDic[atlasName][spriteName];
    }

    public bool IsLoaded(string atlasName)
    {
        return m_AtlasDic.ContainsKey(atlasName);
    }

    public void Load(string atlasSpritePath, bool isForceLoad = false)
    {
        Load(atlasSpritePath, atlasSpritePath, isForceLoad);
    }

    public void Load(string atlasName, string atlasSpritePath, bool isForceLoad = false)
    {
        if (isForceLoad)
        {
            if(IsLoaded(atlasName))
            {
                Remove(atlasName);
            }
        }
        else
        {
            if(IsLoaded(atlasName))
            {
                return;
            }
        }

        // The entry is registered before loading, so a path that yields no sprites still counts as
        // loaded. With duplicate sprite names, the last one wins.
        m_AtlasDic[atlasName] = new Dictionary<string, Sprite>();
        Sprite[] sprites = Resources.LoadAll<Sprite>(atlasSpritePath);
        for(int i=0; i<sprites.Length; i++)
        {
            m_AtlasDic[atlasName][sprites[i].name] = sprites[i];
        }
    }

    public void Remove(string atlasName)
    {
        m_AtlasDic.Remove(atlasName);
    }
}
