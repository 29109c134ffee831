/*
 * Runs the shop's schematic offer panel, filling a list with schematic item panels from the shop's
 * current schematics and padding it to three slots with empty placeholders. When the shop is
 * locked or has nothing to offer, it shows a notice with three empty slots instead. A half-second
 * repeating timer counts down to the next automatic refresh, and when one is due it refreshes,
 * saves and reloads the list; players can also pay gold to refresh. When new items arrive while
 * old ones are still shown, the new ones are put in front and an animation plays.
 * OnFinishAnimation then destroys the old ones and starts the timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

//상점 설계도 뽑기판. 2017.01.11
public class SchematicBuyPanel : MonoBehaviour {
	public Transform schematicItemListTransform;
	public GameObject schematicItemPanelPrefab;
	public GameObject schematicItemEmptyPrefab;
	public Text schematicTimerText;
	public GameObject promotionObject;
	public Text timerText;
	public GameObject noticeObject;
	public Text noticeText;
	public Button refreshButton;

	VerticalLayoutGroup verticalLayoutGroup;
	Animator animator;

	void ResetRefreshButton () {
		// Enabled only when total gold is at least the refresh cost, so an equal amount counts as
		// enough.
		refreshButton.interactable = (Global.Instance.totalGold < GameData.Instance.m_etcInfo.refreshSchematicShopGold ? false : true);
	}

	//활성화 될때. 2017.01.19
	void OnEnable() {
		ResetRefreshButton();
	}
	
	//초기화. 2017.01.13
	public void Reset() {
		// Rebuilds from scratch if a refresh is due, if old panels from an unfinished swap remain
		// (more than three children), or if the notice is showing although schematics are not all
		// full; otherwise it keeps the panels and restarts the countdown.
		if(Global.Instance.IsAboveTimeShopSchematic() || schematicItemListTransform.childCount > 3 || (noticeObject.activeSelf && !Global.Instance.IsFullAllSchematic())) {
			StartCoroutine(Reload());			
		} else {
			StartRepeatUpdateTime();

			for (int i = 0; i < schematicItemListTransform.childCount; i++) {
				var info = schematicItemListTransform.GetChild(i).GetComponent<SchematicItemInfo>();

				if (info != null)
					info.Reset();
			}
		}
	}

	//갱신. 2017.01.11
	public void Load() {
		if (verticalLayoutGroup == null) {
			verticalLayoutGroup = GetComponentInParent<VerticalLayoutGroup>();
		}

		var shopSchematicList = Global.Instance.GetShopSchematics();
        // The shop stays locked until the "ClearStageUlrich" dialogue has been seen, and the
        // notice names that stage's floor.
        if (!Global.Instance.ContainMenuDialogue("ClearStageUlrich"))
        {
            DeactiveBuy();

            string normalFloor = GameData.Instance.texts["DifficultyFloorPrefix_Normal"] + GameData.Instance.m_dicStage["Ulrich"].stageLevel;

            noticeText.text = string.Format(GameData.Instance.texts["ShopUI_LockedSchematicShop"], normalFloor);

            animator.SetTrigger(MetaData.TriggerStart);
        }
        else if (shopSchematicList.Count == 0) { //구매하는게 없을때
            Utils.DestoryChildrens(schematicItemListTransform);

            DeactiveBuy();

            noticeText.text = GameData.Instance.texts["ShopUI_AllSchematicMax"];

            animator.SetTrigger(MetaData.TriggerStart);

            //전부 구매한게 아니라면.. 제자리에서 다시 돈다.
            if (!Global.Instance.IsFullAllSchematic()) {
                // The start time is reset with the negated refresh period, and the countdown keeps
                // running so a later refresh can refill the list.
                Global.Instance.ResetShopSchematicStartTime(-GameData.Instance.m_etcInfo.shopSchematicRefreshSeconds);
                StartRepeatUpdateTime();
            }				
        } else {
			promotionObject.SetActive(true);
			noticeObject.SetActive(false);

			ChangeTopPadding(0);
		
			// Checked before anything is added, this decides between the swap animation and the
			// first-entry animation.
			bool isRamaindList = (schematicItemListTransform.childCount > 0 ? true : false);

			//0~3의 건수만 존재해야 한다.
			for (int i = 0; i < 3 - shopSchematicList.Count; i++) {
				var schematicItemEmptyInfo = (GameObject)Instantiate(schematicItemEmptyPrefab);
				schematicItemEmptyInfo.transform.SetParent(schematicItemListTransform, false);
				// Putting new children first leaves any old ones at index 3 and above, which is
				// what OnFinishAnimation deletes.
				schematicItemEmptyInfo.transform.SetAsFirstSibling();
				schematicItemEmptyInfo.GetComponent<CanvasGroup>().alpha = 0.0f;
			}				

			foreach (var item in shopSchematicList) {
				var key = item.Key;

				var schematicItemInfo = (GameObject)Instantiate(schematicItemPanelPrefab);
				schematicItemInfo.transform.SetParent(schematicItemListTransform, false);
				schematicItemInfo.transform.SetAsFirstSibling();

				var itemInfo = schematicItemInfo.GetComponent<SchematicItemInfo>();
				itemInfo.Load(key);
			}

			if (isRamaindList) {
				for (int i = 0; i < schematicItemListTransform.childCount; i++) {
					// Clicks stay blocked during the swap, and the countdown is not started here,
					// because OnFinishAnimation restores both.
					schematicItemListTransform.GetChild(i).GetComponent<CanvasGroup>().blocksRaycasts = false;
				}

				animator.SetTrigger(MetaData.Start2);	//나갔다가 들어오기
			} else {
				animator.SetTrigger(MetaData.TriggerStart);	//왼쪽에서 들어오기
				StartRepeatUpdateTime();
			}
		}
	}

	//아이템 다 나갔을때. 2017.01.11
	public void OnFinishAnimation() {		
		for (int i = schematicItemListTransform.childCount - 1; i >= 3; i--) {
			Destroy(schematicItemListTransform.GetChild(i).gameObject);
		}

		for (int i = 0; i < schematicItemListTransform.childCount; i++) {
			schematicItemListTransform.GetChild(i).GetComponent<CanvasGroup>().blocksRaycasts = true;
		}

		StartRepeatUpdateTime();
	}	

	IEnumerator Reload(){
		Utils.DestoryChildrens(schematicItemListTransform);

		// Destroy takes effect only at the end of the frame, so waiting keeps Load from counting
		// the old children.
		yield return new WaitForEndOfFrame();

		Load();
	}

	void UpdateTime() {
		int EVERY_TIME = GameData.Instance.m_etcInfo.shopSchematicRefreshSeconds;
		int ELAPSED_SEC = (int)Utils.GetElapsedTime(Global.Instance.shopSchematicStartTime).TotalSeconds;
		// With a 3600 second period and 7250 seconds elapsed, 7250 % 3600 = 50, so 3550 seconds
		// remain.
		int elpaseTime = ELAPSED_SEC % EVERY_TIME;
		int restTime = EVERY_TIME - elpaseTime;

		if (restTime >= 0) {
			schematicTimerText.text = Utils.TimeToStringHHMMSS(restTime, true);

			if (Global.Instance.IsAboveTimeShopSchematic()) {
				// Passes minus the seconds already into the current period when resetting the
				// start time.
				Global.Instance.ResetShopSchematicStartTime(-elpaseTime);

				RefreshShopSchematics();
				Load();
			}
		} else {
			schematicTimerText.text = "00 : 00 : 00";
		}

		ResetRefreshButton();
	}

	//노티스 보여주기. 2017.01.17
	void DeactiveBuy() {
		promotionObject.SetActive(false);
		noticeObject.SetActive(true);

		ChangeTopPadding(-100);

		for (int i = 0; i < 3; i++) {
			var schematicItemEmptyInfo = (GameObject)Instantiate(schematicItemEmptyPrefab);
			schematicItemEmptyInfo.transform.SetParent(schematicItemListTransform, false);
			schematicItemEmptyInfo.GetComponent<CanvasGroup>().alpha = 1.0f;
		}		
	}

	//상점 설계도 새로고침. 2016.10.26
	void RefreshShopSchematics() {
		Global.Instance.RefreshShopSchematics();

		Global.Instance.SaveResources();
		Global.Instance.SaveShopSchematics();
	}

	//골드로 설계도 새로고침. 2016.04.01
	void RefreshShopSchematicsUsingGold() {
		// Gold is spent and the list reloaded before the timer start is reset and everything is
		// saved locally, then to the cloud and as an analytics event.
		Global.Instance.DecreaseTotalGold(GameData.Instance.m_etcInfo.refreshSchematicShopGold);
		Global.Instance.RefreshShopSchematics();

		Load();

		Global.Instance.ResetShopSchematicStartTime(0);
		Global.Instance.SaveShopSchematics();
		Global.Instance.SaveResources();

		NativeManager.Instance.SaveDataToCloud_Auto();				

		ResetRefreshButton();

		GlobalUi.Instance.spectrum.EconomySinkEvent("shop", "purchase_item", string.Empty, "gold", GameData.Instance.m_etcInfo.refreshSchematicShopGold);
    }

    void StartRepeatUpdateTime() {
		// Cancelling first stops a second repeat from stacking, and the direct call fills the text
		// at once instead of half a second later.
		CancelInvoke("UpdateTime");
		UpdateTime();
		InvokeRepeating("UpdateTime", 0.5f, 0.5f);
	}

	void ChangeTopPadding (int top) {
		// A new RectOffset is assigned through the padding property instead of changing the
		// existing one, so the layout group registers the change.
		RectOffset padding = new RectOffset (verticalLayoutGroup.padding.left, verticalLayoutGroup.padding.right, verticalLayoutGroup.padding.top, verticalLayoutGroup.padding.bottom);
		padding.top = top;

		verticalLayoutGroup.padding = padding;
	}

	void Awake() {
		animator = GetComponent<Animator>();
	}

	////버튼 이벤트////

	public void OnRefreshButtonEvent () {
		int gold = GameData.Instance.m_etcInfo.refreshSchematicShopGold;
		
		// Gold is checked again on click because the button state is only updated by the timer and
		// on enable.
		if (Global.Instance.totalGold < GameData.Instance.m_etcInfo.refreshSchematicShopGold) {
			refreshButton.interactable = false;
			return;
		}
		
		string desc = string.Format(GameData.Instance.texts["Popup_RefreshSchematicShopGold"], gold);
		// The gold refresh runs only if the player confirms the popup.
		SceneSingleton<MainMenuPopupManager>.Instance.ShowNormalPopup(desc, false, RefreshShopSchematicsUsingGold, null);
	}

	void OnDisable() {
		// OnEnable only updates the button, so the countdown resumes only when Reset or Load
		// starts it again.
		CancelInvoke("UpdateTime");
	}
}
