/*
 * Fills one row of the achievement popup list and claims its reward on click. SetData pulls goal
 * and progress from AchievementManager, sets the gauge and text, and sets the new mark from
 * NewMarkManager. It also stores the owning panel, which OnClickButton relies on. Clicking grants
 * the reward. A zero reward refreshes the panel's list at once; any other reward first shows a
 * clear popup.
 */
using UnityEngine;
using UnityEngine.UI;

//実績詳細パネル				
public class AchievementProgressInfo : AchievementConfirmInfo	{
	//ゲージ				
	public Image bgImage;
	//達成不能の背景画像			
	public Sprite cantCompleteBgSprite;
	//達成可能の背景画像			
	public Sprite canCompleteBgSprite;
	//ゲージのテキスト			
	public Text gageText;
	//SimpleGageController			
	public SimpleGageConroller simpleGageController;
	//New表示オブジェクト			
	public GameObject newMarkObject;
	//達成ラベル			
	public GameObject completeBarObject;

	/// <summary>
	/// Null until SetData runs; RefreshList calls into it after a reward is claimed.
	/// </summary>
	protected AchievementPopupPanel parentPanel;

    public void OnClickButton() {
        //実績報酬を付与
        AchievementManager.Instance.ReceiveReward(achievementId);
        //実績情報を取得
        AchievementInfo achievementInfo = GameData.Instance.m_dicAchievement[achievementId];
        //報酬があれば報酬受け取りポップアップを出す
        if (achievementInfo.reward == 0) {
            //リストを更新
            RefreshList();
        } else {
            // Any rewardItemId other than "PlatinumCoin" uses the gold message.
            string msgFormat = string.Empty;
            //プラチナコイン場合
            if (achievementInfo.rewardItemId == "PlatinumCoin") {
                msgFormat = "Popup_GainAchievementPlatinumCoin";
            } else {
                //ゴールドコインの場合
                msgFormat = "Popup_GainAchievementGold";
            }
            //メッセージ文章取得
            string clearAchievementMsg = string.Format(GameData.Instance.texts[msgFormat], achievementInfo.reward.ToString("#,##0"));
            // The refresh is handed to the popup as its callback, so the list updates through the
            // popup rather than immediately; the amount is formatted like 12345 to "12,345".
            SceneSingleton<MainMenuPopupManager>.Instance.ShowUpperAchievementClearPopup(clearAchievementMsg, 3f, RefreshList);
        }
    }
    
    //リストを更新			
    void RefreshList() {
        parentPanel.RefreshList();
    }

    public void SetData(string achievementId, AchievementPopupPanel panel, bool isComplete) {
        SetData(achievementId);

        parentPanel = panel;

        int goal = AchievementManager.Instance.GetGoal(achievementId);
        int progress = AchievementManager.Instance.GetProgress(achievementId);

        // Clamps only the gauge input: progress 12 of goal 10 fills the gauge to 1.0 while the
        // text still reads "12 / 10".
        int tempProgress = progress;
        if (tempProgress > goal) {
            tempProgress = goal;
        }

        gageText.text = progress + " / " + goal;
        //達成済みかどうかで背景、文字の色等が変わる
        if (isComplete) {
            //達成済み
            bgImage.sprite = canCompleteBgSprite;
            // Only completed rows get an interactable Button; incomplete rows are made
            // non-interactable below.
            GetComponent<Button>().interactable = true;
			completeBarObject.SetActive (true);
			simpleGageController.gameObject.SetActive (false);
		} else {
			//未達成
			bgImage.sprite = cantCompleteBgSprite;
			GetComponent<Button> ().interactable = false;
			completeBarObject.SetActive (false);
			simpleGageController.gameObject.SetActive (true);
			// Fill is a fraction of the goal, for example 3 of 10 gives 0.3.
			simpleGageController.SetValue ((float)tempProgress / (float)goal);		
		}
			
        //新規マークの表示を設定
        bool isNewComp = NewMarkManager.Instance.IsNew(NewMarkManager.NewIconMarkType.AchievementComplete, achievementId);
        bool isNewOpen = NewMarkManager.Instance.IsNew(NewMarkManager.NewIconMarkType.AchievementOpen, achievementId);
        // Shown when the achievement is new as either completed or opened.
        newMarkObject.SetActive(isNewComp || isNewOpen ? true : false);
    }
}
