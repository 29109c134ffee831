/*
 * Runs a two-phase boss that works through a list of attack and move patterns, picking the next
 * one each time an attack, idle or move ends. When the normal-phase HP runs out, the boss switches
 * to a damaged phase with its own animator, collider, HP, speed and pattern list. CheckNextPattern
 * is the hub: finish callbacks, FollowMove arrival events and the move timer in Update all lead to
 * it. Animation events call the public On... methods, which spawn bombs and projectiles.
 * SetByDamagedState must run before InitAttack, so that InitAttack reads the values of the current
 * phase.
 */
using System.Collections;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Rocco : EnemyObject
{
    public enum AttackPattern
    {
        Attack1,
        Attack2,
        Attack3,
        Attack4,
        Idle,
        Move7Sec,
        Move3Sec
    }

    [Header("-- Rocco --")]
    public AttackPattern[] attackPattern = new AttackPattern[0];
    public AttackPattern[] attackPattern_Damaged = new AttackPattern[0];
    /// <summary>
    /// Multiplies speed in the damaged phase; with speed 2 and rate 1.5, the boss moves at 3.
    /// </summary>
    public float damagedSpeedRate = 1.5f;

    public int normalMaxHp;
    public int damagedMaxHp;

    public Animator normalAnimator;
    public Animator damagedAnimator;
    public Collider2D normalHitCollider;
    public Collider2D damagedHitCollider;

    public AnimationLoopUtil normalAnimaionLoopUtil;
    public AnimationLoopUtil damagedAnimaionLoopUtil;

    public RoccoSoundPlayer normalSoundPlayer;
    public RoccoSoundPlayer damagedSoundPlayer;

    public int bombCount = 4;
    public int bombCount_Damaged = 5;
    public float bombDistanceRange = 5.5f;

    public ObjectPool objectPool;


    public GameObject poisonSmokeObject;

    [Header("Attack1 Poison Gas")]
    public StickBombController stickBombController;
    public Transform attack1LeftPosition;
    public Transform attack1RightPosition;


    [Header("Attack2 Projectile Big Ball")]
    public float projectileSpeed = 4f;
    public float projectileSpeed_Damaged = 4f;
    public float projectileMoveDistance = 2f;
    public float projectileMoveDistance_Damaged = 2f;
    /// <summary>
    /// Before each big ball, the angle is advanced by projectileAngleGap, so the first shot is
    /// already offset. With -45, -20 and a count of 5, the balls fire at -65, -85, -105, -125 and
    /// -145.
    /// </summary>
    public float projectileStartAngle = -45f;
    public float projectileStartAngle_Damaged = -45f;
    public float projectileAngleGap = -20f;
    public int projectileCount = 5;
    public int projectileCount_Damaged = 6;
    public float projectileRadius = 2f;
    public float projectileRadius_Damaged = 2f;

    public LinearProjectiles linearProjectiles;
    public Transform attack2Position;

    [Header("Attack2 Projectile Small")]
    public int smallProjectileCount = 8;
    public int smallProjectileCount_Damaged = 10;
    public float smallProjectileSpeed = 2f;

    public CircleProjectiles circleProjectiles;

    [Header("Attack3 Rush")]
    public Vector3 attack3BackMoveDistance = new Vector3(0, 5, 0);
    public float attack3BackMoveSpeed = 5f;
    public float attack3BackAnimaitionSpeed = 3f;
    public float attack3RushSpeed = 20f;
    /// <summary>
    /// The rush angle is clamped to within this many degrees of -90; with 60, it is clamped to the
    /// range -150 to -30.
    /// </summary>
    public float attack3AngleLimit = 60f;
    public Transform attack3BackPosition;

    /// <summary>
    /// Minimum time between damaged-phase rush splashes; OnValidate reports values below 0.033.
    /// </summary>
    public float attack3SplashTimeGap = 0.04f;
    public float attack3SplashDistance = 1.5f;
    public ProjectileController projectileController;
    public GameObject attack3SplashObject;

    private FollowMove m_FollowMove;
    private Vector3 m_Attack3RushDirection;
    /// <summary>
    /// Refers to either attackPattern or attackPattern_Damaged; SetByDamagedState chooses which.
    /// </summary>
    private AttackPattern[] m_AttackPattern;
    /// <summary>
    /// True while moving up to the Attack3 wind-up point; on arrival, the rush starts instead of
    /// the next pattern.
    /// </summary>
    private bool m_IsMoveForAttack3;
    /// <summary>
    /// True while returning to attack3BackPosition after a rush. CheckNextPattern clears it.
    /// </summary>
    private bool m_IsMoveForAttack3Back;
    private bool m_DidProvoke;
    /// <summary>
    /// Set by the rush animation event and cleared by StopAttack3Rush. While it is true, Update
    /// moves the boss and contact does not push the player back.
    /// </summary>
    private bool m_IsInAttack3Rush;
    private float m_ProjectileStartAngle;

    /// <summary>
    /// Position in m_AttackPattern; CheckNextPattern wraps it to 0 once it passes the end.
    /// </summary>
    private uint m_AttackIndex;

    [Header("Attack4 Land Splash")]
    public int attack4ProjectileCount = 15;
    public float attack4ProjectileRadius = 2.5f;
    public RandomInsideCircleProjectiles randomInsideCircleProjectiles;

    private int m_ProjectileCount;
    /// <summary>
    /// Countdown for the Move7Sec and Move3Sec patterns; Update ends the move when it reaches zero.
    /// </summary>
    private float m_RemainMoveTime;
    private float m_ProjectileRadius;

    /// <summary>
    /// Builds up rush time between splashes; the interval is subtracted rather than reset, so
    /// leftover time carries over to the next splash.
    /// </summary>
    private float m_ElapsedRushTime;

    public override void OnFinishAttack()
    {
        base.OnFinishAttack();

        CheckNextPattern();
    }

    /// <summary>
    /// Resets the Attack3 flags and the pattern index, then loads the values of the current phase
    /// into the attack helpers and FollowMove. Running it again after the phase change restarts the
    /// pattern list from the start.
    /// </summary>
    protected override void InitAttack()
    {
        base.InitAttack();

        m_IsMoveForAttack3 = m_IsMoveForAttack3Back = m_IsInAttack3Rush =false;

        m_AttackIndex = 0;

        if (m_DamageState == DamageState.Normal)
        {
            m_Speed = speed;

            stickBombController.SetValues(bombCount, bombDistanceRange);
            linearProjectiles.Init(attack2Position, projectileSpeed, projectileMoveDistance, false);
            circleProjectiles.Init(null, smallProjectileSpeed, smallProjectileCount, 0, 0, 0, true);

            m_ProjectileStartAngle = projectileStartAngle;
            m_ProjectileCount = projectileCount;
            m_ProjectileRadius = projectileRadius;
        }
        else
        {
            m_Speed = speed * damagedSpeedRate;

            stickBombController.SetValues(bombCount_Damaged, bombDistanceRange);
            linearProjectiles.Init(attack2Position, projectileSpeed_Damaged, projectileMoveDistance_Damaged, false);
            circleProjectiles.Init(null, smallProjectileSpeed, smallProjectileCount_Damaged, 0, 0, 0, true);

            m_ProjectileStartAngle = projectileStartAngle_Damaged;
            m_ProjectileCount = projectileCount_Damaged;
            m_ProjectileRadius = projectileRadius_Damaged;
        }

        // In both phases, the Attack4 splash area is centred on the player.
        randomInsideCircleProjectiles.Init(m_PlayerObject.transform, attack4ProjectileCount, attack4ProjectileRadius, 0);
        m_FollowMove.Init(m_Speed, OnTargetArrivedEvent, 0.01f);
    }

    /// <summary>
    /// Places each big ball m_ProjectileRadius from attack2Position along its firing angle. When a
    /// ball has travelled its life distance, FireSmallProjectile bursts small projectiles at the
    /// ball's position.
    /// </summary>
    public void OnStartAttack2Projectile()
    {
        float angle = m_ProjectileStartAngle;

        for (int i = 0; i < m_ProjectileCount; i++)
        {
            angle += projectileAngleGap;

            Vector3 pos = attack2Position.position;
            pos += Utils.AngleToDirectionVector3(angle) * m_ProjectileRadius;

            linearProjectiles.StartFire(pos, angle).OnLifeDistanceDie = FireSmallProjectile;
        }
    }

    private void FireSmallProjectile(Projectile projectile)
    {
        // One shared circleProjectiles is pointed at each dying ball in turn, so every burst
        // starts from the ball that just died.
        circleProjectiles.SetValue(projectile.transform);
        circleProjectiles.Attack();
    }

    public override void OnFinishAttack2()
    {
        base.OnFinishAttack2();

        CheckNextPattern();
    }

    /// <summary>
    /// Aims the rush at the player within the angle limit, then chooses an animation by angle. With
    /// a limit of 60, an angle of -10 is clamped to -30 and uses the top trigger; an angle of -90
    /// uses the plain Attack3 trigger.
    /// </summary>
    protected override void StartAttack3()
    {
        m_IsMoveForAttack3 = false;

        float angle = Utils.DirectionToAngle(m_PlayerObject.transform.position - base.transform.position);

        float topAngleLimit = -90 + attack3AngleLimit;

        if (angle > topAngleLimit)
            angle = topAngleLimit;
        else
        {
            float downAngleLimit = -90 - attack3AngleLimit;

            if (angle < downAngleLimit)
                angle = downAngleLimit;
        }

        m_Attack3RushDirection = Utils.AngleToDirection(angle);

        if (angle > -70)
            m_Animator.SetTrigger(MetaData.TriggerAttack3Top);
        else if (angle < -110)
            m_Animator.SetTrigger(MetaData.TriggerAttack3Down);
        else
            m_Animator.SetTrigger(MetaData.Attack3);

        // OnAttack3Rush checks these enabled flags before it starts moving.
        normalAnimaionLoopUtil.enabled = true;
        damagedAnimaionLoopUtil.enabled = true;
    }

    /// <summary>
    /// In the normal phase, death becomes the phase change: the boss switches to Damaged, provokes
    /// while invincible, and the camera zooms onto it. It only dies for real in the damaged phase.
    /// </summary>
    protected override void StartDie()
    {
        m_FollowMove.isFollow = false;
        m_Animator.speed = 1f;

        if (m_DamageState == DamageState.Normal)
        {
            CancelReservedState();

	        m_DamageState = DamageState.Damaged;
	        m_State = State.Provoke;

	        m_Animator.SetTrigger(MetaData.Provoke);

		    invincible = true;
		
		    SceneSingleton<CameraManager>.Instance.ChangeTarget(transform, 0.5f);
            SceneSingleton<CameraManager>.Instance.Zoom(1.3f, 0.3f);
        }
        else
        {
            base.StartDie();
            StartCoroutine(ChangeToSolid());
        }
    }

    protected override void StartHit()
    {
        base.StartHit();

        m_FollowMove.isFollow = false;
    }

    protected override void StartMove()
    {
        base.StartMove();

        m_FollowMove.isFollow = true;
    }

    /// <summary>
    /// After the first provoke, idling uses the start-battle trigger. Triggers are only set once
    /// the animator is initialized.
    /// </summary>
    protected override void StartIdle()
    {
        if(m_Animator.isInitialized)
        {
            if (m_DidProvoke)
                m_Animator.SetTrigger(MetaData.TriggerStartBattle);
            else
                m_Animator.SetTrigger(MetaData.Idle);
        }

        m_Animator.speed = 1f;
    }

    public override void OnFinishIdle()
    {
        base.OnFinishIdle();

        // If the stage has stopped or the player is dead, the boss stays idle and does not pick
        // another pattern.
        if(SceneSingleton<StageManager>.Instance.isPlaying && !m_Player.IsDead())
            CheckNextPattern();
    }

    private void OnPoisionBombStartDie(StickBomb stickBomb)
    {
        // Registered in Init. It takes a poison smoke from the pool, keyed by the prefab name, at
        // the spot where the bomb dies.
        objectPool.GetObjectForType(poisonSmokeObject.name, stickBomb.transform.position);
    }

    /// <summary>
    /// Disabling the loop utilities also stops a late rush event from starting the movement again.
    /// </summary>
    private void StopAttack3Rush()
    {
        m_IsInAttack3Rush = false;
        normalAnimaionLoopUtil.enabled = false;
        damagedAnimaionLoopUtil.enabled = false;

        SceneSingleton<CameraManager>.Instance.ShakeDown(0.5f, 0.66f);
    }

    public void OnStartPoisonBomb()
    {
        // Throws one set of bombs from the left offset and one from the right, both aimed at where
        // the player is now.
        stickBombController.StartStickBombs(base.transform.position, attack1LeftPosition.localPosition,
            m_PlayerObject.transform.position);
        stickBombController.StartStickBombs(base.transform.position, attack1RightPosition.localPosition,
            m_PlayerObject.transform.position);
    }

    /// <summary>
    /// Starts the rush only if StartAttack3 enabled the loop utilities and nothing has disabled
    /// them since.
    /// </summary>
    public void OnAttack3Rush()
    {
        if (normalAnimaionLoopUtil.enabled || damagedAnimaionLoopUtil.enabled)
            m_IsInAttack3Rush = true;
    }

    /// <summary>
    /// Sends the boss back to attack3BackPosition at wind-up speed. The arrival event, or crossing
    /// the top boundary, then calls CheckNextPattern, because m_IsMoveForAttack3 is already false.
    /// </summary>
    public override void OnFinishAttack3()
    {
        base.OnFinishAttack3();

        m_IsMoveForAttack3Back = true;

        m_FollowMove.targetTransform = null;
        m_FollowMove.secondFixedTargetPosition = attack3BackPosition.position;

        m_FollowMove.ChangeSpeed(attack3BackMoveSpeed);

        m_Animator.speed = attack3BackAnimaitionSpeed;

        m_FollowMove.isFollow = true;

        SetState(State.Move);
    }

    public void OnAttack4ProjectileStart()
    {
        randomInsideCircleProjectiles.AttackOneShot();
    }

    public override void OnFinishAttack4()
    {
        base.OnFinishAttack4();

        CheckNextPattern();
    }

    /// <summary>
    /// The body turns solid after 8 seconds. With event scenes on, the die event scene calls
    /// StartStageClearDialogue; without them, the dialogue starts directly 4 seconds later.
    /// </summary>
    protected override IEnumerator ChangeToSolid()
    {
        yield return new WaitForSeconds(8);

        SetState(State.Solid);

        if(Global.Instance.ShowEventScene())
            SceneSingleton<StageManager>.Instance.StartEnemyDieEventScene(StartStageClearDialogue);

        yield return new WaitForSeconds(4);

        if (!Global.Instance.ShowEventScene())
            StartStageClearDialogue();
    }

    public override void StartProvoke()
    {
        m_Animator.SetTrigger(MetaData.TriggerBattleStart);

        if (m_DamageState == DamageState.Damaged)
            ChangeDamagedImage(false);

        m_DidProvoke = true;
        // Invincibility lasts until OnFinishProvoke.
        invincible = true;
    }

    public override void WakeUp()
    {
        base.WakeUp();

        // Shows the HP bar that Init hid.
        SceneSingleton<StageManager>.Instance.hpBar.SetAlpha(1);

        SetState(State.Provoke);
    }

    protected override void SetAnimationDeActive()
    {
        // Keeps only the animator object of the current phase active.
        if (m_DamageState == DamageState.Normal)
        {
            damagedAnimator.Update(0);
            normalAnimator.gameObject.SetActive(true);
            damagedAnimator.gameObject.SetActive(false);
        }
        else
        {
            normalAnimator.Update(0);
            damagedAnimator.gameObject.SetActive(true);
            normalAnimator.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only idle or moving bosses can be put into the hit state, and then only half the time;
    /// attacks are never interrupted by a hit.
    /// </summary>
    protected override bool CanChangeHitState()
    {
        if (m_State == State.Idle || m_State == State.Move)
        {
            if (Random.value > 0.5f)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Called by FollowMove on arrival and by Update when the boss crosses the top boundary. Moves
    /// that are no longer in the Move state are ignored.
    /// </summary>
    private void OnTargetArrivedEvent(bool isPriorityTarget)
    {
        if (IsDead() || m_State != State.Move)
            return;

        if(!SceneSingleton<StageManager>.Instance.isPlaying || m_Player.IsDead())
        {
            SetState(State.Idle);
            return;
        }

        if(m_IsMoveForAttack3)
        {
            m_Animator.speed = 1f;
            SetState(State.Attack3);
        }
        else
            CheckNextPattern();
    }

    protected override void Update()
    {
        base.Update();

        // Movement logic runs only when no state change is queued.
        if (m_State == State.Move && m_ReservedState == State.None)
        {
            if (m_IsMoveForAttack3 || m_IsMoveForAttack3Back)
            {
                // Moving up for Attack3, or moving back after it, counts as arrival once the boss
                // rises above the top boundary, even if the target has not been reached.
                if (m_FollowMove.moveBoundaryTopLeft.position.y < transform.position.y)
                {
                    m_FollowMove.isFollow = false;
                    OnTargetArrivedEvent(false);
                }
            }
            else
            {
                m_RemainMoveTime -= Time.deltaTime;

                if (m_RemainMoveTime <= 0)
                    CheckNextPattern();
            }
        }
        else if (m_State == State.Attack3 && m_IsInAttack3Rush)
        {
            transform.Translate(m_Attack3RushDirection * attack3RushSpeed * Time.deltaTime);

            // The rush stops after passing the right edge while heading right, after passing the
            // left edge while heading left, or after dropping below the bottom. The state stays
            // Attack3 until its animation finishes.
            if (m_FollowMove.moveBoundaryButtomRight.position.x < transform.position.x && m_Attack3RushDirection.x > 0
                || m_FollowMove.moveBoundaryTopLeft.position.x > transform.position.x && m_Attack3RushDirection.x < 0
                || m_FollowMove.moveBoundaryButtomRight.position.y > transform.position.y)
            {
                StopAttack3Rush();

                if (m_DamageState == DamageState.Normal)
                    normalSoundPlayer.OnPlayAttack3Sound(2);
                else
                    damagedSoundPlayer.OnPlayAttack3Sound(2);
            }

            if (m_DamageState == DamageState.Damaged)
            {
                m_ElapsedRushTime += Time.deltaTime;

                // At most one splash is fired per frame. With a gap of 0.04 and 0.033-second
                // frames, the first frame adds nothing, and the second fires a splash and keeps
                // 0.026. Each splash appears attack3SplashDistance behind the boss along the rush
                // direction.
                if (m_ElapsedRushTime > attack3SplashTimeGap)
                {
                    m_ElapsedRushTime -= attack3SplashTimeGap;
                    projectileController.StartProjectile(attack3SplashObject.name, transform.position - m_Attack3RushDirection * attack3SplashDistance, 0f);
                }
            }
        }
    }

    /// <summary>
    /// Stops following, clears the return flag and resets the animation speed before any early
    /// return, so an interrupted move or return cannot continue.
    /// </summary>
    private void CheckNextPattern()
    {
        m_FollowMove.isFollow = false;
        m_IsMoveForAttack3Back = false;
        m_Animator.speed = 1f;

        if (IsDead())
            return;

        if (!SceneSingleton<StageManager>.Instance.isPlaying || m_Player.IsDead())
        {
            SetState(State.Idle);
            return;
        }

        // Wraps before reading; with three patterns, index 3 becomes 0.
        if (m_AttackIndex >= m_AttackPattern.Length)
            m_AttackIndex = 0;

        switch (m_AttackPattern[m_AttackIndex])
        {
            case AttackPattern.Attack1:
                SetState(State.Attack);
                break;
            case AttackPattern.Attack2:
                SetState(State.Attack2);
                break;
            case AttackPattern.Attack3:
                // Attack3 starts by rising to the wind-up point at wind-up speed; the rush begins
                // when OnTargetArrivedEvent sees this flag.
                m_IsMoveForAttack3 = true;
                m_FollowMove.targetTransform = null;
                m_FollowMove.secondFixedTargetPosition = transform.position + attack3BackMoveDistance;

                m_FollowMove.ChangeSpeed(attack3BackMoveSpeed);
                m_Animator.speed = attack3BackAnimaitionSpeed;

                m_FollowMove.isFollow = true;

                SetState(State.Move, true);
                break;
            case AttackPattern.Attack4:
                if(m_DamageState == DamageState.Normal)
                    SetState(State.Idle);
                else
                    SetState(State.Attack4);

                break;
            // Timed moves chase the player. The timer in Update or an earlier arrival ends them
            // through CheckNextPattern.
            case AttackPattern.Move7Sec:
                m_RemainMoveTime = 7;

                m_FollowMove.targetTransform = m_Player.transform;
                m_FollowMove.ChangeSpeed(m_Speed);
                m_FollowMove.isFollow = true;

                SetState(State.Move, true);
                break;
            case AttackPattern.Move3Sec:
                m_RemainMoveTime = 3;

                m_FollowMove.targetTransform = m_Player.transform;
                m_FollowMove.ChangeSpeed(m_Speed);
                m_FollowMove.isFollow = true;

                SetState(State.Move, true);
                break;
            case AttackPattern.Idle:
                SetState(State.Idle);
                break;             
        }

        // The index advances after every pattern, including Idle, so the next call moves on to the
        // next entry.
        m_AttackIndex++;
    }

    public override void OnFinishProvoke()
    {
        base.OnFinishProvoke();

        invincible = false;

        // After the phase-change provoke, the camera returns to the player. The damaged HP,
        // animator and pattern list are loaded, then the attacks are re-initialised with the
        // damaged values.
        if (m_DamageState == DamageState.Damaged)
        {
            SceneSingleton<CameraManager>.Instance.ChangeTarget(m_Player.transform, 0.5f);
            SceneSingleton<CameraManager>.Instance.ZoomOut_BulletTime();

            SetByDamagedState();

            InitAttack();
        }
        else
            CheckNextPattern();
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // Touching the living boss pushes the player back, except during a rush.
        if (coll.gameObject.CompareTag("Player") && !IsDead() && !m_IsInAttack3Rush)
            m_Player.StartPullBack(base.transform.position);
    }

    protected override void Awake()
    {
        base.Awake();

        m_FollowMove = GetComponent<FollowMove>();
    }

    protected override void OnValidate()
    {
        base.OnValidate();

        foreach (AttackPattern pattern in attackPattern)
        {
            if (pattern == AttackPattern.Attack4)
                Debug.LogError("Attack4 exist In normal Attack Parttern :: Error");
        }

        // Rush splashes are spaced by subtracting this gap from the per-frame time.
        if (attack3SplashTimeGap < 0.033f)
            Debug.LogError("Muse Be attack3SplashTimeGap is beggier 0.033");
    }

    public override void Init()
    {
        // Cleared so that StartIdle uses the plain Idle trigger until the next provoke.
        m_DidProvoke = false;

        base.Init();

        // The HP bar stays hidden until WakeUp.
        SceneSingleton<StageManager>.Instance.hpBar.SetAlpha(0);

        SetByDamagedState();

        m_ItemDropHeight = 1.5f;
        m_ItemDropSpeed = 6f;

        // Item drops track the maximum HP of each phase separately.
        m_NormalItemDropMaxHp = normalMaxHp;
        m_DamagedItemDropMaxHp = damagedMaxHp;

        objectPool.Reset();
        // The bomb callback is set before InitAttack configures the bombs.
        stickBombController.SetBombStartDieCallback(OnPoisionBombStartDie);

        InitAttack();
    }

    protected override void CheckAndSetDamagedMode()
    {
        // In the normal phase, a health value from 0 to 1 sends the boss into Die while
        // invincible; StartDie then turns this into the phase change.
        if (m_DamageState == DamageState.Normal && HealthValue >= 0 && HealthValue <= 1)
        {
            if(m_DamagedPointExplosion != null)
                m_DamagedPointExplosion.StartExplosion();

			invincible = true;
            SetState(State.Die, false);
        }
    }

    /// <summary>
    /// Sets the current phase's HP, hit collider, HP bar, animator, speed and pattern list. The
    /// other phase's animator is sent back to Idle if it has been initialized.
    /// </summary>
    private void SetByDamagedState()
    {
        if (m_DamageState == DamageState.Normal)
        {
            hp = normalMaxHp;

            normalHitCollider.enabled = true;
            damagedHitCollider.enabled = false;

            HealthValue = hp;

            SceneSingleton<StageManager>.Instance.SetHpBar(gameObject, HealthValue, true);

            m_Animator = normalAnimator;

            m_Speed = speed;

            m_AttackPattern = attackPattern;

            if(damagedAnimator.isInitialized)
                damagedAnimator.SetTrigger(MetaData.Idle);
        }
        else
        {
            hp = damagedMaxHp;

            HealthValue = hp;

            normalHitCollider.enabled = false;
            damagedHitCollider.enabled = true;

            SceneSingleton<StageManager>.Instance.SetHpBar(gameObject, HealthValue, false);

            // The damaged phase starts with a full HP bar.
            SceneSingleton<StageManager>.Instance.hpBar.SetFillMax();

            m_Animator = damagedAnimator;

            m_Speed = speed * damagedSpeedRate;

            m_AttackPattern = attackPattern_Damaged;

            if(normalAnimator.isInitialized)
                normalAnimator.SetTrigger(MetaData.Idle);
        }

        SetIdleAnimationAndDeActive();
        m_Animator.speed = 1f;
    }
}
