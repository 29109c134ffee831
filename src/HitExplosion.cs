/*
 * Shows a hit effect scaled from its prefab size, plays its hit sound, can start a trail explosion
 * drawn one sorting step above itself, and hides itself when told.
 */
using UnityEngine;

public class HitExplosion : MonoBehaviour
{
    public AudioClip hitClip;

    SpriteRenderer _spriteRenderer;
    Vector3 _localScaleOrigin;

    const float TRAIL_EXPLOSION_SCALE = 1.8f;

    private void Awake()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        // Cached once so every Init scales from the prefab size instead of compounding earlier
        // scales; e.g. an origin of 2 with scale 1.5 always gives 3.
        _localScaleOrigin = transform.localScale;
    }

    public void OnDeactive()
    {
        gameObject.SetActive(false);
    }

    private void OnStartNextExplosion()
    {
        SceneSingleton<ExplosionManager>.Instance.StartTrailExplosion(transform.position, TRAIL_EXPLOSION_SCALE, _spriteRenderer.sortingOrder + 1);
    }

    public void Init(float scale = 1f, int sortingOrder = 0)
    {
        transform.localScale = new Vector3(_localScaleOrigin.x * scale, _localScaleOrigin.y * scale, 1f);
        _spriteRenderer.sortingOrder = sortingOrder;
        SoundManager.Instance.PlayEffect(hitClip);
    }
}
