/*
 * A curtain emitter that Init configures. OnFire launches one projectile, or a fan of them,
 * through a ProjectileController, using nameObject's name as the type key. It damages the player
 * on contact and deactivates itself at a ProjectileBoundary.
 */
using UnityEngine;

public class HansCurtainBullet : MonoBehaviour
{
    public GameObject nameObject;
    ProjectileController m_ProjectileController;
    float m_FireAngle;
    float m_Speed;
    int m_SubBulletCount;
    float m_SubBulletMaxAngle;
    AudioClip m_FireClip;

    public void Init(ProjectileController projectileController, float fireAngle, float speed, int subBulletCount = 1, float subBulletMaxAngle = 10f, AudioClip fireClip = null)
    {
        m_ProjectileController = projectileController;
        m_FireAngle = fireAngle;
        m_Speed = speed;
        m_SubBulletCount = subBulletCount;
        m_SubBulletMaxAngle = subBulletMaxAngle;
        m_FireClip = fireClip;
    }

    public void OnFire()
    {
        SoundManager.Instance.PlayEffect(m_FireClip);
        // A count of 1 is handled separately, because the fan step below divides by count - 1.
        if (m_SubBulletCount == 1)
        {
            m_ProjectileController.StartProjectile(nameObject.name, transform.position, m_FireAngle, m_Speed, 0.0f, true, 0.0f, true, false);
        }
        else
        {
            float angle = m_FireAngle - m_SubBulletMaxAngle * 0.5f;
            for (int i = 0; i < m_SubBulletCount; i++)
            {
                // The fan is centred on m_FireAngle. At 90 degrees with a max angle of 10 and 3
                // sub-bullets, the shots go at 85, 90 and 95.
                m_ProjectileController.StartProjectile(nameObject.name, transform.position, angle + i * (m_SubBulletMaxAngle / (m_SubBulletCount - 1)), m_Speed, 0.0f, true, 0.0f, true, false);
            }
        }
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.isActiveAndEnabled && other.CompareTag("Player"))
        {
            BaseObject baseObject = other.GetComponentInParent<BaseObject>();
            if (baseObject != null)
            {
                // Sends a hit of 1000 from the bullet's position to the player's BaseObject.
                baseObject.OnHit(new HitInfo(1000, transform.position));
            }
        }
        if (other.CompareTag("ProjectileBoundary"))
        {
            OnDeactive();
            return;
        }
    }

    public void OnDeactive()
    {
        gameObject.SetActive(false);
    }
}
