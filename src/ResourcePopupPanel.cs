/*
 * Shows a reward popup for a resource id and an amount, passed as the first two parameters, with
 * the amount displayed exactly as given. Gold and platinum coin use sprites and sounds assigned on
 * the component. Any other id is treated as a bonus-stage cartridge item: its names come from the
 * item and bonus stage tables, and its images are loaded by name from the main menu load manager.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ResourcePopupPanel : BasePopup
{
	public Text     resourceNameText;
	public Text     gainText;
	public Text 	countText;
	public Image    resourceImage;
	public Image    resourceImage_Small;
	public Sprite   goldSprite;
	public Sprite   goldSprite_Small;
	public Sprite   platiumCoinSprite;
	public Sprite   platiumCoinSprite_Small;
	public AudioClip    goldClip;
	public AudioClip 	platinumCoinClip;

	public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
	{
		base.Init(confirmCallbackFunction, cancelCallbackFunction, values);

		string resourceId	= values[0];
		string resourceVal	= values[1];
		
		if(resourceId == "Gold")
		{
			resourceNameText.text = GameData.Instance.texts ["Gold"];
			gainText.text = GameData.Instance.texts["ResourcePopup_GainResource_Gold"];
			
			resourceImage.sprite = goldSprite;
			// SetNativeSize resizes each image to its new sprite's pixel size, since the sprites
			// assigned here can differ in size.
			resourceImage.SetNativeSize();
			resourceImage_Small.sprite = goldSprite_Small;
			resourceImage_Small.SetNativeSize();
			
			SoundManager.Instance.PlayEffect(goldClip);
		}
		else if(resourceId == "PlatinumCoin")
		{
			resourceNameText.text = GameData.Instance.texts ["BlueCoin"];
			gainText.text = GameData.Instance.texts["ResourcePopup_GainResource_Coin"];
			resourceImage.sprite = platiumCoinSprite;
			resourceImage.SetNativeSize();
			resourceImage_Small.sprite = platiumCoinSprite_Small;
			resourceImage_Small.SetNativeSize();
			
			SoundManager.Instance.PlayEffect(platinumCoinClip);
		}
		else
		{
			// The bonus stage key is the second '_'-separated piece of the id, so "A_B" gives "B"
			// and "A_B_C" also gives "B".
			string bonusStageContentsId = resourceId.Split('_')[1];

			// Missing keys are only logged, and execution continues to the lookups below.
			if(GameData.Instance.items.ContainsKey(resourceId) == false)
			{
				Debug.LogError(resourceId + " is not Items.");
			}
			
			if(GameData.Instance.m_dicBonusStage.ContainsKey(bonusStageContentsId) == false)
			{
				Debug.LogError(bonusStageContentsId + " is not BonusStageId.");
			}
			
			resourceNameText.text = GameData.Instance.texts [GameData.Instance.m_dicBonusStage[bonusStageContentsId].name];
			gainText.text = string.Format(GameData.Instance.texts["ResourcePopup_GainResource_Cartridge"], GameData.Instance.texts[GameData.Instance.items[resourceId].name]);
			// Both images use the same bonus stage key with different name prefixes, and no sound
			// is played in this branch.
			resourceImage.sprite = SceneSingleton<MainMenuLoadManager>.Instance.GetSprite("Ui/BonusStageThumbnail", "CartridgeLarge_" + bonusStageContentsId);
			resourceImage.SetNativeSize();
			resourceImage_Small.sprite = SceneSingleton<MainMenuLoadManager>.Instance.GetSprite("Ui/BonusStageThumbnail", "Cartridge_" + bonusStageContentsId);
			resourceImage_Small.SetNativeSize();
		}

		countText.text = resourceVal;
	}
}
