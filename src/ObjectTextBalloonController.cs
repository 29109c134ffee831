/*
 * Shows a speech balloon for the player or the enemy. The balloon comes from the inherited pool by
 * the prefab's name and is kept in go until FinishTextBalloon hides it. StartTextBalloon anchors
 * the balloon, plays a short or long speech effect for the player, optionally plays a voice clip
 * and refocuses the camera, and then enables screenButton, which FinishTextBalloon disables again.
 */
using UnityEngine.UI;
using UnityEngine;

public class ObjectTextBalloonController : ObjectPoolController
{
    public GameObject textBalloonObject;
    public Button screenButton;
    public AudioClip speakShortClip;
    public AudioClip speakLongClip;

    private GameObject go;
    private const int multiLineHeight = 50;

    public void StartTextBalloon(string objectType, string message, string clipName, bool isCameraFocus, bool isSkipMode)
    {
        go = GetObject(textBalloonObject.name);

        var textBalloon = go.GetComponent<ObjectTextBalloon>();
        // Any objectType other than exactly "Player" selects the enemy object.
        var playerObject = (objectType == "Player") ? SceneSingleton<StageManager>.Instance.playerObject : SceneSingleton<StageManager>.Instance.enemyObject;
        var textBalloonTransform = playerObject.GetComponent<MovingObject>().textBalloonTransform;
        // Falls back to the object's own transform when no balloon anchor is set.
        var trans = (textBalloonTransform != null) ? textBalloonTransform : playerObject.transform;

        textBalloon.Init(trans, message);

        if (objectType == "Player")
        {
            // The height is read after Init has set the text, so a message taller than 50 units
            // gets the long clip.
            if (textBalloon.balloonText.preferredHeight > multiLineHeight)
            {
                SoundManager.Instance.PlayEffect(speakLongClip);
            }
            else
            {
                SoundManager.Instance.PlayEffect(speakShortClip);
            }
        }

        if (!string.IsNullOrEmpty(clipName))
        {
            // Stops the previous voice on the second effect channel before the new clip starts.
            SoundManager.Instance.StopEffect2();
            SoundManager.Instance.PlayEffect2(Resources.Load<AudioClip>("Sounds/Voices/" + clipName));
        }

        if (isCameraFocus)
        {
            if (isSkipMode)
            {
                // Skip mode uses 0.1 instead of 0.3. The camera receives textBalloonTransform
                // itself, not the fallback trans, so it can be null here.
                SceneSingleton<CameraManager>.Instance.ChangeTarget(textBalloonTransform, 0.1f, -1f);
            }
            else
            {
                SceneSingleton<CameraManager>.Instance.ChangeTarget(textBalloonTransform, 0.3f, -1f);
            }
        }

        screenButton.interactable = true; 
    }

    public void FinishTextBalloon()
    {
        if (go != null)
        {
            go.SetActive(false);
        }
        screenButton.interactable = false;
    }
}
