/*
 * Hits the EnemyObject that owns any active collider entering this trigger, including colliders on
 * its child objects, and passes this object's position in the hit.
 */
using UnityEngine;

public class EnemyHitTrigger : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Colliders that are disabled or on inactive objects are ignored.
        if (other.isActiveAndEnabled)
        {
            EnemyObject componentInParent = other.GetComponentInParent<EnemyObject>();
            // Colliders with no EnemyObject on themselves or any parent do nothing.
            if (componentInParent != null)
            {
                componentInParent.OnHit(new HitInfo(1000, base.transform.position, Vector3.zero, 1f));
            }
        }
    }
}
