/*
 * Cycles a CanvasGroup through alpha values, holding each one for the matching entry of
 * loopIntervalArray and wrapping back to the first. On entering a step, the clip at the same
 * index, if one exists, plays through SoundManager. OnEnable restarts at index 0 without playing a
 * clip.
 */
using UnityEngine;

public class CanvasGroupAlphaLooper : MonoBehaviour
{
    public float[] loopAlphaArray;
    public float[] loopIntervalArray;
    public AudioClip[] clipArray;

    public CanvasGroup targetCanvasGroup;

    int loopIndex;
    float nextAlphaChangeTime;

    public void OnValidate()
    {
        if (loopAlphaArray.Length == 0)
            Debug.LogError("Muset Be loopAlphaArray.Length > 0");
        if (loopAlphaArray.Length != loopIntervalArray.Length)
            Debug.LogError("Muset Be loopAlphaArray.Length == loopIntervalArray.Length");
    }

    void OnEnable()
    {
        if (targetCanvasGroup == null)
            targetCanvasGroup = GetComponent<CanvasGroup>();

        loopIndex = 0;
        nextAlphaChangeTime = loopIntervalArray[loopIndex];
        targetCanvasGroup.alpha = loopAlphaArray[loopIndex];
    }
    void Update()
    {
        nextAlphaChangeTime -= Time.deltaTime;
        if (nextAlphaChangeTime < 0)
        {
            loopIndex++;
            if (loopIndex >= loopIntervalArray.Length)
                loopIndex = 0;
            // The timer resets to the full interval, so any time that overshot zero is dropped.
            // Example: intervals {1, 0.5} with alphas {1, 0} show alpha 1 for about 1 s, then 0
            // for 0.5 s, then repeat.
            nextAlphaChangeTime = loopIntervalArray[loopIndex];
            targetCanvasGroup.alpha = loopAlphaArray[loopIndex];

            if(clipArray.Length > loopIndex)
            {
                SoundManager.Instance.PlayEffect(clipArray[loopIndex]);
            }
        }
    }
}
