/*
 * Drives an enemy that first plays an invincible provoke phase and then walks between the
 * way-points supplied by pointMove, at a speed chosen by its damage state. Init runs base setup,
 * then InitAttack to pick the move speed and configure the linear projectile, then rewinds the
 * way-point index and silences the projectile. State handlers chain the cycle: WakeUp enters
 * Provoke, finishing Provoke or Idle returns to Move, and finishing AfterAttack2 goes to
 * BeforeAttack. Update moves the enemy only while it is in Move, and touching the player pulls the
 * player back.
 */
using UnityEngine;

public class BasicEnemey2Work : EnemyObject
{
    public Transform attackPositionTransform;
    public ObjectPool objectPool;
    public LinearProjectiles linearProjectile;
    public PointMove pointMove;

    public float damagedSpeedRate = 1.5f;
    public float projectileSpeed = 3.0f;
    public float projectileSpeed_Damaged = 4.0f;

    public override void Init()
    {
        base.Init();
        InitAttack();

        pointMove.Init(0);

        if (linearProjectile != null)
        {
            linearProjectile.StopFire();
            // Stop and reset come after InitAttack's Init call, so the freshly configured
            // projectile starts idle.
            linearProjectile.Reset();
        }
    }

    public override void WakeUp()
    {
        base.WakeUp();
        SetState(State.Provoke);
    }

    /// <summary>
    /// Only Idle and Move may be interrupted by a hit state; provoke and attack states run on.
    /// </summary>
    protected override bool CanChangeHitState()
    {
        if (m_State == State.Idle || m_State == State.Move)
        {
            return true;
        }
        return false;
    }

    override public void OnFinishAfterAttack2()
    {
        base.OnFinishAfterAttack2();
        SetState(State.BeforeAttack);
    }

    protected override void InitAttack()
    {
        base.InitAttack();

        if (m_DamageState == EnemyObject.DamageState.Normal)
        {
            m_Speed = speed;
            if (linearProjectile != null)
            {
                linearProjectile.Init(attackPositionTransform, projectileSpeed, 0.0f, false);
            }
        }
        else
        {
            // Damaged movement is faster: with speed 2 and the default rate 1.5, m_Speed becomes 3
            // units per second, and the projectile switches to projectileSpeed_Damaged.
            m_Speed = speed * damagedSpeedRate;
            if (linearProjectile != null)
            {
                linearProjectile.Init(attackPositionTransform, projectileSpeed_Damaged, 0.0f, false);
            }
        }
    }

    protected override void StartDie()
    {
        base.StartDie();

        if (linearProjectile != null)
        {
            linearProjectile.StopFire();
        }

        StartCoroutine(ChangeToSolid());
    }

    public override void StartProvoke()
    {
        // Invincible and not firing for the whole provoke phase; OnFinishProvoke lifts the
        // invincibility.
        invincible = true;
        if (linearProjectile != null)
        {
            linearProjectile.StopFire();
        }
        base.StartProvoke();
    }

    override public void OnFinishProvoke()
    {
        base.OnFinishProvoke();
        invincible = false;
        SetState(State.Move);
    }

    override public void OnFinishIdle()
    {
        base.OnFinishIdle();

        // Without a running stage or a living player the enemy stays in Idle instead of resuming
        // its walk.
        if (SceneSingleton<StageManager>.Instance.isPlaying && !m_Player.IsDead())
        {
            SetState(State.Move);
        }
    }

    protected override void StartMove()
    {
        base.StartMove();
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.CompareTag("Player"))
        {
            if (!IsDead())
            {
                // Only a living enemy pulls the player back, and the pull is computed from this
                // enemy's position.
                m_Player.StartPullBack(transform.position);
            }
        }
    }

    protected override void StartAttack()
    {
        base.StartAttack();
    }

    protected override void StartAfterAttack()
    {
        base.StartAfterAttack();
    }

    protected override void StartBeforeAttack2()
    {
        base.StartBeforeAttack2();
    }

    protected override void Update()
    {
        base.Update();

        if (m_State == State.Move)
        {
            // On arrival within 0.01 the next way-point is chosen and the enemy does not move that
            // frame; otherwise MoveTowards steps at most m_Speed times the frame time, so it never
            // overshoots the target.
            if (Utils.IsArrived(pointMove.targetPos, transform.position, 0.01f))
            {
                pointMove.GoNextTargetPos();
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, pointMove.targetPos, m_Speed * Time.deltaTime);
            }
        }
    }

    protected override void StartAfterAttack2()
    {
        base.StartAfterAttack2();
    }

    protected override void StartAttack2()
    {
        base.StartAttack2();
    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void StartBeforeAttack()
    {
        base.StartBeforeAttack();
    }
}
