/*
 * Plays sound effects through the shared SoundManager for calls that pass an index into one of
 * several clip arrays. Each indexed method compares the index with its array's length and plays
 * nothing when the index is at or past the end; index 3 on a three-clip array, for example, is
 * skipped. Footsteps take no index and instead cycle through their array in order.
 */
using UnityEngine;


public class ChimeraSoundPlayer : MonoBehaviour {
    public AudioClip[] provokeClipArray;
    public AudioClip[] provokeDamagedClipArray;
    public AudioClip[] footStepClipArray;
    public AudioClip[] attack1ClipArray;
    public AudioClip[] attack2ClipArray;
    public AudioClip[] attack3ClipArray;
    public AudioClip[] attack4ClipArray;
    public AudioClip[] attack5ClipArray;
    public AudioClip[] attack6ClipArray;

    /// <summary>
    /// Index of the next footstep clip, kept between calls so the cycle continues.
    /// </summary>
    private int footstep_index;
    public void OnPlayProvokeDamagedSound(int index)
    {
        if (provokeDamagedClipArray.Length > index)
        {
            SoundManager.Instance.PlayEffect(provokeDamagedClipArray[index]);
        }
    }
    public void OnPlayProvokeSound(int index)
    {
        if (provokeClipArray.Length > index)
        {
            SoundManager.Instance.PlayEffect(provokeClipArray[index]);
        }
    }

    public void OnPlayFootStepClip()
    {
        // The wrap happens before the read because the post-increment below can leave the index
        // one past the end; with three clips the order is 0,1,2,0,1.
        if (footstep_index >= footStepClipArray.Length)
        {
            footstep_index = 0;
        }
        SoundManager.Instance.PlayEffect(footStepClipArray[footstep_index++]);
    }

    public void OnPlayAttack1Sound(int index)
    {
        if (attack1ClipArray.Length > index)
        {
            SoundManager.Instance.PlayEffect(attack1ClipArray[index]);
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
    public void OnPlayAttack5Sound(int index)
    {
        if (attack5ClipArray.Length > index)
        {
            SoundManager.Instance.PlayEffect(attack5ClipArray[index]);
        }
    }
    public void OnPlayAttack6Sound(int index)
    {
        if (attack6ClipArray.Length > index)
        {
            SoundManager.Instance.PlayEffect(attack6ClipArray[index]);
        }
    }

}
