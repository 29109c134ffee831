/*
 * Plays Eugen's voice and attack sounds by index from five clip arrays through SoundManager. Each
 * On… method and its Play… twin do the same thing. An index at or past the end of its array is
 * skipped with no sound and no error. Only the first attack's clips go through
 * PlayEffectNoOverlap.
 */
using UnityEngine;

public class EugenSoundPlayer : MonoBehaviour
{
    public AudioClip[] provokeClipArray;
    public AudioClip[] attack1ClipArray;
    public AudioClip[] attack2ClipArray;
    public AudioClip[] attack3ClipArray;
    public AudioClip[] attack4ClipArray;
    public void OnPlayProvokeSound(int index)
    {
        // Bounds check against the array length: index 2 on a two-clip array plays nothing.
        if (provokeClipArray.Length > index)
        {
            SoundManager.Instance.PlayEffect(provokeClipArray[index]);
        }
    }
    public void OnPlayAttack1Sound(int index)
    {
        if (attack1ClipArray.Length > index)
        {
            // The no-overlap call with 0.5f is used for this attack alone; the other arrays play
            // with plain PlayEffect.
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
    /// <summary>
    /// Same behaviour as OnPlayProvokeSound.
    /// </summary>
    public void PlayProvokeSound(int index)
    {
        if (provokeClipArray.Length > index)
        {
            SoundManager.Instance.PlayEffect(provokeClipArray[index]);
        }
    }
    public void OnPlayAttack4Sound(int index)
    {
        if (attack4ClipArray.Length > index)
        {
            SoundManager.Instance.PlayEffect(attack4ClipArray[index]);
        }
    }
    public void PlayAttack1Sound(int index)
    {
        if (attack1ClipArray.Length > index)
        {
            SoundManager.Instance.PlayEffectNoOverlap(attack1ClipArray[index], 0.5f);
        }
    }
    public void PlayAttack2Sound(int index)
    {
        if (attack2ClipArray.Length > index)
        {
            SoundManager.Instance.PlayEffect(attack2ClipArray[index]);
        }
    }
    public void PlayAttack3Sound(int index)
    {
        if (attack3ClipArray.Length > index)
        {
            SoundManager.Instance.PlayEffect(attack3ClipArray[index]);
        }
    }
    public void PlayAttack4Sound(int index)
    {
        if (attack4ClipArray.Length > index)
        {
            SoundManager.Instance.PlayEffect(attack4ClipArray[index]);
        }
    }
}
