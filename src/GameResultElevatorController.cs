/*
 * Drives the result-screen elevator animator. Awake decides once whether this stage uses the up or
 * down variant, and Appear and Disappear fire the matching trigger. An optional emoticon object is
 * shown only on the Sachika_V2 stage.
 */
using UnityEngine;

public class GameResultElevatorController : MonoBehaviour {
    private Animator elevatorAnimator;
    private bool hasUpElevator;

    public GameObject emoticonObject;

    void Awake() {
        elevatorAnimator = GetComponent<Animator>();
        // These are the same two stages for which the drop controller stays active.
        hasUpElevator = Global.Instance.stageId == "Pascal2" || Global.Instance.stageId == "Hans2";

        if (emoticonObject != null) {
            emoticonObject.SetActive(Global.Instance.stageId == "Sachika_V2");
        }
    }

    public void Appear() {
        if (hasUpElevator) {
            elevatorAnimator.SetTrigger(MetaData.AppearUpSync);
        } else {
            elevatorAnimator.SetTrigger(MetaData.AppearDownSync);
        }
    }

    public void Disappear() {
        if (hasUpElevator) {
            elevatorAnimator.SetTrigger(MetaData.DisappearUpSync);
        } else {
            elevatorAnimator.SetTrigger(MetaData.DisappearDownSync);
        }
    }
}
