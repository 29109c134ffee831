/*
 * When armed through canTrigger, sends a hit to the BaseObject parent of any entering collider
 * with the target tag, using the configured direction and speed.
 */
using UnityEngine;

public class HitTrigger : MonoBehaviour
{
    public float hitSpeed;

    public string targetTagName = "Player";

    [Header("Manual hit direction and speed")]
    public Vector3 hitDirection = Vector3.down;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!canTrigger)
        {
            return;
        }

        if (other.CompareTag(targetTagName) && other.isActiveAndEnabled)
        {
            BaseObject p = other.GetComponentInParent<BaseObject>();
            if (p != null)
            {
                // The hit origin is this trigger's position, not the contact point.
                p.OnHit(new HitInfo(1000, transform.position, hitDirection, hitSpeed));
            }
        }
    }

    public bool canTrigger;

    void OnValidate()
    {
        // Warns unless the absolute x and y parts sum to exactly 1; (0, -1) passes, but (0, -2)
        // warns.
        if (Mathf.Abs(hitDirection.x) + Mathf.Abs(hitDirection.y) != 1)
        {
            Debug.LogWarning("hitDirection need to Normalize manually!");
        }
    }
}
