/*
 * Falling projectile spawned in SuperOtto's volleys: while falling, its scale shrinks from the
 * start zoom toward the end zoom as its height above the target falls. On landing it fires a ring
 * of linear projectiles through the shared LinearProjectiles.
 */
using UnityEngine;

public class SuperOttoFallingProjectile : FallingProjectile
{
	public GameObject landSplashProjectileObject;

	public int splashProjectileCount = 4;
	public float splashProjectileSpeed = 5f;

	public float fallingStartScaleZoom = 5f;
	public float fallingEndScaleZoom = 0.66f;

	LinearProjectiles m_LinearProjectile;

	bool m_PlayLandClip = true;

	protected override void Landed()
	{
		m_LinearProjectile.Init(transform, splashProjectileSpeed, 0f, false);

		// Integer division: 4 projectiles give 90 degrees apart, while 7 would give 51, leaving a
		// wider final gap.
		float interval = 360 / splashProjectileCount;
		float angle = Random.Range(0f, 90f);
		for(int i = 0; i < splashProjectileCount; i++)
		{
			m_LinearProjectile.StartFire(angle);
			angle += interval;
		}

		if(m_PlayLandClip)
		{
			SoundManager.Instance.PlayEffect3(landClip);
		}
	}

	public void SetValue(LinearProjectiles linearProjectile, bool playLandClip)
	{
		this.m_LinearProjectile = linearProjectile;
		this.m_PlayLandClip = playLandClip;
	}

	protected override void Update()
	{
		base.Update();

		if(!m_IsRun) return;

		float currentHeight = transform.position.y - m_TargetPos.y;
		transform.localScale = Vector3.one * Mathf.Lerp(fallingEndScaleZoom, fallingStartScaleZoom, currentHeight / m_OriginalFallingHeight);
	}
}
