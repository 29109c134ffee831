/*
 * Turns the light red when the gig fires or a Bomb-tagged collider leaves. It turns green while an
 * active, enabled Bomb collider enters the trigger.
 */
using UnityEngine;

public class GigLightController : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    public Sprite redSprite;
    public Sprite greenSprite;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void GigFired()
    {
        spriteRenderer.sprite = redSprite;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Bomb"))
        {
            // Inactive or disabled bombs leave the sprite unchanged.
            if (collision.isActiveAndEnabled)
            {
                spriteRenderer.sprite = greenSprite;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Bomb"))
        {
            spriteRenderer.sprite = redSprite;
        }
    }
}
