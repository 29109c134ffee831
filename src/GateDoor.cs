/*
 * Plays the gate's opening animation on request and provides handlers that play its sounds and,
 * once opening finishes, start the tutorial's finishing coroutine.
 */
using UnityEngine;

public class GateDoor : MonoBehaviour
{
    public AudioClip interactionBeepClip;
    public AudioClip largeElevatorOpenClip;

    private Animator m_Animator;

    private void Awake()
    {
        m_Animator = GetComponent<Animator>();
    }

    public void Open()
    {
        m_Animator.SetTrigger(MetaData.hashDoOn);
    }

    public void OnFinishOpen()
    {
        // The coroutine runs on this component, so it halts if this object is disabled.
        StartCoroutine(TutorialManager.Instance.FinishTutorial());
    }

    public void OnPlayInteractionBeepSound()
    {
        SoundManager.Instance.PlayEffect(interactionBeepClip);
    }

    public void OnPlayDoorOpenSound()
    {
        SoundManager.Instance.PlayEffect(largeElevatorOpenClip);
    }
}
