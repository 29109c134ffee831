/*
 * Plays sound clips by index from several public clip arrays, one method per group, and each
 * method takes the index from its caller. Every play method compares the index with its array's
 * length and does nothing when the index is not below it. The loop variants go through
 * PlayEffect3Loop, and OnStopLoopSound ends that looping sound through StopEffect3Loop.
 */
using UnityEngine;

public class SmileySoundPlayer : MonoBehaviour
{   
    public AudioClip[] provokeClipArray;
    public AudioClip[] jumpClipArray;
    public AudioClip[] attack1ClipArray;
    public AudioClip[] attack2ClipArray;
    public AudioClip[] attack3ClipArray;

    public void OnPlayProvokeSound(int index)
    {
        if (provokeClipArray.Length > index)
        {
            SoundManager.Instance.PlayEffect(provokeClipArray[index]);
        }
    }

    public void OnPlayJumpSound(int index)
    {
        if (jumpClipArray.Length > index)
        {
            SoundManager.Instance.PlayEffect(jumpClipArray[index]);
        }
    }

    /// <summary>
    /// Attack1 uses the same array for its looping and one-shot methods, so a single index can name
    /// a clip for either call.
    /// </summary>
    public void OnPlayAttack1LoopSound(int index)
    {
        if (attack1ClipArray.Length > index)
        {
            SoundManager.Instance.PlayEffect3Loop(attack1ClipArray[index]);
        }
    }

    public void OnStopLoopSound()
    {
       SoundManager.Instance.StopEffect3Loop();
    }

    public void OnPlayAttack1Sound(int index)
    {
        if (attack1ClipArray.Length > index)
        {
            SoundManager.Instance.PlayEffect(attack1ClipArray[index]);
        }
    }

    /// <summary>
    /// Attack3 also shares one array between its looping and one-shot methods, like attack1.
    /// </summary>
    public void OnPlayAttack3LoopSound(int index)
    {
        if (attack3ClipArray.Length > index)
        {
            SoundManager.Instance.PlayEffect3Loop(attack3ClipArray[index]);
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
        if(attack3ClipArray.Length>index)
        {
            SoundManager.Instance.PlayEffect(attack3ClipArray[index]);
        }
    }
}
