/*
 * A trigger explosion that hits each object entering it with the values from Init, and can stop
 * dealing damage after its first successful hit.
 */
using UnityEngine;

public class CircleExplosion : TrailExplosion
{
    public bool damageOnlyOneTime = false;

    int m_BombDamage;
    int m_BombId;
    string m_WeaponId;
    /// <summary>
    /// Cleared after one hit when damageOnlyOneTime is set. Init turns it back on, so a reused
    /// explosion can hit again.
    /// </summary>
    bool m_IsDamageActive = true;

    public void Init(int damage, int bombId, string weaponId, float scale)
    {
        // The scale is passed to the base trail explosion, with 0 as its second argument.
        base.Init(scale, 0);

        this.m_BombDamage = damage;
        this.m_BombId = bombId;
        this.m_WeaponId = weaponId;

        m_IsDamageActive = true;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!m_IsDamageActive)
        {
            return;
        }

        if (!other.isActiveAndEnabled)
        {
            return;
        }

        BaseObject baseObject = other.GetComponentInParent<BaseObject>();
        if (baseObject != null)
        {
            // The hit point is this explosion's centre, not the target's position.
            baseObject.OnHit(new HitInfo(m_BombDamage, transform.position, Vector3.zero, 
                2f, m_BombId, m_WeaponId, false, false));

            if (damageOnlyOneTime)
            {
                // 한번만 Hit
                m_IsDamageActive = false;
            }
        }
    }
}
