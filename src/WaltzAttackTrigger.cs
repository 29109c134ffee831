/*
 * Hits any Player-tagged object that enters this trigger.
 */
using UnityEngine;

public class WaltzAttackTrigger : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        // The tag is checked on the BaseObject found up the parent chain, not on the touching
        // collider.
        BaseObject baseObject = other.GetComponentInParent<BaseObject>();
        if (baseObject == null)
            return;

        if (baseObject.CompareTag("Player"))
        {
            baseObject.OnHit(new HitInfo(1000, transform.position, Vector3.down, 0));
        }
    }
}
