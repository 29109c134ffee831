/*
 * Extends the route-walking boss into one of a pair that act together. After its Attack2 or
 * Attack3 ends, it idles with isWaitingAttack4 set. The Otto2 marked primary starts Attack4 on
 * both once both are waiting, and each then pauses its animation and slides along its left or
 * right point array with the hit area active. ChangeSuperOtto walks it to superOttoChangePosition,
 * and the primary calls otto2Controller once both are waiting there. Damage and item drops are
 * passed to otto2Controller.
 */
using UnityEngine;

public class Otto2 : Otto
{
    /// <summary>
    /// Attack4 sounds by index; index 2 plays at each slide point reached.
    /// </summary>
    public AudioClip[] attack4ClipArray;

    public float attack4SlideSpeed = 13.0f;
    public Otto2Controller otto2Controller;

    public Transform[] attack4LeftMovePointArray;
    public Transform[] attack4RightMovePointArray;
    public GameObject slideAttackHitArea;
    public Transform superOttoChangePosition;
    public float moveSpeedForChangePosition = 4.0f;
    public float animationSpeedForChangePosition = 3.0f;

    /// <summary>
    /// Points of the current slide, set to the left array after Attack2 and to the right array
    /// after Attack3.
    /// </summary>
    Transform[] m_Attack4MovePointArray;
    int m_Attack4MoveIndex;
    bool m_IsMovingForSuperOttoChange;
    bool m_IsInAttack4Moving;

    /// <summary>
    /// The setter keeps slideAttackHitArea active exactly while the slide runs.
    /// </summary>
    bool isInAttack4Moving
    {
        get
        {
            return m_IsInAttack4Moving;
        }
        set
        {
            m_IsInAttack4Moving = value;
            slideAttackHitArea.SetActive(value);
        }
    }

    /// <summary>
    /// Clears the wait flag as it starts Attack4, so the primary pairs the two only once per wait.
    /// </summary>
    public void SetAttack4State()
    {
        m_Attack4MoveIndex = 0;
        isInAttack4Moving = false;
        isWaitingAttack4 = false;
        SetState(State.Attack4, false);
    }

    bool m_IsWaitingAttack4;
    public bool isWaitingAttack4
    {
        get
        {
            return m_IsWaitingAttack4;
        }
        private set
        {
            m_IsWaitingAttack4 = value;
        }
    }

    bool m_IsWaitingChangeSuperOtto;
    public bool isWaitingChangeSuperOtto
    {
        get
        {
            return m_IsWaitingChangeSuperOtto;
        }
        private set
        {
            m_IsWaitingChangeSuperOtto = value;
        }
    }

    /// <summary>
    /// Only a primary checks the pair in Idle, and its otherOtto must be set before it idles
    /// because OttoUpdate reads it directly.
    /// </summary>
    bool m_IsPrimaryOtto;
    public bool isPrimaryOtto
    {
        private get
        {
            return m_IsPrimaryOtto;
        }
        set
        {
            m_IsPrimaryOtto = value;
        }
    }

    /// <summary>
    /// Stops attacks through StartDie, speeds up the animator and switches to Move with the change
    /// flag set, so OttoUpdate walks it to superOttoChangePosition instead of along the route.
    /// </summary>
    public void ChangeSuperOtto()
    {
        StartDie();
        m_Animator.speed = animationSpeedForChangePosition;
        m_IsMovingForSuperOttoChange = true;
        CancelReservedState();
        linearProjectiles.StopFire();
        spiralProjectiles.StopFire();
        SetState(State.Move, true);
    }

    /// <summary>
    /// Damage reaches otto2Controller only when the base class accepted the hit.
    /// </summary>
    public override bool OnHit(HitInfo info)
    {
        if (base.OnHit(info))
        {
            otto2Controller.DecreaseHp(info.Damage);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Stops fire and clears Attack4 state without calling the base; clearing the slide flag hides
    /// the hit area, and the body rotation is reset.
    /// </summary>
    protected override void StartDie()
    {
        linearProjectiles.StopFire();
        spiralProjectiles.StopFire();

        isWaitingAttack4 = false;
        isInAttack4Moving = false;
        RotationBody(null);
    }

    Otto2 m_OtherOtto;
    public Otto2 otherOtto
    {
        private get
        {
            return m_OtherOtto;
        }
        set
        {
            m_OtherOtto = value;
        }
    }

    protected override void OttoUpdate()
    {
        if (m_State == State.Move)
        {
            // The change walk takes priority over the route; on arrival the enemy idles and raises
            // isWaitingChangeSuperOtto.
            if (m_IsMovingForSuperOttoChange)
            {
                if(Utils.IsArrived(superOttoChangePosition.position, transform.position, 0.01f))
                {
                    SetState(State.Idle, false);
                    m_IsMovingForSuperOttoChange = false;
                    isWaitingChangeSuperOtto = true;
                }
                else
                {
                    transform.position = Vector3.MoveTowards(transform.position, superOttoChangePosition.position, moveSpeedForChangePosition * Time.deltaTime);
                }
            }
            else if (Utils.IsArrived(pointMove.targetPos, transform.position, 0.01f))
            {
                if(pointMove.attackPositionIndex == 0 || pointMove.attackPositionIndex == 1)
                {
                    SetState(State.Attack, false);
                }
                else if (pointMove.attackPositionIndex == 2)
                {
                    SetState(State.Attack2, false);
                }
                else if(pointMove.attackPositionIndex == 3)
                {
                    SetState(State.Attack3, false);
                }
                else
                {
                    SetState(State.Move, true);
                }
                pointMove.GoNextTargetPos();
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, pointMove.targetPos, m_Speed * Time.deltaTime);
            }
        }
        else if (m_State == State.Attack4)
        {
            if (isInAttack4Moving)
            {
                // Each point reached advances the index. Past the last point the slide ends;
                // otherwise the body turns toward the next point and the camera shakes.
                if(Utils.IsArrived(m_Attack4MovePointArray[m_Attack4MoveIndex].position, transform.position, 0.01f))
                {
                    m_Attack4MoveIndex++;
                    if (m_Attack4MoveIndex >= m_Attack4MovePointArray.Length)
                    {
                        // Restores the animation that was frozen when the slide began.
                        m_Animator.speed = 1f;
                        isInAttack4Moving = false;
                        RotationBody(null);
                        // Faces the body by which side of x 0 it stopped on: a negative x mirrors
                        // it with scale (-1, 1, 1).
                        bodyTransform.localScale = transform.position.x < 0 ? new Vector3(-1, 1, 1) : Vector3.one;
                    }
                    else
                    {
                        CameraManager.Instance.Shake(0.5f);
                        RotationBody(m_Attack4MovePointArray[m_Attack4MoveIndex]);
                    }
                    OnPlayAttack4Sound(2);
                }
                else
                {
                    transform.position = Vector3.MoveTowards(transform.position, m_Attack4MovePointArray[m_Attack4MoveIndex].position, attack4SlideSpeed * Time.deltaTime);
                }
            }
        }else if(m_State == State.Idle){
            // Pairing runs only on the primary, so both enemies start Attack4 together and the
            // controller is told only once.
            if(isPrimaryOtto)
            {
                if (isWaitingAttack4 && otherOtto.isWaitingAttack4)
                {
                    SetAttack4State();
                    otherOtto.SetAttack4State();
                }else if(isWaitingChangeSuperOtto && otherOtto.isWaitingChangeSuperOtto)
                {
                    otto2Controller.ArrivedSuperOttoChangePosition();
                }
            }
        }
    }

    /// <summary>
    /// Skips the base movement setup and only fires the Move trigger; a dead player sends it to
    /// Idle unless it is walking to the change position.
    /// </summary>
    protected override void StartMove()
    {
        if (m_Player.IsDead() && !m_IsMovingForSuperOttoChange)
        {
            SetState(State.Idle, false);
            return;
        }
        m_Animator.SetTrigger(MetaData.Move);
    }

    public override void OnFinishIdle()
    {
        // The end of Idle is ignored while waiting on the pair or the change, so the base cannot
        // send it back to Move.
        if (!isWaitingAttack4 && !m_IsMovingForSuperOttoChange && !isWaitingChangeSuperOtto) 
        {
            base.OnFinishIdle();
        }
    }

    public override void OnStartProjectile()
    {
        // No spiral starts during the change walk, even if an attack animation event fires.
        if (m_IsMovingForSuperOttoChange) {
            return;
        }
        base.OnStartProjectile();
    }

    public override void OnFinishAttack2()
    {
        if (IsDead())
        {
            return;
        }
        m_Attack4MovePointArray = attack4LeftMovePointArray;
        isWaitingAttack4 = true;
        SetState(State.Idle, false);
    }

    /// <summary>
    /// Ignores dropPosition and has otto2Controller drop at this enemy's position.
    /// </summary>
    public override void DropItem(int damage, Vector3 dropPosition)
    {
        otto2Controller.DropItem(damage, transform.position);
    }

    /// <summary>
    /// Freezes the animation at speed 0 while OttoUpdate moves the body, and aims at the first
    /// slide point.
    /// </summary>
    public void OnAttack4StartSlide()
    {
        m_Animator.speed = 0f;
        isInAttack4Moving = true;
        RotationBody(m_Attack4MovePointArray[0]);
    }

    /// <summary>
    /// Logs an error when either slide array is missing or empty.
    /// </summary>
    protected override void OnValidate()
    {
        base.OnValidate();
        if(attack4RightMovePointArray == null || attack4RightMovePointArray.Length == 0)
        {
            Debug.LogError("attack4RightMovePointArray is null");
        }
        if (attack4LeftMovePointArray == null || attack4LeftMovePointArray.Length == 0)
        {
            Debug.LogError("attack4LeftMovePointArray is null");
        }
    }

    /// <summary>
    /// Resets scale first. With a target, it rotates about z by 90 plus Utils.CalAngleDegree from
    /// this position to the target; a null target just clears the rotation.
    /// </summary>
    void RotationBody(Transform targetPos)
    {
        bodyTransform.localScale = Vector3.one;
        if (targetPos == null)
        {
            bodyTransform.rotation = Quaternion.identity;
            return;
        }
        bodyTransform.rotation = Quaternion.AngleAxis(90f + Utils.CalAngleDegree(transform.position, targetPos.position), Vector3.forward);
    }

    public override void OnFinishAttack4()
    {
        if (IsDead())
        {
            return;
        }

        base.OnFinishAttack4();
        bodyTransform.localScale = Vector3.one;

        if (m_Player.IsDead())
        {
            SetState(State.Idle, false);
            return;
        }
        SetState(State.Move, false);
    }

    /// <summary>
    /// After the base reset, restores animator speed and clears every pairing and slide flag, which
    /// also hides the hit area.
    /// </summary>
    public override void Init()
    {
        base.Init();
        m_Animator.speed = 1.0f;
        m_IsMovingForSuperOttoChange = false;
        isInAttack4Moving = false;
        isWaitingAttack4 = false;
        isWaitingChangeSuperOtto = false;
        RotationBody(null);
    }

    public void OnPlayAttack4Sound(int index)
    {
        if(attack4ClipArray.Length > index)
        {
            SoundManager.Instance.PlayEffect(attack4ClipArray[index]);
        }
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        // While sliding, contact does not pull the player back.
        if (isInAttack4Moving)
        {
            return;
        }

        if (coll.gameObject.CompareTag("Player") && !IsDead())
        {
            m_Player.StartPullBack(transform.position);
        }
    }

    /// <summary>
    /// Replaces the base damaged-mode check with nothing.
    /// </summary>
    protected override void CheckAndSetDamagedMode()
    {
        //do nothing
    }

    /// <summary>
    /// Ends Attack3 like Attack2 but queues the right slide route.
    /// </summary>
    public override void OnFinishAttack3()
    {
        if (IsDead())
        {
            return;
        }
        m_Attack4MovePointArray = attack4RightMovePointArray;
        isWaitingAttack4 = true;
        SetState(State.Idle, false);
    }
}
