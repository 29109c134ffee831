/*
 * Plays Rocco's sound clips through the SoundManager, one method for each clip set, with an index
 * that selects the clip.
 */
using UnityEngine;

public class RoccoSoundPlayer : MonoBehaviour
{
    public AudioClip[] provokeClipArray;
    public AudioClip[] footStepClipArray;
    public AudioClip[] attack1ClipArray;
    public AudioClip[] attack2ClipArray;
    public AudioClip[] attack3ClipArray;
    public AudioClip[] attack4ClipArray;
    private int footStepClipIndex;

    public void OnPlayProvokeSound(int index)
    {
        // Out-of-range indices above the array are ignored silently.
        if (provokeClipArray.Length > index)
        {
            SoundManager.Instance.PlayEffect(provokeClipArray[index]);
        }
    }

    public void OnPlayFootStepClip()
    {
        // Footsteps cycle in order; with three clips the sequence is 0, 1, 2, 0, and so on.
        if (footStepClipIndex >= footStepClipArray.Length)
        {
            footStepClipIndex = 0;
        }

        SoundManager.Instance.PlayEffect(footStepClipArray[footStepClipIndex++]);
    }

    public void OnPlayAttack1Sound(int index)
    {
        if (attack1ClipArray.Length > index)
        {
            // Unlike the other sets, attack 1 uses the no-overlap playback at 0.5f.
            SoundManager.Instance.PlayEffectNoOverlap(attack1ClipArray[index], 0.5f);
        }
    }

    public void OnPlayAttack2Sound(int index)
    {
        if (attack2ClipArray.Length > index)
        {
            SoundManager.Instance.PlayEffect(attack2ClipArray[index]);
        }
    }

    public void OnPlayAttack3Sound(int index)
    {
        if (attack3ClipArray.Length > index)
        {
            SoundManager.Instance.PlayEffect(attack3ClipArray[index]);
        }
    }

    public void OnPlayAttack4Sound(int index)
    {
        if (attack4ClipArray.Length > index)
        {
            SoundManager.Instance.PlayEffect(attack4ClipArray[index]);
        }
    }
}
