/*
 * Swaps the sprite on this object's SpriteRenderer between a normal image and a damaged image. The
 * renderer is looked up on first use and cached, so either setter can be called first and later
 * calls skip the lookup.
 */
using UnityEngine;

public class DamagedSpriteChanger : MonoBehaviour, IDamagedSpriteChanger
{
    public Sprite originalSprite;
    public Sprite damagedSprite;

    private SpriteRenderer _spriteRenderer;

    private void GetSpriteRenderer()
    {
        if (_spriteRenderer == null)
        {
            _spriteRenderer = this.GetComponent<SpriteRenderer>();
        }
    }

    public void SetOriginalImage()
    {
        GetSpriteRenderer();
        _spriteRenderer.sprite = this.originalSprite;
    }

    public void SetDamagedImage()
    {
        GetSpriteRenderer();
        _spriteRenderer.sprite = this.damagedSprite;
    }
}
