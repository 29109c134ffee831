/*
 * Animation front end for the firing character. The Start methods set animator triggers, and the
 * On methods pass finished animations back to bombBox or return to idle.
 */
using UnityEngine;

public class BombBoxLeo : MonoBehaviour 
{
	public BombBox bombBox;

	Animator animator;

	int triggerHash;

	void Awake()
	{
		animator = gameObject.GetComponent<Animator>();
	}

	void SetAnimatorTrigger(int hash) {
		ResumeAnimation();

		// The same trigger is never set twice in a row, but the animator is resumed either way.
		if (triggerHash == hash)
			return;
		
		triggerHash = hash;

		animator.SetTrigger (triggerHash);
	}

	public void StartIdle()
	{
		SetAnimatorTrigger (MetaData.Idle);
	}

	public void StartFire()
	{
		SetAnimatorTrigger (MetaData.Fire);
		// Calls Play on layer 0 at normalized time 0, so firing restarts even when the Fire
		// trigger was skipped as a repeat.
		animator.Play(0, 0, 0);
	}

	public void StartFireFail()
	{
		SetAnimatorTrigger (MetaData.FireFail);
	}

	public void StartFireSuccess()
	{
		SetAnimatorTrigger (MetaData.FireSuccess);
	}

	public void StartFail()
	{
		SetAnimatorTrigger (MetaData.ANI_HASH_LEO_FAIL);
	}
	public void PauseAnimation()
	{
		animator.speed = 0;
	}

	public void ResumeAnimation()
	{
		animator.speed = 1;
	}

	public void OnFinishFire()
	{
		bombBox.FinishFire ();
	}

	public void OnFinishFireFail()
	{
		bombBox.FinishFireFail();
	}

	public void OnFinishFireSuccess()
	{
		SetAnimatorTrigger (MetaData.Idle);
	}

	public void OnFinishHit()
	{
		bombBox.FinishFail();
	}
}
