/*
 * Runs a two-phase boss enemy that steps through a configurable list of attack and move patterns,
 * then swaps body, hit colliders, health, speed and pattern list when its first health bar is
 * drained. Init and SetByDamagedState set up the current phase, and InitAttack configures the
 * projectile helpers for it. CheckNextPattern is the hub: animation-event callbacks
 * (OnFinishAttack, OnFinishIdle, OnFinishProvoke and so on), the FollowMove arrival callback and
 * the move timer in Update all return to it to pick the next state. In the normal phase, moving
 * hits are counted and periodically turned into an upward evade, and Attack3 only starts once the
 * body is at or above a height limit. m_DamageState decides which animator, colliders and
 * projectile settings are live, so it must change before SetByDamagedState and InitAttack run.
 */
using UnityEngine;
using System.Collections;

public class Helga : EnemyObject
{
    /// <summary>
    /// Entries of the serialized pattern arrays; CheckNextPattern maps each one to a state or to a
    /// timed chase of the player.
    /// </summary>
    public enum AttackPattern
    {
        Attack1,
        Attack2,
        Attack3,
        Idle,
        Move7Sec,
        Move3Sec,
    }

    [Header("-- Helga --")]
    public AttackPattern[] attackPattern = new AttackPattern[]{}; 
    public AttackPattern[] attackPattern_Damaged = new AttackPattern[]{}; 

    public float damagedSpeedRate = 1.5f;

    [Header("-- Helga Sound--")]
    public AudioClip[] provokeClipArray;
    public AudioClip attackClip_Damaged;
    public AudioClip afterAttack2Clip_Damaged1;
    public AudioClip afterAttack2Clip_Damaged2;
    public AudioClip attack3Clip_Damaged;
    public AudioClip[] footstepClipArray;
    public AudioClip evadeClip;

    public int normalMaxHp;

    public int damagedMaxHp;

    public Animator normalAnimator;
    public Animator damagedAnimator;

    public Collider2D[] normalHitColliderArray;
    public Collider2D[] damagedHitColliderArray;
    public ObjectPool objectPool;

    [Header("Evade")]
    public uint evadePerHit = 2;
    public float evadeMoveSpeed = 10f;
    public float evadeMoveDistance = 2f;
    public AnimationPauseUtil animationPauseUtil;

    [Header("Attack1 Spider Web")]
    public int spiderWebCount = 3;
    public float spiderWebAngleGap = 30f;
    public float spiderWebDistance = 4f;
    public CircleAnimationCurveProjectiles animationCurveProjectiles;
    public Transform spiderWebStartPosition;

    [Header("Attack2 Circle Group Projectile")]
    public float circleGroupSpeed = 1f;
    public float circleGroupSpeed_Damaged = 1f;
    public float circleGroupSpeed_Damaged2 = 1.2f;
    public float circleChildSpeed = 3f;
    public float circleChildSpeed_Damaged = 3f;
    public float circleGroupLifeTime = 5f;
    public float circleGroupLifeTime_Damaged = 5f;
    public float circleGroupLifeTime_Damaged2 = 2.5f;
    public int circleGroupLineCount = 12;
    public int circleGroupLineCount_Damaged = 9;
    public float circleGroupFireAngle = -90f;
    public float circleGroupFireAngle_Damaged = -60f;
    public float circleGroupFireAngle_Damaged2 = -130f;

    public HelgaCircleGroupProjectiles circleGroupProjectiles;
    public Transform circleGroupProjectilePosition;

    [Header("Attack3 Direction 4way Projectile")]
    public float attack3MoveSpeed = 0.3f;
    public CircleProjectiles attack3CircleProjectile;
    public Transform attack3AttackPosition;
    public Transform attack3UpPositionLimit;
    public GameObject attack3EffectObject;
    public float circleProjectileSpeed = 3f;
    public int circleProjectileDirectionCount = 4;
    public float circleProjectileInterval = 0.2f;
    public int circleProjectileFireCount = 4;
    public int circleProjectileFireCount_Damaged = 16;
    public float[] circleProjectileFireAngleArray;

    [Header("Attack4 Worm Wave Projectile")]
    public LittleSpiderController littleSpiderController;
    public Transform littleSpiderStartPosition;

    public WormProjectiles wormProjectiles;
    public Transform wormProjectileStartPosition;
    public int wormProjectileCount = 5;
    public float wormProjectileFireInterval = 4f;
    public float wormProjectileSecendFireDelay = 0.2f;


    private FollowMove m_FollowMove;
    private uint m_EvadeHitCount;
    /// <summary>
    /// Index into m_AttackPattern for the next pattern; it wraps to 0 once it reaches the length
    /// and is reset by InitAttack.
    /// </summary>
    private uint m_AttackIndex;
    private int m_Attack3FireCount = 0;
    private Vector3 m_Attack3MovePosition = Vector3.zero;
    private bool m_DidProvoke = false;
    private bool m_IsInEvade = false;
    /// <summary>
    /// True while an evade is being used to climb toward attack3UpPositionLimit rather than to
    /// dodge hits.
    /// </summary>
    private bool m_EvadeForAttack3 = false;
    private float m_RemainMoveTime = 0f;
    /// <summary>
    /// Accumulates across moves in the damaged phase and keeps any excess after each worm volley,
    /// so volleys stay on a fixed rhythm of move time.
    /// </summary>
    private float m_ElapsedMoveTime4WormProjectile = 0f;
    private Vector3 m_EvadePosition;
    private AttackPattern[] m_AttackPattern;
    private Vector3 m_Attack3OriginalLocalPosition;

    //---------------------------------------------------------
    // function

    protected override void OnValidate() {
        base.OnValidate();

        // check Array
        if (circleProjectileFireAngleArray.Length == 0) {
            Debug.LogError("attack3FireAngleArray is null");
        }
    }

    /// <summary>
    /// Only the normal phase is checked here; once the integer health is 0 or 1, the boss turns
    /// invincible and enters Die, which StartDie turns into the phase change instead of a real
    /// death.
    /// </summary>
    protected override void CheckAndSetDamagedMode() {

        if (m_DamageState == DamageState.Normal) {
            if ((int)HealthValue >= 0 && (int)HealthValue <= 1) {
                if (m_DamagedPointExplosion != null) {
                    m_DamagedPointExplosion.StartExplosion();
                }

                invincible = true;
                SetState(State.Die);
            }
        }
    }

    public void OnPlayAttackSound() {
        SoundManager.Instance.PlayEffect(this.attackClip);
    }

    void SetDefaultBodyScale() {
        normalAnimator.transform.localScale = Vector3.one;
        damagedAnimator.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Applies the current m_DamageState: it refills health to that phase's maximum, enables only
    /// that phase's hit colliders, rebinds the hp bar, and selects the animator, speed and pattern
    /// list; the other animator is sent to Idle if it has already initialized.
    /// </summary>
    void SetByDamagedState() {

        if (m_DamageState == DamageState.Normal) {
            hp = normalMaxHp;
            HealthValue = hp;

            foreach(Collider2D each in normalHitColliderArray) {
                each.enabled = true;
            }
            foreach(Collider2D each in damagedHitColliderArray) {
                each.enabled = false;
            }

            SceneSingleton<StageManager>.Instance.SetHpBar(gameObject, HealthValue);

            m_Animator = normalAnimator;
            m_Speed = speed;
            m_AttackPattern = this.attackPattern;

            if (damagedAnimator.isInitialized) {
                damagedAnimator.SetTrigger(MetaData.Idle);
            }

        } else {
            hp = damagedMaxHp;
            HealthValue = hp;

            foreach(Collider2D each in normalHitColliderArray) {
                each.enabled = false;
            }
            foreach(Collider2D each in damagedHitColliderArray) {
                each.enabled = true;
            }

            SceneSingleton<StageManager>.Instance.SetHpBar(gameObject, HealthValue, false);
            // The bar is forced full here because the damaged phase starts with a fresh maximum.
            SceneSingleton<StageManager>.Instance.hpBar.SetFillMax();

            m_Animator = damagedAnimator;
            // For example, speed 2 with damagedSpeedRate 1.5 gives a damaged move speed of 3.
            m_Speed = speed*damagedSpeedRate;
            m_AttackPattern = this.attackPattern_Damaged;

            if (normalAnimator.isInitialized) {
                normalAnimator.SetTrigger(MetaData.Idle);
            }
        }

        SetIdleAnimationAndDeActive();
    }

    protected override void Update() {
        base.Update();

        if (m_IsInEvade) {
            // Closes a fixed fraction of the remaining gap each frame rather than moving at
            // constant speed; with evadeMoveSpeed 10 and a 0.016 s frame, about 16% of the
            // distance is covered per frame.
            transform.position -= (transform.position - m_EvadePosition) * evadeMoveSpeed * Time.deltaTime;

            // When within 0.05 units, the pause helper turned on in StartEvade is switched off and
            // the animator runs at normal speed again.
            if (Utils.IsArrived(transform.position, m_EvadePosition, 0.05f)) {
                animationPauseUtil.enabled = false;
                m_Animator.speed = 1;
            }
        } else if (m_State == State.Move && m_ReservedState == State.None) {
            Utils.SetAnimatorMoveXYByDegree4Direction(m_Animator, m_FollowMove.targetDirectionAngle);

            m_RemainMoveTime -= Time.deltaTime;

            if (damagedState == DamageState.Damaged) { 
                m_ElapsedMoveTime4WormProjectile += Time.deltaTime;

                // A volley interrupts the move without resetting m_RemainMoveTime, so the move
                // continues with its leftover time after OnFinishAttack4 returns to Move.
                if (m_ElapsedMoveTime4WormProjectile >= wormProjectileFireInterval) {
                    m_FollowMove.isFollow = false;
                    m_ElapsedMoveTime4WormProjectile -= wormProjectileFireInterval;
                    wormProjectiles.StartFire();

                    SetState(State.Attack4);
                    return;
                }
            }

            // When the 7 or 3 second budget runs out before the FollowMove target is reached, the
            // next pattern starts anyway.
            if (m_RemainMoveTime <= 0) {
                CheckNextPattern();
            }

        } else if (m_State == State.Attack3) {
            // forward, back
            transform.position = Vector3.MoveTowards(transform.position, m_Attack3MovePosition, attack3MoveSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Hit reactions may only interrupt Idle or Move, and never during either kind of evade.
    /// </summary>
    protected override bool CanChangeHitState() {
        if (m_IsInEvade || m_EvadeForAttack3) {
            return false;
        }

        if (m_State == State.Idle || m_State == State.Move) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Arrival callback registered with FollowMove in InitAttack; reaching the player ends the
    /// current move early.
    /// </summary>
    void OnTargetArrivedEvent(bool isPriorityTarget) {
        if (IsDead() || m_State != State.Move) {
            return;
        }

        if (!SceneSingleton<StageManager>.Instance.isPlaying || m_Player.IsDead()) {
            SetState(MovingObject.State.Idle);
            return;
        }

        CheckNextPattern();
    }

    protected override void Awake() {
        base.Awake();

        m_FollowMove = GetComponent<FollowMove>();

        // Cached so StartAttack3 can mirror the fire point from a fixed original value, not from
        // an already mirrored one.
        m_Attack3OriginalLocalPosition = attack3AttackPosition.localPosition;
    }


    public void OnPlayProvokeClip(int index) {
        if (index < provokeClipArray.Length) {
            SoundManager.Instance.PlayEffect(provokeClipArray[index]);
        }
    }

    protected override void StartMove() {
        base.StartMove();
        m_FollowMove.isFollow = true;
    }

    void StopFireAllProjectile() {
        wormProjectiles.StopFire ();
        attack3CircleProjectile.StopFire ();
        littleSpiderController.StopMake ();
    }

    /// <summary>
    /// The hidden animator is advanced with zero time before being deactivated, so the Idle trigger
    /// set in SetByDamagedState is evaluated first.
    /// </summary>
    protected override void SetAnimationDeActive() {
        if (m_DamageState == DamageState.Normal) {
            damagedAnimator.Update(0);

            normalAnimator.gameObject.SetActive(true);
            damagedAnimator.gameObject.SetActive(false);

        } else {
            normalAnimator.Update(0);

            damagedAnimator.gameObject.SetActive(true);
            normalAnimator.gameObject.SetActive(false);
        }
    }

    public void OnMakeAttack3Effect() {
        objectPool.GetObjectForType(attack3EffectObject.name, attack3AttackPosition.position);
    }

    public override void WakeUp() {
        base.WakeUp();

        SceneSingleton<StageManager>.Instance.hpBar.SetAlpha(1);
        SetState(State.Provoke);
    }

    /// <summary>
    /// After the first provoke, idle uses the ADD_IDLE trigger instead of the plain Idle trigger.
    /// </summary>
    protected override void StartIdle() {
        if (m_DidProvoke) {
            m_Animator.SetTrigger(MetaData.AnimatorState.ADD_IDLE);
        } else {
            m_Animator.SetTrigger(MetaData.Idle);
        }
    }

    /// <summary>
    /// In the normal phase, dying is turned into the transition to the damaged phase: projectiles
    /// stop, the state jumps straight to Provoke without SetState, the camera zooms on the boss,
    /// and OnFinishProvoke later applies the new phase; only a death in the damaged phase runs the
    /// base death.
    /// </summary>
    protected override void StartDie() {
        m_FollowMove.isFollow = false;
        StopFireAllProjectile(); 

        SetDefaultBodyScale();

        if (m_DamageState == DamageState.Normal) {
            // This is assigned before CancelReservedState, so that call already sees the damaged
            // phase.
            m_DamageState = DamageState.Damaged;
            CancelReservedState();

            m_DamageState = DamageState.Damaged;
            m_State = State.Provoke;
            m_Animator.SetTrigger(MetaData.Provoke);
            invincible = true;

            SceneSingleton<CameraManager>.Instance.ChangeTarget(transform);
            SceneSingleton<CameraManager>.Instance.Zoom(1.3f, 0.3f);

        } else {
            base.StartDie();
            StartCoroutine(ChangeToSolid());
        }
    }


    /// <summary>
    /// Eight seconds after death the boss becomes Solid; the clear dialogue then starts either as
    /// the callback of the death event scene or, when no event scene is shown, directly after four
    /// more seconds.
    /// </summary>
    protected override IEnumerator ChangeToSolid() {
        yield return new WaitForSeconds(8);

        SetState(State.Solid);

		if (Global.Instance.ShowEventScene ()) {
			SceneSingleton<StageManager>.Instance.StartEnemyDieEventScene (StartStageClearDialogue);
		}

        yield return new WaitForSeconds(4);

		if (!Global.Instance.ShowEventScene ()) {
			StartStageClearDialogue ();
		}

    }


    // Animation event

    public void OnPlayAttack2Sound() {
        SoundManager.Instance.PlayEffect(this.attack2Clip);
    }
        
    /// <summary>
    /// Provoke runs both at wake-up and at the phase change; only the second rebuilds the body and
    /// attack setup before the first pattern.
    /// </summary>
    public override void OnFinishProvoke() {
        base.OnFinishProvoke();
        invincible = false;

        if (m_DamageState == DamageState.Damaged) {
            SceneSingleton<CameraManager>.Instance.ChangeTarget(m_Player.transform);
            SceneSingleton<CameraManager>.Instance.ZoomOut_BulletTime();

            SetByDamagedState();
            InitAttack();
        } else {
            CheckNextPattern();
        }
    }

    public override void OnFinishAttack2() {
        base.OnFinishAttack2();
        CheckNextPattern();
    }
        
    protected override void StartAttack() {
        base.StartAttack();

        if (damagedState == DamageState.Damaged) {
            SoundManager.Instance.PlayEffect(attackClip_Damaged);
        }
    }

    /// <summary>
    /// Called once per Attack3 fire cycle; the attack ends only after one cycle per entry in
    /// circleProjectileFireAngleArray, so three angles mean three cycles.
    /// </summary>
    public override void OnFinishAttack3() {
        m_Attack3FireCount++;

        if (m_Attack3FireCount >= circleProjectileFireAngleArray.Length) {
            base.OnFinishAttack3();
            SetDefaultBodyScale();
            CheckNextPattern();
        }
    }

    #region Attack1

    public void OnStartSpiderWeb() {
        animationCurveProjectiles.Fire(spiderWebStartPosition.transform.position);

        SoundManager.Instance.PlayEffect(afterAttackClip);
    }

    #endregion

    #region Attack2


    /// <summary>
    /// The normal phase fires at circleGroupFireAngle and the damaged phase at
    /// circleGroupFireAngle_Damaged, with the speed and lifetime given to Init in InitAttack.
    /// </summary>
    public void OnStartCircleGroupProjectile () {

        if (m_DamageState == DamageState.Normal) {
            circleGroupProjectiles.Fire (circleGroupProjectilePosition.position, circleGroupFireAngle);
        } else {
            circleGroupProjectiles.Fire (circleGroupProjectilePosition.position, circleGroupFireAngle_Damaged);
        }

        if (damagedState == DamageState.Damaged) {
            SoundManager.Instance.PlayEffect(afterAttack2Clip_Damaged1);
        }

        SoundManager.Instance.PlayEffect(afterAttack2Clip);
    }

    /// <summary>
    /// Damaged-only second volley that overrides angle, group speed and lifetime, for example -130
    /// degrees, speed 1.2 and 2.5 seconds with the defaults.
    /// </summary>
    public void OnStartCircleGroupProjectile2 () {
        circleGroupProjectiles.Fire (circleGroupProjectilePosition.position, circleGroupFireAngle_Damaged2, circleGroupSpeed_Damaged2, circleGroupLifeTime_Damaged2);
        SoundManager.Instance.PlayEffect(afterAttack2Clip_Damaged2);
        SoundManager.Instance.PlayEffect(afterAttack2Clip);
    }
        
    #endregion 

    #region Attack3

    public void OnPlayFootStepSound(int index) {
        if (footstepClipArray.Length > index) {
            SoundManager.Instance.PlayEffect(footstepClipArray[index]);
        }
    }

    public void OnStartCircleProjectile() {
        var position = attack3AttackPosition.position;

        if (m_Animator.transform.localScale.x > 0) {
            position.x = -position.x;
        }

        attack3CircleProjectile.SetValue(attack3AttackPosition);
        // The angle for this cycle comes from the current fire count, so cycle 0 uses the first
        // array entry.
        attack3CircleProjectile.SetAngle(circleProjectileFireAngleArray[m_Attack3FireCount]);

        attack3CircleProjectile.Attack_Interval(circleProjectileFireCount);

        // The damaged phase adds a one-shot burst on top of the interval fire.
        if (m_DamageState == DamageState.Damaged) {
            attack3CircleProjectile.AttackOneShot(circleProjectileFireCount_Damaged);
        }

        SoundManager.Instance.PlayEffect(afterAttack3Clip);
    }

    #endregion

    public override void StartProvoke() {
        base.StartProvoke();
        m_DidProvoke = true;
        invincible = true;
    }

    /// <summary>
    /// Counts hits only in the normal phase while moving and not from a warning; all other hits use
    /// the base rules.
    /// </summary>
    public override bool IsHit(HitInfo info) {
        if (m_DamageState == DamageState.Damaged || m_IsInEvade ||
                m_State != State.Move || info.isFromWarning) {
            return base.IsHit(info);
        }

        if (CheckBombIdAndInvincible(info)) {
            return false;
        }

        // The hit id is recorded before counting, so a repeated id is rejected by
        // CheckBombIdAndInvincible and not counted twice.
        SaveHitId(info);

        m_EvadeHitCount++;

        // Every evadePerHit-th counted hit is dodged and rejected, and the others are accepted.
        // Init starts the counter at evadePerHit, so the first counted hit already triggers an
        // evade; with 2 the counts then go 3 (evade), 1, 2 (evade).
        if (m_EvadeHitCount >= evadePerHit) {
            m_EvadeHitCount = 0;
            m_EvadeForAttack3 = false;
            StartEvade();
            return false;

        } else {
            return true;
        }
    }

    #region Evade hit count

    /// <summary>
    /// Sets an upward target of evadeMoveDistance, clamped to the top of the FollowMove boundary,
    /// and stops following; Update then glides the body there.
    /// </summary>
    void StartEvade() {
        m_IsInEvade = true;
        m_Animator.SetTrigger(MetaData.Evade);

        m_EvadePosition = transform.position;
        m_EvadePosition.y += evadeMoveDistance;
        m_EvadePosition.y = Mathf.Min(m_EvadePosition.y, m_FollowMove.moveBoundaryTopLeft.position.y);

        animationPauseUtil.enabled = true;

        m_FollowMove.isFollow = false;

        SoundManager.Instance.PlayEffect(evadeClip);
    }


    /// <summary>
    /// Animation event at the end of the evade; it returns to following and either goes back to
    /// idle looping or re-checks the Attack3 height.
    /// </summary>
    public void OnFinishEvade() {
        if (!m_IsInEvade) {
            // evade forced stopped
            return;
        }
        
        m_IsInEvade = false;
        m_FollowMove.isFollow = true;

        if (m_EvadeForAttack3) {
            CheckAttack3UpLimite();
        } else {
            m_Animator.SetTrigger(MetaData.AnimatorState.IDLE_LOOP);
        }
    }

    #endregion
    
    /// <summary>
    /// Repeats evades upward until the body reaches attack3UpPositionLimit, then starts Attack3;
    /// each pass through OnFinishEvade calls this again.
    /// </summary>
    void CheckAttack3UpLimite() {
        var attack3UpPosition = attack3UpPositionLimit.position;

        if (attack3UpPosition.y > transform.position.y) {
            m_EvadeForAttack3 = true;
            StartEvade();

        } else {
            m_EvadeForAttack3 = false;
            SetState(State.Attack3);
        }

    }


    /// <summary>
    /// Contact in either collision callback pushes the player back from the boss while it is alive.
    /// </summary>
    void OnCollisionEnter2D(Collision2D coll) {
        if (coll.gameObject.CompareTag("Player")) {
            if (!IsDead()) {
                m_Player.StartPullBack(transform.position);
            }
        }
    }

    #region attack4

    public void OnStartLittleSpider() {
        littleSpiderController.StartMake();
    }

    #endregion

    /// <summary>
    /// Returns to Move after the worm volley; m_RemainMoveTime keeps its leftover value.
    /// </summary>
    public override void OnFinishAttack4() {

        if (IsDead()) {
            return;
        }

        SetState(State.Move);
    }


    public override void OnFinishAttack() {
        base.OnFinishAttack();
        CheckNextPattern();
    }


    public override void OnFinishIdle() {
        base.OnFinishIdle();


        if (SceneSingleton<StageManager>.Instance.isPlaying &&
            !m_Player.IsDead()) {
            CheckNextPattern();
        }
    }

    void OnCollisionStay2D(Collision2D coll) {
        if (coll.gameObject.CompareTag("Player")) {
            if (!IsDead()) {
                m_Player.StartPullBack(transform.position);
            }
        }
    }


    /// <summary>
    /// Following stops first, so any state other than a move starts from a standstill. A dead boss
    /// leaves the index unchanged. With an empty game or a dead player, it idles.
    /// </summary>
    void CheckNextPattern() {
        m_FollowMove.isFollow = false;

        if (IsDead()) {
            return;
        }

        if (!SceneSingleton<StageManager>.Instance.isPlaying || 
            m_Player.IsDead()) {
            SetState(State.Idle);
            return;
        }

            // Wraps before reading; with three patterns and index 3, pattern 0 plays and the index
            // becomes 1.
            if (m_AttackIndex >= m_AttackPattern.Length) {
                m_AttackIndex = 0;
            }

        switch (m_AttackPattern[m_AttackIndex]) {
            case AttackPattern.Attack1:
                SetState(State.Attack);
                break;

            case AttackPattern.Attack2:
                SetState(State.Attack2);
                break;

            case AttackPattern.Attack3:
                // The damaged phase skips the height check and evade climb before Attack3.
                if (damagedState == DamageState.Damaged) {
                    SetState(State.Attack3);

                } else {
                    CheckAttack3UpLimite();
                }
                break;

            case AttackPattern.Idle:
                SetState(State.Idle);
                break;

            case AttackPattern.Move7Sec:
                m_RemainMoveTime = 7f;
                m_FollowMove.targetTransform = m_Player.transform;
                m_FollowMove.ChangeSpeed(m_Speed);
                m_FollowMove.isFollow = true;
                // Both move patterns retarget FollowMove at the player with the current phase
                // speed and set m_RemainMoveTime, which Update counts down.
                SetState(State.Move, true);
                break;

            case AttackPattern.Move3Sec:
                m_RemainMoveTime = 3f;
                m_FollowMove.targetTransform = m_Player.transform;
                m_FollowMove.ChangeSpeed(m_Speed);
                m_FollowMove.isFollow = true;
                SetState(State.Move, true);
                break;
        }
        m_AttackIndex++;
    }

    /// <summary>
    /// Resets pattern order and evade flags, then sets up only the projectile helpers used by the
    /// current phase: spider webs fanning from -90 degrees in the normal phase, little spiders and
    /// worms in the damaged phase, and the circle group with phase-specific values.
    /// </summary>
    protected override void InitAttack() {
        base.InitAttack();

        m_AttackIndex = 0;
        m_IsInEvade = false;
        m_EvadeForAttack3 = false;

        if (m_DamageState == DamageState.Normal) {
            m_Speed = speed;

            animationCurveProjectiles.Init(-90, spiderWebAngleGap, spiderWebDistance, spiderWebCount, 0);
            circleGroupProjectiles.Init(circleGroupSpeed, circleChildSpeed, circleGroupLifeTime, circleGroupLineCount);

        } else {
            m_Speed = speed * damagedSpeedRate;

            circleGroupProjectiles.Init(circleGroupSpeed_Damaged, 
                circleChildSpeed_Damaged, circleGroupLifeTime_Damaged, circleGroupLineCount_Damaged);

            // littleSpider
            littleSpiderController.Init(littleSpiderStartPosition);

            wormProjectiles.Init(wormProjectileCount, wormProjectileSecendFireDelay, wormProjectileStartPosition);
        }

        // The Attack3 projectile gets the same setup in both phases; the phase difference is only
        // the extra one-shot burst in OnStartCircleProjectile.
        attack3CircleProjectile.Init(attack3AttackPosition, circleProjectileSpeed, 
            circleProjectileDirectionCount, 0, circleProjectileInterval, 0, false);

        // The arrival callback and the 0.01 argument are registered again each time, using the
        // speed for the phase.
        m_FollowMove.Init(m_Speed, OnTargetArrivedEvent, 0.01f);
    }

    protected override void StartAttack3() {
        base.StartAttack3();

		m_FollowMove.isFollow = false;
        m_Attack3FireCount = 0;

        // A boss on the right side (x > 0) slides to the left boundary x with the default facing
        // and a mirrored fire point; otherwise it slides to the right boundary, its sprites are
        // flipped and the original fire point is used. The y value stays where it is.
        m_Attack3MovePosition = transform.position;
        var position = transform.position;

        if (position.x > 0) {
            m_Attack3MovePosition.x = m_FollowMove.moveBoundaryTopLeft.position.x;

            normalAnimator.transform.localScale = Vector3.one;
            damagedAnimator.transform.localScale = Vector3.one;

            attack3AttackPosition.localPosition = new Vector3(-m_Attack3OriginalLocalPosition.x, m_Attack3OriginalLocalPosition.y , m_Attack3OriginalLocalPosition.z);

        } else {
            m_Attack3MovePosition.x = m_FollowMove.moveBoundaryButtomRight.position.x;

            normalAnimator.transform.localScale = new Vector3(-1, 1, 1);
            damagedAnimator.transform.localScale = new Vector3(-1, 1, 1);

            attack3AttackPosition.localPosition = m_Attack3OriginalLocalPosition;
        }

        if (damagedState == DamageState.Normal) {
            SoundManager.Instance.PlayEffect(attack3Clip);
        } else {
            SoundManager.Instance.PlayEffect(attack3Clip_Damaged);
        }
    }

    /// <summary>
    /// The provoke flag is cleared before base.Init so StartIdle plays the plain Idle trigger until
    /// the first provoke. SetByDamagedState must run before InitAttack, since InitAttack uses the
    /// phase, speed and animator it sets.
    /// </summary>
    public override void Init() {
        m_DidProvoke = false;
        base.Init();

        SceneSingleton<StageManager>.Instance.hpBar.SetAlpha(0);
        SceneSingleton<StageManager>.Instance.EndScreenTouch();

        SetByDamagedState();

        m_ItemDropHeight = 1f;
        m_ItemDropSpeed = 5f;
        m_NormalItemDropMaxHp = normalMaxHp;
        m_DamagedItemDropMaxHp = damagedMaxHp;

        // Starting at the threshold makes the first qualifying hit in the normal phase trigger an
        // evade.
        m_EvadeHitCount = evadePerHit;
        objectPool.Reset();
        m_Animator.speed = 1;

        StopFireAllProjectile();
        SetDefaultBodyScale();

        InitAttack();

    }
}
