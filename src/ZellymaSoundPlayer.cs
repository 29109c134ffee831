/*
 * Plays the boss's sound effects from clip arrays chosen by index. Provoke, attack and harpoon
 * sounds are picked by the caller's index, while flying clips play in turn.
 */
using UnityEngine;

public class ZellymaSoundPlayer : MonoBehaviour
{

    public AudioClip[] provokeClipArray;
    public AudioClip[] flyingpClipArray;
    public AudioClip[] attack2ClipArray;
    public AudioClip[] attack3ClipArray;
    public AudioClip[] harpoonClipArray;

    public void OnPlayProvokeSound(int index)
    {
        // The index is checked only against the array length, so an index at or past the end plays
        // nothing.
        if (index < provokeClipArray.Length)
            SoundManager.Instance.PlayEffect(provokeClipArray[index]);
    }

    /// <summary>
    /// The next flying clip to play. It wraps back to 0, so a three-clip array plays clips 0, 1, 2,
    /// 0, and so on.
    /// </summary>
    int m_FlyingClipIndex = 0;
    public void OnPlayFlyingClip()
    {
        if (m_FlyingClipIndex >= flyingpClipArray.Length)
            m_FlyingClipIndex = 0;

        SoundManager.Instance.PlayEffect(flyingpClipArray[m_FlyingClipIndex++]);
    }

    public void OnPlayAttack2Sound(int index)
    {
        if (index < attack2ClipArray.Length)
            SoundManager.Instance.PlayEffect(attack2ClipArray[index]);
    }

    public void OnPlayAttack3Sound(int index)
    {
        if (index < attack3ClipArray.Length)
            SoundManager.Instance.PlayEffect(attack3ClipArray[index]);
    }

    public void OnPlayHarpoonSound(int index)
    {
        // Index 0 is played when the harpoon fires and index 1 when it hits.
        if (index < harpoonClipArray.Length)
            SoundManager.Instance.PlayEffect(harpoonClipArray[index]);
    }
}
