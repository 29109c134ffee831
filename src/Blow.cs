/*
 * A jumping boss enemy that steps through the states in attackOrderArray, advancing one entry each
 * time a provoke, idle, attack or after-attack phase reports it has finished through
 * ProgressPattern. During a jump attack, FollowMove is switched on between OnStartJump and
 * OnFinishJump. The landing callback leaves a spread, flames and a camera shake, and fires
 * alternating circle volleys. Attack2 is driven from Update instead: the body translates along a
 * direction chosen by SetTarget, drops flames and move traces on timers and fires a spiral until
 * its timer runs out. When the big instance dies it calls Blow3Controller.StartSmallBlows, and
 * each small one glides to its assigned start point during BeforeAttack.
 */
using UnityEngine;

public class Blow : EnemyObject {

	/// <summary>
	/// SetMovePattern maps each value to a FollowMove direction and an m_Reverse sign; RandomTarget
	/// also makes SetTarget aim at a random point instead of the player.
	/// </summary>
	public enum MovePattern {
		ForwardAndForward	= 0,
		BackwardAndForward	= 1,
		ForwardAndBackward	= 2,
		RandomTarget		= 3
	}

	[Header("Blow")]
	public GameObject	traceFlamePrefab;
	public GameObject	spreadPrefab;
	public GameObject	moveTracePrefab;

	public ProjectileController	projectileController;

	public CircleProjectiles 	circleProjectiles;
	public SpiralProjectiles 	spiralProjectiles;

	/// <summary>
	/// Selects the shake time, the landing flame count and the death branch, and decides whether
	/// Init resets the damaged image.
	/// </summary>
	public bool isBigBlow = false;

	public float	jumpSpeed	= 2f;
	public float	spreadLifeTime	= 5f;

	public float moveTraceLifeTime = 4f;


	// Attack
	public float circleProjectileSpeed = 3f;
	public int circleProjectileCount = 8;

	// Attack2
	public float attack2FlameInterval = 0.4f;
	public float attack2TraceInterval = 0.5f;
	public float attack2TargetRadius = 2f;
	/// <summary>
	/// Compared with m_Attack2MoveDistance, which accumulates Time.deltaTime, so this is seconds of
	/// travel: with 10, Attack2 ends after about ten seconds.
	/// </summary>
	public float attack2MoveDistance = 10f;
	public float spiralProjectileSpeed = 3f;	
	public float spiralProjectileInterval = 0.2f;
	public float spiralProjectileStartAngle = -90f;
	public float spiralProjectileAngleSpeed = 45f;

	// SFX
	public AudioClip[] jumpClipArray;
	public AudioClip dropClip;	
	public AudioClip provokeJump1;
	public AudioClip provokeJump2;
	public AudioClip provokeBluster;
	public AudioClip blowExplosion1;
	public AudioClip blowExplosion2;
	public AudioClip attack2LoopClip;

	Rigidbody2D	m_Rigidbody;
	FollowMove m_FollowMove;

	/// <summary>
	/// Flipped on each landing so circle volleys alternate between Attack_Middle and Attack.
	/// </summary>
	bool		m_IsAttackMiddle;
	public Blow3Controller blow3Controller { get; set; }
	Vector3		m_Attack2Direction;
	float 		m_Attack2FlameTimer;
	float 		m_Attack2TraceTimer;
	float 		m_Attack2MoveDistance;

	/// <summary>
	/// Index of the next attackOrderArray entry for ProgressPattern; it wraps to 0 after the last
	/// entry.
	/// </summary>
	int			m_AttackOrder = 0;

	/// <summary>
	/// With this default order, a full cycle is three idles, five jump attacks, three idles and one
	/// Attack2.
	/// </summary>
	public MovingObject.State[] attackOrderArray = new MovingObject.State[]{
		MovingObject.State.Idle,
		MovingObject.State.Idle,
		MovingObject.State.Idle,
		MovingObject.State.Attack,
		MovingObject.State.Attack,
		MovingObject.State.Attack,
		MovingObject.State.Attack,
		MovingObject.State.Attack,
		MovingObject.State.Idle,
		MovingObject.State.Idle,
		MovingObject.State.Idle,
		MovingObject.State.Attack2
	};

	/// <summary>
	/// Holds the result of m_EnemyController.Die; it gates the animator pause, the die-point
	/// explosion and the boss-rush shortcut in StartSolid.
	/// </summary>
	bool m_IsLastDie = false;

	/// <summary>
	/// Scaled by localScale.x before it is passed to FollowMove; also used as the gizmo radius for
	/// the random target.
	/// </summary>
	const float k_ArrivedThreshold = 0.3f;

	const int k_BigBlowJumpRemainFlameCount = 7;
	const int k_SmallBlowJumpRemainFlameCount = 4;
	/// <summary>
	/// Flame lifetime is drawn from spreadLifeTime ± this value; with the default 5 and 5 that is 0
	/// to 10 seconds.
	/// </summary>
	const float k_FlameRemainRandomInterval = 5f;

	const float k_FlameEmitterRadius = 0.95f;
	const float k_FlameEmitterYRate = 0.3f;

	const float k_CircleProjectileRotationSpeed = -1080;

	MovePattern	m_MovePattern;
	/// <summary>
	/// Sign applied to Attack2 translation; -1 (ForwardAndBackward) sends the body away from the
	/// chosen direction.
	/// </summary>
	float 		m_Reverse = 1;

	Vector3		m_RandomTargetPosition;

	/// <summary>
	/// Assigned by Blow3Controller.StartSmallBlows; Update moves toward it at
	/// k_SmallBlowStartExplosionSpeed while in BeforeAttack.
	/// </summary>
	public Vector3 smallBlowStartPosition { get; set; } // After die, Random PositionChange
	const float k_BigBlowShakeTime = 0.3f;
	const float k_SmallBlowShakeTime = 0.1f;
	const float k_SmallBlowStartExplosionSpeed = 10f;

	const float k_MoveTraceScaleMin = 0.7f;
	const float k_MoveTraceScaleMax = 1.4f;

	/// <summary>
	/// Used modulo jumpClipArray.Length to rotate jump sounds.
	/// </summary>
	int	totalJumpCount;

	protected override void Awake()
	{
		base.Awake();

		m_Reverse = 1;
		m_Rigidbody = GetComponent<Rigidbody2D>();
		m_FollowMove = GetComponent<FollowMove>();
	}

	public override void Init() 
	{
		base.Init ();
		projectileController.Init();
		InitAttack();
		m_Animator.speed = 1f;
		m_IsLastDie = false;
		m_Rigidbody.isKinematic = false;
		m_Rigidbody.simulated = true;
		// The first cycle skips the three leading entries, which are Idle in the default array,
		// but only when the array is longer than three.
		m_AttackOrder = attackOrderArray.Length <= 3 ? 0 : 3;
		m_IsAttackMiddle = false;
		totalJumpCount	= 0;

		if(!isBigBlow)
			ChangeDamagedImage(false);
	}

	protected override void InitAttack()
	{
		base.InitAttack();

		// A floor of 0.002 keeps the spiral interval above zero even if it is configured as zero
		// or negative.
		float spiralInterval = Mathf.Max(0.002f, spiralProjectileInterval);
		spiralProjectiles.Init(transform, spiralProjectileSpeed, spiralInterval, spiralProjectileStartAngle, spiralProjectileAngleSpeed, k_CircleProjectileRotationSpeed);
		spiralProjectiles.StopFire();
		// FollowMove is prepared but left off; OnStartJump turns following on for each jump.
		m_FollowMove.Init(jumpSpeed, null, k_ArrivedThreshold * transform.localScale.x);
		m_FollowMove.isFollow = false;
		m_FollowMove.targetTransform = m_PlayerObject.transform;
		circleProjectiles.Init(transform, circleProjectileSpeed, circleProjectileCount, k_CircleProjectileRotationSpeed, 0f);
	}

	protected override bool CanChangeHitState()
	{
		// Hit reactions are allowed only while idle, so attacks and movement are not interrupted.
		if (m_State == State.Idle)
			return true;

		return false;
	}

	public override void WakeUp()
	{
		// Inactive instances, such as small blows before the big one dies, ignore wake-up.
		if(!isActiveAndEnabled)
			return;
		
		base.WakeUp();
		
		SetState(State.Provoke);
	}	

	public override void OnFinishProvoke()
	{
		base.OnFinishProvoke();

		ProgressPattern();		
	}

	public override void OnFinishBeforeAttack()
	{
		base.OnFinishBeforeAttack();

		ProgressPattern();
	}

	protected override void StartAttack()
	{
		base.StartAttack();

		SetTarget();
	}

	public override void OnFinishAttack()
	{
		base.OnFinishAttack();

		ProgressPattern();
	}

	protected override void StartAttack2()
	{
		base.StartAttack2();

		// The target is chosen once per Attack2; afterwards it changes only when an obstacle is
		// hit.
		SetTarget();

		m_Attack2MoveDistance = 0f;
		m_Attack2FlameTimer = 0f;
		// Starting the trace timer at its interval puts a move trace on the first frame, while the
		// first flame waits a full attack2FlameInterval.
		m_Attack2TraceTimer = attack2TraceInterval;

		spiralProjectiles.StartFire();
        
        SoundManager.Instance.PlayEffect(attack2Clip);
        // Looping sound on effect channel 3, stopped by StartAfterAttack2 and StartDie.
        SoundManager.Instance.PlayEffect3Loop(attack2LoopClip);
	}

	public void OnPauseAnimator() {
		// Freezes the animator only on the last death; PlayAnimator, invoked eight seconds after
		// that death, restores speed.
		if(m_IsLastDie)
			m_Animator.speed = 0f;
	}

	protected override void StartDie()
	{
		// The big blow focuses the camera on itself and plays its pop trigger; small blows play
		// the normal die trigger.
		if(isBigBlow) {
			SceneSingleton<CameraManager>.Instance.ChangeTarget(transform, k_BigBlowShakeTime, 0f);
			m_Animator.SetTrigger(MetaData.k_ExPopString);
            SoundManager.Instance.PlayEffect(damagedClip);
		} else {
			m_Animator.SetTrigger(MetaData.DieState);
            SoundManager.Instance.PlayEffect(dieClip);
		}

        SoundManager.Instance.StopEffect3();

		spiralProjectiles.StopFire();
		m_FollowMove.isFollow = false;

		m_IsLastDie = m_EnemyController.Die(transform, isEnemyDieFadeInOut, lastHitInfo);

		if(m_IsLastDie && m_DiePointExplosion != null) {
			m_DiePointExplosion.StartExplosion();
			
			// Only on the last death: the explosion runs, ChangeToSolid starts, and the animator
			// resumes after 8 seconds.
			StartCoroutine(ChangeToSolid());
			Invoke("PlayAnimator", 8f);
		}
		
		if(m_CanItemDrop){
			// Drops are staggered 0.1 s apart; three drops fall at 0, 0.1 and 0.2 seconds.
			for(int i = 0; i < m_DieDropCount; i++)
				Invoke("DropDieItem", 0.1f * i);
		}

		// Kinematic so physics no longer moves the body after death.
		m_Rigidbody.isKinematic = true;
	}	

	public void OnWhiteScreen() {
		CreateJumpTrace();
		SceneSingleton<StageManager>.Instance.whiteScreenBlink.SetActive(true);

		OnPlaySound_Explosion();
	}

	public void OnPlaySound_Vibration() {
		SoundManager.Instance.PlayEffect(blowExplosion1);
	}

	protected override void CheckAndSetDamagedMode()
	{
		// Blow is never changed to Damage_Mode
	}

	protected override void Update()
	{
		// A dead blow stops all movement here, including the Attack2 run and the BeforeAttack
		// glide.
		if (IsDead())
			return;
		
		if(m_State == State.Attack2) {
			transform.Translate(m_Attack2Direction * m_Speed * m_Reverse * Time.deltaTime);
			m_Attack2FlameTimer += Time.deltaTime;
			// The timer is reset rather than reduced, so at most one flame is spawned per frame.
			if(m_Attack2FlameTimer > attack2FlameInterval) {
				m_Attack2FlameTimer = 0f;

				StartFlameTrail();	
			}
			m_Attack2TraceTimer += Time.deltaTime;
			if(m_Attack2TraceTimer > attack2TraceInterval) {
				m_Attack2TraceTimer = 0f;

				StartMoveTrace();
			}
			m_Attack2MoveDistance += Time.deltaTime;
			// Reaching the limit stops the spiral and hands over to AfterAttack2, whose finish
			// callback advances the pattern.
			if(m_Attack2MoveDistance > attack2MoveDistance) {
				spiralProjectiles.StopFire();
                SetState(State.AfterAttack2);
			}
        } else if (m_State == State.BeforeAttack) {
            // Only small blows set a start position, gliding there at 10 units per second.
            transform.position = Vector3.MoveTowards(transform.position, smallBlowStartPosition, k_SmallBlowStartExplosionSpeed * Time.deltaTime);
        }
	}

	public override void OnFinishAfterAttack2()
	{
		base.OnFinishAfterAttack2();

		ProgressPattern();
	}

	void PlayAnimator() {
		m_Animator.speed = 1f;
	}

	void CreateJumpTrace() {
		// Spread
		StartSpread();
		
		// Flame
		int remainFlameCount = isBigBlow ? k_BigBlowJumpRemainFlameCount : k_SmallBlowJumpRemainFlameCount;
		// The big blow leaves 7 flames per landing, and a small one leaves 4.
		for(int i = 0; i < remainFlameCount; i++)
			StartFlameTrail();
		
		// Camera shake
		JumpShake();
	}
	
	void StartSpread() {	
		Projectile projectile = projectileController.StartProjectile(spreadPrefab.name, transform.position, 0f, 0f, 0f, true, spreadLifeTime);	
		projectile.transform.localScale = transform.localScale;
	}

	void StartMoveTrace() {
		Projectile projectile = projectileController.StartProjectile(moveTracePrefab.name, transform.position, 0f, 0f, 0f, true, moveTraceLifeTime);
		// Each move trace gets a random size between 0.7 and 1.4 times the body scale.
		projectile.transform.localScale = transform.localScale * Random.Range(k_MoveTraceScaleMin, k_MoveTraceScaleMax);
	}

	public void OnCreateTraceAndAttack() {
		CreateJumpTrace();
		
		if(m_IsAttackMiddle) 
			circleProjectiles.Attack_Middle();
		else 
			circleProjectiles.Attack();
		
		m_IsAttackMiddle = !m_IsAttackMiddle;
	}

	void StartFlameTrail() {
		// Points fall on an ellipse under the body: for unit point (0.6, 0.8) at scale 1, this
		// gives (0.57, 0.76), then the y is multiplied by 0.3, giving (0.57, 0.228, 0).
		Vector3 randomFlameEmitterPosition = Utils.RandomOnUnitCircle() * k_FlameEmitterRadius * transform.localScale.x;
		randomFlameEmitterPosition = new Vector3(randomFlameEmitterPosition.x, randomFlameEmitterPosition.y * k_FlameEmitterYRate, 0f);
		projectileController.StartProjectile(traceFlamePrefab.name, transform.position + randomFlameEmitterPosition, 0f, 0f, 0f, true, Random.Range(spreadLifeTime - k_FlameRemainRandomInterval, spreadLifeTime + k_FlameRemainRandomInterval));
	}

	public void OnPlaySound_Explosion() {
		SoundManager.Instance.PlayEffect(blowExplosion2);
	}

	public override void OnFinishIdle() {
		base.OnFinishIdle();

		// While the stage is not playing, idle does not advance the pattern.
		if(SceneSingleton<StageManager>.Instance.isPlaying) {
			ProgressPattern();
		}
	}

	public void JumpShake() {
		SceneSingleton<CameraManager>.Instance.Shake(isBigBlow ? k_BigBlowShakeTime : k_SmallBlowShakeTime);
	}

	public void OnStartJump()
	{
		m_FollowMove.isFollow = true;
		// With three clips, jumps 0, 1, 2, 3 play clips 0, 1, 2, 0.
		SoundManager.Instance.PlayEffect(jumpClipArray[totalJumpCount % jumpClipArray.Length]);
		totalJumpCount++;
	}

	public void OnFinishJump()
	{
		m_FollowMove.isFollow = false;
		SoundManager.Instance.PlayEffect(dropClip);
	}

	public void OnPlaySound_ProvokeJump2() {
		SoundManager.Instance.PlayEffect(provokeJump2);
	}

	public void SetMovePattern(MovePattern movePattern)
	{
		m_MovePattern = movePattern;

		switch(m_MovePattern)
		{
		case MovePattern.ForwardAndForward:
			m_FollowMove.SetForwardMove();
			m_Reverse = 1;
			break;
		case MovePattern.ForwardAndBackward:
			m_FollowMove.SetForwardMove();
			m_Reverse = -1;
			break;
		case MovePattern.BackwardAndForward:
			m_FollowMove.SetReverseMove();
			m_Reverse = 1;
			break;
		case MovePattern.RandomTarget:
			m_FollowMove.SetForwardMove();
			m_Reverse = 1;
			break;
		}
	}

	void SetTarget(bool isRandomPosition = false) {
		// RandomTarget, or a forced retarget after an obstacle hit, picks a uniform point inside
		// the player attack bounds.
		if(m_MovePattern == MovePattern.RandomTarget || isRandomPosition) {
			Bounds bounds = SceneSingleton<StageManager>.Instance.playerAttackBounds;
			Vector3 targetPosition = new Vector3(Random.Range(bounds.min.x, bounds.max.x), Random.Range(bounds.min.y, bounds.max.y), 0f);
			
			m_RandomTargetPosition = targetPosition;
			// The player transform is cleared and the fixed point is set as FollowMove's second
			// fixed target position.
			m_FollowMove.targetTransform = null;
			m_FollowMove.secondFixedTargetPosition = targetPosition;
			
			m_Attack2Direction = Vector3.Normalize(targetPosition - transform.position);
		} else {
			m_FollowMove.targetTransform = m_PlayerObject.transform;
			
			// The cross product with ±Z gives a vector perpendicular to the player direction on a
			// random side. For a player at (4,0) relative, forward gives (0,-4,0), which scales to
			// (0,-2,0), so the direction is about (0.894,-0.447,0), passing beside the player.
			Vector3 circle = Vector3.Cross(m_PlayerObject.transform.position - transform.position, Random.value < 0.5 ? Vector3.forward : Vector3.back).normalized * attack2TargetRadius;
			m_Attack2Direction = Vector3.Normalize(m_PlayerObject.transform.position - transform.position + circle);
		}
	}

	public void OnPlaySound_ProvokeJump1() {
		SoundManager.Instance.PlayEffect(provokeJump1);
	}
	
	public void OnPlaySound_ProvokeBluster() {
		SoundManager.Instance.PlayEffect(provokeBluster);
	}

	void OnDrawGizmosSelected()
	{
		if(m_MovePattern == MovePattern.RandomTarget)
		{
			Gizmos.color = Color.yellow;
			Gizmos.DrawWireSphere(m_RandomTargetPosition, k_ArrivedThreshold);
		}
	}

	public override void OnFinishDie()
	{
		base.OnFinishDie();

		if(isBigBlow)
		{
			// The camera returns to the player, the small blows are released, and the big body
			// idles and deactivates.
			SceneSingleton<CameraManager>.Instance.ChangeTarget(m_PlayerObject.transform, k_MoveTraceScaleMin, 0f);
			blow3Controller.StartSmallBlows();
			SetIdleAnimationAndDeActive();
		}
		else
		{
			// Small blows that are not the last death stop physics simulation entirely.
			if(!m_IsLastDie)
				m_Rigidbody.simulated = false;
		}
	}

	void OnCollisionEnter2D(Collision2D coll) {
		if (coll.gameObject.CompareTag("Player")) {
			if(!IsDead())
			{
				// Touching a living blow pulls the player back from its position.
				m_Player.StartPullBack(transform.position);
			}
		} else if(coll.gameObject.CompareTag("Obstacle")) {
			// Hitting an obstacle during Attack2 shakes the camera and picks a new random
			// direction.
			if(m_State == State.Attack2) {
				JumpShake();
				SetTarget(true);
			}
		}
	}

	protected override void StartAfterAttack2()
	{
		base.StartAfterAttack2();
		
		SoundManager.Instance.StopEffect3();
		SoundManager.Instance.PlayEffect(afterAttack2Clip);
	}

	/// <summary>
	/// Blow 순찰 도중에 죽게 되는 경우 GameSpeed를 실험하다보면 2번 이상 순찰하다 죽게 되는 경우가 있어
	/// 마지막 점멸중에 죽은 것인지 체크함.
	/// </summary>
	protected override void StartSolid()
	{
		// In boss rush, the last death moves on to the next boss instead of the usual solid step.
		if(Global.Instance.isBossRushMode && m_IsLastDie)
			SceneSingleton<StageManager>.Instance.GoNextBossRush();
		else
			base.StartSolid();
	}

	void ProgressPattern() {
		// The dead check comes first, so callbacks arriving during death never restart a state.
		if (IsDead())
			return;
		
		// While the player is dead the index does not advance, and the pattern resumes where it
		// stopped.
		if(m_Player.IsDead()) {
			SetState(State.Idle);
		} else {
			State nextState = attackOrderArray[m_AttackOrder];
			
			SetState(nextState);
			
			m_AttackOrder++;
			
			if(m_AttackOrder >= attackOrderArray.Length)
				m_AttackOrder = 0;
		}
	}
}
