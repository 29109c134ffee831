/*
 * Fires two volleys of worm projectiles from a start transform toward the player, with each shot
 * handed to the required ProjectileController. Init sets the shots per volley, the gap before the
 * second volley and the start transform. StartFire then aims and starts the timer. Update fires
 * one shot per interval. After m_FireCount shots it re-aims and waits for the second volley, and
 * after the second volley it stops.
 */
using UnityEngine;

[RequireComponent(typeof(ProjectileController))]
public class WormProjectiles : MonoBehaviour
{
    public AudioClip fire1Clip;
    public AudioClip fire2Clip;
    public GameObject nameObject;
    public float fireInterval = 0.2f;
    public float speed = 2;

    private ProjectileController m_Controller;
    private Transform m_StartPositionTransform;
    /// <summary>
    /// A snapshot taken when aiming, so every shot in a volley leaves from the same point.
    /// </summary>
    private Vector3 m_StartPosition;
    private int m_FireCount;
    private int m_FireCounter;
    private bool m_IsLive;
    private bool m_OnSecondFire;
    private float m_FireTime;
    private float m_FireAfterDelay;
    private float m_Angle;

    private void Awake()
    {
        m_Controller = GetComponent<ProjectileController>();
    }

    public void Init(int count, float secondFireDelay, Transform startPosition)
    {
        m_FireCount = count;
        m_FireAfterDelay = secondFireDelay;
        m_StartPositionTransform = startPosition;
        m_IsLive = false;
    }

    public void StartFire()
    {
        m_IsLive = true;
        // A full interval makes the first shot fire on the next Update.
        m_FireTime = fireInterval;

        SetDirection();
        m_FireCounter = 0;
        m_OnSecondFire = false;
    }

    private void SetDirection()
    {
        m_StartPosition = m_StartPositionTransform.position;
        
        // The angle is fixed per volley from the snapshot to the player's position at that moment.
        m_Angle = Utils.CalAngleDegree(m_StartPosition, SceneSingleton<StageManager>.Instance.playerObject.transform.position);
    }

    public void StopFire()
    {
        m_IsLive = false;
    }

    private void Fire()
    {
        m_Controller.StartWormProjectile(nameObject.name, m_StartPosition, m_Angle, speed);

        // The counter is still 0 only on the first shot of each volley, because Update increments
        // it after Fire.
        if (m_FireCounter == 0)
        {
            if (m_OnSecondFire == false)
            {
                SoundManager.Instance.PlayEffect(fire1Clip);
            }
            else
            {
                SoundManager.Instance.PlayEffect(fire2Clip);
            }            
        }
    }

    private void Update()
    {
        if (m_IsLive == false)
        {
            return;
        }
        
        m_FireTime += Time.deltaTime;
        if (m_FireTime >= fireInterval)
        {
            // The overshoot carries over, as in a fixed-rate timer.
            m_FireTime -= fireInterval;
            Fire();

            if (++m_FireCounter >= m_FireCount)
            {
                if (m_OnSecondFire)
                {
                    StopFire();
                }
                else
                {
                    // Re-aims at the player's current position for the second volley.
                    SetDirection();
                    // The negative start adds the delay: with a delay of 1 and an interval of 0.2,
                    // the first second-volley shot comes 1.2 s later.
                    m_FireTime = -m_FireAfterDelay;
                    m_FireCounter = 0;
                    m_OnSecondFire = true;
                }
            }
        }
    }
}
