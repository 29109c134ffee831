/*
 * Runs the merged boss. In Move it walks toward pointMove's current target. On arrival,
 * pointMove.attackPositionIndex picks the slide (0), Attack2 (1) or Attack3 (2), and then the
 * target advances. CheckAndStartAttack1 aims the slide, the OnStartSlide animation event starts
 * it, and Update carries it until it crosses a limit, which ends it with falling projectiles and
 * AfterAttack. Finish callbacks return to Move, or to Idle once the player is dead, and item drops
 * go to otto2Controller.
 */
using UnityEngine.Events;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class SuperOtto : EnemyObject
{
	[Header("Attack1 Slide")]
	public float slideMoveSpeed = 20f;
	/// <summary>
	/// Half-width around 270 degrees used by CheckAndStartAttack1; see the worked case there.
	/// </summary>
	public float slideAngleLimit = 90f;

	public float fallingProjectileSpeed = 8f;
	public int fallingProjectileCount = 4;

	[Header("Attack2 Spiral Projectile")]
	public float projectileSpeed = 5f;
	public float projectileAngleSpeed = 15f;
	public float projectilesInterval = 0.1f;

	public AudioClip[] provokeClipArray;
	public AudioClip[] footStepClipArray;
	public AudioClip[] attack1ClipArray;
	public AudioClip[] attack2ClipArray;
	public AudioClip[] attack3ClipArray;

	public Otto2Controller otto2Controller;

	public Transform attackPositionTransform;

	public ObjectPool objectPool;

	public PointMove pointMove;

	public Transform slideLeftTopLimit;
	public Transform slideRightBottomLimit;
	public GameObject slideAttackHitArea;

	float m_FallingProjectileTargetRadius = 10f;

	public FallingSpawner fallingSpanwer;
	public LinearProjectiles linearProjectiles;
	public SpiralProjectiles spiralProjectiles;

	int m_FootStepSoundIndex = 0;

	/// <summary>
	/// Setting the flag also shows or hides slideAttackHitArea, so the hit area is live exactly
	/// while sliding.
	/// </summary>
	bool isInSlide
	{
		get{return m_IsInSlide;}
		set{m_IsInSlide = value; slideAttackHitArea.SetActive(value);}
	}

	bool m_IsInSlide;
	Vector3 m_SlideDirection;

	void OnCollisionEnter2D(Collision2D coll)
	{
		if(coll.gameObject.CompareTag("Player"))
		{
			if(!IsDead())
			{
				// Contact pushes the player back only while this boss is alive.
				EnemyObject.m_Player.StartPullBack( transform.position );
			}
		}
	}

	protected override void Awake()
	{
		base.Awake();
	}

	public enum SOUND_CASE{provoke1, provoke2};

	public void OnPlayProvokeSound(int index)
	{
		if(provokeClipArray.Length > index)
		{
			SoundManager.Instance.PlayEffect(provokeClipArray[index]);
		}
	}

	public void OnPlayFootStepSound()
	{
		// Wraps to the first clip before playing, so footsteps cycle through the array.
		if(m_FootStepSoundIndex >= footStepClipArray.Length) m_FootStepSoundIndex = 0;
		SoundManager.Instance.PlayEffect(footStepClipArray[m_FootStepSoundIndex]);
		m_FootStepSoundIndex++;
	}

	public void OnPlayAttack1Sound(int index)
	{
		if(attack1ClipArray.Length > index)
		{
			SoundManager.Instance.PlayEffect(attack1ClipArray[index]);
		}
	}

	public void OnPlayAttack2Sound(int index)
	{
		if(attack2ClipArray.Length > index)
		{
			SoundManager.Instance.PlayEffect(attack2ClipArray[index]);
		}
	}

	public void OnPlayAttack3Sound(int index)
	{
		if(attack3ClipArray.Length > index)
		{
			SoundManager.Instance.PlayEffect(attack3ClipArray[index]);
		}
	}

	public void OnStopProjectile()
	{
		spiralProjectiles.StopFire();
	}

	public override void Init()
	{
		base.Init();

		// A restart never begins with the animator frozen, the body rotated or the slide hit area
		// active.
		StopSlide();
		InitAttack();

		pointMove.Init(0);
		spiralProjectiles.StopFire();
		objectPool.Reset();
	}

	protected override void StartAttack2()
	{
		base.StartAttack2();
	}

	public void OnStartSlide()
	{
		isInSlide = true;
		// Freezes the pose for the slide; StopSlide sets speed back to 1 and clears the rotation.
		m_Animator.speed = 0f;
		bodyTransform.rotation = Quaternion.AngleAxis(90f + Utils.DirectionToAngle(m_SlideDirection), Vector3.forward);
	}

	protected override bool CanChangeHitState()
	{
		// Hit reactions only interrupt Idle or Move, never an attack in progress.
		if (m_State == State.Idle || m_State == State.Move) return true;
		return false;
	}

	protected override void StartDie()
	{
		base.StartDie();
		// Turns off the slide hit area and spiral fire before the ChangeToSolid coroutine runs.
		StopSlide();
		spiralProjectiles.StopFire();

		StartCoroutine(ChangeToSolid());
	}

	public override void StartProvoke()
	{
		// Invincible for the whole provoke; OnFinishProvoke clears it and points the camera back
		// at the player.
		invincible = true;

		base.StartProvoke();
		SceneSingleton<CameraManager>.Instance.ChangeTarget( this.transform, 0.5f, 0f );
	}

	public override void OnFinishProvoke()
	{
		base.OnFinishProvoke();

		invincible = false;
		SetState( State.Move );
		SceneSingleton<CameraManager>.Instance.ChangeTarget( EnemyObject.m_Player.transform, 0.5f, 0f );
	}

	public override void OnFinishIdle()
	{
		base.OnFinishIdle();

		// Leaves Idle only while the stage is playing and the player is alive.
		if(SceneSingleton<StageManager>.Instance.isPlaying && !EnemyObject.m_Player.IsDead())
		{
			SetState( State.Move );
		}
	}

	protected override void StartMove()
	{
		base.StartMove();
	}

	void StartFallingProjectile()
	{
		SuperOttoFallingProjectile fallingProjectile;

		for(int i = 0; i < fallingProjectileCount; i++)
		{
			fallingProjectile = (SuperOttoFallingProjectile) fallingSpanwer.Fire(Vector3.zero);
			// Only the first projectile (i == 0) plays the land clip, so a volley gives one
			// landing sound.
			fallingProjectile.SetValue( linearProjectiles, i == 0 );
		}
	}

	public override void WakeUp()
	{
		base.WakeUp();
		SetState( State.Provoke );
	}

	void StopSlide()
	{
		isInSlide = false;
		m_Animator.speed = 1f;
		bodyTransform.rotation = Quaternion.identity;
	}

	public void OnPlaySound(SOUND_CASE cs)
	{
		switch(cs)
		{
		case SOUND_CASE.provoke1: SoundManager.Instance.PlayEffect(provokeClip); break;
		case SOUND_CASE.provoke2: SoundManager.Instance.PlayEffect(damagedClip); break;
		}
	}

	public override void OnFinishAfterAttack()
	{
		// Callbacks arriving after death return early, so they cannot pull the boss out of its
		// death state.
		if(IsDead()) return;
		base.OnFinishAfterAttack();

		if(EnemyObject.m_Player.isDead)
		{
			SetState( State.Idle );
		}
		else
		{
			SetState( State.Move );
		}
	}

	public override void DropItem(int damage, Vector3 dropPosition)
	{
		// The passed drop position is ignored; the controller drops at this boss's position.
		otto2Controller.DropItem(damage, this.transform.position);
	}

	public void OnStartProjectile()
	{
		spiralProjectiles.StartFire();
	}

	public override void OnFinishAttack()
	{
		if(IsDead()) return;

		base.OnFinishAttack();
		SetState( State.AfterAttack );
	}

	public override void OnFinishAttack2()
	{
		if(IsDead()) return;
		base.OnFinishAttack2();

		if(EnemyObject.m_Player.isDead)
		{
			SetState( State.Idle );
		}
		else
		{
			SetState( State.Move );
		}
	}

	protected override void Update()
	{
		base.Update();

		if(m_State == State.Move)
		{
			if(Utils.IsArrived(pointMove.targetPos, transform.position, 0.01f))
			{
				int index = pointMove.attackPositionIndex;
				if(index == 0)
				{
					CheckAndStartAttack1();
				}
				else if(index == 1)
				{
					SetState( State.Attack2 );
				}
				else if(index == 2)
				{
					SetState( State.Attack3 );
				}

				// Advanced for every index, so an index other than 0 to 2 simply moves on to the
				// next point.
				pointMove.GoNextTargetPos();
			}
			else
			{
				transform.position = Vector3.MoveTowards(transform.position, pointMove.targetPos, m_Speed * Time.deltaTime);
			}
		}
		else if(m_State == State.Attack)
		{
			if(isInSlide)
			{
				transform.Translate(m_SlideDirection * slideMoveSpeed * Time.deltaTime);

				// Each bound stops the slide only when crossed in the direction of travel: moving
				// left (x < 0) ends once x is below the left limit, but moving right while left of
				// it does not.
				if(slideLeftTopLimit.position.x > transform.position.x && m_SlideDirection.x < 0 ||
					slideRightBottomLimit.position.x < transform.position.x && m_SlideDirection.x > 0 ||
					slideLeftTopLimit.position.y < transform.position.y && m_SlideDirection.y > 0 ||
					slideRightBottomLimit.position.y > transform.position.y && m_SlideDirection.y < 0)
				{
					StopSlide();
					StartFallingProjectile();

					SceneSingleton<CameraManager>.Instance.Shake(0.7f);

					SetState( State.AfterAttack );
					// Third attack1 clip, skipped if the array holds fewer than three.
					OnPlayAttack1Sound(2);
				}
			}
		}
	}

	void CheckAndStartAttack1()
	{
		float angle = Utils.DirectionToAngle(EnemyObject.m_Player.transform.position - transform.position);
		// Adding 360 and taking the remainder maps the angle into 0 to 360, e.g. -90 becomes 270
		// and 90 stays 90.
		angle += 360f;
		angle %= 360f;
		// With the default limit of 90 the bounds are 360 % 360 = 0 and 180, so an angle strictly
		// between them keeps moving, while any other angle, including exactly 0 or 180, starts the
		// slide.
		if(angle > (270f + slideAngleLimit) % 360f && angle < (270f - slideAngleLimit) % 360f)
		{
			SetState( State.Move );
		}
		else
		{
			SetState( State.Attack );
		}
		m_SlideDirection = Utils.AngleToDirection(angle);
	}

	protected override void InitAttack()
	{
		base.InitAttack();

		m_Speed = speed;
		fallingSpanwer.Init( EnemyObject.m_Player.transform );
		fallingSpanwer.SetValues( m_FallingProjectileTargetRadius, fallingProjectileSpeed );
		spiralProjectiles.Init( attackPositionTransform, projectileSpeed, projectilesInterval, -90f, projectileAngleSpeed, 1500f );
	}
	protected override void StartAttack3()
	{
		base.StartAttack3();
	}

	public override void DropDieItems()
	{
		otto2Controller.DropDieItems();
	}

	protected override void CheckAndSetDamagedMode()
	{
	}

	public override void OnFinishAttack3()
	{
		if(IsDead()) return;

		base.OnFinishAttack3();

		if(EnemyObject.m_Player.isDead)
		{
			SetState( State.Idle );
		}
		else
		{
			SetState( State.Move );
		}
	}

	protected override void StartSolid()
	{
		// In boss rush the stage moves to the next boss instead of running the base solid step.
		if(Global.Instance.isBossRushMode)
		{
			SceneSingleton<StageManager>.Instance.GoNextBossRush();
		}
		else
		{
			base.StartSolid();
		}
	}
}
