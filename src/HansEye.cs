using UnityEngine;

/// <summary>
/// 외계인 얼굴의 눈 연출
/// </summary>
public class HansEye : MonoBehaviour {

	/// <summary>
	/// 눈 이동 범위 반경
	/// </summary>
	public float moveRangeRadius = 0.5f;

	/// <summary>
	/// 플레이어
	/// </summary>
	private Transform m_playerTransform;

	/// <summary>
	/// 기존 위치
	/// </summary>
	private Vector3 m_point;

	/// <summary>
	/// 움직일 방향
	/// </summary>
	private Vector3 m_direction;

	private void Start() {
		m_point = transform.localPosition;
	}

	public void OnDrawGizmosSelected() {
		Gizmos.color = Color.yellow;
		// Drawn at twice the radius for visibility in the editor.
		Gizmos.DrawWireSphere(transform.position, moveRangeRadius * 2);
	}

	private void Update() {
		if (m_playerTransform == null) {
			StageManager stage = SceneSingleton<StageManager>.Instance;
			// 대상 없음으로 처리
			if (stage.playerObject != null) {
				m_playerTransform = stage.playerObject.transform;
			}
			// Waits a frame after finding the player so the eye only moves once a target exists.
			return;
		}

		// 플레이어 방향으로 눈을 이동
		m_direction = m_playerTransform.position - transform.position;
		m_direction.Normalize();
		m_direction.x *= moveRangeRadius;
		m_direction.y *= moveRangeRadius;

		transform.localPosition = m_point + m_direction;
	}
}
