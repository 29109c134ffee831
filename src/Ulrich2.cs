/*
 * Drives a boss enemy that cycles through a pattern list set in the inspector. Each time an
 * attack, idle or provoke animation finishes, CheckNextPattern reads the next entry and starts a
 * laser, projectile, thunder-ball, timed move or idle state. Movement goes through a FollowMove
 * component, and its arrival callback turns a move into either the laser attack or a punch
 * (Attack3). In the damaged state the speed is scaled, a second pattern list is used, and thunder
 * attacks add ground thunders and duplicated bouncing balls. A live-ball counter shared with the
 * ball callbacks decides when the looping thunder sound stops.
 */
using UnityEngine;
using SceneEnum = SceneSingleton<StageManager>;

public class Ulrich2 : EnemyObject
{
    public enum AttackPattern
    {
        Attack1,
        Attack2,
        Attack4,
        Idle,
        Move7Sec,
        Move3Sec
    }

    [Header("Ulrich2 EventScene")]
    public BaseDoorController elevatorController;
    public Transform pascalTextBalloonPosition;
    public Transform ulrichTextBalloonPosition;

    [Header("Ulrich2")]
    public Ulrich2SoundPlayer soundPlayer;
    public ObjectPool objectPool;
    public AttackPattern[] attackPattern = new AttackPattern[0];
    public AttackPattern[] attackPattern_Damaged = new AttackPattern[0];
    public float damagedSpeedRate = 1.5f;
    public float burnGroundMakeInterval = 0.2f;
    public float crapLeftAngle = 40;
    public float crapRightAngle = -40;

    [Header("Attack1 Lazer")]
    public GameObject lazerObject;
    public Transform burnGroundPosition;
    public GameObject burnGroundObject;

    [Header("Attack2 Crap Projectile")]
    public GameObject crapNameObject;

    [Header("Attack3 Punch Attack")]
    public float punchMinThreshold = 0.2f;
    public float punchMaxThreshold = 0.8f;

    [Header("Attack4 ThunderBall")]
    public AudioClip thnderBallLoopClip;
    public GameObject thunderBallNameObject;
    public Transform[] thunderBallStartPositionArray;
    public float[] thunderBallStartAngleArray;
    public float thunderBallSpeed = 3;
    public int thunderBallBounceCount = 3;
    public float thunderBallAngleRandomRange = 15;
    public int thunderBallDeplicateCountWhenBounce = 2;

    [Header("Attack4(Damaged) Thunder")]
    public Ulrich2ThunderSpanwer thunderSpanwer;
    public int thunderSpawnCount = 6;
    public float thunderSpawnInterval = 0.1f;
    public float thunderTargetRange = 3;

    /// <summary>
    /// Active pattern list, set by InitAttack to attackPattern or attackPattern_Damaged;
    /// m_AttackIndex walks it and CheckNextPattern wraps it to 0 at the end.
    /// </summary>
    AttackPattern[] m_AttackPattern;
    uint m_AttackIndex;
    bool m_IsInMakeBurnGround = false;
    float m_ElapsedBurnGroundTime;
    FollowMove m_FollowMove;
    /// <summary>
    /// Seconds left in a timed Move; Update counts it down and picks the next pattern at zero. A
    /// laser approach sets it to float.MaxValue so only arrival ends that move.
    /// </summary>
    float m_RemainMoveTime;
    bool m_IsMovingForLaserAttack;
    /// <summary>
    /// One flag per thunder-ball start position; true marks a ball that spawns a duplicate on its
    /// first bounce. Init sets the first thunderBallDeplicateCountWhenBounce entries to true, and
    /// OnFireThunderBall shuffles them in the damaged state.
    /// </summary>
    bool[] m_ArrayForShuffle;
    /// <summary>
    /// Balls fired plus duplicates not yet deactivated; the looping thunder sound stops when this
    /// falls to zero.
    /// </summary>
    int m_LiveThunderballCount;

    protected override void OnValidate()
    {
        base.OnValidate();
        if (punchMinThreshold <= 0 || punchMaxThreshold <= 0.01f)
        {
            Debug.LogWarning("punchMinThreshold or punchMaxThreshold Muse Bigger than 0.01f");
        }

        // Each attack entry is compared with the entry after it, wrapping at the end, while Idle
        // and move entries are skipped as the first of a pair. For [Attack2, Idle, Attack2] the
        // last entry wraps to the first and the error is logged, since the cycle replays them back
        // to back.
        int nextPatternIndex = 0;
        for (int i = 0; i < attackPattern.Length; ++i)
        {
            if (attackPattern[i] == AttackPattern.Idle ||
                attackPattern[i] == AttackPattern.Move3Sec ||
                attackPattern[i] == AttackPattern.Move7Sec)
            {
                continue;
            }
            nextPatternIndex = i + 1;
            if (nextPatternIndex >= attackPattern.Length)
            {
                nextPatternIndex = 0;
            }
            if (attackPattern[i] == attackPattern[nextPatternIndex])
            {
                Debug.LogError("attackPattern can not be same pattern continuously");
                break;
            }
        }

        nextPatternIndex = 0;
        for (int i = 0; i < attackPattern_Damaged.Length; ++i)
        {
            if (attackPattern_Damaged[i] == AttackPattern.Idle || 
                attackPattern_Damaged[i] == AttackPattern.Move3Sec ||
                attackPattern_Damaged[i] == AttackPattern.Move7Sec)
            {
                continue;
            }
            nextPatternIndex = i + 1;
            if (nextPatternIndex >= attackPattern_Damaged.Length)
            {
                nextPatternIndex = 0;
            }
            if (attackPattern_Damaged[i] == attackPattern_Damaged[nextPatternIndex])
            {
                Debug.LogError("attackPattern can not be same pattern continuously");
                break;
            }
        }

        // OnFireThunderBall reads both arrays with the same index, so their entries must pair up.
        if (thunderBallStartPositionArray.Length != thunderBallStartAngleArray.Length)
        {
            Debug.LogError("Error  thunderBallStartPositionArray.Length != thunderBallStartAngleArray.Length");
        }
    }

    public override void Init()
    {
        base.Init();
        // Example: 4 start positions and a duplicate count of 2 give [true, true, false, false].
        m_ArrayForShuffle = new bool[thunderBallStartPositionArray.Length];
        for (int i = 0; i < m_ArrayForShuffle.Length; ++i)
        {
            m_ArrayForShuffle[i] = i < thunderBallDeplicateCountWhenBounce;
        }


        // Relies on Awake having already fetched the FollowMove component.
        m_FollowMove.targetTransform = m_Player.transform;

        // InitAttack resets the pattern index and picks the speed and pattern list from the
        // current damage state. Leftover projectiles, pooled objects and the thunder loop sound
        // are then cleared for a fresh start.
        InitAttack();
        StopAllProjectiles();
        objectPool.Reset();
        SoundManager.Instance.StopEffect3Loop();
        if (Global.Instance.ShowEventScene())
        {
            textBalloonTransform = pascalTextBalloonPosition;
        }
        else
        {
            textBalloonTransform = ulrichTextBalloonPosition;
        }
    }

    protected override void SetInitAnimationState()
    {
        // Only the first try of a stage with the event scene shown starts frozen (animator speed
        // 0) in BeforeIdle, and DialogeFunction or WakeUp later resumes the animator. Retries go
        // straight to Idle.
        if (SceneEnum.Instance.retryCount == 0 &&
            Global.Instance.ShowEventScene())
        {
            m_Animator.speed = 0;
            SetState(State.BeforeIdle, true);
        }
        else
        {
            m_Animator.speed = 1;
            SetState(State.Idle, true);
        }
       
    }
    /// <summary>
    /// Animation event at the end of BeforeIdle: it moves to Idle, advances the dialogue and points
    /// the text balloon at ulrichTextBalloonPosition.
    /// </summary>
    public void OnFinishBeforeIdle()
    {
        SetState(State.Idle);
        SceneEnum.Instance.dialogueController.NextDialogue();
        textBalloonTransform = ulrichTextBalloonPosition;
    }
    /// <summary>
    /// Animation event: 1 selects crapLeftAngle and any other value selects crapRightAngle. The
    /// projectile spawns at the player's current position.
    /// </summary>
    public void OnSpawnCrapProjectile(int isLeft)
    {
        GameObject go = objectPool.GetObjectForType(crapNameObject.name, m_Player.transform.position);
        go.transform.localEulerAngles = new Vector3(0, 0, isLeft == 1 ? crapLeftAngle : crapRightAngle);
    }

    public override void OnFinishMove()
    {
        base.OnFinishMove();
        if (m_Player.isDead)
        {
            SetState(State.Idle);
            return;
        }
    }

    /// <summary>
    /// Scheduler called whenever a state finishes. Following always stops first, and a dead boss
    /// does nothing further. A stopped stage or a dead player parks the boss in Idle without
    /// advancing the index. Otherwise the entry at m_AttackIndex starts and the index moves on, so
    /// [Attack2, Move3Sec] alternates a projectile attack with a 3-second chase.
    /// </summary>
    void CheckNextPattern()
    {
        m_FollowMove.isFollow = false;
        if (IsDead())
        {
            return;
        }
        if (!SceneEnum.Instance.isPlaying || m_Player.IsDead())
        {
            SetState(State.Idle);
            return;
        }
        if (m_AttackIndex >= m_AttackPattern.Length)
        {
            m_AttackIndex = 0;
        }
        switch (m_AttackPattern[m_AttackIndex])
        {
            case AttackPattern.Attack1:
                // The laser does not start here: the boss first moves, and OnTargetArrivedEvent
                // starts State.Attack on arrival.
                MoveToLaserAttackPosition();
                break;
            case AttackPattern.Attack2:
                SetState(State.Attack2, false);
                break;
            case AttackPattern.Attack4:
                SetState(State.Attack4, false);
                break;
            case AttackPattern.Move7Sec:
                    m_RemainMoveTime = 7;
                    SetState(State.Move, true);
                break;
            case AttackPattern.Move3Sec:
                    m_RemainMoveTime = 3;
                    SetState(State.Move, true);
                break;
            case AttackPattern.Idle:
                SetState(State.Idle);
                break;

        }
        m_AttackIndex += 1;
    }

    void StopAllProjectiles()
    {
        thunderSpanwer.StopFire();
    }

    /// <summary>
    /// Hit reactions may replace only Idle and Move; during attacks and provoke this returns false.
    /// </summary>
    protected override bool CanChangeHitState()
    {
        if (m_State == State.Idle || m_State == State.Move)
            return true;
        else
            return false;
    }

    protected override void Update()
    {
        base.Update();
        // During Move nothing else in this method runs. When a timed move runs out, the next
        // pattern starts even if the target was not reached.
        if (m_State == State.Move)
        {
            m_RemainMoveTime -= Time.deltaTime;
            if (m_RemainMoveTime <= 0)
            {
                CheckNextPattern();
            }
            return;
        }
        // While animation events have burning enabled in the laser attack, a burn-ground object
        // spawns every burnGroundMakeInterval seconds. With 0.2, a 1-second sweep leaves about 5
        // patches.
        if (m_State == State.Attack && m_IsInMakeBurnGround)
        {
            m_ElapsedBurnGroundTime += Time.deltaTime;
            if (m_ElapsedBurnGroundTime >= burnGroundMakeInterval)
            {
                m_ElapsedBurnGroundTime = 0;
                objectPool.GetObjectForType(burnGroundObject.name, burnGroundPosition.position);
            }
        }
    }

    /// <summary>
    /// Called from the dialogue: it unfreezes the animator stopped in SetInitAnimationState and
    /// plays the first provoke clip.
    /// </summary>
    public override void DialogeFunction()
    {
        m_Animator.speed = 1;
        soundPlayer.OnPlayProvokeSound(0);
    }
    protected override void InitAttack()
    {
        base.InitAttack();
        m_AttackIndex = 0;
        m_IsMovingForLaserAttack = false;
        m_LiveThunderballCount = 0;
        // Example: speed 2 with damagedSpeedRate 1.5 gives 3 in the damaged state, where the
        // thunder spawner is also set up to target the player.
        if (m_DamageState == DamageState.Normal)
        {
            m_Speed = speed;
            m_AttackPattern = attackPattern;
        }
        else
        {
            m_Speed = speed * damagedSpeedRate;
            m_AttackPattern = attackPattern_Damaged;
            
            thunderSpanwer.Init(thunderSpawnCount, thunderSpawnInterval, thunderTargetRange, m_Player.transform);
        }
        // The arrival threshold of 0.01 is only a starting value; StartMove replaces it on each
        // move.
        m_FollowMove.Init(m_Speed, OnTargetArrivedEvent, 0.01f);
    }

    protected override void StartDie()
    {
        // Following stops before base.StartDie so the dying boss does not keep chasing the player.
        m_FollowMove.isFollow = false;
        base.StartDie();
        StopAllProjectiles();
        StartCoroutine(ChangeToSolid());
        if (Global.Instance.ShowEventScene())
        {
            textBalloonTransform = pascalTextBalloonPosition;
        }
    }
    /// <summary>
    /// The boss stays invincible from here until OnFinishProvoke, which also resumes the pattern
    /// cycle. In the damaged state the damaged trigger, clip and image replace the base provoke.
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
            m_Animator.SetTrigger(MetaData.HASH_DAMAGED);
            SoundManager.Instance.PlayEffect(damagedClip);
            ChangeDamagedImage(false);
        }
    }
    public override void OnFinishProvoke()
    {
        base.OnFinishProvoke();
        invincible = false;
        CheckNextPattern();
     
    }

    public override void OnFinishIdle()
    {
        base.OnFinishIdle();
        if (SceneEnum.Instance.isPlaying && !m_Player.IsDead())
        {
            CheckNextPattern();
           }
    }
    protected override void StartMove()
    {
        base.StartMove();

        // A laser approach clears the target and uses a tight 0.01 threshold. Any other move
        // follows the player and stops at a random distance between punchMinThreshold and
        // punchMaxThreshold (for example 0.2 to 0.8), which is where the punch starts.
        if (m_IsMovingForLaserAttack)
        {
            m_FollowMove.ChangeThreshold(0.01f);
            m_FollowMove.targetTransform = null;
        }
        else
        {
            m_FollowMove.targetTransform = m_PlayerObject.transform;
            m_FollowMove.ChangeThreshold(Random.Range(punchMinThreshold, punchMaxThreshold));
        }
        m_FollowMove.isFollow = true;
    }

    public override void WakeUp()
    {
        base.WakeUp();
        m_Animator.speed = 1;
        SetState(State.Provoke);
    }

    protected override void StartAttack4()
    {
        base.StartAttack4();
        // Ground thunders are added only in the damaged state.
        if (m_DamageState == DamageState.Damaged)
        {
            thunderSpanwer.StartGrounds();
        }
    }

    /// <summary>
    /// Sets the flag that StartMove and OnTargetArrivedEvent read; the MaxValue timer keeps Update
    /// from ending this move early.
    /// </summary>
    void MoveToLaserAttackPosition()
    {
        m_IsMovingForLaserAttack = true;
        m_RemainMoveTime = float.MaxValue;
        SetState(State.Move, true);
    }

    /// <summary>
    /// Animation event; the laser object appears only in the damaged state, and PostSetState hides
    /// it again on the next state change.
    /// </summary>
    public void OnActiveLazerObject()
    {
        if (m_DamageState == DamageState.Damaged)
        {
            lazerObject.SetActive(true);
        }
    }

    public void OnPlayDamagedLazerSound()
    {
        if (m_DamageState == DamageState.Damaged)
        {
            soundPlayer.OnPlayAttack1Sound(3);
        }

    }

    /// <summary>
    /// Animation events bracket the burn-ground window that Update reads; PostSetState also clears
    /// the flag.
    /// </summary>
    public void OnStartGroundBurn()
    {
        m_IsInMakeBurnGround = true;
    }

    public void OnEndGroundBurn()
    {
        m_IsInMakeBurnGround = false;
    }

    public override void OnFinishAttack()
    {
        base.OnFinishAttack();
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

    /// <summary>
    /// Clearing the flag here means the next Move follows the player for a punch, unless
    /// MoveToLaserAttackPosition sets the flag again.
    /// </summary>
    protected override void StartAttack()
    {
        base.StartAttack();
        m_IsMovingForLaserAttack = false;
    }

    /// <summary>
    /// Runs on every state change, so the laser and burn ground never outlast the state that turned
    /// them on.
    /// </summary>
    protected override void PostSetState()
    {
        base.PostSetState();
        lazerObject.SetActive(false);
        m_IsInMakeBurnGround = false;
    }
    public override void OnFinishAttack4()
    {
        base.OnFinishAttack4();
        CheckNextPattern();
    }

    /// <summary>
    /// FollowMove arrival callback. It is ignored when the boss is dead or no longer moving, so a
    /// late arrival cannot start an attack. Arrival after a laser approach starts the laser attack;
    /// any other arrival starts the punch (Attack3).
    /// </summary>
    void OnTargetArrivedEvent(bool isPriorityTarget)
    {
        if (IsDead() || m_State != State.Move)
        {
            return;
        }
        if (m_IsMovingForLaserAttack)
        {
            SetState(State.Attack, false);
        }
        else
        {
            SetState(State.Attack3, false);
        }
    }

    /// <summary>
    /// Animation event. Shuffling in the damaged state picks which start positions spawn a
    /// duplicate; in the normal state no ball gets the first-bounce callback.
    /// </summary>
    public void OnFireThunderBall()
    {
        if (m_DamageState == DamageState.Damaged)
        {
            Utils.ShuffleArray<bool>(m_ArrayForShuffle);
        }
        
        for (int i = 0; i < thunderBallStartPositionArray.Length; ++i)
        {
            // Example: a base angle of 30 with thunderBallAngleRandomRange 15 fires somewhere
            // between 15 and 45 degrees.
            float angle = thunderBallStartAngleArray[i] + Random.Range(-thunderBallAngleRandomRange, thunderBallAngleRandomRange);
            var ball = objectPool.GetObjectForType(thunderBallNameObject.name).GetComponent<Ulrich2ThunderBall>();
            // The count goes up here so that each ball's deactivation callback has a matching
            // increment.
            ++m_LiveThunderballCount;
            if (m_DamageState == DamageState.Damaged && m_ArrayForShuffle[i])
            {
                ball.Init(thunderBallStartPositionArray[i].position, thunderBallSpeed, angle,
                    thunderBallBounceCount, ThunderBallFirstBound, ThunderBallDeactive);
            }
            else
            {
                ball.Init(thunderBallStartPositionArray[i].position, thunderBallSpeed, angle,
                   thunderBallBounceCount, null, ThunderBallDeactive);
            }
        }
        SoundManager.Instance.PlayEffect3Loop(thnderBallLoopClip);

        if (m_DamageState == DamageState.Damaged)
        {
            thunderSpanwer.StartThunders();
        }
    }

    /// <summary>
    /// The duplicate starts at the original ball's position and heads the opposite way with one
    /// bounce fewer. It gets no first-bounce callback, so duplicates never multiply further.
    /// </summary>
    void ThunderBallFirstBound(Ulrich2ThunderBall originalBall)
    {
        Ulrich2ThunderBall duplicateBall = objectPool.GetObjectForType(thunderBallNameObject.name).GetComponent<Ulrich2ThunderBall>();
        ++m_LiveThunderballCount;
        duplicateBall.Init(originalBall.transform.position, thunderBallSpeed, 0,
                   thunderBallBounceCount - 1, null, ThunderBallDeactive);
        duplicateBall.SetDirection(-originalBall.GetDirection());
    }

    /// <summary>
    /// Called once per ball from that ball's OnDisable. The count is clamped at zero, and when the
    /// last ball goes the loop and the one-shot thunder channel both stop.
    /// </summary>
    void ThunderBallDeactive()
    {
        if (--m_LiveThunderballCount <= 0)
        {
            m_LiveThunderballCount = 0;
            SoundManager.Instance.StopEffect3Loop();
            SoundManager.Instance.StopEffect3();
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // Fetched here, before Init and InitAttack use it.
        m_FollowMove = GetComponent<FollowMove>();
    }

    /// <summary>
    /// Touching the boss pushes the player back from the boss's position, but only while the boss
    /// is alive.
    /// </summary>
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.CompareTag("Player") && !IsDead())
        {
            m_Player.StartPullBack(transform.position);
        }
    }
    public override BaseDoorController GetElevatorController(BaseDoorController controller)
    {
        if (Global.Instance.ShowEventScene())
        {
            return elevatorController;
        }
        else
        {
            return base.GetElevatorController(controller);
        }
    }
    /// <summary>
    /// With the event scene shown, the enemy-die event scene replaces the normal win result and
    /// false is returned. Ulrich2EventScene.OnCloseEventScene later starts the result.
    /// </summary>
    public override bool CanStartWinResult()
    {
        if (Global.Instance.ShowEventScene())
        {
            SceneEnum.Instance.StopJoystick();
            SceneEnum.Instance.StartEnemyDieEventScene(null);
            return false;
        }
        else
        {
            return base.CanStartWinResult();
        }
    }
}
