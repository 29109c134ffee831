/*
 * Places a balloon text over a followed transform in every LateUpdate, after that frame's movement
 * has run. Init copies the transform's world position directly; InitOtherCamera instead projects
 * it through the main camera into screen coordinates. Each init clears the other field, so only
 * one mode is active, and when both fields are null the balloon stays where it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectTextBalloon : MonoBehaviour
{
    public Text balloonText;

    private Transform textBalloonObjectTransform;
    private Transform textBalloonObjectTransformWithCameraFocus;

    public void Init(Transform textBalloonObjectTransform, string message)
    {
        this.textBalloonObjectTransform = textBalloonObjectTransform;
        this.textBalloonObjectTransformWithCameraFocus = null;
        this.balloonText.text = message;
    }

    public void InitOtherCamera(Transform textBalloonObjectTransform, string message)
    {
        this.textBalloonObjectTransformWithCameraFocus = textBalloonObjectTransform;
        this.textBalloonObjectTransform = null;
        this.balloonText.text = message;
    }

    void LateUpdate()
    {
        if(textBalloonObjectTransform != null)
        {
            transform.position = textBalloonObjectTransform.position;
        }
        else if(textBalloonObjectTransformWithCameraFocus != null)
        {
            transform.position = RectTransformUtility.WorldToScreenPoint(SceneSingleton<CameraManager>.Instance.mainCamera, textBalloonObjectTransformWithCameraFocus.position);
        }
    }
}
