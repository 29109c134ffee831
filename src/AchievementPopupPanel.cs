/*
 * Fills the achievement popup with pooled rows and a completion percentage. Init prepares the pool
 * and calls RefreshList. RefreshList switches off old rows, sets the title by difficulty, then
 * adds rows for opened, completed and confirmed achievements in that order. Sibling order puts new
 * rows and completed rows above the rest.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AchievementPopupPanel : BasePopup
{
	public GameObject		achievementProgressObject;
	public GameObject		achievementConfirmObject;
	public Text				titleText;
	public ObjectPool		objectPool;

	public Button			viewChangeButton;

	public Text				achievementRate;

	public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
	{
		base.Init(confirmCallbackFunction, cancelCallbackFunction, values);

		objectPool.Init();

		RefreshList();
	}

	public void OnShowAchievementsUI()
	{
		NativeManager.Instance.ShowAchievementsUI();
	}

	public void RefreshList()
	{
		// This is the percentage of all defined achievements that are completed and confirmed; for
		// example, 7 of 40 gives 17.5, which the F1 format shows as "17.5".
		float currentAchievementRate = ((float)Global.Instance.GetCompletedAndConfirmedAchievementCount() / GameData.Instance.m_dicAchievement.Count) * 100.0f;
		achievementRate.text = string.Format(GameData.Instance.texts["AhievementRate"], currentAchievementRate.ToString("F1"));

		// Rows from an earlier refresh are switched off first so the pool can hand them out again.
		Utils.DeactiveChildrens(objectPool.transform);

		int nDifficultyIndex = GameData.Instance.GetDifficultyIndex(Global.Instance.difficultyId);
		// Index 1 picks the hard title; any other index falls back to the normal title.
		switch (nDifficultyIndex)
		{
			case 1:
				titleText.text = GameData.Instance.texts["Popup_AchievementProgressTitle_Hard"];
				break;

			default:
				titleText.text = GameData.Instance.texts["Popup_AchievementProgressTitle_Normal"];
				break;
		}

		AchievementInfo itemData;
		AchievementProgressInfo achievementItem;

		// 진행도
		foreach (string achievementId in AchievementManager.Instance.GetOpenedList())
		{
			itemData = GameData.Instance.m_dicAchievement[achievementId];
			// Achievements flagged isUseBuyer are left out of the progress list.
			if (itemData.isUseBuyer)
			{
				continue;
			}

			achievementItem = objectPool.GetObjectForType(achievementProgressObject.name).GetComponent<AchievementProgressInfo>();
			achievementItem.SetData(achievementId, this, false);

			if (NewMarkManager.Instance.IsNew(NewMarkManager.NewIconMarkType.AchievementOpen, achievementId))
			{
				achievementItem.gameObject.transform.SetAsFirstSibling();
			}
		}

		// 완료
		foreach (string achievementId in AchievementManager.Instance.GetCompletedList())
		{
			achievementItem = objectPool.GetObjectForType(achievementProgressObject.name).GetComponent<AchievementProgressInfo>();
			achievementItem.SetData(achievementId, this, true);

			// Each completed row is moved to first place, so the last one added ends on top and
			// every completed row sits above the opened rows.
			achievementItem.gameObject.transform.SetAsFirstSibling();
		}

		// 확인
		AchievementConfirmInfo confirmItem;
		foreach (string achievementId in AchievementManager.Instance.GetConfirmedList())
		{
			// Confirmed rows use the separate confirm prefab and are not reordered.
			confirmItem = objectPool.GetObjectForType(achievementConfirmObject.name).GetComponent<AchievementConfirmInfo>();
			confirmItem.SetData(achievementId);
		}
	}
}
