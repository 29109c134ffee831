/*
 * Shows one weapon's development or upgrade status in a menu panel and runs the develop/upgrade
 * purchase. Load caches the weapon id, its static info and its save record, then picks a layout
 * from the saved state. Closed shows the schematic icon and development requirements, Open shows
 * the next upgrade's requirements or a max-level view, and Developing shows a progress gauge that
 * Update refreshes every frame. Each layout finishes by configuring the single button through
 * SetDevelopButton. A click pays, starts development, refreshes related UI, reloads this panel and
 * saves.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class WeaponInfoPanel : MonoBehaviour
{
	/// <summary>
	/// Idle shows the button but disables it; Develop and Upgrade make it clickable; Max keeps the
	/// max-level label with no click handler.
	/// </summary>
	public enum ButtonState
	{
		Idle,
		Develop,
		Upgrade,
		Max
	}

	[Header("Common")]
	[Space]
	public GameObject upgradeRequireGroup;

	public GameObject developRequireGroup;

	public Text nameText;

	public Image iconImage;

	public Image lockedImage;

	public Image weaponBackLightImage;

	public Text descriptionText;

	public Image upgradeLevelBg;

	public Text upgradeLevelText;

	public Button developButton;

	public CanvasGroup developButtonCanvasGroup;

	public Image buttonImage;

	public Text buttonText;

	public Animator buttonTextAnimator;

	public Sprite developButtonSprite;

	public Sprite upgradeButtonSprite;

	public Sprite disableButtonSprite;

	public GameObject buttonGroupObject;

	public GameObject gageGroupObject;

	public GameObject upgradeLightObject;

	public GameObject developingGroupObject;

	public GameObject maxGroupObject;

	public Image goldCoinImage;

	public Text costGoldText;

	public Text upgradeText;

	public Text developLimitLevelText;

	public Image schematicPieceGage;

	public Image schematicPieceLightGage;

	public Text schematicPieceCountText;

	public Text schematicPieceMaxCountText;

	public Image schematicUpgradePieceGage;

	public Image schematicUpgradePieceLightGage;

	public Text schematicUpgradePieceCountText;

	public Text schematicUpgradePieceMaxCountText;

	public GageScaleController gageScaleController;

	public Text remainTimeText;

	public Image gageImage;

	public Sprite developGageSprite;

	public Sprite upgradeGageSprite;

	public AudioClip developClip;

	private string weaponId;

	private WeaponInfo weaponInfo;

	private WeaponSaveData weaponSaveData;

	/// <summary>
	/// Cost text color when the player's total gold covers the cost.
	/// </summary>
	private static Color enabledTextColor = new Color(0.992f, 0.694f, 0.16f);

	/// <summary>
	/// Cost text color when the player's total gold is short of the cost.
	/// </summary>
	private static Color disabledTextColor = new Color(1f, 0f, 0.447f);

	/// <summary>
	/// Width in pixels that the light gauge always extends past the main gauge, so a light gauge
	/// stays visible even at a tiny fill ratio.
	/// </summary>
	private const int NoPieceGageOffset = 28;

	/// <summary>
	/// Captured once in Init and used as the full-width size when SetPieceGage scales the main
	/// gauge.
	/// </summary>
	private Vector2 schematicGageOriginalSize;

	/// <summary>
	/// Stored minus NoPieceGageOffset, so SetPieceGage scales only the shrinkable part of the light
	/// gauge and adds the fixed offset back.
	/// </summary>
	private Vector2 schematicGageLightOriginalSize;

	private Color disableUpgradeTextColor = new Color(0.7f, 0.7f, 0.7f);

	/// <summary>
	/// Load also calls Init, so this flag keeps the original sizes from being re-read after
	/// SetPieceGage has already shrunk the gauges.
	/// </summary>
	private bool initFlag;

	private void Awake()
	{
		Init();
	}

	private void Init()
	{
		if (!initFlag)
		{
			initFlag = true;
			schematicGageOriginalSize = schematicPieceGage.rectTransform.sizeDelta;
			schematicGageLightOriginalSize = schematicPieceLightGage.rectTransform.sizeDelta;
			// Example: a light gauge 228 wide is stored as 200; at a fill ratio of 0.5
			// SetPieceGage sets 200 * 0.5 + 28 = 128.
			schematicGageLightOriginalSize.x -= NoPieceGageOffset;
		}
	}

	/// <summary>
	/// upgradeCount indexes upgradeList; 0 selects the initial development requirements, and higher
	/// values select that upgrade step's cost and text. Owned pieces are the global item count
	/// stored under the weapon id.
	/// </summary>
	private void DisplayRequirement(int upgradeCount)
	{
		int num = (int)Global.Instance.GetItemCount(weaponId);
		int num2 = weaponInfo.upgradeList[upgradeCount].schematicCount;
		if (upgradeCount == 0)
		{
			upgradeRequireGroup.SetActive(false);
			developRequireGroup.SetActive(true);
			// The level requirement gets one color when the player's level meets it and another
			// when it does not.
			string text = ((weaponInfo.requiredLevel <= (int)Global.Instance.level) ? "<color=#10FFFF>" : "<color=#FF0072>");
			developLimitLevelText.text = text + GameData.Instance.texts["Level"] + " " + weaponInfo.requiredLevel + "</color> " + GameData.Instance.texts["MainUI_WeaponUpgradeLevelSuffix"];
			SetPieceGage(num, num2, schematicPieceGage, schematicPieceLightGage);
			schematicPieceCountText.text = num.ToString();
			schematicPieceMaxCountText.text = num2.ToString();
		}
		else
		{
			upgradeRequireGroup.SetActive(true);
			developRequireGroup.SetActive(false);
			int moneyToShow = weaponInfo.upgradeList[upgradeCount].cost;
			string text2 = weaponInfo.upgradeList[upgradeCount].textId;
			// A cost of zero or less hides both the coin icon and the cost text.
			if (moneyToShow > 0)
			{
				goldCoinImage.enabled = true;
				costGoldText.enabled = true;
				// The "#,##0" format adds group separators, so 12500 shows as "12,500".
				costGoldText.text = moneyToShow.ToString("#,##0");
				costGoldText.color = ((moneyToShow <= (int)Global.Instance.totalGold) ? enabledTextColor : disabledTextColor);
			}
			else
			{
				goldCoinImage.enabled = false;
				costGoldText.enabled = false;
			}
			SetPieceGage(num, num2, schematicUpgradePieceGage, schematicUpgradePieceLightGage);
			schematicUpgradePieceCountText.text = num.ToString();
			schematicUpgradePieceMaxCountText.text = num2.ToString();
			// An empty text id blanks the label instead of looking up a missing key.
			upgradeText.text = ((!string.IsNullOrEmpty(text2)) ? GameData.Instance.texts[text2] : string.Empty);
		}
	}

	/// <summary>
	/// Deducts the gold cost of the given upgrade step and reports it as an economy sink event.
	/// </summary>
	private void PayGold(int upgradeCount)
	{
		int moneyToPay = weaponInfo.upgradeList[upgradeCount].cost;
		Global.Instance.DecreaseTotalGold(moneyToPay);
		GlobalUi.Instance.spectrum.EconomySinkEvent("items", "start_upgrade", weaponId, "gold", moneyToPay);
	}

	public void OnWatchedAd()
	{
		SceneSingleton<MainMenuPopupManager>.Instance.ShowWeaponDevelopSkipPopup(weaponId, null, null, null);
	}

	private void SetDeveloping()
	{
		// While developing, nextUpgradeCount is the step in progress, so the name shows the level
		// before it. It is clamped to 0 for a first development, where 0 - 1 would be -1.
		int num = (int)weaponSaveData.nextUpgradeCount - 1;
		if (num < 0)
		{
			num = 0;
		}
		upgradeText.color = Color.gray;
		SetName(num);
		buttonGroupObject.SetActive(false);
		gageGroupObject.SetActive(true);
		developingGroupObject.SetActive(true);
		maxGroupObject.SetActive(false);
		upgradeRequireGroup.SetActive(false);
		developRequireGroup.SetActive(false);
		lockedImage.enabled = false;
		// A positive index means the weapon already exists, so it shows the real icon and upgrade
		// gauge. Otherwise it shows the schematic icon and develop gauge.
		if ((int)weaponSaveData.nextUpgradeCount > 0)
		{
			SetIconSprite(false);
			gageImage.sprite = upgradeGageSprite;
			weaponBackLightImage.enabled = true;
		}
		else
		{
			SetIconSprite(true);
			gageImage.sprite = developGageSprite;
			weaponBackLightImage.enabled = false;
		}
	}

	private void SetOpen()
	{
		// The shown name is the current level, one step behind the next upgrade index.
		int num = (int)weaponSaveData.nextUpgradeCount - 1;
		SetName(num);
		SetIconSprite(false);
		buttonGroupObject.SetActive(true);
		gageGroupObject.SetActive(false);
		developingGroupObject.SetActive(false);
		weaponBackLightImage.enabled = true;
		lockedImage.enabled = false;
		int num2 = weaponInfo.upgradeList.Length;
		// If the next index reaches the list length, every upgrade is done. For example, with 5
		// steps a nextUpgradeCount of 5 shows the max view.
		if ((int)weaponSaveData.nextUpgradeCount >= num2)
		{
			upgradeRequireGroup.SetActive(false);
			developRequireGroup.SetActive(false);
			maxGroupObject.SetActive(true);
			buttonText.text = GameData.Instance.texts["MainUI_MaxLevel"];
			buttonImage.sprite = disableButtonSprite;
			SetDevelopButton(ButtonState.Max);
			return;
		}
		maxGroupObject.SetActive(false);
		DisplayRequirement((int)weaponSaveData.nextUpgradeCount);
		buttonText.text = GameData.Instance.texts["MainUI_UpgradeButton"];
		buttonImage.sprite = upgradeButtonSprite;
		// CanDevelopWeapon decides whether the button is usable; when it is not, the upgrade text
		// is dimmed.
		if (Global.Instance.CanDevelopWeapon(weaponInfo, weaponId, (int)weaponSaveData.nextUpgradeCount))
		{
			upgradeText.color = Color.white;
			SetDevelopButton(ButtonState.Upgrade);
		}
		else
		{
			upgradeText.color = disableUpgradeTextColor;
			SetDevelopButton(ButtonState.Idle);
		}
	}

	private void SetClosed()
	{
		int num = 0;
		upgradeText.color = Color.gray;
		SetName(num);
		SetIconSprite(true);
		buttonGroupObject.SetActive(true);
		gageGroupObject.SetActive(false);
		upgradeRequireGroup.SetActive(true);
		developingGroupObject.SetActive(false);
		maxGroupObject.SetActive(false);
		weaponBackLightImage.enabled = false;
		// DisplayRequirement resets both requirement groups for this index, overriding the group
		// visibility set just above.
		DisplayRequirement((int)weaponSaveData.nextUpgradeCount);
		buttonText.text = GameData.Instance.texts["MainUI_DevelopButton"];
		buttonImage.sprite = developButtonSprite;
		if (Global.Instance.CanDevelopWeapon(weaponInfo, weaponId, (int)weaponSaveData.nextUpgradeCount))
		{
			lockedImage.enabled = false;
			SetDevelopButton(ButtonState.Develop);
		}
		else
		{
			lockedImage.enabled = true;
			SetDevelopButton(ButtonState.Idle);
		}
	}

	/// <summary>
	/// weaponId must be a key in m_dicWeapon. A state other than the three handled cases updates
	/// only the description text and leaves the rest of the layout as it was.
	/// </summary>
	public void Load(string weaponId, WeaponSaveData weaponSaveData)
	{
		Init();
		this.weaponId = weaponId;
		weaponInfo = GameData.Instance.m_dicWeapon[this.weaponId];
		this.weaponSaveData = weaponSaveData;
		Global.WeaponState state = this.weaponSaveData.state;
		descriptionText.text = GameData.Instance.texts[weaponInfo.description];
		switch (state)
		{
		case Global.WeaponState.Closed:
			SetClosed();
			break;
		case Global.WeaponState.Open:
			SetOpen();
			break;
		case Global.WeaponState.Developing:
			SetDeveloping();
			break;
		}
	}

	/// <summary>
	/// Rebuilds the panel from the cached id and save record, reflecting any change made to that
	/// record since the last load.
	/// </summary>
	public void Reset()
	{
		Load(weaponId, weaponSaveData);
	}

	private void SetIconSprite(bool isSchematic)
	{
		if (isSchematic)
		{
			string assetName = weaponId + "_Schematic";
			iconImage.sprite = SceneSingleton<MainMenuLoadManager>.Instance.GetSprite("Ui/WeaponIcons", assetName);
		}
		else
		{
			iconImage.sprite = SceneSingleton<MainMenuLoadManager>.Instance.GetSprite("Ui/WeaponIcons", weaponId);
		}
		// Re-runs the atlas pivot alignment because the sprite was just swapped.
		iconImage.GetComponent<AtlasPivotToPositionOnce>().Init();
	}

	private void SetDevelopButton(ButtonState buttonState)
	{
		// Clearing first stops repeated loads from stacking OnButtonClicked handlers, which would
		// charge once per handler on a single click.
		developButton.onClick.RemoveAllListeners();
		switch (buttonState)
		{
		case ButtonState.Idle:
			buttonTextAnimator.SetTrigger(MetaData.readyAnimatorTriggerName);
			developButton.interactable = false;
			developButtonCanvasGroup.blocksRaycasts = true;
			upgradeLightObject.SetActive(false);
			break;
		case ButtonState.Develop:
			buttonTextAnimator.SetTrigger(MetaData.Active);
			developButton.interactable = true;
			developButtonCanvasGroup.blocksRaycasts = true;
			developButton.onClick.AddListener(OnButtonClicked);
			upgradeLightObject.SetActive(false);
			break;
		case ButtonState.Upgrade:
			buttonTextAnimator.SetTrigger(MetaData.buttonActiveAnimatorTriggerName);
			developButton.interactable = true;
			developButtonCanvasGroup.blocksRaycasts = true;
			developButton.onClick.AddListener(OnButtonClicked);
			upgradeLightObject.SetActive(true);
			break;
		case ButtonState.Max:
			buttonTextAnimator.SetTrigger(MetaData.buttonActiveAnimatorTriggerName);
			developButton.interactable = true;
			// Max leaves the button interactable for its normal look, but it has no listener and
			// blocks no raycasts, so clicks on it do nothing.
			developButtonCanvasGroup.blocksRaycasts = false;
			upgradeLightObject.SetActive(false);
			break;
		}
	}

	private void OnButtonClicked()
	{
		SoundManager.Instance.PlayEffect(developClip);
		// Payment and the schematic count both use the index read before the save record is handed
		// to DevelopingWeapon. Reset then redraws from whatever state that record holds afterward.
		PayGold((int)weaponSaveData.nextUpgradeCount);
		Global.Instance.DevelopingWeapon(weaponId, weaponInfo.upgradeList[(int)weaponSaveData.nextUpgradeCount].schematicCount, weaponSaveData);
		Global.Instance.RemoveWeaponUpgradeMarks();
		SceneSingleton<MainMenuManager>.Instance.RefreshInventoryTabMark();
		// The search starts at the parent and walks up its ancestors to reach the owning
		// WeaponPanel.
		transform.parent.GetComponentInParent<WeaponPanel>().ResetWeaponIconState(weaponId);
		Reset();
		// Saving runs only after the state change and UI refresh, so the saved resources, weapons,
		// items and cloud copy match what is displayed.
		Global.Instance.SaveResources();
		Global.Instance.SaveWeapons();
		Global.Instance.SaveItems();
		NativeManager.Instance.SaveDataToCloud_Auto();
	}

	private void SetPieceGage(int count, int maxCount, Image gage, Image gageLight)
	{
		// With zero pieces, both gauges are hidden instead of leaving the light gauge's fixed
		// offset showing as a sliver.
		if (count == 0)
		{
			gage.enabled = false;
			gageLight.enabled = false;
			return;
		}
		gage.enabled = true;
		gageLight.enabled = true;
		float num = (float)count / (float)maxCount;
		// Clamped so surplus pieces cannot overfill. For example, 3 of 10 gives 0.3, while 12 of
		// 10 gives 1.
		num = Mathf.Min(1f, num);
		gage.rectTransform.sizeDelta = new Vector2(schematicGageOriginalSize.x * num, schematicGageOriginalSize.y);
		gageLight.rectTransform.sizeDelta = new Vector2(schematicGageLightOriginalSize.x * num + NoPieceGageOffset, schematicGageLightOriginalSize.y);
	}

	private void SetName(int upgradeIndex)
	{
		nameText.text = GameData.Instance.texts[weaponInfo.upgradeList[upgradeIndex].nameTextId];
		// The same index drives the level badge beside the name.
		Utils.SetWeaponUpgradeLevelText(upgradeLevelBg, upgradeLevelText, upgradeIndex);
	}

	private void Update()
	{
		if (weaponSaveData.state == Global.WeaponState.Developing)
		{
			// Elapsed time is truncated to whole seconds before the comparison. For example, with
			// a 60 s duration, 59.8 s elapsed becomes 59.
			float time = weaponInfo.upgradeList[(int)weaponSaveData.nextUpgradeCount].time;
			float num = (int)Utils.GetElapsedTime(weaponSaveData.developStartTime).TotalSeconds;
			// Once elapsed time passes the duration, neither the gauge nor the text is updated
			// again, so both keep their last values.
			if (!(num > time))
			{
				gageScaleController.SetValue(num, time, true);
				// The remaining time is measured from a start time shifted one second later.
				remainTimeText.text = Utils.GetRemainTimeText(weaponSaveData.developStartTime.AddSeconds(1.0), weaponInfo.upgradeList[(int)weaponSaveData.nextUpgradeCount].time);
			}
		}
	}
}
