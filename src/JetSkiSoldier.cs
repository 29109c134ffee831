/*
 * Controls a jet-ski enemy that rides with the scrolling shooting map, fires a few bursts and then
 * dashes with growing speed, or dashes from the start when isDashStart is set. Update moves it
 * along its y axis each frame by m_MoveSpeed, which LateUpdate then reads to scale the wave and
 * splash sprites. Control passes from Idle to Move to Attack, where InvokeRepeating calls
 * FireBullets until attackLoopCount bursts are out; StartDash then sets the dash speed and returns
 * to Move. Projectiles come from one ShootingMapEnemyController shared by all jet-ski soldiers,
 * and dying cancels every pending invoke and coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class JetSkiSoldier : EnemyObject
{
    public bool isDashStart;

    public Transform jetSkiWaveTransform;
    public Transform jetSkiSplashTransform;
    public GameObject jetSkiObject;
    public GameObject jetSkiFireEffectObject;
    public GameObject bulletPrefab;

    Rigidbody2D m_Rigidbody;

    /// <summary>
    /// Static, so every JetSkiSoldier and subclass shares the controller found by the first Init
    /// under a parent that has one.
    /// </summary>
    protected static ShootingMapEnemyController m_ShootingMapEnemyController;

    public float startMovePositionY = 3.7f;
    public int attackLoopCount = 2;
    public float attackInterval = 1.5f;
    public int bulletCount = 3;
    public float bulletInterval = 0.14f;
    public float bulletSpeed = 6.5f;

    public float attackToDashDelay = 0.2f;

    public float dashAccel = 5;

    protected int m_FireCount;

    /// <summary>
    /// Speed applied this frame along the y axis; Update zeroes it before choosing a value, and
    /// LateUpdate feeds it to the splash scaling.
    /// </summary>
    protected float m_MoveSpeed;
    bool m_IsDashMove;

    protected const float k_MinWave = 0.7f;
    protected const float k_MaxWave = 1.0f;
    protected const float k_MinSplash = 0.5f;
    protected const float k_MaxSplash = 1.0f;


    protected override void LateUpdate()
    {
        base.LateUpdate();

        UpdateSplashScale();
    }

    public override void Init()
    {
        base.Init();

        m_ItemDropHeight = 0.3f;
        m_ItemDropSpeed = 3.5f;

        m_DamagedItemDropMaxHp = 0;
        // The cast drops any fraction of hp, so 12.7 becomes 12.
        m_NormalItemDropMaxHp = (int)hp;

        if (m_ShootingMapEnemyController == null)
        {
            m_ShootingMapEnemyController = GetComponentInParent<ShootingMapEnemyController>();
        }

        InitAttack();

        m_Rigidbody.simulated = true;
        jetSkiObject.SetActive(true);
        m_FireCount = 0;
        // A dash-start soldier begins in dash mode, so its first StartIdle goes straight to Move
        // without attacking.
        m_IsDashMove = isDashStart;
    }

    protected override void CheckAndSetDamagedMode()
    {
        // Not change damage mode
    }

    protected override void StartIdle()
    {
        base.StartIdle();

        if (m_IsDashMove)
        {
            SetState(State.Move);

            SoundManager.Instance.PlayEffect3(attack2Clip);
        }
        else
        {
            SoundManager.Instance.PlayEffect3(provokeClip);
        }
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.CompareTag("Player"))
        {
            m_Player.OnHit(new HitInfo(1000, transform.position, Vector3.zero, 0));
        }
    }

    protected override void StartAttack()
    {
        base.StartAttack();

        // The first call comes after attackInterval seconds and then every attackLoopCount
        // seconds: with the defaults, the calls at 1.5 s and 3.5 s each start a burst, and the
        // call at 5.5 s cancels the repeat and begins the dash.
        InvokeRepeating("FireBullets", attackInterval, attackLoopCount);
    }

    protected virtual void FireBullets()
    {
        // While the player is dead the call does nothing and is not counted, so the repeat carries
        // on until the player is alive again.
        if (m_Player.isDead)
        {
            return;
        }

        SoundManager.Instance.PlayEffect3(attackClip);

        if (m_FireCount < attackLoopCount)
        {
            StartCoroutine(FireBullet());
            m_FireCount++;
        }
        else
        {
            CancelInvoke("FireBullets");

            StartCoroutine(StartDash());

            SoundManager.Instance.PlayEffect3(afterAttackClip);
        }
    }

    protected virtual IEnumerator FireBullet()
    {
        for (int i = 0; i < bulletCount; i++)
        {
            jetSkiFireEffectObject.SetActive(true);
            // Each burst fires bulletCount shots at −90, bulletInterval apart; with the defaults
            // that is 3 shots over about 0.28 s.
            m_ShootingMapEnemyController.StartProjectile(bulletPrefab.name, jetSkiFireEffectObject.transform, -90, bulletSpeed);
            yield return new WaitForSeconds(bulletInterval);
        }
    }

    protected IEnumerator StartDash()
    {
        yield return new WaitForSeconds(attackToDashDelay);

        // Check whether player has been killed
        if (!m_Player.isDead)
        {
            m_IsDashMove = true;
            // The dash starts at the same speed that riding with the map uses; Update then adds
            // −dashAccel per second, so with a map speed of 2 and dashAccel 5, m_Speed goes from
            // −2 to −7 after one second.
            m_Speed = -SceneSingleton<StageManager>.Instance.shootingMapSpeed;
            SetState(State.Move);
        }
        else
        {
            // With the player dead, the coroutine restarts itself and waits attackToDashDelay
            // again, repeating until the player is alive.
            StartCoroutine(StartDash());
        }
    }

    protected override void StartDie()
    {
        base.StartDie();

        // Interrupt continuous invoke and coroutine
        CancelInvoke();
        // Without this, the repeating FireBullets call, a running burst or a pending StartDash
        // could still fire or switch to Move after death.
        StopAllCoroutines();

        // The exact type check means subclasses such as BoatSoldier never count, and only soldiers
        // with isDashStart are added.
        if (GetType() == typeof(JetSkiSoldier) && isDashStart)
        {
            Singleton<StageScoreManager>.Instance.AddDashJetSkiSoldierKillCount();
        }

        // Turning off simulation stops further collisions, so a dying soldier no longer hits the
        // player through OnCollisionEnter2D.
        m_Rigidbody.simulated = false;
        jetSkiObject.SetActive(false);
        SceneSingleton<ExplosionManager>.Instance.StartHitExplosion(transform.position);
        SceneSingleton<ExplosionManager>.Instance.StartFragments(transform.position);

        m_DiePointExplosion.StartExplosion();
    }

    protected override void Update()
    {
        // Stop while the map is not moving
        if (SceneSingleton<StageManager>.Instance.shootingMapSpeed == 0)
        {
            // m_MoveSpeed keeps last frame's value here, so LateUpdate's splash scaling still uses
            // it while the map is stopped.
            return;
        }

        m_MoveSpeed = 0;

        switch (m_State)
        {
            case State.Idle:

                // Idle adds no movement of its own, since m_MoveSpeed stays 0; once the soldier is
                // at or below startMovePositionY it switches to Move.
                if (transform.position.y <= startMovePositionY)
                {
                    SetState(State.Move);
                }
                break;

            case State.Move:

                if (m_IsDashMove)
                {
                    // If during attack before dash, not apply dash move
                    // only in dash move, update move speed
                    m_Speed += -dashAccel * Time.deltaTime;
                    m_MoveSpeed = m_Speed;
                }
                else
                {
                    // If attack, move with map
                    m_MoveSpeed = -SceneSingleton<StageManager>.Instance.shootingMapSpeed;
                }
                break;

            default:

                // Every other state, including Attack, rides with the map at the negated map
                // speed.
                m_MoveSpeed = -SceneSingleton<StageManager>.Instance.shootingMapSpeed;
                break;
        }

        // Negative values move the soldier down its own y axis, scaled by frame time.
        transform.Translate(0, m_MoveSpeed * Time.deltaTime, 0);
    }

    protected override void StartMove()
    {
        base.StartMove();

        // Entering Move outside a dash turns straight into Attack; during a dash the soldier just
        // keeps moving.
        if (!m_Player.isDead)
        {
            if (!m_IsDashMove)
            {
                SetState(State.Attack);
            }
        }
        else
        {
            // With the player dead, StartMove is retried by name after one second.
            Invoke("StartMove", 1);
        }
    }

    public override void OnFinishDie()
    {
        base.OnFinishDie();

        // Deactive
        OnDeactive();
    }

    protected override void Awake()
    {
        base.Awake();

        m_Rigidbody = GetComponent<Rigidbody2D>();
        m_DiePointExplosion = GetComponent<PointExplosion>();
        // The explosion is looked up and initialised once here, because StartDie uses it on every
        // death.
        m_DiePointExplosion.Init();
    }

    protected virtual void UpdateSplashScale()
    {
        // Both y scales are mapped from −m_MoveSpeed, with shootingMapSpeed and 0 as the input
        // bounds and the min constant and 1.0 as the output bounds; riding with the map gives an
        // input equal to the map speed, and idling gives 0.
        jetSkiWaveTransform.localScale = new Vector3(jetSkiWaveTransform.localScale.x,
                                                     Utils.MapInterval(-m_MoveSpeed, SceneSingleton<StageManager>.Instance.shootingMapSpeed, 0, k_MinWave, 1.0f),
                                                     jetSkiWaveTransform.localScale.z);
        jetSkiSplashTransform.localScale = new Vector3(jetSkiSplashTransform.localScale.x,
                                                       Utils.MapInterval(-m_MoveSpeed, SceneSingleton<StageManager>.Instance.shootingMapSpeed, 0, k_MinSplash, 1.0f),

                                                       jetSkiSplashTransform.localScale.z);
    }
}
