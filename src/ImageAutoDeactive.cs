/*
 * Shows the attached Image at native size, optionally with a new sprite, then hides it after a
 * delay and calls an optional handler.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImageAutoDeactive : MonoBehaviour
{
    Image targetImage;
    Action deactiveDone;

    void Awake()
    {
        targetImage = GetComponent<Image>();
    }

    public void SetImage(Sprite image, float delay = 0.5f, Action deactiveHandler = null)
    {
        targetImage.sprite = image;
        ShowImage(delay, deactiveHandler);
    }

    public void ShowImage(float delay = 0.5f, Action deactiveHandler = null)
    {
        // Stopping any running hide coroutine makes each new call restart the delay. Only the most
        // recently passed handler can then run.
        this.StopAllCoroutines();
        deactiveDone = deactiveHandler;
        targetImage.enabled = true;
        targetImage.SetNativeSize();
        this.StartCoroutine(Deactive(delay));
    }

    System.Collections.IEnumerator Deactive(float delay)
    {
        // WaitForSeconds counts scaled game time, so a slowed or paused timeScale stretches the
        // delay.
        yield return new WaitForSeconds(delay);

        targetImage.enabled = false;
        if (deactiveDone != null)
        {
            deactiveDone();
        }
    }
}
