/*
 * Runs a small enemy that jumps out along a set angle while in Provoke. After that it bounces
 * inside a rectangle given by two boundary transforms while its orbiting parts rotate. It has
 * several lives: each time its HP reaches zero, one part dies and HP refills, until the lives run
 * out and the base death runs. Touching the player uses up one life and deals the player a
 * 1000-damage hit. The jump callbacks raise the sorting offset during a jump and restore it
 * afterwards.
 */
using UnityEngine;

public class Smiley_L3Mini : EnemyObject
{
    public float jumpMoveSpeedInProvoke = 2f;
    public int lifeCount = 2;
    public Smiley_L3MiniBody[] bodyArray;
    public Smiley_L3MiniBody[] rotationBodyArray;
    /// <summary>
    /// Used as radians per second, because Rotation feeds the accumulated angle to Cos and Sin. The
    /// default π/2 is a quarter turn per second.
    /// </summary>
    public float rotationSpeedRad = Mathf.PI / 2f;
    public SortingOrderChild sortingOrder;
    public int sortingOrderInJump = 100;

    private bool m_IsInJump;
    private Transform m_MoveBoundaryTopLeft;
    private Transform m_MoveBoundaryButtomRight;
    private Vector3 m_JumpDirection;
    private Vector3 m_MoveDirection;
    private int m_RemainLifeCount;
    private int m_OriginalSortingOrder;

    protected override void Awake()
    {
        base.Awake();

        // Saved once so that OnStopJump can restore the offset after each jump.
        m_OriginalSortingOrder = sortingOrder.childSortingOrderOffset;
    }

    public void OnPlayDamagedClip2()
    {
        SoundManager.Instance.PlayEffectNoOverlap(damagedClip, 500f / 1000f);
    }

    public void OnStartJump()
    {
        m_IsInJump = true;
        sortingOrder.childSortingOrderOffset = sortingOrderInJump;
    }

    /// <summary>
    /// Starts in Provoke and invincible, playing the provoke clip here with a half-second
    /// no-overlap window.
    /// </summary>
    protected override void SetInitAnimationState()
    {
        SetState(State.Provoke);
        invincible = true;
        SoundManager.Instance.PlayEffectNoOverlap(provokeClip, 500f / 1000f);
    }

    public void OnDeactive2()
    {
        gameObject.SetActive(false);
    }

    public void OnDeacitve()
    {
        gameObject.SetActive(false);
    }

    public void OnPlayDamagedClip()
    {
        SoundManager.Instance.PlayEffectNoOverlap(damagedClip, 500f / 1000f);
    }

    public override void OnFinishProvoke()
    {
        base.OnFinishProvoke();
        invincible = false;
        // After provoke, the single body is hidden, the separate parts are shown, and the mini
        // starts moving.
        bodyTransform.gameObject.SetActive(false);
        for (var i = 0; i < bodyArray.Length; i++)
        {
            bodyArray[i].gameObject.SetActive(true);
        }

        SetState(State.Move);
    }

    public override void Init()
    {
        // Set before base.Init so it is in place during base initialisation.
        m_AutoPlayProvokeClip = false;
        base.Init();

        m_RemainLifeCount = lifeCount;

        for (var i = 0; i < bodyArray.Length; i++)
        {
            // SetDefault also deactivates each part. OnFinishProvoke turns them on again.
            bodyArray[i].SetDefault(rotationSpeedRad);
        }
    }

    public void SetProvokeMoveAngle2(float angle, Transform moveBoundaryTopLeft, Transform moveBoundaryButtomRight)
    {
        // Movement starts along the jump direction. The boundaries must be set before Update
        // leaves Provoke, because Update reads them there.
        m_JumpDirection = Utils.AngleToDirectionVector3(angle);
        m_MoveDirection = m_JumpDirection;
        m_MoveBoundaryTopLeft = moveBoundaryTopLeft;
        m_MoveBoundaryButtomRight = moveBoundaryButtomRight;
    }

    public void SetProvokeMoveAngle(float angle, Transform moveBoundaryTopLeft, Transform moveBoundaryButtomRight)
    {
        m_JumpDirection = Utils.AngleToDirectionVector3(angle);
        m_MoveDirection = m_JumpDirection;
        m_MoveBoundaryTopLeft = moveBoundaryTopLeft;
        m_MoveBoundaryButtomRight = moveBoundaryButtomRight;
    }

    public void OnStopJump()
    {
        m_IsInJump = false;
        sortingOrder.childSortingOrderOffset = m_OriginalSortingOrder;
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (IsDead())
        {
            return;
        }

        if (coll.gameObject.CompareTag("Player"))
        {
            var player = coll.gameObject.GetComponentInParent<Player>();
            if (player != null)
            {
                // A hit equal to the current HP brings HP to zero. That costs one life, unless it
                // is the last.
                OnHit(new HitInfo((int)HealthValue));

                player.OnHit(new HitInfo(1000, transform.position, Vector3.down, 2f));
            }
        }
    }

    public void DoDie()
    {
        // With zero lives left, the next decrement gives −1, so SetDieStateByHpZero takes the
        // final-death branch. Clearing invincible lets the hit land.
        m_RemainLifeCount = 0;
        invincible = false;
        OnHit(new HitInfo((int)HealthValue));
    }

    protected override void Update()
    {
        base.Update();

        if (m_State == State.Provoke)
        {
            if (m_IsInJump)
            {
                transform.Translate(m_JumpDirection * jumpMoveSpeedInProvoke * Time.deltaTime);
            }
        }
        else
        {
            if (IsDead())
            {
                return;
            }

            // Direction flips only when heading outward, so a mini just past an edge is not
            // flipped every frame. X is checked first, so at a corner X flips on one frame and Y
            // on the next.
            if ((m_MoveDirection.x < 0f && m_MoveBoundaryTopLeft.position.x > transform.position.x) ||
                (m_MoveDirection.x > 0f && m_MoveBoundaryButtomRight.position.x < transform.position.x))
            {
                m_MoveDirection.x = -m_MoveDirection.x;
            }
            else if ((m_MoveDirection.y < 0f && m_MoveBoundaryButtomRight.position.y > transform.position.y) ||
                     (m_MoveDirection.y > 0f && m_MoveBoundaryTopLeft.position.y < transform.position.y))
            {
                m_MoveDirection.y = -m_MoveDirection.y;
            }

            transform.Translate(m_MoveDirection * m_Speed * Time.deltaTime);

            for (var i = 0; i < rotationBodyArray.Length; i++)
            {
                rotationBodyArray[i].Rotation(Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// An empty override, so this mini never switches to a damaged mode.
    /// </summary>
    protected override void CheckAndSetDamagedMode()
    {
        // NOTE : No Implement
    }

    protected override bool SetDieStateByHpZero() // NOTE : 체력이 0일 경우
    {
        // With lifeCount 2, the first zero leaves 1 life: HP is refilled, one part dies, and false
        // is returned. The second zero leaves 0: all parts die and the base death runs.
        if (--m_RemainLifeCount <= 0)
        {
            for (var i = 0; i < bodyArray.Length; i++)
            {
                bodyArray[i].SetDie();
            }

            return base.SetDieStateByHpZero();
        }
        else
        {
            HealthValue = hp;
            for (var i = 0; i < bodyArray.Length; i++)
            {
                // Stops at the first part that was not already dead, so one part dies per life
                // lost.
                if (bodyArray[i].SetDie())
                {
                    break;
                }
            }

            return false;
        }
    }

    public void OnStartJump2()
    {
        m_IsInJump = true;
        sortingOrder.childSortingOrderOffset = sortingOrderInJump;
    }

    public void OnStopJump2()
    {
        m_IsInJump = false;
        sortingOrder.childSortingOrderOffset = m_OriginalSortingOrder;
    }

    public void DoDie2()
    {
        m_RemainLifeCount = 0;
        invincible = false;
        OnHit(new HitInfo((int)HealthValue));
    }
}
