/*
 * Drives a boss enemy that walks between points from pointMove and chooses its next attack by the
 * index of the point it reaches: indexes 0 and 1 lead to a molotov throw, and 2 and 3 to the
 * before-Attack2 flame sweep. Update moves the boss and runs its timers, while public callbacks
 * such as OnStartFlame, OnEndFlame, OnStartGroundFlame and OnThrowMolotov set the flags and values
 * that Update reads each frame. Flames fired outside Provoke call StartGroundFlame when they die,
 * which spawns pooled ground fire. On death it kills its soldiers and can play a two-step
 * explosion before the stage-clear event.
 */
using System;
using System.Collections;
using UnityEngine;

public class Alfonzo : EnemyObject
{
    public AudioClip groundFlameBigClip;
    public AudioClip groundFlameSmallClip;
    public AudioClip groundFlameLastClip;
    public AudioClip flameLoopingClip;
    public AudioClip flameStartClip;
    public AudioClip[] footstepClipArray;
    public AudioClip[] explosionClipArray;
	
	public Transform attack1PositionTransform;
	public ThrowProjectileController throwController;
    public ProjectileController projectileController;
    public PointMove pointMove;
    public ElectricSoldier[] soldierArray;
    public GameObject[] groundFlameArray;
    public GameObject groundFlameObject;
	public GameObject flameObject;
	public Transform flameStartPoint;
	public Transform flameEndPoint;
	
	public float attack2MoveSpeed = 0.7f;
	public float groundFlameMoveTime = 0.4f;
	
	public float damagedSpeedRate = 1.2f;
	
	public float molotovSpeedRate = 1f;
	public float molotovTargettingTime = 1f;
	/// <summary>
	/// Countdown armed when Attack or AfterAttack2 starts. While it is positive, OnThrowMolotov
	/// aims at the player's current position. When Update brings it to zero, the target is captured
	/// once and then stays fixed.
	/// </summary>
	private float m_FlameTargettingTime;
	private Vector3 m_MolotovTarget = Vector3.zero;
	/// <summary>
	/// Bounds for the second molotov's offset: the offset is drawn from a circle of radius
	/// molotovMaxRange, and its x size is raised to at least molotovMinRange.
	/// </summary>
	public float molotovMaxRange = 1.5f;
	public float molotovMinRange = 0.7f;
	
	public float flameInterval = 0.1f;
	public float flameSpeed = 1.5f;
	public float flameLifeTime = 0.7f;
	
	public float flameInterval_Damaged = 0.1f;
	public float flameSpeed_Damaged = 1.5f;
	public float flameLifeTime_Damaged = 1f;
	
	/// <summary>
	/// Fields that OnStartFlame copies from one of three parameter sets, so Update fires with
	/// whichever set was chosen when the flame started.
	/// </summary>
	private bool m_IsInFlameFire;
	private float m_FlameFireElapseTime = 0;
	private float m_FlameInterval;
	private float m_FlameSpeed;
	private float m_FlameLifeTime;
	/// <summary>
	/// False while Attack2 is still walking to its point. OnFinishAttack2 only ends the flame once
	/// this is true.
	/// </summary>
	private bool m_IsArrivedAttack2Move = false;
    private uint m_FootStepIndex = 0;
    private Vector3[] m_FlameAttackOriginalPosition;

	/// <summary>
	/// Grows only while walking during Attack2, and paces ground-flame activation in steps of
	/// groundFlameMoveTime.
	/// </summary>
	private float m_Attack2ElapsedTime = 0;
	
	private int m_GroundFlameIndex;
	private bool m_IsInGrondFlame = false;
	
	/// <summary>
	/// Flame parameters that OnStartFlame uses in Provoke, ahead of the damage-state sets.
	/// </summary>
	private float provokeFlameInterval = 0.08f;
    private float provokeFlameSpeed = 1.5f;
    private float provokeFlameLifeTime = 1.2f;
    
    public void OnStartFlameLoopingClip()
    {
    }

	/// <summary>
	/// Before arrival this does nothing beyond the base call, so the state stays Attack2 and Update
	/// keeps walking and firing.
	/// </summary>
	public override void OnFinishAttack2() 
	{
		if(IsDead()) 
			return;
			
		base.OnFinishAttack2();
		if(m_IsArrivedAttack2Move)
		{
			SetState(State.AfterAttack2);
            OnEndFlame();
            OnStartFlameEndClip();
		}
	}
	
	/// <summary>
	/// In any damage state other than Normal the walk speed is scaled; for example, speed 2 with
	/// rate 1.2 gives 2.4 units per second.
	/// </summary>
	protected override void InitAttack() 
	{
		base.InitAttack();
		if(m_DamageState == DamageState.Normal)
		{
			m_Speed = speed;
		}
		else
		{
			m_Speed = speed * damagedSpeedRate;
		}
	}
    /// <summary>
    /// Only Idle and Move can be interrupted by a hit reaction; attacks, provoke and death keep
    /// their state.
    /// </summary>
    protected override bool CanChangeHitState()
    {
        if(m_State == State.Idle ||m_State == State.Move)
            return true;
        return false;
    }
    public void OnStartFootStepClip()
    {
        if (footstepClipArray.Length == 0) return;

        // The index is incremented before use, so with three clips the order is 1, 2, 0, 1.
        // Because the index is a uint, the modulo result is never negative.
        ++m_FootStepIndex;
        SoundManager.Instance.PlayEffect(footstepClipArray[m_FootStepIndex % footstepClipArray.Length]);
    }

	protected override void Update()
	{
		base.Update();	 // 기본 몹 update()
		// Walking happens in Move, and in Attack2 until arrival.
		if(m_State == State.Move || (m_State == State.Attack2 && !m_IsArrivedAttack2Move))
		{
			if(Utils.IsArrived(pointMove.targetPos, transform.position))
			{
				// If the player is dead, the boss stops and any running ground-flame sequence is
				// cancelled.
				if(m_Player.isDead)
				{
					SetState(State.Idle);
                    m_IsInGrondFlame = false;
                    return;
				}
				else
				{
					if(pointMove.attackPositionIndex == 0 || pointMove.attackPositionIndex == 1)
					{
						SetState(State.Attack);
					}
					else if(pointMove.attackPositionIndex == 2 || pointMove.attackPositionIndex == 3)
					{
						SetState(State.BeforeAttack2);
					}
					
					// Advancing after SetState means the next walk heads to the following point.
					pointMove.GoNextTargetPos();
					
					// Reached only when neither branch changed the state. Setting the flag stops
					// further walking and lets OnFinishAttack2 end the attack.
					if(m_State == State.Attack2)
						m_IsArrivedAttack2Move = true;
				}
			}
			else
			{
				if(m_State == State.Attack2)
				{
					// Attack2 walks at its own speed, and only this walking advances the
					// ground-flame timer.
					transform.position = Vector3.MoveTowards (transform.position, pointMove.targetPos, attack2MoveSpeed * Time.deltaTime);
					m_Attack2ElapsedTime += Time.deltaTime;
				}
				else
				{
					transform.position = Vector3.MoveTowards(transform.position, pointMove.targetPos, m_Speed * Time.deltaTime);
				}
			}
		}
		
		// OnStartGroundFlame primes the timer to groundFlameMoveTime, so the first pair lights on
		// the next frame. Subtracting instead of resetting keeps the leftover time. For example,
		// with 6 flames the index goes 2, 4, 6, which plays the big, small and then last clip.
		if(m_IsInGrondFlame && m_Attack2ElapsedTime >= groundFlameMoveTime)
		{
			m_Attack2ElapsedTime -= groundFlameMoveTime;
			for(int i = 0;i < 2;i++)
			{
				if(m_GroundFlameIndex >= groundFlameArray.Length)
					break;
				groundFlameArray[m_GroundFlameIndex].gameObject.SetActive(true);
				++m_GroundFlameIndex;
			}

			if(m_GroundFlameIndex >= groundFlameArray.Length)
				m_IsInGrondFlame = false;
            if( m_GroundFlameIndex <= 2 )
            {
                SoundManager.Instance.PlayEffect(groundFlameBigClip);
            }
            else if( m_GroundFlameIndex >= groundFlameArray.Length)
            {
                SoundManager.Instance.PlayEffect(groundFlameLastClip);
            }
            else
            {
                SoundManager.Instance.PlayEffect(groundFlameSmallClip);
            }

            SceneSingleton<CameraManager>.Instance.Shake(0.25f, 0.2f, 0.017f);
		}
		// Emits one flame per frame whenever the accumulated time reaches the interval. Keeping
		// the remainder holds the spacing: elapsed 0.12 with interval 0.1 fires and leaves 0.02.
		if(m_State == State.Provoke ||  m_State == State.Attack3 || m_State == State.Attack2)
		{
			if(m_IsInFlameFire)
			{
				m_FlameFireElapseTime += Time.deltaTime;
				if(m_FlameFireElapseTime >= m_FlameInterval)
				{
					m_FlameFireElapseTime -= m_FlameInterval;
                    float rotationZ = Utils.CalAngleDegree( flameStartPoint.position,flameEndPoint.position);
					// Each flame spawns at the end point and is angled along the start-to-end
					// line.
					AlfonzoFlame projectile = projectileController.StartSimpleLifeTimeProjectile(flameObject.name, flameEndPoint.position, rotationZ, m_FlameSpeed, m_FlameLifeTime) as AlfonzoFlame;
					// Provoke flames get no callback, which also turns off their collider. All
					// other flames spawn ground fire where they die.
					if(m_State == State.Provoke)
					{
						projectile.SetStartDieCallback(null);
                    }
					else
					{
						projectile.SetStartDieCallback(StartGroundFlame);
					}
				}
			}
		}
	// Once the countdown crosses zero, the player's position at that moment is kept as the molotov
	// target.
	if(m_State == State.Attack || m_State == State.AfterAttack2)
			{
				if(m_FlameTargettingTime > 0)
				{
					m_FlameTargettingTime -= Time.deltaTime;
					if(m_FlameTargettingTime <= 0)
                    {
                        m_MolotovTarget = m_Player.transform.position;   // 다음 위치를 목표로 한다.
                    }
				}
			}
	}
	
	/// <summary>
	/// Restores the boss, its route, its pooled projectiles and each soldier so a fresh encounter
	/// starts from a clean state.
	/// </summary>
	public override void Init()
	{
		base.Init();
        m_ItemDropHeight = 0.8f;
        m_ItemDropSpeed = 4.5f;
        m_FootStepIndex = 0;
		InitAttack();
		pointMove.Init();
		m_IsInFlameFire = false;
		m_IsInGrondFlame = false;
		projectileController.Reset();
		for(int i = 0;i < soldierArray.Length;++i)
			soldierArray[i].Init();
	}
	
	public override void OnFinishAttack() 
	{ 
		if(IsDead()) 
			return;
			
		base.OnFinishAttack();
		SetState(State.Move);
	}

    /// <summary>
    /// Waits 11 seconds, then starts a dialogue whose completion runs StartEventScene.
    /// </summary>
    protected override IEnumerator ChangeToSolid()
    {
        yield return new WaitForSeconds(11.0f);
        SceneSingleton<StageManager>.Instance.StartEnemyDieDialogue(StartEventScene, true);

    }
    private void StartEventScene()
    {
        StartCoroutine(DisplayEventScene());
    }

    /// <summary>
    /// Starts the explosion chain, switches to Solid after 0.3 seconds, and starts the die event
    /// scene 2 seconds later, with the stage-clear dialogue as its continuation.
    /// </summary>
    private IEnumerator DisplayEventScene()
    {
        StartExplosion();
        yield return new WaitForSeconds(0.3f);
        SetState(State.Solid);
        yield return new WaitForSeconds(2.0f);
        SceneSingleton<StageManager>.Instance.StartEnemyDieEventScene(StartStageClearDialogue);
    }

	/// <summary>
	/// Takes a pooled ground-fire object by the prefab's name and places it where the flame died.
	/// </summary>
	private void StartGroundFlame(Vector3 position)
	{
		GameObject go = projectileController.GetObject(groundFlameObject.name);
		GroundFlame groundFlame = go.GetComponent<GroundFlame>();
		groundFlame.Init(position);
	}
	
	/// <summary>
	/// The Provoke state takes priority over damage state when picking the flame parameters.
	/// </summary>
	public void OnStartFlame()
	{
		m_IsInFlameFire = true;
		m_FlameFireElapseTime = 0;
		if(m_State == State.Provoke)
		{
			m_FlameInterval = provokeFlameInterval;
			m_FlameSpeed = provokeFlameSpeed;
			m_FlameLifeTime = provokeFlameLifeTime;
		}
		else if(m_DamageState == DamageState.Normal)
		{
			m_FlameInterval = flameInterval;
			m_FlameSpeed = flameSpeed;
			m_FlameLifeTime = flameLifeTime;
		}
		else
		{
			m_FlameInterval = flameInterval_Damaged;
			m_FlameSpeed = flameSpeed_Damaged;
			m_FlameLifeTime = flameLifeTime_Damaged;
		}
        SoundManager.Instance.PlayEffect(flameStartClip);
        SoundManager.Instance.PlayEffect3Loop(flameLoopingClip);

	}
	public void OnEndFlame()
	{
		m_IsInFlameFire = false;
        SoundManager.Instance.StopEffect3Loop();
        SoundManager.Instance.StopEffect3();
	}
	/// <summary>
	/// Sets the timer to a full step so the first pair of ground flames appears at once.
	/// </summary>
	public void OnStartGroundFlame()
	{
		m_IsInGrondFlame = true;
		m_Attack2ElapsedTime = groundFlameMoveTime;
		m_GroundFlameIndex = 0;
	}
    public override void StartPlay()
    {
        base.StartPlay();
        for (int i = 0; i < soldierArray.Length; ++i)
            soldierArray[i].StartPlay();
    }
	public override void OnFinishIdle() 
	{ 
		base.OnFinishIdle(); 
		if (SceneSingleton<StageManager>.Instance.isPlaying && !m_Player.IsDead())
		{
			SetState(State.Move);
		}
	}

	protected override void StartAttack() 
	{
		base.StartAttack();
		
		// Arms the targeting countdown that OnThrowMolotov and Update rely on.
		m_FlameTargettingTime = molotovTargettingTime;
        SoundManager.Instance.PlayEffect(attackClip);
    }
	public override void OnFinishAfterAttack2() 
	{ 
		if(IsDead()) 
			return;
		base.OnFinishAfterAttack2(); 
		SetState(State.Move);
	}
	
	protected override void StartDie()
	{
        // The flame audio is stopped first, so no looping sound outlives the boss.
        SoundManager.Instance.StopEffect3Loop();
        SoundManager.Instance.StopEffect3();
        base.StartDie();
		m_IsInFlameFire = false;
		m_IsInGrondFlame = false;
        if (Global.Instance.ShowEventScene())
        {
            StartCoroutine(ChangeToSolid());
        }
        else
        {
            StartCoroutine(base.ChangeToSolid());
        }
        // Each soldier gets a hit equal to its current hp, cast to int.
        for (int i = 0; i < soldierArray.Length; ++i)
			soldierArray[i].OnHit(new HitInfo((int)soldierArray[i].currentHp));
	}
	
	protected override void StartBeforeAttack2()
    {
        base.StartBeforeAttack2();
        SoundManager.Instance.PlayEffect(attack2Clip);
    }
	public override void OnFinishBeforeAttack2()
	{
		if(IsDead())
			return;
		base.OnFinishBeforeAttack2();
		SetState(State.Attack2);
	}
	
	/// <summary>
	/// Provoke makes the boss invincible until OnFinishProvoke clears the flag.
	/// </summary>
	public override void WakeUp() 
	{
		base.WakeUp();
		SetState(State.Provoke);
	}
	
	protected override void StartAttack2() 
	{
		OnStartFlame();
		base.StartAttack2();
        
        // Clearing the flag lets Update walk the boss during this Attack2.
        m_IsArrivedAttack2Move = false;
	}

	public override void OnFinishProvoke() 
	{ 
		base.OnFinishProvoke(); 
        invincible = false;
		SetState(State.Move);
	}
	
	public void OnStartFlameEndClip()
	{
        SoundManager.Instance.PlayEffect(afterAttack2Clip);
	}
	
	protected override void StartAfterAttack2() 
	{
		base.StartAfterAttack2();
		// Arms the targeting countdown again for the throw that follows the flame attack.
		m_FlameTargettingTime = molotovTargettingTime;
	}
	
	/// <summary>
	/// Throws two molotovs, one at the target and one offset from it. For example, with target x =
	/// 2 and a random offset x of 0.3, the offset becomes max(0.3, 0.7) = 0.7 and is then negated
	/// to -0.7. When the target x is 0 or less, the offset stays positive.
	/// </summary>
	public void OnThrowMolotov()
	{
		
		// Once the countdown has run out, the position captured by Update is used instead.
		if(m_FlameTargettingTime > 0)
        {
            m_MolotovTarget = m_Player.transform.position;   // 현재위치를 목표로 한다.
        }
		throwController.StartThrow(molotovSpeedRate, attack1PositionTransform.position, m_MolotovTarget);
		Vector3 addTarget = (Vector3)(UnityEngine.Random.insideUnitCircle * molotovMaxRange);

        addTarget.x = Mathf.Max( Mathf.Abs( addTarget.x ), molotovMinRange );
        if(m_MolotovTarget.x > 0)
        {
            addTarget.x = addTarget.x * -1f;
        }
        throwController.StartThrow(molotovSpeedRate, attack1PositionTransform.position, m_MolotovTarget+addTarget);
        SoundManager.Instance.PlayEffect(afterAttackClip);
	}

	protected override void Awake() 
	{
		base.Awake();
		// The animator's angle parameter starts at -1.
		m_Animator.SetFloat(MetaData.angleRightKey, -1);
		
		m_FlameAttackOriginalPosition = new Vector3[groundFlameArray.Length];
		for(int i = 0;i < groundFlameArray.Length;++i)
		{
			m_FlameAttackOriginalPosition[i] = groundFlameArray[i].transform.position;
		}
	}

    void OnCollisionEnter2D(Collision2D coll)
    {
        // Touching the living boss pulls the player back from its position.
        if (coll.gameObject.CompareTag("Player") == true && IsDead() == false)
        {
            m_Player.StartPullBack(transform.position);
        }
    }

	public override void StartProvoke() 
	{
		base.StartProvoke();
        invincible = true;
		// Cancels any flame and ground-flame run so that Provoke starts clean.
		m_IsInFlameFire = false;
		m_IsInGrondFlame = false;
		
        if (m_DamageState == DamageState.Normal)
        {
            SoundManager.Instance.PlayEffect(provokeClip);
        }
        else
        {
            SoundManager.Instance.PlayEffect(damagedClip);
        }
	}

    private void StartExplosion()
    {
        StartCoroutine(Explosion());
    }

    /// <summary>
    /// Runs recursively: it plays the die explosion for entry 0 and then, 0.1 seconds later, for
    /// entry 1, and stops when the index reaches 2. The clip is chosen by index modulo the array
    /// length.
    /// </summary>
    private IEnumerator Explosion(int index = 0)
    {
        PointExplosion.ExplosionInfo explosionInfo = m_DiePointExplosion.explosionInfo[index];
        SceneSingleton<ExplosionManager>.Instance.StartTrailExplosion(explosionInfo.positionTransform.position, explosionInfo.scale);
        if (explosionInfo.isShake == true)
        {
            SceneSingleton<CameraManager>.Instance.Shake(explosionInfo.shakeTime, explosionInfo.shakeIntensity);
        }
        SoundManager.Instance.PlayEffect(explosionClipArray[index % explosionClipArray.Length]);
        yield return new WaitForSeconds(0.1f);
        ++index;
        if (index < 2)
        {
            StartCoroutine(Explosion(index));
        }

    }
}
