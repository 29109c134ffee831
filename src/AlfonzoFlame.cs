/*
 * Flame projectile that, on dying, stands upright, plays its die animation and passes its position
 * to an optional callback. Whether that callback is set also decides whether its circle collider
 * is enabled.
 */
using UnityEngine;
using System;

public class AlfonzoFlame : SimpleLifeTimeProjectile, ITriggerReceiver
{
	public Animator animator;
	
	private Action<Vector3> m_StartDieCallback;

	private CircleCollider2D m_CircleCollider;
	
	void Awake()
	{
		m_CircleCollider = gameObject.GetComponentInChildren<CircleCollider2D>();
	}

	public void SetStartDieCallback(Action<Vector3> startDieCallback)
	{
		m_StartDieCallback = startDieCallback;
		m_CircleCollider.enabled = !(startDieCallback == null);
	}

	protected override void StartDie()
	{
		finished = true;
		transform.rotation = Quaternion.AngleAxis(0, Vector3.forward);
		animator.SetTrigger(MetaData.DieState);
        if (m_StartDieCallback != null)
        {
            m_StartDieCallback(transform.position);
        }
	}
}
