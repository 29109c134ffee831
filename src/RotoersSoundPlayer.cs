/*
 * Plays sound effects picked by an index. Provoke sounds come from their own array, and attack
 * sounds come from the array matching rotoers.reservedAttackPattern at call time. An index at or
 * past an array's length plays nothing. Patterns not listed in the switch play nothing.
 */
using UnityEngine;

public class RotoersSoundPlayer : MonoBehaviour
{
	public Rotoers rotoers;
	public AudioClip[] provokeClipArray;
	public AudioClip[] attack1ClipArray;
	public AudioClip[] attack2ClipArray;
	public AudioClip[] attack3ClipArray;
	public AudioClip[] attack4ClipArray;

	public void OnPlayProvokeSound(int index)
	{
		if (provokeClipArray.Length <= index)
			return;

		SoundManager.Instance.PlayEffect(provokeClipArray[index]);

	}

	public void OnPlayAttackSound(int index)
	{
		// The pattern is read when the sound is requested, so the sound follows whatever attack is
		// reserved at that moment.
		switch(rotoers.reservedAttackPattern)
		{
		case Rotoers.AttackPattern.Attack1_ArmUp:
			PlayAttack1Sound(index);
			break;
		case Rotoers.AttackPattern.Attack2_FollowArm:
			PlayAttack2Sound(index);
			break;
		case Rotoers.AttackPattern.Attack3_ArmWhip:
			PlayAttack3Sound(index);
			break;
		case Rotoers.AttackPattern.Attack4_CircleArm:
			PlayAttack4Sound(index);
			break;
		default:
			break;
		}
	}

	void PlayAttack1Sound(int index)
	{
		if (attack1ClipArray.Length <= index)
			return;
		
		SoundManager.Instance.PlayEffect(attack1ClipArray[index]);
	}

	void PlayAttack2Sound(int index)
	{
		if (attack2ClipArray.Length <= index)
			return;
		
		SoundManager.Instance.PlayEffect(attack2ClipArray[index]);
	}

	void PlayAttack4Sound(int index)
	{
		if (attack4ClipArray.Length <= index)
			return;
		
		SoundManager.Instance.PlayEffect(attack4ClipArray[index]);
	}

	void PlayAttack3Sound(int index)
	{
		if (attack3ClipArray.Length <= index)
			return;
		
		SoundManager.Instance.PlayEffect(attack3ClipArray[index]);
	}

}
