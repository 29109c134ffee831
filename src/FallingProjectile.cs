/*
 * Drops a projectile straight down from fallingHeight above a target point at a constant speed. On
 * landing it enables its colliders and deals 1000-point hits to objects tagged targetTagName.
 * StartFalling must run before use, because it sets the ground marker object that both
 * deactivation methods hide. Animation events switch the colliders off and hide the marker after
 * landing.
 */
using UnityEngine;

[RequireComponent (typeof (Animator))]
public class FallingProjectile : BaseObject
{
	public string targetTagName = "Player";

	public AudioClip landClip;

	public SpriteRenderer sprite;
	
	protected bool m_IsRun = true;

	protected float m_OriginalFallingHeight;
	protected Vector3 m_TargetPos;

	private GameObject m_GoundObject;
	private Collider2D[] m_ColliderList;

	private Vector3 m_FallingSpeed;
	private Animator m_Animator;

	private void SetEnableColliders (bool enable)
	{
		for (int i = 0; i < m_ColliderList.Length; i++)
		{
			m_ColliderList[i].enabled = enable;
		}
	}

	protected override void Awake ()
	{
		base.Awake ();

		m_Animator = gameObject.GetComponent<Animator>();
		m_ColliderList = gameObject.GetComponents<Collider2D>();
	}

	private void OnTriggerEnter2D (Collider2D other)
	{
		// The projectile is harmless while falling; only after landing does contact deal damage.
		if (m_IsRun == true)
			return;

		if (other.isActiveAndEnabled && targetTagName != string.Empty && other.CompareTag(targetTagName))
		{
			BaseObject damageObject = other.GetComponentInParent<BaseObject>();

			if (damageObject != null)
			{
				damageObject.OnHit(new HitInfo(1000, transform.position));
			}
		}
	}

	protected virtual void Update ()
	{
		if (m_IsRun == false)
			return;

		transform.Translate(m_FallingSpeed * Time.deltaTime);

		// Snaps to the target so it does not overshoot: at speed 8 and deltaTime 0.1, each frame
		// moves 0.8 units.
		if (transform.position.y <= m_TargetPos.y)
		{
			transform.position = m_TargetPos;
			m_IsRun = false;
			SetEnableColliders(true);
			m_Animator.SetTrigger (MetaData.landingKey);
			Landed();
		}
	}

	public void StartFalling (Vector3 targetPos, float fallingHeight, float fallingSpeed, GameObject groundObject)
	{
		m_GoundObject = groundObject;
		m_GoundObject.transform.position = targetPos;

		m_TargetPos = targetPos;
		Vector3 fallingFromPosition = targetPos;
		fallingFromPosition.y += fallingHeight;

		m_FallingSpeed = Vector3.zero;
		m_FallingSpeed.y = -fallingSpeed;
		
		transform.position = fallingFromPosition;
		m_IsRun = true;

		m_OriginalFallingHeight = fallingHeight;

		m_Animator.SetTrigger (MetaData.startFallingKey);
		// Restarts the animation from its beginning, so a reused projectile does not resume
		// mid-clip.
		m_Animator.Play(0, 0, 0);

		// Sorting follows the target's y: y 2.5 gives -250, so lower targets draw in front.
		sprite.sortingOrder = (int)(targetPos.y * -100f);

		// 충돌 제거
		SetEnableColliders (false);
	}

	public void OnDeactiveColliers ()
	{
		SetEnableColliders(false);
	}

	public override void OnDeactive ()
	{
		base.OnDeactive ();

		m_GoundObject.SetActive (false);
	}
	
	public void OnDeactiveGroudObject ()
	{
		m_GoundObject.SetActive(false);
	}

	protected virtual void Landed()
	{
		SoundManager.Instance.PlayEffectNoOverlap(landClip, 0.5f);
	}
}
