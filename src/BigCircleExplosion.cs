/*
 * Deals one fixed hit to each object whose active collider enters this trigger, using the damage,
 * bomb id and weapon id stored by Init; OnDeactive hides the object.
 */
using UnityEngine;

public class BigCircleExplosion : MonoBehaviour
{
    /// <summary>
    /// These fields hold 0 and null until Init runs, so Init must be called before any trigger
    /// contact.
    /// </summary>
    int m_BombDamage;
    int m_BombId;
    string m_WeaponId;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.isActiveAndEnabled)
        {
            return;
        }

        BaseObject baseObject = other.GetComponentInParent<BaseObject>();
        if (baseObject != null)
        {
            // The hit point is the struck collider's own position, with zero direction.
            baseObject.OnHit(new HitInfo(m_BombDamage, other.transform.position, Vector3.zero, 
                3f, m_BombId, m_WeaponId, false, false));
        }
    }

    public void Init(int damage, int bombId, string weaponId)
    {
        this.m_BombDamage = damage;
        this.m_BombId = bombId;
        this.m_WeaponId = weaponId;
    }

    public void OnDeactive()
    {
        gameObject.SetActive(false);
    }
}
