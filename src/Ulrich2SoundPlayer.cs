/*
 * Holds clip arrays and plays them through SoundManager, mostly from animation events that pass an
 * index. Indexes past the end of an array play nothing.
 */
using UnityEngine;

public class Ulrich2SoundPlayer : MonoBehaviour
{
    public AudioClip[] provokeClipArray;
    public AudioClip[] footStepClipArray;

    public AudioClip[] attack1ClipArray;
    public AudioClip[] attack2ClipArray;
    public AudioClip[] attack3ClipArray;
    public AudioClip[] attack4ClipArray;

    /// <summary>
    /// Index of the next footstep clip; it wraps to 0, so footsteps cycle through the array in
    /// order.
    /// </summary>
    int m_CurrentFootStepClipIndex;

    public void OnPlayFootStepClip()
    {
        if (m_CurrentFootStepClipIndex >= footStepClipArray.Length)
        {
            m_CurrentFootStepClipIndex = 0;
        }
        SoundManager.Instance.PlayEffect(footStepClipArray[m_CurrentFootStepClipIndex++]);
    }
    
    public void OnPlayProvokeSound(int index)
    {
        // Index guard: with 2 clips, an index of 2 or more is silently skipped; the attack methods
        // below use the same check.
        if (provokeClipArray.Length > index)
        {
            SoundManager.Instance.PlayEffect(provokeClipArray[index]);
        }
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
}
