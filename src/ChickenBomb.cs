/*
 * A fired projectile bomb that travels in a straight line at m_Speed until it has covered
 * m_LifeDistance or collides with an active object. It then explodes into four moving explosions
 * heading at 0, 90, 180 and 270 degrees, all sharing one bomb id. On deactivation it asks
 * WeaponManager to restore a shot after whatever is left of the minimum cool time.
 */
using UnityEngine;

public class ChickenBomb : PrimaryWeaponObject
{
	public AudioClip moveClip;

	protected Animator m_Animator;
	protected float m_LifeDistance;
	protected bool m_IsFire;
	protected Vector3 m_Direction;
    protected float m_MinCoolTime;

    protected float m_Speed = 0.5f;
    protected float m_ExplosionMoveSpeed = 1.5f;
    protected float m_ExplosionLifeTime = 1f;

    void OnCollisionEnter2D(Collision2D coll)
	{
		// Only a fired bomb reacts to collisions.
		if (m_IsFire == false)
		{
			return;
		}

		var hitObject = coll.transform.GetComponentInParent<BaseObject>();
		if (hitObject != null && hitObject.isActiveAndEnabled)
		{
            // Hitting a projectile boundary removes the bomb without an explosion.
            if (coll.gameObject.CompareTag("ProjectileBoundary"))
            {
                OnDeactive();
                return;
            }

			StartDie();
		}
	}
	
	protected override void Awake()
	{
		base.Awake();
		m_Animator = GetComponent<Animator>();
	}
	
	public virtual void Init(Vector3 direction, int newDamage, float explosionMoveSpeed, float explosionLifeTime, float lifeDistance, float speed,string weaponId, float minCoolTime)
    {
        m_Damage = newDamage;
        m_ExplosionMoveSpeed = explosionMoveSpeed;
        m_ExplosionLifeTime = explosionLifeTime;

        m_Speed = speed;
        m_IsFire = true;
        m_Direction = direction;
        m_LifeDistance = lifeDistance;
        m_MinCoolTime = minCoolTime;

        if (m_Animator != null)
        {
            m_Animator.SetFloat(MetaData.DirXHash, m_Direction.x);
            m_Animator.SetFloat(MetaData.DirYHash, m_Direction.y);
        }

		SoundManager.Instance.PlayEffectLoop(moveClip);
        Init(weaponId);
    }

	protected virtual void Update()
	{
        // Counts down even after firing stops, so by OnDeactive it holds the cool time still left.
        // For example, minCoolTime 2 and a 0.5 second flight pass 1.5, and a long flight can make
        // it negative.
        m_MinCoolTime -= Time.deltaTime;

		if (m_IsFire == false)
		{
			return;
		}

		transform.Translate(m_Direction * m_Speed * Time.deltaTime);
		// The distance left drops by the same amount the bomb moved, so the bomb dies once its
		// total travel reaches lifeDistance.
		m_LifeDistance -= (m_Speed * Time.deltaTime);
		
		if (m_LifeDistance <= 0)
		{
			StartDie();
		}
	}
	
	public override void OnDeactive()
	{	
		SceneSingleton<WeaponManager>.Instance.SetPlayerAndBombCollided(false);
		
		SoundManager.Instance.StopEffectLoop();		
		m_IsFire = false;
		gameObject.SetActive(false);
        SceneSingleton<WeaponManager>.Instance.IncreaseBombRemainCount(m_MinCoolTime);
	}
	
	protected virtual void StartExplosion()
	{
		if (m_IsDead)
		{
			return;
		}
		
		m_IsDead = true;
		
		// Incremented once and then read by all four explosions, so they share the id.
		++WeaponManager.primaryBombId;
		PlayExplosionSound();
		
		SceneSingleton<ExplosionManager>.Instance.StartMovingExplosion(transform.position, 0f, m_ExplosionMoveSpeed, m_ExplosionLifeTime, m_Damage , WeaponManager.primaryBombId, m_WeaponId);
		SceneSingleton<ExplosionManager>.Instance.StartMovingExplosion(transform.position, 90f, m_ExplosionMoveSpeed, m_ExplosionLifeTime, m_Damage , WeaponManager.primaryBombId, m_WeaponId);
		SceneSingleton<ExplosionManager>.Instance.StartMovingExplosion(transform.position, 180f, m_ExplosionMoveSpeed, m_ExplosionLifeTime, m_Damage , WeaponManager.primaryBombId, m_WeaponId);
		SceneSingleton<ExplosionManager>.Instance.StartMovingExplosion(transform.position, 270f, m_ExplosionMoveSpeed, m_ExplosionLifeTime, m_Damage , WeaponManager.primaryBombId, m_WeaponId);
		
		SceneSingleton<CameraManager>.Instance.Shake(0.3f, 0.4f, 0.017f);
	}
	
	protected override void StartDie()
	{
		base.StartDie();
		SoundManager.Instance.StopEffectLoop();
		StartExplosion();
		
		OnDeactive();
	}
}
