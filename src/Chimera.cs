/*
 * Runs a boss enemy that steps through a configurable list of attack patterns. CheckNextPattern
 * picks the next step whenever a phase ends (the OnFinish* overrides), when the FollowMove
 * component reports an arrival, or when a timed move runs out. InitAttack picks one of two tuning
 * sets, Normal or Damaged, based on m_DamageState; that choice decides the pattern array, move
 * speed and poison-fan values. Movement goes through FollowMove: Move follows the player, while
 * rushes clear the target and drive toward a fixed point. The public On* methods are entry points
 * that are not called from this class; they fire projectile groups, missiles and wave splashes,
 * while Update runs the move timer, the rush afterimages and the missile timing.
 */
using UnityEngine;

public class Chimera : EnemyObject
{
    /// <summary>
    /// Entries are read in array order from attackPattern or attackPattern_Damaged. The poison
    /// attack and the horn trigger are not listed here; arrivals and the two NoticeTriggers start
    /// them instead.
    /// </summary>
    public enum AttackPattern
    {
        Attack2,
        Attack3,
        Attack4,
        Idle,
        Move7Sec,
        Move3Sec,
        Attack5
    }

    [SerializeField, Header("Chimera")] public ChimeraSoundPlayer soundPlayer;
    /// <summary>
    /// Shown only while m_IsActiveHorn is true; the sprites in the next array are disabled at the
    /// same time.
    /// </summary>
    [SerializeField] public GameObject[] damagmedActiveObjectArray;
    [SerializeField] public SpriteRenderer[] damagmedDeactiveSpriteArray;
    [SerializeField] public ObjectPool objectPool;

    [Header("Attack1 Toadie Poison")] [SerializeField]
    public LinearProjectiles linearProjectile;

    [SerializeField] public Transform attack1StartPosition;

    [SerializeField] public NoticeTrigger attack1NoticeTrigger;

    [Header("Attack2 Three Head Bullet")] [SerializeField]
    public Transform monkeyProjectilePosition;

    [SerializeField] public RandomRangeProjectiles monkeyProjectiles;

    [SerializeField] public Transform goatProjectilePosition;

    [SerializeField] public RandomRangeProjectiles goatProjectiles;

    [SerializeField] public Transform lionProjectilePosition;

    [SerializeField] public LinearProjectiles lionProjectiles;

    [SerializeField] public ContinuousLinearProjectiles snakeProjectiles;

    [Header("Attack3 Front Rush")] [SerializeField]
    public GameObject attack3AfterImage;

    [Header("Attack4 Back Rusn And missile")] [SerializeField]
    public MissileController missileController;

    [SerializeField] public Transform missileLeftPosition;

    [SerializeField] public Transform missileRightPosition;

    [SerializeField] public Transform attack4BackPosition;

    [SerializeField] public GameObject attack4AfterImage;

    [Header("Attack5 Wave Splash")] [SerializeField]
    public Transform attack5LeftPosition;

    [SerializeField] public Transform attack5RightPosition;

    [SerializeField] public GameObject verticalWaveProjectile;

    [Header("Attack6 Back Horn")] [SerializeField]
    public NoticeTrigger attack6NoticeTrigger;

    /// <summary>
    /// CheckNextPattern walks the array in order and wraps to the start. OnValidate rejects Attack5
    /// in this array and Attack4 in the damaged array.
    /// </summary>
    public AttackPattern[] attackPattern = new AttackPattern[0];
    public AttackPattern[] attackPattern_Damaged = new AttackPattern[0];

    /// <summary>
    /// Multiplies the base speed in the damaged state; for example, speed 4 becomes 6.
    /// </summary>
    public float damagedSpeedRate = 1.5f;

    /// <summary>
    /// Chance from 0 to 1, compared with Random.value on each arrival; 0.4 means about 40% of
    /// arrivals start the Attack state instead of the next pattern.
    /// </summary>
    public float attack1RateWhenArrivedToPlayer = 0.4f;
    public int attack1FireCount = 3;
    public int attack1FireCount_Damaged = 4;
    /// <summary>
    /// Angle between shots in the poison fan, which is centred on -90; with 3 shots 30 apart the
    /// angles are -120, -90 and -60.
    /// </summary>
    public float attack1FireAngleGap = 30.0f;
    public float attack1FireAngleGap_damaged = 25.0f;
    public float attack1Speed = 3;
    public float attack1LifeDistance = 5;
    public float attack1LifeDistance_Damaged = 6;
    public float attack1NoticeTime = 5;
    public float attack1NoticeRate = 1;

    public float monkeySpeed = 2;
    public int monkeyCountOnce = 10;
    public float monkeyAngleRange = 30;
    public float monkeyFireInterval = 0.1f;
    public int monkeyFireSetCount = 5;

    public float goatSpeed = 2;
    public int goatCountOnce = 3;
    public float goatAngleRange = 45;
    public float goatFireInterval = 0.66f;
    public int goatFireSetCount = 4;

    public float lionSpeed = 4;
    public int lionCount = 2;
    public float lionAngleGap = 15;

    public float snakeSpeed = 4;
    public float snakeFireInterval = 0.1f;
    public float snakeSineWaveRadianSpeed = 0.15f;
    public float snakeSineWaveMaxAngle = 120.0f;

    /// <summary>
    /// Half-width of the allowed cone for Attack3, measured as the player angle plus 90, so 60
    /// accepts values from -60 to 60.
    /// </summary>
    public float attack3SightAngle = 60;
    public float attack3RushDistance = 20;
    public float attack3RushSpeed = 20;
    public float rushAfterImageInterval = 0.05f;

    public float attack4RushSpeed = 30;
    public float missileInterval = 0.5f;
    public int missileLeftAngle = -135;
    public int missileRightAngle = -45;

    /// <summary>
    /// Splash waves are laid out as a centred row; 3 waves 5 apart sit at offsets -5, 0 and +5 from
    /// the chosen point.
    /// </summary>
    public int attack5WaveCount = 3;
    public float attack5WaveDistanceX = 5;
    public float attack5WaveSpeed = 3;

    public float attack6NoticeTime = 3;
    public float attack6NoticeRate = 0.5f;

    /// <summary>
    /// Index into m_AttackPattern. InitAttack resets it to 0, and CheckNextPattern wraps it back to
    /// 0 once it passes the end.
    /// </summary>
    private uint m_AttackIndex;
    /// <summary>
    /// Seconds left in the Move state. Move7Sec or Move3Sec sets it, and Update counts it down.
    /// </summary>
    private float m_RemainMoveTime;
    private FollowMove m_FollowMove;
    private AttackPattern[] m_AttackPattern;
    /// <summary>
    /// In the damaged state, player contact counts as a hit only while this is true; otherwise the
    /// player is pulled back.
    /// </summary>
    private bool m_IsActiveHorn;
    /// <summary>
    /// Copies of the poison count and gap for the current damage state, set in InitAttack.
    /// </summary>
    private int m_Attack1FireCount;
    private float m_Attack1FireAngleGap;

    /// <summary>
    /// Time collected toward the next rush afterimage; reset when each rush starts.
    /// </summary>
    private float m_RushElapsedTime;
    /// <summary>
    /// Time collected toward the next missile. StartAttack4 seeds it with missileInterval, so the
    /// first missile launches on the first Update after OnFireMissile.
    /// </summary>
    private float m_MissileElapsedTime;
    /// <summary>
    /// OnFireMissile sets it. OnStopMissile, StopAllProjectiles and every PostSetState clear it.
    /// </summary>
    private bool m_IsFireMissile;
    /// <summary>
    /// The attack6 trigger sets it. InitAttack and OnFinishAfterAttack2 clear it. While it is set
    /// in the damaged state, the next pattern becomes AfterAttack2.
    /// </summary>
    private bool m_IsTrrigerOnAttack6;

    /// <summary>
    /// Fires lionCount shots fanned around -90; with 2 shots 15 apart the angles are -97.5 and
    /// -82.5.
    /// </summary>
    public void OnStartLionProjectile()
    {
        var degree = -90 - lionAngleGap * (lionCount - 1) * 0.5f;
        for (var i = 0; i < lionCount; i++)
        {
            lionProjectiles.StartFire(degree);
            degree += lionAngleGap;
        }

        soundPlayer.OnPlayAttack2Sound(3);
    }

    /// <summary>
    /// Editor-time checks only: each failure is logged and no value is changed or clamped.
    /// </summary>
    protected override void OnValidate()
    {
        base.OnValidate();

        if (goatFireInterval < 0.034f)
        {
            Debug.LogError("Muse Be goatFireInterval > 0.034f ");
        }

        if (monkeyFireInterval < 0.034f)
        {
            Debug.LogError("Muse Be monkeyFireInterval > 0.034f ");
        }

        if (rushAfterImageInterval < 0.034f)
        {
            Debug.LogError("Muse Be attack3AfterImageInterval > 0.034f ");
        }

        if (missileInterval < 0.034f)
        {
            Debug.LogError("Muse Be missileInterval > 0.034f ");
        }

        if (snakeFireInterval < 0.034f)
        {
            Debug.LogError("Muse Be snakeFireinterval > 0.034f ");
        }

        for (int i = 0; i < attackPattern.Length; i++)
        {
            if (attackPattern[i] == AttackPattern.Attack5)
            {
                Debug.LogError("NormalAttackPattern Cant Have Attack5  index at " + i);
            }
        }

        for (int i = 0; i < attackPattern_Damaged.Length; i++)
        {
            if (attackPattern_Damaged[i] == AttackPattern.Attack4)
            {
                Debug.LogError("DamagedAttackPattern Cant Have Attack4  index at " + i);
            }
        }
    }

    /// <summary>
    /// FollowMove must already be fetched in Awake, because InitAttack calls m_FollowMove.Init. The
    /// horn starts off before the attack set is chosen.
    /// </summary>
    public override void Init()
    {
        base.Init();
        objectPool.Reset();
        OnSetDamagdActiveObject(0);
        InitAttack();

        attack1NoticeTrigger.Init(OnNoticeTriggerEventAttack1, false, attack1NoticeTime, attack1NoticeRate);
        attack6NoticeTrigger.Init(OnNoticeTriggerEventAttack6, true, attack6NoticeTime, attack6NoticeRate);
    }

    protected override void SetInitAnimationState()
    {
        SetState(State.BeforeIdle, true);
    }

    /// <summary>
    /// A value of 1 turns the horn on; any other value turns it off.
    /// </summary>
    public void OnSetDamagdActiveObject(int active)
    {
        m_IsActiveHorn = active == 1;
        for (int i = 0; i < damagmedActiveObjectArray.Length; i++)
        {
            damagmedActiveObjectArray[i].SetActive(m_IsActiveHorn);
        }

        for (int i = 0; i < damagmedDeactiveSpriteArray.Length; i++)
        {
            damagmedDeactiveSpriteArray[i].enabled = !m_IsActiveHorn;
        }
    }
    
    /// <summary>
    /// Chooses speed, pattern array and poison range, count and gap by damage state. The snake
    /// values and the attack6 notice are set only in the damaged branch, and OnStartSnakeProjectile
    /// does nothing in Normal. The other projectile groups are set up the same way in both states.
    /// </summary>
    protected override void InitAttack()
    {
        base.InitAttack();
        m_AttackIndex = 0;
        m_IsTrrigerOnAttack6 = false;
        if (m_DamageState == DamageState.Normal)
        {
            m_Speed = speed;
            m_AttackPattern = attackPattern;
            linearProjectile.Init(attack1StartPosition, attack1Speed, attack1LifeDistance, true);
            m_Attack1FireCount = attack1FireCount;
            m_Attack1FireAngleGap = attack1FireAngleGap;
            attack6NoticeTrigger.canNotice = false;
        }
        else
        {
            m_Speed = speed * damagedSpeedRate;
            m_AttackPattern = attackPattern_Damaged;
            linearProjectile.Init(attack1StartPosition, attack1Speed, attack1LifeDistance_Damaged, true);
            m_Attack1FireCount = attack1FireCount_Damaged;
            m_Attack1FireAngleGap = attack1FireAngleGap_damaged;
            snakeProjectiles.SetValue(snakeSpeed, snakeFireInterval, snakeSineWaveRadianSpeed, snakeSineWaveMaxAngle);
            attack6NoticeTrigger.canNotice = true;
        }

        monkeyProjectiles.Init(monkeyProjectilePosition, 0, monkeyAngleRange, monkeySpeed, monkeyCountOnce,
            monkeyFireInterval, monkeyFireSetCount, 0);
        goatProjectiles.Init(goatProjectilePosition, 0, goatAngleRange, goatSpeed, goatCountOnce, goatFireInterval,
            goatFireSetCount, 0);
        lionProjectiles.Init(lionProjectilePosition, lionSpeed, 0);

        m_FollowMove.Init(m_Speed, OnTargetArrivedEvent);
    }

    /// <summary>
    /// Hit reactions are allowed only in Idle or Move; every attack and rush state returns false.
    /// </summary>
    protected override bool CanChangeHitState()
    {
        if (m_State == State.Idle || m_State == State.Move)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// During a rush the target is null, so an arrival in BeforeAttack or BeforeAttack2 only resets
    /// the animator speed. The OnFinishBeforeAttack* handlers then continue the sequence. Any other
    /// arrival either starts the poison attack or moves to the next pattern.
    /// </summary>
    private void OnTargetArrivedEvent(bool isPriorityTarget)
    {
        if (IsDead())
        {
            return;
        }

        if (m_FollowMove.targetTransform == null &&
            (m_State == State.BeforeAttack2 ||
             m_State == State.BeforeAttack))
        {
            m_Animator.speed = 1;
            return;
        }

        if (attack1RateWhenArrivedToPlayer > Random.value)
        {
            SetState(State.Attack);
        }
        else
        {
            CheckNextPattern();
        }
    }

    /// <summary>
    /// FollowMove is reset to follow the player at m_Speed before anything else. This undoes the
    /// null target and rush speed a rush leaves behind, even when the boss is dead.
    /// </summary>
    private void CheckNextPattern()
    {
        m_FollowMove.isFollow = false;
        m_FollowMove.targetTransform = m_Player.transform;
        m_FollowMove.ChangeSpeed(m_Speed);
        
        if (IsDead())
        {
            return;
        }
        
        // If the stage is not playing or the player is dead, the boss goes Idle without advancing
        // the index.
        if (!SceneSingleton<StageManager>.Instance.isPlaying || m_Player.IsDead())
        {
            SetState(State.Idle);
        }
        else
        {
            
            // A horn trigger in the damaged state takes priority and returns before the index is
            // read or advanced.
            if (m_IsTrrigerOnAttack6 && m_DamageState == DamageState.Damaged)
            {
                SetState(State.AfterAttack2);
                return;
            }
            
            if (m_AttackIndex >= m_AttackPattern.Length)
            {
                m_AttackIndex = 0;
            }

            var pattern = m_AttackPattern[m_AttackIndex];

            switch (pattern)
            {
                case AttackPattern.Attack2:
                {
                    SetState(State.Attack2, true);
                    break;
                }
                case AttackPattern.Attack3:
                {
                    // Attack3 runs only when the player lies within the sight cone. Otherwise the
                    // index is advanced and the method recurses to try the next entry, then
                    // returns so the index is not advanced twice.
                    float angle = Utils.CalAngleDegree(transform.position, m_Player.transform.position) + 90;
                    if (angle <= attack3SightAngle && angle >= -attack3SightAngle)
                    {
                        SetState(State.BeforeAttack);
                    }
                    else
                    {
                        m_AttackIndex++;
                        CheckNextPattern();
                        return;
                    }
                    break;
                }
                case AttackPattern.Attack4:
                {
                    // Within 1.5 units of the back position, Attack4 starts at once. Otherwise
                    // BeforeAttack2 rushes there first, and OnFinishBeforeAttack2 then starts
                    // Attack4 in Normal.
                    if (Utils.IsArrived(transform.position, attack4BackPosition.position, 1.5f))
                    {
                        SetState(State.Attack4);
                    }
                    else
                    {
                        SetState(State.BeforeAttack2);
                    }

                    break;
                }
                case AttackPattern.Move7Sec:
                {
                    m_RemainMoveTime = 7;
                    SetState(State.Move, true);
                    break;
                }
                case AttackPattern.Move3Sec:
                {
                    m_RemainMoveTime = 3;
                    SetState(State.Move, true);
                    break;
                }

                case AttackPattern.Attack5:
                {
                    // Works like Attack4, but the attack goes through AfterAttack. In the damaged
                    // state the rush back also ends in AfterAttack.
                    if (Utils.IsArrived(transform.position, attack4BackPosition.position, 1.5f))
                    {
                        SetState(State.AfterAttack);
                    }
                    else
                    {
                        SetState(State.BeforeAttack2);
                    }

                    break;
                }
                default:
                    // Idle and any unhandled value land here.
                    SetState(State.Idle);
                    break;
            }
            
            m_AttackIndex++;
        }
    }

    /// <summary>
    /// On every state change this stops missile fire and resets animator speed. Following and the
    /// poison notice are enabled only in Move; rushes turn following back on through
    /// OnStartFastMove.
    /// </summary>
    protected override void PostSetState()
    {
        base.PostSetState();
        
        m_IsFireMissile = false;
        m_Animator.speed = 1;
        attack1NoticeTrigger.canNotice = m_State == State.Move;
        m_FollowMove.isFollow = m_State == State.Move;
    }

    /// <summary>
    /// Does nothing in the damaged state; otherwise it aims the goat burst at the player's current
    /// position.
    /// </summary>
    public void OnStartGoatProjectile()
    {
        if (m_DamageState == DamageState.Damaged)
        {
            return;
        }

        goatProjectiles.SetValue(Utils.CalAngleDegree(goatProjectilePosition.position, m_Player.transform.position));
        goatProjectiles.StartFire();
        soundPlayer.OnPlayAttack2Sound(2);
    }

    public override void WakeUp()
    {
        base.WakeUp();
        SetState(State.Provoke);
    }

    /// <summary>
    /// The direction to the player is taken once, and the rush target is set attack3RushDistance
    /// along it. The charge runs in a straight line and does not track the player. FollowMove stays
    /// off until OnStartFastMove.
    /// </summary>
    protected override void StartBeforeAttack()
    {
        base.StartBeforeAttack();
        m_FollowMove.targetTransform = null;
        var angle = Utils.DirectionToAngle(m_Player.transform.position - transform.position);
        m_FollowMove.secondFixedTargetPosition = transform.position + Utils.AngleToDirectionVector3(angle) * attack3RushDistance;
        m_FollowMove.ChangeSpeed(attack3RushSpeed);
        m_RushElapsedTime = 0;
    }

    /// <summary>
    /// Stops all projectile sources and missile fire as death begins.
    /// </summary>
    protected override void StartDie()
    {
        base.StartDie();
        StopAllProjectiles();
        StartCoroutine(ChangeToSolid());
    }

    /// <summary>
    /// Counts only during the moving part of the Attack3 rush and only against a player who can be
    /// hit and is alive. It stops the rush and switches to Attack3.
    /// </summary>
    public void OnAttack3HitToPlayer()
    {
        if (m_State != State.BeforeAttack || !m_FollowMove.isFollow 
            || m_Player.invincible || m_Player.IsDead())
        {
            return;
        }

        m_FollowMove.isFollow = false;
        SetState(State.Attack3);
    }

    /// <summary>
    /// Clears the invincibility set in StartProvoke, picks the first pattern, and points the camera
    /// back at the player.
    /// </summary>
    public override void OnFinishProvoke()
    {
        base.OnFinishProvoke();
        invincible = false;
        CheckNextPattern();
        SceneSingleton<CameraManager>.Instance.ChangeTarget(m_Player.transform, 0.5f);
    }

    public override void OnFinishIdle()
    {
        base.OnFinishIdle();
        if (SceneSingleton<StageManager>.Instance.isPlaying && !m_Player.IsDead())
        {
            CheckNextPattern();
        }
    }

    /// <summary>
    /// Resets the poison notice timer so it does not fire again right after this attack.
    /// </summary>
    protected override void StartAttack()
    {
        base.StartAttack();
        attack1NoticeTrigger.OffNoticeAndResetStayTime();
    }

    /// <summary>
    /// Same fan layout as the lion shots, using the values for the current state; the damaged
    /// values 4 and 25 give -127.5, -102.5, -77.5 and -52.5.
    /// </summary>
    public void OnStartPoisonProjectile()
    {
        var degree = -90 - m_Attack1FireAngleGap * (m_Attack1FireCount - 1) * 0.5f;
        for (var i = 0; i < m_Attack1FireCount; i++)
        {
            linearProjectile.StartFire(degree);
            degree += m_Attack1FireAngleGap;
        }
    }

    /// <summary>
    /// Starts the poison attack only while moving and with no state already reserved.
    /// </summary>
    private void OnNoticeTriggerEventAttack1(GameObject targetObject)
    {
        if (m_State == State.Move && m_ReservedState == State.None)
        {
            SetState(State.Attack);
        }
    }

    /// <summary>
    /// Unlike the goat burst, this fires in both damage states.
    /// </summary>
    public void OnStartMonkyProjectile()
    {
        monkeyProjectiles.SetValue(Utils.CalAngleDegree(monkeyProjectilePosition.position, m_Player.transform.position));
        monkeyProjectiles.StartFire();
        soundPlayer.OnPlayAttack2Sound(1);
    }

    public void OnStopMissile()
    {
        m_IsFireMissile = false;
    }

    private void StopAllProjectiles()
    {
        m_IsFireMissile = false;
        linearProjectile.StopFire();
        monkeyProjectiles.StopFire();
        goatProjectiles.StopFire();
        lionProjectiles.StopFire();
        snakeProjectiles.StopFire();
    }

    public override void OnFinishAttack()
    {
        base.OnFinishAttack();
        CheckNextPattern();
    }

    /// <summary>
    /// Snaps the boss 1.5 units above the player and deals a 1000-damage hit.
    /// </summary>
    protected override void StartAttack3()
    {
        base.StartAttack3();
        transform.position = m_Player.transform.position + new Vector3(0, 1.5f, 0);
        m_Player.OnHit(new HitInfo(1000));
    }

    public void OnFireMissile()
    {
        m_IsFireMissile = true;
    }

    public void OnStartFastMove()
    {
        m_FollowMove.isFollow = true;
    }

    public override void OnFinishAfterAttack()
    {
        base.OnFinishAfterAttack();
        CheckNextPattern();
    }

    public override void OnFinishAfterAttack2()
    {
        base.OnFinishAfterAttack2();
        m_IsTrrigerOnAttack6 = false;
        CheckNextPattern();
    }
    
    public override void OnFinishAttack2()
    {
        base.OnFinishAttack2();
        CheckNextPattern();
    }

    public override void OnFinishAttack3()
    {
        base.OnFinishAttack3();
        CheckNextPattern();
    }

    public override void OnFinishAttack4()
    {
        base.OnFinishAttack4();
        CheckNextPattern();
    }

    public override void OnFinishBeforeAttack()
    {
        base.OnFinishBeforeAttack();
        CheckNextPattern();
    }

    /// <summary>
    /// The rush to the back position leads to Attack4 in Normal and to AfterAttack in the damaged
    /// state.
    /// </summary>
    public override void OnFinishBeforeAttack2()
    {
        base.OnFinishBeforeAttack2();
        if (m_DamageState == DamageState.Normal)
        {
            SetState(State.Attack4);
        }
        else
        {
            SetState(State.AfterAttack);
        }
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        CollisionToPlayer(coll);
    }

    /// <summary>
    /// Rushes to the fixed back position at attack4RushSpeed; arrival there is handled in
    /// OnTargetArrivedEvent.
    /// </summary>
    protected override void StartBeforeAttack2()
    {
        base.StartBeforeAttack2();
        m_FollowMove.targetTransform = null;
        m_FollowMove.secondFixedTargetPosition = attack4BackPosition.position;
        m_FollowMove.ChangeSpeed(attack4RushSpeed);
        m_RushElapsedTime = 0;
    }

    protected override void StartAttack4()
    {
        base.StartAttack4();
        m_MissileElapsedTime = missileInterval;
    }

    private void OnNoticeTriggerEventAttack6(GameObject targetObject)
    {
        m_IsTrrigerOnAttack6 = true;
    }

    /// <summary>
    /// Init and InitAttack rely on this component reference being set here.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        m_FollowMove = GetComponent<FollowMove>();
    }

    /// <summary>
    /// Runs the work for the current state each frame: the move timer, rush afterimages and missile
    /// launches.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        if (m_State == State.Move)
        {
            var targetPosition = m_FollowMove.targetPosition;
            // Sets the animator's vertical facing by whether the follow target is above or below.
            if (targetPosition.y > transform.position.y)
            {
                m_Animator.SetFloat(MetaData.directionY, 1);
            }
            else
            {
                m_Animator.SetFloat(MetaData.directionY, -1);
            }

            m_RemainMoveTime -= Time.deltaTime;
            // When the timer runs out, CheckNextPattern runs; a Move pattern sets the timer again.
            if (m_RemainMoveTime <= 0)
            {
                CheckNextPattern();
            }
        }
        else if (m_State == State.BeforeAttack && m_FollowMove.isFollow)
        {
            m_RushElapsedTime += Time.deltaTime;
            // Subtracting instead of zeroing keeps the leftover time. With an interval of 0.05 and
            // frames of 0.03, the second frame spawns one afterimage and carries 0.01 forward; at
            // most one spawns per frame.
            if (m_RushElapsedTime >= rushAfterImageInterval)
            {
                m_RushElapsedTime -= rushAfterImageInterval;
                objectPool.GetObjectForType(attack3AfterImage.name, transform.position);
            }
        }
        else if (m_State == State.BeforeAttack2 && m_FollowMove.isFollow)
        {
            m_RushElapsedTime += Time.deltaTime;
            if (m_RushElapsedTime >= rushAfterImageInterval)
            {
                m_RushElapsedTime -= rushAfterImageInterval;
                objectPool.GetObjectForType(attack4AfterImage.name, transform.position);
            }
        }
        else if (m_State == State.Attack4)
        {
            if (m_IsFireMissile)
            {
                m_MissileElapsedTime += Time.deltaTime;
                if (m_MissileElapsedTime >= missileInterval)
                {
                    m_MissileElapsedTime -= missileInterval;
                    // Roughly even odds between the left launcher with its angle and the right
                    // launcher with its angle.
                    if (Random.value > 0.5f)
                    {
                        missileController.SetValue(missileLeftAngle);
                        missileController.Fire(missileLeftPosition.position, m_Player.transform, 0);
                    }
                    else
                    {
                        missileController.SetValue(missileRightAngle);
                        missileController.Fire(missileRightPosition.position, m_Player.transform, 0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// isLeft equal to 1 picks the left point; any other value picks the right. The row is shifted
    /// left by half its width, then spaced evenly, and each wave gets the pool so it can return
    /// itself.
    /// </summary>
    public void OnAttack5SplashStart(int isLeft)
    {
        Vector3 startPosition = isLeft == 1 ? attack5LeftPosition.position : attack5RightPosition.position;
        startPosition.x += -(attack5WaveCount - 1) * attack5WaveDistanceX * 0.5f;
        for (int i = 0; i < attack5WaveCount; i++)
        {
            objectPool.GetObjectForType(verticalWaveProjectile.name, startPosition)
                .GetComponent<ChimeraVerticalWaveProjectile>().Init(attack5WaveSpeed, objectPool);
            startPosition.x += attack5WaveDistanceX;
        }
    }

    /// <summary>
    /// Only objects tagged Player count, and a dead boss does nothing. A damaged boss with the horn
    /// out deals a 1000-damage hit aimed from the boss toward the player; otherwise the player is
    /// only pulled back.
    /// </summary>
    public void CollisionToPlayer(Collision2D coll)
    {
        if (coll.gameObject.CompareTag("Player"))
        {
            if (IsDead())
            {
                return;
            }

            if (m_DamageState == DamageState.Damaged && m_IsActiveHorn)
            {
                m_Player.OnHit(new HitInfo(1000, transform.position, Utils.AngleToDirectionVector3(
                        Utils.CalAngleDegree(transform.position, m_Player.transform.position)), 1));
            }
            else
            {
                m_Player.StartPullBack(transform.position);
            }
        }
    }
    
    /// <summary>
    /// Invincibility lasts until OnFinishProvoke. In the damaged state the base provoke is skipped:
    /// the animation trigger, damaged sound, image change and camera focus on the boss are done
    /// here instead.
    /// </summary>
    public override void StartProvoke()
    {
        invincible = true;
        StopAllProjectiles();
        if (m_DamageState == DamageState.Normal)
        {
            base.StartProvoke();
        }
        else
        {
            m_Animator.SetTrigger(MetaData.Provoke);
            SoundManager.Instance.PlayEffect(damagedClip);
            ChangeDamagedImage(false);
            SceneSingleton<CameraManager>.Instance.ChangeTarget(transform, 0.5f);
        }
    }

    /// <summary>
    /// Works only in the damaged state. A value of 1 starts the stream, and any other value stops
    /// it. The start angle is moved half the sweep against the sine direction; with a 120 sweep and
    /// positive speed it begins 60 degrees before the player's angle.
    /// </summary>
    public void OnStartSnakeProjectile(int fire)
    {
        if (m_DamageState == DamageState.Normal)
        {
            return;
        }

        if (fire == 1)
        {
            if (snakeSineWaveRadianSpeed > 0)
            {
                snakeProjectiles.SetValue(Utils.CalAngleDegree(transform.position, m_Player.transform.position) -
                                          snakeSineWaveMaxAngle * 0.5f);
            }
            else
            {
                snakeProjectiles.SetValue(Utils.CalAngleDegree(transform.position, m_Player.transform.position) +
                                          snakeSineWaveMaxAngle * 0.5f);
            }

            snakeProjectiles.StartFire();
            soundPlayer.OnPlayAttack2Sound(4);
        }
        else
        {
            snakeProjectiles.StopFire();
        }
    }
}
