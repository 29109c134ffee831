/*
 * Moves a projectile in a straight line that reflects off the map bounds, leaving trail sprites
 * behind it and damaging anything it touches except the player. Init sets its speed, direction,
 * bounce budget and pool, and it must run before Update moves the projectile. Each wall contact
 * spends one bounce. The projectile deactivates when the budget runs out or when it meets the
 * boundary trigger.
 */
using UnityEngine;

public class BounceCannon : SecondaryWeaponObject {
	public AudioClip bounceClip;
	public GameObject tailObject;
	public Transform bodyTransform;
	public SpriteRenderer bodySpriteRenderer;
	public Sprite[] bodySpriteArray;
	public Sprite[] tailSpriteArray;
	public float tailInterval = 0.1f;

	private int m_BombId;
	private int m_BounceCount;
	private int m_Damage;
	private int m_ImageIndex;
	private float m_Speed;
	private float m_TailInterval;
	private Vector3 m_Velocity = Vector3.zero;
	private Bounds m_Bounds;
	private ObjectPool m_ObjectPool;


	/// <summary>
	/// Body and tail sprites are paired by index, because m_ImageIndex is picked from the body
	/// array and then also used for the tail array.
	/// </summary>
	private void OnValidate() {
		if (bodySpriteArray.Length != tailSpriteArray.Length) {
			Debug.LogError("bodySpriteArray.Length != tailSpriteArray");
		}
	}

	public void Init(float angle, int damage, float speed, string weaponId, int bombId, int bounceCount, ObjectPool objectPool) {
		Init(weaponId);

		// Starting at zero makes the first Update drop a trail sprite at once.
		m_TailInterval = 0;
		m_Damage = damage;
		m_Speed = speed;
		m_Velocity = Utils.AngleToDirection(angle) * speed;
		m_BombId = bombId;
		m_BounceCount = bounceCount;
		m_Bounds = StageManager.Instance.mapBounds;
		m_ObjectPool = objectPool;

		// The body is rotated to the travel angle minus 90 degrees; the same offset is used after
		// each bounce.
		bodyTransform.rotation = Quaternion.AngleAxis(-90f + angle, Vector3.forward);

		m_ImageIndex = UnityEngine.Random.Range(0, bodySpriteArray.Length);
		bodySpriteRenderer.sprite = bodySpriteArray[m_ImageIndex];
	}

	private void OnTriggerEnter2D(Collider2D other) {
		if (other.isActiveAndEnabled == false) {
			return;
		}

		if (other.CompareTag("ProjectileBoundary")) {
			OnDeactive();
			return;
		}

		var baseObject = other.GetComponentInParent<BaseObject>();
		// The player is skipped. A hit does not remove the projectile, so it can pass through and
		// strike several targets.
		if (baseObject == StageManager.Instance.playerObject.GetComponent<Player>()) {
			return;
		}
		if (baseObject != null) {
			// A tenth of the vertical velocity goes into the hit info; the explosion sound plays
			// only when OnHit reports a kill.
			bool completeEnemyKill = baseObject.OnHit(new HitInfo(m_Damage, transform.position, Vector3.up, m_Velocity.y * 0.1f, m_BombId, m_WeaponId, true));
			if (completeEnemyKill == true) {
				PlayExplosionSound();
			}
		}
	}

	private void Update() {
		// Reflect only when past an edge and still moving outward, so the next frame, while still
		// outside, does not flip the direction back. X is checked first, so at a corner y reflects
		// on a later frame.
		if ((m_Velocity.x < 0 && m_Bounds.min.x > transform.position.x) ||
			(m_Velocity.x > 0 && m_Bounds.max.x < transform.position.x)) {
			if (IncreaseBounceCount()) {
				return;
			}

			m_Velocity.x = -m_Velocity.x;
			bodyTransform.rotation = Quaternion.AngleAxis(Utils.DirectionToAngle(m_Velocity) - 90f, Vector3.forward);
		} else if ((m_Velocity.y < 0 && m_Bounds.min.y > transform.position.y) ||
			(m_Velocity.y > 0 && m_Bounds.max.y < transform.position.y)) {
			if (IncreaseBounceCount()) {
				return;
			}

			m_Velocity.y = -m_Velocity.y;
			bodyTransform.rotation = Quaternion.AngleAxis(Utils.DirectionToAngle(m_Velocity) - 90f, Vector3.forward);
		}

		// The countdown drops by distance travelled, so trail pieces are spaced tailInterval apart
		// at any speed. At speed 10 and interval 0.1, one piece is laid every 0.01 seconds.
		m_TailInterval -= m_Speed * Time.deltaTime;
		if (m_TailInterval <= 0) {
			m_TailInterval = tailInterval;
			var tail = m_ObjectPool.GetObjectForType(tailObject.name);
			tail.GetComponent<SpriteRenderer>().sprite = tailSpriteArray[m_ImageIndex];
			tail.transform.position = transform.position;
			tail.transform.rotation = bodyTransform.rotation;
		}

		transform.Translate(m_Velocity * Time.deltaTime);
	}

	private bool IncreaseBounceCount() {
		// With a budget of 3, the first and second wall contacts bounce and the third deactivates
		// the projectile.
		m_BounceCount--;
		if (m_BounceCount <= 0) {
			OnDeactive();
			return true;
		}

		SoundManager.Instance.PlayEffect2(bounceClip);

		// Each bounce takes a fresh id from the shared static counter, so hits after a bounce
		// carry a different bomb id than hits before it.
		WeaponManager.secondaryBombId++;
		m_BombId = WeaponManager.secondaryBombId;
		return false;
	}
}
