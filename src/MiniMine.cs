/*
 * A mine that is placed with physics simulation switched off, so it cannot collide until
 * MiniMineTrigger reports that the player has left its trigger. After that, touching any active
 * BaseObject ends its fuse early through StartDie. Otherwise the inherited fuse runs out into
 * StartExplosion.
 */
using UnityEngine;

public class MiniMine : Dynamite {
	public AudioClip dangerClip;
	public AudioClip redClip;

	Rigidbody2D m_Rigidbody;

	/// <summary>
	/// Called by MiniMineTrigger; it turns collisions back on after Init switched them off.
	/// </summary>
	public void OnPlayerExitTrigger()
	{
		m_Rigidbody.simulated = true;
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		BaseObject baseObject = coll.transform.GetComponentInParent<BaseObject>();
		
		// A BaseObject found on the hit object or any of its parents counts, but only if it is
		// active and enabled.
		if (baseObject != null && baseObject.isActiveAndEnabled) {
			SceneSingleton<WeaponManager>.Instance.SetPlayerAndBombCollided (false);

			StartDie();
		}
	}

	protected override void Awake()
	{
		base.Awake();

		m_Rigidbody = GetComponent<Rigidbody2D>();
	}

	public void Init(int newDamge, string weaponId)
	{
		m_Damage = newDamge;

		m_BlinkPhase = 0;
		m_FuseTimer = fuseTime;

		// Stays off until OnPlayerExitTrigger, so the mine registers no collisions while the
		// player is still inside its trigger.
		m_Rigidbody.simulated = false;
		SetNormalColor();
		SoundManager.Instance.PlayEffectLoop(bombFuseClip);

		Init(weaponId);
	}
	

	protected override void BlinkDangerColor()
	{
		base.BlinkDangerColor();
			
		SoundManager.Instance.PlayEffect(dangerClip);
	}

	protected override void StopBlinkAndSetRedColor()
	{
		base.StopBlinkAndSetRedColor();
		
		SoundManager.Instance.PlayEffect(redClip);
	}

	protected override void StartExplosion()
	{
		// This guard keeps a second call from spawning another explosion.
		if ( m_IsDead )
			return;
		
		m_IsDead = true;
		// Each explosion takes a fresh id from the shared static counter and passes it to the
		// explosion.
		WeaponManager.primaryBombId ++; 
		SceneSingleton<ExplosionManager>.Instance.StartSmallCircleExplosion(transform.position, m_Damage, WeaponManager.primaryBombId, m_WeaponId, 0.7f);
		SceneSingleton<CameraManager>.Instance.Shake (0.3f, k_BlinkPhase2Delay, 0.017f, true);
		
		PlayExplosionSound();
	}
}
