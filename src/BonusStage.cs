/*
 * Base class for bonus minigames that steps through title, tutorial, game and result screens,
 * switching object groups and music for each. Button clicks advance the state, and in Game they
 * are passed to subclasses until time runs out. Starting a game clears the score and timer and
 * uses up a cartridge. Update runs the subclass's UpdateGame and the countdown only in Game. The
 * result screen turns the score into gold, saves progress and builds the summary text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public abstract class BonusStage : MonoBehaviour {

	/// <summary>
	/// States are visited in declared order; a click in Result shows a popup offering retry through
	/// Init or a return to the main menu.
	/// </summary>
	protected enum State {
		Title,
		Tutorial,
		Game,
		Result
	}

	[Header("common sounds")]
	public AudioClip bgmTitleClip;
	public AudioClip bgmGameClip;
	public AudioClip startGameClip;
	public AudioClip timeoverClip;
	public AudioClip buttonClip;
	public AudioClip tutorialClip;

	[Header("SceneObjects")]
	public GameObject[] titleObjectArray;
	public GameObject[] tutorialObjectArray;
	public GameObject[] GameObjectArray;
	public GameObject[] resultObjectArray;

	[Header("Title")]
	public Text creditsText;
	[Header("result")]
	public Text resultScoreText;
	[Header("Game Common")]
	public bool inInfinityMode;
	public Text scoreText;
	public Text remainTimeText;
	public int gameTimeLimit = 30;

	/// <summary>
	/// Stays false until Init, so OnButtonClick ignores input before then.
	/// </summary>
	protected bool m_Started;
	protected State m_CurrentState;
	protected bool m_IsGameTimeOver;
	protected float m_GameElapseTime;
	/// <summary>
	/// Clearing this freezes the countdown without ending the game.
	/// </summary>
	protected bool m_DecreaseTime = true;

	public bool isGameTimeOver { get { return m_IsGameTimeOver; } }

	private int m_Score;
	public int score {
		get { return m_Score; }
		// Negative values are clamped to 0, and every assignment refreshes the score text.
		set {
			if (value < 0) {
				value = 0;
			}
			m_Score = value;
			SetScoreText();
		}
	}

	protected virtual void SetScoreText() {
		scoreText.text = string.Concat (GameData.Instance.texts ["Score"] , 
			"\n" , m_Score.ToString("#,##0"));
	}

	/// <summary>
	/// Init is also the popup's retry callback, so a retry passes through here and restarts at
	/// Title.
	/// </summary>
	public virtual void Init()
	{
		m_Started = true;
		gameObject.SetActive(true);
		m_CurrentState = State.Title;
		GotoTitle();
	}

	public void OnButtonClick (int buttonIndex)
	{
		if (!m_Started) {
			return;
		}

		switch(m_CurrentState)
		{
		case State.Title : // arrowpad == click game_start
			GotoTutorial();
			SoundManager.Instance.PlayEffect(buttonClip);
			break;
		case State.Tutorial : // arrowpad == click game_start
			GotoGame();
			SoundManager.Instance.PlayEffect(buttonClip);
			break;
		case State.Game :
			// After time over the state remains Game until a subclass leaves it, so clicks in that
			// gap are dropped here.
			if (!m_IsGameTimeOver) {
				OnGameButtonClick (buttonIndex);
			}
			break;
		case State.Result : // arrowpad == click game_start
			string message = string.Format(GameData.Instance.texts["BonusGame_Retry"], GetRemainCatridgeCount());
			SceneSingleton<BonusStageManager>.Instance.bonusStagePopup.Show(message, true,
				Init, SceneSingleton<BonusStageManager>.Instance.GotoMainMenu);
			SoundManager.Instance.PlayEffect(buttonClip);
			break;
		}
	}

	protected virtual void OnGameButtonClick (int buttonIndex)
	{
	}
	public virtual void OnButtonPointerUp (int buttonIndex)
	{
	}
	public virtual void OnButtonPointerDown (int buttonIndex)
	{
	}
	public virtual void OnJoyStickMove (Vector2 moveDistance)
	{
	}
	public virtual void OnStopJoyStick ()
	{
	}

	/// <summary>
	/// Marks time over and stops the music but leaves the state unchanged; subclasses decide when
	/// to show results.
	/// </summary>
	protected virtual void StartGameTimeOver()
	{
		m_IsGameTimeOver = true;

		SoundManager.Instance.StopMusic(0);
		SoundManager.Instance.PlayEffect(timeoverClip);
	}

	void ConsumeCatridge()
	{
		// When the stage has a cartridge item, one is removed and the items, play log and cloud
		// copy are saved; with no item id, nothing is consumed.
		var itemId = GameData.Instance.m_dicBonusStage[SceneSingleton<BonusStageManager>.Instance.bonusStageId].cartridgeItemId;
		if (string.IsNullOrEmpty(itemId))
			return;
		
		Global.Instance.RemoveItem(itemId, 1);
		Global.Instance.SaveItems();

		Global.Instance.IncreaseLog("AcadeGame", 1, string.Empty);
		Global.Instance.SaveLogs();

		NativeManager.Instance.SaveDataToCloud_Auto();	
	}

	protected virtual void StartGame()
	{
		m_IsGameTimeOver = false;
		m_GameElapseTime = 0;
		score = 0;
		if(inInfinityMode)
			MakeAsInfinityMode();

		SoundManager.Instance.PlayMusic(bgmGameClip, 0);
		SoundManager.Instance.PlayEffect(startGameClip);

		ConsumeCatridge();
	}

	int GetRemainCatridgeCount()
	{
		var itemId = GameData.Instance.m_dicBonusStage[SceneSingleton<BonusStageManager>.Instance.bonusStageId].cartridgeItemId;
		if (string.IsNullOrEmpty(itemId))
			return 99;

		return (int)Global.Instance.GetItemCount(itemId);
	}	

	protected abstract void UpdateGame();

	void Update() {
		if (m_CurrentState == State.Game) {
			UpdateGame ();
			UpdateGameTimer ();
		}
	}

	void UpdateGameTimer()
	{
		// Once m_IsGameTimeOver is set, this returns early, so StartGameTimeOver fires once per
		// game.
		if (m_IsGameTimeOver || inInfinityMode || !m_DecreaseTime)
			return;

		if (m_GameElapseTime < gameTimeLimit) {
			m_GameElapseTime += Time.deltaTime;
			UpdateRemainTimeText ();
		} else {
			StartGameTimeOver ();
		}
	}

	protected void UpdateRemainTimeText() {
		// Example: a limit of 30 and elapsed 12.4 gives floor(17.6) = 17; any overshoot past the
		// limit shows 0.
		remainTimeText.text = Mathf.Max (0, Mathf.FloorToInt(gameTimeLimit - m_GameElapseTime)).ToString();
	}

	void MakeAsInfinityMode () {
		remainTimeText.text = "00";
	}

	[ContextMenu("GotoTitle")]
	protected void GotoTitle() {
		// The state is set before ChangeGameObjectActives because that method reads it.
		m_CurrentState = State.Title;
		ChangeGameObjectActives ();

		SoundManager.Instance.PlayMusic(bgmTitleClip, 0);

		int remainingCatridgeCount = GetRemainCatridgeCount();
		creditsText.text =  string.Format (GameData.Instance.texts["BonusGame_Credits"], remainingCatridgeCount);	
	}

	[ContextMenu("GotoTutorial")]
	protected void GotoTutorial() {
		m_CurrentState = State.Tutorial;
		ChangeGameObjectActives ();

		SoundManager.Instance.StopMusic(0);
		SoundManager.Instance.PlayEffect(tutorialClip);
	}

	[ContextMenu("GotoGame")]
	protected void GotoGame() {
		m_CurrentState = State.Game;
		ChangeGameObjectActives ();
		StartGame();
	}

	[ContextMenu("GotoRusult")]
	protected void GotoResult() {
		m_CurrentState = State.Result;
		ChangeGameObjectActives ();

		SoundManager.Instance.PlayMusic(bgmTitleClip, 0);

		var dividingScore = GameData.Instance.m_dicBonusStage[SceneSingleton<BonusStageManager>.Instance.bonusStageId].gammeOverScore;
		// Gold is score times the stage's gammeOverScore, floored, so score 1234 at 0.1 gives 123;
		// infinity mode pays nothing.
		var givenGold = Mathf.FloorToInt(score * dividingScore);
		if (inInfinityMode)
			givenGold = 0;
		
		Global.Instance.IncreaseTotalGold(givenGold);		
		Global.Instance.SaveResources();

		var isSetBest = SceneSingleton<BonusStageManager>.Instance.SetPlayedBonusStage(SceneSingleton<BonusStageManager>.Instance.bonusStageId, score, givenGold);
		NativeManager.Instance.SaveDataToCloud_Auto();

		GlobalUi.Instance.spectrum.EconomySourceEvent("arcade", "complete_arcade", 
			SceneSingleton<BonusStageManager>.Instance.bonusStageId, "gold", givenGold, (int)Global.Instance.totalGold);

		// Builds the result text: an optional best-score mark, then the score, then outside
		// infinity mode two blank lines, the reward label and the gold amount.
		StringBuilder sb = new StringBuilder ();
		if (isSetBest)
			sb.AppendLine (GameData.Instance.texts["BonusStage_BestScoreMark"]);
		sb.AppendLine(score.ToString("#,##0"));

		if (!inInfinityMode)
		{
			sb.AppendLine ();
			sb.AppendLine ();	
			sb.AppendLine (GameData.Instance.texts["BonusStage_Reward"]);
			sb.Append(givenGold.ToString ("#,##0") + GameData.Instance.texts["GoldMarkText"] );
		}

		resultScoreText.text = sb.ToString ();
	}

	/// <summary>
	/// Each group is active only while its own state is current, and all other groups are turned
	/// off.
	/// </summary>
	void ChangeGameObjectActives() {
		for(int i = 0; i < resultObjectArray.Length; i++) {
			resultObjectArray[i].SetActive(m_CurrentState == State.Result);
		}
		for(int i = 0; i < titleObjectArray.Length; i++) {
			titleObjectArray[i].SetActive(m_CurrentState == State.Title);
		}
		for(int i = 0; i < tutorialObjectArray.Length; i++) {
			tutorialObjectArray[i].SetActive(m_CurrentState == State.Tutorial);
		}
		for (int i = 0; i < GameObjectArray.Length; i++) {
			GameObjectArray[i].SetActive (m_CurrentState == State.Game);
		}
	}
}
