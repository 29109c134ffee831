/*
 * Simulates one thrown bomb from launch to blast. Init arms it, and Update moves the root forward
 * while a projectile child rises and falls. Landing, or touching a non-boundary trigger, calls
 * HitToTarget, which starts StartExplosion with a new shared id. StartExplosion ends in OnDisable,
 * which clears the two flags: in flight (m_FireInterrupt) and exploding (m_ExplosionEnd). Init is
 * refused unless both flags are false.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class PitchingMachineBomb : SecondaryWeaponObject
{
    public float explosionRadius = 0.3f; // 설치 후 폭파 범위
    public float explosionInterval = 0.1f; // 설치 후 폭파 간격
    public int explosionCount = 4; // 설치 후 폭파 횟수

    public float heightSpeed = 1.1f;
    public GameObject projectile; // 투사체 오브젝트

    int m_BombDamage; // 폭탄 데미지
    bool m_FireInterrupt; // 폭발 인터럽트
    bool m_ExplosionEnd; // 폭발 끝 

    /// <summary>
    /// Vertical speed of the projectile child; it starts at heightSpeed and loses m_Gravity per
    /// second, so it turns negative after the apex.
    /// </summary>
    float m_Height;
    float m_SpeedDecay = 3;
    float m_Gravity = 9.8f;

    /// <summary>
    /// Starting local height of the projectile child above the root; the bomb lands when that
    /// height reaches zero.
    /// </summary>
    float m_LifeCycle = 0.3f;
    float m_MoveSpeed; 

    void Update()
    {
        if (m_FireInterrupt)
        {
            if (false == m_ExplosionEnd)
            {
                // Forward speed is multiplied by (1 - 3·deltaTime) each frame, roughly e^(-3t),
                // and the root stops moving once it is 0.2 or below.
                if (m_MoveSpeed > 0.2f)
                {
                    transform.Translate(Vector3.up * m_MoveSpeed * Time.deltaTime);
                    m_MoveSpeed *= (1 - m_SpeedDecay * Time.deltaTime);
                }

                projectile.transform.localPosition += Vector3.up * m_Height * Time.deltaTime;
                m_Height -= m_Gravity * Time.deltaTime;
                

                // With the defaults (start 0.3, upward speed 1.1, gravity 9.8) the child peaks
                // near 0.36 and lands after about 0.38 s, depending on frame steps.
                if (projectile.transform.localPosition.y <= 0)
                {
                    HitToTarget();
                }
            }
        }
    }
    IEnumerator StartExplosion(int bombId)
    {
        PlayExplosionSound();

        Vector2 centerPos = transform.position;
        // The explosion carries this bomb's weapon id, as every explosion's hit does.
        SceneSingleton<ExplosionManager>.Instance.StartCircleExplosion(centerPos, m_BombDamage, bombId, m_WeaponId);

        // 랜덤 위치에 폭탄 추가 설치 
        Vector2 explosionDestPos = Vector2.zero;

        for (int i = 0; i < explosionCount; i++)
        {
            // Angles from 0 to π give a non-negative sine, so every extra blast sits at or above
            // the center.
            float randomAngle = Random.value * Mathf.PI; // 호도법 0 ~ 파이
            float randomDist = Random.value * explosionRadius; // 반지름 범위 
            explosionDestPos.x = Mathf.Cos(randomAngle) * randomDist;
            explosionDestPos.y = Mathf.Sin(randomAngle) * randomDist;
            SceneSingleton<ExplosionManager>.Instance.StartCircleExplosion(explosionDestPos + centerPos, m_BombDamage, bombId, m_WeaponId);
            // With the defaults the center blast and the first extra blast go off together, the
            // rest follow 0.1 s apart, and the bomb resets 0.4 s after landing.
            yield return new WaitForSeconds(explosionInterval);
        }

        OnDisable();
    }

    /// <summary>
    /// Runs when Unity disables the object and is also called directly; clearing both flags lets
    /// Init accept this bomb again.
    /// </summary>
    private void OnDisable()
    {
        StopAllCoroutines();
        m_FireInterrupt = false;
        m_ExplosionEnd = false;
        OnDeactive();
    }

    public void Init(float speed, int damage, string weaponId)
    {
        if (m_FireInterrupt || m_ExplosionEnd)
            return;

        Init(weaponId);

        StopAllCoroutines();
        m_FireInterrupt = true;
        m_ExplosionEnd = false;
        m_BombDamage = damage;
        m_Height = heightSpeed;
        m_MoveSpeed = speed;
        projectile.gameObject.SetActive(true);
        projectile.transform.localPosition = Vector3.up * m_LifeCycle;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (false == m_FireInterrupt)
        {
            return;
        }

        if (other.isActiveAndEnabled)
        {
            // A boundary ends the bomb with no explosion.
            if (other.CompareTag("ProjectileBoundary"))
            {
                OnDisable();
                return;
            }
            HitToTarget();
        }
    }

    void HitToTarget()
    {
        m_FireInterrupt = false;
        m_ExplosionEnd = true;

        // 카메라 Shake 실행
        SceneSingleton<CameraManager>.Instance.Shake(0.3f, 0.4f);

        // One id is taken from the shared static counter here and passed to every blast of this
        // bomb.
        WeaponManager.secondaryBombId++;
        projectile.gameObject.SetActive(false);
        StartCoroutine(StartExplosion(WeaponManager.secondaryBombId));
    }
}
