/*
 * Drives a ring of projectiles through a timed sequence. They fly straight out, are carried as a
 * group around the launch point, hold in place while their rotation speed is raised, and are then
 * given their speed back. Init sets the timings and allocates the array for sawCount projectiles,
 * so it must run before Fire. Fire spawns the ring and starts the sequence, and Update advances at
 * most one state per frame using m_time, which restarts at each change. Reset only stops Update
 * from driving the projectiles.
 */
using UnityEngine;

[RequireComponent(typeof(ProjectileController))]
public class CircleRotateStayGoProjectiles : MonoBehaviour {
    enum State
    {
        Idle,           // 발사체 생성 전.
        FirstMove,      // 최초 이동
        GroupRotate,    // 그룹을 회전.
        Stay,           // 정지. 회전.
    }

    public GameObject nameObject;

    Transform attackPoint;

    ProjectileController projectileController;

    float m_firstTime;                  // 첫번째 이동 시간.
    float m_groupRotationTime;          // 그룹 회전 시간.
    float m_groupRotationSpeed;         // 그룹 회전 속도.
    float m_stayTime;                   // 정위치 회전 시간
    /// <summary>
    /// Added to each projectile's rotation speed in Stay, scaled by frame time; 1080 is three full
    /// turns per second.
    /// </summary>
    float m_objectRotateSpeed = 1080f;  // 발사체회전속도.

    /// <summary>
    /// Radius of the group circle, taken from how far the projectiles travelled during FirstMove.
    /// </summary>
    float m_dist;       // 이동 거리.
    float m_moveSpeed;

    int m_sawCount;
    Projectile[] m_Projectiles;
    State m_state = State.Idle;
    float m_time;

    float m_fireAngle;
    Vector3 m_attackTransformFixedPos;          // 발사 지점 좌표값.

    void Awake()
    {
        projectileController = GetComponent<ProjectileController>();
    }

    public void Init(
        Transform attackTransform, 
        float firstTime, float gorupRotationTime, float groupRotationSpeed, float stayTime, 
        float moveSpeed, int sawCount)
    {
        attackPoint = attackTransform;
        m_firstTime = firstTime;
        m_groupRotationTime = gorupRotationTime;
        m_groupRotationSpeed = groupRotationSpeed;
        m_stayTime = stayTime;
        m_moveSpeed = moveSpeed;
        m_sawCount = sawCount;
        m_Projectiles = new Projectile[m_sawCount];
        m_state = State.Idle;
    }

    /// <summary>
    /// 준활 상태로 변경
    /// </summary>
    public void Reset()
    {
        m_state = State.Idle;
    }

    /// <summary>
    /// 발사 실행.
    /// </summary>
    public void Fire ()
    {
        // Uses the integer overload of Random.Range, so the ring's start offset is a whole degree
        // from 0 to 179.
        m_fireAngle = Random.Range(0, 180);

        float internalAngle = 360f / m_sawCount;

        for (int i = 0; i < m_sawCount; i++)
        {
            m_Projectiles[i] = projectileController.StartProjectile(nameObject.name, attackPoint.position,
                internalAngle * i + m_fireAngle, m_moveSpeed, 0, true, 0, false);
        }

        m_state = State.FirstMove;
        m_time = 0f;

        // The centre is captured once, so the group circles the launch point even if attackPoint
        // moves afterwards.
        m_attackTransformFixedPos = attackPoint.position;
    }
    
    void Update()
    {
        if (m_state == State.Idle) return;

        if (m_state == State.FirstMove)
        {
            m_time += Time.deltaTime;
            if (m_time >= m_firstTime)
            {
                m_state = State.GroupRotate;
                // Assumes straight travel at m_moveSpeed; with speed 5 and the check passing at
                // 1.02 seconds, the radius is 5.1.
                m_dist = m_time * m_moveSpeed;
                m_time = 0f;

                for (int i = 0; i < m_Projectiles.Length; i++)
                {
                    // Passes 0 to ResetValue on each projectile before Update starts placing them
                    // directly.
                    m_Projectiles[i].ResetValue(0);
                }
            }

            return;
        }
        else if (m_state == State.GroupRotate)
        {
            m_time += Time.deltaTime;
            if (m_time > m_groupRotationTime)
            {
                float internalAngle = 360f / m_Projectiles.Length;
                // Converts the final group angle to degrees, since m_groupRotationSpeed is used
                // below as radians per second, and passes each projectile its ring angle in
                // degrees.
                float newAngle = m_groupRotationSpeed * m_time * Mathf.Rad2Deg + m_fireAngle;

                for (int i = 0; i < m_Projectiles.Length; i++)
                {
                    m_Projectiles[i].ResetValue(0, internalAngle * i + newAngle);
                }

                m_state = State.Stay;
                m_time = 0;
            }
            else
            {
                // Works in radians: theta is the gap between neighbours, and the group turns
                // m_groupRotationSpeed radians per second from the fire angle; 4 projectiles give
                // a gap of about 1.57.
                float theta = Mathf.Deg2Rad * 360 / m_Projectiles.Length;
                float newAngle = m_groupRotationSpeed * m_time + m_fireAngle * Mathf.Deg2Rad;
                Vector3 v;

                for (int i = 0; i < m_Projectiles.Length; i++)
                {
                    float curTheta = theta * i + newAngle;
                    v = m_attackTransformFixedPos;
                    v.x += Mathf.Cos(curTheta) * m_dist;
                    v.y += Mathf.Sin(curTheta) * m_dist;

                    // Positions are written directly each frame, placing every projectile m_dist
                    // from the fixed centre.
                    m_Projectiles[i].transform.position = v;
                }
            }

            return;
        }
        else if (m_state == State.Stay)
        {
            m_time += Time.deltaTime;
            if (m_time > m_stayTime)
            {
                // Returns to Idle once the time has passed, so the speed is reset only once.
                m_state = State.Idle;

                for (int i = 0; i < m_Projectiles.Length; i++)
                {
                    // Passes m_moveSpeed back through ResetValue, where FirstMove had passed 0.
                    m_Projectiles[i].ResetValue(m_moveSpeed);
                }

            }
            else
            {
                // The amount passed each frame is scaled by frame time; at 60 frames per second it
                // is 18.
                float rs = m_objectRotateSpeed * Time.deltaTime;
                for (int i = 0; i < m_Projectiles.Length; i++)
                {
                    m_Projectiles[i].AddRotationSpeed(rs);
                }
            }

            return;
        }
    }
}
