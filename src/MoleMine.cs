/*
 * A ChickenBomb variant that moves in a straight line once fired and drops trail objects through
 * MoleMineController after set distances. When its life distance runs out it dies, and its
 * StartExplosion spawns one pooled big circle explosion.
 */
using UnityEngine;

public class MoleMine : ChickenBomb {

	public GameObject moleMineExplosionObject; 

	MoleMineController m_MoleMineController;

	float m_TrailTimer;
	const float k_TrailInterval = 0.4F;
	
	protected override void Awake()
	{
		base.Awake();

		// Preloads one explosion instance in the ExplosionManager pool for this mine's
		// StartExplosion.
		SceneSingleton<ExplosionManager>.Instance.Load(moleMineExplosionObject, 1, true);
	}
	
	public override void Init(Vector3 direction, int newDamage, 
	                          float explosionMoveSpeed, float explosionLifeTime, float lifeDistance, 
	                          float speed, string weaponId, float minCoolTime)
	{
		base.Init(direction, newDamage, explosionMoveSpeed, explosionLifeTime, lifeDistance, speed, weaponId, minCoolTime);

		m_TrailTimer = 0;

		// The controller is looked up once on a parent and cached for later Init calls on the same
		// pooled object.
		if (m_MoleMineController == null) {
			m_MoleMineController = GetComponentInParent<MoleMineController>();
		}
		
		// Places the first trail piece at the launch point.
		m_MoleMineController.StartMoleTrail(transform.position);
	}
	
	protected override void Update()
	{
		// The cooldown keeps counting down even before the mine is fired.
		m_MinCoolTime -= Time.deltaTime;
		
		if (!m_IsFire)
			return;
			
		transform.Translate(m_Direction * m_Speed * Time.deltaTime);
		
		m_LifeDistance -= m_Speed * Time.deltaTime;
		
		if (m_LifeDistance <= 0) {
			StartDie();
			
		} else {
			// This counts distance travelled, not time. At speed 2 a trail piece appears about
			// every 0.2 s. Resetting to 0 throws away the overshoot past 0.4.
			m_TrailTimer += m_Speed * Time.deltaTime;
			
			if (m_TrailTimer > k_TrailInterval) {
				m_TrailTimer = 0;
				
				m_MoleMineController.StartMoleTrail(transform.position);
			}
		}
	}
	
	
	protected override void StartExplosion()
	{
		if ( m_IsDead )
			return;
		
		m_IsDead = true;
		WeaponManager.primaryBombId ++;
		PlayExplosionSound();

		BigCircleExplosion bigCircleExplosion = SceneSingleton<ExplosionManager>.Instance
			.StartExplosion(moleMineExplosionObject.name, transform.position)
			.GetComponent<BigCircleExplosion>();

		// The explosion gets the bomb id that was just taken from the shared counter.
		bigCircleExplosion.Init(m_Damage, WeaponManager.primaryBombId, m_WeaponId);

		SceneSingleton<CameraManager>.Instance.Shake (0.3f, k_TrailInterval, 0.017f, true);
	}
}
