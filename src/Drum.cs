/*
 * A rolling drum hazard. Init places it, sets its heading from an angle and its speed, and Update
 * moves it along that heading until it dies. The first active collider it touches receives a
 * 1000-damage hit. The drum then tells its parent DrumSpawner it is empty and plays a staggered
 * explosion sequence before deactivating.
 */
using UnityEngine;
using System.Collections;

public class Drum : BaseObject
{
	public AudioClip explosionClip;
	public AudioClip spinClip;

	public GameObject bodyObject;

	private Animator m_Animator;
	private DrumSpawner m_DrumSpawner;

	private bool m_IsDie = false;
	private float m_Speed;
	private Vector3 m_Direction;

	/// <summary>
	/// Paired by index with k_DistanceY, these give four blast offsets at the corners of a 0.4 by
	/// 0.4 square around the drum, e.g. index 0 is (-0.2, 0.2).
	/// </summary>
	private static readonly float[] k_DistanceX = new float[] { -0.2f, 0.2f, -0.2f, 0.2f };
	private static readonly float[] k_DistanceY = new float[] { 0.2f, -0.2f, -0.2f, 0.2f };
	private const float k_DelayExplosion = 0.05f;

	public bool isDie
	{
		get
		{
			return m_IsDie;
		}
	}

	protected override void Awake()
	{
		m_Animator = GetComponent<Animator>();
	}

	protected override void OnEnable()
	{
		m_Animator.SetTrigger("Idle");
		m_IsDie = false;

		m_Speed = 0f;

		bodyObject.SetActive(true);
	}

	protected override void Start()
	{
		base.Start();

		m_DrumSpawner = GetComponentInParent<DrumSpawner>();
	}

	public void Init(Vector3 position, float angle, float speed)
	{
		base.Init();

		transform.position = position;
		m_Speed = speed;

		m_Direction = Utils.AngleToDirection(angle);

		m_Animator.SetTrigger("Spin");
		SoundManager.Instance.PlayEffect(spinClip);

		m_IsDie = false;
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// Once dying, further trigger contacts are ignored so they cannot start the explosion
		// again.
		if (m_IsDie)
			return;

		if (other.isActiveAndEnabled)
		{
			BaseObject baseObject = other.GetComponentInParent<BaseObject>();
			if (baseObject)
			{
				baseObject.OnHit(new HitInfo(1000, transform.position, m_Direction, m_Speed));
			}

			StartDie();
		}
	}

	protected override void StartDie()
	{
		m_IsDie = true;
		m_DrumSpawner.ChangeToEmptyState();

		StartCoroutine(StartExplosion());
	}

	public void Destroy()
	{
		StartDie();
	}

	private IEnumerator StartExplosion()
	{
		SceneSingleton<CameraManager>.Instance.Shake(0.3f, 0.3f, 0.017f, true);
		SoundManager.Instance.PlayEffect(explosionClip);

		Vector3 distance = Vector3.zero;
		for (int i = 0; i < k_DistanceX.Length; i++)
		{
			distance.x = k_DistanceX[i];
			distance.y = k_DistanceY[i];

			SceneSingleton<ExplosionManager>.Instance.StartStickBombExplosion(transform.position + distance);

			yield return new WaitForSeconds(k_DelayExplosion);

			// After the first blast the body is hidden, while the remaining three blasts still
			// follow 0.05 s apart.
			if (i == 0)
			{
				m_Animator.SetTrigger("Idle");
				bodyObject.SetActive(false);
			}
		}

		OnDeactive();
	}

	private void Update()
	{
		if (m_IsDie)
			return;

		if (m_Speed > 0)
			transform.Translate(m_Direction * m_Speed * Time.deltaTime);
	}
}
