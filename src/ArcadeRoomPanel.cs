/*
 * Builds the arcade list the first time it is enabled, with one ArcadeInfo per shown bonus stage.
 * Later enables only refresh cartridge counts. Clicking an entry opens the stage-entry popup.
 * Disabling clears cartridge NEW marks.
 */
using UnityEngine;

public class ArcadeRoomPanel : MonoBehaviour {
	//アーケード情報のプレハブ
	public GameObject arcadeInfoPrefab;
	//アーケード情報を置くリストの親
	public RectTransform arcadeInfoListTransform;
	//作成したアーケード情報のリスト
	private ArcadeInfo[] arcadeInfos;

	void OnEnable() {
		if (arcadeInfos != null) {
			//作成済みならカートリッジ数更新処理
			for (var i = 0; i < arcadeInfos.Length; i++) {
				if (null != arcadeInfos[i]) {
					arcadeInfos[i].Refresh();
				}
			}
		} else {
			//ボーナスステージ数分のリスト作成
			arcadeInfos = new ArcadeInfo[GameData.Instance.m_dicBonusStage.Count];

			//ボーナスステージの情報を全部取得
			var enumerator = GameData.Instance.m_dicBonusStage.GetEnumerator();
			// Advances only when an entry is created, so created entries stay packed at the front.
			int index = 0;
			while (enumerator.MoveNext()) {
				var item = enumerator.Current;
				// Listed only once "Sachika_V2" has been cleared at least once; since the list is
				// built once, later clears don't add it until the panel is rebuilt.
				if (item.Key == "WitchIdolInfinity") {
					if (Global.Instance.GetStageTotalClearCount("Sachika_V2") <= 0) {
						continue;
					}
				}
				GameObject gameObject = Instantiate(arcadeInfoPrefab); //プレハブから作る
				arcadeInfos[index] = gameObject.GetComponent<ArcadeInfo>();
				arcadeInfos[index].Init(enumerator.Current.Key, enumerator.Current.Value, OnClickAradeInfo);
				gameObject.transform.SetParent(arcadeInfoListTransform, false); //リストに登録
				index++;
            }
		}

	}
	//アーケード情報クリック処理
	private void OnClickAradeInfo(string bonusStageId) {
		SceneSingleton<MainMenuPopupManager>.Instance.ShowBonusStageEnterPopup(bonusStageId);
	}

	/// <summary>
	/// 削除時，カートリッジのNEWマーク削除
	/// </summary>
	public void OnDisable() {
		NewMarkManager.Instance.RemoveNews(NewMarkManager.NewIconMarkType.Catridge);
		// Refreshes the tab mark only when a MainMenuManager instance exists.
		if (SceneSingleton<MainMenuManager>.hasInstance) {
			SceneSingleton<MainMenuManager>.Instance.RefreshEtcTabMark();
		}
	}

}
