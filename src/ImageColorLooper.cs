/*
 * Steps a UI Image through a list of colors, holding each one for its matching interval. On each
 * step it plays the sound clip with the same index, if there is one. OnEnable restarts at the
 * first color, with no sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageColorLooper : MonoBehaviour
{
    public Color[] loopColorArray;
    public float[] loopIntervalArray;
    public AudioClip[] clipArray;
    public Image targetImage;

    private int loopIndex = 0;
    private float loopTimer = 0;

    public void OnValidate()
    {
        // These checks only log errors in the editor and do not stop bad arrays from being used.
        if (loopColorArray.Length == 0)
        {
            Debug.LogError("Muset Be loopColorArray.Length > 0");
        }
        if (loopColorArray.Length != loopIntervalArray.Length)
        {
            Debug.LogError("Muset Be loopColorArray.Length == loopIntervalArray.Length");
        }
    }



    void Update()
    {
        loopTimer -= Time.deltaTime;
        // A negative timer means the current interval has run out. Any overshoot is dropped when
        // the timer is reset to the next interval.
        if (loopTimer < 0)
        {
            loopIndex++;
            if (loopIndex >= loopIntervalArray.Length)
            {
                loopIndex = 0;
            }

            loopTimer = loopIntervalArray[loopIndex];
            targetImage.color = loopColorArray[loopIndex];

            // clipArray may be shorter than the color list, and steps past its end play no sound.
            if (clipArray.Length > loopIndex)
            {
                SoundManager.Instance.PlayEffect(clipArray[loopIndex]);
            }
        }
    }

    void OnEnable()
    {
        if (targetImage == null)
        {
            targetImage = GetComponent<Image>();
        }

        loopIndex = 0;
        loopTimer = loopIntervalArray[loopIndex];
        targetImage.color =  loopColorArray[loopIndex];
    }
}
