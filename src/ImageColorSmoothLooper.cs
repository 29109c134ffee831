/*
 * Fades a UI Image steadily from one listed color to the next, cycling back to the first. Each
 * fade lasts the interval paired with the color it heads toward. OnEnable first fades from the
 * image's current color to entry 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageColorSmoothLooper : MonoBehaviour
{

    public Color[] loopColorArray;
    public float[] loopIntervalArray;
    public Image targetImage;

    private int loopIndex = 0;
    private float loopTimer = 0;
    private float intervalTimer = 0;

    private Color fromColor;
    private Color toColor;

    public void OnValidate()
    {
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
        intervalTimer += Time.deltaTime;
        // Once a fade is done, the color just reached becomes the new start and the index moves
        // on, wrapping to 0 after the last entry.
        if (intervalTimer >= loopTimer)
        {
            fromColor = loopColorArray[loopIndex];

            loopIndex++;
            if (loopIndex >= loopIntervalArray.Length)
            {
                loopIndex = 0;
            }

            intervalTimer = 0;
            loopTimer = loopIntervalArray[loopIndex];
            toColor = loopColorArray[loopIndex];
        }

        // Example: an interval of 2 with 0.5 elapsed gives t = 0.25, a quarter of the way.
        // Color.Lerp clamps t to the range 0 to 1.
        targetImage.color = Color.Lerp(fromColor , toColor , intervalTimer / loopTimer );
    }

    void OnEnable()
    {
        if (targetImage == null)
        {
            targetImage = GetComponent<Image>();
        }

        loopIndex = 0;
        loopTimer = loopIntervalArray[loopIndex];
        fromColor = targetImage.color;
        intervalTimer = 0;
        toColor = loopColorArray[loopIndex];
    }
}
