/*
 * Fires repeated volleys from every attack position while firing is active, using a fixed interval
 * between volleys. StartFire resets the timer and the angle, and StopFire halts the volleys. When
 * useSineWave is set, the firing angle swings sinusoidally around startAngleDegree after each
 * volley.
 */
using UnityEngine;

[RequireComponent(typeof(ProjectileController))]
public class ContinuousLinearProjectiles : MonoBehaviour 
{
    public GameObject nameObject;
    public Transform[] attackPositionArray;
    
    public float startAngleDegree = -90.0f;

    public bool useSineWave;
    public float sineWaveRadianSpeed = 0.6f;
    public float sineWaveMaxAngleDegree = 10.0f;
    public float sineWaveValueCutter = Mathf.PI * 2;

    private ProjectileController m_ProjectileController;
    
    private float m_SineWaveRadian = 0.0f;

    private float m_FireInterval;
    private float m_Speed;
    private float m_Time;
    private float m_RotationSpeed;
    private float m_FireAngle;

    /// <summary>
    /// Set by StartFire and StopFire, and checked by Update each frame.
    /// </summary>
    public bool isInFire
    {
        get;
        private set;
    }

    void Awake()
    {
        m_ProjectileController = GetComponent<ProjectileController>();
    }
    public void SetValue(float speed, float fireInterval)
    {
        m_FireInterval = fireInterval;
        m_Speed = speed;
    }

    public void SetValue(float startAngleDegree)
    {
        this.startAngleDegree = startAngleDegree;
    }

    void Update()
    {
        if (isInFire == false) return;

        m_Time += Time.deltaTime;
        // Subtracting the interval, rather than resetting to zero, keeps the leftover time. At
        // most one volley fires per frame, even after a long frame.
        if (m_Time > m_FireInterval)
        {
            m_Time -= m_FireInterval;
            FireOneShot();
        }
    }

    public void StopFire()
    {
        isInFire = false;
    }
    public void StartFire()
    {
        // Seeding the timer with a full interval makes the first Update with a positive deltaTime
        // fire straight away. The phase and the angle restart from the configured start.
        m_SineWaveRadian = 0.0f;
        m_FireAngle = startAngleDegree;
        isInFire = true;
        m_Time = this.m_FireInterval;
    }

    public void SetValue(float speed, float fireInterval, float sineWaveRadianSpeed, float sineWaveMaxAngleDegree)
    {
        m_Speed = speed;
        m_FireInterval = fireInterval;

        this.sineWaveRadianSpeed = sineWaveRadianSpeed;
        this.sineWaveMaxAngleDegree = sineWaveMaxAngleDegree;
    }
    void FireOneShot()
    {
        for (int i = 0; i < attackPositionArray.Length; i++)
        {
            // Every attack position fires in the same volley, with the same angle.
            m_ProjectileController.StartProjectile(nameObject.name, attackPositionArray[i].position, m_FireAngle, m_Speed, m_RotationSpeed, true, 0.0f, true, false);
        }
        if (useSineWave == true)
        {
            m_SineWaveRadian += sineWaveRadianSpeed;
            // The angle stays within plus or minus sineWaveMaxAngleDegree of the start angle. For
            // example, with the defaults the phase is 0.6 after the first volley, and sin(0.6) ≈
            // 0.565 gives -90 + 5.65 = -84.35 degrees.
            m_FireAngle = this.startAngleDegree + Mathf.Sin(m_SineWaveRadian) * sineWaveMaxAngleDegree;

            // Wrapping by 2PI leaves the sine value unchanged while keeping the phase small.
            if (m_SineWaveRadian > sineWaveValueCutter)
            {
                m_SineWaveRadian -= sineWaveValueCutter;
            }
        }
    }
}
