/*
 * An enemy on the scrolling shooting map that drifts down with the map until it reaches
 * startMovePositionY, then either dashes or fires bursts of bullets before dashing. Its vertical
 * speed each frame depends on the state: dashing accelerates downward by dashAccel, other states
 * match the negative map speed, and nothing moves while the map speed is zero. On death it stops
 * invokes and coroutines, disables its body and physics, and plays explosions. A player collision
 * deals a 1000-damage hit.
 */
using UnityEngine;
using System.Collections;

public class SnowmobileSoldier : EnemyObject
{
	public bool isDashStart;
	public float startMovePositionY = 3.7f;
	public int attackLoopCount = 2;
	public float attackInterval = 1.5f;
	public int bulletCount = 3;
	public float bulletInterval = 0.14f;
	public float bulletSpeed = 6.5f;
	public float attackToDashDelay = 0.2f;
	public float dashAccel = 5f;

	public Transform splashTransform;
	public GameObject snowmobileObject;
	public GameObject fireEffectObject;
	public GameObject bulletPrefab;

	/// <summary>
	/// Static, so the first instance to run Init looks up the parent controller and later instances
	/// reuse it.
	/// </summary>
	protected static ShootingMapEnemyController m_ShootingMapEnemyController;

	protected int m_FireCount;
	protected float m_MoveSpeed;
	private Rigidbody2D m_Rigidbody;
	private bool m_IsDashMove;
	protected const float k_MinSplash = 0.5f;
	protected const float k_MaxSplash = 1f;

	protected override void Awake()
	{
		base.Awake();

		m_Rigidbody = GetComponent<Rigidbody2D>();
		m_DiePointExplosion = GetComponent<PointExplosion>();
		m_DiePointExplosion.Init();
	}

	public override void Init()
	{
		base.Init();

		m_ItemDropHeight = 0.3f;
		m_ItemDropSpeed = 3.5f;

		m_DamagedItemDropMaxHp = 0;
		m_NormalItemDropMaxHp = (int)hp;

		if (m_ShootingMapEnemyController == null)
			m_ShootingMapEnemyController = GetComponentInParent<ShootingMapEnemyController>();

		InitAttack();
		m_Rigidbody.simulated = true;
		snowmobileObject.SetActive(true);
		m_FireCount = 0;
		m_IsDashMove = isDashStart;
	}

	protected override void CheckAndSetDamagedMode()
	{
	}

	protected override void StartIdle()
	{
		base.StartIdle();

		if (m_IsDashMove)
		{
			SetState(State.Move, false);
			SoundManager.Instance.PlayEffect3(attack2Clip);
		}
		else
		{
			SoundManager.Instance.PlayEffect3(provokeClip);
		}
	}

	protected override void StartMove()
	{
		base.StartMove();

		if (!m_Player.isDead)
		{
			if (!m_IsDashMove)
				SetState(State.Attack, false);
		}
		else
		{
			// While the player is dead, the move start is retried every second.
			Invoke("StartMove", 1f);
		}
	}

	protected override void StartAttack()
	{
		base.StartAttack();

		// InvokeRepeating's third argument is the repeat rate in seconds, so with the defaults
		// FireBullets first runs after 1.5 s and then every 2 s.
		InvokeRepeating("FireBullets", attackInterval, attackLoopCount);
	}

	protected virtual void FireBullets()
	{
		if (m_Player.isDead)
			return;

		if (m_FireCount == 0)
			SoundManager.Instance.PlayEffect3(attackClip);

		// With attackLoopCount 2, the first and second calls each fire a burst of bulletCount
		// bullets, and the third call stops the repeat and starts the dash.
		if (m_FireCount < attackLoopCount)
		{
			StartCoroutine(FireBullet());
			m_FireCount++;
		}
		else
		{
			CancelInvoke("FireBullets");
			StartCoroutine(StartDash());
			SoundManager.Instance.PlayEffect3(afterAttackClip);
		}
	}

	protected virtual IEnumerator FireBullet()
	{
		SoundManager.Instance.PlayEffect(attackClip);

		for (int i = 0; i < bulletCount; i++)
		{
			fireEffectObject.SetActive(true);

			m_ShootingMapEnemyController.StartProjectile(bulletPrefab.name, fireEffectObject.transform, -90f, bulletSpeed);

			yield return new WaitForSeconds(bulletInterval);
		}
	}

	protected override void StartDie()
	{
		base.StartDie();

		CancelInvoke();
		StopAllCoroutines();

		m_Rigidbody.simulated = false;
		snowmobileObject.SetActive(false);

		SceneSingleton<ExplosionManager>.Instance.StartHitExplosion(transform.position);
		SceneSingleton<ExplosionManager>.Instance.StartFragments(transform.position);

		m_DiePointExplosion.StartExplosion();
	}

	public override void OnFinishDie()
	{
		base.OnFinishDie();

		OnDeactive();
	}

	protected virtual IEnumerator StartDash()
	{
		yield return new WaitForSeconds(attackToDashDelay);

		if (!m_Player.isDead)
		{
			m_IsDashMove = true;
			// The dash starts at the map's scroll speed, pointed downward, and Update then adds
			// -dashAccel per second; e.g. with map speed 2 and dashAccel 5, the speed goes from -2
			// to -7 after one second.
			m_Speed = -SceneSingleton<StageManager>.Instance.shootingMapSpeed;
			SetState(State.Move, false);
		}
		else
		{
			StartCoroutine(StartDash());
		}
	}

	protected override void LateUpdate()
	{
		base.LateUpdate();

		UpdateSplashScale();
	}

	protected virtual void UpdateSplashScale()
	{
		// Utils.MapInterval receives the downward speed, the interval from map speed to zero and
		// the 0.5 to 1 splash range, and only the splash's Y scale is replaced.
		splashTransform.localScale = new Vector3(splashTransform.localScale.x, Utils.MapInterval(-m_MoveSpeed, SceneSingleton<StageManager>.Instance.shootingMapSpeed, 0, k_MinSplash, k_MaxSplash), splashTransform.localScale.z);
	}

	protected override void Update()
	{
		if (SceneSingleton<StageManager>.Instance.shootingMapSpeed == 0f)
			return;

		// Reset every frame so the splash scaling in LateUpdate reads this frame's speed.
		m_MoveSpeed = 0;

		switch (m_State)
		{
			case State.Idle:
				if (transform.position.y <= startMovePositionY)
					SetState(State.Move, false);
				break;
			case State.Move:
				if (m_IsDashMove)
				{
					m_Speed += -dashAccel * Time.deltaTime;
					m_MoveSpeed = m_Speed;
				}
				else
				{
					m_MoveSpeed = -SceneSingleton<StageManager>.Instance.shootingMapSpeed;
				}

				break;
			default:
				m_MoveSpeed = -SceneSingleton<StageManager>.Instance.shootingMapSpeed;
				break;
		}

		transform.Translate(0, m_MoveSpeed * Time.deltaTime, 0);
	}

	private void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.CompareTag("Player"))
			m_Player.OnHit(new HitInfo(1000, transform.position, Vector3.zero, 0f));
	}
}
