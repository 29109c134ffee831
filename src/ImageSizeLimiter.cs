/*
 * ResetSize waits until the end of the frame, then resets the Image to the scale saved in Awake so
 * repeated calls don't compound. It shrinks the Image uniformly so that size times scale fits
 * maxWidth and maxHeight. It then shifts the Image vertically so its scaled half-height stays
 * between positionDownLimit and positionUpLimit.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[RequireComponent(typeof(Image))]
public class ImageSizeLimiter : MonoBehaviour
{

    public int maxWidth = 100;
    public int maxHeight = 100;
    public int positionUpLimit = 64;
    public int positionDownLimit = -100000;

    private Vector3 originScale;
    private Image image;



    IEnumerator ResetSizeDelay()
    {
        // Waiting until the end of the frame means sizeDelta is read after the rest of this
        // frame's updates.
        yield return new WaitForEndOfFrame();



        var minScale = float.MaxValue;
        image.transform.localScale = originScale;

        var rScale = originScale;
        {
            var ssize = image.rectTransform.sizeDelta;

            if (ssize.x * rScale.x > maxWidth)
            {
                // Example: a width of 200 with maxWidth 100 gives scale 0.5. When both sides are
                // too big, the smaller ratio wins.
                minScale = Mathf.Min(minScale, (float)maxWidth / image.rectTransform.sizeDelta.x);
            }
        }

        {
            var ssize = image.rectTransform.sizeDelta;

            if (ssize.y * rScale.y > maxHeight)
            {
                minScale = Mathf.Min(minScale, (float)maxHeight / image.rectTransform.sizeDelta.y);
            }
        }

        if (minScale != float.MaxValue)
        {
            image.transform.localScale = new Vector3(minScale, minScale, 1);
        }

        // aSize is half the scaled height. For example, height 100 at scale 0.5 gives 25, so with
        // positionUpLimit 64 the y is capped at 64 - 25 = 39.
        var aSize = image.rectTransform.sizeDelta.y * image.transform.localScale.y * 0.5f;

        if (image.rectTransform.anchoredPosition.y + aSize > positionUpLimit)
        {
            image.rectTransform.anchoredPosition = new Vector2(image.rectTransform.anchoredPosition.x, positionUpLimit - aSize);
        }
        else if (image.rectTransform.anchoredPosition.y - aSize < positionDownLimit)
        {
            image.rectTransform.anchoredPosition = new Vector2(image.rectTransform.anchoredPosition.x, positionDownLimit + aSize);
        }

    }

    void Awake()
    {
        image = GetComponent<Image>();
        originScale = image.transform.localScale;
    }

    public void ResetSize()
    {
        StartCoroutine(ResetSizeDelay());
    }

}
