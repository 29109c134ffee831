/*
 * Event-scene hooks for this boss: closing the scene disables the next button and starts the stage
 * result as a win, and animation events drive a separate flight animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ulrich2EventScene : EventScene
{
    public Animator flightAnimator;
    public override void OnCloseEventScene()
    {
        eventSceneControlPanel.nextButton.interactable = false;
        SceneSingleton<StageManager>.Instance.StartGameResult(true);
    }

    public void OnSetFlightAnimationTrigger(string triggerName)
    {
        flightAnimator.SetTrigger(triggerName);
    }

    public void OnButtonInteractableOff()
    {
        eventSceneControlPanel.nextButton.interactable = false;
    }
}
