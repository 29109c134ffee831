/*
 * A pooled bullet moves along its local up axis each frame and hits the first BaseObject it
 * touches. On a hit it passes a HitInfo to the target, and plays a random explosion clip only if
 * OnHit accepts the hit. It then spawns dust, adds a second effect on every fourth hit counted
 * across all bullets, and deactivates. It also deactivates at a ProjectileBoundary or above the
 * map.
 */
using UnityEngine;

public class JetSkiGunBullet : SecondaryWeaponObject
{
    private Vector3 m_Speed = Vector3.zero;
    private int m_Damage;
    private int m_BombId;
    
    /// <summary>
    /// Static, so the count is shared by all bullets: the 4th, 8th and 12th hits in total get the
    /// extra effect, whichever bullets score them.
    /// </summary>
    private static int m_HitCount = 0;
    
    protected override void PlayExplosionSound()
    {
        if (explosionClips.Length == 0)
        {
            return;
        }
        SoundManager.Instance.PlayEffect2(explosionClips[Random.Range(0, explosionClips.Length)]);
    }
    
    public void Init(int damage, float speed, int bombId, string weaponId)
    {
        Init(weaponId);
        
        m_Damage = damage;
        // Only y is set, so Translate moves the bullet along its local up axis.
        m_Speed.y = speed;
        m_BombId = bombId;
    }
    
	void OnTriggerEnter2D(Collider2D other)
	{
        if (other.isActiveAndEnabled)
        {
            if (other.CompareTag("ProjectileBoundary"))
            {
                OnDeactive();
                return;
            }

            // Colliders with no BaseObject in their parents and no boundary tag do not stop the
            // bullet.
            BaseObject baseObject = other.GetComponentInParent<BaseObject>();
            if (baseObject != null)
            {
                // The fourth value is speed times 0.1, so the controller's default bullet speed of
                // 10 gives 1.
                var hitInfo = new HitInfo(m_Damage, transform.position, Vector3.up, m_Speed.y * 0.1f, m_BombId, m_WeaponId, true, false);
                bool isValidHit = baseObject.OnHit(hitInfo);
                if (isValidHit)
                {
                    PlayExplosionSound();
                }
                SceneSingleton<ExplosionManager>.Instance.StartExplosion("ShootingHitDust", transform.position);
                m_HitCount++;
                if ((m_HitCount % 4) == 0)
                {
                    SceneSingleton<ExplosionManager>.Instance.StartExplosion("ShootingHitEffect", transform.position);
                }
                OnDeactive();
            }
        }
	}
	
	void Update()
	{
        Vector3 position = transform.position;
		// Deactivating above the map's top does not return early, so the bullet still moves once
		// on this frame.
		if (position.y > SceneSingleton<StageManager>.Instance.mapBounds.max.y)
        {
            OnDeactive();
        }
		
        transform.Translate(m_Speed * Time.deltaTime);
	}
}
