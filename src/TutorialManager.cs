/*
 * Runs a scripted tutorial stage as a chain of coroutines and callbacks. Each step pauses or
 * resumes the joystick and time, starts a dialogue or popup, and passes the next step in as the
 * completion callback. Scene triggers join the chain by passing a method name to the two
 * trigger-event methods, which run it through Invoke, so trigger-driven steps use done flags to
 * act only once. The checkpoint field records how far the player has got, and SkipPlayerEnterance
 * uses it to move the player and resume from that stage with the earlier flags set. Init must run
 * first, because it caches the player, boss, joystick and other scene objects that every step
 * uses.
 */
using SmartMath;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Other code reaches this object through SceneSingleton&lt;TutorialManager&gt;.Instance, as
/// ClearStage does below.
/// </summary>
public class TutorialManager : SceneSingleton<TutorialManager>
{
	/// <summary>
	/// Resume points read by SkipPlayerEnterance; progress moves through them in declaration order
	/// as SecondMoveTutorial and StageStartDialog assign them.
	/// </summary>
	public enum CheckPoint
	{
		BeforeObstacle,
		BeforeEnemy,
		BeforeRealBattle
	}

	private Player player;

	private GameObject playerObject;

	private EnemyObject enemyMonster;

	private GameObject enemyObject;

	private Waltz boss;

	private DialogueController dialogueController;

	private FloatingJoystick floatingJoystick;

	private HpBar playerHpBar;

	private ElevatorController door;

	/// <summary>
	/// Set to BeforeObstacle in Awake, BeforeEnemy in SecondMoveTutorial and BeforeRealBattle in
	/// StageStartDialog; Init leaves it alone, so a restart keeps the progress reached.
	/// </summary>
	private TutorialManager.CheckPoint checkPoint;

	/// <summary>
	/// Created on the first GiveSecondaryWeapon and reused afterwards; StartSecondaryWeapon and
	/// StopTutorial hide it.
	/// </summary>
	private GameObject secondaryWeaponDescObj;

	/// <summary>
	/// Once-only guards for the trigger and callback steps, each of which returns early when its
	/// flag is set. Init clears all six, and SkipPlayerEnterance sets those that belong before the
	/// resumed checkpoint.
	/// </summary>
	private bool isPlantBombTutorialDone;

	private bool isWalkTutorialDone;

	private bool isAvoidTutorialDone;

	private bool isAttackTutorialDone;

	private bool isEnemyAppearedTutorialDone;

	private bool isSecondAttackTutorialDone;

	private const float defaultThrowForceY = 2.2f;

	private void Awake()
	{
		this.checkPoint = TutorialManager.CheckPoint.BeforeObstacle;
	}

	/// <summary>
	/// Returns at once outside tutorial mode. Player and enemy references are fetched only while
	/// null, so repeated calls keep the first ones, but the dialogue controller, joystick, HP bar
	/// and door are read again each time. Stopping coroutines first cancels any step chain still
	/// waiting from an earlier run.
	/// </summary>
	public void Init()
	{
		if (!Global.Instance.isTutorial)
		{
			return;
		}
		base.StopAllCoroutines();
		if (this.player == null)
		{
			this.playerObject = SceneSingleton<StageManager>.Instance.playerObject;
			this.player = this.playerObject.transform.GetComponent<Player>();
		}
		if (this.enemyMonster == null)
		{
			this.enemyObject = SceneSingleton<StageManager>.Instance.enemyObject;
			this.enemyMonster = this.enemyObject.transform.GetComponent<EnemyObject>();
			this.boss = this.enemyObject.transform.GetComponent<Waltz>();
		}
		this.dialogueController = SceneSingleton<StageManager>.Instance.dialogueController;
		this.dialogueController.SetCommuncationSound(true);
		this.floatingJoystick = SceneSingleton<StageManager>.Instance.floatingJoystick;
		this.playerHpBar = SceneSingleton<StageManager>.Instance.hpBar;
		this.door = SceneSingleton<StageManager>.Instance.elevatorController;
		// The elevator door is shown only when the current stage's data does not mark a first
		// forced battle.
		this.door.gameObject.SetActive(!GameData.Instance.m_dicStage[Global.Instance.stageId].isFirstForcedBattle);
		this.isPlantBombTutorialDone = false;
		this.isWalkTutorialDone = false;
		this.isAvoidTutorialDone = false;
		this.isAttackTutorialDone = false;
		this.isEnemyAppearedTutorialDone = false;
		this.isSecondAttackTutorialDone = false;
		// The HP bar and time bar start invisible; StageStart and AvoidAttack bring them back once
		// they matter.
		this.playerHpBar.SetAlpha(0f);
		SceneSingleton<StageManager>.Instance.tutorialGradation.SetActive(true);
		// The tutorial's bullet-time value of 8 is assigned before the time manager's Init is
		// called, so that call runs with it already in place.
		SceneSingleton<TimeScaleManager>.Instance.bulletTime = 8f;
		SceneSingleton<TimeScaleManager>.Instance.Init();
		SceneSingleton<TimeScaleManager>.Instance.SetTimeBarAlpha(0f);
	}

	/// <summary>
	/// Stops both coroutine chains and pending Invoke calls, so no queued step fires after the
	/// tutorial is stopped.
	/// </summary>
	public void StopTutorial()
	{
		base.StopAllCoroutines();
		base.CancelInvoke();
		this.SetPauseButtonActive(false, "StopTutorial");
		if (this.secondaryWeaponDescObj != null)
		{
			this.secondaryWeaponDescObj.SetActive(false);
		}
	}

	/// <summary>
	/// Scene triggers pass the name of a method on this class, which runs through
	/// MonoBehaviour.Invoke, so private step methods such as OnEnterBombZone can be targets. Null
	/// or empty names are ignored.
	/// </summary>
	public void OnTutoralTriggerEnterEvent(string functionName)
	{
		if (string.IsNullOrEmpty(functionName))
		{
			return;
		}
		base.Invoke(functionName, 0f);
	}

	/// <summary>
	/// Uses the same dispatch by name as the enter event, so exit triggers can name methods such as
	/// OnExitBombZone.
	/// </summary>
	public void OnTutorialTriggerExitEvent(string functionName)
	{
		if (string.IsNullOrEmpty(functionName))
		{
			return;
		}
		base.Invoke(functionName, 0f);
	}

	/// <summary>
	/// First step of the chain. It places the player at the entry point, points the camera at them
	/// and walks them to the play position. After 1.8 s the screen fades in, and 1.5 s later the
	/// opening dialogue starts.
	/// </summary>
	public IEnumerator DisplayPlayerEnterance()
	{
		this.SetPauseButtonActive(false, "DisplayPlayerEnterance");
		this.floatingJoystick.isBulletTime = false;
		this.floatingJoystick.buttonIndicatorObject.SetActive(false);
		GlobalUi.Instance.sceneLoader.PrepareFadeIn();
		SoundManager.Instance.PlayMusic(SceneSingleton<StageManager>.Instance.snowAmbienceClip, 0f);
		this.playerObject.transform.position = SceneSingleton<StageManager>.Instance.playerEntryPosition;
		SceneSingleton<CameraManager>.Instance.ChangeTarget(this.player.transform, 0.25f, 0f);
		SceneSingleton<CameraManager>.Instance.Zoom(1f, 0f);
		SceneSingleton<CameraManager>.Instance.SetCameraActive(true);
		SceneSingleton<CameraManager>.Instance.SetDefaultOffSetY(0f);
		SceneSingleton<WeaponManager>.Instance.secondaryWeaponUseCountGage.gameObject.SetActive(false);
		// The arrival callback is null, so the timed waits below, not the player's arrival, move
		// the sequence on.
		this.player.StartForceMove(SceneSingleton<StageManager>.Instance.playerPlayPosition, null);
		yield return new WaitForSeconds(1.8f);
		GlobalUi.Instance.sceneLoader.FadeIn(null, 1f);
		yield return new WaitForSeconds(1.5f);
		base.StartCoroutine(this.DisplayStartDialogue());
		Global.Instance.SetFunnelStep(Global.FunnelStep.TutorialStart);
		yield break;
	}

	private IEnumerator DisplayStartDialogue()
	{
		this.SetPauseButtonActive(false, "DisplayStartDialogue");
		yield return new WaitForSeconds(0.5f);
		// When the stage_1 dialogue ends, ShowHandSelectPopup takes over the chain.
		this.dialogueController.StartDialogue(GameData.Instance.m_tutorialInfo.stage_1, new DialogueController.OnCallbackEvent(this.ShowHandSelectPopup), false);
		UnityAnalytics.Instance.CustomEvent("Tutorial_Move");
		yield break;
	}

	private void ShowHandSelectPopup()
	{
		this.SetPauseButtonActive(false, "ShowHandSelectPopup");
		base.StartCoroutine(this.ShowHandSelectPopupWithDelay());
	}

	private IEnumerator ShowHandSelectPopupWithDelay()
	{
		yield return new WaitForSeconds(0.5f);
		// Confirming the hand-select popup calls MoveTutorial, which unlocks the joystick for
		// walking.
		SceneSingleton<StagePopupManager>.Instance.ShowTutorialHandSelectPopup(new BasePopup.OnConfirmCallbackEvent(this.MoveTutorial));
		yield break;
	}

	/// <summary>
	/// Allows movement only; both weapon buttons stay off until the bomb zone is reached. It is
	/// also the BeforeObstacle resume target in SkipPlayerEnterance.
	/// </summary>
	private void MoveTutorial()
	{
		this.floatingJoystick.SetActivePrimaryWeapon(false);
		this.floatingJoystick.SetActiveSecondaryWeapon(false);
		this.floatingJoystick.interactable = true;
		this.floatingJoystick.Show(true);
		this.OnTutorialMovePopupClosed();
	}

	/// <summary>
	/// Runs on the first bomb-zone entry. It pauses input, shows the attack movie popup and enables
	/// the primary weapon button with the indicator over it, then clears invincibility and resumes
	/// input.
	/// </summary>
	private IEnumerator DisplayArrivedBombZone()
	{
		this.SetPauseButtonActive(false, "DisplayArrivedBombZone");
		SceneSingleton<StageManager>.Instance.StopJoystick();
		yield return new WaitForSeconds(0.5f);
		SceneSingleton<StagePopupManager>.Instance.ShowTutorialMoviePopup("Attack", null);
		this.floatingJoystick.SetActivePrimaryWeapon(true);
		this.floatingJoystick.SetActiveSecondaryWeapon(false);
		// Copying the empty button image's anchored position puts the indicator over the primary
		// button; GiveSecondaryWeapon does the same for the secondary one.
		this.floatingJoystick.buttonIndicatorObject.GetComponent<RectTransform>().anchoredPosition = this.floatingJoystick.primaryWeaponButtonEmptyImageObject.GetComponent<RectTransform>().anchoredPosition;
		this.player.invincible = false;
		SceneSingleton<StageManager>.Instance.PlayJoystick();
		yield break;
	}

	/// <summary>
	/// Lets the player move for 5 s after the second dodge. It then freezes input, time and bullet
	/// time for the stage_8 dialogue, which hands over the secondary weapon.
	/// </summary>
	private IEnumerator DisplayGiveSecondaryWeaponDialogue()
	{
		this.SetPauseButtonActive(false, "DisplayGiveSecondaryWeaponDialogue");
		yield return new WaitForSeconds(5f);
		SceneSingleton<StageManager>.Instance.StopJoystick();
		SceneSingleton<TimeScaleManager>.Instance.StopTime();
		SceneSingleton<TimeScaleManager>.Instance.StopBulletTime();
		this.dialogueController.StartDialogue(GameData.Instance.m_tutorialInfo.stage_8, new DialogueController.OnCallbackEvent(this.GiveSecondaryWeapon), false);
		yield break;
	}

	/// <summary>
	/// Restores normal time and control, then shows the use-count gauge, the secondary button with
	/// the indicator over it, a sound cue and the description overlay.
	/// </summary>
	private void GiveSecondaryWeapon()
	{
		this.SetPauseButtonActive(true, "GiveSecondaryWeapon");
		SceneSingleton<TimeScaleManager>.Instance.StartNormalTime();
		this.player.SetUserControllerInteractable(true);
		SceneSingleton<WeaponManager>.Instance.secondaryWeaponUseCountGage.gameObject.SetActive(true);
		this.floatingJoystick.Reset();
		this.floatingJoystick.SetActiveSecondaryWeapon(true);
		this.floatingJoystick.buttonIndicatorObject.SetActive(true);
		this.floatingJoystick.buttonIndicatorObject.GetComponent<RectTransform>().anchoredPosition = this.floatingJoystick.secondaryWeaponButtonEmptyImageObject.GetComponent<RectTransform>().anchoredPosition;
		this.floatingJoystick.primaryWeaponButtonEmptyImageObject.SetActive(true);
		this.floatingJoystick.Show(true);
		SoundManager.Instance.PlayEffect(SceneSingleton<StageManager>.Instance.indicatorClip);
		if (this.secondaryWeaponDescObj == null)
		{
			// Loaded from Resources and parented beside the popup manager; sibling index 1 places
			// it near the front of that parent's child list, so later siblings draw above it.
			this.secondaryWeaponDescObj = UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("Tutorials/TutorialSecondayWeaponDesc"));
			this.secondaryWeaponDescObj.transform.SetParent(SceneSingleton<StagePopupManager>.Instance.transform.parent, false);
			this.secondaryWeaponDescObj.transform.SetSiblingIndex(1);
		}
		this.secondaryWeaponDescObj.SetActive(true);
	}

	/// <summary>
	/// Runs once; the flag stops repeat calls from starting the stop timer again. It resumes input
	/// and lets the weapon run for 2 s before DisplayStopSecondaryWeapon halts it.
	/// </summary>
	public void StartSecondaryWeapon()
	{
		if (this.isSecondAttackTutorialDone)
		{
			return;
		}
		this.SetPauseButtonActive(true, "StartSecondaryWeapon");
		this.secondaryWeaponDescObj.SetActive(false);
		this.isSecondAttackTutorialDone = true;
		SceneSingleton<StageManager>.Instance.PlayJoystick();
		this.floatingJoystick.primaryWeaponButtonEmptyImageObject.SetActive(false);
		this.floatingJoystick.buttonIndicatorObject.SetActive(false);
		base.StartCoroutine(this.DisplayStopSecondaryWeapon());
	}

	private IEnumerator DisplayStopSecondaryWeapon()
	{
		this.SetPauseButtonActive(false, "DisplayStopSecondaryWeapon");
		yield return new WaitForSeconds(2f);
		SceneSingleton<WeaponManager>.Instance.StopSecondaryWeapon();
		SceneSingleton<TimeScaleManager>.Instance.StopTime();
		SceneSingleton<TimeScaleManager>.Instance.StopBulletTime();
		this.StageStartDialog();
		yield break;
	}

	/// <summary>
	/// Reached after the secondary weapon demo or from a BeforeRealBattle skip. It records the
	/// checkpoint, refills the secondary weapon's shots and plays the stage's gameStart dialogue
	/// with input stopped.
	/// </summary>
	private void StageStartDialog()
	{
		this.SetPauseButtonActive(false, "StageStartDialog");
		this.checkPoint = TutorialManager.CheckPoint.BeforeRealBattle;
		SceneSingleton<WeaponManager>.Instance.RefillSecondaryWeaponFireCount();
		SceneSingleton<StageManager>.Instance.StopJoystick();
		string[] stageStartDialogue = GameData.Instance.m_dicStage[Global.Instance.stageId].gameStart;
		this.dialogueController.StartDialogue(stageStartDialogue, new DialogueController.OnCallbackEvent(this.PrepareStageStart), false);
	}

	/// <summary>
	/// Undoes the earlier stops: bullet time, time and normal speed all restart, and control
	/// returns to the player before the stage-start coroutine runs.
	/// </summary>
	private void PrepareStageStart()
	{
		this.SetPauseButtonActive(true, "PrepareStageStart");
		this.player.SetUserControllerInteractable(true);
		SceneSingleton<TimeScaleManager>.Instance.PlayBulletTime();
		SceneSingleton<TimeScaleManager>.Instance.PlayTime();
		SceneSingleton<TimeScaleManager>.Instance.StartNormalTime();
		base.StartCoroutine(this.StageStart());
	}

	private IEnumerator StageStart()
	{
		this.SetPauseButtonActive(false, "StageStart");
		yield return new WaitForSeconds(0.2f);
		this.playerHpBar.SetAlpha(1f);
		SceneSingleton<CameraManager>.Instance.Zoom(1.1f, 0.3f);
		SceneSingleton<CameraManager>.Instance.ChangeTarget(this.enemyMonster.transform, 0.3f, 0f);
		// Hands control to StageManager's start-of-play sequence. The tutorial's own chain goes no
		// further until ClearStage is called.
		base.StartCoroutine(SceneSingleton<StageManager>.Instance.DisplayStartPlay(false));
		yield break;
	}

	/// <summary>
	/// Public entry guarded by isAvoidTutorialDone. After 0.3 s it freezes time and input and plays
	/// stage_4, and AvoidTutorial then restores both.
	/// </summary>
	public void AfterPlantDialogue()
	{
		if (this.isAvoidTutorialDone)
		{
			return;
		}
		this.SetPauseButtonActive(false, "AfterPlantDialogue");
		this.isAvoidTutorialDone = true;
		this.floatingJoystick.buttonIndicatorObject.SetActive(false);
		base.StartCoroutine(this.DisplayAfterPlantDialogue());
	}

	private IEnumerator DisplayAfterPlantDialogue()
	{
		this.SetPauseButtonActive(false, "DisplayAfterPlantDialogue");
		yield return new WaitForSeconds(0.3f);
		SceneSingleton<TimeScaleManager>.Instance.StopTime();
		SceneSingleton<StageManager>.Instance.StopJoystick();
		this.dialogueController.StartDialogue(GameData.Instance.m_tutorialInfo.stage_4, new DialogueController.OnCallbackEvent(this.AvoidTutorial), false);
		UnityAnalytics.Instance.CustomEvent("Tutorial_Avoid");
		yield break;
	}

	private void AvoidTutorial()
	{
		this.SetPauseButtonActive(true, "AvoidTutorial");
		SceneSingleton<TimeScaleManager>.Instance.PlayTime();
		SceneSingleton<StageManager>.Instance.PlayJoystick();
	}

	/// <summary>
	/// Saves the clear score from move distance and primary weapon use count, then stages, items,
	/// difficulties and resources. Weapons are saved only when SaveItemsAndExp returns true. After
	/// the cloud save it starts the clear dialogue.
	/// </summary>
	public void ClearStage()
	{
		this.SetPauseButtonActive(false, "ClearStage");
		SoundManager.Instance.PlayMusic(SceneSingleton<StageManager>.Instance.snowAmbienceClip, 0f);
		StageScoreManager instance = Singleton<StageScoreManager>.Instance;
		Global.Instance.AddStageClearScore(Global.Instance.stageId, instance.GetMoveDistance(), instance.GetPrimaryWeaponUseCount());
		Global.Instance.SaveStages();
		if (Singleton<StageScoreManager>.Instance.SaveItemsAndExp())
		{
			Global.Instance.SaveWeapons();
		}
		Global.Instance.SaveItems();
		Global.Instance.SaveDifficulties();
		Global.Instance.SaveResources();
		Global.Instance.ResetAllWeaponUpgradeMarks();
		NativeManager.Instance.SaveDataToCloud_Auto();
		base.StartCoroutine(SceneSingleton<TutorialManager>.Instance.StageClearDialogue());
		TitleManager.showEpisodeTitle = true;
		Global.Instance.SetFunnelStep(Global.FunnelStep.TutorialEnd);
	}

	public IEnumerator StageClearDialogue()
	{
		this.SetPauseButtonActive(false, "StageClearDialogue");
		SceneSingleton<StageManager>.Instance.StopJoystick();
		SceneSingleton<WeaponManager>.Instance.StopSecondaryWeapon();
		yield return new WaitForSeconds(2f);
		string[] stageClearDialogueArr = GameData.Instance.m_dicStage[Global.Instance.stageId].clear;
		// When the clear dialogue ends, ObtainKey lets the boss hand over its key and gives input
		// back.
		this.dialogueController.StartDialogue(stageClearDialogueArr, new DialogueController.OnCallbackEvent(this.ObtainKey), false);
		yield break;
	}

	/// <summary>
	/// No direct call appears in this class; it is reached by name through the trigger event
	/// methods. The flag makes a second pass through the trigger do nothing.
	/// </summary>
	private void OnGivePrimaryWeaponDialogue()
	{
		if (this.isPlantBombTutorialDone)
		{
			return;
		}
		this.SetPauseButtonActive(false, "OnGivePrimaryWeaponDialogue");
		this.isPlantBombTutorialDone = true;
		SceneSingleton<StageManager>.Instance.StopJoystick();
		this.dialogueController.StartDialogue(GameData.Instance.m_tutorialInfo.stage_2, new DialogueController.OnCallbackEvent(this.PlantBombTutorial), false);
		UnityAnalytics.Instance.CustomEvent("Tutorial_Bomb");
	}

	/// <summary>
	/// Lights the boss's plant-bomb indicator, which OnEnterBombZone and AfterDestroyDialogue
	/// switch off again.
	/// </summary>
	private void PlantBombTutorial()
	{
		this.SetPauseButtonActive(true, "PlantBombTutorial");
		this.boss.plantBombIndicator.SetActive(true);
		SceneSingleton<StageManager>.Instance.PlayJoystick();
	}

	/// <summary>
	/// Each entry before the attack step lights the button indicator again and plays a cue, but
	/// only the first also runs DisplayArrivedBombZone. Once AfterDestroyDialogue sets
	/// isAttackTutorialDone, both bomb-zone handlers do nothing.
	/// </summary>
	private void OnEnterBombZone()
	{
		if (this.isAttackTutorialDone)
		{
			return;
		}
		if (!this.isWalkTutorialDone)
		{
			this.isWalkTutorialDone = true;
			base.StartCoroutine(this.DisplayArrivedBombZone());
		}
		this.boss.plantBombIndicator.SetActive(false);
		this.floatingJoystick.buttonIndicatorObject.SetActive(true);
		SoundManager.Instance.PlayEffect(SceneSingleton<StageManager>.Instance.indicatorClip);
	}

	private void OnExitBombZone()
	{
		if (this.isAttackTutorialDone)
		{
			return;
		}
		this.floatingJoystick.buttonIndicatorObject.SetActive(false);
	}

	/// <summary>
	/// Ignored if the player is dead or it has already run. It clears the bomb hints, freezes input
	/// and plays stage_3, and SecondMoveTutorial then records the BeforeEnemy checkpoint.
	/// </summary>
	public void AfterDestroyDialogue()
	{
		if (this.player.IsDead())
		{
			return;
		}
		if (this.isAttackTutorialDone)
		{
			return;
		}
		this.SetPauseButtonActive(false, "AfterDestroyDialogue");
		this.isAttackTutorialDone = true;
		this.floatingJoystick.buttonIndicatorObject.SetActive(false);
		this.boss.plantBombIndicator.SetActive(false);
		SceneSingleton<StageManager>.Instance.StopJoystick();
		this.dialogueController.StartDialogue(GameData.Instance.m_tutorialInfo.stage_3, new DialogueController.OnCallbackEvent(this.SecondMoveTutorial), false);
	}

	private void SecondMoveTutorial()
	{
		this.SetPauseButtonActive(true, "SecondMoveTutorial");
		this.checkPoint = TutorialManager.CheckPoint.BeforeEnemy;
		SceneSingleton<StageManager>.Instance.PlayJoystick();
	}

	/// <summary>
	/// Runs once. It raises the camera's default Y offset to 1 and pans to the enemy for 1 s before
	/// the stage_5 dialogue.
	/// </summary>
	private void OnEnemyAppearedDialogue()
	{
		if (this.isEnemyAppearedTutorialDone)
		{
			return;
		}
		this.SetPauseButtonActive(false, "OnEnemyAppearedDialogue");
		this.isEnemyAppearedTutorialDone = true;
		SceneSingleton<CameraManager>.Instance.SetDefaultOffSetY(1f);
		SceneSingleton<StageManager>.Instance.StopJoystick();
		base.StartCoroutine(this.DisplayEnemyAppearedDialogue());
	}

	private IEnumerator DisplayEnemyAppearedDialogue()
	{
		this.SetPauseButtonActive(false, "DisplayEnemyAppearedDialogue");
		SceneSingleton<CameraManager>.Instance.ChangeTarget(this.enemyMonster.transform, 0.5f, 0f);
		yield return new WaitForSeconds(1f);
		this.dialogueController.StartDialogue(GameData.Instance.m_tutorialInfo.stage_5, new DialogueController.OnCallbackEvent(this.EnemyAttack), false);
		UnityAnalytics.Instance.CustomEvent("Tutorial_Enemy");
		yield break;
	}

	/// <summary>
	/// The boss is made invincible for the scripted demo before StartProvoke and SpawnDrumLeft run.
	/// </summary>
	private void EnemyAttack()
	{
		this.SetPauseButtonActive(false, "EnemyAttack");
		this.boss.invincible = true;
		this.boss.StartProvoke();
		this.boss.SpawnDrumLeft(false);
		base.StartCoroutine(this.DisplayEnemyAttack());
	}

	/// <summary>
	/// Waits 3.4 s after EnemyAttack, returns the camera to the player and starts the time fade.
	/// 0.3 s later it stops bullet time for the stage_6 dialogue.
	/// </summary>
	private IEnumerator DisplayEnemyAttack()
	{
		this.SetPauseButtonActive(false, "DisplayEnemyAttack");
		yield return new WaitForSeconds(3.4f);
		SceneSingleton<CameraManager>.Instance.ChangeTarget(this.player.transform, 0.5f, 0f);
		SceneSingleton<TimeScaleManager>.Instance.StartFadeIn();
		yield return new WaitForSeconds(0.3f);
		SceneSingleton<TimeScaleManager>.Instance.StopBulletTime();
		this.dialogueController.StartDialogue(GameData.Instance.m_tutorialInfo.stage_6, new DialogueController.OnCallbackEvent(this.AvoidAttack), false);
		yield break;
	}

	/// <summary>
	/// Turns on bullet time in both the time manager and the joystick and shows the time bar, then
	/// schedules the second attack.
	/// </summary>
	private void AvoidAttack()
	{
		this.SetPauseButtonActive(false, "AvoidAttack");
		SceneSingleton<TimeScaleManager>.Instance.PlayBulletTime();
		this.floatingJoystick.isBulletTime = true;
		SceneSingleton<TimeScaleManager>.Instance.SetTimeBarAlpha(1f);
		SceneSingleton<StageManager>.Instance.PlayJoystick();
		base.StartCoroutine(this.DisplayEnemySecondAttack());
	}

	/// <summary>
	/// SpawnDrumRight runs 2 s in, and the stage_7 dialogue follows 2 s later with bullet time and
	/// input stopped.
	/// </summary>
	private IEnumerator DisplayEnemySecondAttack()
	{
		this.SetPauseButtonActive(false, "DisplayEnemySecondAttack");
		yield return new WaitForSeconds(2f);
		this.boss.SpawnDrumRight(false);
		yield return new WaitForSeconds(2f);
		SceneSingleton<TimeScaleManager>.Instance.StopBulletTime();
		SceneSingleton<StageManager>.Instance.StopJoystick();
		this.dialogueController.StartDialogue(GameData.Instance.m_tutorialInfo.stage_7, new DialogueController.OnCallbackEvent(this.AvoidSecondAttack), false);
		yield break;
	}

	/// <summary>
	/// Resumes bullet time, time and input, then starts the 5 s countdown to the secondary weapon
	/// dialogue.
	/// </summary>
	private void AvoidSecondAttack()
	{
		this.SetPauseButtonActive(false, "AvoidSecondAttack");
		SceneSingleton<TimeScaleManager>.Instance.PlayBulletTime();
		SceneSingleton<TimeScaleManager>.Instance.PlayTime();
		SceneSingleton<StageManager>.Instance.PlayJoystick();
		base.StartCoroutine(this.DisplayGiveSecondaryWeaponDialogue());
	}

	/// <summary>
	/// Passed as the arrival callback in DisplayGotoDoor, so the gate opens when the forced walk
	/// reaches the checkpoint outside the door.
	/// </summary>
	private void OpenDoor()
	{
		this.boss.OpenGateDoor();
	}

	private void ObtainKey()
	{
		this.SetPauseButtonActive(true, "ObtainKey");
		this.boss.CanObtainKey();
		SceneSingleton<StageManager>.Instance.PlayJoystick();
	}

	/// <summary>
	/// Public entry for the walk to the door. It stops the secondary weapon and input, then after
	/// 0.7 s moves the player automatically.
	/// </summary>
	public void GotoDoor()
	{
		base.StartCoroutine(this.DisplayGotoDoor());
	}

	private IEnumerator DisplayGotoDoor()
	{
		this.SetPauseButtonActive(false, "DisplayGotoDoor");
		SceneSingleton<WeaponManager>.Instance.StopSecondaryWeapon();
		SceneSingleton<StageManager>.Instance.StopJoystick();
		yield return new WaitForSeconds(0.7f);
		this.player.SetUserControllerInteractable(true);
		this.player.StartForceMove(this.boss.checkPointOutsideDoorTransform.position, new UserController.OnForceMoveArrivedEvent(this.OpenDoor));
		yield return new WaitForSeconds(1f);
		// The staff-roll music is requested 1 s after the walk starts, and
		// FinishDownloadStaffrollBgm plays the clip when the download callback delivers it.
		this.DownLoadStaffrollBgm();
		yield break;
	}

	public void DownLoadStaffrollBgm()
	{
		SceneSingleton<StageLoadManager>.Instance.OnDownloadBgm("bgm_staffroll", new StageLoadManager.OnBgmDownloadCallbackEvent(this.FinishDownloadStaffrollBgm));
	}

	private void FinishDownloadStaffrollBgm(AudioClip audioClip)
	{
		SoundManager.Instance.PlayMusic(audioClip, 4f);
	}

	/// <summary>
	/// Walks the player through the door, shows the fade-out image, and calls GotoStaffRoll after
	/// 2.5 s.
	/// </summary>
	public IEnumerator FinishTutorial()
	{
		this.SetPauseButtonActive(false, "FinishTutorial");
		this.player.SetUserControllerInteractable(true);
		this.player.StartForceMove(this.boss.checkPointInsideDoorTransform.position, null);
		SceneSingleton<StageManager>.Instance.tutorialFinishFadeOutImage.SetActive(true);
		yield return new WaitForSeconds(2.5f);
		GlobalUi.Instance.sceneLoader.GotoStaffRoll();
		yield break;
	}

	private void OnTutorialMovePopupClosed()
	{
		this.SetPauseButtonActive(true, "OnTutorialMovePopupClosed");
	}

	/// <summary>
	/// Switches the pause button and the back-key handler together so the two always match.
	/// Returning early when the button is already in the wanted state keeps SetBackKeyEvent or
	/// CancelBackKeyEvent from running twice in a row for the same handler.
	/// </summary>
	private void SetPauseButtonActive(bool show, string callTrace)
	{
		if (SceneSingleton<StageManager>.Instance.pauseButton.gameObject.activeSelf == show)
		{
			return;
		}
		SceneSingleton<StageManager>.Instance.pauseButton.gameObject.SetActive(show);
		if (show)
		{
			ApplicationManager.Instance.SetBackKeyEvent(new ApplicationManager.OnBackEvent(SceneSingleton<StageManager>.Instance.OnPauseButtonClick));
		}
		else
		{
			ApplicationManager.Instance.CancelBackKeyEvent(new ApplicationManager.OnBackEvent(SceneSingleton<StageManager>.Instance.OnPauseButtonClick));
		}
	}

	/// <summary>
	/// Resumes the tutorial from the saved checkpoint. It initialises the boss again, moves the
	/// player to that checkpoint's transform and sets the flags of every earlier step so their
	/// triggers no longer act. The matching step method then restarts the chain.
	/// </summary>
	public void SkipPlayerEnterance()
	{
		SoundManager.Instance.PlayMusic(SceneSingleton<StageManager>.Instance.snowAmbienceClip, 0f);
		this.player.invincible = false;
		this.boss.Init();
		switch (this.checkPoint)
		{
		case TutorialManager.CheckPoint.BeforeObstacle:
			this.playerObject.transform.position = this.boss.checkPointBeforeObstacleTransform.position;
			this.floatingJoystick.isBulletTime = false;
			// Clearing only the walk flag lets the next bomb-zone entry run DisplayArrivedBombZone
			// again; the other flags keep their current values.
			this.isWalkTutorialDone = false;
			SceneSingleton<CameraManager>.Instance.SetDefaultOffSetY(0f);
			this.MoveTutorial();
			break;
		case TutorialManager.CheckPoint.BeforeEnemy:
			this.playerObject.transform.position = this.boss.checkPointBeforeEnemyTransform.position;
			this.floatingJoystick.isBulletTime = false;
			SceneSingleton<CameraManager>.Instance.SetDefaultOffSetY(0f);
			SceneSingleton<WeaponManager>.Instance.secondaryWeaponUseCountGage.gameObject.SetActive(false);
			this.floatingJoystick.SetActiveSecondaryWeapon(false);
			this.floatingJoystick.buttonIndicatorObject.SetActive(false);
			this.isPlantBombTutorialDone = true;
			this.isWalkTutorialDone = true;
			this.isAvoidTutorialDone = true;
			this.isAttackTutorialDone = true;
			// The obstacle is forced into its destroyed state because the player is placed past
			// it.
			this.boss.treeObstacle.SetToDied();
			this.SecondMoveTutorial();
			break;
		case TutorialManager.CheckPoint.BeforeRealBattle:
			this.playerObject.transform.position = this.boss.checkPointBeforeRealBattleTransform.position;
			// Bullet time and the raised camera offset restore the state that
			// OnEnemyAppearedDialogue and AvoidAttack had set up before the real battle.
			this.floatingJoystick.isBulletTime = true;
			SceneSingleton<CameraManager>.Instance.SetDefaultOffSetY(1f);
			this.floatingJoystick.buttonIndicatorObject.SetActive(false);
			this.isPlantBombTutorialDone = true;
			this.isWalkTutorialDone = true;
			this.isAvoidTutorialDone = true;
			this.isAttackTutorialDone = true;
			this.isEnemyAppearedTutorialDone = true;
			this.isSecondAttackTutorialDone = true;
			this.boss.treeObstacle.SetToDied();
			this.StageStartDialog();
			break;
		}
		// Shared camera reset for every checkpoint, using the same target, zoom and activation as
		// DisplayPlayerEnterance.
		SceneSingleton<CameraManager>.Instance.ChangeTarget(this.playerObject.transform, 0.25f, 0f);
		SceneSingleton<CameraManager>.Instance.Zoom(1f, 0f);
		SceneSingleton<CameraManager>.Instance.SetCameraActive(true);
	}
}
