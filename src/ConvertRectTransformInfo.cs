using UnityEngine;

/// <summary>
/// One RectTransform value that AspectRatioConverter scales with the screen's aspect ratio:
/// originalValue at 9:16 (taken from the RectTransform in Awake), minValue at 3:4.
/// </summary>
[System.Serializable]
public class ConvertRectTransformInfo
{
    public RectTransform targetRectTransform;
    public float minValue;
    [HideInInspector]
    public float originalValue;
}
