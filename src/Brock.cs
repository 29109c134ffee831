/*
 * Drives a boss enemy that walks between positions supplied by pointMove. On each arrival it
 * switches to a projectile attack or to an electric ground attack, chosen by the arrival index.
 * InitAttack caches movement speed and projectile spread values for the current damage state, and
 * FireProjectile reads those cached values whenever the public fire callbacks run. The electric
 * attack is delegated to BrockElectricLineController: the lines are sorted when Attack2 starts and
 * spread later through OnStartGroundThunder. Finished attacks return the enemy to Move, or to Idle
 * once the player is dead, and provoke, death and init all stop projectile and electric activity.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class Brock : EnemyObject
{
    [Header("projectile balance")]
    public float projectileSpeed = 2.5f;
    public float projectileSpeed_Damaged = 3.0f;
    public int projectileCount = 3;
    public int projectileCount_Damaged = 4;
    public float projectileAngleGap = 10.0f;
    public float projectileAngleGap_Damaged = 10.0f;
    public float projectilePositionGap = 0.5f;
    public float projectilePositionGap_Damaged= 0.5f;
    public float projectileStartAngleAtSide = -90.0f;
    public float projectileStartAngleAtCenter1 = -80.0f;
    public float projectileStartAngleAtCenter2 = -100.0f;

    public AudioClip attack2ThunderClip;
    public Transform leftAttackPositionTransform;
    public Transform rightAttackPositionTransform;
    public ObjectPool objectPool;
    public LinearProjectiles linearProjectiles;
    public PointMove pointMove;

    public BrockElectricLineController electricLineController;

    [Header("electric balance")]
    private float m_ElectricSpeed = 0.04f;
    public float damagedSpeedRate = 1.5f;
    /// <summary>
    /// Cached by InitAttack and held as a float, so FireProjectile's int counter is compared
    /// against a float.
    /// </summary>
    private float m_ProjectileCount;
    private float m_ProjectileAngleGap;
    private float m_projectilePositionGap;


    private void OnCollisionEnter2D(Collision2D coll)
    {
        // Contact only pushes the player back, and only while this enemy is alive; no hit is dealt
        // here.
        if (coll.gameObject.CompareTag("Player") && !IsDead())
        {
            m_Player.StartPullBack(transform.position);
        }
    }

    public override void Init()
    {
        base.Init();
        m_ItemDropHeight = 1f;
        m_ItemDropSpeed = 5.5f;

        m_Animator.SetFloat("speedX", 0f);

        // Runs before the projectile helper is reset so the cached count, gaps and speed match the
        // current damage state.
        InitAttack();

        pointMove.Init();
        // The controller must receive this enemy before any sort, because sorting reads its
        // position.
        electricLineController.Init(this);
        electricLineController.RemoveAll();

        linearProjectiles.StopFire();
        linearProjectiles.Reset();
    }


    protected override void InitAttack()
    {
        base.InitAttack();
        // Any state other than Normal takes the damaged values, e.g. speed 2 with damagedSpeedRate
        // 1.5 moves at 3.
        if(m_DamageState == DamageState.Normal)
        {
            m_Speed = speed;
            linearProjectiles.SetSpeed(projectileSpeed);
            m_ProjectileCount = projectileCount;
            m_ProjectileAngleGap = projectileAngleGap;
            m_projectilePositionGap = projectilePositionGap;
        }
        else
        {
            m_Speed = speed * damagedSpeedRate;
            linearProjectiles.SetSpeed(projectileSpeed_Damaged);
            m_ProjectileCount = projectileCount_Damaged;
            m_ProjectileAngleGap = projectileAngleGap_Damaged;
            m_projectilePositionGap = projectilePositionGap_Damaged;
        }
    }

    public void OnFireSideProjectile(int isLeft)
    {
        FireProjectile(isLeft, projectileStartAngleAtSide);
    }

    protected override void StartDie()
    {
        base.StartDie();
        linearProjectiles.StopFire();
        electricLineController.StopEletric();
        StartCoroutine(ChangeToSolid());
    }

    public override void StartProvoke()
    {
        // Stays invincible for the whole provoke; OnFinishProvoke clears the flag.
        invincible = true;
        linearProjectiles.StopFire();
        electricLineController.StopEletric();
        base.StartProvoke();
    }

    public override void OnFinishProvoke()
    {
        base.OnFinishProvoke();
        invincible = false;
        SetState(State.Move);
    }

    public override void OnFinishIdle()
    {
        base.OnFinishIdle();
        // Resumes moving only while the stage is playing and the player is alive; otherwise it
        // stays idle.
        if (StageManager.Instance.isPlaying && !m_Player.IsDead())
        {
            SetState(State.Move);
        }
    }

    protected override void Update()
    {
        base.Update();
        if (m_State == State.Move)
        {
            // Arrival uses a 0.01 tolerance, so MoveTowards has to effectively reach the target
            // before an attack starts.
            if (Utils.IsArrived(pointMove.targetPos, transform.position, 0.01f))
            {
                // Indexes 0 and 1 start the projectile attack and 2 and 3 the electric one; any
                // other index only advances to the next point.
                if (pointMove.attackPositionIndex == 0 || pointMove.attackPositionIndex == 1)
                {
                    SetState(State.Attack);
                }
                else if (pointMove.attackPositionIndex == 2 || pointMove.attackPositionIndex == 3)
                {
                    SetState(State.Attack2);
                }
                // The target advances after the index is read, so the next Move heads to the
                // following point.
                pointMove.GoNextTargetPos();
            }
            else
            {
                m_Animator.SetFloat("speedX", transform.position.x < pointMove.targetPos.x ? 1 : -1);
                transform.position = Vector3.MoveTowards(transform.position,
                                                        pointMove.targetPos,
                                                        m_Speed * Time.deltaTime);
            }
        }
    }

    protected override void StartMove()
    {
        base.StartMove();
        m_Animator.SetFloat("speedX", transform.position.x < pointMove.targetPos.x ? 1 : -1);
    }

    public void OnPlayAfterAttack1Sound()
    {
        SoundManager.Instance.PlayEffect(afterAttackClip);
    }

    public void OnFireCenterProjectile(int index)
    {
        // Even indexes fire from the right and odd ones from the left; 0 and 1 use the first
        // center angle, higher indexes the second. For example, index 1 with -80 is mirrored to
        // -100 on the left.
        FireProjectile(index % 2, (index <= 1) ? projectileStartAngleAtCenter1 : projectileStartAngleAtCenter2);
    }

    public void OnPlayAttack1Sound()
    {
        SoundManager.Instance.PlayEffect(attackClip);
    }


    private void FireProjectile(int isLeft, float startAngle)
    {
        Transform attackPositionTransform;
        int sign;
        if(isLeft == 0)
        {
            attackPositionTransform = rightAttackPositionTransform;
            sign = 1;
        }
        else
        {
            attackPositionTransform = leftAttackPositionTransform;
            // Mirrors the angle about -90: -80 becomes -100, -100 becomes -80, and -90 stays the
            // same.
            startAngle = startAngle - (startAngle + 90.0f) * 2;
            sign = -1;
        }
            
        // Each shot shifts by the position gap outward on x and upward on y, and turns by the
        // angle gap. With 3 shots, gaps of 0.5 and 10, and the right side starting at -80, the
        // angles are -80, -70 and -60 at offsets (0,0), (0.5,0.5) and (1,1). The left side negates
        // x and turns the other way.
        for(int i = 0; i < m_ProjectileCount; ++i)
        {
            Vector3 startPosition = attackPositionTransform.position;
            startPosition.x = startPosition.x + i * m_projectilePositionGap * sign;
            startPosition.y = startPosition.y + i * m_projectilePositionGap;
            linearProjectiles.StartFire(startPosition, startAngle);
            startAngle += m_ProjectileAngleGap * sign;
        }
    }


    protected override void StartAttack2()
    {
        base.StartAttack2();
        // Orders the lines nearest to the current position first, so the later spread starts
        // beside the enemy.
        electricLineController.SortCloseEletricLine();
    }

    public void OnPlayAttack2Sound()
    {
        SoundManager.Instance.PlayEffect(attack2Clip);
    }

    public void OnPlayAfterAttack2Sound()
    {
        SoundManager.Instance.PlayEffect(afterAttack2Clip);
    }

    public void OnStartGroundThunder()
    {
        electricLineController.StartElectric(m_ElectricSpeed);
        SoundManager.Instance.PlayEffect(attack2ThunderClip);
    }

    public override void OnFinishAttack2()
    {
        // After death no state is set here, so the death sequence is left alone.
        if (IsDead())
        {
            return;
        }
        base.OnFinishAttack2();
        if (m_Player.isDead)
        {
            SetState(State.Idle);
        }
        else
        {
            // Attack2 always chains into Attack3, whose finish goes through OnFinishAttack back to
            // Move.
            SetState(State.Attack3);
        }
    }

    public override void OnFinishAttack3()
    {
        OnFinishAttack();
    }

    protected override bool CanChangeHitState()
    {
        // Hits can interrupt only idling or moving, not attacks or provoke.
        return m_State == State.Idle || m_State == State.Move;
    }

    public override void WakeUp()
    {
        base.WakeUp();
        SetState(State.Provoke);
    }

    public override void OnFinishAttack()
    {
        if (IsDead())
        {
            return;
        }
        base.OnFinishAttack();
        if (m_Player.isDead)
        {
            SetState(State.Idle);
        }
        else
        {
            SetState(State.Move);
        }
    }

    protected override void Awake()
    {
        base.Awake();
    }
}
