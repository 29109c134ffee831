/*
 * Plays the opening-door transition. OpenDoor activates the panel, sets the Animator speed, fires
 * the Open trigger and keeps the completion callback. OnDeactive hides the panel and runs that
 * callback once. A clip given to SetMusicClip is played once by OnPlayMusic and then cleared.
 */
using UnityEngine;
using System;

public class SceneDoorOpeningPanel : MonoBehaviour
{
    public AudioClip openingClip;
    private Animator m_anim;
    private AudioClip m_music;
    private Action m_openAnimationComplete;

    private void Awake()
    {
        m_anim = GetComponent<Animator>();
    }

    public void OpenDoor(Action openAnimationComplete, float animationSpeed)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        // A second OpenDoor before OnDeactive replaces the pending callback, so only the last one
        // runs.
        m_openAnimationComplete = openAnimationComplete;

        // The speed stays on the Animator after this call, so it also affects later animations
        // until it is set again.
        m_anim.speed = animationSpeed;
        m_anim.SetTrigger(MetaData.Open);
    }

    public void OnDeactive()
    {
        gameObject.SetActive(false);
        if (this.m_openAnimationComplete != null)
        {
            this.m_openAnimationComplete();
            // The callback is cleared so that a repeated OnDeactive does not run it again.
            this.m_openAnimationComplete = null;
        }
    }

    public void SetMusicClip(AudioClip music)
    {
        m_music = music;
    }

    public void OnPlaySound()
    {
        if (openingClip != null)
        {
            SoundManager.Instance.PlayEffect(openingClip);
        }
    }

    public void OnPlayMusic()
    {
        if (m_music == null)
        {
            return;
        }
        SoundManager.Instance.PlayMusic(m_music, 0f);
        // The clip is cleared so that a later OnPlayMusic without a new SetMusicClip does nothing.
        m_music = null;
    }
}
