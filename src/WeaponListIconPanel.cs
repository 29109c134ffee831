/*
 * Shows one weapon's icon in a weapon list and keeps it in step with that weapon's save data. Load
 * fills the icon from GameData and either the stored save data or a placeholder in the closed
 * state, then ChangeState picks the icon, gauge and marks for the current state. Each frame,
 * Update advances the development gauge and notices the change from developing to open. When that
 * happens it tells the parent WeaponPanel, which may add or refresh the weapon this one creates.
 * Awake must run before Load, since Load registers the click handler on the Button found there.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponListIconPanel : MonoBehaviour
{
    public WeaponSaveData weaponSaveData
    {
        get
        {
            return saveData;
        }
    }

    public Image schematicBackImage;

    public Image weaponIconImage;

    public Image selectedImage;

    public GameObject gageObject;

    public GageScaleController gageScaleController;

    public GameObject newMarkObject;

    public GameObject exclamationMarkObject;

    public GameObject upgradeMarkObject;

    public GameObject lockedObject;

    private Button button;

    private string weaponId;

    private WeaponInfo weaponInfo;

    private WeaponSaveData saveData;

    private WeaponPanel weaponPanel;

    /// <summary>
    /// Dimmed tint used for the icon when it is not selected; white is used when it is.
    /// </summary>
    private Color unSelectedColor = new Color(0.5f, 0.5f, 0.5f);

    /// <summary>
    /// Last frame's state. Update compares it with the current state to act once, on the frame a
    /// development finishes.
    /// </summary>
    private Global.WeaponState oldState;

    private void OnSelectButtonClicked()
    {
        weaponPanel.SelectWeapon(weaponId);
    }

    public void Load(string weaponId, bool isSchematic)
    {
        SetSelectMode(false);
        // The search starts at the parent, so the WeaponPanel is looked up above this object, not
        // on it.
        weaponPanel = transform.parent.GetComponentInParent<WeaponPanel>();

        this.weaponId = weaponId;
        weaponInfo = GameData.Instance.m_dicWeapon[this.weaponId];

        if (isSchematic)
        {
            // In schematic mode the panel gets fresh closed data with no upgrades, not the stored
            // save data, so it always shows the schematic sprite.
            saveData = new WeaponSaveData()
            {
                state = Global.WeaponState.Closed,
                nextUpgradeCount = 0,
            };
        }
        else
        {
            saveData = Global.Instance.GetWeapon(this.weaponId);
        }
        // Each Load call adds one more listener to the button.
        button.onClick.AddListener(() => OnSelectButtonClicked());
        ChangeState();
    }

    public void ChangeState()
    {
        switch (saveData.state)
        {
            case Global.WeaponState.Closed:
                SetClosed();
                break;
            case Global.WeaponState.Developing:
                SetDeveloping();
                break;
            case Global.WeaponState.Open:
                SetOpen();
                break;
        }
        RefreshMarks();
    }

    public void SetOpen()
    {
        gageObject.SetActive(false);
        SetIconSprite(false);
    }

    public void SetSelectMode(bool selected)
    {
        weaponIconImage.color = selected ? Color.white : unSelectedColor;
    }

    public void SelectWeapon(bool value)
    {
        selectedImage.enabled = value;
    }

    public void SetClosed()
    {
        gageObject.SetActive(false);
        SetIconSprite(true);
    }

    public void SetDeveloping()
    {
        gageObject.SetActive(true);
        // A count above zero means the weapon was built before, so the real icon shows during an
        // upgrade. At zero, the first build, the schematic shows.
        if (saveData.nextUpgradeCount > 0)
        {
            SetIconSprite(false);
        }
        else
        {
            SetIconSprite(true);
        }
    }

    private void Awake()
    {
        button = GetComponent<Button>();
    }

    private void SetIconSprite(bool isSchematic)
    {
        if (isSchematic)
        {
            schematicBackImage.enabled = true;
            // For example, weaponId "W01" loads the sprite "W01_Schematic" from the same folder.
            var spriteName = weaponId + "_Schematic";
            weaponIconImage.sprite = SceneSingleton<MainMenuLoadManager>.Instance.GetSprite("Ui/WeaponIcons", spriteName);
        }
        else
        {
            schematicBackImage.enabled = false;
            weaponIconImage.sprite = SceneSingleton<MainMenuLoadManager>.Instance.GetSprite("Ui/WeaponIcons", weaponId);
        }
        // Runs after every sprite swap so the helper on the icon can re-place it for the new
        // sprite.
        weaponIconImage.GetComponent<AtlasPivotToPositionOnce>().Init();
    }

    private void Update()
    {
        if (saveData.state == Global.WeaponState.Developing)
        {
            // The upgrade entry at nextUpgradeCount gives the time the current development needs,
            // so the index must be inside upgradeList.
            float clearTime = weaponInfo.upgradeList[saveData.nextUpgradeCount].time;
            // The cast to int drops the fraction. For example, 12.8 s becomes 12. Once elapsed
            // time passes clearTime (say 61 against 60), the gauge stays at its last value.
            float elapsedTime = (int)Utils.GetElapsedTime(saveData.developStartTime).TotalSeconds;//便宜上TimeSpanを使っているが精度の問題なし
            if (elapsedTime <= clearTime)
            {
                gageScaleController.SetValue(elapsedTime, clearTime, true);
            }
        }
        else if (saveData.state == Global.WeaponState.Open && oldState == Global.WeaponState.Developing)
        {
            // 状態を変更する
            SetOpen();
            weaponPanel.ResetWeaponInfo(weaponId);
            // A count of 1 means the first build has just finished. Only then is the weapon it
            // creates checked as a schematic for this panel.
            if (!string.IsNullOrEmpty(weaponInfo.createItemId) && saveData.nextUpgradeCount == 1)
            {
                ItemInfo itemInfo = GameData.Instance.items[weaponInfo.createItemId];
                if(itemInfo.itemType == "Schematic")
                {
                    WeaponInfo info = GameData.Instance.m_dicWeapon[weaponInfo.createItemId];
                    // The created weapon is added only when its primary or secondary type matches
                    // the panel's list.
                    if (weaponPanel.isPrimaryWeapon == (info.weaponType == "Primary"))
                    {
                        if (!weaponPanel.ContainsWeaponId(weaponInfo.createItemId))
                        {
                            weaponPanel.AddWeapon(weaponInfo.createItemId, true);
                        }
                        else
                        {
                            weaponPanel.ResetWeaponInfo(weaponInfo.createItemId);
                        }
                        RefreshMarks();
                    }
                }
            }
        }

        oldState = saveData.state;
    }

    public void RefreshMarks()
    {
        // Any weapon type other than "Primary" uses the secondary mark types.
        if (weaponInfo.weaponType == "Primary")
        {
            newMarkObject.SetActive(NewMarkManager.Instance.IsNew(NewMarkManager.NewIconMarkType.PrimaryWeapon, weaponId));
            exclamationMarkObject.SetActive(NewMarkManager.Instance.IsNew(NewMarkManager.NewIconMarkType.PrimaryWeaponUpgrade, weaponId));
        }
        else
        {
            newMarkObject.SetActive(NewMarkManager.Instance.IsNew(NewMarkManager.NewIconMarkType.SecondaryWeapon, weaponId));
            exclamationMarkObject.SetActive(NewMarkManager.Instance.IsNew(NewMarkManager.NewIconMarkType.SecondaryWeaponUpgrade, weaponId));
        }

        if (saveData.state == Global.WeaponState.Developing)
        {
            upgradeMarkObject.SetActive(false);
            lockedObject.SetActive(false);
        }
        else if (Global.Instance.CanDevelopWeapon(weaponInfo, weaponId, saveData.nextUpgradeCount))
        {
            lockedObject.SetActive(false);
            upgradeMarkObject.SetActive(saveData.nextUpgradeCount == 0 ? false : true);
        }
        else
        {
            upgradeMarkObject.SetActive(false);
            lockedObject.SetActive(saveData.nextUpgradeCount == 0 ? true : false);
        }
    }
}
