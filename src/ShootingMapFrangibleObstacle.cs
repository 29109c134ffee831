/*
 * A breakable obstacle that, during play, hits Player-tagged objects it collides with, pushing
 * them away from itself at its own speed. On death it shakes the camera, plays its clip, stops
 * physics simulation and moves to a lower sorting layer so that it draws beneath objects. Init
 * reverses these steps and restores the starting local position.
 */
using UnityEngine;

public class ShootingMapFrangibleObstacle : MovingObject 
{
	public AudioClip explosionClip;

	Rigidbody2D m_Rigidbody;
	Vector3 m_OriginalLocalPosition;

	private void OnCollisionEnter2D(Collision2D coll)
	{
		if (!SceneSingleton<StageManager>.Instance.isPlaying)
			return;
	
		if (coll.gameObject.CompareTag("Player") == true)
		{
			BaseObject baseObject = coll.transform.GetComponentInParent<BaseObject>();

			Vector3 forceDir = (coll.transform.position - transform.position).normalized;

			// hit the character
			baseObject.OnHit( new HitInfo(1000, transform.position, forceDir, m_Speed)  );
		}
	} 

	protected override void Awake()
	{
		base.Awake();

		m_Rigidbody = GetComponent<Rigidbody2D>();

		m_OriginalLocalPosition = transform.localPosition;
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		m_State = State.Idle;
	}

	public override void Init()
	{
		base.Init();

		transform.localPosition = m_OriginalLocalPosition;

		m_Rigidbody.simulated = true;

		m_SpriteRenderer.sortingLayerName = "Object";
	}

	protected override void StartDie()
	{
		base.StartDie();

		SceneSingleton<CameraManager>.Instance.Shake(0.2f, 0.3f, 0.017f, true);

		SoundManager.Instance.PlayEffect3(explosionClip);

		m_Rigidbody.simulated = false;

		m_SpriteRenderer.sortingLayerName = "BelowObject";
	}
}
