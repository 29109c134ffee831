using UnityEngine;

/// <summary>
/// HansGravity 전용 Projectile
/// </summary>
public class HansGravityBullet : MonoBehaviour {
	/// <summary>
	/// 발사체 이동 방향
	/// </summary>
	private Vector3 m_direction;

	/// <summary>
	/// 발사체 이동 속도
	/// </summary>
	private float m_speed;

	/// <summary>
	/// 비행 시작 여부
	/// </summary>
	private bool m_active;

	/// <summary>
	/// 발사 소리를 출력할 발사체 여부
	/// </summary>
	private bool m_firstChild;

	/// <summary>
	/// 발사 소리 오디오 클립
	/// </summary>
	public AudioClip fireClip;

	/// <summary>
	/// 발사체 초기화
	/// </summary>
	/// <param name="angle">발사 각도</param>
	/// <param name="speed">발사 속도</param>
	/// <param name="isFirstChild">발사 소리 출력 여부</param>
	public void Init(float angle, float speed, bool isFirstChild) {
		m_direction = Utils.AngleToDirection(angle);
		m_speed = speed;
		// Pooled bullets stay still until OnStartMove, so a reused bullet does not keep flying
		// before its start cue.
		m_active = false;
		m_firstChild = isFirstChild;
	}

	/// <summary>
	/// 발사체 이동 시작
	/// </summary>
	public void OnStartMove() {
		m_active = true;
		if (m_firstChild) {
			SoundManager.Instance.PlayEffect(fireClip);
		}
	}
	
	/// <summary>
	/// 트리거 발생 체크
	/// </summary>
	/// <param name="other">충돌한 콜라이더</param>
	public void OnTriggerEnter2D(Collider2D other) {
		// 플레이어 충돌
		if (other.isActiveAndEnabled && other.CompareTag("Player")) {
			BaseObject baseObject = other.GetComponentInParent<BaseObject>();
			if (baseObject != null) {
				// Hits the player with 1000 damage, passing the bullet's own direction and speed.
				var hitInfo = new HitInfo(1000, transform.position, m_direction, m_speed);
				baseObject.OnHit(hitInfo);
			}
		}

		// 발사체 경계와 충돌했을 경우
		if (other.CompareTag("ProjectileBoundary")) {
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 이동 처리
	/// </summary>
	private void Update() {
		if (m_active == false) {
			// 비활성화 상태 무시
			return;
		}
		
		transform.Translate(m_direction * m_speed * Time.deltaTime);
	}
}
