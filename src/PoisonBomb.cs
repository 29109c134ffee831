/*
 * A timed poison grenade. Init arms it with damage and a smoke callback, and Update runs the fuse
 * down. StartDie then starts a coroutine that spawns a staggered burst of PoisonBombExplosion
 * instances before the bomb deactivates. OnActiveTrigger, called from outside, plays the open
 * animation and asks the callback for a smoke cloud at the bomb's position.
 */
using UnityEngine;
using System.Collections;

public class PoisonBomb : PrimaryWeaponObject {

	public int extraExplosionCount = 5;
	public float fuseTime = 3.5F;

	public AudioClip openClip;
	public Animator animator;
	public GameObject explosionObject;

	float m_ExplosionRange;
	float m_FuseTimer;
	int m_ExplosionCount;
	/// <summary>
	/// True from Init until StartDie; Update does nothing while it is false.
	/// </summary>
	bool m_IsLive;

	/// <summary>
	/// Set in Init, so Init must run before OnActiveTrigger calls it.
	/// </summary>
	System.Action<Vector3> m_MakePoisonSmokeCallBack;

	const float k_ExplosionInterval         = 0.05F;
	const float k_InsideExplosionRange      = 0.2F;
	const float k_OutsideExplosionRange     = 0.45F;

	public void OnActiveTrigger()
	{
		animator.SetTrigger(MetaData.Open);
		m_MakePoisonSmokeCallBack(transform.position);
		SoundManager.Instance.PlayEffect(openClip);
	}

	/// <summary>
	/// m_IsLive is cleared once the coroutine starts, so Update cannot call StartDie again.
	/// </summary>
	protected override void StartDie()
	{
		base.StartDie();
		
		StartCoroutine(StartExplosion());
		
		m_IsLive = false;	
	}
	
	public void Init(int newDamge, string weaponId, System.Action<Vector3> makePoisonSmoke)
	{
		m_Damage = newDamge;
		m_FuseTimer = fuseTime;
		animator.SetTrigger(MetaData.Idle);
		m_IsLive = true;
		m_MakePoisonSmokeCallBack = makePoisonSmoke;
		
		Init(weaponId);
	}

	
	void Update()
	{
		if (!m_IsLive)
			return;

		if (m_FuseTimer <= 0F)
		{
			StartDie();
		}
		else
		{
			// The timer counts down each frame, and death comes on the first frame after it
			// reaches zero.
			m_FuseTimer -= Time.deltaTime;
		}
	}

	IEnumerator StartExplosion()
	{
		// This guard keeps a repeated call from spawning a second burst.
		if (m_IsDead)
			yield break;
		
		m_IsDead = true;
		SceneSingleton<CameraManager>.Instance.Shake (0.3F, k_InsideExplosionRange, 0.017F, true);
		WeaponManager.primaryBombId ++;
		Vector3 pos = Vector3.zero;

		// Every explosion in the burst shares this one id.
		int bombId = WeaponManager.primaryBombId;

		PlayExplosionSound();
		
		// Four explosions at the corners of a square 0.2 units off each axis, in the order
		// top-left, bottom-right, bottom-left, top-right, each 0.05 s apart.
		pos.x = -k_InsideExplosionRange; pos.y = k_InsideExplosionRange;
		SceneSingleton<ExplosionManager>.Instance.StartExplosion(explosionObject.name, transform.position + pos).GetComponent<PoisonBombExplosion>().Init(m_Damage, bombId, m_WeaponId);
		yield return new WaitForSeconds(k_ExplosionInterval);
		
		pos.x = k_InsideExplosionRange; pos.y = -k_InsideExplosionRange;
		SceneSingleton<ExplosionManager>.Instance.StartExplosion(explosionObject.name, transform.position + pos).GetComponent<PoisonBombExplosion>().Init(m_Damage, bombId, m_WeaponId);
		yield return new WaitForSeconds(k_ExplosionInterval);
		
		pos.x = -k_InsideExplosionRange; pos.y = -k_InsideExplosionRange;
		SceneSingleton<ExplosionManager>.Instance.StartExplosion(explosionObject.name, transform.position + pos).GetComponent<PoisonBombExplosion>().Init(m_Damage, bombId, m_WeaponId);
		yield return new WaitForSeconds(k_ExplosionInterval);
		
		pos.x = k_InsideExplosionRange; pos.y = k_InsideExplosionRange;
		SceneSingleton<ExplosionManager>.Instance.StartExplosion(explosionObject.name, transform.position + pos).GetComponent<PoisonBombExplosion>().Init(m_Damage, bombId, m_WeaponId);
		yield return new WaitForSeconds(k_ExplosionInterval);
		
		// Extra explosions follow at random points within 0.45 units. With the default 5 extras
		// the burst has nine explosions and lasts about 0.45 s before OnDeactive.
		for (int i = 0; i < extraExplosionCount; i ++)
		{
			// Random.insideUnitCircle is a Vector2, so the offset's z becomes 0.
			pos = Random.insideUnitCircle * k_OutsideExplosionRange;

			SceneSingleton<ExplosionManager>.Instance.StartExplosion(explosionObject.name, transform.position + pos).GetComponent<PoisonBombExplosion>().Init(m_Damage, bombId, m_WeaponId);
			yield return new WaitForSeconds(k_ExplosionInterval);
		}

		OnDeactive();
	}
}
