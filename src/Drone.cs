/*
 * A drone that flies once around an ellipse, dropping bombs on a reload timer, then flies back to
 * the player and deactivates. Init places the ellipse centre so that the start angle puts the
 * drone exactly at its spawn point. Update runs the MoveCircle state and then the FollowPlayer
 * state. Bombs come from the DroneController's pool, and disabling the drone calls DeactivedDron
 * on that controller.
 */
using UnityEngine;

public class Drone : SecondaryWeaponObject
{
    private enum State
    {
        Idle,
        MoveCircle,
        FollowPlayer
    }

    public GameObject dromBombObject;

    public bool useBombAtFollowPlayer = true;
    public float moveRadiusX = 2f;
    public float moveRadiusY = 3f;
    public float moveStartDegree = -90f;
    public float moveTotalDegree = 360f;
    public float moveSpeedRadian = 0.9f;
    public float moveSpeedToPlayer = 3f;
    private float m_FollowDistance = 0.04f;

    private int m_Damage;
    private float m_ReloadSpeed;
    /// <summary>
    /// m_CurrentRadian is the drone's angle on the ellipse. m_MoveRadian is the angle still left to
    /// travel before it turns back to the player.
    /// </summary>
    private float m_CurrentRadian;
    private float m_MoveRadian;
    private float m_CurrentFireTime;
    
    private Vector3 m_CirclePosition = Vector3.zero;
    private Vector3 m_CurrentPosition = Vector3.zero;

    private State m_State;
    private GameObject m_Player;
    private DroneController m_DroneContoller;

    public void Init(int damage, float reloadSpeed, string weaponId, DroneController dronController)
    {
        Init(weaponId);

        m_Damage = damage;
        m_ReloadSpeed = reloadSpeed;
        m_MoveRadian = moveTotalDegree * Mathf.Deg2Rad;
        m_CurrentRadian = moveStartDegree * Mathf.Deg2Rad;
        m_CurrentFireTime = 0f;
        m_DroneContoller = dronController;

        // Since cos(a-π) = -cos a, the centre is the spawn point minus the start offset. With
        // start -90°, radiusX 2 and radiusY 3, the centre is 3 units above the spawn point, and
        // the angle -90° maps back to the spawn point itself.
        m_CirclePosition = transform.position;
        m_CirclePosition.x += Mathf.Cos(m_CurrentRadian - Mathf.PI) * moveRadiusX;
        m_CirclePosition.y += Mathf.Sin(m_CurrentRadian - Mathf.PI) * moveRadiusY;
        m_State = State.MoveCircle;

        // The player object is looked up once and kept for later uses of this drone.
        if (m_Player == null)
        {
            m_Player = SceneSingleton<StageManager>.Instance.playerObject;
        }
    }

    private void FireBomb()
    {
        GameObject droneBomb = m_DroneContoller.GetObject(dromBombObject.name);
        droneBomb.transform.position = transform.position;
        droneBomb.GetComponent<DroneBomb>().Init(m_Damage, m_WeaponId);

        PlayExplosionSound();
    }

    private void Update()
    {
        if (m_State == State.MoveCircle)
        {
            UpdateFireTime();

            // Both angles move by the same amount, so the orbit stops after moveTotalDegree. At
            // the defaults, 2π radians at 0.9 radians per second take about 7 seconds.
            m_MoveRadian -= moveSpeedRadian * Time.deltaTime;
            m_CurrentRadian += moveSpeedRadian * Time.deltaTime;
            m_CurrentPosition.x = m_CirclePosition.x + Mathf.Cos(m_CurrentRadian) * moveRadiusX;
            m_CurrentPosition.y = m_CirclePosition.y + Mathf.Sin(m_CurrentRadian) * moveRadiusY;
            transform.position = m_CurrentPosition;

            if (m_MoveRadian <= 0f)
                m_State = State.FollowPlayer;
        }
        else if (m_State == State.FollowPlayer)
        {
            if (useBombAtFollowPlayer)
                UpdateFireTime();

            // Chases the player's current position at moveSpeedToPlayer units per second.
            transform.position = Vector3.MoveTowards(transform.position, m_Player.transform.position, moveSpeedToPlayer * Time.deltaTime);

            if (Utils.IsArrived(transform.position, m_Player.transform.position, m_FollowDistance))
            {
                m_State = State.Idle;
                OnDeactive();
            }
        }
    }

    /// <summary>
    /// Leftover time carries over to the next shot, and at most one bomb fires per frame.
    /// </summary>
    private void UpdateFireTime()
    {
        m_CurrentFireTime += Time.deltaTime;
        if (m_CurrentFireTime >= m_ReloadSpeed)
        {
            m_CurrentFireTime = m_CurrentFireTime - m_ReloadSpeed;
            FireBomb();
        }
    }

    // 테스트코드
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(m_CirclePosition, 0.1f);
    }

    /// <summary>
    /// The null check covers a drone that is disabled before Init ever ran.
    /// </summary>
    private void OnDisable()
    {
        if (m_DroneContoller != null)
            m_DroneContoller.DeactivedDron();
    }
}
