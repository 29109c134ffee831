/*
 * Drives an enemy that shuttles between points supplied by its PointMove component and fires
 * through the CatSpawner found among its parents. Update alternates between two phases. In the
 * waiting phase it waits stayTime seconds and then re-aims the body. In the moving phase it steps
 * toward the current target and fires each time horizontal travel reaches attackDistanceInterval.
 * Each arrival also fires and advances PointMove, and once disappearTime has passed since Init, it
 * makes m_OriginalPosition the next destination. Reaching that position deactivates the enemy and
 * reports to the spawner. Init must run first, because it finds the spawner and resets timers and
 * facing.
 */
using UnityEngine;

public class CatLineMove : EnemyObject
{
	// 좌우 라인 전용 무브먼트
	public PointMove pointMove;

	// 맞아서 빨개진 경우 이펙트..
	private int m_ContinousHitCount = 0;
	
	/// <summary>
	/// Seconds spent waiting at the current arrival point; reaching stayTime ends the wait.
	/// </summary>
	private float m_StayTimer = 0.0f;
	public float stayTime = 1.0f;
	
	/// <summary>
	/// Grows every frame since Init, including while waiting, but is only checked on arrival, so
	/// the return trip never starts mid-leg.
	/// </summary>
	private float m_DisappearTimer = 0.0f;
	public float disappearTime = 3.0f;

	private bool m_IsArrived = false;
	/// <summary>
	/// Mirrors the body's actual facing so FlipHorizontally rotates only on a real change.
	/// </summary>
	private Direction m_Direction = Direction.Left;
	public enum Direction 
	{
		Left = 0,
		Right,
	}

	public float bulletSpeed = 5.0f;
	public float attackDistanceInterval = 0.5f;

	private CatSpawner m_CatSpawner = null;
	/// <summary>
	/// X position at the end of the previous moving frame; the difference feeds m_MoveDistance.
	/// </summary>
	private float m_prevX;
	private float m_MoveDistance = 0.0f;

	private bool m_IsDisappear = false;

	protected override void StartDie ()
	{
		base.StartDie ();
		SceneSingleton<ExplosionManager>.Instance.StartHitExplosion(this.transform.position);
		SceneSingleton<CameraManager>.Instance.Shake(0.4f, 0.3f, 0.017f);
		m_CatSpawner.OnDieCatLine();

		OnDeactive();
	}

	public override void Init()
	{		
		base.Init ();

		// The spawner is looked up once and kept when this object is reused.
		if (m_CatSpawner == null) 
		{
			m_CatSpawner = GetComponentInParent<CatSpawner>();
		}

		m_ContinousHitCount = 0;
		
		m_DisappearTimer = 0.0f;
		m_IsDisappear = false;

		m_StayTimer = 0.0f;
		m_IsArrived = false;

		// Together with the identity rotation set below, this makes the unrotated body count as
		// facing Left.
		m_Direction = Direction.Left;
		m_prevX = transform.position.x;
		
		pointMove.Init (0);
		bodyTransform.rotation = Quaternion.identity;
		
		SetDirection();
		SetState(State.Move);
	}

	protected override void SetContinousHitColor ()
	{
		m_ContinousHitCount++;
		
		// Only every third call since Init tints the body; calls 1 and 2 do nothing, call 3 tints.
		if (m_ContinousHitCount % 3 == 0)
			base.SetContinousHitColor();
	}

	private void FlipHorizontally(Direction direction)
	{
		if (direction == m_Direction)
			return;

		m_Direction = direction;
		// The rotation is relative, so it stays correct only while m_Direction matches the real
		// facing.
		bodyTransform.Rotate(Vector3.up * 180.0f);
	}

	private void StartProjectiles()
	{
		m_CatSpawner.StartLinearProjectiles(transform, bulletSpeed);
	}

	protected override void Update ()
	{
		base.Update ();

		m_DisappearTimer += Time.deltaTime;

		if (m_IsArrived) // 몬스터가 기다리는 중이다. ==> idle, no move
		{
			m_StayTimer += Time.deltaTime;
			if (m_StayTimer >= stayTime)
			{
				m_IsArrived = false;
				// Each new leg starts its distance count for shots from zero.
				m_MoveDistance = 0.0f;
				SetDirection();
			}
			return;
		}

		// 이동중일때 destinationPos와 position이 같다면 1)공격 ==> 2)idle or 3)destroy하는 방향으로..
		Vector3 destinationPos = (m_IsDisappear)? m_OriginalPosition : pointMove.targetPos;
		// Arrival uses a 0.01 unit tolerance, so exact float equality is never needed.
		if (Utils.IsArrived(destinationPos, transform.position, 0.01f)) 
		{
			// 도착..

			// 1. 제자리로 이동중이면 죽이고 사라진다.
			if (m_IsDisappear)
			{
				HealthValue = 0;
				m_CatSpawner.OnDieCatLine();
				OnDeactive();
				return;
			}

			// 2. 사라질 시간이 되면
			if (m_DisappearTimer > disappearTime)
			{
				// The current stop still waits, fires and advances PointMove; only the next leg
				// heads back to m_OriginalPosition.
				m_IsDisappear = true;
			}

			// 3. idle 상태로 만든다.
			m_IsArrived = true;
			m_StayTimer = 0.0f;

			// 새목적지 설정하고
			pointMove.GoNextTargetPos();
			// 발사..
			StartProjectiles();
		}
		else 
		{
			// 4. 이동 중이다...
			transform.position = Vector3.MoveTowards(transform.position, destinationPos, m_Speed * Time.deltaTime);

			// Only horizontal travel counts. With an interval of 0.5 and steps of 0.2, the third
			// frame reaches 0.6 and fires, and the leftover 0.1 is discarded.
			m_MoveDistance += Mathf.Abs ( transform.position.x - m_prevX);
			if (m_MoveDistance >= attackDistanceInterval)
			{
				m_MoveDistance = 0.0f;
				StartProjectiles();
			}

			m_prevX = transform.position.x;
		}

	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.CompareTag("Player")  && IsDead() == false)
		{
			EnemyObject.m_Player.OnHit( new HitInfo(1000, transform.position, Vector3.zero, 10.0f) );
		}
	}

	/// <summary>
	/// Only X is compared; an equal X keeps the current facing.
	/// </summary>
	private void SetDirection()
	{
		if (transform.position.x < pointMove.targetPos.x)
		{
			FlipHorizontally(Direction.Right);
		}
		else if (transform.position.x > pointMove.targetPos.x)
		{
			FlipHorizontally(Direction.Left);
		}
	}
}
