/*
 * Runs a flying boss enemy through three phases: it rises into view, fights while the map scrolls,
 * and drifts upward after dying. Update moves it, counts scrolled distance and, while idle, starts
 * fireball attacks when the player stays lined up and charged attacks on a fixed timer. OnHit uses
 * the scrolled distance to first switch it to a damaged look with faster fireballs, then to kill
 * it. Animation events switch flame hitboxes and fire projectiles, and StartDie starts a timed
 * sequence that ends in the stage clear dialogue.
 */
using UnityEngine;
using System.Collections;

public class ShootingPascal : EnemyObject
{
	public enum AppearState
	{
		Appear = 0,
		Playing,
		Disappear,
	}

	[Header("Pascal Properties")]
	public AudioClip attack1ShotClip;
	public GameObject smokeTrail_Normal;
	public GameObject smokeTrail_Damaged;
	public LinearProjectiles fireballProjectiles;
	public Transform fireballAttackPosition_Left;
	public Transform fireballAttackPosition_Right;
	public Transform failChargingExplosionTransform;
	public HitTrigger[] flameAttackTriggers;
	public ParticleSystem[] flameAttackParticleSystems;
	public HitTrigger bigFlameAttackTriggers;
	public ParticleSystem[] bigFlameAttackParticleSystems;
	public AnimationCurve flyingIdleMoveXCurve;
	public AnimationCurve flyingIdleMoveYCurve;

	public float curveTimeMultiply = 2;
	public float fireballAttackDetectTime = 1;
	public int fireballAttackInterval = 3;
	public float fireballSpeed = 7;
	public float fireballSpeed_Damaged = 10;
	public float chargingAttackInterval = 8;
	public int chargingFailHitCount = 20;
	public float damgedDistance = 100;
	public float dieDistance = 200;

	AppearState m_AppearState;
	float m_MovingDistance;
	float m_FireballTimer;
	float m_ChargingAttackTimer;
	int m_FireballDetectCount;
	int m_HitCountWhenAttack2Charging;
	int m_ContinousHitCount;
	float m_FlyingIdleTime;
	float m_FlyingIdleTimer;

	Vector3 m_BasePosition;
	bool isActive;

	const float k_StayPositionY = 3.2f;
	const float k_DisappearPositionY = 7;
	const float k_DisappearSpeedRate = 0.2f;
	const float k_FireballDetectRangeX = 0.6f;

	public override void OnFinishIdle ()
	{
		base.OnFinishIdle ();
	}

	protected override void Awake ()
	{
		base.Awake ();

		// The idle float loops over the X curve's last key time, so that curve needs at least one
		// key; an empty curve gives index -1 here.
		m_FlyingIdleTime = flyingIdleMoveXCurve.keys[flyingIdleMoveXCurve.length-1].time;
	}

	protected override void OnValidate ()
	{
		base.OnValidate ();
	}

	public override void Init ()
	{
		base.Init ();

		m_MovingDistance = 0;

		m_AppearState = AppearState.Appear;

		OnSetFireflameActive(0);
		fireballProjectiles.Reset();

		m_ContinousHitCount = 0;
		m_FlyingIdleTimer = 0;

		InitAttack();

		// On a retry the boss skips the rise and snaps to its fighting height; on the first
		// attempt it plays its provoke sound and rises from where it was placed.
		if (SceneSingleton<StageManager>.Instance.retryCount > 0) 
		{
			StartCoroutine(SetStayPosition());
		}
		else
			SoundManager.Instance.PlayEffect(provokeClip);

		OnBigSetFireflameActive (0);
	}

	IEnumerator SetStayPosition()
	{
		// Waits for as long as the isActive field is true, then snaps Y to k_StayPositionY.
		// Update's Appear branch sees y >= 3.2 on its next frame and switches to Playing.
		while (isActive)
		{
			yield return null;
		}

		transform.position = new Vector3(transform.position.x, k_StayPositionY, transform.position.z);
		m_BasePosition = transform.position;
	}


	IEnumerator DisplayStageClearDialogue()
	{
		// Timeline after death: after 5 s it starts drifting up, after 8 s both smoke trails are
		// hidden, and after 9 s the dialogue starts.
		yield return new WaitForSeconds (5);
		m_AppearState = AppearState.Disappear;
		yield return new WaitForSeconds (3);
		smokeTrail_Normal.SetActive (false);
		smokeTrail_Damaged.SetActive (false);
		yield return new WaitForSeconds (1);
		StartStageClearDialogue ();
	}

	#region Animation Events
	public void OnStartFireball(int index)
	{
		// Index 1 fires from the left point and plays the shot sound. Any other index fires from
		// the right point silently, so a two-shot volley makes one sound.
		if(index == 1)
		{
			fireballProjectiles.StartFire(fireballAttackPosition_Left, -90);
			SoundManager.Instance.PlayEffect(attack1ShotClip);
		}
		else
			fireballProjectiles.StartFire(fireballAttackPosition_Right, -90);
	}
	#endregion

	protected override void StartAttack ()
	{
		base.StartAttack ();

		SoundManager.Instance.PlayEffect(attackClip);
	}

	public override void OnFinishAttack ()
	{
		base.OnFinishAttack ();

		SetState(State.Idle, false);
	}

	protected override void InitAttack ()
	{
		base.InitAttack ();

		m_FireballDetectCount = 0;
		m_FireballTimer = 0;
		m_ChargingAttackTimer = 0;

		// Re-run when the damage state changes, so the timers restart and the trail and fireball
		// speed match the current state.
		if (m_DamageState == DamageState.Normal) 
		{
			smokeTrail_Normal.SetActive (true);
			smokeTrail_Damaged.SetActive (false);
			fireballProjectiles.SetSpeed (fireballSpeed);
		} 
		else 
		{
			smokeTrail_Normal.SetActive (false);
			smokeTrail_Damaged.SetActive (true);
			fireballProjectiles.SetSpeed (fireballSpeed_Damaged);
		}
	}

	protected override void StartAttack2 ()
	{
		base.StartAttack2 ();

		m_HitCountWhenAttack2Charging = 0;
		SoundManager.Instance.PlayEffect(attack2Clip);
	}

	#region Animation Events
	public void OnFailEffect()
	{
		SceneSingleton<ExplosionManager>.Instance.StartTrailExplosion(failChargingExplosionTransform.position, 2);
		SceneSingleton<CameraManager>.Instance.Shake(0.4f, 0.8f, 0.017f);
		SoundManager.Instance.PlayEffect(damagedHitClip);
	}
	#endregion

	public override void OnFinishAttack2 ()
	{
		base.OnFinishAttack2 ();
		SetState(State.Idle, false);
	}

	#region Animation Events
	public void OnSetFireflameActive(int active)
	{
		bool isActive = (active == 0) ? false : true;

		// Each index of flameAttackParticleSystems pairs with the same index of
		// flameAttackTriggers, so that array must be at least as long. Turning the flames off only
		// stops hits and particle looping; the objects are set active only when turning on.
		for(int i = 0; i < flameAttackTriggers.Length; i++)
		{
			flameAttackTriggers[i].canTrigger = isActive;
			flameAttackParticleSystems[i].loop = isActive;
			if(isActive)
				flameAttackTriggers[i].gameObject.SetActive(isActive);
		}
	}
	#endregion

	public override bool OnHit (HitInfo info)
	{
		bool isHit = base.OnHit (info);

		// Hits only count once the boss has reached its height, while the stage is still being
		// played.
		if(isHit && m_AppearState == AppearState.Playing && SceneSingleton<StageManager>.Instance.gameState == StageManager.GameState.Playing)
		{
			if(m_State == State.Idle)
			{
				// With damgedDistance below dieDistance, a Normal boss past both distances still
				// takes the damaged branch first. With the defaults (100, 200), a hit past 100
				// damages it, and a later hit past 200 while Damaged kills it.
				if(m_DamageState == DamageState.Normal && m_MovingDistance > damgedDistance)
				{
					m_DamageState = DamageState.Damaged;
					InitAttack();

					SceneSingleton<ExplosionManager>.Instance.StartHitExplosion(transform.position);
					SceneSingleton<ExplosionManager>.Instance.StartFragments(transform.position);
					SceneSingleton<CameraManager>.Instance.Shake(0.4f, 0.8f, 0.017f);
					SoundManager.Instance.PlayEffect(hitClip);
				}
				else if(m_MovingDistance > dieDistance)
				{
					StartDie();
				}
			}
			else if(m_State == State.Attack2)
				m_HitCountWhenAttack2Charging ++;
		}

		return isHit;
	}

	#region Animation Events
	public void OnCheckHitCount()
	{
		// With the default of 20, the 20th hit during the charge cancels the laser into
		// AfterAttack2 and records the stop for scoring.
		if(m_HitCountWhenAttack2Charging >= chargingFailHitCount)
		{
			Singleton<StageScoreManager>.Instance.AddStopShootingPascalLaserCount();
			SetState(State.AfterAttack2, true);
		}
	}
	#endregion

	public override void OnFinishAfterAttack2 ()
	{
		base.OnFinishAfterAttack2 ();

		SetState(State.Idle, false);
	}

	protected override void StartDie ()
	{
		base.StartDie ();

		fireballProjectiles.StopFire();

		SceneSingleton<StageManager>.Instance.WinGame(isEnemyDieFadeInOut, lastHitInfo, transform);

		StartCoroutine(DisplayStageClearDialogue());
	}
		
	#region Animation Events
	public void OnBigSetFireflameActive(int active)
	{
		bool isActive = (active == 0) ? false : true;
		bigFlameAttackTriggers.canTrigger = isActive;
		for (int i = 0; i < bigFlameAttackParticleSystems.Length; i++)
		{
			bigFlameAttackParticleSystems [i].loop = isActive;
		}

		if (isActive) 
		{
			bigFlameAttackTriggers.gameObject.SetActive (isActive);
			SoundManager.Instance.PlayEffect (afterAttack2Clip);
		}
	}
	#endregion

	protected override void SetContinousHitColor ()
	{
		m_ContinousHitCount ++;

		// Only every third call flashes the hit color: calls 3, 6, 9 and so on.
		if (m_ContinousHitCount % 3 == 0)
			base.SetContinousHitColor ();
	}

	protected override void Update ()
	{
		if (m_AppearState == AppearState.Appear)
		{
			transform.Translate(0, m_Speed * Time.deltaTime, 0);

			m_BasePosition = transform.position;

			Vector3 position = transform.position;
			if(position.y >= k_StayPositionY)
				m_AppearState = AppearState.Playing;
		}
		else if (m_AppearState == AppearState.Playing && SceneSingleton<StageManager>.Instance.gameState == StageManager.GameState.Playing)
		{
			// The distance grows while shootingMapSpeed is negative. It drives the damage and
			// death thresholds in OnHit.
			m_MovingDistance += -SceneSingleton<StageManager>.Instance.shootingMapSpeed * Time.deltaTime;

			if(m_State == State.Idle && !m_Player.isDead && !IsDead())
			{
				m_FireballTimer += Time.deltaTime;

				m_ChargingAttackTimer += Time.deltaTime;

				// Every fireballAttackDetectTime seconds it checks whether the player's X is
				// within 0.6 of the boss. With 1 s and an interval of 3, the third lined-up check
				// starts Attack, which takes at least 3 s of idle time. Checks that miss do not
				// reset the count.
				if(m_FireballTimer >= fireballAttackDetectTime)
				{
					m_FireballTimer = 0;

					Vector3 position = transform.position;
					if(Utils.IsArrived(position.x, m_Player.transform.position.x, k_FireballDetectRangeX))
					{
						m_FireballDetectCount ++;
						if(m_FireballDetectCount >= fireballAttackInterval)
						{
							m_FireballDetectCount = 0;
							SetState(State.Attack);
						}
					}
				}

				// Both timers advance only while idle. If both fire in the same frame,
				// SetState(Attack2) runs last.
				if(m_ChargingAttackTimer >= chargingAttackInterval) 
				{
					m_ChargingAttackTimer = 0;
					SetState(State.Attack2);
				}

				// Dividing by curveTimeMultiply slows the curve: with 2, a 1 s curve takes 2 s.
				// Subtracting the period keeps the leftover time, so the loop wraps without a
				// jump.
				m_FlyingIdleTimer += Time.deltaTime / curveTimeMultiply;
				if(m_FlyingIdleTimer > m_FlyingIdleTime)
				{
					m_FlyingIdleTimer -= m_FlyingIdleTime;
				}

				// The curves give an offset from m_BasePosition, which is why the Appear and
				// Disappear branches keep updating that base.
				transform.position = m_BasePosition + new Vector3(flyingIdleMoveXCurve.Evaluate(m_FlyingIdleTimer), flyingIdleMoveYCurve.Evaluate(m_FlyingIdleTimer), 0);
			}
		}
		else if (m_AppearState == AppearState.Disappear)
		{

			transform.Translate(0, m_Speed * k_DisappearSpeedRate * Time.deltaTime, 0);
			m_BasePosition = transform.position;
		}
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		if(coll.gameObject.CompareTag("Player") && !IsDead())
		{
			// Touching the boss applies a 1000-damage hit to the player.
			m_Player.OnHit(new HitInfo(1000, transform.position));
		}
	}

	protected override void StartIdle ()
	{
		// Replaces the base idle start and picks the damaged idle animation once the boss is
		// Damaged.
		if(m_DamageState == DamageState.Normal)
			m_Animator.SetTrigger(MetaData.Idle);
		else
			m_Animator.SetTrigger(MetaData.idle_damaged);
	}

	#region Animation Events
	public void OnFinishJetpackDestroy()
	{
		OnFinishIdle();
	}
	#endregion
}
