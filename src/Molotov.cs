/*
 * A fuse bomb that, when it explodes, spawns one big flare and a set number of small flares
 * scattered around it, all sharing one bomb id. The big flare is told about each small flare
 * through AddFlareFriend. The values come from Init and are kept in fields until the explosion.
 */
using UnityEngine;

public class Molotov : Dynamite {

	public GameObject flareBigExplosionObject;
	public GameObject flareSmallExplosionObject;

	public float damageGapTime = 0.5F;
	
	int m_DamageContinuous;

	float m_ExplosionRadius;
	int m_ExplosionCount;
	
	float m_DruationTime;
	
	public AudioClip explosionClip;

	public void Init(int newDamge, int damageContinuous, float explosionRadius, int explosionCount, float durationTime, string weaponId)
	{
		m_Damage = newDamge;
		m_DamageContinuous = damageContinuous;
		
		m_ExplosionRadius = explosionRadius;
		m_ExplosionCount = explosionCount;
		m_DruationTime = durationTime;

		m_WeaponId = weaponId;
		
		m_BlinkPhase = 0;
		m_FuseTimer = fuseTime;
		
		// The fuse and blink state are reset before the shared Init, so a reused pooled bomb
		// starts fresh.
		Init(weaponId);
	}

	protected override void StartExplosion()
	{
		if ( m_IsDead )
			return;
		
		m_IsDead = true;
		WeaponManager.primaryBombId ++;
		// Read once, so every flare from this explosion shares the same id.
		int bombId = WeaponManager.primaryBombId;

		Vector2 explosionPosition = transform.position;

		MolotovFlareExplosion bigFlare = SceneSingleton<ExplosionManager>.Instance.StartExplosion(flareBigExplosionObject.name, explosionPosition).GetComponent<MolotovFlareExplosion>();
		bigFlare.InitAsBig(m_Damage, m_DamageContinuous, bombId, m_WeaponId, m_ExplosionCount, m_DruationTime, damageGapTime);

		float rad;
		float length;
		Vector2 pos = new Vector2();

		SoundManager.Instance.PlayEffect(explosionClip);

		for (int i = 0; i < m_ExplosionCount; i ++)
		{
			// The angle lies in [0, π], so every small flare lands at or above the explosion's
			// height.
			rad = Random.value * Mathf.PI;
			
			// The radius is scaled by a random factor. With factor 1 and angle π/2, a flare sits
			// exactly explosionRadius units straight up.
			length = Random.Range(k_BlinkPhase2Delay, 1F) * m_ExplosionRadius;
			
			pos.x = Mathf.Cos(rad) * length;
			pos.y = Mathf.Sin(rad) * length;

			// Each small flare's offset is added to the bomb's position.
			MolotovFlareExplosion explosion = SceneSingleton<ExplosionManager>.Instance.StartExplosion(flareSmallExplosionObject.name, pos + explosionPosition).GetComponent<MolotovFlareExplosion>();
			explosion.Init(m_DamageContinuous, bombId, m_WeaponId);
			bigFlare.AddFlareFriend(explosion);
		}
	}
}
