/*
 * Plays a randomly flipped and rotated trail puff that rises one sorting step every 0.1 seconds
 * and may spawn a sub explosion nearby. Pending timers are cancelled on reuse and on disable.
 */
using UnityEngine;

public class TrailExplosion : MonoBehaviour
{
    SpriteRenderer _spriteRenderer;
    Vector3 _localScaleOrigin;

    const float END_EXPLOSION_DELAY = 0.5f;
    const float INCREASE_SORTING_ORDER_INTERVAL = 0.1f;
    const float CHANGE_SUB_EXPLOSION_CHANCE_LESS_THEN = 0.4f;

    public void OnDeactive()
    {
        gameObject.SetActive(false);
    }

    void Awake()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _localScaleOrigin = transform.localScale;
    }

    public void Init(float scale = 1.0f, int sortingOrder = 0)
    {
        // Clears timers left over from an earlier use of a pooled instance.
        CancelInvoke();
        transform.localScale = new Vector3(_localScaleOrigin.x * scale, _localScaleOrigin.y * scale, 1.0f);
        // Rotate adds to the current rotation, so a reused instance keeps turning from where it
        // was.
        transform.Rotate(0, (Random.value > 0.5f) ? 0 : 180, Random.Range(0f, 360f));
        Invoke("StartSubExplosion", Random.Range(0.0f, END_EXPLOSION_DELAY));
        _spriteRenderer.sortingOrder = sortingOrder;
        // Starting at order 0, the order is 5 after half a second.
        InvokeRepeating("IncreaseSortingOrder", INCREASE_SORTING_ORDER_INTERVAL, INCREASE_SORTING_ORDER_INTERVAL);
    }

    void StartSubExplosion()
    {
        if (Random.value < CHANGE_SUB_EXPLOSION_CHANCE_LESS_THEN)
        {
            // This is a 40% chance. The offset radius reuses the 0.1 interval constant, so the sub
            // explosion lands within 0.1 units.
            SceneSingleton<ExplosionManager>.Instance.StartSubExplosion(transform.position + (Vector3)Random.insideUnitCircle * INCREASE_SORTING_ORDER_INTERVAL);
        }
    }

    void OnDisable()
    {
        CancelInvoke();
    }

    void IncreaseSortingOrder()
    {
        _spriteRenderer.sortingOrder++;
    }
}
