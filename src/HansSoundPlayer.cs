/*
 * Plays boss sound clips through the shared SoundManager. Each handler takes a clip by index from
 * its own attack or provoke array. Any index at or beyond the array's length is ignored, so that
 * call plays nothing. The evade handler plays a single clip without an index.
 */
using UnityEngine;

public class HansSoundPlayer : MonoBehaviour
{
    public AudioClip[] provokeClipArray;
    public AudioClip[] attack1ClipArray;
    public AudioClip[] attack2ClipArray;
    public AudioClip[] attack3ClipArray;
    public AudioClip[] attack4ClipArray;
    public AudioClip[] attack5ClipArray;
    public AudioClip evadeClip;

    /// <summary>
    /// Attack 1 is the only indexed set sent to PlayEffectNoOverlap; the provoke and other attack
    /// sets go through PlayEffect.
    /// </summary>
    public void OnPlayAttack1Sound(int index)
    {
        // With three clips, index 2 plays the last clip and index 3 is skipped.
        if (attack1ClipArray.Length > index)
        {
            SoundManager.Instance.PlayEffectNoOverlap(attack1ClipArray[index]);
        }
    }

    public void OnPlayProvokeSound(int index)
    {
        if (provokeClipArray.Length > index)
        {
            SoundManager.Instance.PlayEffect(provokeClipArray[index]);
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

    public void OnPlayAttack5Sound(int index)
    {
        if (attack5ClipArray.Length > index)
        {
            SoundManager.Instance.PlayEffect(attack5ClipArray[index]);
        }
    }

    /// <summary>
    /// There is no length check here, because evadeClip is a single clip rather than an array.
    /// </summary>
    public void OnPlayEvadeSound()
    {
        SoundManager.Instance.PlayEffect(evadeClip);
    }

    public void OnPlayAttack4Sound(int index)
    {
        if (attack4ClipArray.Length > index)
        {
            SoundManager.Instance.PlayEffect(attack4ClipArray[index]);
        }
    }
}
