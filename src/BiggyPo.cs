/*
 * Runs a boss that, after an invincible provoke phase, steps through attackOrderArray, entering
 * each listed state in turn whenever the previous attack, idle or provoke finishes. InitAttack
 * configures two scatter, two circle and two range emitters at the nose and feet from the normal
 * or damaged tuning values, and also switches the stage map speed and the water wave sprites to
 * match the damage state. The public On... methods fire those emitters or play sound clips;
 * nothing in this class calls them. Touching the boss hits the player, and every switch to a hit
 * state is refused.
 */
using UnityEngine;

public class BiggyPo : EnemyObject
{
    public AudioClip stageAmbienceClip;

    public Transform attackPositionTransform;
    public ObjectPool objectPool;
    public Transform noseLeftPositionTransform;
    public Transform noseRightPositionTransform;
    public Transform footLeftPositionTransform;
    public Transform footRightPositionTransform;
    public ProjectileController projectileController;
    public ScatterProjectiles scatterProjectiles_Left;
    public ScatterProjectiles scatterProjectiles_Right;
    public CircleProjectiles circleProjectiles_Left;
    public CircleProjectiles circleProjectiles_Right;
    public RangeProjectiles rangeProjectile_Left;
    public RangeProjectiles rangeProjectile_Right;

    public AudioClip shoutClip;
    public AudioClip noseReady1Clip;
    public AudioClip noseReady2Clip;
    public AudioClip handReayClip;
    public AudioClip lazerReadyClip;
    public AudioClip lazerSteamClip;

    // Attack pattern
    public State[] attackOrderArray = new State[] { State.Attack, State.Idle, State.Attack2, State.Attack, State.Idle, State.Attack3 };
    /// <summary>
    /// Index of the entry of attackOrderArray that ProgressPattern enters next; Init rewinds it to
    /// 0, so every life starts with the first entry.
    /// </summary>
    int m_AttackOrder;

    public float noseScatterRange = 120;
    public int noseScatterCount = 20;
    public int noseScatterCount_Damaged = 30;
    public float noseScatterInterval = 0.12f;
    public float noseScatterInterval_Damaged = 0.12f;
    public float noseScatterSpeed = 2;
    public float noseScatterSpeed_Damaged = 2;

    public float noseCircleAngle = 30;
    public float noseCircleSpeed = 4;
    public float noseCircleSpeed_Damaged = 5;
    public int noseCircleCount = 11;
    public int noseCircleCount_Damaged = 15;
    public float noseCircleInterval = 0.1f;
    public float noseCircleInterval_Damaged = 0.1f;
    public int noseCircleIntervalCount = 3;
    public int noseCircleIntervalCount_Damaged = 5;

    public float footLinearRange = 60;
    public float footLinearAngle = -10;
    public float footLinearSpeed = 10;
    public float footLinearSpeed_Damaged = 10;
    public int footLinearCount = 3;
    public int footLinearCount_Damaged = 4;
    public float footLinearInterval = 0.1f;
    public float footLinearInterval_Damaged = 0.1f;
    public int footLinearIntervalCount = 5;
    public int footLinearIntervalCount_Damaged = 8;

    /// <summary>
    /// Base angle shared by all nose and foot emitters; the left and right emitters are offset from
    /// it by equal amounts in opposite directions.
    /// </summary>
    const float k_NoseAttackAngle = 270;

    /// <summary>
    /// Counts calls to SetContinousHitColor since the last Init, so that only every third hit
    /// changes the colour.
    /// </summary>
    int m_ContinousHitCount;

    /// <summary>
    /// Filled once by Init from all children, inactive ones included; it stays null before that,
    /// which ChangeWaterWaveImage tolerates.
    /// </summary>
    ShootingMapWaterWaveSpriteChanger[] m_ShootingMapWaterWaveSpriteChangerArray;

    protected override void Awake()
    {
        base.Awake();
    }

    public override void Init()
    {
        base.Init();

        m_ItemDropHeight = 1.0f;
        m_ItemDropSpeed = 7.0f;

        m_ContinousHitCount = 0;

        m_AttackOrder = 0;

        // InitAttack runs before the wave sprite array is cached below, so on the first Init its
        // ChangeWaterWaveImage call returns without changing any sprite; later Inits reuse the
        // cached array.
        InitAttack();

        projectileController.Init();

        if (m_ShootingMapWaterWaveSpriteChangerArray == null)
        {
            m_ShootingMapWaterWaveSpriteChangerArray = GetComponentsInChildren<ShootingMapWaterWaveSpriteChanger>(true);
        }

        // Every Init replaces the stage's ambience clip with this boss's clip.
        SceneSingleton<StageManager>.Instance.stageAmbienceClip = stageAmbienceClip;
    }

    protected override void InitAttack()
    {
        base.InitAttack();

        if (m_DamageState == EnemyObject.DamageState.Normal)
        {
            // Both scatter emitters aim at the base angle of 270 over a range of 120 with the
            // defaults, differing only in which nostril transform they fire from.
            scatterProjectiles_Left.Init(noseLeftPositionTransform,
                                         k_NoseAttackAngle, noseScatterRange, noseScatterCount, noseScatterInterval,
                                         noseScatterSpeed, 0);
            scatterProjectiles_Right.Init(noseRightPositionTransform,
                                          k_NoseAttackAngle, noseScatterRange, noseScatterCount, noseScatterInterval,
                                          noseScatterSpeed, 0);

            // Circle emitters sit on either side of the base angle: with the defaults the left one
            // gets 270 − 30 = 240 and the right one 270 + 30 = 300 as its angle argument.
            circleProjectiles_Left.Init(noseLeftPositionTransform,
                                        noseCircleSpeed, noseCircleCount, 0, noseCircleInterval,
                                        k_NoseAttackAngle - noseCircleAngle, true);
            circleProjectiles_Right.Init(noseRightPositionTransform,
                                         noseCircleSpeed, noseCircleCount, 0, noseCircleInterval,
                                         k_NoseAttackAngle + noseCircleAngle, true);

            // Foot emitters apply footLinearAngle the other way round: with the default −10 the
            // left foot gets 270 + 10 = 280 and the right foot 260, each with a range of 60.
            rangeProjectile_Left.Init(footLeftPositionTransform,
                                      k_NoseAttackAngle - footLinearAngle, footLinearRange,
                                      footLinearSpeed, footLinearCount, footLinearInterval, footLinearIntervalCount,
                                      0, false);
            rangeProjectile_Right.Init(footRightPositionTransform,
                                       k_NoseAttackAngle + footLinearAngle, footLinearRange,
                                       footLinearSpeed, footLinearCount, footLinearInterval, footLinearIntervalCount,
                                       0, false);

            // The normal branch restores gameplay map speed and the original water sprites; the
            // damaged branch below switches both to their damaged variants.
            SceneSingleton<StageManager>.Instance.SetShootingMapSpeed(StageManager.ShootingMapSpeedState.GamePlay);

            ChangeWaterWaveImage(false);
        }
        else
        {
            // The damaged branch keeps the same angles and ranges and swaps only counts, intervals
            // and speeds for their _Damaged values.
            scatterProjectiles_Left.Init(noseLeftPositionTransform,
                                         k_NoseAttackAngle, noseScatterRange, noseScatterCount_Damaged, noseScatterInterval_Damaged,
                                         noseScatterSpeed_Damaged, 0);
            scatterProjectiles_Right.Init(noseRightPositionTransform,
                                          k_NoseAttackAngle, noseScatterRange, noseScatterCount_Damaged, noseScatterInterval_Damaged,
                                          noseScatterSpeed_Damaged, 0);

            circleProjectiles_Left.Init(noseLeftPositionTransform,
                                        noseCircleSpeed_Damaged, noseCircleCount_Damaged, 0, noseCircleInterval_Damaged,
                                        k_NoseAttackAngle - noseCircleAngle, true);
            circleProjectiles_Right.Init(noseRightPositionTransform,
                                         noseCircleSpeed_Damaged, noseCircleCount_Damaged, 0, noseCircleInterval_Damaged,
                                         k_NoseAttackAngle + noseCircleAngle, true);

            rangeProjectile_Left.Init(footLeftPositionTransform,
                                      k_NoseAttackAngle - footLinearAngle, footLinearRange,
                                      footLinearSpeed_Damaged, footLinearCount_Damaged, footLinearInterval_Damaged, footLinearIntervalCount_Damaged,
                                      0, false);
            rangeProjectile_Right.Init(footRightPositionTransform,
                                       k_NoseAttackAngle + footLinearAngle, footLinearRange,
                                       footLinearSpeed_Damaged, footLinearCount_Damaged, footLinearInterval_Damaged, footLinearIntervalCount_Damaged,
                                       0, false);

            SceneSingleton<StageManager>.Instance.SetShootingMapSpeed(StageManager.ShootingMapSpeedState.EnemyDamaged);

            ChangeWaterWaveImage(true);
        }
    }

    protected override bool CanChangeHitState()
    {
        // Returning false for every state refuses any switch to a hit state.
        return false;
    }

    public void OnCircleProjectile()
    {
        // Fires exactly as OnStartAttack_CircleProjectiles does: both circle emitters run the
        // number of interval rounds set for the current damage state, then the after-attack clip
        // plays.
        if (m_DamageState == EnemyObject.DamageState.Normal)
        {
            circleProjectiles_Left.Attack_Interval(noseCircleIntervalCount);
            circleProjectiles_Right.Attack_Interval(noseCircleIntervalCount);
        }
        else
        {
            circleProjectiles_Left.Attack_Interval(noseCircleIntervalCount_Damaged);
            circleProjectiles_Right.Attack_Interval(noseCircleIntervalCount_Damaged);
        }

        SoundManager.Instance.PlayEffect3(afterAttackClip);
    }

    protected override void StartDie()
    {
        base.StartDie();

        // Dying restores the original water wave sprites even if the damaged ones were showing.
        ChangeWaterWaveImage(false);

        StartCoroutine(ChangeToSolid());
    }

    public override void StartProvoke()
    {
        invincible = true;
        base.StartProvoke();
    }

    /// <summary>
    /// Public hook with no caller in this class; like the other OnPlay... methods it only plays one
    /// clip through SoundManager.
    /// </summary>
    public void OnPlayHandReadySound()
    {
        SoundManager.Instance.PlayEffect3(handReayClip);
    }

    override public void OnFinishIdle()
    {
        base.OnFinishIdle();

        // The pattern moves on after Idle only while the stage plays and the player lives;
        // otherwise the boss gets no next state here.
        if (SceneSingleton<StageManager>.Instance.isPlaying && !m_Player.IsDead())
        {
            ProgressPattern();
        }
    }

    override public void OnFinishAttack()
    {
        base.OnFinishAttack();
        ProgressPattern();
    }

    protected override void SetContinousHitColor()
    {
        m_ContinousHitCount++;
        // Only every third call reaches the base colour change: calls 3, 6 and 9 do, while calls
        // 1, 2, 4 and 5 do not.
        if (m_ContinousHitCount % 3 == 0)
        {
            base.SetContinousHitColor();
        }
    }

    override public void OnFinishAttack3()
    {
        base.OnFinishAttack3();
        ProgressPattern();
    }

    void ProgressPattern()
    {
        // A dead boss never leaves its current state through the pattern.
        if (IsDead())
        {
            return;
        }

        // Enters the current entry, then advances and wraps: with the default six entries, index 5
        // (Attack3) is followed by index 0 (Attack). The array must hold at least one state,
        // because the current entry is read without a check.
        State nextState = attackOrderArray[m_AttackOrder];
        SetState(nextState, true);

        m_AttackOrder++;
        if (m_AttackOrder >= attackOrderArray.Length)
        {
            m_AttackOrder = 0;
        }
    }

    override public void OnFinishAttack2()
    {
        base.OnFinishAttack2();
        ProgressPattern();
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.CompareTag("Player"))
        {
            if (!IsDead())
            {
                // While the boss is alive, contact hits the player with a fixed HitInfo built from
                // this position.
                m_Player.OnHit(new HitInfo(1000, transform.position, Vector3.zero, 10));
            }
        }
    }

    public void OnStartAttack_ScatterProjectiles()
    {
        // Both nose scatter emitters fire together, using the settings that InitAttack last gave
        // them.
        scatterProjectiles_Left.Attack();
        scatterProjectiles_Right.Attack();

        SoundManager.Instance.PlayEffect3(attackClip);
    }

    public void OnStartAttack_CircleProjectiles()
    {
        if (m_DamageState == EnemyObject.DamageState.Normal)
        {
            circleProjectiles_Left.Attack_Interval(noseCircleIntervalCount);
            circleProjectiles_Right.Attack_Interval(noseCircleIntervalCount);
        }
        else
        {
            circleProjectiles_Left.Attack_Interval(noseCircleIntervalCount_Damaged);
            circleProjectiles_Right.Attack_Interval(noseCircleIntervalCount_Damaged);
        }

        SoundManager.Instance.PlayEffect3(afterAttackClip);
    }

    public void OnPlayFootReady_1Sound()
    {
        SoundManager.Instance.PlayEffect3(noseReady1Clip);
    }

    void ChangeWaterWaveImage(bool needChange)
    {
        // Before Init has cached the array this does nothing.
        if (m_ShootingMapWaterWaveSpriteChangerArray == null)
        {
            return;
        }

        int arrayLength = m_ShootingMapWaterWaveSpriteChangerArray.Length;

        // true shows the changed sprite on every cached changer, and false shows the original one.
        if (needChange)
        {
            for (int i = 0; i < arrayLength; i++)
            {
                m_ShootingMapWaterWaveSpriteChangerArray[i].SetChangedImage();
            }
        }
        else
        {
            for (int i = 0; i < arrayLength; i++)
            {
                m_ShootingMapWaterWaveSpriteChangerArray[i].SetOriginalImage();
            }
        }
    }

    public void OnPlayShoutSound()
    {
        SoundManager.Instance.PlayEffect3(shoutClip);
    }

    public void OnPlayReady1Sound()
    {
        SoundManager.Instance.PlayEffect3(noseReady1Clip);
    }

    public void OnStartAttack_FootLinearProjectiles()
    {
        // Starts both foot range emitters with the counts and intervals set by InitAttack.
        rangeProjectile_Left.StartFire();
        rangeProjectile_Right.StartFire();
        SoundManager.Instance.PlayEffect3(attack2Clip);
    }

    override public void OnFinishProvoke()
    {
        base.OnFinishProvoke();
        invincible = false;
        // The first ProgressPattern after provoke enters attackOrderArray[0], which is Attack with
        // the defaults.
        ProgressPattern();
    }

    public void OnPlayHandEndSound()
    {
        SoundManager.Instance.PlayEffect3(afterAttack2Clip);
    }

    public void OnPlayReady2Sound()
    {
        SoundManager.Instance.PlayEffect3(noseReady2Clip);
    }

    public void OnPlayLazerReadySound()
    {
        SoundManager.Instance.PlayEffect3(lazerReadyClip);
    }

    public void OnPlayLazerSound()
    {
        SoundManager.Instance.PlayEffect3(attack3Clip);
    }

    public void OnPlayLazerEnd()
    {
        SoundManager.Instance.PlayEffect3(attack3Clip);
    }

    public override void WakeUp()
    {
        base.WakeUp();
        SetState(State.Provoke);
    }

    public void OnPlayLazerSteamSound()
    {
        SoundManager.Instance.PlayEffect3(lazerSteamClip);
    }
}
