/*
 * Runs a boss enemy through an opening phase, a provoke and an attack loop. Init parks it 10 units
 * above its start point. StartPlay opens a timed phase in which the falling spawner fires. When
 * that timer runs out, FinishHBram hands off to a stage dialogue whose callback lifts the player's
 * invincibility. WakeUp provokes and moves the boss back to its start point. OnFinishProvoke
 * enters Move, where Update walks pointMove's points and, every attackInterval seconds, picks
 * Attack or Attack2 from attackPattern.
 */
using UnityEngine;
using System.Collections;

public class KM78 : EnemyObject
{
	[HeaderAttribute("H Beam")]
	public float hBeamMinFireInterval = 0.4f;
	public float hBeamMaxFireInterval = 1.2f;
	public float hBeamTargetRadius = 1.5f;
	public float hBeamFallingSpeed = 30f;
	public float hBeamDuration = 15f;
	[HeaderAttribute("Attack")]
	public float attackInterval = 5f;
	[HeaderAttribute("true = attack1, false = attack2")]
	public bool[] attackPattern = {true, false, false};
	public bool canHitMotion = true;
	public float damagedSpeedRate = 1.5f;
	public float projectileSpeed = 2.5f;
	public float projectileSpeed_Damaged = 3f;
	public int projectileCount = 3;
	public int projectileCount_Damaged = 4;
	public float projectileAngleGap = 15f;
	public float projectileAngleGap_Damaged = 10f;
	public float projectileFireInterval = 0.5f;
	public float projectileFireInterval_Damaged = 0.2f;
	public bool isNormalMode;
	public GameObject itemObstacleObject;
	public AudioClip stageAmbienceClip;
	public AudioClip dropClip;
	public AudioClip[] stepClipArray;
	public AudioClip[] machineGunClipArray;
	public AudioClip machineGunLoopClip;
	public AudioClip[] lazerClipArray;
	public FallingSpawner fallingSpawner;
	public float firstElpasedMovetime;
	public Transform leftAttackPositionTransform;
	public Transform rightAttackPositionTransform;
	public ObjectPool objectPool;
	public LinearProjectiles linearProjectile;
	public PointMove pointMove;
	public GameObject attack2Mark;
	public GameObject[] damagedSteamObjectArray;

	private bool m_Attack2AfterAttack1;
	private bool m_IsInHBeam;
	private bool m_IsInProjectileFire;
	private bool m_IsWakeUp;
	private float m_HBeamTime;
	private float m_ElapsedMoveTime;
	private uint m_AttackCount = 0;
	private uint m_StepCount = 0;
	/// <summary>
	/// These hold the normal or damaged projectile settings chosen by InitAttack and read by Update
	/// and FireProjectile.
	/// </summary>
	private float m_ProjectileCount;
	private float m_ProjectileAngleGap;
	private float m_ProjectileFireInterval;
	private float m_ElapsedAttackTime;
	private bool m_CanPlayMusic;

	public override bool canPlayMusic
	{
		get
		{
			return m_CanPlayMusic;
		}
	}

	public override void Init()
	{
		base.Init ();

		// 고체, 충돌체
		itemObstacleObject.SetActive (false);
		m_Animator.SetFloat (MetaData.param_z, 0f);	// 불빛 꺼줌

		this.transform.position = new Vector3 (m_OriginalPosition.x, m_OriginalPosition.y + 10f);	// 시작시 맨 위에서 봄
		
		// 아이템 드랍
		m_ItemDropHeight = 1f;
		m_ItemDropSpeed = 4f;

		// H Beam
		m_IsInHBeam = false;

		m_IsWakeUp = false;

		InitAttack ();
		// 공격 패턴 정보 초기화
		m_AttackCount = 0;
		pointMove.Init (0, null);

		// H 빔
		fallingSpawner.Init (m_Player.transform);
		fallingSpawner.SetValues (hBeamMinFireInterval, hBeamMaxFireInterval, hBeamTargetRadius, hBeamFallingSpeed);

		// 원거리 호밍투사체
		linearProjectile.Reset ();
		OnStopProjectile ();

		m_StepCount = 0;
		m_CanPlayMusic = false;

		// 앰비언스
		SceneSingleton<StageManager>.Instance.stageAmbienceClip = stageAmbienceClip;
		// OnStopProjectile above starts the attack3Clip loop, so this stop must come after it to
		// leave the intro without that loop.
		SoundManager.Instance.StopEffect3Loop ();
	}

	protected override void InitAttack()
	{
		base.InitAttack ();

		// Each call derives values from the public fields again, so repeated calls never compound.
		// For example, speed 2 with damagedSpeedRate 1.5 gives 3.
		if (m_DamageState == DamageState.Normal)
		{
			m_Speed = speed;

			linearProjectile.SetSpeed (projectileSpeed);

			m_ProjectileCount = projectileCount;
			m_ProjectileAngleGap = projectileAngleGap;
			m_ProjectileFireInterval = projectileFireInterval;

			// 연기 끔
			SetActiveSteamObjects (false);
		}
		else
		{
			m_Speed = speed * damagedSpeedRate;

			linearProjectile.SetSpeed (projectileSpeed_Damaged);

			m_ProjectileCount = projectileCount_Damaged;
			m_ProjectileAngleGap = projectileAngleGap_Damaged;
			m_ProjectileFireInterval = projectileFireInterval_Damaged;

			// 연기 켬
			SetActiveSteamObjects (true);
		}
	}

	private void SetActiveSteamObjects(bool active)
	{
		for (int i=0; i<damagedSteamObjectArray.Length; i++)
		{
			damagedSteamObjectArray [i].SetActive (active);
		}
	}

	/// <summary>
	/// Hit reactions may interrupt only idling or walking, and only when canHitMotion is set. Every
	/// other state refuses them.
	/// </summary>
	protected override bool CanChangeHitState()
	{
		if (canHitMotion == false)
		{
			return false;
		}

		if (m_State == State.Idle || m_State == State.Move)
		{
			return true;
		}

		return false;
	}

	protected override void PostSetState()
	{
		base.PostSetState ();

		// The mark shows only while damaged and outside Attack2.
		attack2Mark.gameObject.SetActive (m_State != State.Attack2 && m_DamageState == DamageState.Damaged);
	}

	protected override void Update()
	{
		base.Update ();

		// H Beam
		if (m_IsInHBeam)
		{
			// While the opening phase runs, the return below skips all movement and attacks.
			// Pausing the stage stops the spawner without spending the timer.
			if (SceneSingleton<StageManager>.Instance.isPlaying)
			{
				if (m_HBeamTime > 0f)
				{
					m_HBeamTime -= Time.deltaTime;
					fallingSpawner.StartFire (false);
				}
				else
				{
					// FinishHBram clears m_IsInHBeam before its first yield, so this branch starts
					// the coroutine only once.
					StartCoroutine (FinishHBram());
				}
			}
			else
			{
				fallingSpawner.StopFire ();
			}

			return;
		}
		
		if (m_State == State.Move)
		{
			m_ElapsedMoveTime += Time.deltaTime;
			// Only time spent in Move counts toward the next attack, and the counter restarts at 0
			// after each pick.
			if (m_ElapsedMoveTime > attackInterval)
			{
				m_ElapsedMoveTime = 0;
				if (attackPattern[m_AttackCount] == true)
				{
					SetState (State.Attack);
				}
				else
				{
					SetState (State.Attack2);
				}

				// 공격 패턴 순서 증가
				m_AttackCount++;
				if (m_AttackCount >= attackPattern.Length)
				{
					m_AttackCount = 0;
				}
			}
			else if (Utils.IsArrived (pointMove.targetPos, this.transform.position, 0.01f))
			{
				pointMove.GoNextTargetPos ();

				// 포인트 이동시 등 방향 회전
				m_Animator.SetFloat (MetaData.Y, this.transform.position.x < pointMove.targetPos.x ? 1 : -1);
			}
			else
			{
				this.transform.position = Vector3.MoveTowards (this.transform.position, pointMove.targetPos, m_Speed * Time.deltaTime);
			}
		}
		else if (m_State == State.Attack && m_IsInProjectileFire)
		{
			m_ElapsedAttackTime += Time.deltaTime;
			if (m_ElapsedAttackTime >= m_ProjectileFireInterval)
			{
				// Subtracting instead of zeroing keeps the leftover time, so volleys stay on the
				// interval when frame times vary.
				m_ElapsedAttackTime -= m_ProjectileFireInterval;

				FireProjectile ();
			}
		}
	}

	public override void StartPlay ()
	{
		base.StartPlay ();

		// The boss stays invulnerable through the opening phase until OnFinishProvoke clears the
		// flag.
		invincible = true;

		StartHBeam ();
	}

	public override void WakeUp ()
	{
		base.WakeUp();

		m_IsWakeUp = true;

		SetState(State.Provoke);

		// Moves the boss down from its raised Init position at the end of the current frame.
		StartCoroutine (SetPositionOriginal());
	}

	private void StartHBeam()
	{
		m_IsInHBeam = true;
		m_HBeamTime = hBeamDuration;
	}

	private IEnumerator SetPositionOriginal()
	{
		yield return new WaitForEndOfFrame ();

		this.transform.position = m_OriginalPosition;
	}

	private IEnumerator FinishHBram()
	{
		m_IsInHBeam = false;

		fallingSpawner.StopFire ();

		// 전투시작!
		m_Player.invincible = true;

		// The player stays invulnerable through this wait and the dialogue.
		// FinishStageStart2Dialogue turns that off.
		yield return new WaitForSeconds (3f);

		SceneSingleton<StageManager>.Instance.StartStageStart2Dialogue (FinishStageStart2Dialogue);
	}

	#region SOUND
	// 떨어질때
	public void OnPlayDropSound()
	{
		SoundManager.Instance.PlayEffect (dropClip);
	}

	// 경고가 떴을때
	public void OnPlayProvokeSound()
	{
		SoundManager.Instance.PlayEffect (provokeClip);
	}

	public void OnPlayStepSound()
	{
		// Increments before the modulo, so the first step plays index 1. With 2 clips the order is
		// 1, 0, 1, 0.
		SoundManager.Instance.PlayEffect (stepClipArray [(int)((++m_StepCount) % stepClipArray.Length)]);
	}

	public void OnPlayMachineGunSound(int index)
	{
		SoundManager.Instance.PlayEffect (machineGunClipArray [index]);
	}

	public void OnPlayLazerSound(int index)
	{
		SoundManager.Instance.PlayEffect (lazerClipArray [index]);
	}
	#endregion	//SOUND

	public override void OnArrivedPlayerStartPosition()
	{
		StartCoroutine (DisplayStartDialogue ());
	}

	private IEnumerator DisplayStartDialogue()
	{
		yield return new WaitForSeconds (2f);

		OnFinishStageStartDialogue ();
	}

	public override void OnFinishStageStartDialogue ()
	{
		StartCoroutine (SceneSingleton<StageManager>.Instance.DisplayStartPlay (true));
	}

	private void FinishStageStart2Dialogue()
	{
		m_Player.invincible = false;

		StartCoroutine(SceneSingleton<StageManager>.Instance.DisplayElevatorMapEnemyAppearance());
	}

	protected override void StartDie()
	{
		base.StartDie ();

		linearProjectile.StopFire ();
		OnStopProjectile ();
		SoundManager.Instance.StopEffect3Loop ();
		StartCoroutine(ChangeToSolid ());
	}

	protected override void StartSolid()
	{
		base.StartSolid ();

		itemObstacleObject.SetActive (true);
	}

	protected override void StartMove()
	{
		base.StartMove ();

		m_Animator.SetFloat (MetaData.Y, this.transform.position.x < pointMove.targetPos.x ? 1 : -1);
	}

	public override void OnFinishMove ()
	{
		// Returning while dead keeps the end of an animation from moving the boss out of its death
		// state. OnFinishAttack and OnFinishAttack2 do the same.
		if (IsDead ())
		{
			return;
		}

		base.OnFinishMove ();

		if (m_Player.isDead)
		{
			SetState (State.Idle);
		}
	}
		
	#region ATK
	protected override void StartAttack()
	{
		base.StartAttack ();

		// Outside normal mode, each Attack is followed by an Attack2 before the boss walks again.
		// OnFinishAttack uses up this flag.
		m_Attack2AfterAttack1 = !isNormalMode;
	}

	public override void OnFinishAttack ()
	{
		if (IsDead ())
		{
			return;
		}

		base.OnFinishAttack ();

		// 어택
		if (m_Player.isDead)
		{
			SetState (State.Idle);
		}
		else
		{
			if (m_Attack2AfterAttack1)
			{
				m_Attack2AfterAttack1 = false;

				SetState (State.Attack2);
			}
			else
			{
				SetState (State.Move);
			}
		}
	}

	// 근거리 기총쏘기 시작
	public void OnStartProjectile()
	{
		m_IsInProjectileFire = true;
		// Starting at a full interval makes the first volley fire on the next Update, not after a
		// wait.
		m_ElapsedAttackTime = m_ProjectileFireInterval;

		SoundManager.Instance.PlayEffect3Loop (machineGunLoopClip);
	}

	// 근거리 기총쏘기 끝
	public void OnStopProjectile()
	{
		m_IsInProjectileFire = false;

		// Ending the gunfire switches the looping effect back to attack3Clip rather than silencing
		// it.
		SoundManager.Instance.PlayEffect3Loop (attack3Clip);
	}

	private void FireProjectile()
	{
		{
			// Centres the fan on -90 degrees. Three shots 15 apart give -105, -90 and -75, and the
			// damaged four shots 10 apart give -105, -95, -85 and -75. Each angle fires from both
			// gun positions, so a volley is twice the count.
			float angle = -90f - (m_ProjectileCount-1) * m_ProjectileAngleGap * 0.5f;
			for (int i=0; i<m_ProjectileCount; i++)
			{
				float angle2 = angle + i * m_ProjectileAngleGap;
				linearProjectile.StartFire (leftAttackPositionTransform, angle2, 0f);
				linearProjectile.StartFire (rightAttackPositionTransform, angle2, 0f);
			}
		}
	}
	#endregion	//ATK
	
	public override void OnFinishAttack2 ()
	{
		if (IsDead ())
		{
			return;
		}

		base.OnFinishAttack2 ();

		// 어택
		if (m_Player.isDead)
		{
			SetState (State.Idle);
		}
		else
		{
			SetState (State.Move);
		}
	}

	public override void OnFinishIdle ()
	{
		base.OnFinishIdle();

		// After idling, the boss walks again only once it has woken, the stage is playing and the
		// player is alive.
		if (SceneSingleton<StageManager>.Instance.isPlaying && m_Player.IsDead () == false && m_IsWakeUp)
		{
			SetState (State.Move);
		}
	}

	private void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.CompareTag ("Player") && IsDead () == false)
		{
			// When a player bumps into the living boss, this passes the player a point one unit
			// above the boss.
			m_Player.StartPullBack (transform.position + Vector3.up);
		}
	}

	public override void StartProvoke()
	{
		// The boss stays invulnerable for the whole provoke. OnFinishProvoke clears both this flag
		// and the player's.
		invincible = true;

		// 근거리 발악 끝
		linearProjectile.StopFire();
		OnStopProjectile ();

		if (m_DamageState == DamageState.Normal)
		{
			m_Animator.SetTrigger (MetaData.param_attack1);

			// 마침 고체화와 점멸이 겹치므로 끔
			m_Player.invincible = true;
		}
		else
		{
			m_Animator.SetTrigger (MetaData.Attack2);	// 화났을때만 경고음
			SoundManager.Instance.PlayEffect (damagedClip);	// 화났을때만 발악
			ChangeDamagedImage (false);
		}


		SoundManager.Instance.StopEffect3Loop ();
	}

	public override void OnFinishProvoke()
	{
		base.OnFinishProvoke ();

		m_Player.invincible = false;
		invincible = false;

		SetState (State.Move);
		// This is set after entering Move so the first attack comes early. For example,
		// attackInterval 5 with 3 here means about 2 seconds of walking.
		m_ElapsedMoveTime = firstElpasedMovetime;

		m_CanPlayMusic = true;
		SceneSingleton<StageManager>.Instance.PlayStageMusic ();

		SoundManager.Instance.PlayEffect3Loop (attack3Clip);
	}
}
