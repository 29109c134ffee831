/*
 * Drives a boss enemy through a looping attack schedule. CheckNextPattern reads the next entry and
 * starts either an attack state or a move. The animation-finish callbacks call it again, which
 * keeps the cycle going. Targeted moves go through FollowMove, and its arrival callback,
 * OnTargetArrivedEvent, turns them into Attack2, Attack3 or Attack4. Attack1 sends six pooled
 * pinpanels along waypoints that report back through PinpanelArrivedToGaol, and Update then fires
 * one spiral volley from each pinpanel in shuffled order. Counted hits force a top-fire Attack4,
 * and damaged mode swaps in a faster speed, a second schedule and visible damage effects.
 */
using UnityEngine;

public class Pascal2 : EnemyObject
{
    /// <summary>
    /// Number of pinpanels used by Attack1. The controller array, the attack order array and the
    /// arrival count all assume exactly this many, and OnValidate checks the start and attack
    /// position arrays against it.
    /// </summary>
    private const int k_PinpanelCount = 6;
    public enum AttackPattern
    {
        Attack1,
        Attack2,
        Attack3,
        Idle,
        Move5Sec,
        Move2Sec,
    }
    /// <summary>
    /// Schedule walked by CheckNextPattern, one entry per call, wrapping to the start after the
    /// last entry. With these defaults the boss moves for 5 seconds, does Attack1, idles, moves for
    /// 2 seconds, does Attack1 again, then repeats.
    /// </summary>
    public AttackPattern[] attackPattern = new AttackPattern[]{ AttackPattern.Move5Sec,AttackPattern.Attack1,AttackPattern.Idle,AttackPattern.Move2Sec,AttackPattern.Attack1,};
    /// <summary>
    /// Used instead of attackPattern whenever the damage state is not Normal. InitAttack decides
    /// which of the two m_AttackPattern points to.
    /// </summary>
    public AttackPattern[] attackPattern_Damaged = new AttackPattern[]{ AttackPattern.Move5Sec,AttackPattern.Attack1,AttackPattern.Idle,AttackPattern.Move2Sec,AttackPattern.Attack1,};

    /// <summary>
    /// Multiplier on the base speed in damaged mode, so a speed of 2 becomes 3 with the default
    /// 1.5.
    /// </summary>
    public float damagedSpeedRate = 1.5f;

    /// <summary>
    /// Pushes each pinpanel's first waypoint outward along its offset from the start center. A slot
    /// at offset (1,0) from the center, with rate 7, gives a waypoint at slot + (7,0), which is
    /// center + (8,0).
    /// </summary>
    public float pinpanelStartDistanceRate = 7.0f;
    /// <summary>
    /// Half-width of the square around each attack slot in which the pinpanel's final point is
    /// chosen. The editor gizmo draws that square at twice this value.
    /// </summary>
    public float pinpanelAttackRandomRange = 2.0f;
    public int pinpanelProjectileCount = 6;
    public int pinpanelProjectileCount_Damaged = 8;
    public float pinpanelProjectileSpeed = 3.0f;
    public float pinpanelProjectileSpeed_Damaged = 4.0f;
    /// <summary>
    /// Seconds between pinpanel volleys in Update. With six pinpanels and 0.3, the volleys fire at
    /// 0.3 s through 1.8 s, and the return order follows at 2.1 s.
    /// </summary>
    public float pinpanelProjectileInterval = 0.3f;

    public float projectileSpeed = 3.0f;
    public float projectileSpeed_Damaged = 4.0f;
    public int projectileCount = 8;

    public float topProjectileSpeed = 3.0f;
    public float topProjectileSpeed_Damaged = 4.0f;
    public float topProjectileFireInterval = 0.15f;
    public float topFireMoveSpeed = 1.0f;
    public float topFireMoveDistance = 10.0f;
    /// <summary>
    /// Number of counted hits after which the next pattern check diverts into the Attack4 approach.
    /// Hits taken during Attack4 or its approach move are not counted.
    /// </summary>
    public int topAttackPerHitCount = 2;

    /// <summary>
    /// Tolerance in world units for reaching a horizontal limit during top fire, so the slide
    /// direction flips just before the exact limit.
    /// </summary>
    private readonly float k_TopFireMoveTheshold = 0.03f;
    public AudioClip damagedClip2;
    public AudioClip landingClip;
    public AudioClip takeoffClip;
    public AudioClip beforeAttack3Clip;

    public AudioClip[] attack4ClipArray;
    public AudioClip[] attack2ClipArray;

    public AudioClip[] attack1ClipArray;
    [Header("--- Pascal2 ---")]
    public AudioClip eventSceneAmbienceClip;
    public GameObject eventSceneFlagmentGroup;

    public ObjectPool objectPool;

    public GameObject[] damagedEffectArray;
    [Header("Attack1 Pinpanel Projectile")]
    public SpiralProjectiles spiralProjectiles;
    public GameObject pinpanelNameObject;
    public Transform pinpanelStartCenterPosition;
    public Transform[] pinpanelStartPositionArray;
    public Transform[] pinpanelAttackPositionArray;
    public Transform[] pinpanelBackPositionArray;
    [Header("Attack2 Pinpanel Laser Attack")]
    public Transform attack2AttackPosition;
    public Transform[] attack2ExplosionPisitionArray;
    [Header("Attack3 Projectile Attack")]
    public GameObject projectileNameObject;
    public CircleStartLinearProjectiles circleStartLinearProjectile;
    public Transform[] projectileStartPositionArray;
    [Header("Attack4 Projectile Top Attack")]
    public Transform attack4AttackPosition;
    public ContinuousLinearProjectiles continuousLinearProjectiles;
    public Transform topMoveLeftLimit;
    public Transform topMoveRightimit;

    /// <summary>
    /// Points at either attackPattern or attackPattern_Damaged. It is chosen in InitAttack and read
    /// in CheckNextPattern.
    /// </summary>
    private AttackPattern[] m_AttackPattern;
    private FollowMove m_FollowMove;
    private AnimationLoopUtil m_AnimationLoopUtil;
    private PinpanelMoveController[] m_PinpanelMoveControllerArray;
    /// <summary>
    /// Index of the schedule entry for the next check. It is reset to 0 in InitAttack and wrapped
    /// back to 0 once it reaches the array length.
    /// </summary>
    private uint m_AttackIndex;
    /// <summary>
    /// Seconds left in a timed move. A counted hit sets it to 0, so the move ends the next time
    /// Update runs in Move.
    /// </summary>
    private float m_RemainMoveTime;
    /// <summary>
    /// Cleared in Init and set by WakeUp. OnFinishIdle continues the schedule only once this is
    /// true.
    /// </summary>
    private bool m_DidWakeUp;
    /// <summary>
    /// Counts pinpanel arrivals on the current leg. When it reaches six, PinpanelArrivedToGaol
    /// resets it and acts once for the whole group.
    /// </summary>
    private int m_PinpanelArrivedCount;

    /// <summary>
    /// True while Update is firing pinpanel volleys. The next two fields count the volleys fired so
    /// far and accumulate time toward the next volley.
    /// </summary>
    private bool m_IsInPinpnelProjectileFire;
    private int m_PinpanelProjectileFireIndex;
    private float m_ElapsedPinpanelProjectileFireTime;
    /// <summary>
    /// Permutation of 0 to 5 that is shuffled before each volley sequence. The pinpanels fire in
    /// random order, but each one fires exactly once.
    /// </summary>
    private int[] m_PinpanelAttackOrderArray;

    /// <summary>
    /// Last value passed to OnChangeSortingOrder, so a repeated call with the same value does
    /// nothing. It starts at 0.
    /// </summary>
    private int m_IsJumpingMode;

    //Attack 2
    private bool m_IsMoveForAttack2;

    //Attack 4
    private int m_HitCountForAttack4;
    /// <summary>
    /// Set while the boss heads to attack4AttackPosition. While this flag or m_IsMoveForAttack2 is
    /// set, Update skips the move timer and the arrival callback picks the next state.
    /// </summary>
    private bool m_IsMoveForAttack4;
    private float m_TopFireMovingDistance;
    /// <summary>
    /// The limit the boss is currently sliding toward during top fire. Update flips it between
    /// topMoveLeftLimit and topMoveRightimit.
    /// </summary>
    private Transform m_TopFireMoveTarget;

    /// <summary>
    /// Selector for OnPlaySound. Each value maps to one clip field.
    /// </summary>
    public enum SOUND_CASE
    {
        provoke,
        attack3_1,
        attack3_2,
        attack3_3,
        damagedProvoke1,
        damagedProvoke2,
        landing,
    }

    /// <summary>
    /// Resets the boss for a new encounter. It points FollowMove back at the player, reapplies the
    /// attack settings, hides the pinpanels, stops top fire, resets the pool and leaves the state
    /// at Provoke.
    /// </summary>
    public override void Init()
    {
        base.Init();
        m_FollowMove.targetTransform = m_PlayerObject.transform;
        InitAttack();
        OnChangeSortingOrder(0);
        StopPinpanel();
        continuousLinearProjectiles.StopFire();
        objectPool.Reset();
        m_DidWakeUp = false;
        m_AnimationLoopUtil.enabled = true;
        CancelReservedState();
        m_Animator.SetTrigger(MetaData.Idle);
        m_State = State.Provoke;
        // The attack order is built once, as the identity 0 to 5. Later runs reuse the same array
        // and reshuffle it.
        if(m_PinpanelAttackOrderArray == null || m_PinpanelAttackOrderArray.Length == 0)
        {
            m_PinpanelAttackOrderArray = new int[k_PinpanelCount];
            for (int i = 0; i < k_PinpanelCount; i++)
            {
                m_PinpanelAttackOrderArray[i] = i;
            }
        }
        eventSceneFlagmentGroup.SetActive(false);
    }

    /// <summary>
    /// 공격1 핀판넬 공격
    /// </summary>
    /// <param name="isBackMove">true면 다시 돌아가는 호출. false면 조각냄</param>
    private void PinpanelArrivedToGaol(bool isBackMove)
    {
        // Each pinpanel controller calls this on reaching a goal. Only the sixth arrival acts, so
        // the group advances leg by leg together.
        m_PinpanelArrivedCount++;
        if(m_PinpanelArrivedCount >= k_PinpanelCount)
        {
            m_PinpanelArrivedCount = 0;
            // When every pinpanel has come back, the loop component is disabled and attack1 clip 5
            // plays. Otherwise each pinpanel is asked for its next waypoint.
            if(isBackMove)
            {
                m_AnimationLoopUtil.enabled = false;
                OnPlayAttack1Sound(5);
            }
            else
            {
                for (int i = 0; i < k_PinpanelCount; i++)
                {
                    // A false result means that pinpanel has no waypoint left, and this starts the
                    // volley sequence handled in Update. The break ends the loop at that point, so
                    // pinpanels later in the array are not advanced on this pass.
                    if(m_PinpanelMoveControllerArray[i].SetNextPosition()== false)
                    {
                        m_IsInPinpnelProjectileFire = true;
                        m_PinpanelProjectileFireIndex = 0;
                        m_ElapsedPinpanelProjectileFireTime = 0;
                        Utils.ShuffleArray(m_PinpanelAttackOrderArray);
                        break;
                    }
                }
            }
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // Touching the player while alive pushes the player back from the boss's current position.
        if (coll.gameObject.CompareTag("Player") && IsDead() == false)
        {
            m_Player.StartPullBack(transform.position);
        }
    }

    public override void StartProvoke()
    {
        // The boss stays invincible through the provoke animation, and OnFinishProvoke clears it.
        // The lines after this cancel any move, top fire or pinpanel attack, so a provoke can cut
        // into any attack.
        invincible = true;
        OnChangeSortingOrder(0);
        SoundManager.Instance.StopEffect3Loop();
        m_FollowMove.isFollow = false;
        m_IsMoveForAttack2 = false;
        m_IsMoveForAttack4 = false;
        continuousLinearProjectiles.StopFire();
        StopPinpanel();
        m_Animator.SetTrigger(MetaData.Provoke);
        SoundManager.Instance.PlayEffect(damagedClip);
        ChangeDamagedImage(false);
    }

    public void OnPlaySound(SOUND_CASE cs)
    {
        switch (cs)
        {
            case SOUND_CASE.landing:
                SoundManager.Instance.PlayEffect(landingClip);
                break;
            case SOUND_CASE.provoke:
                SoundManager.Instance.PlayEffect(provokeClip);
                break;
            case SOUND_CASE.attack3_1:
                SoundManager.Instance.PlayEffect(beforeAttack3Clip);
                break;
            case SOUND_CASE.attack3_2:
                SoundManager.Instance.PlayEffect(attack3Clip);
                break;
            case SOUND_CASE.attack3_3:
                SoundManager.Instance.PlayEffect(afterAttack3Clip);
                break;
            case SOUND_CASE.damagedProvoke1:
                SoundManager.Instance.PlayEffect(damagedClip);
                break;
            case SOUND_CASE.damagedProvoke2:
                SoundManager.Instance.PlayEffect(damagedClip2);
                break;
        }
    }
    protected override bool CanChangeHitState()
    {
        // Hit reactions are allowed only in states whose enum value is at or below Idle, or in
        // Move. Every other state, including the attack states, refuses them here.
        if ((int)m_State <= (int)State.Idle || m_State == State.Move)
        {
            return true;
        }
        return false;
    }
    protected override void InitAttack()
    {
        base.InitAttack();
        m_AttackIndex = 0;
        m_HitCountForAttack4 = 0;
        m_IsMoveForAttack2 = false;
        m_IsMoveForAttack4 = false;
        // Both branches configure the same components with different values. Only the Attack3
        // projectile count and the top-fire interval are shared between them.
        if (m_DamageState == DamageState.Normal)
        {
            m_Speed = this.speed;
            m_AttackPattern = attackPattern;
            spiralProjectiles.SetDiretionCount(pinpanelProjectileCount);
            spiralProjectiles.SetSpeed(pinpanelProjectileSpeed);
            circleStartLinearProjectile.SetValue(null, projectileSpeed, projectileCount);
            continuousLinearProjectiles.SetValue(topProjectileSpeed, topProjectileFireInterval);
            for (int i = 0; i < damagedEffectArray.Length; i++)
            {
                damagedEffectArray[i].SetActive(false);
            }
        }
        else
        {
            m_Speed = this.speed * damagedSpeedRate;
            m_AttackPattern = attackPattern_Damaged;
            spiralProjectiles.SetDiretionCount(pinpanelProjectileCount_Damaged);
            spiralProjectiles.SetSpeed(pinpanelProjectileSpeed_Damaged);
            circleStartLinearProjectile.SetValue(null, projectileSpeed_Damaged, projectileCount);
            continuousLinearProjectiles.SetValue(topProjectileSpeed_Damaged, topProjectileFireInterval);
            for (int i = 0; i < damagedEffectArray.Length; i++)
            {
                damagedEffectArray[i].SetActive(true);
            }
        }
        // FollowMove is reinitialised with the speed just chosen, so damaged mode also moves
        // faster. Its arrival callback is OnTargetArrivedEvent.
        m_FollowMove.Init(m_Speed, OnTargetArrivedEvent, 0.01f);
    }

    public override bool OnHit(HitInfo info)
    {
        // Hits during AfterAttack are rejected before the base handling runs.
        if (m_State == State.AfterAttack)
        {
            return false;
        }
        bool bResult = base.OnHit(info);
        if (bResult)
        {
            // Each counted hit brings Attack4 closer and also zeroes the move timer. With the
            // default topAttackPerHitCount of 2, the second counted hit makes the next
            // CheckNextPattern start the Attack4 approach.
            if (m_IsMoveForAttack4 == false && m_State != State.Attack4)
            {
                m_HitCountForAttack4++;
                m_RemainMoveTime = 0;
            }
        }
        return bResult;
    }

    public void OnPlayAttack1Sound(int index)
    {
        // Indexes beyond the clip array are ignored instead of throwing.
        if (attack1ClipArray.Length <= index)
        {
            return;
        }
        SoundManager.Instance.PlayEffect(attack1ClipArray[index]);
    }

    protected override System.Collections.IEnumerator ChangeToSolid()
    {
        // Runs the event-scene ending. After 8 seconds the boss idles and the fragment group
        // appears with looping ambience, and 4 seconds later the stage-clear dialogue starts.
        yield return new WaitForSeconds(8.0f);
        SetState(State.Idle);
        eventSceneFlagmentGroup.SetActive(true);
        SoundManager.Instance.PlayEffect3Loop(eventSceneAmbienceClip);
        yield return new WaitForSeconds(4.0f);
        StartStageClearDialogue();
    }

    public override void DialogeFunction()
    {
        SetState(State.Solid);
    }

    public override void OnFinishSolid()
    {
        base.OnFinishSolid();
        // Finishing Solid advances the dialogue only when the event scene is shown, which is the
        // path where ChangeToSolid started it.
        if (Global.Instance.ShowEventScene())
        {
            StageManager.Instance.dialogueController.NextDialogue();
        }
    }

    protected override void Update()
    {
        base.Update();
        if(m_State == State.Move)
        {
            // The animator's direction follows FollowMove's heading on every frame in Move,
            // including targeted moves.
            Utils.SetAnimatorMoveXYByDegree8Direction(m_Animator, m_FollowMove.targetDirectionAngle);
            // Targeted moves have no timer; they end in OnTargetArrivedEvent instead.
            if(m_IsMoveForAttack2 || m_IsMoveForAttack4)
            {
                return;
            }
            m_RemainMoveTime -= Time.deltaTime;
            if (m_RemainMoveTime <= 0.0f)
            {
                CheckNextPattern();
            }
        }
        else if(m_State == State.Attack)
        {
            if(m_IsInPinpnelProjectileFire)
            {
                m_ElapsedPinpanelProjectileFireTime += Time.deltaTime;
                if(m_ElapsedPinpanelProjectileFireTime >= pinpanelProjectileInterval)
                {
                    // Once every pinpanel has fired, the firing flag is cleared, the pinpanels are
                    // sent back and attack1 clip 5 plays.
                    if(m_PinpanelProjectileFireIndex >= m_PinpanelAttackOrderArray.Length)
                    {
                        m_IsInPinpnelProjectileFire = false;
                        for (int i = 0; i < k_PinpanelCount; i++)
                        {
                            m_PinpanelMoveControllerArray[i].GoBackPosition();
                        }
                        OnPlayAttack1Sound(5);
                    }
                    else
                    {
                        // The interval is subtracted instead of zeroing the timer, so leftover
                        // time carries over and the volley spacing does not drift with frame
                        // length.
                        m_ElapsedPinpanelProjectileFireTime -= pinpanelProjectileInterval;
                        // The shuffled order decides which pinpanel the spiral fires from for this
                        // volley.
                        spiralProjectiles.SetAttacakPosition(m_PinpanelMoveControllerArray[m_PinpanelAttackOrderArray[m_PinpanelProjectileFireIndex]].transform);
                        spiralProjectiles.FireOneShot();
                        OnPlayAttack1Sound(2);
                        m_PinpanelProjectileFireIndex++;
                    }
                }
            }
        }
        else if(m_State == State.Attack4)
        {
            // The boss slides only while the top projectiles are actually firing.
            if (continuousLinearProjectiles.isInFire)
            {
                transform.position = Vector3.MoveTowards(transform.position, m_TopFireMoveTarget.position, topFireMoveSpeed * Time.deltaTime);
                // This adds the requested step, not the distance actually moved, so the total
                // keeps growing even while the boss is held at a limit. With the defaults it
                // reaches 10 after about 10 seconds of firing.
                m_TopFireMovingDistance += topFireMoveSpeed * Time.deltaTime;
                if(m_TopFireMovingDistance >= topFireMoveDistance)
                {
                    m_AnimationLoopUtil.enabled = false;
                }
                // The direction flips within the tolerance of the target limit. With the left
                // limit at x = -5, it flips once x drops to -4.97 or below.
                if (m_TopFireMoveTarget == topMoveLeftLimit)
                {
                    if(transform.position.x - k_TopFireMoveTheshold <= topMoveLeftLimit.position.x)
                    {
                        m_TopFireMoveTarget = topMoveRightimit;
                    }
                }
                else if (m_TopFireMoveTarget == topMoveRightimit)
                {
                    if (transform.position.x + k_TopFireMoveTheshold >= topMoveRightimit.position.x)
                    {
                        m_TopFireMoveTarget = topMoveLeftLimit;
                    }
                }
            }
        }
    }

    void CheckNextPattern()
    {
        // Follow and vertical speed scaling are switched off first, so each branch below turns on
        // only what it needs.
        m_FollowMove.isFollow = false;
        m_FollowMove.useSpeedYRate = false;
        if (IsDead())
        {
            return;
        }
        // If the stage has stopped or the player is dead, the boss idles instead of attacking.
        if (StageManager.Instance.isPlaying == false || m_Player.IsDead())
        {
            SetState(State.Idle);
            return;
        }
        if (m_AttackIndex >= m_AttackPattern.Length)
        {
            m_AttackIndex = 0;
        }
        // The Attack4 approach takes priority over the schedule and returns before m_AttackIndex
        // advances. The scheduled entry it displaced is used on the next check.
        if (m_HitCountForAttack4 >= topAttackPerHitCount)
        {
            m_HitCountForAttack4 = 0;
            m_IsMoveForAttack4 = true;
            m_FollowMove.targetTransform = null;
            m_FollowMove.secondFixedTargetPosition = attack4AttackPosition.position;
            m_FollowMove.isFollow = true;
            SetState(State.Move);
            return;
        }
        switch (m_AttackPattern[m_AttackIndex])
        {
            case AttackPattern.Attack1:
                SetState(State.Attack);
                break;
            case AttackPattern.Attack2:
                // Clearing the follow target makes FollowMove head for the fixed position.
                // OnTargetArrivedEvent restores the player as the target when the boss arrives.
                m_IsMoveForAttack2 = true;
                m_FollowMove.targetTransform = null;
                m_FollowMove.secondFixedTargetPosition = attack2AttackPosition.position;
                m_FollowMove.isFollow = true;
                SetState(State.Move);
                break;
            case AttackPattern.Attack3:
                SetState(State.Attack3, true);
                break;
            // Timed moves chase the current follow target, with vertical speed scaling, until
            // Update runs m_RemainMoveTime down to zero.
            case AttackPattern.Move2Sec:
                m_RemainMoveTime = 2.0f;
                m_FollowMove.isFollow = true;
                m_FollowMove.useSpeedYRate = true;
                SetState(State.Move);
                break;
            case AttackPattern.Move5Sec:
                m_RemainMoveTime = 5.0f;
                m_FollowMove.isFollow = true;
                m_FollowMove.useSpeedYRate = true;
                SetState(State.Move);
                break;
            case AttackPattern.Idle:
                SetState(State.Idle);
                break;
        }
        // Advances past the entry just used. It may pass the end; the wrap check at the start of
        // the next call handles that.
        m_AttackIndex++;
    }

    public override void WakeUp()
    {
        base.WakeUp();
        m_DidWakeUp = true;
        m_AnimationLoopUtil.enabled = false;
        invincible = true;
    }

    protected override void StartDie()
    {
        base.StartDie();
        continuousLinearProjectiles.StopFire();
        SoundManager.Instance.StopEffect3Loop();
        OnChangeSortingOrder(0);
        m_FollowMove.isFollow = false;
        // With the event scene shown, the overridden ChangeToSolid runs the fragment and dialogue
        // sequence. Otherwise the base version runs.
        if (Global.Instance.ShowEventScene())
        {
            StartCoroutine(ChangeToSolid());
        }
        else
        {
            StartCoroutine(base.ChangeToSolid());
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
        // Before WakeUp, finishing Idle does not start the schedule.
        if (m_DidWakeUp && IsDead() == false)
        {
            CheckNextPattern();
        }
    }

    void OnTargetArrivedEvent(bool isPriorityTarget)
    {
        // Arrivals outside Move are ignored, so a move that another state interrupted does not
        // start an attack.
        if (IsDead() || m_State != State.Move)
        {
            return;
        }
        if (StageManager.Instance.isPlaying == false || m_Player.IsDead())
        {
            SetState(State.Idle);
            return;
        }
        if (m_IsMoveForAttack2)
        {
            m_FollowMove.targetTransform = m_PlayerObject.transform;
            m_IsMoveForAttack2 = false;
            // In damaged mode, arriving for Attack2 goes straight to AfterAttack2 instead of
            // Attack2.
            if (m_DamageState == DamageState.Normal)
            {
                SetState(State.Attack2);
            }
            else
            {
                SetState(State.AfterAttack2);
            }
        }
        else if (m_IsMoveForAttack4)
        {
            SetState(State.Attack4);
        }
        else
        {
            // Any other arrival, which means one during a timed move toward the player, starts
            // Attack3 at once.
            SetState(State.Attack3, true);
        }
    }

    /// <summary>
    /// Moves the body renderers between the Object and EnemyProjectile layers. 0 means grounded and
    /// any other value means jumping. Only renderers already on the opposite layer are changed.
    /// </summary>
    public void OnChangeSortingOrder(int isJumpUp)
    {
        if (m_IsJumpingMode == isJumpUp)
        {
            return;
        }
        m_IsJumpingMode = isJumpUp;
        if (isJumpUp == 0)
        {
            for (int i = 0; i < m_BodySpriteRendererArray.Length; i++)
            {
                if (m_BodySpriteRendererArray[i].sortingLayerName == "EnemyProjectile")
                {
                    m_BodySpriteRendererArray[i].sortingLayerName = "Object";
                }
            }
        }
        else
        {
            for (int i = 0; i < m_BodySpriteRendererArray.Length; i++)
            {
                if (m_BodySpriteRendererArray[i].sortingLayerName == "Object")
                {
                    m_BodySpriteRendererArray[i].sortingLayerName = "EnemyProjectile";
                }
            }
        }
    }

    private void StopPinpanel()
    {
        m_IsInPinpnelProjectileFire = false;
        // The controller array is created in OnStartAttack1Pinpanel, so it can still be null here.
        if (m_PinpanelMoveControllerArray != null)
        {
            for (int i = 0; i < m_PinpanelMoveControllerArray.Length; i++)
            {
                m_PinpanelMoveControllerArray[i].gameObject.SetActive(false);
            }
        }
    }

    public void OnStartAttack1Pinpanel()
    {
        m_PinpanelArrivedCount = 0;
        m_AnimationLoopUtil.enabled = true;
        // Pinpanels are taken from the pool on the first run and reused after that. Each one gets
        // PinpanelArrivedToGaol as its arrival callback.
        if (m_PinpanelMoveControllerArray == null || m_PinpanelMoveControllerArray.Length == 0)
        {
            m_PinpanelMoveControllerArray = new PinpanelMoveController[k_PinpanelCount];
            for (int i = 0; i < k_PinpanelCount; i++)
            {
                GameObject obj = objectPool.GetObjectForType(pinpanelNameObject.name);
                m_PinpanelMoveControllerArray[i] = obj.GetComponent<PinpanelMoveController>();
                m_PinpanelMoveControllerArray[i].Init(PinpanelArrivedToGaol);
            }
        }
        Vector3[] targetPositionArray;
        Vector3 random = Vector3.zero;
        float rate = pinpanelStartDistanceRate;
        for (int i = 0; i < k_PinpanelCount; i++)
        {
            // Each pinpanel starts at the center and gets two waypoints: a point flung outward
            // from its start slot, then a randomised point around its attack slot. It is also
            // given a back position for the return.
            targetPositionArray = new Vector3[2];
            targetPositionArray[0] = pinpanelStartPositionArray[i].position + (pinpanelStartPositionArray[i].position - pinpanelStartCenterPosition.position) * rate;
            // Each axis is offset by up to pinpanelAttackRandomRange, which is plus or minus 2 by
            // default.
            random.x = Random.Range(-pinpanelAttackRandomRange, pinpanelAttackRandomRange);
            random.y = Random.Range(-pinpanelAttackRandomRange, pinpanelAttackRandomRange);
            targetPositionArray[1] = pinpanelAttackPositionArray[i].position + random;
            m_PinpanelMoveControllerArray[i].StartMove(pinpanelStartCenterPosition.position, targetPositionArray, pinpanelBackPositionArray[i].position);
        }
    }

    public override void OnFinishAttack()
    {
        base.OnFinishAttack();
        // All pinpanels are hidden before the state moves to AfterAttack, and OnHit rejects hits
        // while in that state.
        for (int i = 0; i < k_PinpanelCount; i++)
        {
            m_PinpanelMoveControllerArray[i].gameObject.SetActive(false);
        }
        SetState(State.AfterAttack);
    }

    public override void OnFinishAfterAttack()
    {
        base.OnFinishAfterAttack();
        CheckNextPattern();
    }

    protected override void OnValidate()
    {
        base.OnValidate();
        if(pinpanelStartPositionArray.Length != k_PinpanelCount)
        {
            Debug.LogError("Must Be pinpanelStartPositionArray.Length is " + k_PinpanelCount);
        }
        if(pinpanelAttackPositionArray.Length != k_PinpanelCount)
        {
            Debug.LogError("Must Be pinpanelAttackPositionArray.Length is " + k_PinpanelCount);
        }
        // An interval below 0.033 s is shorter than one frame at 30 fps.
        if(topProjectileFireInterval < 0.033f)
        {
            Debug.LogWarning("Must Be topProjectileFireInterval > 0.033f");
        }
    }

    public override void OnFinishAttack2()
    {
        base.OnFinishAttack2();
        CheckNextPattern();
    }

    public void OnStartProjectile(int index)
    {
        // Fires one ring from the given start slot, aimed at the player. The index must be within
        // projectileStartPositionArray.
        circleStartLinearProjectile.FireOneShot(projectileStartPositionArray[index], m_Player.transform);
    }

    public void OnFireTopProjectile()
    {
        continuousLinearProjectiles.StartFire();
        // Clip 1 loops for as long as top fire lasts. OnStopTopProjectile stops the loop and plays
        // clip 2.
        if (attack4ClipArray.Length > 1)
        {
            SoundManager.Instance.PlayEffect3Loop(attack4ClipArray[1]);
        }
    }

    protected override void StartAttack4()
    {
        base.StartAttack4();
        // Resets the hit counter, restores the player as the follow target and clears the approach
        // flag, then picks a random first side for the slide.
        m_HitCountForAttack4 = 0;
        m_AnimationLoopUtil.enabled = true;
        m_FollowMove.targetTransform = m_PlayerObject.transform;
        m_IsMoveForAttack4 = false;
        m_TopFireMovingDistance = 0;
        // A Random.value above 0.5 sends the boss toward the left limit first.
        m_TopFireMoveTarget = (UnityEngine.Random.value > 0.5f) ? topMoveLeftLimit : topMoveRightimit;
    }

    public override void OnFinishAttack3()
    {
        base.OnFinishAttack3();
        CheckNextPattern();
    }

    public void OnStopTopProjectile()
    {
        continuousLinearProjectiles.StopFire();
        m_AnimationLoopUtil.enabled = false;
        SoundManager.Instance.StopEffect3Loop();
        OnPlayAttack4Sound(2);
    }

    public override void OnFinishAttack4()
    {
        base.OnFinishAttack4();
        CheckNextPattern();
    }

    protected override void Awake()
    {
        base.Awake();
        // Init and InitAttack use these components, so the lookups have to happen before those
        // calls.
        m_FollowMove = GetComponent<FollowMove>();
        m_AnimationLoopUtil = gameObject.GetComponent<AnimationLoopUtil>();
    }

    public void OnPlayAttack2Sound(int index)
    {
        if (attack2ClipArray.Length <= index)
        {
            return;
        }
        SoundManager.Instance.PlayEffect(attack2ClipArray[index]);
    }

    public void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        for (int i = 0; i < k_PinpanelCount; i++)
        {
            // Draws the square of random final positions around each attack slot while the object
            // is selected in the editor.
            Gizmos.DrawWireCube(pinpanelAttackPositionArray[i].position, new Vector3(pinpanelAttackRandomRange * 2, pinpanelAttackRandomRange * 2));
        }
    }

    public void OnPlayAttack4Sound(int index)
    {
        if (attack4ClipArray.Length <= index)
        {
            return;
        }
        SoundManager.Instance.PlayEffect(attack4ClipArray[index]);
    }

    public void OnPlayTakeoffSound()
    {
        SoundManager.Instance.PlayEffect(takeoffClip);
    }

    public void OnLaserExplosionStart()
    {
        Vector3 position = Vector3.zero;
        float range = 0.2f;
        // Three explosions go off at each explosion point, each shifted by up to 0.2 units in x
        // and y. One camera shake follows them.
        for (int i = 0; i < attack2ExplosionPisitionArray.Length; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                position = attack2ExplosionPisitionArray[i].position;
                position.x += Random.Range(-range, range);
                position.y += Random.Range(-range, range);
                ExplosionManager.Instance.StartStickBombExplosion(position);
            }
        }
        CameraManager.Instance.ShakeDown(0.4f, 0.4f);
    }
}
