/*
 * Drives the gig's fire animation and decides hit or miss when the shot ends. StartFire plays the
 * fire sound, animation and red light, and runs only once until Reset clears the state.
 * OnFinishFire asks the attach trigger whether the target overlaps it. On an overlap it tells
 * angero of the hit; otherwise it plays the miss animation and sound. Init and OnFinishFireFail
 * both go through Reset.
 */
using UnityEngine;

public class GigController : MonoBehaviour
{
    private Animator m_anim;
    public AttachToObjectTrigger attackToEnemyTrigger;
    public Angero angero;
    public GigLightController gigLightController;
    private bool isState_Fire = false;

    private void Awake()
    {
        m_anim = GetComponent<Animator>();
    }

    public void Init()
    {
        Reset();
        // Clears the overlap flag so a stale value from an earlier shot is not read as a hit.
        attackToEnemyTrigger.Init();
    }

    public void StartFire()
    {
        // Repeat calls while firing do nothing, so sound and light change once per shot.
        if (isState_Fire)
            return;

		isState_Fire = true;
		SoundManager.Instance.PlayEffect(angero.gigFireClip);
        m_anim.SetTrigger(MetaData.Fire);
        gigLightController.GigFired();
    }

    public void Reset()
    {
        m_anim.SetTrigger(MetaData.resetTrigger);
        isState_Fire = false;
    }

    public void OnFinishFire()
    {
        if (attackToEnemyTrigger.GetIsTriggerEnter())
        {
            angero.HitToGig();
        }
        else
        {
            m_anim.SetTrigger(MetaData.PROC_HASH_GIG_FIRE_END);
			SoundManager.Instance.PlayEffect(angero.gigMissClip);
		}
    }

    public void OnFinishFireFail()
    {
        Reset();
    }

    public void StartFireSuccess()
    {
        m_anim.SetTrigger(MetaData.FireSuccess);
    }

    public void StartTwitch()
    {
        m_anim.SetTrigger(MetaData.Twitch);
    }

    public void StartEscape()
    {
        m_anim.SetTrigger(MetaData.Escape);
    }

    public void StartTwitchSuccess()
    {
        m_anim.SetTrigger(MetaData.TwitchSuccess);
    }

    public void StartEscapeSuccess()
    {
        m_anim.SetTrigger(MetaData.EscapeSuccess);
    }
}
