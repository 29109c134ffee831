/*
 * Moves the player character from virtual axis input, with states that take over from it in
 * priority order: knockback, then shock, then a scripted move toward a target point. Each Update
 * handles one of these. Knockback translates along a direction scaled by a speed curve, and shock
 * only counts down. Otherwise the character steps by input or toward the forced target, and only
 * when the weapon manager and player checks allow it. PullBack, Elec and StartForceMove start the
 * states, and Player is told through FinishPullBack and FinishElec when the first two end.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

//  유저가 컨트롤하는 캐릭터의 움직임을 처리하는 컨트롤러
[RequireComponent(typeof(Player))]
public class UserController : MonoBehaviour
{
    //  유저 입력 처리가 가능한지 상태 처리
    public bool interactable
    {
        get { return m_Interactable; }
        set
        {
            // Zeroing both axes when input is re-enabled stops a leftover value from moving the
            // character on the first frame. Both axes are cleared only when the horizontal axis is
            // registered.
            if (value == true)
            {
                if (CrossPlatformInputManager.AxisExists(AXIS_HORIZONTAL) == true)
                {
                    CrossPlatformInputManager.SetAxisZero(AXIS_HORIZONTAL);
                    CrossPlatformInputManager.SetAxisZero(AXIS_VIRTICAL);
                }
            }
            m_Interactable = value;
        }
    }

    //  피격당하여 밀려나고 있는 중인지 여부
    public bool          isPullBack     { get { return m_IsPullBack; } }
    //  전격 상태인지 여부
    public bool          isElec         { get { return m_IsElec; } }
    
    // pullBackSpeedCurve 의 마지막 시간        
    public float         pullBackTime   { get { return m_PullBackTime; } }

    [SerializeField]    public AnimationCurve    pullBackSpeedCurve;            //  밀려날때의 밀려나는 속도

    public float         verticalSpeedRate = 1.0f;

    private Rigidbody2D  m_Rigidbody;

    private Player       m_Player;

    private bool         m_Interactable;
    private float        m_PullBackTime;
    private bool         m_IsPullBack;
    private Vector3      m_PullBackDirection;
    private float        m_TimeOfPullBack;
    private bool         m_IsElec;
    private float        m_ElecTime;
    private float        m_TimeOfElec;
    private bool         m_ForceMove;
    private Vector3      m_ForceMovePosition;

    public delegate void OnForceMoveArrivedEvent();
    private OnForceMoveArrivedEvent m_OnForceMoveArrived;

    private const string AXIS_HORIZONTAL     = "Horizontal";
    private const string AXIS_VIRTICAL    = "Vertical";
    

    //  같은 프레임이 아닌 시간을 체크
    private const float NO_PLAY_CONTROL_TIME = 0.13f;
    private Vector3     dir = Vector3.zero;

    private void Awake()
    {
        m_Rigidbody = GetComponent<Rigidbody2D>();
        m_Player    = GetComponent<Player>();
        // The curve needs at least one key; its last key time is how long a knockback lasts.
        m_PullBackTime = pullBackSpeedCurve[pullBackSpeedCurve.length - 1].time;  //  pullBackSpeedCurve 커브의 마지막 시간값을 밀려나기 시간으로 설정
    }

    //  초기화
    public void Init()
    {
        // Clears the states but leaves interactable unchanged.
        m_Rigidbody.velocity = Vector2.zero;

        m_IsPullBack   = false;
        m_IsElec       = false;
        m_ForceMove    = false;
    }

    private void Update()
    {
        // While paused, no timer advances and nothing moves. Further down, a frame longer than
        // 0.13 s of unscaled time is skipped unless a forced move is running, so a stall does not
        // become one large jump.
        if (Time.timeScale == 0)
            return;

        //  인터랙션이 불가능 할 경우엔 항상 0,0 값을 전달 하여 Idle 상태를 유지 시킨다.
        if (m_Interactable == false)
        {
            transform.Translate(Vector3.zero);
            return;
        }

        //  같은 프레임 이면서 강제 이동 상태가 아닐 경우 터치 컨트롤을 불가능하게 처리, 강제 이동 상태일 때는 시간초 상관없이 실행
        if (Time.unscaledDeltaTime > NO_PLAY_CONTROL_TIME && m_ForceMove == false)
            return;

        //  밀려나기 상태
        if (m_IsPullBack == true)
        {
            //  밀려나는 시간이 되지 않았을 경우 밀려나기를 계속 처리
            if (m_TimeOfPullBack < m_PullBackTime)
            {
                // Speed comes from the curve at the elapsed knockback time and is multiplied by
                // the direction's length, so pullBackScale 2 doubles the distance. z is dropped
                // before translating.
                Vector3 speed = (m_PullBackDirection * pullBackSpeedCurve.Evaluate(m_TimeOfPullBack) * Time.deltaTime);
                transform.Translate(new Vector3(speed.x, speed.y, 0));

                m_TimeOfPullBack += Time.deltaTime;
            }
            else
            {
                // The end is noticed on the first frame after the timer passes the curve's end.
                m_IsPullBack = false;
                m_Player.FinishPullBack();
            }
        }
        //  전격 상태
        else if (m_IsElec == true)
        {
            //  전격 시간이 아직 되지 않았을 경우 전격 상태를 계속 처리
            if (m_TimeOfElec < m_ElecTime)
            {
                // Shock never moves the character; input and forced moves wait until it ends.
                m_TimeOfElec += Time.deltaTime;
            }
            else
            {
                m_IsElec = false;
                m_Player.FinishElec();
            }
        }
        else
        {
            //  강제 이동 상태일 때 자동으로 도착 위치로 이동
            float horizontalValue = 0f;
            float verticalValue = 0f;
            float moveX, moveY;
            float targetAngle;

            if (m_ForceMove == true)
            {
                // Arrival counts within two frames of travel: speed 5 at 0.02 s per frame gives a
                // radius of 0.2. On that frame both values stay 0, so no step is taken. The flag
                // is cleared before the callback runs, so the callback can start a new forced
                // move.
                if (Utils.IsArrived(transform.position, m_ForceMovePosition, m_Player.GetSpeed() * 2 * Time.deltaTime) == true)
                {
                    FinishForceMove();
                    if (null != m_OnForceMoveArrived)
                        m_OnForceMoveArrived();
                }
                else
                {
                    Vector3 forceMoveDir = (m_ForceMovePosition - transform.position).normalized;
                    horizontalValue = forceMoveDir.x;
                    verticalValue = forceMoveDir.y;
                }
                // Forced moves use scaled time while input moves use unscaled time, so slow motion
                // slows only forced moves. In both cases the vertical step is scaled by
                // verticalSpeedRate.
                moveX = horizontalValue * m_Player.GetSpeed() * Time.deltaTime;
                moveY = verticalValue * m_Player.GetSpeed() * verticalSpeedRate * Time.deltaTime;
            }
            else
            {
                // Without a registered horizontal axis, both inputs stay 0.
                if (CrossPlatformInputManager.AxisExists(AXIS_HORIZONTAL) == true)
                {
                    horizontalValue = CrossPlatformInputManager.GetAxis(AXIS_HORIZONTAL);
                    verticalValue = CrossPlatformInputManager.GetAxis(AXIS_VIRTICAL);
                }

                moveX = horizontalValue * m_Player.GetSpeed() * Time.unscaledDeltaTime;
                moveY = verticalValue * m_Player.GetSpeed() * verticalSpeedRate * Time.unscaledDeltaTime;
            }

            // All three checks must pass; otherwise this frame's step is dropped.
            if (SceneSingleton<WeaponManager>.Instance.CanPlayerMove() && !m_Player.IsDead() && m_Player.CanMoveByAttackTouch())
            {
                dir.x = moveX;
                dir.y = moveY;

                if (SceneSingleton<WeaponManager>.Instance.attackMode == WeaponManager.AttackMode.Secondary)
                {
                    //  사이클론 냉각기 장착시 움직이는 방향 보정 처리
                    dir *= SceneSingleton<WeaponManager>.Instance.secondaryWeaponMoveSpeed;

                    // The step goes by reference, together with whether any input is held, so the
                    // weapon manager can change it before it is applied. In this mode the player's
                    // idle and move states are not updated.
                    SceneSingleton<WeaponManager>.Instance.SetSecondaryWeaponPlayerState(!Mathf.Approximately(horizontalValue, 0) || !Mathf.Approximately(verticalValue, 0), ref dir);

                    // A spider web blocks the step. Distance is scored only while the stage is
                    // Playing.
                    if (!m_Player.inSpiderWeb)
                    {
                        transform.Translate(dir);
                        if(SceneSingleton<StageManager>.Instance.gameState == StageManager.GameState.Playing)
                        {
                            StageScoreManager.Instance.AddMoveDistance(dir);
                        }
                    }
                }
                else
                {
                    if (!m_Player.inSpiderWeb)
                    {
                        transform.Translate(dir);
                        if (SceneSingleton<StageManager>.Instance.gameState == StageManager.GameState.Playing)
                        {
                            StageScoreManager.Instance.AddMoveDistance(dir);
                        }
                    }

                    // Approximate checks treat tiny axis values as no input. The character drops
                    // to idle only from the Move state.
                    if (Mathf.Approximately(horizontalValue, 0) && Mathf.Approximately(verticalValue, 0))
                    {
                        if (m_Player.state == MovingObject.State.Move)
                            m_Player.SetIdleState();
                    }
                    else
                    {
                        // The sum of the absolute step sizes, so steps of 0.03 and -0.04 give
                        // 0.07.
                        targetAngle = Mathf.Abs(moveX) + Mathf.Abs(moveY);
                        m_Player.SetMoveState(horizontalValue, verticalValue, targetAngle);
                    }
                }
            }
        }
    }

    //  밀려나기 처리 시작 (밀려나기 속도는 커브 정보를 이용)
    public void PullBack(Vector3 fromPosition, float pullBackScale = 1.0f)
    {
        // The direction points away from the source and has length pullBackScale. A source at the
        // character's own position gives a zero direction and no movement. Calling this again
        // restarts the timer.
        m_PullBackDirection = (transform.position - fromPosition).normalized * pullBackScale;
        m_IsPullBack = true;
        m_TimeOfPullBack = 0;
    }

    //  전격 상태로 만듬
    public void Elec(float duration)
    {
        m_ElecTime = duration;
        m_IsElec = true;
        // Shock cancels a running knockback without calling FinishPullBack.
        m_IsPullBack = false;
        m_TimeOfElec = 0;
    }

    //  강제 이동을 시작
    public void StartForceMove(Vector3 forceMovePosition, OnForceMoveArrivedEvent callbackFunction = null)
    {
        // A new call replaces any earlier target and callback.
        m_OnForceMoveArrived = callbackFunction;
        m_ForceMove = true;
        m_ForceMovePosition = forceMovePosition;
    }

    //  강제 이동을 중단
    public void FinishForceMove()
    {
        // Stopping this way does not invoke the arrival callback.
        m_ForceMove = false;
    }
}
