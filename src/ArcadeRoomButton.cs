/*
 * Arcade room button locked until Global holds the given menu dialogue; a locked click shows a
 * popup instead of the base action.
 */
using UnityEngine;

public class ArcadeRoomButton : HorizontalButton {
	//ロックかかっている時に表示するオブジェクト
	public GameObject lockImage;
	//ロック解除用ダイヤログ
	public string lockDialogueId;

	private bool isLock = false;

	//クリック時の動作
	public override void OnButtonClick() {
		if (isLock) {
			SceneSingleton<MainMenuPopupManager>.Instance.ShowUpperNormalPopup(GameData.Instance.texts["Popup_CanOpenAfterCartridge"], false, null, null);
			return;
		}

		base.OnButtonClick();
	}

	//最初の動作
	void OnEnable() {
		// Recomputed on every enable, so the lock follows Global's current state.
		isLock = !Global.Instance.ContainMenuDialogue(lockDialogueId);
		lockImage.SetActive(isLock);
	}
}
