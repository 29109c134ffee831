/*
 * Passes each Animator event raised on this object straight to the assigned Helga, with any index
 * argument unchanged. This lets animation clips trigger Helga's projectiles, spider attacks,
 * sounds and end of evade. The helga field must be assigned before any event fires.
 */
using UnityEngine;

public class HelgaAniEventDelegator : MonoBehaviour
{
	public Helga helga;

	public void OnPlayFootStepSound(int index)
	{
		helga.OnPlayFootStepSound(index);
	}

	public void OnStartCircleGroupProjectile2()
	{
		helga.OnStartCircleGroupProjectile2();
	}
	public void OnStartCircleProjectile()
	{
		helga.OnStartCircleProjectile();
	}
	public void OnStartLittleSpider()
	{
		helga.OnStartLittleSpider();
	}
	public void OnPlayProvokeClip(int index)
	{
		helga.OnPlayProvokeClip(index);
	}
	public void OnPlayAttack2Sound()
	{
		helga.OnPlayAttack2Sound();
	}
	public void OnPlayAttackSound()
	{
		helga.OnPlayAttackSound();
	}
	public void OnMakeAttack3Effect()
	{
		helga.OnMakeAttack3Effect();
	}
	public void OnStartSpiderWeb()
	{
		helga.OnStartSpiderWeb();
	}
	public void OnStartCircleGroupProjectile()
	{
		helga.OnStartCircleGroupProjectile();
	}
	public void OnFinishEvade()
	{
		helga.OnFinishEvade();
	}
}
