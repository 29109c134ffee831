/*
 * A projectile that, after base PostInit, restarts its animator on layer 0 from time zero.
 */
using UnityEngine;

public class HansBullet3 : Projectile
{
	public Animator animator;

	///////////////////////////
	// Method
	///////////////////////////

	public override void PostInit()
	{
		base.PostInit();

		animator.Play(0, 0, 0);
	}
}
