/*
 * Toggles the spike animation on and off. While on, it hits any Player- or Bomb-tagged BaseObject
 * in the trigger with a fixed HitInfo. The stay handler reuses enter, so overlapping targets are
 * hit on every stay callback.
 */
using UnityEngine;

public class SpikeController : MonoBehaviour
{
	private Animator m_anim;
	private bool enable = false;

	private void Awake()
	{
		m_anim = GetComponent<Animator>();
	}

	public void OnSpike()
	{
		if (enable)
			return;

		m_anim.SetTrigger(MetaData.PROC_HASH_SPIKE_ON);
		enable = true;
	}

	public void OffSpike()
	{
		if (!enable)
			return;
		m_anim.SetTrigger(MetaData.resetTrigger);
		enable = false;
	}

	private void OnTriggerStay2D(Collider2D other)
	{
		OnTriggerEnter2D(other);
	}

	public void OnTriggerEnter2D(Collider2D other)
	{
		if (!enable)
			return;

		// Searching parents lets a child collider reach its owning object.
		var target = other.GetComponentInParent<BaseObject>();

		if (target == null)
			return;

		if (target.CompareTag("Player") || target.CompareTag("Bomb"))
		{
			target.OnHit(new HitInfo(1000, transform.position, Vector3.down, 0));
		}
	}
}
