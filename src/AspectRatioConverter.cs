/*
 * Adjusts configured UI elements once per screen to fit its width-to-height ratio. Awake records
 * each target's original value from the live RectTransform or GridLayoutGroup, and Start then
 * calls Apply. Apply passes the current ratio, the range 0.5625 to 0.75, and each entry's original
 * and minimum values to Utils.MapInterval, then writes the result back to the single property that
 * entry's array controls. Each array stands for one property (uniform scale, X scale, Y scale,
 * anchored Y, height, top offset, bottom offset, grid cell size), and the same component may
 * appear in several arrays.
 */
using UnityEngine;

/// <summary>
/// Each public array is a set of inspector-assigned targets; an entry's originalValue is filled in
/// Awake and its minValue is the second endpoint passed to MapInterval.
/// </summary>
public class AspectRatioConverter : MonoBehaviour {
    public ConvertRectTransformInfo[]   scale;
    public ConvertRectTransformInfo[]   scaleX;
    public ConvertRectTransformInfo[]   scaleY;
    public ConvertRectTransformInfo[]   posY;
    public ConvertRectTransformInfo[]   height;
    public ConvertRectTransformInfo[]   top;
    public ConvertRectTransformInfo[]   bottom;
    public ConvertGridLayoutInfo[]      gridCell;

    //*********************************************************************
	// Private Variables
    //
    //*********************************************************************

    //*********************************************************************
	// Public Variables
    //
    //*********************************************************************

    //*********************************************************************
	// Initialize Variables
    //
    //*********************************************************************

    //*********************************************************************
	// Get, Set Methods
    //
    //*********************************************************************

    //*********************************************************************
	// Contruct Methods
    //
    //*********************************************************************


    //*********************************************************************
	// Life Cycle Methods
    //
    //*********************************************************************
    void Awake() {
        // Originals must be captured in Awake, before Start runs Apply, because Apply overwrites
        // these same properties; only the Y component of localScale is read for uniform-scale
        // entries.
        for (int i = 0; i < scale.Length; ++i) {
            scale[i].originalValue = scale[i].targetRectTransform.localScale.y;
        }

        for (int i = 0; i < scaleX.Length; ++i) {
            scaleX[i].originalValue = scaleX[i].targetRectTransform.localScale.x;
        }

        for (int i = 0; i < scaleY.Length; ++i) {
            scaleY[i].originalValue = scaleY[i].targetRectTransform.localScale.y;
        }

        for (int i = 0; i < posY.Length; ++i) {
            posY[i].originalValue = posY[i].targetRectTransform.anchoredPosition.y;
        }

        for (int i = 0; i < height.Length; ++i) {
            height[i].originalValue = height[i].targetRectTransform.sizeDelta.y;
        }

        for (int i = 0; i < top.Length; ++i) {
            top[i].originalValue = top[i].targetRectTransform.offsetMax.y;
        }

        for (int i = 0; i < bottom.Length; ++i) {
            bottom[i].originalValue = bottom[i].targetRectTransform.offsetMin.y;
        }

        // Only the cell height is stored, yet Apply writes the result to both cell width and
        // height.
        for (int i = 0; i < gridCell.Length; ++i) {
            gridCell[i].originalValue = gridCell[i].targetGridLayoutGroup.cellSize.y;
        }
    }
    
    void Start() {
        // Apply runs once here, so a resolution change after Start is not picked up; because it
        // always maps from the stored originals, calling it again would not compound earlier
        // changes.
        Apply();
    }

    //*********************************************************************
	// Event Callback Methods
    //
    //*********************************************************************


    //*********************************************************************
	// Private Methods
    //
    //*********************************************************************
    private void Apply() {
        // The cast to float comes before the division; otherwise 1080 / 1920 would be integer
        // division and give 0. On a 1080x1920 screen the ratio is 0.5625, the lower end of the
        // range passed below.
        float aspectRatio = (float)Screen.width / Screen.height;

        for (int i = 0; i < scale.Length; ++i) {
            // The converted value is written to X and Y together so the element keeps its
            // proportions, while Z is fixed at 1.
            float converted = Utils.MapInterval(aspectRatio, 0.5625f, 0.75f, scale[i].originalValue, scale[i].minValue);
            scale[i].targetRectTransform.localScale = new Vector3(converted, converted, 1.0f);
        }

        for (int i = 0; i < scaleX.Length; ++i) {
            float converted = Utils.MapInterval(aspectRatio, 0.5625f, 0.75f, scaleX[i].originalValue, scaleX[i].minValue);
            // Only X changes; the current Y scale is kept, and Z is reset to 1.
            scaleX[i].targetRectTransform.localScale = new Vector3(converted, scaleX[i].targetRectTransform.localScale.y, 1.0f);
        }

        for (int i = 0; i < scaleY.Length; ++i) {
            float converted = Utils.MapInterval(aspectRatio, 0.5625f, 0.75f, scaleY[i].originalValue, scaleY[i].minValue);
            scaleY[i].targetRectTransform.localScale = new Vector3(scaleY[i].targetRectTransform.localScale.x, converted, 1.0f);
        }

        for (int i = 0; i < posY.Length; ++i) {
            float converted = Utils.MapInterval(aspectRatio, 0.5625f, 0.75f, posY[i].originalValue, posY[i].minValue);
            // Only the Y of anchoredPosition is replaced; X is kept.
            posY[i].targetRectTransform.anchoredPosition = new Vector2(posY[i].targetRectTransform.anchoredPosition.x, converted);
        }

        for (int i = 0; i < height.Length; ++i) {
            float converted = Utils.MapInterval(aspectRatio, 0.5625f, 0.75f, height[i].originalValue, height[i].minValue);
            // Only the height part of sizeDelta changes; the width delta is kept.
            height[i].targetRectTransform.sizeDelta = new Vector2(height[i].targetRectTransform.sizeDelta.x, converted);
        }

        for (int i = 0; i < top.Length; ++i) {
            // Unlike every other array, top entries pass minValue negated, so for a minValue of 40
            // the second endpoint given to MapInterval is -40; offsetMax.y is measured from the
            // top edge.
            float converted = Utils.MapInterval(aspectRatio, 0.5625f, 0.75f, top[i].originalValue, -top[i].minValue);
            top[i].targetRectTransform.offsetMax = new Vector2(top[i].targetRectTransform.offsetMax.x, converted);
        }

        for (int i = 0; i < bottom.Length; ++i) {
            float converted = Utils.MapInterval(aspectRatio, 0.5625f, 0.75f, bottom[i].originalValue, bottom[i].minValue);
            // Writes only offsetMin.y, moving the bottom edge while leaving the left offset alone.
            bottom[i].targetRectTransform.offsetMin = new Vector2(bottom[i].targetRectTransform.offsetMin.x, converted);
        }
                        
        for (int i = 0; i < gridCell.Length; ++i) {
            float converted = Utils.MapInterval(aspectRatio, 0.5625f, 0.75f, gridCell[i].originalValue, gridCell[i].minValue);
            // The cell is made square from the single mapped height value, whatever its original
            // width was.
            gridCell[i].targetGridLayoutGroup.cellSize = new Vector2(converted, converted);
        }
    }
}
