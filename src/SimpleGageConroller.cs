/*
 * Stretches the attached Image's width between minWidth and maxWidth in proportion to a fraction,
 * and hides the image when the fraction is 0.01 or less.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Image))]
public class SimpleGageConroller : MonoBehaviour
{

// Public Inspector Settings

    public float minWidth;
    public float maxWidth;


// Internal

    void Awake()
    {
        mImage = GetComponent<Image>();
    }

    public void SetValue(float percent)
    {
        if (percent > kFillMinValue)
        {
            mImage.enabled = true;

            // Width is interpolated and height kept: min 10, max 110 and 0.5 give 60. Values above
            // 1 are not clamped and exceed maxWidth.
            mImage.rectTransform.sizeDelta = new Vector2((maxWidth - minWidth) * percent + minWidth, mImage.rectTransform.sizeDelta.y);
        }
        else
        {
            mImage.enabled = false;
        }
    }


// Private

    private const float kFillMinValue = 0.01f;
    private Image       mImage;
}
