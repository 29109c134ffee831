/*
 * Flies a grenade from the launch point along a given angle, slowing under drag while its child
 * sprite hops in up to three shrinking bounces. It explodes after explosionTime seconds or on
 * touching any trigger other than the boundary. m_Fire and m_Hit gate Update and trigger handling,
 * so a grenade that is flying or exploding ignores a new Init. The explosion coroutine starts a
 * central circle explosion plus explosionCount scattered ones, all with one bomb id, then
 * OnDisable resets the flags.
 */
using System.Collections;
using UnityEngine;

public class JetSkiGrenade : SecondaryWeaponObject
{
	public GameObject projectile;
	public float explosionRadius = 0.3f;
	public float explosionInterval = 0.1f;
	public int explosionCount = 4;
	public float explosionTime = 1f; //로켓 유지 시간.
	public float speed = 8.0f;
	public float heightSpeed = 1.1f;
    #region Private Field

    private int m_Damage;
    private bool m_Fire;
    private bool m_Hit;
    private float m_FireTimer;
    private float m_HeightSpeed;
    private float m_Speed;
    private int m_IndexOfBounce;
    private Vector3 m_Direction;


    private const float k_Gravility = 9.8f;


    private const float k_ProjectileStartPositionY = 0.3f;
	private const float k_CameraShakeMagnitude = 0.4f;
	private const float k_CameraShakeTime = 0.3f;
	private const float k_MaximumBounce = 3.0f;
	#endregion

	#region Public Method

	#region berfore 
	public void Init(int damage, string weaponId, float angle = 0f)
	{
		if (m_Fire || m_Hit)
		{
			return;
		}

		Init(weaponId);
		StopAllCoroutines();
		m_Fire = true;
		m_Hit = false;
		m_Damage = damage;
		m_FireTimer = 0f;
		m_IndexOfBounce = 0;
        m_HeightSpeed = heightSpeed;
        m_Speed = speed;
        // A unit vector in the XY plane: angle 90 gives (0, 1, 0), straight up, and 45 gives about
        // (0.71, 0.71, 0).
        m_Direction = new Vector3 (Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0);

        projectile.gameObject.SetActive(true);
		projectile.transform.rotation = Quaternion.Euler (Vector3.forward * angle);
		projectile.transform.localPosition = Vector3.up * k_ProjectileStartPositionY;
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (!m_Fire)
		{
			return;
		}

		if  (other.isActiveAndEnabled)
		{
			if (other.CompareTag("ProjectileBoundary"))
			{
				OnDisable();
			}
			else
			{
				HitToTarget();
			}
		}
	}

	private void HitToTarget()
	{
		m_Fire = false;
		m_Hit = true;

		SceneSingleton<CameraManager>.Instance.Shake(k_CameraShakeTime, k_CameraShakeMagnitude, 0.017f, true);
		// Pre-incrementing the shared static counter gives this grenade's explosions an id that
		// differs from the ids of earlier grenades.
		WeaponManager.secondaryBombId++;
		projectile.gameObject.SetActive(false);

		StartCoroutine(StartExplosion(WeaponManager.secondaryBombId));
	}

	private IEnumerator StartExplosion(int bombId)
	{
		PlayExplosionSound();
		Vector2 position = this.transform.position;
		SceneSingleton<ExplosionManager>.Instance.StartCircleExplosion(position, m_Damage, bombId, m_WeaponId);

		Vector2 v;
		float angle, distance;
		for (int index = 0; index < explosionCount; index++)
		{
			// Angles span only 0 to π, so the offsets land in the upper half-disc of radius
			// explosionRadius. With the defaults there are five explosions, and OnDisable runs 0.4
			// s after the first.
			angle = Random.value * Mathf.PI;
			distance = Random.value * explosionRadius;

			v.x = Mathf.Cos(angle) * distance;
			v.y = Mathf.Sin(angle) * distance;

			SceneSingleton<ExplosionManager>.Instance.StartCircleExplosion(v + position, m_Damage, bombId, m_WeaponId);
			yield return new WaitForSeconds(explosionInterval);
		}

		OnDisable();
	}

	private void Update()
	{
		if (!m_Fire || m_Hit)
		{
			return;
		}

		// Caps each step at 0.1 s, so one long frame moves the grenade or changes its height speed
		// by at most a tenth of a second's worth.
		float deltaTime = Mathf.Min(0.1f, Time.deltaTime);
        m_FireTimer += deltaTime;

        if (m_FireTimer >= explosionTime)
		{
			HitToTarget();
		}
		else
		{
			//forward
			if (m_Speed > 0.05f)
			{
				transform.Translate(m_Direction * m_Speed * deltaTime);
                // This drag depends on frame length: at the 0.1 s cap the speed is multiplied by
                // 0.7 (8 → 5.6), and movement stops once it reaches 0.05 or less.
                m_Speed *= 1.0f - 3.0f * deltaTime;
			}

			//jump
			if (m_IndexOfBounce < k_MaximumBounce)
			{
				projectile.transform.localPosition += Vector3.up * m_HeightSpeed * deltaTime;
				m_HeightSpeed -= k_Gravility * deltaTime;

				if (projectile.transform.localPosition.y <= 0f)
				{
					m_IndexOfBounce++;
					projectile.transform.localPosition = Vector3.zero;

                    // On touchdown the height speed is negative. Adding 1.4 times its size leaves
                    // 0.4 of it pointing up (-1.5 becomes 0.6), so each hop is lower.
                    float h = Mathf.Abs(m_HeightSpeed);
                    m_HeightSpeed += h * 1.4f;
                }
			}
		}
	}

	/// <summary>
	/// Unity also calls this when the object is deactivated, and clearing both flags here is what
	/// lets Init arm the grenade again.
	/// </summary>
	private void OnDisable()
	{
		StopAllCoroutines();
		m_Fire = false;
		m_Hit = false;

		OnDeactive();
	}
    #endregion
    #endregion
}
