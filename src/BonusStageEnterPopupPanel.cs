/*
 * Shows the entry popup for one bonus stage, whose id is the first value. It sets the title,
 * description, cartridge count and a small leaderboard. Init decides whether entry is allowed and,
 * when the game service is connected, starts a time-server check and asks for top scores;
 * ActionRankingListLoaded then fills the rows built in Awake. The handler is on a static event, so
 * it is removed on result, cancel and confirm.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusStageEnterPopupPanel : BasePopup
{
	public Image			titleImage;
	public Text				desciptionText;
	public GameObject		enterDisableObject;

	public ArcadeRoomRank	myRank;
	public Image			cartridgeImage;
	public Text				myCartridgeCountText;
	public AutoPositionByTextWidth cartridgeGroupAutoPosition;
	public Button			leaderboardButton;

	public GameObject		rankGroupObject;

	public GameObject		othersRankGroupObject;
	public Text				stateText;

	public GameObject		ArcadeRoomRankPrefab;
	private ArcadeRoomRank[]	otherRankArray;

	private string			bonusGameStageId;
	private const int		LEADER_BOARD_ROW_MAX	= 4;

	/// <summary>
	/// The need-connect message is shown only while the rank group is still hidden, so it does not
	/// replace loaded rankings.
	/// </summary>
	private void OnConnectTimeResult(bool isConnected)
	{
		if (isConnected == false && rankGroupObject.activeSelf == false) {
			stateText.text = GameData.Instance.texts["BonusGame_NeedConnect"];
		}
	}
	
	public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
	{
		base.Init(confirmCallbackFunction, cancelCallbackFunction, values);

		bonusGameStageId			= values[0];
		BonusStageInfo bonusInfo	= GameData.Instance.m_dicBonusStage[bonusGameStageId];

		// 타이틀 이미지
		titleImage.sprite = Resources.Load<Sprite>("Ui/BonusStageTitles/" + bonusGameStageId + "Title");
		// 설명
		desciptionText.text = GameData.Instance.texts[bonusInfo.description];
		// 카세트 이미지
		cartridgeImage.sprite = SceneSingleton<MainMenuLoadManager>.Instance.GetSprite("Ui/BonusStageThumbnail", "Cartridge_" + bonusGameStageId);
		// 나의 카세트 개수
		int nMyCartridgeCount = (string.IsNullOrEmpty(bonusInfo.cartridgeItemId) == true) ? 0 : 1;		// 0 또는 1롤 고정
		// The count is 0 when the stage has no cartridge item and 1 otherwise; a count of 0 also
		// makes entry free below.
		myCartridgeCountText.text = nMyCartridgeCount.ToString("#,##0");
		cartridgeGroupAutoPosition.ResetPosition();
		
		bool isConnected = NativeManager.Instance.IsGameServiceConnected();

		// 리더보드 버튼 활성 비활성
		if (Application.platform == RuntimePlatform.Android) {
			// On Android the leaderboard needs a connected game service; on other platforms the
			// button stays usable.
			leaderboardButton.interactable = (isConnected == false) ? false : true;
		} else {
			leaderboardButton.interactable = true;
		}
		// Listeners are cleared first so repeated Init calls do not stack click handlers.
		leaderboardButton.onClick.RemoveAllListeners();
		leaderboardButton.onClick.AddListener(delegate {
			OnLeaderboardEvent();
		});
		
		// 보유 중이거나, 소비량이 0이면 입장 가능
		if (Global.Instance.ContainBonusStage(bonusGameStageId) || nMyCartridgeCount == 0) {
			// Entry is allowed when the stage is already held or needs no cartridge; otherwise the
			// confirm button is hidden and the disabled marker is shown.
			confirmButton.gameObject.SetActive(true);
			enterDisableObject.SetActive(false);
		} else {
			confirmButton.gameObject.SetActive(false);
			enterDisableObject.SetActive(true);
		}
		
		// 랭킹 정보
		rankGroupObject.SetActive(false);
		stateText.gameObject.SetActive(true);
		if (isConnected == true) {
			// connected
			stateText.text = GameData.Instance.texts["BonusGame_LoadRanking"];
			// This coroutine's result can only set the need-connect text; the ranking handler
			// stops it with StopAllCoroutines.
			StartCoroutine(UnbiasedTime.Instance.ConnectTimeServer(OnConnectTimeResult));
			LoadTopScores();
		} else {
			// 로그인
			stateText.text = GameData.Instance.texts["BonusGame_NeedLogin"];
		}
	}

	/// <summary>
	/// 리더보드 불러오기
	/// </summary>
	private void LoadTopScores()
	{
		NativeManager.Instance.LoadTopScores(bonusGameStageId, 5);
		// The handler subscribes after five scores are requested and removes itself on the first
		// result.
		NativeManager.ActionRankingListLoaded += ActionRankingListLoaded;
	}

	private void ActionRankingListLoaded(RankingInfo rankingInfo)
	{
		NativeManager.ActionRankingListLoaded -= ActionRankingListLoaded;
		// Stops the time-server coroutine so its callback cannot overwrite the state text after
		// results arrive.
		StopAllCoroutines();

		bool isSucceed = rankingInfo.isSucceed;
		if (isSucceed == true) {

			// No data is shown only when the player has no positive score and the ranker list is
			// empty.
			if (rankingInfo.myRankData.score <= 0 && rankingInfo.rankers.Count == 0) {
				stateText.text = GameData.Instance.texts["BonusGame_NoData"];

			} else {

				rankGroupObject.SetActive(true);
				stateText.gameObject.SetActive(false);

				myRank.gameObject.SetActive((rankingInfo.myRankData.score <= 0) ? false : true);
				string					strRank				= rankingInfo.myRankData.rank.ToString();
				if (rankingInfo.myRankData.rank <= 0)
					strRank = string.Empty;
				myRank.Init(strRank, rankingInfo.myRankData.name, rankingInfo.myRankData.score.ToString("#,##0"));

				ScoreInfo				rankerInfo;

				// All rows are blanked first, so any row not filled by this load shows empty text.
				for (int index = 0; index < LEADER_BOARD_ROW_MAX; ++index)
					otherRankArray[index].Init(string.Empty, string.Empty, string.Empty);

				for (int index = 0, validIndex = 0; index < rankingInfo.rankers.Count; ++index) {

					// Three list entries are read when the player's own row is shown, and four
					// otherwise. The limit counts list positions, not filled rows, so skipped
					// entries shrink the table. For example, with the own row shown and five
					// rankers, indices 0 to 2 are read, and one invalid entry leaves two rows.
					if ( (myRank.gameObject.activeSelf == true && index >= LEADER_BOARD_ROW_MAX - 1) ||
						 (myRank.gameObject.activeSelf == false && index >= LEADER_BOARD_ROW_MAX) ) {
						break;
					}
					
					rankerInfo = rankingInfo.rankers[index];
					// Entries with a non-positive rank or score are skipped without using a row.
					if (rankerInfo.rank <= 0 || rankerInfo.score <= 0)
						continue;

					otherRankArray[validIndex].Init(rankerInfo.rank.ToString(), rankerInfo.name, rankerInfo.score.ToString("#,##0"));
					validIndex++;
				}
			}

		} else {
			stateText.text = GameData.Instance.texts["BonusGame_NoData"];
		}
	}

	public override void OnCancelEvent()
	{
		base.OnCancelEvent();
		// Unsubscribes so a late ranking result does not reach this closed popup.
		NativeManager.ActionRankingListLoaded -= ActionRankingListLoaded;
	}

	protected override void Awake()
	{
		_animator = GetComponent<Animator>();
		if (cancelButton) {
			cancelButton.onClick.AddListener(delegate {
				OnCancelEvent();
			});
		}

		// 인원수는 고정
		otherRankArray = new ArcadeRoomRank[LEADER_BOARD_ROW_MAX];
		// Builds LEADER_BOARD_ROW_MAX rank rows once under the others group; later loads only
		// re-Init them.
		for (int index = 0; index < LEADER_BOARD_ROW_MAX; ++index) {

			GameObject rankInstance = Instantiate<GameObject>(ArcadeRoomRankPrefab);
			rankInstance.transform.SetParent(othersRankGroupObject.transform, false);
			rankInstance.transform.SetAsLastSibling();

			otherRankArray[index] = rankInstance.GetComponent<ArcadeRoomRank>();
		}
	}

	public override void OnConfirmEvent()
	{
		base.OnConfirmEvent();

		NativeManager.ActionRankingListLoaded -= ActionRankingListLoaded;

		// 입장
		string cornId = GameData.Instance.m_dicBonusStage[bonusGameStageId].cartridgeItemId;
		// A stage with no cartridge item, or with a positive cartridge count, is entered directly.
		if (string.IsNullOrEmpty(cornId) == true || ((int)Global.Instance.GetItemCount(cornId)) > 0) {
			Global.Instance.selectedBonusStageId = bonusGameStageId;
			GlobalUi.Instance.sceneLoader.GotoBonusStage();
		} else {
			// Otherwise the charge popup is opened, and this method is passed as its last
			// argument.
			SceneSingleton<MainMenuPopupManager>.Instance.ShowChargeCartridgePopup(bonusGameStageId, null, null, OnConfirmEvent);
		}
	}

	private void OnLeaderboardEvent()
	{
		NativeManager.Instance.ShowLeaderboardUI(bonusGameStageId);
	}
}
