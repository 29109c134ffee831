/*
 * Plays clips picked by index from per-attack arrays through SoundManager; an index at or past the
 * array length is ignored. The provoke clips use PlayEffect2, and attack 3 can also play as a loop
 * through PlayEffect3Loop.
 */
using UnityEngine;

public class SachikaBossSoundPlayer : MonoBehaviour {
	public AudioClip[] provokeClipArray;
	public AudioClip[] attack1ClipArray;
	public AudioClip[] attack2ClipArray;
	public AudioClip[] attack3ClipArray;
	public AudioClip[] attack4ClipArray;

	public void OnPlayAttack2Sound(int index) {
		if (attack2ClipArray.Length > index) {
			SoundManager.Instance.PlayEffect(attack2ClipArray[index]);
		}
	}

	public void OnPlayProvokeSound(int index) {
		if (provokeClipArray.Length > index) {
			SoundManager.Instance.PlayEffect2(provokeClipArray[index]);
		}
	}

	public void OnPlayAttack1Sound(int index) {
		if (attack1ClipArray.Length > index) {
			SoundManager.Instance.PlayEffect(attack1ClipArray[index]);
		}
	}

	public void OnPlayAttack3Sound(int index) {
		if (attack3ClipArray.Length > index) {
			SoundManager.Instance.PlayEffect(attack3ClipArray[index]);
		}
	}

	public void OnPlayAttack4Sound(int index) {
		if (attack4ClipArray.Length > index) {
			SoundManager.Instance.PlayEffect(attack4ClipArray[index]);
		}
	}

	public void OnPlayAttack3LoopSound(int index) {
		if (attack3ClipArray.Length > index) {
			SoundManager.Instance.PlayEffect3Loop(attack3ClipArray[index]);
		}
	}

	/// <summary>
	/// SachikaBoss.StopAllProjectiles also stops this loop.
	/// </summary>
	public void OnStopEffect3LoopSound() {
		SoundManager.Instance.StopEffect3Loop();
	}
}
