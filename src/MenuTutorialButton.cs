/*
 * Lifts a menu button out of its layout onto the panel's tutorial layer so it can be highlighted,
 * and restores it when clicked. Init leaves an empty placeholder in the button's slot, reparents
 * the button and replaces its click event with one that only calls OnClickButton. LateUpdate then
 * keeps the button and indicator on the placeholder. OnClickButton removes the placeholder, puts
 * the button back at its old sibling index, restores and invokes the original event, and runs the
 * tutorial callback before or after it as firstRunOriginalButtonEvent says. Init must run before
 * OnClickButton.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MenuTutorialButton : MonoBehaviour
{
	public enum ButtonType
	{
		items,
		shop,
		secondaryWeapon,
		LockedSecondaryWeapon,
		DevelopWeapon,
		Modes,
		ArcadeRoom,
		Achievenment,
		DailyBox,
		SachikaCoupon,
		BuySchematic,
	}

	public ButtonType buttonType;
	public bool firstRunOriginalButtonEvent;
	public RectTransform targetScrollRect;
	public float targetScrollOffsetY;
	System.Action tutorialClick;
	bool isInit;
	int buttonSiblingIndex;
	GameObject bakedEmptyGameObject;
	Transform bakedParent;
	MenuCommunicationPanel bakedMenuCommunicationPanel;
	Button.ButtonClickedEvent bakedOriginalEvent;

	void LateUpdate ()
	{
		// Before Init or after the click there is no placeholder to follow.
		if (!isInit) {
			return;
		}
		// Following the placeholder keeps the lifted button on its original spot if the layout
		// moves.
		transform.position = bakedEmptyGameObject.transform.position;
		bakedMenuCommunicationPanel.buttonIndicator.transform.position = transform.position;
		bakedMenuCommunicationPanel.tutorialButtonParent.localScale = bakedParent.localScale;
	}

	public void OnClickButton ()
	{
		DestroyImmediate (bakedEmptyGameObject);
		transform.SetParent (bakedParent);
		transform.SetSiblingIndex (buttonSiblingIndex);
		isInit = false;
		if (!firstRunOriginalButtonEvent) {
			tutorialClick ();
		}
		Button targetButton = gameObject.GetComponentInChildren<Button> ();
		targetButton.onClick.RemoveListener (OnClickButton);
		int eventCount = targetButton.onClick.GetPersistentEventCount ();
		for (int i = 0; i < eventCount; i++) {
			targetButton.onClick.SetPersistentListenerState (i, UnityEventCallState.RuntimeOnly);
		}
		// Restoring the stored event brings back the original listeners, which are then invoked
		// once for this click.
		targetButton.onClick = bakedOriginalEvent;
		bakedOriginalEvent = null;
		targetButton.onClick.Invoke ();
		if (firstRunOriginalButtonEvent) {
			tutorialClick ();
		}
	}

	public void Init (MenuCommunicationPanel menuCommunicationPanel, System.Action clickEvent)
	{
		if (targetScrollRect != null) {
			// Shifts the scroll content by targetScrollOffsetY so the target button comes into
			// view.
			targetScrollRect.anchoredPosition = new Vector2 (targetScrollRect.anchoredPosition.x, targetScrollRect.anchoredPosition.y + targetScrollOffsetY);
		}
		tutorialClick = clickEvent;
		isInit = true;
		bakedMenuCommunicationPanel = menuCommunicationPanel;
		buttonSiblingIndex = transform.GetSiblingIndex ();
		bakedParent = transform.parent;
		bakedEmptyGameObject = new GameObject ("EmptyTutorialButton");
		bakedMenuCommunicationPanel.tutorialButtonParent.position = bakedParent.position;
		bakedMenuCommunicationPanel.tutorialButtonParent.localScale = bakedParent.localScale;
		bakedEmptyGameObject.AddComponent<RectTransform> ();
		bakedEmptyGameObject.transform.SetParent (bakedParent);
		bakedEmptyGameObject.transform.position = transform.position;
		// The placeholder takes the button's sibling index so the layout keeps the slot while the
		// button is away.
		bakedEmptyGameObject.transform.SetSiblingIndex (buttonSiblingIndex);
		transform.SetParent (bakedMenuCommunicationPanel.tutorialButtonParent);
		bakedMenuCommunicationPanel.buttonIndicator.transform.position = transform.position;
		bakedMenuCommunicationPanel.buttonIndicator.transform.SetAsLastSibling ();
		Button targetButton = gameObject.GetComponentInChildren<Button> ();
		bakedOriginalEvent = targetButton.onClick;
		// The original listeners are held aside in bakedOriginalEvent, so only OnClickButton fires
		// during the tutorial.
		targetButton.onClick = new Button.ButtonClickedEvent ();
		int eventCount = targetButton.onClick.GetPersistentEventCount ();
		for (int i = 0; i < eventCount; i++) {
			targetButton.onClick.SetPersistentListenerState (i, UnityEventCallState.Off);
		}
		targetButton.onClick.AddListener (OnClickButton);
	}
}
