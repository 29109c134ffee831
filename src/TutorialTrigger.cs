/*
 * Forwards 2D trigger enter and exit events to the tutorial manager as configured names.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour
{
    public string enterFunctionName;
    public string exitFunctionName;

    private void OnTriggerEnter2D(Collider2D other)
    {
        // An empty or unset name turns that event off for this trigger.
        if (string.IsNullOrEmpty(enterFunctionName))
            return;

        TutorialManager.Instance.OnTutoralTriggerEnterEvent(enterFunctionName);
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (string.IsNullOrEmpty(exitFunctionName))
            return;

        TutorialManager.Instance.OnTutoralTriggerEnterEvent(exitFunctionName);
    }
}
