/*
 * Lets the player switch between Normal and Hard difficulty. Init enables the Hard button only
 * once Hard is in the player's difficulty set, and shows a lock image otherwise. It also enlarges
 * and whitens the current option while dimming the other. Each selection handler cancels if the
 * chosen mode is already active. Otherwise it sets and saves the difficulty, reinitializes helmet
 * effects and returns to the main menu through a door transition.
 */
using UnityEngine;
using UnityEngine.UI;

public class DifficultyPopupPanel : BasePopup
{
	public RectTransform normalButtonParent;

	public RectTransform evilButtonParent;

	public Button evilButton;

	public Sprite evilButtonEnabledImage;

	public Sprite evilButtonDisableImage;

	public Image evilButtonImage;

	public Image normalButtonImage;

	public Text evilButtonText;

	public Text normalButtonText;

	public GameObject lockedImage;

	/// <summary>
	/// Gray at 70 percent brightness, used for the option that is not current.
	/// </summary>
	private Color enabledTextColor = new Color(0.7f, 0.7f, 0.7f);

	public void OnPressedEvilButton()
	{
		if (!Global.Instance.IsNormalDifficulty())
		{
			OnCancelEvent();
			return;
		}
		// The options are saved before leaving for the main menu, so the new difficulty is stored
		// before the scene changes.
		Global.Instance.SetDifficulty("Hard");
		Global.Instance.SaveOptions();
		HelmetEffectManager.Instance.Init();
		GlobalUi.Instance.sceneLoader.GotoMainMenu(SceneLoader.TransitionType.Door);
	}

	public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
	{
		base.Init(confirmCallbackFunction, cancelCallbackFunction, values);
		if (Global.Instance.ContainDifficulty("Hard"))
		{
			evilButton.interactable = true;
			evilButtonImage.sprite = evilButtonEnabledImage;
			lockedImage.SetActive(false);
		}
		else
		{
			evilButton.interactable = false;
			evilButtonImage.sprite = evilButtonDisableImage;
			lockedImage.SetActive(true);
		}
		// Scale 1.1 marks the current difficulty. The other button is reset to 1, so repeated Init
		// calls do not leave both enlarged.
		if (Global.Instance.IsNormalDifficulty())
		{
			normalButtonParent.localScale = new Vector3(1.1f, 1.1f, 1f);
			evilButtonParent.localScale = new Vector3(1f, 1f, 1f);
			normalButtonImage.color = Color.white;
			evilButtonImage.color = enabledTextColor;
			normalButtonText.color = Color.white;
			evilButtonText.color = enabledTextColor;
		}
		else
		{
			normalButtonParent.localScale = new Vector3(1f, 1f, 1f);
			evilButtonParent.localScale = new Vector3(1.1f, 1.1f, 1f);
			normalButtonImage.color = enabledTextColor;
			evilButtonImage.color = Color.white;
			normalButtonText.color = enabledTextColor;
			evilButtonText.color = Color.white;
		}
	}

	public void OnSelectNormalDifficulty()
	{
		if (Global.Instance.IsNormalDifficulty())
		{
			OnCancelEvent();
			return;
		}
		Global.Instance.SetDifficulty("Normal");
		Global.Instance.SaveOptions();
		HelmetEffectManager.Instance.Init();
		GlobalUi.Instance.sceneLoader.GotoMainMenu(SceneLoader.TransitionType.Door);
	}

	public void OnSelectEvilDifficulty()
	{
		if (!Global.Instance.IsNormalDifficulty())
		{
			OnCancelEvent();
			return;
		}
		Global.Instance.SetDifficulty("Hard");
		Global.Instance.SaveOptions();
		HelmetEffectManager.Instance.Init();
		GlobalUi.Instance.sceneLoader.GotoMainMenu(SceneLoader.TransitionType.Door);
	}

	public void OnPressedEvilButton_Inactive()
	{
		if (Global.Instance.IsNormalDifficulty())
		{
			OnCancelEvent();
			return;
		}
		// This path switches from Hard to Normal with the same steps as OnSelectNormalDifficulty.
		Global.Instance.SetDifficulty("Normal");
		Global.Instance.SaveOptions();
		HelmetEffectManager.Instance.Init();
		GlobalUi.Instance.sceneLoader.GotoMainMenu(SceneLoader.TransitionType.Door);
	}
}
