/*
 * An ink projectile that stops and plays its explosion when it reaches its life distance or hits
 * the player, and hitting the player also slows them through SetPoison. OnStartFollowCamera then
 * enlarges the ink and moves it with the camera so it stays fixed on screen.
 */
using UnityEngine;

public class RotoersInkProjectile : Projectile
{
	public float playerSlowRate = 0.5f;
	public float playerSlowTime = 5.0f;
	public Animator animator;
	public float explosionScaleRate = 1.5f;
	
	private Transform m_FollowTransform;
	private Vector3 m_Position;
	private Vector3 m_StartCameraPosition;
	private Vector3 m_NextPosition;
	private bool m_IsStartExplosion;
	private bool m_IsFollowCamera;
	public override void PostInit()
	{
		// Reaching the life distance explodes the ink instead of killing it.
		OnLifeDistanceDie = ExplosionInk;
		animator.SetTrigger(MetaData.Idle);
		m_IsStartExplosion = false;
		m_IsFollowCamera = false;
		SetDefauleScale();
	}

	private void ExplosionInk(Projectile projectile)
	{
		// Repeated calls after the first are ignored.
		if(m_IsFollowCamera)
		{
			return;
		}
		isEnableMove = false;
		m_IsFollowCamera = true;
		animator.SetTrigger(MetaData.TriggerStart);
	}

	void LateUpdate () {
		if(SceneSingleton<CameraManager>.hasInstance == false || m_IsStartExplosion == false)
		{
			return;
		}
		
		// Shifts the stored position by how far the camera has moved since the explosion began: a
		// camera move of +2 in x moves the ink +2.
		m_NextPosition = m_Position;
		m_NextPosition.y -= (m_StartCameraPosition.y - m_FollowTransform.position.y);
		m_NextPosition.x -= (m_StartCameraPosition.x - m_FollowTransform.position.x);
		transform.position = m_NextPosition;
	}
	

	
	protected override void StartDie()
	{
		// Dying is blocked once the ink is pinned, and while exploding with health left.
		if(m_IsStartExplosion || (m_IsFollowCamera && HealthValue > 0))
		{
			return;
		}
		isEnableMove = false;
		animator.SetTrigger(MetaData.destroy1);
	}

	public void OnStartFollowCamera()
	{
		isEnableMove = false;
		m_IsStartExplosion = true;
		if(m_FollowTransform == null)
		{
			m_FollowTransform = SceneSingleton<CameraManager>.Instance.transform;
		}
		m_StartCameraPosition = m_FollowTransform.position;
		m_Position = transform.position;
		Vector3 explosionScale = transform.localScale * explosionScaleRate;
		// z is set to 1 rather than scaled.
		explosionScale.z = 1;
		transform.localScale = explosionScale;

	}
	
	public override void OnTriggerEnter2D(Collider2D other)
	{
		// Stopped ink neither hits the player nor leaves through the boundary.
		if (isEnableMove == false) return;
		
		if (other.isActiveAndEnabled && other.CompareTag(targetTagName))
		{			
			Player player = other.GetComponentInParent<Player>();
			if(player != null)
			{
				player.SetPoison(playerSlowRate, playerSlowTime);
				ExplosionInk(null);
				return;
			}
		}
		if (other.CompareTag("ProjectileBoundary"))
		{
			OnDeactive();
			return;
		}
	}

}
