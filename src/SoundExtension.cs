/*
 * Two components pass sound requests to the SoundManager singleton. PlaySoundArray plays a clip
 * chosen by index, and PlaySounds plays a random clip from its array. Static helpers play a given
 * clip directly.
 */
using UnityEngine;

public class PlaySoundArray : MonoBehaviour
{
    public AudioClip[] audioClips;

    public void OnPlaySound(int soundIndex)
    {
        // An index at or past the array length plays nothing.
        if (soundIndex < audioClips.Length)
        {
            SoundManager.Instance.PlayEffect(audioClips [soundIndex]);
        }
    }

    public void OnPlaySoundLoop(int soundIndex)
    {
        if (soundIndex < audioClips.Length)
        {
            SoundManager.Instance.PlayEffectLoop(audioClips [soundIndex]);
        }
    }

    public void OnStopSoundLoop()
    {
        SoundManager.Instance.StopEffectLoop();
    }

    public void OnPlayMusic(int soundIndex)
    {
        SoundManager.Instance.PlayMusic(audioClips [soundIndex], 0f);
    }

    public void OnStopMusic(float fadeTime)
    {
        SoundManager.Instance.StopMusic(fadeTime);
    }
}

public class PlaySounds : MonoBehaviour
{
    public AudioClip[] audioClips;

    public void OnPlaySound()
    {
        // With more than one clip a random index is picked (the upper bound is excluded), a single
        // clip is played directly, and an empty array plays nothing.
        if (audioClips.Length > 1)
        {
            SoundManager.Instance.PlayEffect(audioClips [Random.Range(0, audioClips.Length)]);
        }
        else if (audioClips.Length == 1)
        {
            SoundManager.Instance.PlayEffect(audioClips [0]);
        }
    }

    public void OnPlaySteadySound()
    {
        if (audioClips.Length > 1)
        {
            // Uses the same selection as OnPlaySound but sends the clip to PlaySteadyEffect.
            SoundManager.Instance.PlaySteadyEffect(audioClips [Random.Range(0, audioClips.Length)]);
        }
        else if (audioClips.Length == 1)
        {
            SoundManager.Instance.PlaySteadyEffect(audioClips [0]);
        }
    }

    /// <summary>
    /// These static methods let other code play one clip through the same manager without a
    /// PlaySounds instance.
    /// </summary>
    public static void OnPlaySound(AudioClip audioClip)
    {
        SoundManager.Instance.PlayEffect(audioClip);
    }

    public static void OnPlaySteadySound(AudioClip audioClip)
    {
        SoundManager.Instance.PlaySteadyEffect(audioClip);
    }
}
