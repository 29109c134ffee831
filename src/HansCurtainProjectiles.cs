/*
 * Fires a curtain of pooled bullets one at a time along the line from curtainStartPosition to
 * curtainEndPosition, bowing that line sideways in x with a sine curve. Init stores the pattern
 * and precomputes the step between spawn points. StartFire then arms a delay, after which Update
 * spawns one bullet per interval until spawnCount bullets are out and the state falls back to
 * Idle. Init must run before StartFire, and StopFire cancels the pattern at any point.
 */
using UnityEngine;

/// <summary>
/// 시작 위치에서 종료 위치까지 커튼 형태로 투사체를 순차 발사
/// </summary>
public class HansCurtainProjectiles : MonoBehaviour {
	/// <summary>
	/// 발사 시작 위치
	/// </summary>
	public Transform curtainStartPosition;

	/// <summary>
	/// 발사 종료 위치
	/// </summary>
	public Transform curtainEndPosition;

	/// <summary>
	/// 너비 보정 배율
	/// </summary>
	public float widthCurve = 3f;

	/// <summary>
	/// 효과음 클립
	/// </summary>
	public AudioClip fireClip;

	/// <summary>
	/// 생성할 객체
	/// </summary>
	public GameObject nameObject;

	/// <summary>
	/// 오브젝트 풀
	/// </summary>
	public ObjectPool objectPool;

	/// <summary>
	/// 발사체 컨트롤러
	/// </summary>
	public ProjectileController projectileController;

	enum State {
		Idle,
		SpawnDelay,
		Spawn,
	}

	private State m_state;

	/// <summary>
	/// 움직일 위치
	/// </summary>
	private Vector3 m_position;

	private float m_spawnInterval;

	private int m_spawnMax;

	private int m_count;

	private float m_spawnTimer;

	private float m_fireStartAngle;
	private float m_fireAngleGap;
	private float m_fireSpeed;

	private float m_spawnDelay;
	private float m_spawnDelayTimer;

	private int m_subBulletCount;
	private float m_subBulletAngle;

	private void Update() {
		if(m_state == State.Idle) {
			// 멈춰있는 상태 무시
			return;
		}

		if (m_state == State.SpawnDelay) {
			m_spawnDelayTimer -= Time.deltaTime;
			if (m_spawnDelayTimer <= 0) {
				m_state = State.Spawn;
			}
			return;
		}

		if (m_state == State.Spawn) {
			m_spawnTimer += Time.deltaTime;
			if(m_spawnTimer >= m_spawnInterval) {
				m_spawnTimer -= m_spawnInterval;

				// spawn
				Vector3 spawnPosition = curtainStartPosition.position;
				// Bullet k sits k steps from the start, so the last bullet (k = m_spawnMax) lands
				// on the end point. The sine term is zero at both ends and peaks in the middle;
				// for example, with 5 bullets, bullet 2 gets sin(π/2) × 3 = 3 added to x.
				spawnPosition += m_position * m_count;
				spawnPosition.x += Mathf.Sin(m_count / (float)m_spawnMax * (Mathf.PI)) * widthCurve;

				GameObject spawnObject = objectPool.GetObjectForType(nameObject.name, spawnPosition);
				// Only the first bullet carries the fire sound, so the clip plays once per
				// curtain.
				spawnObject.GetComponent<HansCurtainBullet>().Init(projectileController,
					m_fireStartAngle + m_fireAngleGap * m_count,
					m_fireSpeed,
					m_subBulletCount,
					m_subBulletAngle,
					m_count == 0 ? fireClip : null);

				// 완료
				++m_count;
				if (m_count > m_spawnMax) {
					m_state = State.Idle;
				}
			}
			return;
		}
	}

	public void Init(float spawnInterval,
		int spawnCount,
		float fireStartAngle,
		float fireAngleGap,
		float speed,
		float spawnDelay,
		int subBulletCount = 1,
		float subBulletMaxAngle = 10f) {

		m_spawnInterval = spawnInterval;
		// Indices run from 0 to m_spawnMax inclusive, which gives spawnCount bullets. A count of 1
		// or less leaves the pattern unset, and StartFire then refuses to start.
		m_spawnMax = spawnCount - 1;

		if (m_spawnMax <= 0) {
			return;
		}

		Vector3 directionAndDistance = curtainEndPosition.position - curtainStartPosition.position;
		directionAndDistance.z = 0;
		m_position = directionAndDistance / m_spawnMax;
		
		m_fireStartAngle = fireStartAngle;
		m_fireAngleGap = fireAngleGap;
		m_fireSpeed = speed;

		m_spawnDelay = spawnDelay;

		m_subBulletCount = subBulletCount;
		m_subBulletAngle = subBulletMaxAngle;
	}

	public void StartFire() {
		if(m_spawnMax <= 0) {
			return;
		}
		m_state = State.SpawnDelay;
		// Starting the timer full makes the first bullet spawn on the first Spawn frame after the
		// delay.
		m_spawnTimer = m_spawnInterval;
		m_count = 0;
		m_spawnDelayTimer = m_spawnDelay;

	}

	public void StopFire() {
		m_state = State.Idle;
	}

}
