/*
 * A flying boss that follows the player with a FollowMove component and picks its attack from
 * where it arrives and from a countdown. Arriving near the player starts a fireball Attack; after
 * fireballOverheatCount fireball rounds it plays AfterAttack, then returns to Move. While moving,
 * a timer counts down. When it expires, the boss either flies to fireflameAttackPosition for a
 * flame Attack2 or, once enough flame attacks have run, starts a missile Attack3. Update fires the
 * missile sets after OnStartMissile or StartMissile arms them. Death either turns the boss solid
 * in boss rush mode, or runs a timed die dialogue, then Solid, then the stage-clear dialogue.
 */
using UnityEngine;
using System.Collections;

public class Pascal : EnemyObject
{

    // Sound
    [Header("Pascal Properties")]
    public AudioClip damagedProvoke2Clip;
    public AudioClip attack1ShotClip;
    public AudioClip afterAttackShotClip;
    public AudioClip landingClip;
    public AudioClip takeoffClip;
    // Reference
    public LinearProjectiles fireballProjectiles;
    public Transform fireballAttackPosition1;
    public Transform fireballAttackPosition2;
    public Transform fireflameAttackPosition;
    /// <summary>
    /// Paired by index with flameAttackParticleSystems, which needs at least as many entries.
    /// </summary>
    public HitTrigger[] flameAttackTriggers;
    public ParticleSystem[] flameAttackParticleSystems;
    public HitTrigger bigFlameAttackTriggers;
    public ParticleSystem[] bigFlameAttackParticleSystems;
    public MissileController missileController;
    public Transform missileAttackPositionLeft;
    public Transform missileAttackPositionRight;

    // Value
    public float damagedSpeedRate = 1.5f;

    [Header("Attack1 Fireball")]
    public int fireballOverheatCount = 2;

    public float fireballSpeed = 5;
    public float fireballSpeed_Damaged = 6;

    /// <summary>
    /// Range for the random follow arrival threshold that StartMove sets when chasing the player.
    /// </summary>
    public float fireballMinThreshold = 0.2f;
    public float fireballMaxThreshold = 0.8f;

    [Header("Attack2~3 Fireflame, Missile")]
    public float areaAttackInterval = 10;
    public float areaAttackInterval_Damaged = 7;

    /// <summary>
    /// Update compares m_FireflameAttackCount with this: below it, a flame attack runs; at or above
    /// it, Attack3 runs.
    /// </summary>
    public int missileAttackCount = 1;

    [Header("Attack3 Missle")]
    public float missileFireInterval = 0.2f;
    public int missileFireCountPerSet = 3;
    public int missileFireSetCount = 5;

    // Variable
    FollowMove m_FollowMove;
    /// <summary>
    /// Set once the provoke finishes; StartIdle then uses the flying idle.
    /// </summary>
    bool m_IsFlyMode = false;
    /// <summary>
    /// True while flying to the flame position. The area timer pauses, and arrival leads to Attack2
    /// instead of a fireball.
    /// </summary>
    bool m_IsMovingForFireflameAttack = false;

    bool m_IsMissileFire = false;
    int m_FireballOverheatCount = 0;
    int m_FireflameAttackCount = 0;
    int m_MissileFireCount = 0;
    int m_MissileFireSetCount = 0;

    /// <summary>
    /// Countdown to the next area attack, reloaded from the interval field for the damage state.
    /// </summary>
    float m_AreaAttackInterval = 0;
    float m_MissileFireInterval = 0;

    protected override void Update ()
    {
        base.Update ();

        if (m_State == State.Move) {
            // Drives the eight-direction movement blend from the follow direction.
            Utils.SetAnimatorMoveXYByDegree8Direction(m_Animator, m_FollowMove.targetDirectionAngle);

            if (m_IsMovingForFireflameAttack == false) {
                m_AreaAttackInterval -= Time.deltaTime;
                if (m_AreaAttackInterval <= 0) {
                    // With missileAttackCount 1: the first expiry (count 0) sends the boss to the
                    // flame position; the next expiry (count 1) starts Attack3.
                    if (m_FireflameAttackCount < missileAttackCount) {
                        m_IsMovingForFireflameAttack = true;
                        m_AreaAttackInterval = (m_DamageState != DamageState.Normal) ? areaAttackInterval_Damaged : areaAttackInterval;

                        // A tight threshold so the boss reaches the flame position closely before
                        // Attack2.
                        m_FollowMove.ChangeThreshold(0.03f);
                        m_FollowMove.targetTransform = fireflameAttackPosition;
                    }
					else {
						m_AreaAttackInterval = (m_DamageState != DamageState.Normal) ? areaAttackInterval_Damaged : areaAttackInterval;
						SetState(State.Attack3);
					}
                }
            }
        }
        else if (m_State == State.Attack) {
            // The timer also runs during fireball attacks, so it can already be at zero when Move
            // resumes.
            m_AreaAttackInterval -= Time.deltaTime;

        }
        else if (m_State == State.Attack3) {
            // When the interval runs out, one set is fired and the interval is added back, so
            // overshoot carries into the next set. StartAttack3 resets it to 0, so the first set
            // fires on the first frame after arming.
            if (m_IsMissileFire) {
                m_MissileFireInterval -= Time.deltaTime;
                if (m_MissileFireInterval <= 0) {
                    m_MissileFireCount++;
                    m_MissileFireInterval += missileFireInterval;

                    for (int i = 0; i < missileFireCountPerSet; ++i) {
                        float speed = missileController.speed;
                        // Each later missile in a set is slower. With speed 6 and 3 per set, the
                        // speeds are 6, 5 and 4.
                        speed -= speed * i / missileFireCountPerSet * 0.5f;

                        // Odd set numbers launch from the right and even ones from the left, so
                        // sets alternate sides.
                        Transform attackPosition = ((m_MissileFireCount % 2 != 0) ? missileAttackPositionRight : missileAttackPositionLeft);

                        missileController.Fire(attackPosition.position, EnemyObject.m_Player.transform, speed);
                    }

                    // Disarms after the last set; leaving Attack3 is handled separately by
                    // OnFinishAttack3.
                    m_MissileFireSetCount--;

                    if (m_MissileFireSetCount <= 0) {
                        m_IsMissileFire = false;
                    }
                }
            }
        }
    }

    // Override
    public override void Init ()
    {
		// Cleared first, so StartIdle uses the ground idle until the next provoke finishes.
		m_IsFlyMode = false;
        base.Init ();

        m_ItemDropHeight = 0.5f;
        m_ItemDropSpeed = 5.5f;

        m_FollowMove.targetTransform = EnemyObject.m_PlayerObject.transform;

        missileController.RemoveAllMissile();

        OnSetFireflameActive(0);
        OnBigSetFireflameActive(0);

        m_FireballOverheatCount = 0;
        fireballProjectiles.Reset();

        InitAttack();

        // The intro plays only when retryCount is 0; retries skip it.
        if (SceneSingleton<StageManager>.Instance.retryCount == 0) {
            CancelReservedState(); // Pascal provoke trigger save...
            m_Animator.SetTrigger(MetaData.Intro);
        }
    }

	public override void OnArrivedPlayerStartPosition()
	{
		m_Animator.SetTrigger(MetaData.landingKey);
		SoundManager.Instance.PlayEffect(landingClip);
	}

    public void PlayDamagedProvokeSound() {
        SoundManager.Instance.PlayEffect(damagedClip);
    }

    public void OnStartMissile() {
        m_IsMissileFire = true;
        m_MissileFireSetCount = missileFireSetCount;

        SoundManager.Instance.PlayEffect(afterAttack3Clip);
    }

    /// <summary>
    /// Only Idle and Move may switch to the hit state.
    /// </summary>
    protected override bool CanChangeHitState() {
        if(m_State == State.Idle || m_State == State.Move) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Any state other than Move stops following; StartMove turns following back on.
    /// </summary>
    protected override void PostSetState ()
    {
        base.PostSetState ();

        if (m_State != State.Move) {
            m_FollowMove.isFollow = false;
        }
    }

    protected override void Awake ()
    {
        base.Awake ();

        m_FollowMove = GetComponent<FollowMove>();
    }

    public override void WakeUp ()
    {
        base.WakeUp ();

        SetState(State.Provoke);
    }
    public void OnPlayTakeoffSound() {
        SoundManager.Instance.PlayEffect(takeoffClip);
    }

    protected override void StartDie ()
    {
        base.StartDie();

        m_FollowMove.isFollow = false;

        fireballProjectiles.StopFire();

        OnSetFireflameActive(0);
        OnBigSetFireflameActive(0);

        // Boss rush goes straight to the solid coroutine. Otherwise the death dialogue sequence
        // runs, ending in Solid.
        if (Global.Instance.isBossRushMode) {
            StartCoroutine(ChangeToSolid());
        }
        else {
            StartCoroutine(StartEnemyDieDialogue());
        }
    }

    /// <summary>
    /// Waits 8 seconds, switches to the flying idle, waits 3 more, then starts the dialogue; its
    /// callback sets Solid.
    /// </summary>
    IEnumerator StartEnemyDieDialogue() {
        yield return new WaitForSeconds(8.0f);
        m_Animator.SetTrigger(MetaData.Idlefly);
        yield return new WaitForSeconds(3.0f);
        SceneSingleton<StageManager>.Instance.StartEnemyDieDialogue(FinishEnemyDieDialogue);
    }

    void FinishEnemyDieDialogue() {
        SetState(State.Solid);
    }

    public override void OnFinishSolid ()
    {
        base.OnFinishSolid ();

        // Reached after Solid, whether Solid came from the dialogue callback or another path.
        StartStageClearDialogue();
    }

    public void PlayDamagedProvoke2Sound() {
        SoundManager.Instance.PlayEffect(damagedProvoke2Clip);
    }

    public void OnSetCameraTargetToPlayer() {
        SceneSingleton<CameraManager>.Instance.ChangeTarget(EnemyObject.m_Player.transform);
    }

    public override void StartProvoke ()
    {
        // Set before base.StartProvoke runs. Only the Normal state gets the automatic provoke
        // clip; the damaged sound methods cover other states.
        m_AutoPlayProvokeClip = m_DamageState == DamageState.Normal;
        base.StartProvoke ();

        invincible = true;

        OnSetFireflameActive(0);
        OnBigSetFireflameActive(0);
    }

    public override void OnFinishProvoke ()
    {
        base.OnFinishProvoke ();

        invincible = false;
        m_IsFlyMode = true;

        SetState (State.Move);
	}

	protected override void StartIdle ()
	{
        // In fly mode only the Idlefly trigger is set and the base idle start is skipped.
        if (m_IsFlyMode) {
            m_Animator.SetTrigger(MetaData.Idlefly);
        } else {
            base.StartIdle ();
        }
    }

    public override void OnFinishIdle ()
    {
        if (IsDead()) {
            return;
        }

        base.OnFinishIdle ();

        // Move resumes only while the game is Playing and the player is alive; otherwise the boss
        // stays idle.
        if (SceneSingleton<StageManager>.Instance.gameState == StageManager.GameState.Playing && EnemyObject.m_Player.IsDead() == false) {
            SetState (State.Move);
        }
    }

    protected override void StartMove ()
    {
        base.StartMove ();

        m_FollowMove.isFollow = true;
        invincible = false;

        // Following the player uses a random arrival threshold; heading to the flame position
        // uses 0.03, which Update also sets directly.
        if (m_IsMovingForFireflameAttack) {
            m_FollowMove.ChangeThreshold(0.03f);
        } else {
            m_FollowMove.ChangeThreshold (Random.Range (fireballMinThreshold, fireballMaxThreshold));
        }
    }

    /// <summary>
    /// Registered through FollowMove.Init; isPriorityTarget is not read. Arrivals outside Move are
    /// ignored, and a dead player sends the boss to Idle.
    /// </summary>
    void OnTargetArrivedEvent(bool isPriorityTarget) {
        if (IsDead()) {
            return;
        }

        if (m_State != State.Move) {
            return;
        }

        if (EnemyObject.m_Player.IsDead()) {
            SetState (State.Idle);
        } else if (m_IsMovingForFireflameAttack) {
            SetState (State.Attack2);
        } else {
            SetState (State.Attack);
        }
    }

    /// <summary>
    /// Index 1 fires from the first position with the shot clip; any other index fires from the
    /// second position with no sound.
    /// </summary>
    public void OnStartFireball(int index) {
        if (index == 1) {
            fireballProjectiles.StartFire(fireballAttackPosition1, -90);
            SoundManager.Instance.PlayEffect(attack1ShotClip);
        }
        else {
            fireballProjectiles.StartFire(fireballAttackPosition2, -90);
        }
    }

    public void OnFinishIntro() {
        SetState (State.Idle);

        SceneSingleton<StageManager>.Instance.StartStageStartDialogue(true);
    }

    public void OnPlayDamagedProvokeSound() {
        SoundManager.Instance.PlayEffect(damagedClip);
    }

    protected override void StartAfterAttack ()
    {
        base.StartAfterAttack ();

        SoundManager.Instance.PlayEffect (afterAttackClip);
    }

    public void OnPlayAfterAttackShotSound() {
        SoundManager.Instance.PlayEffect(afterAttackShotClip);
    }

    public override void OnFinishAfterAttack ()
    {
        if (IsDead()) {
            return;
        }

        base.OnFinishAfterAttack ();

        SetState (State.Move);
    }

    protected override void StartAttack2 ()
    {
        base.StartAttack2 ();

        // Zooms in and centres the camera on the boss for the flame attack; OnFinishAttack2
        // restores both.
        SceneSingleton<CameraManager>.Instance.Zoom(1.07f, 0.5f);
        SceneSingleton<CameraManager>.Instance.ChangeTarget(transform, 0.5f, -2.5f);
        SoundManager.Instance.PlayEffect(attack2Clip);
    }

    public override void OnFinishAttack2 ()
    {
        if (IsDead()) {
            return;
        }

        base.OnFinishAttack2 ();

        SceneSingleton<CameraManager>.Instance.Zoom(1.0f, 0.5f);
        SceneSingleton<CameraManager>.Instance.ChangeTarget(EnemyObject.m_Player.transform);

        // Resumes chasing the player and counts the flame attack toward the missile switch.
        m_FollowMove.targetTransform = EnemyObject.m_PlayerObject.transform;
        m_IsMovingForFireflameAttack = false;

        m_FireflameAttackCount++;
        SetState (State.Move);
    }

    /// <summary>
    /// Any nonzero value enables the flames, but never while dead. Disabling clears canTrigger and
    /// particle looping; the trigger objects are only ever activated here, never deactivated.
    /// </summary>
    public void OnSetFireflameActive(int active) {
        bool isActivate = (active != 0);
        isActivate = isActivate && IsDead() == false;

        for (int i = 0; i < flameAttackTriggers.Length; i++) {
            flameAttackTriggers[i].canTrigger = isActivate;
            flameAttackParticleSystems[i].loop = isActivate;

            if (isActivate) {
                flameAttackTriggers[i].gameObject.SetActive(true);
            }
        }
    }

    public void OnPlayDamagedProvoke2Sound() {
        SoundManager.Instance.PlayEffect(damagedProvoke2Clip);
    }

    /// <summary>
    /// Same rule as OnSetFireflameActive, for the single big trigger. The afterAttack2 clip plays
    /// only on activation.
    /// </summary>
    public void OnBigSetFireflameActive(int active) {
        bool isActivate = (active != 0);
        isActivate = isActivate && IsDead() == false;

        bigFlameAttackTriggers.canTrigger = isActivate;
        for (int i = 0; i < bigFlameAttackParticleSystems.Length; i++) {
            bigFlameAttackParticleSystems[i].loop = isActivate;
        }

        if (isActivate) {
            bigFlameAttackTriggers.gameObject.SetActive(true);
            SoundManager.Instance.PlayEffect(afterAttack2Clip);
        }
    }

    /// <summary>
    /// Clears area-attack progress and derives speeds from the damage state. With speed 2 and
    /// damagedSpeedRate 1.5, a damaged boss moves at 3.
    /// </summary>
    protected override void InitAttack ()
    {
        base.InitAttack ();

        m_IsMovingForFireflameAttack = false;
        m_FireflameAttackCount = 0;

        m_IsMissileFire = false;

        if (m_DamageState == DamageState.Normal) {
            m_Speed = speed;
            fireballProjectiles.SetSpeed (fireballSpeed);
            m_AreaAttackInterval = areaAttackInterval;
        } else {
            m_Speed = speed * damagedSpeedRate;
            fireballProjectiles.SetSpeed (fireballSpeed_Damaged);
            m_AreaAttackInterval = areaAttackInterval_Damaged;
        }

        // The 0.01 threshold is replaced whenever StartMove runs.
        m_FollowMove.Init (m_Speed, OnTargetArrivedEvent, 0.01f);
    }

    protected override void StartAttack3 ()
    {
        base.StartAttack3();

        SceneSingleton<CameraManager>.Instance.Zoom(1.05f, 0.5f);
        SceneSingleton<CameraManager>.Instance.ChangeTarget(transform);

        // Interval 0 lets the first set fire as soon as the missiles are armed.
        m_MissileFireCount = 0;
        m_MissileFireInterval = 0;

        SoundManager.Instance.PlayEffect(attack3Clip);
    }

    public override void OnFinishAttack3 ()
    {
        if (IsDead()) {
            return;
        }

        base.OnFinishAttack3 ();

        SceneSingleton<CameraManager>.Instance.Zoom(1.0f, 0.5f);
        SceneSingleton<CameraManager>.Instance.ChangeTarget(EnemyObject.m_Player.transform);

        m_FollowMove.targetTransform = EnemyObject.m_PlayerObject.transform;
        m_IsMovingForFireflameAttack = false;
        // Clearing the count restarts the cycle with flame attacks.
        m_FireflameAttackCount = 0;

        SetState (State.Move);
    }

    /// <summary>
    /// Contact with the player while alive triggers the player's pull-back away from this position.
    /// </summary>
    void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.CompareTag("Player") && 
            IsDead() == false) {
			EnemyObject.m_Player.StartPullBack(transform.position);
		}
	}

    protected override void StartAttack ()
    {
        base.StartAttack ();

        SoundManager.Instance.PlayEffect(attackClip);
    }

    public void FinishIntro() {
        SetState (State.Idle);

        SceneSingleton<StageManager>.Instance.StartStageStartDialogue(true);
    }

	public void PlayTakeoffSound()
	{
		SoundManager.Instance.PlayEffect(takeoffClip);
	}

    public override void OnFinishAttack ()
    {
        if (IsDead()) {
            return;
        }

        base.OnFinishAttack ();

        // Counts fireball rounds toward the overheat limit; see fireballOverheatCount for the
        // sequence.
        m_FireballOverheatCount++;

        if (m_FireballOverheatCount >= fireballOverheatCount) {
            m_FireballOverheatCount = 0;
            SetState (State.AfterAttack);
        } else {
            SetState (State.Move);
        }
    }

    /// <summary>
    /// Same index split as OnStartFireball, with different arguments passed to StartFire.
    /// </summary>
    public void StartFireball(int index) {
        if (index == 1) {
            fireballProjectiles.StartFire(fireballAttackPosition1, 454, 749);
            SoundManager.Instance.PlayEffect(attack1ShotClip);
        }
        else {
            fireballProjectiles.StartFire(fireballAttackPosition2, 904, 644);
        }
    }

    public void PlayAfterAttackShotSound() {
        SoundManager.Instance.PlayEffect(afterAttackShotClip);
    }

    /// <summary>
    /// Same steps as OnSetFireflameActive.
    /// </summary>
    public void SetFireflameActive(int active) {
        bool isActivate = (active != 0);
        isActivate = isActivate && IsDead() == false;

        for (int i = 0; i < flameAttackTriggers.Length; i++) {
            flameAttackTriggers[i].canTrigger = isActivate;
            flameAttackParticleSystems[i].loop = isActivate;

            if (isActivate) {
                flameAttackTriggers[i].gameObject.SetActive(true);
            }
        }
    }

    public void SetCameraTargetToPlayer() {
        SceneSingleton<CameraManager>.Instance.ChangeTarget(EnemyObject.m_Player.transform, -984, 722);
    }

    /// <summary>
    /// Same steps as OnBigSetFireflameActive.
    /// </summary>
    public void SetBigFireflameActive(int active) {
        bool isActivate = (active != 0);
        isActivate = isActivate && IsDead() == false;

        bigFlameAttackTriggers.canTrigger = isActivate;
        for (int i = 0; i < bigFlameAttackParticleSystems.Length; i++) {
            bigFlameAttackParticleSystems[i].loop = isActivate;
        }

        if (isActivate) {
            bigFlameAttackTriggers.gameObject.SetActive(true);
            SoundManager.Instance.PlayEffect(afterAttack2Clip);
        }
    }

    /// <summary>
    /// Same steps as OnStartMissile: arms Update's missile firing with a full set count.
    /// </summary>
    public void StartMissile() {
        m_IsMissileFire = true;
        m_MissileFireSetCount = missileFireSetCount;

        SoundManager.Instance.PlayEffect(afterAttack3Clip);
    }
}
