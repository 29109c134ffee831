/*
 * Fires rings of projectiles from an attack point through the required ProjectileController,
 * spacing the shots evenly over a full turn. One of the Init overloads must run first. It stores
 * the attack transform through SetValue, caps the speed at k_MaxSpeed and turns the shot count
 * into the angle step m_InternalAngle. Attack, Attack_Middle and AttackOneShot(float) then walk
 * that step. Attack_Interval and Attack_MiddleInterval repeat whole rings over time with Invoke,
 * and Init, StopFire and OnDisable cancel those pending calls. The animation event methods change
 * the start angle, turn on scaling or clear projectiles between shots.
 */
using UnityEngine;

[RequireComponent(typeof(ProjectileController))]
public class CircleProjectiles : MonoBehaviour {

    public GameObject nameObject;
    public float fireRadius;

    public bool useFixedAttackPosition = false;

    ProjectileController projectileController;
    Transform attackTransform;
    Vector3 fixedPosition;

    /// <summary>
    /// Sets x and y of each projectile, but only in AttackOneShot(float) and only while m_isResize
    /// is on.
    /// </summary>
    float scale = 1f;

    float m_RotationSpeed = 360f;
    float m_FireSpeed;
    bool m_isResize = false;

    float m_Angle;
    float m_AttackInterval = 0.5f;

    /// <summary>
    /// Degrees between neighbouring shots, set by Init as 360 / count and never below
    /// k_MinAngleInterval.
    /// </summary>
    float m_InternalAngle;

    bool m_IsLookDirectionAtStart;

    const float k_MaxSpeed = 10f;
    /// <summary>
    /// With a 12 degree floor, a ring made through Init holds at most 30 shots.
    /// </summary>
    const float k_MinAngleInterval = 12f;

    void Awake()
    {
        projectileController = GetComponent<ProjectileController>();
    }

    void OnDisable()
    {
        CancelInvoke();
    }

    /// <summary>
    /// 실행
    /// </summary>
    public void Attack()
    {
        // Unless the position is pinned, shots start from the attack transform's current position,
        // so Init or SetValue must have set attackTransform.
        if (useFixedAttackPosition == false)
            fixedPosition = attackTransform.position;
        
        if (fireRadius != 0f)
        {
            // Steps from m_Angle through one full turn; with m_Angle 10 and step 45 the shots go
            // at 10, 55, ... 325, eight in all.
            for (float angle = m_Angle; angle < 360f + m_Angle; angle += m_InternalAngle)
            {
                // Each shot starts fireRadius away from the centre along its own angle, so the
                // ring begins already spread out.
                projectileController.StartProjectile(nameObject.name, fixedPosition + Utils.AngleToDirectionVector3(angle) * fireRadius, angle, m_FireSpeed, m_RotationSpeed, false, 0f, m_IsLookDirectionAtStart);
            }
        }
        else
        {
            for (float angle = m_Angle; angle < 360f + m_Angle; angle += m_InternalAngle)
            {
                projectileController.StartProjectile(nameObject.name, fixedPosition, angle, m_FireSpeed, m_RotationSpeed, false, 0f, m_IsLookDirectionAtStart);
            }
        }
    }

    public void AttackOneShot(float speed)
    {
        if (useFixedAttackPosition == false)
            fixedPosition = attackTransform.position;

        Projectile projectile;

        if (fireRadius != 0f)
        {
            for (float angle = m_Angle; angle < 360f + m_Angle; angle += m_InternalAngle)
            {
                projectile = projectileController.StartProjectile(nameObject.name, fixedPosition + Utils.AngleToDirectionVector3(angle) * fireRadius, angle, speed, m_RotationSpeed, false, 0f, m_IsLookDirectionAtStart);

                // Scale is applied after spawning, to the projectile that StartProjectile
                // returned.
                if (m_isResize)
                {
                    projectile.transform.localScale = new Vector3(scale, scale, 1);
                }
            }
        }
        else
        {
            for (float angle = m_Angle; angle < 360f + m_Angle; angle += m_InternalAngle)
            {
                projectile = projectileController.StartProjectile(nameObject.name, fixedPosition, angle, speed, m_RotationSpeed, false, 0f, m_IsLookDirectionAtStart);

                if (m_isResize)
                {
                    projectile.transform.localScale = new Vector3(scale, scale, 1);
                }

            }
        }
    }

    public void AttackOneShot(int count)
    {
        if (useFixedAttackPosition == false)
            fixedPosition = attackTransform.position;

        // Ignores m_Angle, fireRadius and the 12 degree floor; count 4 gives a step of 90 and
        // shots at -90, 0, 90 and 180.
        float angleInternal = 360f / count;
        for (float i = -90; i < 270; i += angleInternal)
            projectileController.StartProjectile(nameObject.name, fixedPosition, i, m_FireSpeed, m_RotationSpeed, false, 0f, m_IsLookDirectionAtStart); ;
    }

    public void AttackOneShot(int count, float speed)
    {
        if (useFixedAttackPosition == false)
            fixedPosition = attackTransform.position;

        float angleInternal = 360f / count;
        for (float i = -90; i < 270; i += angleInternal)
            projectileController.StartProjectile(nameObject.name, fixedPosition, i, speed, m_RotationSpeed, false, 0f, m_IsLookDirectionAtStart);
    }

    /// <summary>
    /// 실행
    /// </summary>
    public void Attack_Middle()
    {
        if (useFixedAttackPosition == false)
            fixedPosition = attackTransform.position;

        // Shifts the ring by half a step so its shots fall between those of Attack; with step 45
        // and m_Angle 0 they go at 22.5, 67.5 and so on.
        float half = m_InternalAngle * 0.5f;
        for (float angle = m_Angle + half; angle < 360f + m_Angle + half; angle += m_InternalAngle)
        {
            projectileController.StartProjectile(nameObject.name, fixedPosition, angle, m_FireSpeed, m_RotationSpeed, false, 0f, m_IsLookDirectionAtStart);
        }
    }

    public void Attack_Interval(int count)
    {
        // The first ring fires at once and ring i is scheduled m_AttackInterval * i seconds later;
        // count 3 with interval 0.5 fires at 0, 0.5 and 1.0 seconds.
        for (int i = 0; i < count; i++)
        {
            if (i == 0)
                Attack();
            else
            {
                Invoke("Attack", m_AttackInterval * i);
            }
        }
    }

    public void Attack_MiddleInterval(int count)
    {
        for (int i = 0; i < count; i++)
        {
            if (i == 0)
                Attack();
            else
            {
                // Odd rings use the half-step offset, so consecutive rings interleave.
                if (i % 2 == 0)
                    Invoke("Attack", m_AttackInterval * i);
                else
                {
                    Invoke("Attack_Middle", m_AttackInterval * i);
                }
            }
        }
    }

    /// <summary>
    /// Leaves m_isResize and scale unchanged, so a scale set earlier by SetDynamicScale keeps
    /// applying.
    /// </summary>
    public void Init(Transform attackTransform, float newSpeed, int newCount, float rotationSpeed, float attackInterval, float angle = 0f, bool isLookDirectionAtStart = false)
    {
        // Drops rings still pending from an earlier interval attack so they cannot fire with the
        // new settings.
        CancelInvoke();

        SetValue(attackTransform);
        m_FireSpeed = newSpeed;
        m_RotationSpeed = rotationSpeed;
        m_AttackInterval = attackInterval;
        m_Angle = angle;

        m_IsLookDirectionAtStart = isLookDirectionAtStart;

        if (m_FireSpeed > k_MaxSpeed)
        {
            m_FireSpeed = k_MaxSpeed;
            Debug.LogWarning("Exceed k_MaxSpeed.");
        }

        // newCount 8 gives 45 degrees; newCount 40 gives 9, which is raised to 12, so 30 shots
        // fire.
        m_InternalAngle = 360f / newCount;

        if (m_InternalAngle < k_MinAngleInterval)
        {
            m_InternalAngle = k_MinAngleInterval;
            Debug.LogWarning("Exceed k_MinAngleInterval.");
        }
    }

    public void Init(Transform attackTransform, float newSpeed, int newCount, float rotationSpeed, float attackInterval, float angle, bool isLookDirectionAtStart, bool isResize, float scale)
    {
        CancelInvoke();

        SetValue(attackTransform);
        m_FireSpeed = newSpeed;
        m_RotationSpeed = rotationSpeed;
        m_AttackInterval = attackInterval;
        m_Angle = angle;

        m_IsLookDirectionAtStart = isLookDirectionAtStart;

        // This overload switches resizing on or off as isResize asks.
        m_isResize = isResize;
        this.scale = scale;

        if (m_FireSpeed > k_MaxSpeed)
        {
            m_FireSpeed = k_MaxSpeed;
            Debug.LogWarning("Exceed k_MaxSpeed.");
        }

        m_InternalAngle = 360f / newCount;

        if (m_InternalAngle < k_MinAngleInterval)
        {
            m_InternalAngle = k_MinAngleInterval;
            Debug.LogWarning("Exceed k_MinAngleInterval.");
        }
    }

    /// <summary>
    /// Makes the same projectileController.Init() call as RemoveAllProjectiles.
    /// </summary>
    public void Init()
    {
        projectileController.Init();
    }

    public void StopFire()
    {
        CancelInvoke();
    }

    public void SetValue(Transform attackTransform)
    {
        this.attackTransform = attackTransform;

        // A null transform is still stored, and fixedPosition keeps its previous value.
        if (this.attackTransform != null)
        {
            fixedPosition = this.attackTransform.position;
        }
    }

    #region animation event method
    public void SetAngle(float angle)
    {
        this.m_Angle = angle;
    }

    /// <summary>
    /// Turns resizing on for later AttackOneShot(float) calls; among the shown methods, only the
    /// Init overload that takes isResize turns it off again.
    /// </summary>
    public void SetDynamicScale(float scale)
    {
        // 발사체 스케일 조정.
        m_isResize = true;
        this.scale = scale;
    }

    public void RemoveAllProjectiles()
    {
        projectileController.Init();
    }
    #endregion
}
