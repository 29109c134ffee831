/*
 * Builds a list of weapon icons for the primary or the secondary slot, chosen by isPrimaryWeapon,
 * and shows the selected weapon in an info panel. Each enable rebuilds the list from owned weapons
 * and schematic items, drops closed icons that no longer qualify, then selects the equipped
 * weapon. Icons live in a dictionary keyed by weapon id, and several methods index it directly, so
 * callers must pass ids already loaded. Equipping a different weapon writes it to Global, logs the
 * change and saves.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class WeaponPanel : MonoBehaviour
{

	public Transform weaponListTransform;
	public GameObject weaponListIconPrefab;
	public WeaponInfoPanel weaponInfoPanel;
	public Text subTitleName;//mark: for sub menue


	
	
	private Dictionary<string, WeaponListIconPanel> weaponListIconPanels;
	private string showingWeaponId;
	public bool isPrimaryWeapon = false;


		
		
		public void ChangeSelectedWeapon(string showingWeaponId)
		{
				this.showingWeaponId = showingWeaponId;
				// The equipped id loses its highlight first and the new id gains it second, so if
				// they are equal it ends up selected.
				var unselectedWeaponId = isPrimaryWeapon ? Global.Instance.primaryWeaponId : Global.Instance.secondaryWeaponId;
				ChangeWeaponSelection(unselectedWeaponId, false);
				ChangeWeaponSelection(this.showingWeaponId, true);

				// Global is written, logged and saved only when the id actually changes, so
				// reselecting the equipped weapon does nothing.
				if (isPrimaryWeapon && Global.Instance.primaryWeaponId != this.showingWeaponId)
				{
						Global.Instance.primaryWeaponId = this.showingWeaponId;
						
						Global.Instance.IncreaseLog("ChangeWeapon", 1, String.Empty);
			
						Global.Instance.SaveDifficulties();
				}
				else if (!isPrimaryWeapon && Global.Instance.secondaryWeaponId != this.showingWeaponId)
				{
						Global.Instance.secondaryWeaponId = this.showingWeaponId;
						
						Global.Instance.IncreaseLog("ChangeWeapon", 1, String.Empty);

						Global.Instance.SaveDifficulties();
				}
		}

		private void ChangeWeaponSelection(string weaponId, bool value)
		{
				// Ids without an icon are skipped quietly.
				if (weaponListIconPanels != null && weaponListIconPanels.ContainsKey(weaponId))
				{
						weaponListIconPanels[weaponId].SelectWeapon(value);
				}
		}

		public void ResetWeaponIconState(string weaponId)
		{
				weaponListIconPanels[weaponId].ChangeState();
				ResetWeaponIconMarks();
		}

		private void ResetWeaponIconMarks()
		{
				foreach (var item in weaponListIconPanels)
				{
						item.Value.RefreshMarks();
				}
		}

		private void ResetWeaponIconMarks(string weaponId)
		{
				weaponListIconPanels[weaponId].RefreshMarks();
		}

		public void ResetWeaponInfo(string weaponId)
		{
				// The info panel reloads only if it is showing this weapon, while the icon's marks
				// are refreshed either way.
				if (weaponId == showingWeaponId)
				{
						weaponInfoPanel.Load(weaponId, weaponListIconPanels[weaponId].weaponSaveData);
				}

				ResetWeaponIconMarks(weaponId);
		}

		void Awake() {
				weaponListIconPanels = new Dictionary<string, WeaponListIconPanel>();
		}
	

	/// <summary>
	/// Each time the panel is shown, the list is rebuilt and the equipped weapon reselected.
	/// </summary>
	void OnEnable() {
		Reset();
	}


	void OnDisable()
	{
		// Clears this slot's new-item marks on close, then lets the main menu refresh its tab mark
		// if a menu exists.
		if (isPrimaryWeapon)
		{
			NewMarkManager.Instance.RemoveNews(NewMarkManager.NewIconMarkType.PrimaryWeapon);
			NewMarkManager.Instance.RemoveNews(NewMarkManager.NewIconMarkType.PrimaryWeaponUpgrade);
		}
		else
		{
			NewMarkManager.Instance.RemoveNews(NewMarkManager.NewIconMarkType.SecondaryWeapon);
			NewMarkManager.Instance.RemoveNews(NewMarkManager.NewIconMarkType.SecondaryWeaponUpgrade);
		}
		
		if (SceneSingleton<MainMenuManager>.hasInstance)
		{
			SceneSingleton<MainMenuManager>.Instance.RefreshInventoryTabMark();
		}
	}


		public void Reset() {
				LoadWeaponList();

				if (isPrimaryWeapon)
				{
						SelectWeapon (Global.Instance.primaryWeaponId);
						subTitleName.text = GameData.Instance.texts ["PrimaryWeapon"];
				}
				else
				{
						SelectWeapon (Global.Instance.secondaryWeaponId);
						subTitleName.text = GameData.Instance.texts ["SecondaryWeapon"];
				}
		}

		private void LoadWeaponList() {
				// Stale schematic icons go first, so the loops below refresh survivors and add the
				// rest.
				RemoveGarbageSchematics();
				var weaponSaveDatas = Global.Instance.GetWeapons();
				var enumerator = weaponSaveDatas.GetEnumerator();
				var weaponType = isPrimaryWeapon ? "Primary" : "Secondary";

				while (enumerator.MoveNext()) {

						// Existing icons only get their marks refreshed. A new weapon is added
						// when its data type equals this slot's string, "Primary" or "Secondary".
						if (weaponListIconPanels.ContainsKey(enumerator.Current.Key))
						{
								weaponListIconPanels[enumerator.Current.Key].RefreshMarks();
						}
						else
						{
								var weaponId = enumerator.Current.Key;
								var classType = GameData.Instance.m_dicWeapon [weaponId].weaponType;
								if (classType == weaponType) {
									
									AddWeapon(weaponId, false);
								}
						}
				}

				// Schematic ids for the slot become schematic icons unless an icon with that id
				// already exists.
				var schematicIds = Global.Instance.GetSchematicItems(weaponType);
				var schematicEnumerator = schematicIds.GetEnumerator();

				while (schematicEnumerator.MoveNext()) {
						if (weaponListIconPanels.ContainsKey(schematicEnumerator.Current))
						{
								weaponListIconPanels[schematicEnumerator.Current].RefreshMarks();
						}
						else
						{
								AddWeapon(schematicEnumerator.Current,true);
						}
				}
		}

		private void RemoveGarbageSchematics() {
				if (weaponListIconPanels.Count == 0) {
						return;
				}

				var removedIds = new List<string>();

				var enumerator = weaponListIconPanels.GetEnumerator();

				while (enumerator.MoveNext()) {
						var weapon = enumerator.Current;

						// Only closed icons can be removed. A closed icon stays while its item
						// count is above zero and the weapon is not owned. For example, a count of
						// 0 removes it, and so does a count of 3 once the weapon is owned.
						if (weapon.Value.weaponSaveData.state != Global.WeaponState.Closed) {
								continue;
						}

						if (Global.Instance.GetItemCount(enumerator.Current.Key) > 0 && !Global.Instance.ContainsWeapon(enumerator.Current.Key)) {
								continue;
						}
		
						removedIds.Add(enumerator.Current.Key);
						Destroy(enumerator.Current.Value.gameObject);
				}

				// Removal runs after the loop because changing a dictionary while enumerating it
				// throws.
				var removedIdEnumerator = removedIds.GetEnumerator();

				while (removedIdEnumerator.MoveNext()) {
						weaponListIconPanels.Remove(removedIdEnumerator.Current);
				}
		}

		public void AddWeapon(string weaponId, bool isSchematic) {
				var go = Instantiate(weaponListIconPrefab);
				go.transform.SetParent(this.weaponListTransform, false);

				var icon = go.GetComponent<WeaponListIconPanel>();
				icon.Load(weaponId, isSchematic);

				// Indexer assignment replaces any icon already stored under this id instead of
				// throwing.
				weaponListIconPanels[weaponId] = icon;
		}

		public bool ContainsWeaponId(string weaponId) {
				return weaponListIconPanels.ContainsKey(weaponId);
		}

		/// <summary>
		/// Returns the first closed icon in dictionary enumeration order, or null if none is
		/// closed.
		/// </summary>
		public GameObject GetLockedWeapon() {
				var enumerator = weaponListIconPanels.GetEnumerator();

				while (enumerator.MoveNext())
				{
						var entry = enumerator.Current;
						if (entry.Value.weaponSaveData.state == Global.WeaponState.Closed)
						{
								return enumerator.Current.Value.gameObject;
						}
				}
			
				return null;
		}

		public void SelectWeapon(string showingWeaponId)
		{
				// The previous icon is unhighlighted only if it is still listed, since garbage
				// removal may have dropped it.
				if (!string.IsNullOrEmpty(this.showingWeaponId) && weaponListIconPanels.ContainsKey(this.showingWeaponId))
				{
						weaponListIconPanels[this.showingWeaponId].SetSelectMode(false);
				}

				this.showingWeaponId = showingWeaponId;
				var showingWeapon = weaponListIconPanels[this.showingWeaponId];

				showingWeapon.SetSelectMode(true);

				// Showing an icon that is not closed and has an upgrade count above zero also
				// equips it.
				if (showingWeapon.weaponSaveData.state != Global.WeaponState.Closed && showingWeapon.weaponSaveData.nextUpgradeCount > 0)
				{
						ChangeSelectedWeapon(showingWeaponId);
				}

				// The info panel loads only while the parent object is active.
				if (transform.parent.gameObject.activeSelf)
				{
						weaponInfoPanel.Load(this.showingWeaponId, showingWeapon.weaponSaveData);
				}
		}
}
