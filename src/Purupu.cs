/*
 * Drives a two-phase fire boss on top of EnemyObject's state machine. In the normal phase it walks
 * between PointMove targets, enters Attack when the notice trigger fires during a move, and uses
 * Attack2 at attack points. When its HP drops to 0 or 1 it plays a death animation, and
 * OnFinishDie then switches to the damaged phase with a new HP pool, animator, path, larger
 * collider and faster movement. In the damaged phase, attack points 0 and 3 lead to Attack2 and
 * the others to Attack. Animation events, forwarded by PurupuAniEventDelegator, fire the
 * projectiles, toggle the flame pillars and play sounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class Purupu : EnemyObject
{
    public Transform fireballAttackPositionTransform;
    public Transform fireThrowAttackPositionTransform;
    public ObjectPool objectPool;
    public LinearProjectiles fireballProjectiles;
    public LinearProjectiles fireThrowProjectiles;
    public PointMove normalPointMove;
    public PointMove damagedPointMove;
    public Animator normalAnimator;
    public Animator damagedAnimator;
    public NoticeTrigger fireNoticeTrigger;
    public HitTrigger fireHitTrigger;
    public FireFlareSpawner flareSpawner;
    public GameObject damagedBgEffectObject;
    public CircleCollider2D bodyCollider;
    public AudioClip attack2ScreamClip;
    public AudioClip normalDieClip;
    public GameObject[] damagedEarsFlames = new GameObject[6];
    public HitTrigger[] damagedFlameAttackTrigger = new HitTrigger[6];
    public ParticleSystem[] damagedFlameAttackParticles = new ParticleSystem[12];
    public float damagedSpeedRate = 2.0f;
    public float runSpeedRate = 5.0f;
    public int fireDamage = 10;
    public float projectileSpeed = 3.0f;
    public float projectileAngel = 30.0f;
    public float damagedProjectileSpeed = 7.0f;
    public float damagedProjectileAngle = 30.0f;
    public int damagedProjectileCount = 5;
    public int normalMaxHp;
    public int damagedMaxHp;
    public float attackNoticeTime = 0.75f;
    public float attackNoticeRate = 0.5f;
    public float damagedfireLifeDistance = 1.8f;

    /// <summary>
    /// Path for the current phase, swapped together with m_Animator in SetByDamagedState; Update,
    /// StartMove and the finish handlers all read it.
    /// </summary>
    private PointMove m_PointMove;
    /// <summary>
    /// Both constants are used only as the second Shake argument in ProvokeEffect.
    /// </summary>
    private const float k_BombHitItemDropRate = 0.4f;
    private const float k_ContinuousHitItemDropRate = 0.2f;

    public override void Init()
    {
        // Forces the normal phase first, so a restart after reaching the damaged phase resets HP,
        // animator, path and collider before base.Init runs.
        SetNormalColor();

        m_DamageState = DamageState.Normal;
        SetByDamagedState();

        base.Init();

        m_ItemDropHeight = 0.7f;
        m_ItemDropSpeed = 6.5f;
        // Item-drop thresholds use each phase's own max HP.
        m_NormalItemDropMaxHp = normalMaxHp;
        m_DamagedItemDropMaxHp = damagedMaxHp;

        fireballProjectiles.StopFire();
        fireballProjectiles.Reset();
        fireThrowProjectiles.StopFire();
        fireThrowProjectiles.Reset();
        // InitAttack reads m_DamageState, so it must come after the phase reset to get
        // normal-phase speed.
        InitAttack();

        normalPointMove.Init();
        damagedPointMove.Init();

        // The notice callback starts an Attack; PostSetState arms it only while the boss is
        // moving.
        fireNoticeTrigger.Init(OnNoticeTriggerEvent, false, attackNoticeTime, attackNoticeRate);

        fireHitTrigger.canTrigger = false;

        SetFlamePillarActive(false);
    }

    protected override int GetNormalItemDropHpPoint()
    {
        // Picks a random threshold from -2 up to normalMaxHp - 2; for example, normalMaxHp 50 and
        // Random.value 0.5 give (int)25 - 2 = 23.
        return (int)(m_NormalItemDropMaxHp * Random.value) - 2;
    }

    void SetFlamePillarActive(bool active)
    {
        // Pillars are never switched on once the boss is dead.
        active = active && !IsDead();

        // Particle looping is set only when switching on; switching off leaves the particles alone
        // and only disables the hit triggers.
        if(active)
        {
            for(int i = 0; i < damagedFlameAttackParticles.Length; i++)
            {
                damagedFlameAttackParticles[i].loop = active;
            }
        }
        
        for(int i = 0; i < damagedFlameAttackTrigger.Length; i++)
        {
            damagedFlameAttackTrigger[i].gameObject.SetActive(active);
            damagedFlameAttackTrigger[i].canTrigger = active;
        }
    }

    protected override bool CanChangeHitState()
    {
        // Hit reactions may interrupt only Idle and Move, so attacks, provoke and die play
        // through.
        if(m_State == State.Idle || m_State == State.Move)
        {
            return true;
        }

        return false;
    }

    void SetByDamagedState()
    {
        // The damaged phase refills HP to damagedMaxHp, fills the bar, swaps to the damaged
        // animator and path, shows the background effect and grows the collider radius from 0.55
        // to 0.78.
        if (m_DamageState == DamageState.Damaged)
        {
            hp = damagedMaxHp;
            HealthValue = hp;
            StageManager.Instance.SetHpBar(gameObject, HealthValue, true);
            StageManager.Instance.hpBar.SetFillMax();

            normalAnimator.gameObject.SetActive(false);
            damagedAnimator.gameObject.SetActive(true);
            m_Animator = damagedAnimator;
            m_PointMove = damagedPointMove;

            // Sprites of the newly enabled damaged animator are kept hidden until the end of this
            // frame.
            StartCoroutine(ActiveDamagedRenderer());

            damagedBgEffectObject.SetActive(true);
            bodyCollider.radius = 0.78f;
        }
        else
        {
            hp = normalMaxHp;
            HealthValue = hp;
            StageManager.Instance.SetHpBar(gameObject, HealthValue, true);

            damagedAnimator.gameObject.SetActive(false);
            normalAnimator.gameObject.SetActive(true);
            m_Animator = normalAnimator;
            m_PointMove = normalPointMove;

            damagedBgEffectObject.SetActive(false);
            bodyCollider.radius = 0.55f;
        }
    }

    IEnumerator ActiveDamagedRenderer()
    {
        // Touches only the SpriteRenderers under the damaged animator; they stay disabled for the
        // current frame and are re-enabled after WaitForEndOfFrame.
        var damagedSprites = damagedAnimator.GetComponentsInChildren<SpriteRenderer>();
        for(int i = 0; i < damagedSprites.Length; i++)
        {
            damagedSprites[i].enabled = false;
        }

        yield return new WaitForEndOfFrame();

        for(int i = 0; i < damagedSprites.Length; i++)
        {
            damagedSprites[i].enabled = true;
        }
    }

    protected override void CheckAndSetDamagedMode()
    {
        // The phase change fires when normal-phase HP is 0 or 1, for example after a hit from 3 to
        // 1. The boss turns invincible and enters Die, whose normal branch only plays an
        // animation; OnFinishDie then starts the damaged phase.
        if(m_DamageState == DamageState.Normal && HealthValue >= 0 && HealthValue <= 1)
        {
            if(m_DamagedPointExplosion != null)
            {
                m_DamagedPointExplosion.StartExplosion();
            }
            
            invincible = true;
            SetState(State.Die);
        }
    }

    protected override void PostSetState()
    {
        base.PostSetState();

        // In the normal phase the notice trigger listens only during Move and the fire hit trigger
        // hurts only during Attack; the damaged phase turns both off.
        if(m_DamageState == DamageState.Normal)
        {
            fireNoticeTrigger.canNotice = m_State == State.Move ? true : false;
            fireHitTrigger.canTrigger = m_State == State.Attack ? true : false;
        }
        else
        {
            fireNoticeTrigger.canNotice = false;
            fireHitTrigger.canTrigger = false;
        }
    }

    private void OnNoticeTriggerEvent(GameObject targetObject)
    {
        // Notice-driven attacks exist only in the normal phase.
        if (m_DamageState == DamageState.Normal)
        {
            SetState(State.Attack);
        }
    }

    #region Animation_Event_Function

    public void FireProjectile2(int index)
    {
        if (m_DamageState == DamageState.Normal)
        {
            // The shot angle is -90 plus index times projectileAngel; for example, index 2 with 30
            // gives -30.
            fireballProjectiles.StartFire(-90 + index * projectileAngel);
        }
    }

    public void FireProjectile1(int index)
    {
        if (m_DamageState == DamageState.Damaged)
        {
            // Spreads damagedProjectileCount shots evenly around -90. With 5 shots 30 apart, the
            // start is -90 - 4*30*0.5 = -150, giving -150, -120, -90, -60 and -30.
            float angle = -90 - (damagedProjectileCount - 1) * damagedProjectileAngle * 0.5f;
            for (int i = 0; i < damagedProjectileCount; i++)
            {
                Projectile projectile = fireThrowProjectiles.StartFire(angle + (i * damagedProjectileAngle));
                // Each fire throw spawns a flare at the spot where its life distance runs out.
                projectile.OnLifeDistanceDie = FireThrowArrivedGround;
            }
        }
    }

    void FireThrowArrivedGround(Projectile projectile)
    {
        flareSpawner.MakePlare(projectile.transform);
    }

    protected override void Update()
    {
        base.Update();

        // Movement along the path happens here only while the state is Move.
        if (m_State != State.Move)
            return;

        Vector3 targetPos = m_PointMove.targetPos;
        // Steps toward the target at m_Speed units per second until it is within 0.01.
        if (!Utils.IsArrived(targetPos, transform.position, 0.01f))
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPos, m_Speed * Time.deltaTime);
            return;
        }

        // A negative attack index marks a plain waypoint, so OnFinishMove advances and keeps
        // moving. At attack points the normal phase always uses Attack2, while the damaged phase
        // uses Attack2 at indices 0 and 3 and Attack elsewhere.
        int attackIndex = m_PointMove.attackPositionIndex;
        if (attackIndex < 0)
        {
            OnFinishMove();
        }
        else if (m_DamageState == DamageState.Normal || attackIndex == 0 || attackIndex == 3)
        {
            SetState(State.Attack2);
        }
        else
        {
            SetState(State.Attack);
        }
    }

    /// <summary>
    /// 도발 시, 이펙트 on/off
    /// </summary>
    /// <param name="kind">0 : off, 1 : 폭발 효과 연출에 따른 흔들림, 2 : 지속 데미지 카메라 흔들림</param>
    public void ProvokeEffect(int kind)
    {
        // Stops the flame particles from looping but leaves the trigger objects active with damage
        // disabled.
        if(kind == 0) // OFF
        {
            for(int i = 0; i < damagedFlameAttackParticles.Length; i++)
            {
                damagedFlameAttackParticles[i].loop = false;
            }
            
            for(int i = 0; i < damagedFlameAttackTrigger.Length; i++)
            {
                damagedFlameAttackTrigger[i].gameObject.SetActive(true);
                damagedFlameAttackTrigger[i].canTrigger = false;
            }
        }
        else if(kind == 1)
        {
            CameraManager.Instance.Shake(0.8f, k_BombHitItemDropRate);
        }
        else if(kind == 2)
        {
            CameraManager.Instance.Shake(1.0f, k_ContinuousHitItemDropRate);
        }
    }

    /// <summary>
    /// Attack2에서 발생한 불기둥 이펙트 on/off
    /// </summary>
    /// <param name="kind">0 : on, 1 : off</param>
    public void CoustomEvent1(int kind)
    {
        // Any kind other than 0 switches the pillars off.
        SetFlamePillarActive(kind == 0);
    }

    /// <summary>
    /// 애니메이션에서 발생하는 효과음 재생
    /// </summary>
    /// <param name="kind">0 : attack2 screaming, 1 : after attack sound, 2 : attack sound</param>
    public void CoustomEvent2(int kind)
    {
        if(kind == 0)
        {
            SoundManager.Instance.PlayEffect(attack2ScreamClip);
        }
        else if(kind == 1)
        {
            SoundManager.Instance.PlayEffect(afterAttackClip);
        }
        else if(kind == 2)
        {
            SoundManager.Instance.PlayEffect(attackClip);
        }
    }
    #endregion

    public override void WakeUp()
    {
        base.WakeUp();

        // Provoke opens the fight; StartProvoke keeps the boss invincible until OnFinishProvoke.
        SetState(State.Provoke);
    }

    protected override void StartDie()
    {
        // A normal-phase death is the phase change: fireballs stop, the die animation plays, the
        // boss stays invincible and the camera turns to it. base.StartDie is not called.
        if (m_DamageState == DamageState.Normal)
        {
            fireballProjectiles.StopFire();
            m_Animator.SetTrigger(MetaData.DieState);
            invincible = true;

            SoundManager.Instance.PlayEffect(normalDieClip);

            CameraManager.Instance.ChangeTarget(this.transform, 0.5f, 0.0f);
        }
        else
        {
            // A damaged-phase death is final: base handling runs, then the ear flames, pillars and
            // fire throws are shut off.
            base.StartDie();
            
            for(int i = 0; i < damagedEarsFlames.Length; i++)
            {
                damagedEarsFlames[i].gameObject.SetActive(false);
            }
            SetFlamePillarActive(false);
            fireThrowProjectiles.StopFire();

            StartCoroutine(ChangeToSolid());
        }
    }

    public override void OnFinishDie()
    {
        if (m_DamageState == DamageState.Normal)
        {
            // When the normal death animation ends, this switches to the damaged phase, forces
            // Provoke and recomputes speed and projectile settings for the new phase.
            m_DamageState = DamageState.Damaged;
            SetByDamagedState();
            SetState(State.Provoke, true);

            InitAttack();
        }
        else
        {
            base.OnFinishDie();
        }
    }

    public override void OnFinishProvoke()
    {
        base.OnFinishProvoke();

        // Clears the invincibility set during provoke or the phase change; in the damaged phase
        // the camera goes back from the boss to the player.
        invincible = false;
        if (m_DamageState == DamageState.Damaged)
        {
            SetState(State.Move);
            CameraManager.Instance.ChangeTarget(m_Player.transform, 0.5f, 0.0f);
        }
        else
        {
            SetState(State.Move);
        }
    }

    public override void StartProvoke()
    {
        base.StartProvoke();

        fireballProjectiles.StopFire();

        invincible = true; // 도발하는 동안은 무적처리
    }

    public override void OnFinishIdle()
    {
        base.OnFinishIdle();

        // Leaves the boss idle once the stage stops or the player is dead.
        if (StageManager.Instance.isPlaying && !m_Player.IsDead())
        {
            m_PointMove.GoNextTargetPos();
            SetState(State.Move);
        }
    }

    protected override void StartMove()
    {
        // In the damaged phase, path targets 0 and 4 use runSpeedRate and the others use
        // damagedSpeedRate; with speed 2 that is 10 or 4. The normal phase keeps the speed set in
        // InitAttack.
        if (m_DamageState == DamageState.Damaged)
        {
            if (m_PointMove.targetIndex == 0 || m_PointMove.targetIndex == 4)
            {
                m_Speed = speed * runSpeedRate;
            }
            else
            {
                m_Speed = speed * damagedSpeedRate;
            }
        }

        Vector3 pos = m_PointMove.targetPos;
        // The move animation is picked by vertical direction, and equal height counts as downward.
        if (pos.y > transform.position.y)
        { // 위쪽으로 이동 시작
            m_Animator.SetFloat(MetaData.Move, 1);
        }
        else
        { // 아래쪽으로 이동 시작
            m_Animator.SetFloat(MetaData.Move, -1);
        }

        base.StartMove();
    }

    public override void OnFinishMove()
    {
        // A waypoint reached after death does not restart movement.
        if (IsDead())
            return;

        base.OnFinishMove();

        // Advances to the next point and re-enters Move with the second argument set, since the
        // state is already Move.
        m_PointMove.GoNextTargetPos();

        SetState(State.Move, true);
    }

    protected override void StartAttack()
    {
        base.StartAttack();
    }

    public override void OnFinishAttack()
    {
        if (IsDead())
            return;

        base.OnFinishAttack();

        // After a normal-phase Attack the boss resumes toward the same target, because that attack
        // interrupted a move; the damaged phase advances first because its attacks happen on
        // arrival.
        if (m_Player.IsDead())
        {
            SetState(State.Idle);
        }
        else
        {
            if (m_DamageState == DamageState.Damaged)
            {
                m_PointMove.GoNextTargetPos();
            }
            SetState(State.Move);
        }
    }

    public override void OnFinishAttack2()
    {
        if (IsDead())
            return;

        base.OnFinishAttack2();

        if (m_Player.IsDead())
        {
            SetState(State.Idle);
        }
        else
        {
            // Attack2 always starts at an attack point, so the path advances in both phases.
            m_PointMove.GoNextTargetPos();
            SetState(State.Move);
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.CompareTag("Player"))
        { // 충돌 감지 시 플레이어를 뒤로 밀어낸다
            if (!IsDead())
            {
                // The push-back origin is the body centre: position plus the collider's vertical
                // offset, with the horizontal offset not used.
                Vector3 contactPos = transform.position;
                contactPos.y += bodyCollider.offset.y;
                m_Player.StartPullBack(contactPos);
            }
        }
    }

    protected override void StartAttack2()
    {
        base.StartAttack2();

        // The Attack2 start sound differs by phase; both clips are inherited.
        if (m_DamageState == DamageState.Normal)
        {
            SoundManager.Instance.PlayEffect(attack2Clip);
        }
        else
        {
            SoundManager.Instance.PlayEffect(afterAttack2Clip);
        }
    }

    protected override void InitAttack()
    {
        base.InitAttack();

        // For example, speed 2 gives 2 in the normal phase and 4 in the damaged phase with
        // damagedSpeedRate 2.
        m_Speed = speed * (m_DamageState == DamageState.Damaged ? damagedSpeedRate : 1.0f);

        // Fireballs get a life distance of 0, while fire throws use damagedfireLifeDistance, whose
        // expiry triggers FireThrowArrivedGround.
        fireballProjectiles.SetValue(fireballAttackPositionTransform, projectileSpeed, 0.0f);
        fireThrowProjectiles.SetValue(fireThrowAttackPositionTransform, damagedProjectileSpeed, damagedfireLifeDistance);
    }
}
