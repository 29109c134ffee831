/*
 * Fills a popup showing how many schematic pieces the player holds for one weapon, compared with
 * the count needed for its next unlock or upgrade. Init takes the weapon ID from values[0] and
 * reads weapon data, localized texts and the player's item count. It splits into two branches. For
 * an opened or developing weapon, the requirement comes from upgradeList at nextUpgradeCount, and
 * past the last entry the weapon counts as fully upgraded. For any other weapon, the requirement
 * comes from upgradeList[0]. Both branches end by filling two gauges with the held/required ratio.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lets Unity run this component's callbacks in the editor as well as in play mode.
/// </summary>
[ExecuteInEditMode]
public class SchematicPopupPanel : BasePopup
{
    public GameObject checkImage;
    public Text schematicNameText;
    public Text descriptionText;
    public Text pieceCountText;
    public Text pieceMaxCountText;
    public Image weaponImage;
    public GageScaleController gageFiller;
    public GageScaleController gageLight;

    public Image upgradeLevelBg;
    public Text upgradeLevelText;
    public GameObject newMarkObject;

    public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
    {
        base.Init(confirmCallbackFunction, cancelCallbackFunction, values);

        // Callers must pass the weapon ID as the first value; an empty array throws.
        string weaponID = values[0];
        WeaponInfo weaponInfo = GameData.Instance.m_dicWeapon[weaponID];
        {
            schematicNameText.text = GameData.Instance.texts[GameData.Instance.items[weaponID].name];


            // Picks the sprite whose asset name equals the weapon ID; if none matches, the image
            // keeps its previous sprite.
            Sprite[] allIcons = Resources.LoadAll<Sprite>("Ui/WeaponIcons");
            for (int i = 0; i < allIcons.Length; i++)
            {
                if (allIcons[i].name == weaponID)
                {
                    weaponImage.sprite = allIcons[i];
                    weaponImage.SetNativeSize();
                    break;
                }
            }

            int itemCount = (int)(Global.Instance.GetItemCount(weaponID));
            pieceCountText.text = itemCount.ToString();

            int maxCount;

            WeaponSaveData saveData = Global.Instance.GetWeapon(weaponID);
            if (saveData != null && (saveData.state == Global.WeaponState.Open || saveData.state == Global.WeaponState.Developing))
            {
                maxCount = weaponInfo.upgradeList.Length;
                // The level shown is one below nextUpgradeCount, so a weapon whose next upgrade is
                // 1 shows level 0.
                Utils.SetWeaponUpgradeLevelText(upgradeLevelBg, upgradeLevelText, (int)(saveData.nextUpgradeCount - 1));


                // nextUpgradeCount at or beyond the list length means no upgrade is left; maxCount
                // 0 later makes the gauge full.
                if (saveData.nextUpgradeCount >= maxCount)
                {
                    maxCount = 0;
                    pieceMaxCountText.text = maxCount.ToString();
                    descriptionText.text = GameData.Instance.texts["Popup_UpgradeMaxSchematicCollect"];
                    checkImage.SetActive(true);
                }
                else
                {
                    // Pieces needed for the next upgrade, e.g. nextUpgradeCount 2 reads
                    // upgradeList[2].
                    maxCount = weaponInfo.upgradeList[saveData.nextUpgradeCount].schematicCount;
                    pieceMaxCountText.text = maxCount.ToString();
                    if (itemCount >= maxCount)
                    {
                        string weaponTypeName;

                        // The weapon type decides which label is inserted into the completion
                        // message.
                        if (GameData.Instance.m_dicWeapon[weaponID].weaponType == MetaData.PrimaryWeaponXY)
                            weaponTypeName = GameData.Instance.texts["PrimaryWeapon"];
                        else
                            weaponTypeName = GameData.Instance.texts["SecondaryWeapon"];

                        descriptionText.text = string.Format(GameData.Instance.texts["Popup_UpgradeSchematicCollectComplete"], GameData.Instance.texts["MainUI_ItemsButton"], weaponTypeName);
                        checkImage.SetActive(true);
                    }
                    else
                    {
                        descriptionText.text = GameData.Instance.texts["Popup_UpgradeSchematicCollectNotYet"];
                        checkImage.SetActive(false);
                    }
                }

                newMarkObject.SetActive(false);
            }
            else
            {
                upgradeLevelBg.gameObject.SetActive(false);
                // The new mark is shown only when the held count equals the count
                // StageScoreManager reports for this weapon.
                newMarkObject.SetActive(itemCount == Singleton<StageScoreManager>.Instance.GetItemCount(weaponID));

                // A weapon that is neither open nor developing, or has no save data, needs the
                // first entry's count to be unlocked.
                maxCount = weaponInfo.upgradeList[0].schematicCount;
                pieceMaxCountText.text = maxCount.ToString();
                if (itemCount >= maxCount)
                {
                    string weaponTypeName;

                    if (GameData.Instance.m_dicWeapon[weaponID].weaponType == MetaData.PrimaryWeaponXY)
                        weaponTypeName = GameData.Instance.texts["PrimaryWeapon"];
                    else
                        weaponTypeName = GameData.Instance.texts["SecondaryWeapon"];

                    descriptionText.text = string.Format(GameData.Instance.texts["Popup_SchematicCollectComplete"],
                        GameData.Instance.texts["MainUI_ItemsButton"],
                        weaponTypeName);
                    checkImage.SetActive(true);
                }
                else
                {
                    descriptionText.text = GameData.Instance.texts["Popup_SchematicCollectNotYet"];
                    checkImage.SetActive(false);
                }
            }


            // Fraction collected, capped at 1: 3 of 5 gives 0.6, 7 of 5 gives 1.4 and is capped to
            // 1, and maxCount 0 gives 1.
            float rate = maxCount > 0 ? (float)itemCount / (float)maxCount : 1f;
            rate = Mathf.Min(1, rate);

            // Both gauges are reset before the new value is set, so a reused popup starts from a
            // clean state.
            gageFiller.Reset();
            gageLight.Reset();
            gageFiller.SetValue(rate, true);
            gageLight.SetValue(rate, true);
        }
    }

    protected override void Awake()
    {
        base.Awake();
    }
}
