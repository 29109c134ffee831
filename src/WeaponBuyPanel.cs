/*
 * Builds the shop's weapon list once and refreshes it on later openings. Entries appear only for
 * shop weapons whose stage has been cleared at least once; new ones are moved to the top, and a
 * schematic purchase panel is placed above all of them. Selecting an entry switches the parent
 * scroller to tab 2 and loads the detail panel. Hiding the panel clears the shop weapon new marks.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponBuyPanel : MonoBehaviour
{
    public Transform weaponListTransform;

    public GameObject shopWeaponInfoPrefab;

    public WeaponBuyDetailPanel weaponBuyDetailPanel;
    public HorizontalScroller parentHorizontalScroller;

    public GameObject schematicBuyPanelPrefab;

    /// <summary>
    /// Reset to 0 on each enable, so the list opens scrolled to the top.
    /// </summary>
    private float scrollPositionY = 0.0f;

    private void Awake() {
    }

    private void OnEnable() {
        LoadShopWeaponList();

        scrollPositionY = 0.0f;
        SetScrollPosition();
    }

    private void OnDisable() {
        NewMarkManager.Instance.RemoveNews(NewMarkManager.NewIconMarkType.ShopWeapon);

        if (SceneSingleton<MainMenuManager>.hasInstance) {
            SceneSingleton<MainMenuManager>.Instance.RefreshShopTabMark();
        }
    }

    private void LoadShopWeaponList() {
        // Children exist only after a previous build, so later enables just refresh the existing
        // panels.
        if (weaponListTransform.childCount > 0) {
            Refresh();
            return;
        }

        Stack<Transform> parentTransformStack = new Stack<Transform>();
        int buyCount = 0;

        foreach (var pair in GameData.Instance.m_dicShopWeapon) {
            if (Global.Instance.GetStageTotalClearCount(pair.Value.stageId) > 0) {
                var shopWeaponId = pair.Key;

                var shopWeaponInfoObject = Instantiate(shopWeaponInfoPrefab);
                shopWeaponInfoObject.transform.SetParent(weaponListTransform, false);

                var shopWeaponInfoPanel = shopWeaponInfoObject.GetComponent<ShopWeaponInfoPanel>();
                shopWeaponInfoPanel.Load(shopWeaponId);

                // New entries are collected so they can be moved to the front after every entry
                // has been created.
                if (NewMarkManager.Instance.IsNew(NewMarkManager.NewIconMarkType.ShopWeapon, shopWeaponId)) {
                    parentTransformStack.Push(shopWeaponInfoObject.transform);
                }

                var shopWeaponInfo = GameData.Instance.m_dicShopWeapon[shopWeaponId];
                if (Global.Instance.level >= shopWeaponInfo.level) {
                    ++buyCount;
                }
            }
        }

        // Popping reverses push order and each pop moves to the front, so new entries keep their
        // relative order: with A then B pushed, B goes first, then A ahead of it, giving A, B.
        var stackCount = parentTransformStack.Count;
        for (int i = 0; i < stackCount; ++i) {
            parentTransformStack.Pop().SetAsFirstSibling();
        }

        var schematicBuyObject = Instantiate(schematicBuyPanelPrefab);
        schematicBuyObject.transform.SetParent(weaponListTransform, false);

        var schematicBuyPanel = schematicBuyObject.GetComponent<SchematicBuyPanel>();
        schematicBuyPanel.Load();

        // Moved first after the new entries so it sits at index 0, which Refresh relies on.
        schematicBuyObject.transform.SetAsFirstSibling();
    }

    private void SetScrollPosition() {
        var rectTransform = weaponListTransform.GetComponent<RectTransform>();
        // Only the y of the anchored position changes; x is kept.
        rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, scrollPositionY);
    }

    public void SelectShopWeapon(string shopWeaponId) {
        parentHorizontalScroller.GotoTab(2);
        weaponBuyDetailPanel.Load(shopWeaponId);
    }

    private void Refresh() {
        // Treats child 0 as the SchematicBuyPanel and every other child as a ShopWeaponInfoPanel,
        // matching the order LoadShopWeaponList builds.
        for (int i = 0; i < weaponListTransform.childCount; ++i) {
            if (i == 0) {
                weaponListTransform.GetChild(i).GetComponent<SchematicBuyPanel>().Reset();
            } else {
                weaponListTransform.GetChild(i).GetComponent<ShopWeaponInfoPanel>().Reset();
            }
        }
    }
}
