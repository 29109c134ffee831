/*
 * Sends a fixed damage, bomb id and weapon id to the BaseObject owning any collider that enters
 * this trigger, optionally filtered by tag; Init or SetData sets these values beforehand.
 */
using UnityEngine;

public class ExplosionHitTrigger : MonoBehaviour {
    private int m_Damage;
    private int m_BombId;
    private string m_WeaponId;

    public string[] targetTagArray;

    public void Init (int damage, int bombId, string weaponId, string[] targetTagArray) {
        m_Damage = damage;
        m_BombId = bombId;
        m_WeaponId = weaponId;
        this.targetTagArray = targetTagArray;
    }

    private void OnTriggerEnter2D (Collider2D other) {
        // A null or empty tag array lets every collider through; otherwise one matching tag is
        // enough.
        bool hasTag = targetTagArray == null || targetTagArray.Length == 0;
        if (!hasTag) {
            for (int i = 0; i < targetTagArray.Length; i++) {
                if (other.CompareTag (targetTagArray[i])) {
                    hasTag = true;
                    break;
                }
            }
        }

        if (!hasTag || !other.isActiveAndEnabled) {
            return;
        }

        // The search runs from the collider upward, so a child collider passes the hit to its
        // owning BaseObject.
        var baseObject = other.GetComponentInParent<BaseObject> ();
        if (baseObject != null) {
            baseObject.OnHit (new HitInfo (m_Damage, transform.position, Vector3.zero, 0f, m_BombId, m_WeaponId));
        }
    }

    /// <summary>
    /// Sets the same fields as Init.
    /// </summary>
    public void SetData (int damage, int bombId, string weaponId, string[] targetTagArray) {
        m_Damage = damage;
        m_BombId = bombId;
        m_WeaponId = weaponId;
        this.targetTagArray = targetTagArray;
    }
}
