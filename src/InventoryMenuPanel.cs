/*
 * On each enable, loads weapon icons, shows the primary and secondary weapon sprites chosen in
 * Global, and loads the player's helmet through MainMenuLoadManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryMenuPanel : MonoBehaviour
{
    public Image primaryWeaponIconImage;
    public Image secondaryWeaponIconImage;

    void OnEnable()
    {
        SceneSingleton<MainMenuLoadManager>.Instance.LoadWeaponIcons();
        // Runs after LoadWeaponIcons and reads both sprites from the "Ui/WeaponIcons" set of the
        // same manager.
        SetWeaponIcons();
        SceneSingleton<MainMenuLoadManager>.Instance.LoadPlayerHelmet(Global.Instance.helmetIdForResourceLoad, true);
    }

    public void SetWeaponIcons()
    {
        primaryWeaponIconImage.sprite = SceneSingleton<MainMenuLoadManager>.Instance.GetSprite("Ui/WeaponIcons", Global.Instance.primaryWeaponId);
        primaryWeaponIconImage.GetComponent<AtlasPivotToPositionOnce>().Init();
        secondaryWeaponIconImage.sprite = SceneSingleton<MainMenuLoadManager>.Instance.GetSprite("Ui/WeaponIcons", Global.Instance.secondaryWeaponId);
        secondaryWeaponIconImage.GetComponent<AtlasPivotToPositionOnce>().Init();
    }
}
