/*
 * Controls a boss that attacks with drums carried on ConveyorController. Its Update runs only
 * after StartPlay and while the boss is Idle and the stage is playing: it reads the conveyor state
 * to pick an attack animation, and after a set idle delay starts a single-drum run toward a random
 * side. Taking enough hits while idle switches it to the roll drum attack instead. Animation event
 * methods such as OnSetAttackAngle, OnHitAttack1Drum and OnHitAttack2Drums turn the drums on the
 * belt into projectiles and clear the belt. InitAttack picks normal or damaged values for delays,
 * speeds and drum counts from the damage state.
 */
using UnityEngine;

public class Waltz2 : EnemyObject
{
    public AudioClip convevyorClickClip;
    public ConveyorController conveyorController;
    public LinearProjectiles linearProjectile;
    public GameObject drumFlyObject;
    public GameObject rollDrumFlyObject;
    public HorizontalLoopMoveObject[] sawToothArray;
    public float attack1Delay = 2.0f;
    public float attack1Delay_Damaged = 2.0f;
    public float projectileSpeed = 3f;
    public float projectileSpeed_Damaged = 4f;
    public float rollProjectileSpeed = 3f;
    public float rollProjectileSpeed_Damaged = 3.5f;
    /// <summary>
    /// Number of roll drum attacks in one sequence; OnFinishAttack2 counts down from it.
    /// </summary>
    public int attack2Count = 1;
    /// <summary>
    /// Hits needed while idle before the boss switches to the roll drum attack.
    /// </summary>
    public int attack2PerHitCount = 2;
    public int attack2DrumMinCount = 2;
    public int attack2DrumMaxCount = 4;
    public int attack2DrumMinCount_Damaged = 3;
    public int attack2DrumMaxCount_Damaged = 5;
    /// <summary>
    /// Roll drums are fired at this fixed angle rather than aimed at the player.
    /// </summary>
    private readonly float k_Attack2Angle = -90f;
    private bool m_IsStarted;
    private bool m_IsLeftAttack;
    private float m_Attack1Delay;
    private float m_ElapsedIdleTime;
    private float m_Attack1Angle;
    private float m_ProjectileSpeed;
    private float m_RollProjectileSpeed;
    private int m_Attack2Count;
    /// <summary>
    /// Hits counted since the last roll drum attack; reset by InitAttack and OnFinishAttack2.
    /// </summary>
    private int m_HitCountForAttack;
    private int m_Attack2DrumMinCount;
    private int m_Attack2DrumMaxCount;

    public void OnConveyButtonClick()
    {
        // Unity's integer Random.Range excludes its maximum, so the default 2 and 4 give either 2
        // or 3 drums.
        conveyorController.OnConveyorButtonClick(Random.Range(m_Attack2DrumMinCount, m_Attack2DrumMaxCount));
        SoundManager.Instance.PlayEffect(convevyorClickClip);
    }

    /// <summary>
    /// Resets the hit and idle counters and copies either the normal or the damaged set of tuning
    /// values into the working fields used during attacks.
    /// </summary>
    protected override void InitAttack()
    {
        base.InitAttack();
        m_HitCountForAttack = 0;
        m_ElapsedIdleTime = 0f;

        if (m_DamageState == DamageState.Normal)
        {
            m_Attack1Delay = attack1Delay;
            m_Attack2DrumMinCount = attack2DrumMinCount;
            m_Attack2DrumMaxCount = attack2DrumMaxCount;
            m_ProjectileSpeed = projectileSpeed;
            m_RollProjectileSpeed = rollProjectileSpeed;
        }
        else
        {
            m_Attack1Delay = attack1Delay_Damaged;
            m_Attack2DrumMinCount = attack2DrumMinCount_Damaged;
            m_Attack2DrumMaxCount = attack2DrumMaxCount_Damaged;
            m_ProjectileSpeed = projectileSpeed_Damaged;
            m_RollProjectileSpeed = rollProjectileSpeed_Damaged;
        }
    }

    /// <summary>
    /// Hit reactions are allowed only while the boss is Idle, so attacks are not interrupted.
    /// </summary>
    protected override bool CanChangeHitState()
    {
        if (m_State == State.Idle)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Counts only hits the base class accepts, which feeds the switch to the roll drum attack.
    /// </summary>
    public override bool OnHit(HitInfo info)
    {
        if (base.OnHit(info))
        {
            m_HitCountForAttack++;
            return true;
        }
        return false;
    }

    protected override void Update()
    {
        base.Update();
        if (m_IsStarted == false)
        {
            return;
        }
        // Conveyor states are read only while the boss is Idle; during an attack animation the
        // conveyor may already be Ready, and the boss waits.
        if (state == MovingObject.State.Idle)
        {
            if (StageManager.Instance.isPlaying)
            {
                if (conveyorController.state == ConveyorController.conveyState.ReadyAttack1)
                {
                    // Left runs use the Attack state and right runs use Attack3.
                    if (m_IsLeftAttack)
                    {
                        SetState(MovingObject.State.Attack);
                    }
                    else
                    {
                        SetState(MovingObject.State.Attack3);
                    }
                }
                else if (conveyorController.state == ConveyorController.conveyState.ReadyAttack2)
                {
                    SetState(MovingObject.State.Attack2);
                }
                else if (conveyorController.state == ConveyorController.conveyState.Attack1Moving)
                {
                    // Enough hits during a single-drum run also start the roll drum wind-up
                    // without waiting for that run to finish.
                    if (m_HitCountForAttack >= attack2PerHitCount)
                    {
                        SetState(MovingObject.State.BeforeAttack2);
                        m_Attack2Count = attack2Count;
                    }
                }
                else if (conveyorController.state == ConveyorController.conveyState.Idle)
                {
                    if (m_HitCountForAttack >= attack2PerHitCount)
                    {
                        SetState(MovingObject.State.BeforeAttack2);
                        m_Attack2Count = attack2Count;
                    }
                    else
                    {
                        // Idle time accumulates only while hits are below the threshold; when it
                        // passes the delay the timer restarts and a side is picked with roughly
                        // even odds.
                        m_ElapsedIdleTime += Time.deltaTime;
                        if (m_ElapsedIdleTime > m_Attack1Delay)
                        {
                            m_ElapsedIdleTime = 0f;
                            m_IsLeftAttack = Random.value > 0.5f;
                            conveyorController.MoveForAttack1(m_IsLeftAttack);
                        }
                    }

                }
            }
        }
    }

    public override void WakeUp()
    {
        base.WakeUp();

        SetState(MovingObject.State.Provoke);
    }

    public override void StartPlay()
    {
        base.StartPlay();
        m_IsStarted = true;

        SetSawtoothCanMove(true);
    }
    /// <summary>
    /// On death the fired drums stop, the sawtooths freeze and the coroutine switches the body to
    /// solid.
    /// </summary>
    protected override void StartDie()
    {
        base.StartDie();
        linearProjectile.StopFire();
        SetSawtoothCanMove(false);
        StartCoroutine(ChangeToSolid());
    }

    public override void StartProvoke()
    {
        // Invincible for the whole provoke sequence; cleared again in OnFinishProvoke.
        invincible = true;
        linearProjectile.StopFire();
        base.StartProvoke();
    }

    public override void OnFinishProvoke()
    {
        base.OnFinishProvoke();
        CameraManager.Instance.Zoom(1, 0.5f);
        invincible = false;

        SetState(MovingObject.State.Idle);
    }
    /// <summary>
    /// Toggles both movement and animation speed on each sawtooth together.
    /// </summary>
    void SetSawtoothCanMove(bool active)
    {
        for (int i = 0; i < sawToothArray.Length; i++)
        {
            sawToothArray[i].canMove = active;
            sawToothArray[i].SetAnimationSpeed(active);
        }
    }

    void RepositionSawtooths()
    {
        for (int i = 0; i < sawToothArray.Length; i++)
        {
            sawToothArray[i].ResetPosition();
            sawToothArray[i].canMove = false;
        }
    }

    private enum attac1State
    {
        StandBy,
        ConveyMove,
        AttackMotion
    }

    /// <summary>
    /// Aims the single-drum shot from whichever firing point the drum was sent to toward the
    /// player's current position, and stores the angle for OnHitAttack1Drum.
    /// </summary>
    public void OnSetAttackAngle()
    {
        if (m_IsLeftAttack)
        {
            m_Attack1Angle = Utils.CalAngleDegree(conveyorController.attack1LeftPosition.position, m_Player.transform.position);
        }
        else
        {
            m_Attack1Angle = Utils.CalAngleDegree(conveyorController.attack1RightPosition.position, m_Player.transform.position);
        }
    }

    public void OnStartAttackSound()
    {
        SoundManager.Instance.PlayEffect(attackClip);
    }

    public void OnStartAfterAttackSound()
    {
        SoundManager.Instance.PlayEffect(afterAttackClip);
    }

    /// <summary>
    /// Skipped when dead so a finishing animation cannot pull the boss out of its death state.
    /// </summary>
    public override void OnFinishAttack()
    {
        if (IsDead())
        {
            return;
        }

        base.OnFinishAttack();
        SetState(MovingObject.State.Idle);
    }

    protected override void StartBeforeAttack2()
    {
        base.StartBeforeAttack2();
        CameraManager.Instance.Zoom(0.85f, 0.5f);
    }

    /// <summary>
    /// Puts the boss, conveyor, sawtooths and projectiles back to their starting state; m_IsStarted
    /// stays false until StartPlay.
    /// </summary>
    public override void Init()
    {
        base.Init();
        m_ItemDropMinAngle = 240;
        m_ItemDropMaxAngle = 300;

        m_IsStarted = false;
        RepositionSawtooths();
        InitAttack();
        conveyorController.DeactiveDrums();
        linearProjectile.StopFire();
        linearProjectile.Reset();
        SoundManager.Instance.StopEffect3Loop();
    }

    /// <summary>
    /// If the roll drums have already arrived the attack runs at once; otherwise the boss idles and
    /// Update starts Attack2 when the conveyor reports ReadyAttack2.
    /// </summary>
    public override void OnFinishBeforeAttack2()
    {
        if (IsDead())
        {
            return;
        }

        base.OnFinishBeforeAttack2();
        if (conveyorController.state == ConveyorController.conveyState.ReadyAttack2)
        {
            SetState(MovingObject.State.Attack2);
        }
        else
        {
            SetState(MovingObject.State.Idle);
        }
    }

    public void OnStartAttack2Clip()
    {
        SoundManager.Instance.PlayEffect(attack2Clip);
    }

    /// <summary>
    /// Fires only drums whose name matches the roll drum prefab, straight down at k_Attack2Angle,
    /// then empties the belt and resets the zoom set in StartBeforeAttack2.
    /// </summary>
    public void OnHitAttack2Drums()
    {
        linearProjectile.SetSpeed(m_RollProjectileSpeed);
        foreach (var drum in conveyorController.drums)
        {
            if (drum.name == conveyorController.rollDrumStanObject.name)
            {
                linearProjectile.StartFire(rollDrumFlyObject.name, drum.transform, k_Attack2Angle);
            }
        }
        conveyorController.DeactiveDrums();

        CameraManager.Instance.Zoom(1, 0.5f);
        SoundManager.Instance.PlayEffect(afterAttack2Clip);
    }

    public override void OnFinishAttack2()
    {
        if (IsDead())
        {
            return;
        }

        base.OnFinishAttack2();
        m_HitCountForAttack = 0;

        // Pre-decrement: with attack2Count of 1 the count reaches 0 after the first attack and the
        // boss returns to Idle.
        if (--m_Attack2Count > 0)
        {
            SetState(MovingObject.State.BeforeAttack2);
        }
        else
        {
            SetState(MovingObject.State.Idle);
        }
    }

    /// <summary>
    /// Fires every drum on the belt at the angle stored by OnSetAttackAngle, then empties the belt
    /// so Update can start the next cycle.
    /// </summary>
    public void OnHitAttack1Drum()
    {
        linearProjectile.SetSpeed(m_ProjectileSpeed);
        foreach (var drum in conveyorController.drums)
        {
            linearProjectile.StartFire(drumFlyObject.name, drum.transform, m_Attack1Angle, 1600f);
        }
        conveyorController.DeactiveDrums();
    }
}
