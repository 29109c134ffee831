/*
 * Plays sound effects for each phase of the Rotoers arm attacks through SoundManager, skipping any
 * set that has no clips.
 */
using UnityEngine;

public class RotoersArmSoundPlayer : MonoBehaviour
{
	public AudioClip[] attack1_0ClipArray;
	public AudioClip[] attack1_1ClipArray;
	public AudioClip[] attack2ClipArray;
	public AudioClip[] attack3_0ClipArray;
	public AudioClip[] attack3_1ClipArray;
	public AudioClip[] attack3_2ClipArray;
	public AudioClip[] attack4ClipArray;
	/// <summary>
	/// Index 0 picks a random clip from the first set; any other index picks from the second.
	/// </summary>
	public void OnPlayAttack1Sound(int index)
	{
		if(index == 0)
		{
			if(attack1_0ClipArray.Length > 0)
			{
				SoundManager.Instance.PlayEffect(attack1_0ClipArray[Random.Range(0,attack1_0ClipArray.Length)]);
			}
		}
		else
		{
			if(attack1_1ClipArray.Length > 0)
			{
				SoundManager.Instance.PlayEffect(attack1_1ClipArray[Random.Range(0,attack1_1ClipArray.Length)]);
			}
		}
	}
	/// <summary>
	/// Plays the clip at that exact index, doing nothing when the index is past the end.
	/// </summary>
	public void OnPlayAttack2Sound(int index)
	{
		if(attack2ClipArray.Length > index)
		{
			SoundManager.Instance.PlayEffect(attack2ClipArray[index]);
		}
	}
	/// <summary>
	/// Indices 0 and 1 use their own sets; any other index uses the third.
	/// </summary>
	public void OnPlayAttack3Sound(int index)
	{
		if(index == 0)
		{
			if(attack3_0ClipArray.Length > 0)
			{
				SoundManager.Instance.PlayEffect(attack3_0ClipArray[Random.Range(0,attack3_0ClipArray.Length)]);
			}
		}
		else if(index == 1)
		{
			if(attack3_1ClipArray.Length > 0)
			{
				SoundManager.Instance.PlayEffect(attack3_1ClipArray[Random.Range(0,attack3_1ClipArray.Length)]);
			}
		}
		else
		{
			if(attack3_2ClipArray.Length > 0)
			{
				SoundManager.Instance.PlayEffect(attack3_2ClipArray[Random.Range(0,attack3_2ClipArray.Length)]);
			}
		}
	}
	/// <summary>
	/// Same as OnPlayAttack2Sound but routed through PlayEffectNoOverlap.
	/// </summary>
	public void OnPlayAttack4Sound(int index)
	{
		if(attack4ClipArray.Length > index)
		{
			SoundManager.Instance.PlayEffectNoOverlap(attack4ClipArray[index], 5);
		}
	}
}
