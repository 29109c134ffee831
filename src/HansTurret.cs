using UnityEngine;

/// <summary>
/// Runs a turret through the states Idle, BeforeAttack, Attack and AfterAttack, then back to Idle.
/// While the turret is live, Update starts a cycle each attackInterval, and the finish callbacks
/// move it forward one state at a time. OnFire launches one projectile at each fire position, using
/// the angle at the same index. Hits count only during Attack. On death, animationLoopUtil stays
/// enabled until reviveTime has passed, and OnFinishDie returns the turret to Idle.
/// </summary>
public class HansTurret : MovingObject
{
    public AudioClip openClip;
    public AudioClip fireClip;
    public AudioClip closeClip;
    public ProjectileController projectileController;
    public GameObject bulletObject;
    /// <summary>
    /// Matched by index with fireAngleArray in both OnFire and the gizmo drawing.
    /// </summary>
    public Transform[] firePositionArray;
    public float[] fireAngleArray;
    public float attackInterval = 5f;
    public float reviveTime = 30f;
    public float bulletSpeed = 5f;
    public Animator animator;
    public AnimationLoopUtil animationLoopUtil;
    bool m_IsLive = false;
    float m_ElapsedTime = 0f;
    float m_ElapsedReviveTime = 0f;

    public override void OnFinishAfterAttack()
    {
        base.OnFinishAfterAttack();
        // HP is refilled when an attack ends, and StopTurret later deals it as damage.
        HealthValue = hp;
        SetState(State.Idle);
    }

    public void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        for (int i = 0; i < firePositionArray.Length; i++)
        {
            // Draws a red line from each fire position along its angle, so the aim can be checked
            // in the editor.
            Gizmos.DrawLine(firePositionArray[i].position, firePositionArray[i].position + Utils.AngleToDirectionVector3(fireAngleArray[i]));
        }
    }

    public void OnFire()
    {
        SoundManager.Instance.PlayEffectNoOverlap(fireClip);
        for (int i = 0; i < firePositionArray.Length; i++)
        {
            projectileController.StartProjectile(bulletObject.name, firePositionArray[i].position, fireAngleArray[i], bulletSpeed, 0f, true);
        }
    }

    public override void WakeUp()
    {
        m_IsLive = true;
        // Presetting the timer to the interval means the next live Update reaches the threshold at
        // once, so an idle turret starts BeforeAttack on the next frame.
        m_ElapsedTime = attackInterval;
    }

    public void StopTurret()
    {
        m_IsLive = false;
        // Deals the remaining HP as damage, which may be intended to finish
        // off the turret.
        OnHit(new HitInfo((int)HealthValue));
    }

    public override bool IsHit(HitInfo info)
    {
        // A hit must pass both the Attack state check and the base check; in any other state it is
        // rejected.
        return m_State == State.Attack && base.IsHit(info);
    }

    public void OnPlayOpenClip()
    {
        SoundManager.Instance.PlayEffectNoOverlap(openClip);
    }

    public override void OnFinishBeforeAttack()
    {
        base.OnFinishBeforeAttack();
        SetState(State.Attack);
    }

    public override void OnFinishAttack()
    {
        base.OnFinishAttack();
        SetState(State.AfterAttack);
    }

    protected override void StartDie()
    {
        base.StartDie();
        // Restarts the revive countdown so each death waits the full reviveTime.
        m_ElapsedReviveTime = 0f;
        animationLoopUtil.enabled = true;
    }

    public override void Init()
    {
        base.Init();
        // The turret is left disarmed; Update does nothing here until WakeUp is called.
        m_IsLive = false;
        SetState(State.Idle);
    }

    public void OnPlayCloseClip()
    {
        SoundManager.Instance.PlayEffectNoOverlap(closeClip);
    }

    protected override void Update()
    {
        base.Update();
        if (!m_IsLive)
        {
            return;
        }
        m_ElapsedTime += Time.deltaTime;
        if (m_ElapsedTime >= attackInterval)
        {
            // The timer resets even if the turret is not idle, so that chance to attack is
            // skipped. For example, with an interval of 5 and a 7-second cycle, the tick at 5 is
            // skipped and the next attack starts at 10.
            m_ElapsedTime = 0f;
            if (m_State == State.Idle)
            {
                SetState(State.BeforeAttack);
            }
        }
        // This code sits after the live check, so the revive time only accumulates while m_IsLive
        // is true. At the default of 30 seconds the loop is disabled, and it is not counted again
        // until StartDie re-enables it.
        if (m_State == State.Die && animationLoopUtil.enabled)
        {
            m_ElapsedReviveTime += Time.deltaTime;
            if (m_ElapsedReviveTime >= reviveTime)
            {
                animationLoopUtil.enabled = false;
            }
        }
    }

    public override void OnFinishDie()
    {
        base.OnFinishDie();
        SetState(State.Idle);
    }
}
