/*
 * Runs a boss enemy by stepping through an array of attack patterns. Each finish method ends by
 * calling CheckNextPattern, which reads the entry at m_AttackIndex, either sets an attack state or
 * sets up a move, and then advances the index, wrapping back to zero. The damage state decides
 * which pattern array and which projectile settings InitAttack uses. While in State.Move, Update
 * runs one of three movements: a side move to the far boundary, a gravity sweep that spawns lines
 * by distance travelled, or a three-second follow of the player. On death, projectiles and turrets
 * stop and a coroutine waits for the descent before enabling the floor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hans : EnemyObject
{
    [Header("Hans")]
    public HansSoundPlayer soundPlayer;
    /// <summary>
    /// StartSolid enables this once the death descent has reached _altitude.
    /// </summary>
    public GameObject eventFloor;       // 이벤트 바닥
    /// <summary>
    /// ChangeToSolid waits until this object's y is no more than 3 units above this transform's y.
    /// </summary>
    public Transform _altitude;
    /// <summary>
    /// CheckNextPattern maps Attack5 to State.AfterAttack, not to an Attack5 state, and sends Idle
    /// and any unmapped value to State.Idle.
    /// </summary>
    public enum AttackPattern
    {
        Attack1 = 0,
        Attack2,
        Attack3,
        Attack4,
        Attack5,
        MoveSide,
        MoveFollow3Sec,
        Idle,
    }
    /// <summary>
    /// Played in order and looped; InitAttack picks this array or the damaged one by damage state.
    /// It needs at least one entry, because CheckNextPattern indexes element zero after wrapping.
    /// </summary>
    public AttackPattern[] attackPattern;
    public AttackPattern[] attackPattern_Damaged;
    public GameObject damagedActiveLeftArm;
    public GameObject damagedActiveRightArm;
    public HansTurret turrentLeft;
    public HansTurret turrentRight;
    public ObjectPool objectPool;
    [Header("Move")]
    public Transform sideMoveLeftPosition;
    public Transform sideMoveRightPosition;
    /// <summary>
    /// CheckNextPattern also scales animator speed by speedSideMove / speed, so with speed 2.5 the
    /// side-move animation plays at 2x.
    /// </summary>
    public float speedSideMove = 5.0f;
    /// <summary>
    /// During a follow move, the boss holds still until its horizontal distance to the player
    /// reaches this value.
    /// </summary>
    public float moveStartDelayDistance = 2.0f;
    [Header("attack1 DNA bullet")]
    public Transform attack1StartPosition;
    public LinearProjectiles dnaProjectiles;
    public SpiralProjectiles dnaSpreadProjectiles;
    public int attack1FireCount = 5;
    public float attack1BulletSpeed = 3.0f;
    public float attack1LifeDistance = 5.0f;
    public float attack1BulletSpeed_Damaged = 4.0f;
    public float attack1SpreadBulletSpeed = 3.0f;
    public float attack1SpreadBulletSpeed_Damaged = 4.0f;
    [Header("attack2 Rocket bullet")]
    public HansRocketProjectiles rocketProjectiles;
    public float rocketSmoothTime = 0.5f;
    public float rocketMoveDistance = 2.0f;
    public float curtainSpawnInterval = 0.1f;
    public int curtainSpawnCount = 10;
    public float curtainSpawnInterval_Damaged = 0.1f;
    public int curtainSpawnCount_Damaged = 7;
    public float curtainFireLeftStartAngle = 0.0f;
    /// <summary>
    /// The left curtain starts at 0 and steps by -4, and the right starts at 180 and steps by +4,
    /// so the two fans mirror each other.
    /// </summary>
    public float curtainFireLeftAngleGap = -4.0f;
    public float curtainFireRightStartAngle = 180.0f;
    public float curtainFireRightAngleGap = 4.0f;
    public float curationBulletSpeed = 4.0f;
    public float curtainRightSpawnDelay = 2.0f;
    public float curtainRightSpawnDelay_Damaged = 1.0f;
    [Header("attack3 Curtain bullet")]
    public HansCurtainProjectiles curtainProjectilesLeft;
    public HansCurtainProjectiles curtainProjectilesRight;
    [Header("attack4 Gravity Bullet")]
    public Transform gravityLineStartPosition;
    public GameObject gravityObject;
    public int gravityBulletCount = 20;
    public float gravityBulletDistance = 0.2f;
    public float gravityBulletInterval = 0.05f;
    public float gravityBulletSpeed = 2.0f;
    public float gravityBulletSpeed_Damaged = 3.0f;
    public float gravityBulletAngleRange = 30.0f;
    /// <summary>
    /// This is measured in world units travelled, not seconds, because Update adds m_Speed *
    /// deltaTime to it. With gravityHansMoveSpeed 4 and this value 3, a line spawns every 0.75 s.
    /// </summary>
    public float gravityLineSpawnInterval = 3.0f;
    public float gravityLineGapY = 0.5f;
    public float gravityLineXPosRate = 1.4f;
    public float gravityHansMoveSpeed = 4.0f;
    /// <summary>
    /// This is the number of boundary arrivals before the gravity sweep ends.
    /// </summary>
    public int gravityMoveCount = 3;
    [Header("attack5 Cutter Bullet")]
    public LinearProjectiles cutterProjectiles;
    public Transform cutterLeftPosition;
    public Transform cutterRightPosition;
    public int cutterCount = 3;
    public float cutterSpeed = 4f;
    public float cutterLeftAngle = -60.0f;
    public float cutterRightAngle = -120.0f;
    /// <summary>
    /// Each further cutter is offset by this amount from the one before it.
    /// </summary>
    public Vector3 cutterLeftDistance = new Vector3(0.3f, 0.3f);
    public Vector3 cutterRightDistance = new Vector3(-0.3f, 0.3f);
    [Header("attack6 Evade")]
    public float evadeRate = 0.5f;
    public GameObject shieldEffect;
    AttackPattern[] m_AttackPattern;
    uint m_AttackIndex;
    bool m_IsSideMove;
    /// <summary>
    /// Seconds left in a follow move; Update counts it down.
    /// </summary>
    float m_MoveRemindTime = 0.0f;
    Transform m_MoveTarget;
    bool m_IsInMoveDelay;
    float m_GravityMoveDistance;
    float m_GravityMoveCount;
    /// <summary>
    /// Each new gravity line is raised by gravityLineGapY times this count. OnFinishAttack4 resets
    /// it.
    /// </summary>
    float m_GravityLineSpawnCount;
    bool m_IsGravityMove;
    /// <summary>
    /// Restores normal playback after SetInitAnimationState froze the animator at speed 0.
    /// </summary>
    public override void DialogeFunction()
    {
        m_Animator.speed = 1;
    }

    /// <summary>
    /// Only logs errors in the editor; it does not clamp the values.
    /// </summary>
    protected override void OnValidate()
    {
        if (curtainSpawnCount <= 3)
        {
            Debug.LogError("Must Be curtainSpawnCount > 3");
        }
        if (gravityBulletInterval < 0.034f)
        {
            Debug.LogError("Must Be gravityBulletInterval > 0.034f");
        }
    }

    public override void Init()
    {
        base.Init();
        // Hidden until WakeUp sets the alpha back to 1.
        StageManager.Instance.hpBar.SetAlpha(0.0f);
        m_ItemDropHeight = 2.0f;
        m_ItemDropSpeed = 10.0f;
        m_Animator.SetFloat(MetaData.AnimParam.iHanmState, 0.0f);
        objectPool.Reset();
        InitAttack();
        turrentLeft.Init();
        turrentRight.Init();
        StopAllProjectiles();
        OnSetActiveLeftArm(0); 
        OnSetActiveRightArm(0);
    }

    /// <summary>
    /// Resets the pattern index and reconfigures every projectile component for the current damage
    /// state. cutterProjectiles is only initialised in the damaged branch.
    /// </summary>
    protected override void InitAttack()
    {
        base.InitAttack();
        // Restores the base speed, because side and gravity moves overwrite m_Speed.
        m_Speed = speed;
        m_AttackIndex = 0;
        if (m_DamageState == DamageState.Normal)
        {
            m_AttackPattern = attackPattern;
            dnaProjectiles.Init(attack1StartPosition, attack1BulletSpeed, attack1LifeDistance, true);
            rocketProjectiles.Init(rocketSmoothTime, rocketMoveDistance);
            curtainProjectilesLeft.Init(curtainSpawnInterval, curtainSpawnCount, curtainFireLeftStartAngle, curtainFireLeftAngleGap, curationBulletSpeed, 0.0f, 1, 10.0f);
            curtainProjectilesRight.Init(curtainSpawnInterval, curtainSpawnCount, curtainFireRightStartAngle, curtainFireRightAngleGap, curationBulletSpeed, curtainRightSpawnDelay, 1, 10.0f);
            dnaSpreadProjectiles.Init(null, attack1SpreadBulletSpeed, 0.0f, 90.0f, 0.0f, 0.0f);
        }
        else
        {
            m_AttackPattern = attackPattern_Damaged;
            dnaProjectiles.Init(attack1StartPosition, attack1BulletSpeed_Damaged, attack1LifeDistance, true);
            rocketProjectiles.Init(rocketSmoothTime, rocketMoveDistance);
            curtainProjectilesLeft.Init(curtainSpawnInterval_Damaged, curtainSpawnCount_Damaged, curtainFireLeftStartAngle, curtainFireLeftAngleGap, curationBulletSpeed, 0.0f, 1, 10.0f);
            curtainProjectilesRight.Init(curtainSpawnInterval_Damaged, curtainSpawnCount_Damaged, curtainFireRightStartAngle, curtainFireRightAngleGap, curationBulletSpeed, curtainRightSpawnDelay_Damaged, 1, 10.0f);
            cutterProjectiles.Init(null, cutterSpeed, 0.0f, false);
            dnaSpreadProjectiles.Init(null, attack1SpreadBulletSpeed_Damaged, 0.0f, 90.0f, 0.0f, 0.0f);
        }
    }

    protected override void SetInitAnimationState()
    {
        // On the first attempt outside boss rush mode, the boss waits in BeforeIdle with the
        // animator frozen. OnFinishBeforeIdle then advances the dialogue.
        if (StageManager.Instance.retryCount == 0 && !Global.Instance.isBossRushMode)
        {
            SetState(State.BeforeIdle, false);
            m_Animator.speed = 0.0f;
        }
        else
        {
            SetState(State.Idle, false);
            m_Animator.speed = 1f;
        }
    }

    public void OnFinishBeforeIdle()
    {
        SetState(State.Idle, false);
        StageManager.Instance.dialogueController.NextDialogue();
    }
    
    void CheckNextPattern()
    {
        if (IsDead())
            return;

        // Returns to Idle without advancing m_AttackIndex, so the same pattern resumes later.
        if (!StageManager.Instance.isPlaying || m_Player.IsDead())
        {
            SetState(State.Idle, false);
            
            return;
        }

        // Wraps before indexing. With a length of 4, an index of 4 becomes 0.
        if (m_AttackIndex >= m_AttackPattern.Length)
            m_AttackIndex = 0;

        switch (m_AttackPattern[m_AttackIndex])
        {
            case AttackPattern.Attack1:
                SetState(State.Attack, true);
                break;
            case AttackPattern.Attack2:
                SetState(State.Attack2, true);
                break;
            case AttackPattern.Attack3:
                SetState(State.Attack3, true);
                break;
            case AttackPattern.Attack4:
                SetState(State.Attack4, true);
                break;
            case AttackPattern.Attack5:
                SetState(State.AfterAttack, true);
                break;
            case AttackPattern.MoveSide:
                m_Speed = speedSideMove;
                m_IsSideMove = true;
                m_Animator.speed = speedSideMove / speed;
                m_IsInMoveDelay = false;
                // Targets the boundary on the opposite side of x = 0.
                SetSideMovePosition();
                m_IsGravityMove = false;
                SetState(State.Move, true);
                break;
            case AttackPattern.MoveFollow3Sec:
                m_Speed = speed;
                m_IsSideMove = false;
                // The target is the player's live transform, so the boss follows the player as
                // they move. The delay flag keeps it still until the player moves far enough away.
                m_IsInMoveDelay = true;
                m_MoveRemindTime = 3.0f;
                m_MoveTarget = m_Player.transform;
                m_IsGravityMove = false;
                SetState(State.Move, true);
                break;
            default:
                SetState(State.Idle, true);
                break;
        }
        // Reached by every branch of the switch; only the early returns above skip the advance.
        m_AttackIndex++;
    }

    void StopAllProjectiles()
    {
        // Also stops the looping sound started for the gravity sweep.
        SoundManager.Instance.StopEffect3Loop();
        dnaProjectiles.StopFire();
        rocketProjectiles.StopFire();
        curtainProjectilesLeft.StopFire();
        curtainProjectilesRight.StopFire();
        cutterProjectiles.StopFire();
    }

    protected override void StartDie()
    {
        base.StartDie();
        StopAllProjectiles();
        turrentLeft.StopTurret();
        turrentRight.StopTurret();
        StartCoroutine(ChangeToSolid());
    }

    /// <summary>
    /// Allows a hit reaction only in Idle or Move, and then only about half the time.
    /// </summary>
    protected override bool CanChangeHitState()
    {
        if (m_State == State.Idle || m_State == State.Move)
        {
            if (UnityEngine.Random.value > 0.5f)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Leaves the animator frozen in BeforeIdle. It also keeps the scaled side-move speed while
    /// m_IsSideMove is set; in all other cases it resets the speed to 1.
    /// </summary>
    protected override void PostSetState()
    {
        base.PostSetState();
        if (this.m_State != MovingObject.State.BeforeIdle && this.m_IsSideMove == false)
        {
            m_Animator.speed = 1.0f;
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.CompareTag("Player") && !IsDead())
        {
            // Pushes the player back away from the boss's current position.
            m_Player.StartPullBack(transform.position);
        }
    }

    #region attack pattern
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

    #region Move
    /// <summary>
    /// While in State.Move, this moves along x only, using one of three modes chosen by the flags
    /// that CheckNextPattern and OnFinishAttack4 set.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        if (this.m_State == MovingObject.State.Move)
        {
            if (m_IsSideMove)
            {
                // Counts as arrived within 0.01 on x, then hands control back to the pattern
                // chain.
                if (Utils.IsArrived(this.transform.position.x, m_MoveTarget.position.x, 0.01f))
                {
                    CheckNextPattern();
                    return;
                }
            }
            else if (m_IsGravityMove)
            {
                if (Utils.IsArrived(this.transform.position.x, m_MoveTarget.position.x, 0.01f))
                {
                    // Each arrival counts one leg of the sweep; if legs remain, the target flips
                    // to the other side.
                    m_GravityMoveCount++;
                    if (m_GravityMoveCount >= gravityMoveCount)
                    {
                        SoundManager.Instance.StopEffect3Loop();
                        CheckNextPattern();
                        return;
                    }
                    else
                    {
                        SetSideMovePosition();
                    }
                }

                // Subtracting the interval instead of zeroing keeps the overshoot. At 4 units/s
                // with interval 3, frames at 0.2 s reach 3.2, which spawns a line and leaves 0.2.
                m_GravityMoveDistance += m_Speed * Time.deltaTime;
                if(m_GravityMoveDistance >= gravityLineSpawnInterval)
                {
                    m_GravityMoveDistance -= gravityLineSpawnInterval;
                    SpawnGravityLine(); 
                }
            }
            else
            {
                // 타이머
                m_MoveRemindTime -= Time.deltaTime;
                // The three-second timer ends the follow even if the boss never left its delay.
                if (m_MoveRemindTime <= 0)
                {
                    CheckNextPattern();
                    return;
                }

                // 이동 딜레이
                if (m_IsInMoveDelay)
                {
                    // Once the player is at least moveStartDelayDistance away, the flag clears and
                    // the boss moves for the rest of the timer.
                    if (Mathf.Abs(this.transform.position.x - m_MoveTarget.position.x) >= moveStartDelayDistance)
                    {
                        m_IsInMoveDelay = false;
                    }
                    else
                    {
                        return;
                    }
                }
            }
            
            // 바운더리 체크
            float targetPosX = m_MoveTarget.position.x;
            // Clamps the target between the side boundaries. With the left at -4, the right at 4
            // and the player at 6, targetPosX becomes 4.
            targetPosX = Mathf.Max(Mathf.Min(targetPosX, sideMoveRightPosition.position.x), sideMoveLeftPosition.position.x);

            this.transform.position = Utils.MoveTowardsX(this.transform.position, targetPosX, m_Speed * Time.deltaTime);
            // Direction is -1 when the target lies to the left, otherwise 1.
            m_Animator.SetFloat(MetaData.AnimParam.iHanmDir, this.transform.position.x > targetPosX ? -1 : 1);
        }
    }

    void SetSideMovePosition()
    {
        // At exactly x = 0 the target is the right boundary.
        if (this.transform.position.x > 0)
        {
            m_MoveTarget = sideMoveLeftPosition;
        }
        else
        {
            m_MoveTarget = sideMoveRightPosition;
        }
    }
    #endregion

    #region Attack1 DNA
    public void OnStartDNAProjectile()
    {
        // Aims at the player. When this DNA bullet deactivates, its callback fires a spread from
        // the bullet's last position.
        var dnaBullet = dnaProjectiles.StartFire(Utils.CalAngleDegree(transform.position, m_Player.transform.position), 0.0f);
        var dna = dnaBullet.GetComponent<HansDNAProjectile>();
        dna.onDNADeactive = FireDNASpread;
    }

    void FireDNASpread(GameObject DNABullet)
    {
        dnaSpreadProjectiles.SetAttacakPosition(DNABullet.transform);
        dnaSpreadProjectiles.FireOneShot();
    }
    #endregion

    #region Attack2 Rocket
    public void OnStartRocketProjectile()
    {
        rocketProjectiles.StartFire();
        CameraManager.Instance.Shake(0.7f, 0.2f, 0.017f, true); 
    }
    #endregion

    #region Attack3 Curtain
    public void OnStartCurtainBullet()
    {
        curtainProjectilesLeft.StartFire();
        curtainProjectilesRight.StartFire();
    }
    #endregion
    public override void OnFinishAfterAttack()
    {
        base.OnFinishAfterAttack();
        CheckNextPattern();
    }
    #region Attack4 Gravvity Line
    /// <summary>
    /// Offsets each line upward by the spawn count and scales x by gravityLineXPosRate. A start of
    /// (2, 1) with count 2, gap 0.5 and rate 1.4 gives (2.8, 2). The pool key is the prefab's name.
    /// </summary>
    void SpawnGravityLine()
    {
        var spawnPos = gravityLineStartPosition.position;
        spawnPos.y += m_GravityLineSpawnCount * gravityLineGapY;
        spawnPos.x *= gravityLineXPosRate;

        var gravityLineObject = objectPool.GetObjectForType(gravityObject.name, spawnPos);
        if (damagedState == DamageState.Normal)
        {
            gravityLineObject.GetComponent<HansGravityLine>().Init(objectPool, gravityBulletCount, gravityBulletDistance, gravityBulletInterval, gravityBulletSpeed, gravityBulletAngleRange);

        }
        else
        {
            gravityLineObject.GetComponent<HansGravityLine>().Init(objectPool, gravityBulletCount, gravityBulletDistance, gravityBulletInterval, gravityBulletSpeed_Damaged, gravityBulletAngleRange);

        }
        m_GravityLineSpawnCount++;
    }
    /// <summary>
    /// Sets up the gravity sweep. The distance is primed to the full interval, so the first Move
    /// frame spawns a line at once.
    /// </summary>
    public override void OnFinishAttack4()
    {
        base.OnFinishAttack4();
        m_GravityLineSpawnCount = 0;
        m_GravityMoveCount = 0;
        m_GravityMoveDistance = gravityLineSpawnInterval;
        m_IsSideMove = false;
        m_IsGravityMove = true;
        m_Speed = gravityHansMoveSpeed;
        SetSideMovePosition();
        SoundManager.Instance.PlayEffect3Loop(soundPlayer.attack4ClipArray[1]);
        SetState(State.Move, false);    
    }
    #endregion

    /// <summary>
    /// Clears the invincibility set in StartAfterAttack2 before the pattern chain continues.
    /// </summary>
    public override void OnFinishAfterAttack2()
    {
        base.OnFinishAfterAttack2();
        invincible = false;
        CheckNextPattern();
    }

    /// <summary>
    /// Polls once per frame until the boss has come down to within 3 units above _altitude.
    /// </summary>
    IEnumerator ChangeToSolid()
    {
        while((transform.position.y - 3) > _altitude.position.y)
        {
            yield return null;
        }
        StartSolid();
        
    }

    protected override void StartAfterAttack2()
    {
        base.StartAfterAttack2();
        invincible = true;
    }

    protected override void StartSolid()
    {
        base.StartSolid();
        eventFloor.SetActive(true);
    }
    #region Acttack5 Cutter
    /// <summary>
    /// A value of 1 selects the left side; any other value selects the right. Three cutters from
    /// (1, 2) with offset (0.3, 0.3) fire from (1, 2), (1.3, 2.3) and (1.6, 2.6), with z forced to
    /// 0.
    /// </summary>
    public void OnStartCutterBullet(int isLeft)
    {
        Vector3 pos;
        float angle;
        Vector3 distance;
        if (isLeft == 1)
        {
            pos = cutterLeftPosition.position;
            angle = cutterLeftAngle;
            distance = cutterLeftDistance;
        }
        else
        {
            pos = cutterRightPosition.position;
            angle = cutterRightAngle;
            distance = cutterRightDistance;
        }

        for(int i = 0; i < cutterCount; i++)
        {
            pos.z = 0f;
            cutterProjectiles.StartFire(pos, angle, 0.0f);    
            pos += distance;
        }     
    }
    #endregion

    #region Attack6 Evade

    public override bool IsHit(HitInfo info)
    {
        // Normal state, pull-back hits, and any state other than Move or Idle use the base
        // handling with no chance to evade.
        if (m_DamageState == DamageState.Normal || info.isPullBack || (m_State != State.Move && m_State != State.Idle))
        {
            return base.IsHit(info);
        }

        if (CheckBombIdAndInvincible(info))
        {
            return false;
        }

        // The hit id is recorded before the evade roll, so evaded hits are recorded too.
        SaveHitId(info);

        // The >= 1 check makes evasion certain even if Random.value returns exactly 1.
        if (evadeRate >= 1f || evadeRate > UnityEngine.Random.value)
        {
            SetState(State.AfterAttack2, true);
            shieldEffect.SetActive(true);
            return false;
        }
        return true;
    }

    #endregion

    #endregion

    #region Damaged
    public void OnSetActiveLeftArm(int active)
    {
        // Any value other than 1 hides the arm.
        damagedActiveLeftArm.SetActive(active == 1);
    }

    public void OnSetActiveRightArm(int active)
    {
        damagedActiveRightArm.SetActive(active == 1);
    }
    #endregion

    /// <summary>
    /// Becomes invincible and clears all projectiles. In the damaged state it plays the End trigger
    /// and damaged sound instead of the base provoke.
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
            m_Animator.SetTrigger(MetaData.End);
            SoundManager.Instance.PlayEffect(damagedClip);
            ChangeDamagedImage(false);
        }
    }

    public override void OnFinishProvoke()
    {
        base.OnFinishProvoke();
        invincible = false;
        CheckNextPattern();
        // Turrets only join in after a provoke in the damaged state.
        if(m_DamageState == DamageState.Damaged)
        {
            turrentLeft.WakeUp();
            turrentRight.WakeUp();
        }
    }    

    public override void OnFinishIdle()
    {
        base.OnFinishIdle();
        // Continues the chain only while the stage is playing and the player is alive.
        if (StageManager.Instance.isPlaying && !m_Player.IsDead())
        {
            CheckNextPattern();
        }    
    }

    public override void WakeUp()
    {
        base.WakeUp();
        StageManager.Instance.hpBar.SetAlpha(1f);        
        
        // Shows the HP bar, then enters Provoke; OnFinishProvoke clears invincibility and starts
        // the patterns.
        SetState(State.Provoke, false);            
    }  
}
