/*
 * A projectile that bounces inside the stage's map bounds and dies after a set number of bounces.
 * The owner passes two callbacks in Init: one fires on the first bounce and one fires once when
 * the object is disabled. The boss uses them to spawn duplicates and to count live balls.
 */
using UnityEngine;

public class Ulrich2ThunderBall : Projectile
{
    int bounceCount = 3;
    Bounds areaBounds;
    int m_CurrentBounceCount;
    System.Action<Ulrich2ThunderBall> m_FirstBounceCallBackAction;
    System.Action m_DeactiveCallBackAction;
    public AudioClip boundClip;

    public Animator animator;
    public void SetDirection(Vector3 direction)
    {
        forward = direction;
    }

    public Vector3 GetDirection()
    {
        return forward;
    }

    //StartPosition, speed, angle, bounceCount;
    public void Init(Vector3 position, float speed, float angle, int bounceCount, System.Action<Ulrich2ThunderBall> firstBounceCallBack, System.Action deactiveCallBackk)
    {
        this.bounceCount = bounceCount;
        m_FirstBounceCallBackAction = firstBounceCallBack;
        m_DeactiveCallBackAction = deactiveCallBackk;
        base.Init(position, angle, speed, 0f, true, 0f, false, false);
    }


    protected override void OnDisable()
    {
        base.OnDisable();
        // The callback is cleared after use, so a pooled ball disabled again before its next Init
        // does not report twice.
        if (m_DeactiveCallBackAction != null)
        {
            m_DeactiveCallBackAction();
            m_DeactiveCallBackAction = null;
        }
    }

    public override void PostInit()
    {
        base.PostInit();
        // Bounds and the bounce count are reset on each init, so a reused pooled ball starts
        // fresh.
        areaBounds = SceneSingleton<StageManager>.Instance.mapBounds;
        m_CurrentBounceCount = 0;
    }

    protected override void Update()
    {
        if (!isEnableMove)
        {
            return;
        }

        // A wall flips the direction only when the ball is past it and still moving outward, so a
        // returning ball is not flipped back. Only one axis is handled per frame, x first.
        if (forward.x < 0 && areaBounds.min.x > transform.position.x ||  
            forward.x > 0 && areaBounds.max.x < transform.position.x)
        {
            IncreaseBounceCount();
            forward.x = -forward.x;
        }
        else if (forward.y < 0 && areaBounds.min.y > transform.position.y ||
            forward.y > 0 && areaBounds.max.y < transform.position.y)
        {
            IncreaseBounceCount();
            forward.y = -forward.y;
        }
        base.Update();
    }

    void IncreaseBounceCount()
    {
        SoundManager.Instance.PlayEffect(boundClip);
        ++m_CurrentBounceCount;
        if (m_CurrentBounceCount == 1 && m_FirstBounceCallBackAction != null)
        {
            m_FirstBounceCallBackAction(this);
        }
        // Example: with bounceCount 3 the ball dies on its third wall hit, and the first hit also
        // fires the duplicate callback.
        if (m_CurrentBounceCount >= bounceCount)
        {
            StartDie();
        }
    }
}
