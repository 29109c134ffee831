/*
 * Drives one fired grenade from launch to blast: Init arms it, then Update slides the root forward
 * with decaying speed while the child projectile hops up and down to fake an arc, and after the
 * first landing a short fuse runs. When the fuse ends or a trigger is touched, HitToTarget hides
 * the projectile and StartExplosion sets off a chain of blasts, after which OnDisable clears both
 * flags so the object can be armed again. isFire means in flight; isActive means exploding.
 */
using System.Collections;
using UnityEngine;

public class AutoGrenade : SecondaryWeaponObject
{
    public GameObject projectile;
    public bool useSmallExplosion;
    private int damage;
    private bool isFire, isActive;
    private float curSpeed;
    private float h_speed;
    private float r_speed;
    private int bounceCount;
    private float curLifeTime;
    /// <summary>
    /// Per-second decay of forward speed: each frame the speed is multiplied by 1 - th*dt, so at dt
    /// 0.02 it keeps 94% per frame.
    /// </summary>
    private float th = 3f;
    /// <summary>
    /// Per-second decay of spin speed, applied the same way once the grenade has landed.
    /// </summary>
    private float casting = 0.6f;
    /// <summary>
    /// Share of the downward hop speed turned into upward speed on each landing.
    /// </summary>
    private float bounce = 0.4f;
    private float deceleration = 4f;
    private float gravity = 9.8f;
    private float yPos = 0.3f;
    public float explosionRadius = 0.3f;
    public float explosionInterval = 0.1f;
    public int explosionCount = 4;
    public float speed = 8f;
    public float heightSpeed = 1.1f;
    public float rotateSpeed = 720f;
    public float lifeTime = 0.5f;
    
    void OnDisable()
    {
        StopAllCoroutines();
        isFire = false;
        isActive = false;
        OnDeactive();
    }
    
    void OnTriggerEnter2D(Collider2D other)
    {
        // Only a flying grenade reacts; contacts during the explosion chain are ignored.
        if(!isFire) return;
        if (other.isActiveAndEnabled)
        {
            if (other.CompareTag("ProjectileBoundary"))
            {
                OnDisable();
                return;
            }
            HitToTarget();
        }
    }
    
    public void Init(int damage, string weaponId) {
        // Re-arming is refused while the grenade is still flying or exploding.
        if(isFire || isActive) return;
        Init(weaponId);
        StopAllCoroutines();
        isFire = true;
        isActive = false;
        this.damage = damage;
        curLifeTime = lifeTime;
        bounceCount = 0;
        h_speed = heightSpeed;
        // Random spin in either direction, up to rotateSpeed degrees per second.
        r_speed = rotateSpeed * Random.Range(-1f, 1f);
        curSpeed = speed;
        projectile.gameObject.SetActive(true);
        projectile.transform.rotation = Quaternion.Euler(Vector3.zero);
        projectile.transform.localPosition = Vector3.up * yPos;
    }

    void Update()
    {
        if(!isFire || isActive) return;
        if(curSpeed > 0.2f)
        {
            transform.Translate(Vector3.up * curSpeed * Time.deltaTime);
            curSpeed *= 1-th*Time.deltaTime;
        }
        // After four landings the vertical hop stops and the projectile stays at the height of
        // zero it was last reset to.
        if(bounceCount < 4)
        {
            projectile.transform.localPosition += Vector3.up * h_speed * Time.deltaTime;
            h_speed -= gravity * Time.deltaTime;
            if(projectile.transform.localPosition.y <= 0)
            {
                bounceCount++;
                projectile.transform.localPosition = Vector3.zero;
                float val = Mathf.Abs(h_speed);
                // On landing h_speed is negative; adding |h|*(1+bounce) flips it and keeps 40%, so
                // h = -2 becomes -2 + 2*1.4 = 0.8.
                h_speed += val * (1+bounce);
            }
        }
        // Spin slowdown and the fuse run only after the first landing, so lifeTime counts from
        // that moment.
        if(bounceCount > 0)
        {
            r_speed *= 1-casting*Time.deltaTime;
            projectile.transform.Rotate(Vector3.forward, r_speed * Time.deltaTime);
            curLifeTime -= Time.deltaTime;
            if(curLifeTime <= 0)
            {
                HitToTarget();
            }
        }
    }

    IEnumerator StartExplosion(int bombId)
    {
        PlayExplosionSound();
        Vector2 position = transform.position;
        
        if(useSmallExplosion)
            SceneSingleton<ExplosionManager>.Instance.StartSmallCircleExplosion(position, damage, bombId, m_WeaponId);
        else
            SceneSingleton<ExplosionManager>.Instance.StartCircleExplosion(position, damage, bombId, m_WeaponId);
        
        Vector2 randomPosition;
        float angle, dis;
        for (int i = 0; i < explosionCount; i++)
        {
            // The angle stays in 0..π, so each extra blast lands on or above the first one, up to
            // explosionRadius away.
            angle = Random.value * Mathf.PI;
            dis = Random.value * explosionRadius;

            randomPosition.x = Mathf.Cos(angle) * dis;
            randomPosition.y = Mathf.Sin(angle) * dis;
            
            if(useSmallExplosion)
                SceneSingleton<ExplosionManager>.Instance.StartSmallCircleExplosion(randomPosition + position, damage, bombId, m_WeaponId);
            else
                SceneSingleton<ExplosionManager>.Instance.StartCircleExplosion(randomPosition + position, damage, bombId, m_WeaponId);
            
            yield return new WaitForSeconds(explosionInterval);
        }
        
        // After the last delay the flags are reset so Init accepts this object again.
        OnDisable();
    }

    void HitToTarget()
    {
        // Clearing isFire and setting isActive stops Update and trigger handling at once, so the
        // grenade cannot explode twice.
        isFire = false;
        isActive = true;
        if(useSmallExplosion)
            SceneSingleton<CameraManager>.Instance.Shake(0.2f, 0.3f, 0.017f);
        else
            SceneSingleton<CameraManager>.Instance.Shake(0.3f, 0.4f, 0.017f);
        // The shared counter gives this blast a new id, passed to every explosion in its chain.
        WeaponManager.secondaryBombId++;
        projectile.gameObject.SetActive(false);
        StartCoroutine(StartExplosion(WeaponManager.secondaryBombId));
    }
}
