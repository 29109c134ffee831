/*
 * Runs a two-phase boss. In the Normal phase it loses HP on a timer while cycling voiced taunts
 * and random chatter balloons, and it attacks when a random idle countdown runs out. Init resets
 * everything to Normal, and WakeUp shows the HP bar and starts the timers. On a Normal death the
 * player is walked to a marked spot, and the die dialogue starts only after both that walk and the
 * die animation finish, in either order. The Provoke state follows, where StartProvoke switches to
 * Damaged and OnSetFullHp refills HP, while a Damaged death runs a timed coroutine that ends in
 * the stage clear dialogue.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class Hans2 : EnemyObject
{
	/// <summary>
	/// Selects the spiral emitter used by OnStartProjectile: Attack1 fires spiralProjectile1 once,
	/// Idle runs spiralProjectile2 for attack2Duration.
	/// </summary>
	public enum AttackPattern
	{
		Attack1,
		Idle
	}

	[Header("Hans2")]
	public AudioClip	bgmNormal;
	public AudioClip	bgmDamaged;
	public AudioClip	explosionClip;
	public AudioClip	damagedAmbienceClip;
	public AudioClip	dieLoopClip;
	public AudioClip[]	damagedProvokeClipArray;

	/// <summary>
	/// SetHPByDamagedState picks one of these two by m_DamageState, and Init also copies them into
	/// the item drop limits.
	/// </summary>
	public int 			normalMaxHp;
	public int 			damagedMaxHp;
	public GameObject 	fragmentGroupObject;
	public GameObject	fragmentAfterExplosionObject;
	public FragmentObjectWithShake	fragmentShaker;
	public Transform	leoPositionWhenDie;

	public float		shakeIntensityAfterDie	= 0.6f;
	public float		shakeTimeAftgerDie		= 0.5f;

	public ObjectPool	objectPool;

	[Header("In Fight Dialogue")]
	public Vector2 		inFightTextBalloonPosition;
	public GameObject	inFightTextBalloonObject;
	// in fight dialogue
	public string[] 	inFightDialogueIdArray;
	public string[]		inFightDialogueIdArray_Damaged;
	/// <summary>
	/// Voice clip names are read at the same index as the dialogue ids, so each clip array needs at
	/// least as many entries as its id array.
	/// </summary>
	public string[]		inFightDialogueClipArray;
	public string[]		inFightDialogueClipArray_Damaged;
	// in fight damage
	[Header("Auto Damage")]
	public int			autoDamage			= 500;
	// second in-fight dialogue
	public string[]		inFightDialogue2IdArray;
	public Vector2 		inFightTextBalloon2Position;


	/// <summary>
	/// Seconds between self-inflicted autoDamage hits; this timer only advances while fight
	/// dialogue mode is on.
	/// </summary>
	public float 	autoDamageInterval				= 2f;
	public float	inFightDialogueLifeTime			= 3f;		// 대사 노출 시간
	public float	inFightDialogueInterval			= 10f;		// 대사 출력 간격
	public float	inFightDialogueFirstInterval	= 3f;		// 짧으면 시작하자마자 대사가 나옴

	public float 	inFightDialogue2LifeTime		= 3f;		// 잡담 대사 출력 시간
	public float	inFightDialogue2Interval		= 7f;		// 잡담 대사 출력 간격
	public float	inFightDialogue2PositionRange	= 100f;		// 화면에서 특정 위치에 위 시간동안 나타남. range는 그 특정 위치로 부터의 거리를 랜덤으로 설정함으로써 일관된 위치가 되지 않게 함.

	// attack common
	[Header("attack")]
	public Transform	attackPositionTransform;

	// attack - 1
	[Header("attack - 1")]
	public SpiralProjectiles	spiralProjectile1;
	// attack - 2
	[Header("attack - 2")]
	public SpiralProjectiles	spiralProjectile2;

	// idle에 있을 지속시간이 랜덤.
	public float	attackMinInterval			= 3f;
	/// <summary>
	/// InitAttack copies either the Normal pair or the _Damaged pair into m_AttackMinInterval and
	/// m_AttackMaxInterval.
	/// </summary>
	public float	attackMaxInterval			= 10f;
	public float	attackMinInterval_Damaged	= 3f;
	public float	attackMaxInterval_Damaged	= 10f;

	public float	attack1Speed					= 4f;
	public float	attack2Speed					= 3.5f;
	public float	attack2FireInterval				= 0.1f;
	public float	attack2AnagaleSpeed				= 10f;
	public float	attack2Duration					= 3f;

	///////////////////////////////////

	bool	m_DidWakeUp;


	/// <summary>
	/// Both timers count up in Update and drop to zero once they pass their interval.
	/// </summary>
	float	m_ElapsedFightDialogueTime;
	float	m_ElapsedFightDialogue2Time;
	/// <summary>
	/// Index into the current phase's dialogue arrays; it wraps to 0 at the array length and is not
	/// reset on a phase change.
	/// </summary>
	int		m_CurrentInFightDialogueIndex;

	bool 	m_CanInFightDialogue;

	float	m_RemainAttackInterval;


	/// <summary>
	/// These point at either the Normal or the _Damaged arrays, chosen in InitAttack.
	/// </summary>
	string[]				m_InFightDialogueIdArray;
	string[]				m_InFightDialogueClipArray;
	/// <summary>
	/// Created on the first Init and reused by every later Init.
	/// </summary>
	Hans2InFIghtTextBalloon	m_InFightTextBalloon;
	Hans2InFIghtTextBalloon	m_InFightTextBalloon2;


	/// <summary>
	/// StartDieDialogue needs both to be true; each one is set by one of the two callbacks that end
	/// a Normal death.
	/// </summary>
	bool	m_IsDieAnimationFinish;
	bool	m_IsArrivedPlayerToDiePosition;

	float	m_AttackMinInterval;
	float	m_AttackMaxInterval;

	///////////////////////////////////
	// auto damage
	float 	m_ElapsedAutoDamage = 0;
	/// <summary>
	/// True only during the auto damage OnHit call, so that PlayHitSound and CanChangeHitState skip
	/// that hit.
	/// </summary>
	bool 	m_IsAutoDamage;

	/////////////////////////////////
	// Method
	/////////////////////////////////

	public override void WakeUp()
	{
		base.WakeUp();

		// Reveals the HP bar that Init hid, lets Update run its timers, and enters Idle.
		StageManager.Instance.hpBar.SetAlpha(1);
		m_DidWakeUp = true;
		SetFightDialogueMode(true);

		SetState(State.Idle);
	}

	public override void Init()
	{
		// 처음에만 초기화
		if(m_InFightTextBalloon == null)
		{
			// The null check makes both balloons get built only once; localScale is reset because
			// SetParent keeps the world scale by default.
			GameObject balloonObject1 = Instantiate(inFightTextBalloonObject);
			balloonObject1.transform.SetParent(StageManager.Instance.dialogueController.objectTextBalloonController.transform.parent);
			balloonObject1.transform.localScale	= Vector3.one;

			m_InFightTextBalloon	= balloonObject1.GetComponent<Hans2InFIghtTextBalloon>();

			GameObject balloonObject2 = Instantiate(inFightTextBalloonObject);
			balloonObject2.transform.SetParent(StageManager.Instance.dialogueController.objectTextBalloonController.transform.parent);
			balloonObject2.transform.localScale	= Vector3.one;

			m_InFightTextBalloon2	= balloonObject2.GetComponent<Hans2InFIghtTextBalloon>();
		}

		StageManager.Instance.hpBar.SetAlpha(0);

		SoundManager.Instance.StopEffect3Loop();
		SoundManager.Instance.StopEffect2Loop();

		// The phase must be Normal before SetHPByDamagedState so that it loads normalMaxHp.
		m_DamageState = DamageState.Normal;

		SetHPByDamagedState();

		base.Init();

		// Cleared so that Update does nothing until WakeUp.
		m_DidWakeUp = false;
		m_NormalItemDropMaxHp	= normalMaxHp;
		m_DamagedItemDropMaxHp	= damagedMaxHp;
		m_ItemDropHeight	= 2f;
		m_ItemDropSpeed		= 8f;

		SetFightDialogueMode(false);

		// Stops both spiral emitters and resets the pool.
		StopAllProjectiles();
		objectPool.Reset();

		fragmentGroupObject.SetActive(false);
		fragmentAfterExplosionObject.SetActive(false);

		InitAttack();
		m_InFightTextBalloon.gameObject.SetActive(false);

		StageManager.Instance.stageBgmClip = bgmNormal;
	}

	void SetFightDialogueMode(bool active)
	{
		m_CanInFightDialogue				= active;
		m_ElapsedFightDialogueTime			= inFightDialogueInterval - inFightDialogueFirstInterval;
	}

	void SetHPByDamagedState()
	{
		if(m_DamageState == DamageState.Damaged)
		{
			hp = damagedMaxHp;
			HealthValue = hp;
			StageManager.Instance.SetHpBar(gameObject, HealthValue);
			// Only the Damaged refill also forces the bar to full.
			StageManager.Instance.hpBar.SetFillMax();
		}
		else
		{
			hp = normalMaxHp;
			HealthValue = hp;
			StageManager.Instance.SetHpBar(gameObject, HealthValue);
		}
	}

	protected override void InitAttack()
	{
		base.InitAttack();

		m_RemainAttackInterval				= Random.Range(m_AttackMinInterval, m_AttackMaxInterval);

		spiralProjectile1.Init(attackPositionTransform, attack1Speed, 0, 0, 0, 0);
		spiralProjectile2.Init(attackPositionTransform, attack2Speed, attack2FireInterval, 0, attack2AnagaleSpeed, 0);

		// The phase decides which dialogue arrays and idle range the fight uses; this runs from
		// Init and again from OnFinishProvoke after the switch to Damaged.
		if(damagedState == DamageState.Normal)
		{
			m_InFightDialogueIdArray			= inFightDialogueIdArray;
			m_InFightDialogueClipArray			= inFightDialogueClipArray;

			m_AttackMinInterval					= attackMinInterval;
			m_AttackMaxInterval					= attackMaxInterval;
		}
		else
		{
			m_InFightDialogueIdArray			= inFightDialogueIdArray_Damaged;
			m_InFightDialogueClipArray			= inFightDialogueClipArray_Damaged;

			m_AttackMinInterval					= attackMinInterval_Damaged;
			m_AttackMaxInterval					= attackMaxInterval_Damaged;
		}
	}

	protected override bool CanChangeHitState()
	{
		// A hit reaction happens only in Idle and never from auto damage, and even then only when
		// Random.value is above 0.5, about half the time.
		if (m_State != State.Idle || m_IsAutoDamage || Random.value <= 0.5f)
		{
			return false;
		}

		return true;
	}

	void StopAllProjectiles()
	{
		spiralProjectile1.StopFire();
		spiralProjectile2.StopFire();
	}

	protected override void Update()
	{
		base.Update();

		// Nothing below runs before WakeUp or after death.
		if(IsDead() || !m_DidWakeUp)
		{
			return;
		}

		// Fight dialogue mode is off from Init and StartDie until WakeUp or OnFinishProvoke turns
		// it on, and auto damage, voiced lines and chatter all depend on it.
		if(m_CanInFightDialogue)
		{
			m_ElapsedAutoDamage				+= Time.deltaTime;
			if(m_ElapsedAutoDamage > autoDamageInterval)
			{
				m_ElapsedAutoDamage			= 0;

				// These flags are raised for this one OnHit call only: m_IsAutoDamage mutes the
				// hit sound and blocks the hit state, the hit explosion is hidden, and both are
				// restored afterwards.
				m_IsAutoDamage				= true;
				m_ShowHitExplosion			= false;
	            OnHit(new HitInfo(autoDamage, 
	                                transform.position,
	                                Vector3.up, 
	                                0, 
	                                ++WeaponManager.primaryBombId, 
	                                SceneSingleton<WeaponManager>.Instance.primaryWeaponController.weaponId, 
	                                false,
	                                false));
				m_IsAutoDamage				= false;
				m_ShowHitExplosion			= true;

				SoundManager.Instance.PlayEffect(attack3Clip);

				// If this hit killed the boss, return before any dialogue or attack countdown.
				if (IsDead())
	            {
	                return;
	            }
			}


			m_ElapsedFightDialogueTime		+= Time.deltaTime;
			if(m_ElapsedFightDialogueTime > inFightDialogueInterval)
			{
				m_ElapsedFightDialogueTime		= 0;

				// The index wraps before use, which also covers a switch to a shorter array: with
				// 3 ids, index 3 goes back to 0.
				if(m_InFightDialogueIdArray.Length <= m_CurrentInFightDialogueIndex)
				{
					m_CurrentInFightDialogueIndex	= 0;
				}

				string dialogue = GameData.Instance.texts[m_InFightDialogueIdArray[m_CurrentInFightDialogueIndex]];
				m_InFightTextBalloon.Init(inFightTextBalloonPosition, dialogue, inFightDialogueLifeTime);

				// The voice clip is loaded by name from Resources under Sounds/Voices, at the same
				// index as the line.
				AudioClip audioClip = Resources.Load<AudioClip>("Sounds/Voices/" + m_InFightDialogueClipArray[m_CurrentInFightDialogueIndex]);

				SoundManager.Instance.PlayEffect(audioClip);

				m_CurrentInFightDialogueIndex++;
			}

			m_ElapsedFightDialogue2Time		+= Time.deltaTime;
			if(m_ElapsedFightDialogue2Time > inFightDialogue2Interval)
			{
				m_ElapsedFightDialogue2Time		= 0;

				// Chatter appears at a random point within inFightDialogue2PositionRange of its
				// base position, with a random id.
				Vector2 position = inFightTextBalloon2Position + Random.insideUnitCircle * inFightDialogue2PositionRange;

				string dialogue = GameData.Instance.texts[inFightDialogue2IdArray[Random.Range(0, inFightDialogue2IdArray.Length)]];
				m_InFightTextBalloon2.Init(position, dialogue, inFightDialogue2LifeTime);
			}
		}

		// The attack countdown needs Idle with no queued state, a playing stage and a living
		// player, but not dialogue mode; OnFinishAttack then draws a new wait.
		if(StageManager.Instance.isPlaying &&
			!m_Player.IsDead() &&
			m_State == State.Idle &&
			m_ReservedState == State.None)
		{
			m_RemainAttackInterval			-= Time.deltaTime;
			if(m_RemainAttackInterval < 0)
			{
				SetState(State.Attack);
			}
		}
	}

	protected override void PlayHitSound()
	{
		// auto damage에 히트 사운드 출력 제거
		if(m_IsAutoDamage)
		{
			return;
		}

		// In the Damaged phase hitClip is the fallback when damagedHitClip is unset.
		if(m_DamageState == DamageState.Normal || damagedHitClip == null)
		{
			SoundManager.Instance.PlayEffect(hitClip);
		}
		else
		{
			SoundManager.Instance.PlayEffect(damagedHitClip);
		}
	}

	protected override void OnValidate()
	{
		base.OnValidate();
	}

	protected override void CheckAndSetDamagedMode()
	{
		// At zero HP in the Normal phase the boss only turns invincible and starts its damaged
		// explosion, if one exists.
		if(m_DamageState == DamageState.Normal &&
			HealthValue <= 0)
		{
			if(m_DamagedPointExplosion != null)
			{
				m_DamagedPointExplosion.StartExplosion();
			}

			invincible = true;
		}
	}

	//	보스가 죽기 전 대사
	protected override void StartDie()
	{
		m_InFightTextBalloon.gameObject.SetActive(false);
		StopAllProjectiles();
		SetFightDialogueMode(false);
		m_IsDieAnimationFinish				= false;
		m_IsArrivedPlayerToDiePosition		= false;

		// A Normal death skips base.StartDie. It plays the die trigger, keeps the camera on the
		// boss and locks the joystick and time scale control. It then walks the invincible player
		// to leoPositionWhenDie, passing OnArrivedLeoPositionWhenDie as the callback.
		if(m_DamageState == DamageState.Normal)
		{
			m_Animator.SetTrigger(MetaData.DieState);

			invincible							= true;

			CameraManager.Instance.ChangeTarget(transform, 0.5f, 0.0f);
			StageManager.Instance.StopJoystick();

			m_Player.invincible					= true;
			m_Player.SetUserControllerInteractable(true);
			m_Player.StartForceMove(leoPositionWhenDie.position, OnArrivedLeoPositionWhenDie);

			TimeScaleManager.Instance.interactable	= false;
		}
		else
		{
			// 대사는 타이머에 맞춰 출력됨
			base.StartDie();

			// A Damaged death hands the rest to the ChangeToSolid timeline, and shaking on
			// fragment reset stays off until the clear dialogue ends.
			StartCoroutine(ChangeToSolid());

			fragmentShaker.shakeWhenReset	= false;
		}
	}

	protected override IEnumerator ChangeToSolid()
	{
		// At 8 seconds after death the boss enters Attack4, whose die loop starts, with the camera
		// on the boss; 4 seconds later the camera zooms to 1.4 and the stage clear dialogue
		// begins.
		yield return new WaitForSeconds(8f);

		SetState(State.Attack4);
		CameraManager.Instance.ChangeTarget(transform, 0.5f, 0.0f);

		yield return new WaitForSeconds(4f);

		CameraManager.Instance.Zoom(1.4f, 0.5f);
		StageManager.Instance.StartStageClearDialogue(OnEnemyStageClearDialogueComplete);
	}

	// 스테이지 클리어 대사가 끝나면 실행됨
	void OnEnemyStageClearDialogueComplete()
	{
		// Restores fragment shaking with the after-death values, then zooms the camera back to 1
		// and moves it to the player.
		fragmentShaker.shakeWhenReset 		= true;
		fragmentShaker.shakeIntensity		= shakeIntensityAfterDie;
		fragmentShaker.shakeTime			= shakeTimeAftgerDie;

		CameraManager.Instance.Zoom(1f, 0.5f);
		CameraManager.Instance.ChangeTarget(m_Player.transform, 0.5f, 0.0f);
	}

	// 보스가 죽는 애니메이션이 끝나면 실행.
	public override void OnFinishDie()
	{
		m_IsDieAnimationFinish			= true;

		if(m_DamageState == DamageState.Normal)
		{
			SetState(State.Idle);		// 플레이어가 도착했을 때 다시 상호작용이 가능해지고 그 때 설정한 강제 이동의 처리를 이어서 하게 하기 위함.

			// Whichever of this and OnArrivedLeoPositionWhenDie runs second is the one that starts
			// the die dialogue.
			StartDieDialogue();
		}
		else
		{
			base.OnFinishDie();
		}
	}

	void OnArrivedLeoPositionWhenDie()
	{
		m_IsArrivedPlayerToDiePosition		= true;
		m_Player.LookUp();

		StartDieDialogue();
	}

	public override void DialogeFunction()
	{
		// Six trail explosions fire at fixed offsets around pointExplosionObject; then the
		// fragments appear, the dialogue advances, both loop sounds stop and the state becomes
		// Solid.
		SceneSingleton<ExplosionManager>.Instance.StartTrailExplosion(pointExplosionObject.transform.position, 3.5f);
		SceneSingleton<ExplosionManager>.Instance.StartTrailExplosion(pointExplosionObject.transform.position + new Vector3(0.9f, -0.8f), 3.1f);
		SceneSingleton<ExplosionManager>.Instance.StartTrailExplosion(pointExplosionObject.transform.position + new Vector3(-1.4f, -0.8f), 3f);
		SceneSingleton<ExplosionManager>.Instance.StartTrailExplosion(pointExplosionObject.transform.position + new Vector3(1.3f, -0.3f), 2.1f);
		SceneSingleton<ExplosionManager>.Instance.StartTrailExplosion(pointExplosionObject.transform.position + new Vector3(-1.5f, 0.5f), 2.7f);
		SceneSingleton<ExplosionManager>.Instance.StartTrailExplosion(pointExplosionObject.transform.position + new Vector3(0.3f, 0.7f), 2.5f);

		fragmentAfterExplosionObject.SetActive(true);
		SoundManager.Instance.PlayEffect(explosionClip);

		SceneSingleton<StageManager>.Instance.dialogueController.NextDialogue();

		SoundManager.Instance.StopEffect2Loop();
		SoundManager.Instance.StopEffect3Loop();

		SetState(State.Solid);
	}

	void OnFinishEnemyDieDialogue()
	{
		// The die dialogue has ended, so Provoke begins the move to the Damaged phase.
		SetState(State.Provoke);
	}

	public void OnPlayProvokeSound(int index)
	{
		// Indices at or past the array length play nothing.
		if(damagedProvokeClipArray.Length > index)
		{
			SoundManager.Instance.PlayEffect(damagedProvokeClipArray[index]);
		}
	}

	public override void StartProvoke()
	{
		invincible					= true;

		StopAllProjectiles();

		// Setting Damaged here makes any later SetHPByDamagedState call, such as OnSetFullHp, load
		// damagedMaxHp.
		m_DamageState				= DamageState.Damaged;

		StageManager.Instance.ShowHBarAndBulletTimeBar();
		m_Animator.SetTrigger(MetaData.Provoke);
		SoundManager.Instance.PlayEffect(provokeClip);
	}

	public void OnSetFullHp()
	{
		// Refills HP for the current phase, shows the fragments, starts the ambience loop and
		// switches the stage music to bgmDamaged.
		SetHPByDamagedState();

		fragmentGroupObject.SetActive(true);
		SoundManager.Instance.PlayEffect3Loop(damagedAmbienceClip);

		StageManager.Instance.stageBgmClip = bgmDamaged;
		StageManager.Instance.PlayStageMusic();
	}

	public override void OnFinishProvoke()
	{
		base.OnFinishProvoke();

		invincible					= false;

		// Loads the Damaged arrays and intervals, then hands control back: both sides are
		// vulnerable again, the dialogue timers run, and time scale and joystick input are on.
		InitAttack();

		m_Player.invincible			= false;
		SetFightDialogueMode(true);

		TimeScaleManager.Instance.interactable	= true;
		StageManager.Instance.PlayJoystick();

		SetState(State.Idle);
	}

	void StartDieDialogue()
	{
		// The first of the two callbacks to arrive returns here without effect.
		if(m_IsArrivedPlayerToDiePosition &&
			m_IsDieAnimationFinish)
		{
			StageManager.Instance.HideHpBarAndBulletTimeBar();
			StageManager.Instance.StartEnemyDieDialogue(OnFinishEnemyDieDialogue);
		}
	}

	/////////////////////////////////
	// State Control
	/////////////////////////////////

	protected override void StartIdle()
	{
		// The Damaged idle uses its own animator trigger in place of the base idle.
		if(damagedState == DamageState.Normal)
		{
			base.StartIdle();
		}
		else
		{
			m_Animator.SetTrigger(MetaData.norDamIdleId);
		}
	}

	public void OnPlayAttackReadySound()
	{
		// Picks attackClip or attack2Clip with even odds.
		SoundManager.Instance.PlayEffect(Random.value > 0.5f ? attackClip : attack2Clip);
	}

	public void OnStartProjectile()
	{
		// Fires spiralProjectile1 once from a random start angle with a short camera shake, then
		// plays afterAttackClip.
		AttackPattern attackPattern = AttackPattern.Attack1;

		switch(attackPattern)
		{
		case AttackPattern.Attack1:
			spiralProjectile1.SetStartAngle(Random.Range(0, 360f));
			spiralProjectile1.FireOneShot();

			OnCameraShake(0.2f);
			break;
		case AttackPattern.Idle:
			spiralProjectile2.SetStartAngle(Random.Range(0, 360f));
			spiralProjectile2.StartFire();
			spiralProjectile2.SetAutoStop(attack2Duration);

			SceneSingleton<CameraManager>.Instance.Shake(attack2Duration, 0.2f, 0.017f);
			break;
		}

		SoundManager.Instance.PlayEffect(afterAttackClip);
	}

	public override void OnFinishAttack()
	{
		// A dead boss keeps its state; otherwise it returns to Idle with a new random wait from
		// the current phase range.
		if(IsDead())
		{
			return;
		}

		base.OnFinishAttack();

		SetState(State.Idle);

		m_RemainAttackInterval				= Random.Range(m_AttackMinInterval, m_AttackMaxInterval);
	}

	protected override void StartAttack4()
	{
		base.StartAttack4();
		// The die loop plays on the effect2 loop channel, which Init and DialogeFunction stop.
		SoundManager.Instance.PlayEffect2Loop(dieLoopClip);
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		// Touching the living boss pulls the player back from its position.
		if (coll.gameObject.tag == "Player" && !IsDead())
		{
			m_Player.StartPullBack(transform.position);
		}
	}
}
