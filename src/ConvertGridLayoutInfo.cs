using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A grid cell size that AspectRatioConverter scales with the screen's aspect ratio:
/// originalValue at 9:16 (taken from the grid in Awake), minValue at 3:4.
/// </summary>
[System.Serializable]
public class ConvertGridLayoutInfo
{
    public GridLayoutGroup targetGridLayoutGroup;
    public float minValue;
    [HideInInspector]
    public float originalValue;
}
