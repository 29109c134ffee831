/*
 * Fires single straight-moving projectiles through the ProjectileController on the same object,
 * playing fireClip on each shot. Init or SetValue must supply the attack transform, speed and life
 * distance before the StartFire overloads that rely on the stored transform. The other overloads
 * take an explicit position, transform or projectile name. Each StartFire passes the stored speed,
 * invincibility, life distance and lookDirectionAtStart, and returns the projectile the controller
 * reports.
 */
using UnityEngine;

[RequireComponent(typeof(ProjectileController))]
public class LinearProjectiles : MonoBehaviour
{
    public GameObject nameObject;
    public AudioClip fireClip;

    private ProjectileController m_ProjectileController;
    private Transform m_AttackTransform;
    private bool m_Invincible;
    private float m_Speed;
    private float m_LifeDistance;

    public bool lookDirectionAtStart = true;

    void Awake()
    {
        m_ProjectileController = GetComponent<ProjectileController>();
    }
    /// <summary>
    /// Forwards to the controller's Init.
    /// </summary>
    public void Reset()
    {
        m_ProjectileController.Init();
    }
    public void Init(Transform attackTransform, float newSpeed, float lifeDistance = 0.0f, bool invincible = false)
    {
        // Invincibility is set only here, so later SetValue calls keep the existing value.
        SetValue(attackTransform, newSpeed, lifeDistance);
        this.m_Invincible = invincible;
    }
    public void SetValue(Transform attackTransform, float newSpeed, float lifeDistance = 0.0f)
    {
        this.m_AttackTransform = attackTransform;
        this.m_Speed = newSpeed;
        this.m_LifeDistance = lifeDistance;
    }
    /// <summary>
    /// Changes only the life distance. The transform and speed stay as they were.
    /// </summary>
    public void SetValue(float lifeDistance)
    {
        this.m_LifeDistance = lifeDistance;
    }
    public Projectile StartFire(float angle, float rotationSpeed = 0)
    {
        SoundManager.Instance.PlayEffect(fireClip);

        // Launches from the stored attack transform's current position, so a moving transform
        // fires from wherever it is now.
        var b = m_ProjectileController.StartProjectile(nameObject.name, m_AttackTransform.position, angle, m_Speed, rotationSpeed, this.m_Invincible, this.m_LifeDistance, lookDirectionAtStart);
        return b;
    }
    public void SetSpeed(float newSpeed)
    {
        this.m_Speed = newSpeed;
    }
    public Projectile StartFire(Vector3 attackPosition, float angle, float rotationSpeed = 0)
    {
        SoundManager.Instance.PlayEffect(fireClip);

        // Uses the given world position instead of the stored transform.
        var b = m_ProjectileController.StartProjectile(nameObject.name, attackPosition, angle, m_Speed, rotationSpeed, this.m_Invincible, this.m_LifeDistance, lookDirectionAtStart);
        return b;
    }
    public Projectile StartFire(string projectileName, Transform attackTransform, float angle, float rotationSpeed = 0)
    {
        SoundManager.Instance.PlayEffect(fireClip);

        // The caller picks the projectile by name, so a different pooled projectile type can reuse
        // this component's speed and settings.
        var b = m_ProjectileController.StartProjectile(projectileName, attackTransform.position, angle, m_Speed, rotationSpeed, this.m_Invincible, this.m_LifeDistance, lookDirectionAtStart);
        return b;
    }
    public Projectile StartFire(Transform attackTransform, float angle, float rotationSpeed = 0)
    {
        SoundManager.Instance.PlayEffect(fireClip);

        var b = m_ProjectileController.StartProjectile(nameObject.name, attackTransform.position, angle, m_Speed, rotationSpeed, this.m_Invincible, this.m_LifeDistance, lookDirectionAtStart);
        return b;
    }
    public Projectile StartFireWithFireRadius(float angle, float fireRadius, float rotationSpeed = 0)
    {
        SoundManager.Instance.PlayEffect(fireClip);

        var fireRandomPosition = this.m_AttackTransform.position;
        // The spawn point is pushed out along the firing direction, scaled by fireRadius, so the
        // shot appears ahead of the attack point rather than on it.
        fireRandomPosition += Utils.AngleToDirectionVector3(angle) * fireRadius;
        var b = m_ProjectileController.StartProjectile(nameObject.name, fireRandomPosition, angle, m_Speed, rotationSpeed, this.m_Invincible, this.m_LifeDistance, lookDirectionAtStart);
        return b;
    }
    public void StopFire()
    {

    }
}
