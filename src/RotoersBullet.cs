/*
 * Plays its idle animation, then switches to the start trigger.
 */
using UnityEngine;

public class RotoersBullet : Projectile
{
	public Animator animator;

	public override void PostInit()
	{
		animator.SetTrigger(MetaData.Idle);
	}

	public void OnFinishIdle()
	{
		animator.SetTrigger(MetaData.TriggerStart);
	}
}
