/*
 * Shows one selectable helmet in a list. Load stores the id, fills the name and icon, hooks the
 * button, and sets the new mark. A click opens the change popup, whose confirm logs ChangeHelmet
 * only when the id differs from the current helmet. The confirm then tells the enclosing
 * HelmetPanel to select this id and saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelmetInfoPanel : MonoBehaviour
{
	public Text nameText;
	public Image helmetIconImage;
	public GameObject selectedObject;
	public GameObject newMarkObject;


	Button button;

	string id;

	void Awake()
	{
		// Expects a Button on this same object; Load uses it.
		button = GetComponent<Button>();

		selectedObject.SetActive(false);
	}

	public void Load(string helmetId, Sprite iconSprite)
	{
		this.id = helmetId;

		HelmetInfo info = GameData.Instance.m_dicHelmet[id];
		nameText.text = GameData.Instance.texts[info.textId];
		helmetIconImage.sprite = iconSprite;
		helmetIconImage.GetComponent<AtlasPivotToPositionOnce>().Init();
		button.onClick.AddListener(	delegate
		                           	{
										OnButtonClicked();
		                           	});

		RefreshNewMark();
	}

	void OnButtonClicked()
	{
		SceneSingleton<MainMenuPopupManager>.Instance.ShowHelmetChangePopup (id, OnSelectButtonClicked);
	}

	public void SelectHelmet(bool value)
	{
		if (value == true)
		{
			selectedObject.SetActive(true);
		}
		else
		{
			selectedObject.SetActive(false);
		}
	}

	void OnSelectButtonClicked()
	{
		if (Global.Instance.helmetId != id)
			Global.Instance.IncreaseLog("ChangeHelmet", 1, string.Empty);

		// The search starts at the parent, skipping this object, and finds HelmetPanel on the
		// parent or an ancestor.
		transform.parent.GetComponentInParent<HelmetPanel>().SelectHelmet(id);
		Global.Instance.SaveDifficulties();
	}

	public void RefreshNewMark()
	{
		newMarkObject.SetActive( NewMarkManager.Instance.IsNew(NewMarkManager.NewIconMarkType.Helmet, id) );
	}
	
}
