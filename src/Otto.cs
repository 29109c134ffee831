/*
 * Drives a boss enemy that walks a route of points from pointMove and, on each arrival, picks an
 * attack state from that point's attackPositionIndex. Animation events then do the work: they
 * start and stop the spiral barrage, fire fanned volleys of linear projectiles from four side
 * positions, and play voice, footstep and attack sounds. The OnFinish handlers send the enemy back
 * to Move. InitAttack picks normal or damaged tuning from m_DamageState and caches it in the m_
 * fields that FireSideProjectile reads, so it must run before a side volley fires or the volley
 * count stays zero.
 */
using UnityEngine;

public class Otto : EnemyObject
{
    #region Editor Setting

    [Header("Otto")]
    public AudioClip voiceClip;
    public AudioClip[] footstepClipArray;
    public AudioClip[] attackClipArray;

    public PointMove pointMove;
    public SpiralProjectiles spiralProjectiles;
    public LinearProjectiles linearProjectiles;

    public Transform attackPositionTransform;

    public Transform leftSideAttackPosition1;
    public Transform leftSideAttackPosition2;
    public Transform rightSideAttackPosition1;
    public Transform rightSideAttackPosition2;

    /// <summary>
    /// Firing interval handed to spiralProjectiles.Init; each _Damaged field replaces its normal
    /// partner when InitAttack runs in a damaged state.
    /// </summary>
    public float fireProjectilesInterval = 0.1f;
    public float fireProjectilesInterval_Damaged = 0.08f;

    public float projectileSpeed = 4.0f;
    public float projectileSpeed_Damaged = 6.0f;

    public float projectileAngleSpeed = 30.0f;

    public float sideProjectileSpeed1 = 3.0f;
    public float sideProjectileSpeed2 = 6.0f;

    public int sideProjectileCount1 = 4;
    public int sideProjectileCount1_Damaged = 5;

    public int sideProjectileCount2 = 3;
    public int sideProjectileCount2_Damaged = 4;

    /// <summary>
    /// Added to the angle after each shot of a side volley and mirrored by side: left volleys add
    /// it, right volleys subtract it.
    /// </summary>
    public float sideProjectileAngleGap = -20.0f;
    public float sideProjectileAngleGap_Damaged = -20.0f;

    /// <summary>
    /// Per-shot diagonal offset: x moves by it times the side sign and y by its negation, so the
    /// default -0.1 steps left-side shots toward -x and +y and right-side shots toward +x and +y.
    /// </summary>
    public float sideProjectilePositionGap = -0.1f;
    public float sideProjectilePositionGap_Damaged = -0.1f;

    public float sideLeftProjectileStartAngle1 = 30.0f;
    public float sideLeftProjectileStartAngle2;

    public float sideRightProjectileStartAngle1 = -130.0f;
    public float sideRightProjectileStartAngle2 = -200.0f;

    /// <summary>
    /// Multiplier on speed in the damaged state, so a speed of 2 becomes an m_Speed of 3 at the
    /// default 1.5.
    /// </summary>
    public float damagedSpeedRate = 1.5f;
    #endregion Editor Setting

    //Audio Event
    uint m_FootStepIndex;

    /// <summary>
    /// Side volley settings cached by InitAttack for the current damage state; FireSideProjectile
    /// reads these rather than the public fields.
    /// </summary>
    int m_SideProjectileCount1;
    int m_SideProjectileCount2;

    float m_SideProjectileAngleGap;
    float m_SideprojectilePositionGap;
    /// <summary>
    /// Start angle handed to the spiral barrage in both damage states.
    /// </summary>
    float m_ProjectileStartAngle = -90.0f;

    /// <summary>
    /// Resets for a fresh run: stops both emitters, refreshes the attack tuning, reinitializes
    /// pointMove with 0 and clears any spiral projectiles still alive.
    /// </summary>
    public override void Init()
    {
        base.Init();
        m_ItemDropHeight = 0.7f;
        m_ItemDropSpeed = 5.5f;
        linearProjectiles.StopFire();
        InitAttack();
        pointMove.Init(0);
        m_FootStepIndex = 0;
        spiralProjectiles.StopFire();
        spiralProjectiles.RemoveAllProjectile();
    }

    protected override void InitAttack()
    {
        base.InitAttack();

        // Any state other than Normal takes the damaged branch.
        if(m_DamageState == DamageState.Normal)
        {
            m_Speed = speed;
            spiralProjectiles.Init(attackPositionTransform, projectileSpeed, fireProjectilesInterval, m_ProjectileStartAngle, projectileAngleSpeed, 1000f);
            m_SideProjectileCount1 = sideProjectileCount1;
            m_SideProjectileCount2 = sideProjectileCount2;
            m_SideProjectileAngleGap = sideProjectileAngleGap;
            m_SideprojectilePositionGap = sideProjectilePositionGap;
        }
        else
        {
            m_Speed = speed * damagedSpeedRate;
            spiralProjectiles.Init(attackPositionTransform, projectileSpeed_Damaged, fireProjectilesInterval_Damaged, m_ProjectileStartAngle, projectileAngleSpeed, 1000f);
            m_SideProjectileCount1 = sideProjectileCount1_Damaged;
            m_SideProjectileCount2 = sideProjectileCount2_Damaged;
            m_SideProjectileAngleGap = sideProjectileAngleGap_Damaged;
            m_SideprojectilePositionGap = sideProjectilePositionGap_Damaged;
        }
    }

    protected override void Update()
    {
        base.Update();
        OttoUpdate();
    }

    /// <summary>
    /// Acts only in Move: steps toward the current target with MoveTowards, which never overshoots,
    /// and once within 0.01 of it chooses the next state.
    /// </summary>
    protected virtual void OttoUpdate()
    {
        if (m_State == State.Move)
        {
            if (Utils.IsArrived(pointMove.targetPos, transform.position, 0.01f))
            {
                // Indices 0 and 1 both lead to the spiral attack, and 2 and 3 lead to the two side
                // attacks; any other index keeps the enemy moving.
                if(pointMove.attackPositionIndex == 0 || pointMove.attackPositionIndex == 1)
                {
                    SetState(State.Attack, false);
                }
                else if (pointMove.attackPositionIndex == 2)
                {
                    SetState(State.Attack2, false);
                }
                else if(pointMove.attackPositionIndex == 3)
                {
                    SetState(State.Attack3, false);
                }
                else
                {
                    SetState(State.Move, true);
                }
                // The route advances after the state is chosen, so the attack runs at the point
                // just reached and the next Move heads onward.
                pointMove.GoNextTargetPos();
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, pointMove.targetPos, m_Speed * Time.deltaTime);
            }
        }
    }

    public override void WakeUp()
    {
        base.WakeUp();
        SetState(State.Provoke, false);
    }

    /// <summary>
    /// Stops both emitters so no shots keep coming during death, then starts the ChangeToSolid
    /// coroutine.
    /// </summary>
    protected override void StartDie()
    {
        base.StartDie();
        linearProjectiles.StopFire();
        spiralProjectiles.StopFire();
        StartCoroutine(ChangeToSolid());
    }

    //Animation Event 
    public void OnStartVoiceClip()
    {
        SoundManager.Instance.PlayEffect(voiceClip);
    }

    /// <summary>
    /// Keeps the enemy invincible for the whole provoke animation; OnFinishProvoke clears the flag
    /// and starts moving.
    /// </summary>
    public override void StartProvoke()
    {
        invincible = true;
        linearProjectiles.StopFire();
        spiralProjectiles.StopFire();
        m_Animator.SetTrigger(MetaData.Provoke);
        if (m_DamageState == DamageState.Damaged)
        {
            ChangeDamagedImage(false);
        }
    }

    public void OnStartProvokeClip()
    {
        SoundManager.Instance.PlayEffect(provokeClip);
    }

    public override void OnFinishProvoke()
    {
        base.OnFinishProvoke();
        invincible = false;
        SetState(State.Move, false);
    }

    public override void OnFinishIdle()
    {
        base.OnFinishIdle();
        if (StageManager.Instance.isPlaying && !m_Player.IsDead())
        {
            SetState(State.Move, false);
        }
    }

    public void OnStartFootStepClip()
    {
        // An empty array returns here, which also avoids a modulo by zero below.
        if(footstepClipArray.Length == 0)
        {
            return;
        }
        // The index grows before use, so with three clips the first step plays clip 1, then clip
        // 2, then clip 0.
        m_FootStepIndex++;
        SoundManager.Instance.PlayEffect(footstepClipArray[m_FootStepIndex % footstepClipArray.Length]);

        // Random.value lies in [0, 1], so k_DieDropItemInterval acts as the chance of a voice line
        // on each footstep.
        if(Random.value < k_DieDropItemInterval)
        {
            OnStartVoiceClip();
        }
    }

    /// <summary>
    /// Falls back to Idle instead of moving once the player is dead.
    /// </summary>
    protected override void StartMove()
    {
        if (m_Player.IsDead())
        {
            SetState(State.Idle, false);
            return;
        }
        base.StartMove();
    }

    /// <summary>
    /// Attack sound index 3 marks the start of the barrage and index 4 its end.
    /// </summary>
    public virtual void OnStartProjectile()
    {
        spiralProjectiles.StartFire();
        OnStartAttackSound(3);
    }

    public void OnStopProjectile()
    {
        spiralProjectiles.StopFire();
        OnStartAttackSound(4);
    }

    public void OnStartAttackSound(int index)
    {
        // An index past the end of the array is skipped silently, so a short array just mutes
        // those sounds.
        if (attackClipArray.Length > index)
        {
            SoundManager.Instance.PlayEffect(attackClipArray[index]);
        }
    }

    /// <summary>
    /// A dead enemy stays where it is; otherwise it returns to walking the route.
    /// </summary>
    public override void OnFinishAttack()
    {
        if (IsDead())
        {
            return;
        }

        base.OnFinishAttack();
        SetState(State.Move, false);
    }

    public void OnStartSideAttackReadySound()
    {
        SoundManager.Instance.PlayEffect(attack2Clip);
    }

    public void OnStartLeftProjectile(int fireIndex)
    {
        FireSideProjectile(true, fireIndex);
    }

    public void OnStartRightProjectile(int fireIndex)
    {
        FireSideProjectile(false, fireIndex);
    }

    /// <summary>
    /// Fires one fanned volley. The side chooses the position set and a sign; fireIndex 0 chooses
    /// the first set of angle, speed, count and sound, and any other index the second set. For
    /// left, index 0 and default tuning (count 4, angle 30, angle gap -20, position gap -0.1),
    /// shots leave at angles 30, 10, -10 and -30, each offset by (-0.1, +0.1) from the previous
    /// one.
    /// </summary>
    void FireSideProjectile(bool isLeft, int fireIndex)
    {
        Transform firePosition;
        float startAngle;
        float positionDirection;
        int count = 0;

        if (isLeft)
        {
            if (fireIndex == 0)
            {
                firePosition = leftSideAttackPosition1;
                startAngle = sideLeftProjectileStartAngle1;
                // The speed is set on the shared emitter before firing, so it applies to every
                // shot of this volley.
                linearProjectiles.SetSpeed(sideProjectileSpeed1);
                count = m_SideProjectileCount1;
                SoundManager.Instance.PlayEffect(afterAttack2Clip);
            }
            else
            {
                firePosition = leftSideAttackPosition2;
                startAngle = sideLeftProjectileStartAngle2;
                linearProjectiles.SetSpeed(sideProjectileSpeed2);
                count = m_SideProjectileCount2;
                SoundManager.Instance.PlayEffect(afterAttack3Clip);
            }
            positionDirection = 1.0f;
        }
        else
        {
            if (fireIndex == 0)
            {
                firePosition = rightSideAttackPosition1;
                startAngle = sideRightProjectileStartAngle1;
                linearProjectiles.SetSpeed(sideProjectileSpeed1);
                count = m_SideProjectileCount1;
                SoundManager.Instance.PlayEffect(afterAttack2Clip);
            }
            else
            {
                firePosition = rightSideAttackPosition2;
                startAngle = sideRightProjectileStartAngle2;
                linearProjectiles.SetSpeed(sideProjectileSpeed2);
                count = m_SideProjectileCount2;
                SoundManager.Instance.PlayEffect(afterAttack3Clip);
            }
            positionDirection = -1.0f;
        }

        Vector3 startPosition;
        // A count of zero or less fires nothing.
        for (int i = 0; i < count; ++i)
        {
            startPosition = firePosition.position;
            startPosition.x += i * m_SideprojectilePositionGap * positionDirection;
            startPosition.y += i * -m_SideprojectilePositionGap;
            linearProjectiles.StartFire(startPosition, startAngle, 1000f);
            startAngle += m_SideProjectileAngleGap * positionDirection;
        }
    }

    /// <summary>
    /// Ends Attack2 through the same finish path as the first attack.
    /// </summary>
    public override void OnFinishAttack2()
    {
        if (IsDead())
        {
            return;
        }
        base.OnFinishAttack();
        SetState(State.Move, false);
    }

    public override void OnFinishAttack3()
    {
        if (IsDead())
        {
            return;
        }
        base.OnFinishAttack();
        SetState(State.Move, false);
    }

    /// <summary>
    /// Starts the animator's look parameters at x 0 and y -1.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        m_Animator.SetFloat(MetaData.PARAM_LOOK_Y, -1f);
        m_Animator.SetFloat(MetaData.PARAM_LOOK_X, 0f);
    }

    /// <summary>
    /// Touching the player while alive makes the player pull back from this enemy's position.
    /// </summary>
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.CompareTag("Player") && !IsDead())
        {
            m_Player.StartPullBack(transform.position);
        }
    }

    /// <summary>
    /// Hits can change state only while idle or moving, not during an attack or provoke.
    /// </summary>
    protected override bool CanChangeHitState()
    {
        if(m_State == MovingObject.State.Idle || m_State == State.Move)
        {
            return true;
        }
        return false;
    }
}
