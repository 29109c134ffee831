/*
 * Base class for primary weapon objects. Init stores the weapon id, clears m_IsDead, applies the
 * helmet damage bonus to the m_Damage already set, and plays a random init clip. OnDeactive asks
 * WeaponManager to restore a shot with zero delay.
 */
using UnityEngine;

public class PrimaryWeaponObject : BaseObject
{
	public AudioClip[] initClips;
	public AudioClip[] explosionClips;

    [SerializeField] protected int m_Damage;
    protected string m_WeaponId;
    protected bool m_IsDead;

    protected void Init(string weaponId)
    {
        base.Init();
        m_WeaponId = weaponId;
        m_Damage = HelmetEffectManager.Instance.GetIncreasedPrimaryWeaponDamage(m_Damage, m_WeaponId);
        m_IsDead = false;

		// With no clips configured, no init sound plays.
		if (initClips.Length == 0)
		{
			return;
		}

        PlayInitClip();
    }

    protected virtual void PlayInitClip()
    {
        SoundManager.Instance.PlayEffect(initClips[Random.Range(0, initClips.Length)]);
    }
	
    protected void PlayExplosionSound()
    {
		if (explosionClips.Length == 0)
		{
			return;
		}
		
		SoundManager.Instance.PlayEffect(explosionClips[Random.Range(0, explosionClips.Length)]);
	}

    public override void OnDeactive()
    {
        base.OnDeactive();
        SceneSingleton<WeaponManager>.Instance.IncreaseBombRemainCount(0f);
    }
}
