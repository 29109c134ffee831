/*
 * Moves a fired rocket along its local up axis at a speed that starts at pullBackForce and rises
 * by accelation each second. On the first trigger contact it hits the touched object, hides the
 * rocket and runs StartExplosion, which sets off one big blast, waits half a second, then sets off
 * explosionCount smaller ones before OnDisable resets the flags.
 */
using System.Collections;
using UnityEngine;


[RequireComponent(typeof(Rigidbody2D))]
public class Bazooka : SecondaryWeaponObject
{
    public float explosionRadius = 2f;
    public float explosionInterval = 0.1f;
    public int explosionCount = 7;
    public float accelation = 0.1f;
    public float pullBackForce = -0.5f;
    public GameObject projectile;

    float m_CurSpeed;
    Vector3 m_Velocity;

    bool m_IsFire;
    bool m_IsActive;

    int damage;

    public void Init(int damage,string weaponId)
    {
        if (m_IsFire || m_IsActive)
            return;
        
        Init(weaponId);
        StopAllCoroutines();
        
        m_IsFire = true;
        m_IsActive = false;
        this.damage = damage;
        
        projectile.gameObject.SetActive(true);

        m_Velocity = Vector3.zero;
        // Starting from a negative speed makes the rocket slide back first: with the defaults,
        // -0.5 plus 0.1 per second reaches zero after 5 seconds.
        m_CurSpeed = pullBackForce;
    }
    
    void OnTriggerEnter2D(Collider2D other)
    {
        if(!m_IsFire) return;
        if (other.isActiveAndEnabled)
        {
            if (other.CompareTag("ProjectileBoundary"))
            {
                OnDisable();
                return;
            }

            // Switching the flags first stops Update and further triggers, so only the first
            // contact explodes.
            m_IsFire = false;
            m_IsActive = true;

            SceneSingleton<CameraManager>.Instance.Shake(1.5f,1.5f, 0.017f);

            // New id shared by the direct hit and every blast of this explosion.
            WeaponManager.secondaryBombId++;
 
            BaseObject monster = other.GetComponentInParent<BaseObject>();           
            // A collider with no BaseObject parent takes no hit, but the rocket still explodes on it.
            if(monster != null)
                monster.OnHit(new HitInfo(damage,transform.position, Vector3.up, 5f, WeaponManager.secondaryBombId,m_WeaponId));

            projectile.gameObject.SetActive(false);
            
            StartCoroutine(StartExplosion(WeaponManager.secondaryBombId));
        }
    }

    void OnDisable()
    {
        StopAllCoroutines();
        m_IsFire = false;
        m_IsActive = false;
        OnDeactive();
    }

    IEnumerator StartExplosion(int bombId)
    {
        PlayExplosionSound();
        
        Vector2 position = transform.position;
        
        SceneSingleton<ExplosionManager>.Instance.StartBigCircleExplosion(position, damage, bombId, m_WeaponId);
        
        yield return new WaitForSeconds(0.5f);
        
        Vector2 randomPosition;
        float angle, dis;
        for (int i = 0; i < explosionCount; i++)
        {
            // Angles in 0..π keep the follow-up blasts on or above the impact point, up to
            // explosionRadius away.
            angle = Random.value * Mathf.PI;
            dis = Random.value * explosionRadius;

            randomPosition.x = Mathf.Cos(angle) * dis;
            randomPosition.y = Mathf.Sin(angle) * dis;
            
            SceneSingleton<ExplosionManager>.Instance.StartCircleExplosion(randomPosition + position, damage, bombId, m_WeaponId);
            
            yield return new WaitForSeconds(explosionInterval);
        }
        
        OnDisable();
    }

    void Update()
    {
        if(!m_IsFire) return;
        
        m_CurSpeed += accelation * Time.deltaTime;
        // m_CurSpeed is per second; multiplying by deltaTime gives this frame's step, which
        // Translate applies in local space.
        m_Velocity.y = m_CurSpeed * Time.deltaTime;
        transform.Translate(m_Velocity);

        // A rocket that climbs past world y 50 without hitting anything is switched off.
        if (transform.position.y > 50)
        {
            OnDisable();
        }
    }
}
