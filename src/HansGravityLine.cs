using UnityEngine;

/// <summary>
/// HANS/GravityLine Laser Projectile 전용 처리
/// </summary>
public class HansGravityLine : MonoBehaviour {
	/// <summary>
	/// 발사체 객체
	/// </summary>
	public GameObject bulletObject;
	
	/// <summary>
	/// 오브젝트 풀
	/// </summary>
	private ObjectPool m_objectPool;
	
	/// <summary>
	/// 발사 갯수
	/// </summary>
	private int m_bulletCount;
	
	/// <summary>
	/// 발사 거리 유격
	/// </summary>
	private float m_bulletDistance;
	
	/// <summary>
	/// 발사 시간 타이머
	/// </summary>
	private float m_fireTimer;
	
	/// <summary>
	/// 발사 간격
	/// </summary>
	private float m_bulletInterval;
	
	/// <summary>
	/// 발사체 발사 속도
	/// </summary>
	private float m_bulletSpeed;
	
	/// <summary>
	/// 각도 랜덤 유격
	/// </summary>
	private float m_bulletAngleRange;
	
	/// <summary>
	/// 효과음 클립
	/// </summary>
	public AudioClip fireClip;
	
	/// <summary>
	/// Hans/Gravity Line Laser Projectile 초기화
	/// </summary>
	/// <param name="objectPool">발사체 풀</param>
	/// <param name="bulletCount">발사 갯수</param>
	/// <param name="bulletDistance">발사 유격</param>
	/// <param name="bulletInterval">발사 간격</param>
	/// <param name="bulletSpeed">발사 속도</param>
	/// <param name="bulletAngleRange">발사 각도 유격</param>
	public void Init(ObjectPool objectPool,
		int bulletCount,
		float bulletDistance,
		float bulletInterval,
		float bulletSpeed,
		float bulletAngleRange) {

		m_objectPool = objectPool;
		m_bulletCount = bulletCount;
		m_bulletDistance = bulletDistance;
		m_bulletInterval = bulletInterval;
		m_bulletSpeed = bulletSpeed;
		m_bulletAngleRange = bulletAngleRange;
		// Timer starts full so the first pair fires on the first Update.
		m_fireTimer = bulletInterval;
		m_currentFireIndex = 0;

		// The line plays its sound once here; individual bullets add only one more, from index 0.
		SoundManager.Instance.PlayEffect(fireClip);
	}

	/// <summary>
	/// 현재 발사중인 인덱스 체크
	/// </summary>
	private int m_currentFireIndex;

	/// <summary>
	/// 일정 주기마다 거리 유격 만큼 떨어진 채로 접시 형태로 발사된다.
	/// </summary>
	private void Update() {
		m_fireTimer += Time.deltaTime;
		if (m_fireTimer >= m_bulletInterval) {
			m_fireTimer -= m_bulletInterval;

			// 접시 발사
			Vector3 currentPosition = transform.position;
			// Bullets are placed symmetrically at +index and -index times the spacing; at index 0
			// both land on the centre, giving two overlapping bullets.
			currentPosition.x += m_currentFireIndex * m_bulletDistance;
			m_objectPool
				.GetObjectForType(bulletObject.name, currentPosition)
				.GetComponent<HansGravityBullet>()
				.Init(Random.Range(-m_bulletAngleRange, m_bulletAngleRange) - 90,
					m_bulletSpeed,
					m_currentFireIndex == 0);
			currentPosition = transform.position;
			currentPosition.x -= m_currentFireIndex * m_bulletDistance;
			m_objectPool
				.GetObjectForType(bulletObject.name, currentPosition)
				.GetComponent<HansGravityBullet>()
				.Init(Random.Range(-m_bulletAngleRange, m_bulletAngleRange) - 90,
					m_bulletSpeed,
					false);
			++m_currentFireIndex;

			//발사 종료
			if (m_currentFireIndex >= m_bulletCount) {
				// Disabling stops Update, ending the line after m_bulletCount pairs; Init must be
				// called again before reuse.
				gameObject.SetActive(false);
			}
		}
	}
}
