/*
 * An ElectricSoldier variant with a shield that absorbs hits until its own hit points run out.
 * While shielded it moves at shieldMoveSpeed and hit colours go to the shield renderer. When the
 * shield breaks, it is hidden, fragments scatter away from the hit, and the soldier switches to
 * its normal speed. From then on, hits and colours are handled by the base class.
 */
using UnityEngine;

public class ElectricShieldSoldier : ElectricSoldier
{
	[Header("Electric Shield Soldier")]
	public int shieldHp = 1000;
	public SpriteRenderer shieldRenderer;
	public ShieldFragmentGroup shieldFragmentGroups;
	public float shieldMoveSpeed = 1f;

	private int m_ShieldHp;

	public override void Init()
	{
		base.Init();

		m_ItemDropHeight = 1f;
		m_ItemDropSpeed = 6f;

		m_ShieldHp = shieldHp;
		shieldRenderer.color = Color.white;
		shieldRenderer.sharedMaterial = EnemyObject.m_DefaultMaterial;
		shieldRenderer.transform.rotation = Quaternion.AngleAxis(0, Vector3.forward);

		m_Speed = shieldMoveSpeed;
		m_FollowMove.ChangeSpeed(m_Speed);

		shieldRenderer.gameObject.SetActive(true);
	}

	public override bool OnHit(HitInfo info)
	{
		if (m_ShieldHp > 0)
		{
			if (IsHit(info))
			{
				// Damage goes only to the shield here; e.g. a 1000-damage hit on a full 1000-point
				// shield leaves 0 and breaks it on this hit.
				m_ShieldHp -= info.Damage;

				if (m_ShieldHp > 0)
				{
					if (info.IsContinuous)
						StartCoroutine(BlinkContinousHitColor());
					else
						StartCoroutine(BlinkHitColor());
					
				}
				else
				{
					Vector3 hitDirection = info.Direction;
					shieldRenderer.gameObject.SetActive(false);

					// A hit with no direction, such as a blast, scatters fragments away from the
					// hit point instead.
					if (hitDirection == Vector3.zero)
						hitDirection = (transform.position - info.position).normalized;

					shieldFragmentGroups.Init(transform.position, hitDirection, speed);

					m_Speed = speed;
					m_FollowMove.ChangeSpeed(m_Speed);
				}

				return false;
			}
			else
			{
				return false;
			}
		}
		else
		{
			return base.OnHit(info);
		}
	}

	protected override void SetNormalColor()
	{
		if (m_ShieldHp > 0)
		{
			shieldRenderer.color = Color.white;
			shieldRenderer.sharedMaterial = EnemyObject.m_DefaultMaterial;
		}
		else
		{
			base.SetNormalColor();
		}
	}

	protected override void SetHitColor()
	{
		if (m_ShieldHp > 0)
		{
			shieldRenderer.sharedMaterial = EnemyObject.m_HitMaterial;

			shieldRenderer.sharedMaterial.SetFloat("_Alpha", 0);
			shieldRenderer.sharedMaterial.SetFloat("_ColorR", 1);
			shieldRenderer.sharedMaterial.SetFloat("_ColorG", 1);
			shieldRenderer.sharedMaterial.SetFloat("_ColorB", 1);
		}
		else
		{
			base.SetHitColor();
		}
	}

	protected override void SetContinousHitColor()
	{
		if (m_ShieldHp > 0)
			shieldRenderer.color = Color.red;
		else
			base.SetContinousHitColor();
	}
}
