/*
 * A single selectable weapon icon. Init sets the id, sprite and callback, and reads the type from
 * GameData. A click reports the id and type to the owner's callback, and SelectWeapon turns on the
 * highlight only when the given id matches.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WeaponListSimpleIcon : MonoBehaviour
{
    public Image weaponIconImage;
    public Image selectedImage;

    private Button selectButton;

    public string weaponId { get; private set; }

    private Action<string, string> clickEvent;

    public string weaponType { get; private set; }

    private void Awake()
    {
        this.selectButton = this.GetComponent<Button>();
    }

    public void Init(string weaponId, Sprite weaponIcon, Action<string, string> clickEvent)
    {
        this.clickEvent = clickEvent;

        this.weaponId = weaponId;

        this.weaponIconImage.sprite = weaponIcon;
        this.weaponIconImage.GetComponent<AtlasPivotToPositionOnce>().Init();

        // selectButton is fetched in Awake, and each Init call adds one more listener to it.
        this.selectButton.onClick.AddListener(() => {
            this.OnSelectButtonClicked();
            });

        this.weaponType = GameData.Instance.m_dicWeapon[weaponId].weaponType;
    }

    public void SelectWeapon(string selectedWeaponId)
    {
        this.selectedImage.enabled = selectedWeaponId == this.weaponId;
    }

    private void OnSelectButtonClicked()
    {
        this.clickEvent(this.weaponId, this.weaponType);
    }
}
