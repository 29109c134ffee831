/*
 * Drives a boss enemy through jump attacks, a close-range grab punch and falling-projectile
 * barrages, and uses faster, tighter tuning once damaged. On a first attempt outside boss rush
 * mode it starts hidden, and its first Attack is an entrance jump to its original position, which
 * then hands off to the stage dialogue. Each finished jump adds to a counter: reaching
 * projectileAttackCountPer triggers Attack3; otherwise a player inside noticeTrigger may be
 * punched with chance m_PunchAttackRate, or the next jump is aimed at the player. A successful
 * grab sets m_IsSuccessPunch, which pins the player to the fist in Update and makes the boss
 * unhittable until OnDoPucnAttackDamage lands the kill damage.
 */
using UnityEngine;

[RequireComponent(typeof(FollowMove))]
public class Albarn : EnemyObject
{
	[Header("Albarn")]
	public AudioClip[] provokeClipArray;
	public AudioClip[] attack2ClipArray;

	public Transform moveBoundaryUpLeft;
	public Transform moveBoundaryRightDown;

	public NoticeTrigger noticeTrigger;
	public NoticeTrigger punchAttackNoticeTrigger;

	public Transform punchAttackAttachTransform;
	public SpriteRenderer puchAttackAttachSprite;

	public PlayerPullBackCollision pullbackConllision;
	public FallingSpawner fallingSpanwer;

	public float damagedSpeedRate = 1.5f;

	[Header("punch attack")]
	public float punchAttackRate = 0.3f;
	public float punchAttackRate_Damaged = 0.9f;

	[Header("jump attack")]
	public int landingProjectileCount;

	[Header("projectile attack")]
	public int projectileAttackCountPer = 3;
	public float projectileStartInterval = 0.25f;
	public float projectileStartInterval_Damaged = 0.15f;
	public float projectileTargetRadius = 4f;
	public float projectileTargetRadius_Damaged = 3f;
	public float projectileFallingSpeed = 8f;
	public float projectileFallingSpeed_Damaged = 8f;

	private bool m_IsJumpForEnterStage;

	private bool m_IsSuccessPunch;

	private int m_JumpAttackCount;
	private FollowMove m_FollowMove;
	private float m_PunchAttackRate;

	protected override void OnValidate ()
	{
		base.OnValidate();
		// OnPlayProvokeSound and OnStartAttack2Sound index these arrays directly, so a wrong
		// length is only logged here, but an index beyond the array would throw at play time.
		if(provokeClipArray.Length != 3)
			Debug.LogError("Muse Be provokeClipArray.Length == 3");
		if(attack2ClipArray.Length != 4)
			Debug.LogError("Muse Be attack2ClipArray.Length == 4");
	}

	public override void Init()
	{
		base.Init();

		// 카메라 바깥쪽에서는 타겟을 null로 넘겨도 arrivedEvent이 실행되지 않습니다. (MovingObject 참조)
        noticeTrigger.Init(null, true, 1, 0);
        // PunchAttackHitedToPlayer is the callback that starts the grab when the player enters the
        // fist area.
        punchAttackNoticeTrigger.Init(PunchAttackHitedToPlayer, true, 0, 1);
        fallingSpanwer.Init (m_Player.transform);

		InitAttack();

		m_IsJumpForEnterStage = false;
		// The entrance jump happens only when retryCount is 0 and boss rush is off. The body stays
		// hidden until StartAttack shows it.
		if (SceneSingleton<StageManager>.Instance.retryCount == 0 && Global.Instance.isBossRushMode == false)
		{
			m_IsJumpForEnterStage = true;
			CancelReservedState();
			bodyTransform.gameObject.SetActive(false);
		}
	}

	protected override void InitAttack ()
	{
		base.InitAttack ();

		m_IsSuccessPunch = false;
		pullbackConllision.canCollision = true;

		// When damaged, speed is multiplied by damagedSpeedRate (speed 4 × 1.5 = 6), punch chance
		// goes from 0.3 to 0.9 by default, and the spawner gets the _Damaged interval, radius and
		// fall speed.
		if (m_DamageState == DamageState.Normal)
		{
			m_PunchAttackRate = punchAttackRate;

			m_Speed = speed;
			
			fallingSpanwer.SetValues(projectileStartInterval, projectileTargetRadius, projectileFallingSpeed);
		}
		else
		{
			m_PunchAttackRate = punchAttackRate_Damaged;
			
			m_Speed = speed * damagedSpeedRate;
			
			fallingSpanwer.SetValues(projectileStartInterval_Damaged, projectileTargetRadius_Damaged, projectileFallingSpeed_Damaged);
		}
	}
    
	public override void OnFinishStageStartDialogue()
	{
		// Starts 8 units above its original position, so the entrance Attack, which targets
		// m_OriginalPosition at speed 17, drops it into place.
		transform.position = m_OriginalPosition + new Vector3(0, 8, 0);

		SetState(State.Attack, false);
	}
    
	// After이펙트의 후처리
	public void OnCrashAfterEffectSound ()
	{
		SoundManager.Instance.PlayEffect(afterAttackClip);
	}

	private void OnTargetArrivedEvent (bool isPriorityTarget)
	{
	}

	protected override void PostSetState ()
	{
		base.PostSetState ();

		// Follow movement and projectile fire are reset here. A state that needs them must turn
		// them on again through animation events (OnFollowMoveStart, OnStartProjectile).
		m_FollowMove.isFollow = false;
		OnStopProjectile();
	}

	public override void WakeUp()
	{
		base.WakeUp();
		
		SetState(State.Provoke, false);
	}

	protected override bool CanChangeHitState()
	{
		// Hit reactions can interrupt only Idle, or Attack while not following, which is the
		// grounded part of a jump.
		if(m_State == State.Idle)
		{
			return true;
		}
		else if(m_State == State.Attack && m_FollowMove.isFollow == false)
		{
			return true;
		}
		return false;
	}

	public override void StartProvoke()
	{
		invincible = true;
		
		base.StartProvoke();
	}

	// 도발은 3개의 애니메이션이 있는데 중간에 사라짐-각각 소리가 다름
	public void OnPlayProvokeSound (int index)
	{
		SoundManager.Instance.PlayEffect3(provokeClipArray[index]);
	}

	public override void OnFinishProvoke()
	{
		base.OnFinishProvoke();
		
		invincible = false;
		
		SetState(State.Attack, false);
	}

	public override void OnFinishIdle()
	{
		base.OnFinishIdle();

		// Attack 여부 필터 넣으면 오히려 외계인 로드가 전투 도중 IDLE 발생했을 때 가만히 있는 오류남
		if(SceneSingleton<StageManager>.Instance.isPlaying && m_Player.IsDead() == false)
		{
			SetState(State.Attack, false);
		}
	}

	// Jump Attack (Call Animation Event)	
	public void OnStartLandingProjectile ()
	{
		// Each Fire call spawns from the boss's current position; a count of 0 spawns nothing.
		for(int i = 0; i < landingProjectileCount; i++)
		{
			fallingSpanwer.Fire(transform.position);
		}
	}

	public void OnFollowMoveStart ()
	{
		m_FollowMove.isFollow = true;
		
		SoundManager.Instance.PlayEffect(attackClip);
	}

	public void OnFollowMoveStop()
	{
		m_FollowMove.isFollow = false;		
	}
	
	// [애니메이션 작업자 요청] 착지 이펙트(공중에서 아래로 내려가니까)나 먼지 이펙트가 Follow가 멈추는 시점(뛰어오르는 애니메이션으로 교체될 때)에 발동되면 좋겠습니다.
	public void OnAttackLandingSound ()
	{
		SoundManager.Instance.PlayEffect(afterAttackClip);
	}

	protected override void StartAttack2()
	{
		base.StartAttack2();
		
		m_IsSuccessPunch = false;
		pullbackConllision.canCollision = true;
	}

	private void SetAttackTargetPosition()
	{
		// The target is the player's position plus the follow offset, clamped to the boundary box.
		// With x bounds -5..5, a player at x 7 gives a target x of 5. The Min/Max order expects
		// UpLeft to be above and left of RightDown.
		m_FollowMove.secondFixedTargetPosition = m_PlayerObject.transform.position + m_FollowMove.targetOffset;
		m_FollowMove.ChangeSpeed(m_Speed);
		
		m_FollowMove.secondFixedTargetPosition.y = Mathf.Min(m_FollowMove.secondFixedTargetPosition.y, moveBoundaryUpLeft.position.y);
		m_FollowMove.secondFixedTargetPosition.y = Mathf.Max(m_FollowMove.secondFixedTargetPosition.y, moveBoundaryRightDown.position.y);
		
		m_FollowMove.secondFixedTargetPosition.x = Mathf.Max(m_FollowMove.secondFixedTargetPosition.x, moveBoundaryUpLeft.position.x);
		m_FollowMove.secondFixedTargetPosition.x = Mathf.Min(m_FollowMove.secondFixedTargetPosition.x, moveBoundaryRightDown.position.x);
	}

	public override void OnFinishAttack()
	{
		// A dead boss must not pick a new state, because StartDie has already taken over.
		if(IsDead())
		{
			return;
		}
		
		base.OnFinishAttack();
		
		// 외계인 등장
		if(m_IsJumpForEnterStage)
		{
			// The flag is cleared first, so only the first finished Attack counts as the entrance.
			m_IsJumpForEnterStage = false;
			SetState(State.Idle, false);
			SceneSingleton<StageManager>.Instance.StartStageStart2Dialogue(null);
			return;
		}
		
		// 게임 오버 직전이거나 죽었을 경우 여기로 옮
		if(m_Player.isDead)
		{
			SetState(State.Idle, false);
			return;
		}
		
		// 가까운 거리에서의 펀치 공격 or fall projectile
		m_JumpAttackCount++;
		
		// The counter rises before the punch check, so finishes that choose a punch also count.
		// With a value of 3, the third finish resets it and goes to Attack3.
		if(m_JumpAttackCount >= projectileAttackCountPer)
		{
			m_JumpAttackCount = 0;
			SetState(State.Attack3, false);
		}
		else
		{
			if(noticeTrigger.isInTrigger && Random.value <= m_PunchAttackRate)
			{
				SetState(State.Attack2, false);
			}
			else
			{
				// There is no state change here; only the follow target is refreshed for the next
				// jump within Attack.
				SetAttackTargetPosition();
			}
		}		
	}

	protected override void StartAttack ()
	{
		base.StartAttack ();

		if(m_IsJumpForEnterStage)
		{
			// The entrance jump lands on the spawn point at a fixed speed of 17 and reveals the
			// body hidden in Init.
			m_FollowMove.secondFixedTargetPosition = m_OriginalPosition;
			m_FollowMove.ChangeSpeed(17);
			bodyTransform.gameObject.SetActive(true);
		}
		else
		{
			SetAttackTargetPosition();
		}
	}
	
    // 펀치 어택 y 방향은 오브젝트 이벤트로 재생해준다.
	public void OnStartAttack2Sound (int index)
	{
		SoundManager.Instance.PlayEffect3(attack2ClipArray[index]);
	}
	// 펀치 어택(Call Animation Event)
	
	public void OnDoPucnAttackDamage()
	{
		// Releases the grab. Clearing the flag stops Update pinning the player, and the sprite,
		// sorting component and joystick are restored. canEvade is off only for this 1000-damage
		// hit, so it cannot be evaded.
		m_IsSuccessPunch = false;
		pullbackConllision.canCollision = true;
		m_Player.bodySpriteRenderer.enabled = true;
		
		m_Player.bodySpriteRenderer.gameObject.GetComponent<SortingOrderChild>().enabled = true;// 강제로 소팅오더 돌려줌
        
		SceneSingleton<StageManager>.Instance.PlayJoystick();
		
		// 킬성 공격을 맞으면 무조건 죽음. 단, 회피 시스템으로 회피되면 안됨.
		m_Player.canEvade = false;
		m_Player.OnHit(new HitInfo(1000, m_Player.transform.position, Vector3.down, 10f));
		m_Player.canEvade = true;
	}
	
	public override void OnFinishAttack2()
	{
		if(IsDead())
		{
			return;
		}
		
		base.OnFinishAttack2();

		// A successful grab goes to AfterAttack2, whose finish returns to Idle; a miss resumes
		// jumping.
		if(m_IsSuccessPunch)
		{
			SetState(State.AfterAttack2, false);
		}
		else
		{
			// 게임 오버 직전이거나 죽었을 경우 여기로 옮
			if(m_Player.isDead)
			{
				SetState(State.Idle, false);
				return;
			}
			
			SetState(State.Attack, false);
		}
	}

	protected override void Update ()
	{
		base.Update ();

		// 펀치 어택 성공 후 강제로 위치 동기화
		if(m_IsSuccessPunch)
		{
			// The player's visibility follows the attach point's active flag, so the animation can
			// hide them inside the fist.
			m_Player.transform.position = punchAttackAttachTransform.position;
			m_Player.bodySpriteRenderer.enabled = punchAttackAttachTransform.gameObject.activeSelf;			
		}
	}
	
	public override bool IsHit (HitInfo info)
	{
		// 성공했다면 주먹이 사라질때까지는 무적.
		if(m_IsSuccessPunch)
		{
			// The boss stays unhittable while the grab holds, until OnDoPucnAttackDamage clears
			// the flag.
			return false;
		}
		else
		{
			return base.IsHit (info);
		}
	}
	
	
	private void PunchAttackHitedToPlayer(GameObject targetObject)
	{
		// An invincible player is not grabbed, so the punch simply finishes as a miss.
		if(m_Player.invincible)
		{
			return;
		}
		
		// 소팅 오더가 붙지 않는 바디 렌더러. 강제로 돌려서 강제시켜주어야 함. 어차피 끝나면 원래 상태 돌아옴.
		m_Player.bodySpriteRenderer.gameObject.GetComponent<SortingOrderChild>().enabled = false;
		
		SpriteRenderer[] array = m_Player.bodySpriteRenderer.GetComponentsInChildren<SpriteRenderer>();
		
		foreach(SpriteRenderer renderer in array)
		{
			// Every player sprite is placed one sorting step below the fist sprite, so the fist
			// draws on top.
			renderer.sortingOrder = puchAttackAttachSprite.sortingOrder - 1;
		}
		
		SceneSingleton<StageManager>.Instance.StopJoystick();	
		m_IsSuccessPunch = true;
		pullbackConllision.canCollision = false;
		
		// Index 2 is the grab-success clip in attack2ClipArray.
		OnStartAttack2Sound(2);
	}
    
    // 펀치 어택의 펀치 이펙트 관리는 오브젝트에서 진행. 강제로 타이밍을 맞춰줌.
	public override void OnFinishAfterAttack2()
	{
		if(IsDead())
		{
			return;
		}
		
		base.OnFinishAfterAttack2();
		
		SetState(State.Idle, false);
	}	
	
	public void OnStartAttack3Sound()
	{
		SoundManager.Instance.PlayEffect(attack3Clip);
	}
	
	public void OnStartAfterAttack3Sound()
	{
		SoundManager.Instance.PlayEffect(afterAttack3Clip);
	}
	
	public void OnStartProjectile ()
	{
		fallingSpanwer.StartFire(true);
	}
	
	public void OnStopProjectile ()
	{
		fallingSpanwer.StopFire();
	}
	
	public override void OnFinishAttack3 ()
	{
		if(IsDead())
		{
			return;
		}
		
		base.OnFinishAttack3 ();
		
		// 게임 오버 직전이거나 죽었을 경우 여기로 옮
		if(m_Player.isDead)
		{
			// A dead player leaves the boss idle rather than restarting attacks.
			SetState(State.Idle, false);
		}
		else
		{
			SetState(State.Attack, false);
		}
	}

	protected override void Awake ()
	{
		base.Awake ();

		// Cached once here, because the state callbacks and PostSetState all read it.
		m_FollowMove = GetComponent<FollowMove>();
	}

	protected override void StartAttack3 ()
	{
		base.StartAttack3 ();
	}

	protected override void StartDie ()
	{
		base.StartDie ();

		// Stops spawning and following so the dying boss neither moves nor keeps firing.
		fallingSpanwer.StopFire();
		
		m_FollowMove.isFollow = false;

		StartCoroutine(ChangeToSolid());
	}
}
