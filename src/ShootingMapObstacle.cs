/*
 * An invincible hazard that sends a HitInfo of 1000 to the object of any active target-tagged
 * collider entering its trigger. Init restores its start position and, with 50% chance, turns it
 * 180 degrees about y to mirror it.
 */
using UnityEngine;

public class ShootingMapObstacle : BaseObject
{
	const float k_RandomFlipProbability = 0.5f;

	public string targetTagName = "Player";
	public bool isRandomFlipHorizontally = true;

	Vector3 m_OriginalPosition;

	protected override void Awake()
	{
		base.Awake();

		m_OriginalPosition = transform.position;
	}
	
	public override void Init()
	{
		base.Init();

		transform.position = m_OriginalPosition;

		invincible = true;

		if (isRandomFlipHorizontally && Random.value < k_RandomFlipProbability)
		{
			transform.Rotate(Vector3.up * 180f);
		}
	}

	public override bool IsHit(HitInfo info)
	{
		// Rejects a hit by bomb id or invincibility; otherwise records the hit id and accepts it.
		if (CheckBombIdAndInvincible(info))
		{
			return false;
		}
		
		SaveHitId(info);
		
		return true;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag(targetTagName) && other.isActiveAndEnabled)
		{
			BaseObject baseObject = other.GetComponentInParent<BaseObject>();

			// Kill the character
			baseObject.OnHit(new HitInfo(1000, transform.position));
		}
	}
}
