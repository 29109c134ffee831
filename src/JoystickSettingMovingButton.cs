/*
 * Lets the player drag a control-layout button inside a rectangle marked by two corner transforms,
 * and tints its images while it is held. Awake works out the clamp limits and the pointer-to-local
 * scale. Init stores the change callback that OnEndDrag calls after SaveValues, so Init must run
 * before a drag ends. Subclasses override SaveValues, SaveAsDefaultValue and Init to persist their
 * own position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class JoystickSettingMovingButton : MonoBehaviour, IBeginDragHandler, IDragHandler, IPointerDownHandler, IPointerUpHandler, IEndDragHandler
{
	public RectTransform buttonDragAreaTopLeft;
	public RectTransform buttonDragAreaBottomRight;
	
	public Image[] slectedImageArray;
	public Color unselectedColor;
    public Color selectedColor;
	protected RectTransform rectTransform;

	protected float dragConst;

	private System.Action changeValueCallBack;

	private float dragAreaXmin; 
	private float dragAreaXmax;
	private float dragAreaYmin;
	private float dragAreaYmax;
	private void Awake()
	{
		rectTransform = GetComponent<RectTransform>();
		
		// Each limit is pulled in by half the button's size so the whole button stays inside the
		// markers: a 100-wide button gets Xmin equal to the top-left x plus 50.
		dragAreaXmin = buttonDragAreaTopLeft.localPosition.x + (rectTransform.sizeDelta.x * 0.5f);
		dragAreaXmax = buttonDragAreaBottomRight.localPosition.x - (rectTransform.sizeDelta.x * 0.5f);
		// The Y limits are also shifted by half the screen height in this object's units: a height
		// of 1080 with a vertical scale of 0.5 adds 1080.
		dragAreaYmin = buttonDragAreaBottomRight.localPosition.y + (rectTransform.sizeDelta.y * 0.5f) + ((Screen.height * 0.5f) / transform.lossyScale.y);
		dragAreaYmax = buttonDragAreaTopLeft.localPosition.y - (rectTransform.sizeDelta.y * 0.5f) + ((Screen.height * 0.5f) / transform.lossyScale.y);
		
		// Turns screen-pixel drag deltas into local units: at a scale of 0.5, a 10-pixel move
		// moves the button 20 units.
		dragConst = (1f / transform.lossyScale.x);
	}

	public void InversPositionX()
	{
		// Mirrors the button across its anchor's x and saves the new position at once.
		rectTransform.anchoredPosition = new Vector2(-rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y);
		SaveValues();
	}

	protected virtual void SaveValues()
	{
	}
	
	public void OnPointerDown(PointerEventData eventData)
	{
		SetAllowColor(selectedColor);
		// Moves the button to the end of its siblings so it draws above the other buttons while
		// held.
		transform.SetAsLastSibling();
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		SetAllowColor(unselectedColor);
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		SetAllowColor(selectedColor);
	}

	public void OnDrag(PointerEventData eventData)
	{
		var tempVector = rectTransform.anchoredPosition;
		tempVector += eventData.delta * dragConst;
		
		tempVector.x = Mathf.Clamp(tempVector.x, dragAreaXmin, dragAreaXmax);
		tempVector.y = Mathf.Clamp(tempVector.y, dragAreaYmin, dragAreaYmax);

		

		rectTransform.anchoredPosition = tempVector;

	}

	public void OnEndDrag(PointerEventData eventData)
	{
		SetAllowColor(unselectedColor);
		SaveValues();
		changeValueCallBack();
	}

	private void SetAllowColor(Color color)
	{
		for (int i = 0; i < slectedImageArray.Length; i++)
		{
			slectedImageArray[i].color = color;
		}
	}

	public virtual void SaveAsDefaultValue()
	{
	}

	public virtual void Init(System.Action changeValueCallBack)
	{
		this.changeValueCallBack = changeValueCallBack;

	}

}
