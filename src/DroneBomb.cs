/*
 * A bomb dropped by a drone. Init stores its damage and weapon id. OnStartExplosion hides the bomb
 * and starts a circle explosion at its position under a new secondary bomb id, with camera shake
 * and sound.
 */
using UnityEngine;

public class DroneBomb : SecondaryWeaponObject
{
    private int m_Damage;

    public void Init(int damage, string weaponId)
    {
        Init(weaponId);

        m_Damage = damage;
    }

    public void OnStartExplosion()
    {
        gameObject.SetActive(false);
        SceneSingleton<ExplosionManager>.Instance.StartCircleExplosion(transform.position, m_Damage, ++WeaponManager.secondaryBombId, m_WeaponId);
        SceneSingleton<CameraManager>.Instance.Shake(0.15f, 0.5f, 0.017f);

        PlayExplosionSound();
    }
}
