using UnityEngine;

/// <summary>
/// 로켓 발사체
/// </summary>
public class HansRocketBullet : MonoBehaviour {
	public Animator animator;

	public Transform bodyTransform;

	/// <summary>
	/// Rocket projectiles 데이터
	/// </summary>
	private HansRocketProjectiles m_hansRocketProjectiles;

	/// <summary>
	/// 발사체 방향
	/// </summary>
	private Vector3 m_direction;

	/// <summary>
	/// 이동 할 곳
	/// </summary>
	private Vector3 m_positionToGo;

	/// <summary>
	/// Velocity
	/// </summary>
	private Vector3 m_velocity;

	/// <summary>
	/// SmoothTime
	/// </summary>
	private float m_smoothTime = 0.5f;

	/// <summary>
	/// MoveDistance
	/// </summary>
	private float m_moveDistance = 2;

	/// <summary>
	/// 도달 판정
	/// </summary>
	public float arrivedThresHold = 0.1f;

	/// <summary>
	/// 계산된 방향 angle
	/// </summary>
    public float angle
    {
        get
        {
            return m_angle;
        }
    }

    private float m_angle;

	/// <summary>
	/// 초기화
	/// </summary>
	public void Init(HansRocketProjectiles projectiles,
		Vector3 startPosition,
		float angle,
		float smoothTime,
		float moveDistance) {

		m_hansRocketProjectiles = projectiles;
		m_smoothTime = smoothTime;
		m_moveDistance = moveDistance;
        m_angle = angle;
		m_direction = Utils.AngleToDirection(angle);

		// The body is turned by an extra 90 degrees so its sprite faces along the travel angle.
		bodyTransform.localRotation = Quaternion.AngleAxis(angle + 90, Vector3.forward);
		transform.position = startPosition;
		// The goal is moveDistance away along the angle, e.g. angle 0 and distance 2 put it 2
		// units along AngleToDirection(0).
		m_positionToGo = startPosition + (Vector3)m_direction * m_moveDistance;

		animator.SetTrigger(MetaData.Idle);

		// Reset so a pooled rocket does not inherit velocity from its last flight.
		m_velocity = Vector3.zero;
		m_spawned = true;
	}

	/// <summary>
	/// 활성화 체크
	/// </summary>
	private bool m_spawned;
	
	private void Update() {
		if (m_spawned == false) {
			// 비활성화 상태 무시
			return;
		}

		// 목표 위치 도달 연출
        transform.position = Vector3.SmoothDamp(transform.position, m_positionToGo, ref m_velocity, m_smoothTime);

        if (Utils.IsArrived(transform.position, m_positionToGo, arrivedThresHold)) {
			m_hansRocketProjectiles.ArrivedtoGoal(this);
			animator.SetTrigger(MetaData.Destroy);
			// Cleared after reporting so ArrivedtoGoal is called once per flight.
			m_spawned = false;
		}
	}

	/// <summary>
	/// 충돌 체크
	/// </summary>
	public void OnTriggerEnter2D(Collider2D other) {
		// 플레이어 충돌
		if (other.isActiveAndEnabled && other.CompareTag("Player")) {
			BaseObject baseObject = other.GetComponentInParent<BaseObject>();
			if (baseObject != null) {
				// Damage 1000 with a fixed speed of 1, since movement is eased rather than a
				// constant speed.
				var hitInfo = new HitInfo(1000, transform.position, m_direction, 1f);
				baseObject.OnHit(hitInfo);
			}
		}

		// 발사체 경계와 충돌했을 경우
		if (other.CompareTag("ProjectileBoundary")) {
			OnDeactive();
		}
	}

	public void OnDeactive() {
		gameObject.SetActive(false);
	}
}
