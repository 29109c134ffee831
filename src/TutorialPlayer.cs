/*
 * Drives a UI character through idle, move and attack states. Each public call fires the matching
 * animator trigger, records the state and sets a unit direction that is also passed to the
 * animator's X and Y floats. While in Move, Update translates the object along its local axes
 * using unscaled time, so it keeps moving when the time scale is zero. Attack places the dynamite
 * object at the character's anchored position and restarts it.
 */
using UnityEngine;

public class TutorialPlayer : MonoBehaviour
{
    public RectTransform speedDistanceTransform;
    public GameObject dynamiteObject;

    public enum Direction {Up, Down, Left, Right}
    public enum State {Idle, Move, Attack}
    private Animator m_Animator;
    private RectTransform m_RectTransform;
    private State m_State;
    private Direction m_Direction;
    private float m_Speed;
    private float m_MoveX;
    private float m_MoveY;
    private Vector3 m_RectStartVector3;

    void Awake()
    {
        m_Animator = GetComponent<Animator>();
        m_RectTransform = GetComponent<RectTransform>();
        m_RectStartVector3 = m_RectTransform.anchoredPosition3D;
        // The world distance to speedDistanceTransform is measured once and becomes the distance
        // covered per second. Moving either object later leaves the speed unchanged.
        m_Speed = Vector3.Distance(speedDistanceTransform.position, m_RectTransform.position);
    }

    public void Init(Direction direction)
    {
        Idle(direction);
        // Idle runs first, so movement stops before the character returns to the position recorded
        // in Awake.
        m_RectTransform.anchoredPosition3D = m_RectStartVector3;
    }

    public void Idle(Direction direction)
    {
        m_Animator.SetTrigger(MetaData.Idle);
        m_State = State.Idle;
        SetDirection(direction);
    }

    public void Move(Direction direction)
    {
        m_Animator.SetTrigger(MetaData.Move);
        m_State = State.Move;
        SetDirection(direction);
    }

    public void Attack(Direction direction)
    {
        m_Animator.SetTrigger(MetaData.Attack);
        m_State = State.Attack;
        SetDirection(direction);
        dynamiteObject.transform.GetComponent<RectTransform>().anchoredPosition3D = m_RectTransform.anchoredPosition3D;
        // Deactivating before activating re-runs the dynamite's enable logic even if it is already
        // active.
        dynamiteObject.SetActive(false);
        dynamiteObject.SetActive(true);
    }

    void Update()
    {
        if(m_State == State.Move)
            transform.Translate(m_MoveX * m_Speed * Time.unscaledDeltaTime, m_MoveY * m_Speed * Time.unscaledDeltaTime, 0f);
    }

    private void SetDirection(Direction direction)
    {
        m_Direction = direction;
        // A value outside the four cases keeps the previous movement vector.
        switch(m_Direction)
        {
            case Direction.Up:
                SetPlayerDirection(0f,1f);
                break;
            case Direction.Down:
                SetPlayerDirection(0f,-1f);
                break;
            case Direction.Left:
                SetPlayerDirection(-1f,0f);
                break;
            case Direction.Right:
                SetPlayerDirection(1f,0f);
                break;
        }
    }
    private void SetPlayerDirection(float moveX, float moveY)
    {
        m_MoveX = moveX;
        m_MoveY = moveY;
        m_Animator.SetFloat(MetaData.X, m_MoveX);
        m_Animator.SetFloat(MetaData.Y, m_MoveY);
    }

}
