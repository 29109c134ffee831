/*
 * Runs a boss enemy through a repeating list of attack, idle and move steps, and swaps in faster,
 * stronger settings when its damage state is not Normal. CheckNextPattern reads the current entry
 * of the active pattern array, sets a state and advances the index. Animation callbacks such as
 * OnFinishIdle, OnFinishMove and the OnFinishAttack methods call back into it when each step ends,
 * so the animator drives the loop. InitAttack has to run before CheckNextPattern, because it picks
 * the pattern array and the per-phase values. Attack3 first hops between move points and then
 * dashes in Update while m_IsInDash is set.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 스마일리 레벨1.
/// </summary>
public class Smiley_L1 : EnemyObject
{
    /// <summary>
    /// Entries are consumed by CheckNextPattern. Attack3 begins with a series of Move states before
    /// its attack state, and the Idle and Move entries set how many finished cycles pass before the
    /// next entry is read.
    /// </summary>
    public enum AttackPattern
    {
        Attack1,	// 원형
        Attack2,	// 스틱폭탄
        Attack3,	// 점프 러시
        Idle1Time,	// 대기 1회
        Idle3Time,	// 대기 3회
        Move1Time,	// 이동 1회
        Move3Time,	// 이동 3회
    }

    /// <summary>
    /// GetStickBombStartPosition uses this as the length of its random direction. The result is
    /// then scaled by a random distance in OnFireStickBombs.
    /// </summary>
    private const float k_StickBombFirePositionRadius = 0.38f;

    [Header("-- Smiley L1 --")]
    public AttackPattern[] attackPattern = new AttackPattern[0];
    public AttackPattern[] attackPattern_Damaged = new AttackPattern[0];
    /// <summary>
    /// Multiplies speed while damaged. For example, a speed of 2 becomes 3.
    /// </summary>
    public float damagedSpeedRate = 1.5f;
    public ObjectPool objectPool;
    public float projectileSpeed = 3;
    public float projectileSpeed_Damaged = 4;
    public float bulletSpeed = 2;
    public float bulletSpeed_Damaged = 2;
    public float bulletInterval = 0.2f;
    public float bulletAngleSpeed = 15;

    public GameObject angryMark;
    public FollowMove followMove;

    [Header("-- Attack1 SpiralProjectile --")]
    public Transform attackPositionTransform;
    public SpiralProjectiles spiralProjectiles;

    [Header("-- Attack2 StickBomb --")]
    public int stickBombFireCount = 20;
    public int stickBombFireCount_Damaged = 30;
    public Transform stickBombStartPosition;
    public GameObject smileyStickBombExplosion;
    public float stickbombMinDistanceRange = 7;
    public float stickbombMaxDistanceRange = 13;
    public StickBombController stickBombController;

    [Header("-- Attack3 jump rush --")]
    public Transform[] attack3MovePointArray;
    public int bounceBulletCount = 4;
    public int bounceBulletCount_Damaged = 6;
    public float bounceBulletAngle = 20;
    public float bounceBulletAngle_Damaged = 18;
    public int bounceCount = 3;
    public int bounceCount_Damaged = 4;
    public float bounceBulletFirstRadius = 0.7f;
    public float bounceBulletSecondRadius = 1;
    public float bounceBulletThirdRadius = 1.3f;
    public float bounceBulletSpeed = 3f;
    public float bounceBulletSpeed_Damaged = 3.3f;
    public LinearProjectiles bounceProjectiles;
    public float dashSpeed = 6f;
    public float dashSpeed_Damaged = 6.5f;
    public Transform bounceAttackPosition;

    private AttackPattern[] m_AttackPattern;
    /// <summary>
    /// Wraps back to 0 in CheckNextPattern once it reaches the active array's length.
    /// </summary>
    private uint m_AttackIndex;
    /// <summary>
    /// Counted down once per OnFinishIdle. The next pattern starts when it reaches zero or below.
    /// </summary>
    private int m_IdleCount;
    /// <summary>
    /// Counted down once per ordinary OnFinishMove, in the same way as m_IdleCount.
    /// </summary>
    private int m_MoveCount;

    private int m_StickBombFireCount;
    private int m_BounceBulletCount;
    private int m_BounceCount;
    private float m_BounceBulletAngle;
    private float m_DashSpeed;
    /// <summary>
    /// Set and cleared by the OnDashStart and OnDashStop callbacks. Update only moves the boss
    /// while this is true and the state is Attack3.
    /// </summary>
    private bool m_IsInDash;
    /// <summary>
    /// -1 means an ordinary move that follows the player. A value of 0 or more is the index into
    /// attack3MovePointArray of the current hop target.
    /// </summary>
    private int m_IsMoveForAttack3 = -1;

    /// <summary>
    /// Each Attack3 hop takes this long, because StartMove sets the speed to distance divided by
    /// this value. A 4-unit hop gives a speed of 6 units per second.
    /// </summary>
    private readonly float k_Move2JumpDuration = 0.6666667f;

    /// <summary>
    /// 점프 시작.
    /// </summary>
    public void OnStartJump()
    {
        followMove.isFollow = true;
    }

    /// <summary>
    /// 돌진 멈춤.
    /// </summary>
    public void OnDashStop()
    {
        m_IsInDash = false;
    }

    /// <summary>
    /// 도발 상태 종료.
    /// </summary>
    public override void OnFinishProvoke()
    {
        base.OnFinishProvoke();
        invincible = false;
        // Clears the invincibility set in StartProvoke, then starts or resumes the pattern loop.
        CheckNextPattern();
    }

    /// <summary>
    /// 피격 상태로 전환 가능 할 경우.
    /// </summary>
    /// <returns><c>true</c>, if change hit state was caned, <c>false</c> otherwise.</returns>
    protected override bool CanChangeHitState()
    {
        // Only the Idle state can be interrupted by a hit, so attacks and moves play out in full.
        return (m_State == State.Idle) ? true : false;
    }

    /// <summary>
    /// 갱신.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        if (m_State == State.Attack3 && m_IsInDash)
        {

            // Translate uses local space here, so the dash runs along the boss's own up axis. At
            // dashSpeed 6 that is 6 units per second.
            transform.Translate(0, m_DashSpeed * Time.deltaTime, 0);
        }
    }

    /// <summary>
    /// 모든 발사체 발사 중지.
    /// </summary>
    private void StopAllProjectiles()
    {
        spiralProjectiles.StopFire();
        bounceProjectiles.StopFire();
        SoundManager.Instance.StopEffect3Loop();
    }

    /// <summary>
    /// 다음 패턴으로 전환.
    /// </summary>
    private void CheckNextPattern()
    {
        // Clears leftovers from an Attack3 hop sequence or dash before the next step is chosen.
        followMove.isFollow = false;
        m_IsMoveForAttack3 = -1;
        m_IsInDash = false;
        if (IsDead())
            return;

        // When the stage is not playing or the player is dead, the boss idles and the index is not
        // advanced.
        if (!SceneSingleton<StageManager>.Instance.isPlaying || m_Player.IsDead())
        {
            SetState(State.Idle, false);
            return;
        }

        if (m_AttackIndex >= m_AttackPattern.Length)
            m_AttackIndex = 0;

        switch (m_AttackPattern[m_AttackIndex])
        {
            case AttackPattern.Attack1:
                SetState(State.Attack, false);
                break;

            case AttackPattern.Attack2:
                SetState(State.Attack2, false);
                break;

            case AttackPattern.Attack3:
                // Starts the hop sequence at point 0. OnFinishMove steps through the points and
                // enters Attack3 after the last one.
                m_IsMoveForAttack3 = 0;
                SetState(State.Move, true);
                break;

            case AttackPattern.Idle1Time:
                m_IdleCount = 1;
                SetState(State.Idle, true);
                break;

            case AttackPattern.Idle3Time:
                m_IdleCount = 3;
                SetState(State.Idle, true);
                break;

            case AttackPattern.Move1Time:
                m_MoveCount = 1;
                SetState(State.Move, true);
                break;

            case AttackPattern.Move3Time:
                m_MoveCount = 3;
                SetState(State.Move, true);
                break;
        }

        // Advances after every chosen entry, so the next call reads the following step.
        m_AttackIndex++;
    }

    /// <summary>
    /// 자신감 회복!
    /// </summary>
    public override void WakeUp()
    {
        base.WakeUp();
        // Enters provoke first. OnFinishProvoke then begins the attack loop.
        SetState(State.Provoke, false);
    }

    /// <summary>
    /// 죽기 시작.
    /// </summary>
    protected override void StartDie()
    {
        base.StartDie();
        followMove.isFollow = false;
        StopAllProjectiles();
        // Waits out the death animation, then hides the body and starts the stage clear dialogue.
        StartCoroutine(ChangeToSolid());
    }

    /// <summary>
    /// 재시작 초기화.
    /// </summary>
    public override void Init()
    {
        base.Init();
        m_IsInDash = false;
        // Returns pooled objects and stops any firing, so a restart does not keep projectiles from
        // the previous attempt.
        objectPool.Reset();
        StopAllProjectiles();
        followMove.isFollow = false;
        InitAttack();
    }

    /// <summary>
    /// 도발 시작.
    /// </summary>
    public override void StartProvoke()
    {
        // Stays invincible until OnFinishProvoke clears it.
        invincible = true;
        followMove.isFollow = false;
        StopAllProjectiles();
        if (m_DamageState == DamageState.Normal)
        {
            base.StartProvoke();
        }
        else
        {
            // When already damaged, the base provoke is skipped and the damaged trigger, sound and
            // image change play instead.
            m_Animator.SetTrigger(MetaData.HASH_DAMAGED);
            SoundManager.Instance.PlayEffect(damagedClip);
            ChangeDamagedImage(false);
        }
    }

    /// <summary>
    /// 공격 초기화.
    /// </summary>
    protected override void InitAttack()
    {
        base.InitAttack();
        m_AttackIndex = 0;
        if (m_DamageState == DamageState.Normal)
        {
            m_Speed = speed;
            m_AttackPattern = attackPattern;
            // The spiral starts at -90 degrees. Only the bullet speed differs between the two
            // phases.
            spiralProjectiles.Init(attackPositionTransform, bulletSpeed, bulletInterval, -90, bulletAngleSpeed);
            m_StickBombFireCount = stickBombFireCount;
            m_BounceBulletCount = bounceBulletCount;
            m_BounceCount = bounceCount;
            m_BounceBulletAngle = bounceBulletAngle;
            bounceProjectiles.Init(bounceAttackPosition, bounceBulletSpeed);
            m_DashSpeed = dashSpeed;
            angryMark.SetActive(false);
        }
        else
        {
            // Every per-attack value is replaced by its _Damaged counterpart, and the pattern list
            // switches to attackPattern_Damaged.
            m_Speed = speed * damagedSpeedRate;
            m_AttackPattern = attackPattern_Damaged;
            spiralProjectiles.Init(attackPositionTransform, bulletSpeed_Damaged, bulletInterval, -90, bulletAngleSpeed);
            m_StickBombFireCount = stickBombFireCount_Damaged;
            m_BounceBulletCount = bounceBulletCount_Damaged;
            m_BounceCount = bounceCount_Damaged;
            m_BounceBulletAngle = bounceBulletAngle_Damaged;
            bounceProjectiles.Init(bounceAttackPosition, bounceBulletSpeed_Damaged);
            m_DashSpeed = dashSpeed_Damaged;
            angryMark.SetActive(true);
        }

        stickBombController.SetValues(1, 0f);
    }

    /// <summary>
    /// 대기 종료.
    /// </summary>
    public override void OnFinishIdle()
    {
        base.OnFinishIdle();
        if (!SceneSingleton<StageManager>.Instance.isPlaying || m_Player.IsDead() || IsDead())
            return;

        // With Idle3Time this needs three idle finishes before the next entry is read.
        m_IdleCount--;
        if (m_IdleCount <= 0)
            CheckNextPattern();
    }

    /// <summary>
    /// 이동 시작.
    /// </summary>
    protected override void StartMove()
    {
        base.StartMove();
        if (m_IsMoveForAttack3 >= 0)
        {
            // Move type 1 selects the hop animation. -1, in the other branch, selects the normal
            // follow move.
            m_Animator.SetFloat(MetaData.HASH_MOVE_TYPE, 1);
            followMove.targetTransform = null;
            followMove.secondFixedTargetPosition = attack3MovePointArray[m_IsMoveForAttack3].position;
            // Dividing by the fixed duration makes every hop last the same time, whatever its
            // length.
            followMove.ChangeSpeed(Vector3.Distance(transform.position, followMove.secondFixedTargetPosition) / k_Move2JumpDuration);
        }
        else
        {
            m_Animator.SetFloat(MetaData.HASH_MOVE_TYPE, -1);
            followMove.targetTransform = m_PlayerObject.transform;
            followMove.ChangeSpeed(m_Speed);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // Preloads 20 explosion instances for the stick bombs when the object is created.
        SceneSingleton<ExplosionManager>.Instance.Load(smileyStickBombExplosion, 20, true);
    }

    /// <summary>
    /// 이동 종료.
    /// </summary>
    public override void OnFinishMove()
    {
        base.OnFinishMove();
        if (m_IsMoveForAttack3 >= 0)
        {
            // With three move points, values 1 and 2 start another hop and value 3 enters Attack3.
            // The move count is not touched in this branch.
            m_IsMoveForAttack3++;
            if (m_IsMoveForAttack3 >= attack3MovePointArray.Length)
                SetState(State.Attack3, false);
            else
                SetState(State.Move, true);
            return;
        }

        // If the player has died during an ordinary move, the boss idles instead of continuing the
        // pattern.
        if (m_Player.isDead)
        {
            SetState(State.Idle, false);
            return;
        }

        // Counts down once per finished move; with Move3Time three finished moves pass before the
        // next entry.
        m_MoveCount--;
        if (m_MoveCount <= 0)
            CheckNextPattern();
    }

    /// <summary>
    /// 탄환 발사.
    /// </summary>
    public void OnStartBullet()
    {
        spiralProjectiles.StartFire();
    }

    /// <summary>
    /// 공격 상태 1 종료.
    /// </summary>
    public override void OnFinishAttack()
    {
        base.OnFinishAttack();
        CheckNextPattern();
    }

    /// <summary>
    /// 스틱 폭탄 발사.
    /// </summary>
    public void OnFireStickBombs()
    {
        Vector3 pos;
        for (int i = 0; i < m_StickBombFireCount; i++)
        {
            pos = GetStickBombStartPosition();
            // The direction has length 0.38 and is scaled by a distance of 7 to 13, so targets
            // land about 2.66 to 4.94 units from the boss.
            stickBombController.StartStickBombs(transform.position, stickBombStartPosition.localPosition, transform.position + pos * Random.Range(stickbombMinDistanceRange, stickbombMaxDistanceRange));
        }
    }

    /// <summary>
    /// 공격 상태 2 종료.
    /// </summary>
    public override void OnFinishAttack2()
    {
        base.OnFinishAttack2();
        CheckNextPattern();
    }

    /// <summary>
    /// 돌진 시작.
    /// </summary>
    public void OnDashStart()
    {
        m_IsInDash = true;
    }

    /// <summary>
    /// 탄환 정지.
    /// </summary>
    public void OnStopBullet()
    {
        spiralProjectiles.StopFire();
    }

    /// <summary>
    /// 탄환 발사.
    /// </summary>
    public void OnFireBounceBullet()
    {
        // Centres the fan on -90 degrees. With 4 bullets at 20 degrees, the start is -90 -
        // 3*20*0.5 = -120, giving -120, -100, -80 and -60.
        float angle = -90 - (m_BounceBulletCount - 1) * m_BounceBulletAngle * 0.5f;
        SmileyBounceBullet bullet;
        for (int i = 0; i < m_BounceBulletCount; i++)
        {
            // Each angle gets three bullets at radii 0.7, 1 and 1.3. For 4 angles that is 12
            // bullets, each given the current bounce count.
            bullet = bounceProjectiles.StartFireWithFireRadius(angle + i * m_BounceBulletAngle, bounceBulletFirstRadius) as SmileyBounceBullet;
            bullet.SetBounceCount(m_BounceCount);
            bullet = bounceProjectiles.StartFireWithFireRadius(angle + i * m_BounceBulletAngle, bounceBulletSecondRadius) as SmileyBounceBullet;
            bullet.SetBounceCount(m_BounceCount);
            bullet = bounceProjectiles.StartFireWithFireRadius(angle + i * m_BounceBulletAngle, bounceBulletThirdRadius) as SmileyBounceBullet;
            bullet.SetBounceCount(m_BounceCount);
        }
    }

    /// <summary>
    /// 점프 종료.
    /// </summary>
    public void OnStopJump()
    {
        followMove.isFollow = false;
    }

    /// <summary>
    /// 공격 상태 3 종료.
    /// </summary>
    public override void OnFinishAttack3()
    {
        base.OnFinishAttack3();
        CheckNextPattern();
    }

    /// <summary>
    /// 스틱 폭탄 발사 위치 얻기.
    /// </summary>
    /// <returns>The stick bomb start position.</returns>
    private Vector3 GetStickBombStartPosition()
    {
        Vector3 pos = Vector3.zero;
        // Picks a uniform random angle in radians over a full circle, so bombs spread in every
        // direction.
        float angle = Random.Range(0, Mathf.PI * 2);
        pos.x = Mathf.Cos(angle) * k_StickBombFirePositionRadius;
        pos.y = Mathf.Sin(angle) * k_StickBombFirePositionRadius;
        return pos;
    }

    /// <summary>
    /// 2D 물리 충돌 감지.
    /// </summary>
    /// <param name="coll">Coll.</param>
    private void OnCollisionEnter2D(Collision2D coll)
    {
        // Contact with the player pushes the player away from the boss, but only while the boss is
        // alive.
        if (coll.gameObject.CompareTag("Player") && !IsDead())
        {
            m_Player.StartPullBack(transform.position);
        }
    }

    /// <summary>
    /// 완전 고형화.
    /// </summary>
    protected override IEnumerator ChangeToSolid()
    {
        // After 8 seconds the body, animator and collider are disabled. The stage clear dialogue
        // follows 4 seconds later.
        yield return new WaitForSeconds(8.0f);
        bodyTransform.gameObject.SetActive(false);
        m_Animator.enabled = false;
        gameObject.GetComponent<CircleCollider2D>().enabled = false;
        yield return new WaitForSeconds(4.0f);
        StartStageClearDialogue();
        yield break;
    }
}
