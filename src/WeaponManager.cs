/*
 * Coordinates the player's primary and secondary weapons in a scene and keeps their on-screen
 * buttons in step with them. Init finds the player through StageManager, takes the controller
 * components from the two assigned GameObjects, initialises them and their button icons, and shows
 * or hides the joystick's weapon controls. The current attack mode chooses which controller
 * receives forwarded events such as pull-back, electric, player movement and attack-motion
 * queries. Button interactability is recomputed from each controller's canUse flag, the player's
 * freeze flag and, for the primary, a player-bomb collision flag, and the icon colour follows it.
 * Both controller objects must be assigned before Init, and Init must run before methods that use
 * the player.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponManager : SceneSingleton< WeaponManager > {
	public BombCounterPanel bombCounterPanel;
	public Button primaryButton;
	public Image primaryButtonIconImage;
	public Button secondaryButton;
	public Image secondaryButtonIconImage;
	public GameObject primaryButtonFocusObject;
	public WeaponTimerPanel weaponTimerPanel;
	public SecondaryWeaponGagePanel secondaryWeaponUseCountGage;
	public SecondaryWeaponSlotPanel secondaryWeaponUseCountSlot;

	Player player;
	PrimaryWeaponController primaryWeaponController_;
	SecondaryWeaponController secondaryWeaponController;
	/// <summary>
	/// Controller for the current attack mode, assigned only by SetAttackMode; it is null in Idle,
	/// so the forwarding methods do nothing then.
	/// </summary>
	WeaponController weaponController;
	
	AttackMode attackMode_;
	
	/// <summary>
	/// While true, SetPrimaryButtonInteractable keeps the primary button disabled.
	/// </summary>
	bool isPlayerAndBombCollided;
	public GameObject primaryWeaponControllerObject { get; set; }	// プリミティヴウェポン.
	public GameObject secondaryWeaponControllerObject { get; set; }	// セカンダリウェポン.

	public AttackMode attackMode { get { return attackMode_; } }
	
	/// <summary>
	/// Enables the secondary button only when a controller exists, it reports canUse, and the
	/// player is not frozen. Unlike the primary version, it ignores the bomb collision flag and
	/// never shows a focus object.
	/// </summary>
	public void SetSecondaryButtonInteractable() {
		if ( secondaryWeaponController != null && secondaryWeaponController.canUse && !player.isPlayerFreeze ) {
			secondaryButtonInteractable = true;
		} else {
			secondaryButtonInteractable = false;
		}
	}
	
	public static int primaryBombId { get; set; }	// 現在のプライマリウェポンのID.
	public static int secondaryBombId { get; set; }	// 現在のセカンダリウェポンのID.
	/// <summary>
	/// The static weapon ids outlive scene objects, so each new instance sets them back to 0 here.
	/// </summary>
	void Awake() {
		primaryBombId = 0;
		secondaryBombId = 0;
	}
	/// <summary>
	/// 初期化.
	/// </summary>
	public void Init() {
		// player is only assigned here, so any method that reads player.isPlayerFreeze or calls
		// into the player needs Init to have run first.
		player = SceneSingleton< StageManager >.Instance.playerObject.GetComponent< Player >();
		// On the first Init the primary controller is still null, so this setter returns without
		// touching the button.
		primaryButtonInteractable = true;
		primaryButtonFocusObject.SetActive( false );
		// Starting in Idle clears weaponController, so forwarded events are ignored until a weapon
		// sets a mode.
		SetAttackMode( AttackMode.Idle );
		if ( primaryWeaponControllerObject != null ) {
			SceneSingleton< StageManager >.Instance.floatingJoystick.SetActivePrimaryWeapon( true );
			primaryWeaponController_ = primaryWeaponControllerObject.GetComponent< PrimaryWeaponController >();
			// GetComponent can return null, and Unity's bool conversion is false for missing or
			// destroyed components, so the icon is only set for a real controller.
			if ( primaryWeaponController_ ) {
				primaryWeaponController_.Init();
				SetPrimaryButtonIcon( primaryWeaponController_.buttonIconSprite );
			}
		} else {
			SceneSingleton< StageManager >.Instance.floatingJoystick.SetActivePrimaryWeapon( false );
		}
		if ( secondaryWeaponControllerObject != null ) {
			SceneSingleton< StageManager >.Instance.floatingJoystick.SetActiveSecondaryWeapon( true );
			secondaryWeaponController = secondaryWeaponControllerObject.GetComponent< SecondaryWeaponController >();
			if ( secondaryWeaponController ) {
				secondaryWeaponController.Init();
				SetSecondaryButtonIcon( secondaryWeaponController.buttonIconSprite );
			}
		} else {
			SceneSingleton< StageManager >.Instance.floatingJoystick.SetActiveSecondaryWeapon( false );
		}
		weaponTimerPanel.Init();
		// Runs after both controllers' Init so that each controller's Reset works on initialised
		// state.
		Reset();
	}
	/// <summary>
	/// プライマリウェポンの使用可否.
	/// </summary>
	/// <value></value>
	bool primaryButtonInteractable {
		get { return primaryButton.interactable; }
		set {
			if ( primaryWeaponController_ == null ) {
				return;
			}
			primaryButton.interactable = value;
			if ( value ) {
				primaryButtonIconImage.color = Color.white;
			} else {
				// Turning the component off and on again runs Selectable's OnDisable and OnEnable,
				// which clear any pressed or highlighted state left from the last touch.
				primaryButton.enabled = false;
				primaryButton.enabled = true;
				// The disabled tint comes from the controller, so each weapon can use its own
				// colour.
				primaryButtonIconImage.color = primaryWeaponController_.GetDisableButtonColor();
			}
		}
	}
	/// <summary>
	/// セカンダリウェポンの使用可否.
	/// </summary>
	/// <value></value>
	public bool secondaryButtonInteractable {
		get { return secondaryButton.interactable; }
		set {
			if ( secondaryWeaponController == null ) {
				return;
			}
			secondaryButton.interactable = value;
			if ( value ) {
				secondaryButtonIconImage.color = Color.white;
			} else {
				secondaryButton.enabled = false;
				secondaryButton.enabled = true;
				secondaryButtonIconImage.color = secondaryWeaponController.GetDisableButtonColor();
			}
		}
	}
	/// <summary>
	/// セカンダリウェポンの移動速度.
	/// </summary>
	/// <value></value>
	public float secondaryWeaponMoveSpeed {
		get {
			// Returns 1.0 unless the secondary weapon exists and is the active attack mode; only
			// then does the controller supply the speed.
			if ( secondaryWeaponController == null || attackMode != AttackMode.Secondary ) {
				return 1.0f;
			}
			return secondaryWeaponController.GetWeaponMoveSpeed();
		}
	}
	/// <summary>
	/// セカンダリウェポンの使用可能回数.
	/// </summary>
	/// <value></value>
	public float secondaryWeaponRemainedCount {
		get {
			if ( secondaryWeaponController == null ) {
				return 0;
			}
			return secondaryWeaponController.GetRemainedFireCount();
		}
	}
	/// <summary>
	/// バレットタイム通知.
	/// </summary>
	public void OnBulletTime() {
		if ( primaryWeaponController_ ) {
			primaryWeaponController_.OnBulletTime();
		}
	}
	
	public string GetSecondaryWeaponId() {
		if ( secondaryWeaponController == null ) {
			// An empty id means no secondary weapon is equipped.
			return string.Empty;
		}
		return secondaryWeaponController.weaponId;
	}
	
	/// <summary>
	/// Reads the controller directly, so only read this when a secondary weapon is equipped.
	/// </summary>
	public bool secondaryWeaponRechargeable { get { return this.secondaryWeaponController.rechargeable; } }

	/// <summary>
	/// ウェポンのリセット.
	/// </summary>
	public void Reset() {
		if ( primaryWeaponController_ ) {
			primaryWeaponController_.Reset();
		}
		if ( secondaryWeaponController ) {
			secondaryWeaponController.Reset();
		}
	}
	/// <summary>
	/// プライマリウェポン開始通知.
	/// </summary>
	/// <param name="position"></param>
	public void StartPrimaryWeapon( Vector3 position ) {
		// The button state already combines canUse, the bomb collision flag and the freeze flag,
		// so reading it here applies all three checks.
		if ( !primaryButtonInteractable ) {
			return;
		}
		// Stops the secondary first so the two weapons are never running at once.
		StopSecondaryWeapon();
		primaryWeaponController_.StartWeapon( position );
		// Firing can change canUse, so the button is re-evaluated right away.
		SetPrimaryButtonInteractable();
	}
	/// <summary>
	/// セカンダリウェポン開始通知.
	/// </summary>
	/// <param name="position"></param>
	public void StartSecondaryWeapon( Vector3 position ) {
		if ( secondaryWeaponController == null ) {
			return;
		}
		// The primary is stopped on both branches, including when the secondary is being toggled
		// off.
		StopPrimaryWeapon();
		// Pressing while already in Secondary mode works as a toggle: the weapon stops and the
		// player returns to idle. The freeze check below applies only to starting.
		if ( attackMode == AttackMode.Secondary ) {
			StopSecondaryWeapon();
			player.SetIdleState();
		} else {
			if ( player.isPlayerFreeze ) {
				return;
			}
			secondaryWeaponController.StartWeapon( position );
		}
	}
	/// <summary>
	/// セカンダリウェポンにプレイヤーの情報をセット.
	/// </summary>
	/// <param name="isMoving"></param> 移動中か.
	/// <param name="moveDistance"></param> 移動距離.
	public void SetSecondaryWeaponPlayerState( bool isMoving, ref Vector3 moveDistance ) {
		if ( secondaryWeaponController ) {
			// moveDistance is passed by ref, so the controller may change the caller's vector.
			// This always goes to the secondary controller, whatever the attack mode.
			secondaryWeaponController.SetPlayerMoveState( isMoving, ref moveDistance );
			if ( isMoving )
				secondaryWeaponController.OnPlayerMove();
		}
	}
	/// <summary>
	/// プライマリウェポンコントローラー.
	/// </summary>
	/// <value></value>
	public PrimaryWeaponController primaryWeaponController { get { return primaryWeaponController_; } }
	
	/// <summary>
	/// ウェポンを止める.
	/// </summary>
	public void StopWeapons() {
		StopPrimaryWeapon();
		StopSecondaryWeapon();
	}
	/// <summary>
	/// プライマリウェポン停止.
	/// </summary>
	void StopPrimaryWeapon() {
		if ( primaryWeaponController_ ) {
			primaryWeaponController_.StopWeapon();
		}
	}
	/// <summary>
	/// セカンダリウェポン停止.
	/// </summary>
	public void StopSecondaryWeapon() {
		if ( secondaryWeaponController ) {
			secondaryWeaponController.StopWeapon();
		}
	}
	
	/// <summary>
	/// プレイヤーの移動可否.
	/// </summary>
	/// <returns></returns>
	public bool CanPlayerMove() {
		// Movement is only restricted in Primary mode, where the primary controller decides.
		return attackMode_ != AttackMode.Primary || primaryWeaponController_.CanPlayerMove();
	}
	
	/// <summary>
	/// 指定位置から最も近くにあるボムを返す.
	/// </summary>
	/// <param name="from"></param>
	/// <returns></returns>
	public GameObject GetClosestBomb( Vector3 from ) {
		// Both of these forward to the primary controller without a check, so they need a primary
		// weapon.
		return primaryWeaponController_.GetClosestBomb( from );
	}
	/// <summary>
	/// 次に回収する弾を追加して回収動作を続ける.
	/// </summary>
	/// <param name="minCollTime"></param>
	public void IncreaseBombRemainCount( float minCollTime = 0.0f ) {
		primaryWeaponController_.IncreaseRemainCount( minCollTime );
	}
	
	/// <summary>
	/// プレイヤーとボムが接触したので使用可否を切り替える.
	/// </summary>
	/// <param name="value"></param>
	public void SetPlayerAndBombCollided( bool value ) {
		isPlayerAndBombCollided = value;
		// The button is recomputed at once so a collision disables it, and clearing the flag can
		// enable it again.
		SetPrimaryButtonInteractable();
	}
	
	/// <summary>
	/// ひっぱり通知.
	/// </summary>
	public void PullBackEvent() {
		if ( weaponController != null ) {
			weaponController.PullBackEvent();
		}
	}
	/// <summary>
	/// 電気通知..
	/// </summary>
	public void ElecEvent() {
		if ( weaponController != null ) {
			weaponController.ElecEvent();
		}
	}
	/// <summary>
	/// アタックモードを切り替える.
	/// </summary>
	/// <param name="now"></param>
	/// <param name="after"></param>
	public void SetAttackModeWithCompare( AttackMode now, AttackMode after ) {
		// Compare-and-set: the mode changes only if it still equals now. For example, with the
		// mode at Secondary, a call with (Primary, Idle) leaves it unchanged, so a late report
		// from a weapon that was already replaced does not override the new mode.
		if ( now == attackMode ) {
			SetAttackMode( after );
		}
	}
	
	public void SetAttackMode( AttackMode attackMode ) {
		// The parameter hides the attackMode property, so the comparisons below test the new
		// value.
		attackMode_ = attackMode;
		if ( attackMode == AttackMode.Primary ) {
			weaponController = primaryWeaponController_;
		} else if ( attackMode == AttackMode.Secondary ) {
			weaponController = secondaryWeaponController;
		} else {
			weaponController = null;
		}
	}
	
	/// <summary>
	/// プライマリウェポンの使用可否をセット.
	/// </summary>
	public void SetPrimaryButtonInteractable() {
		if ( primaryWeaponController_ != null && primaryWeaponController_.canUse && !isPlayerAndBombCollided && !player.isPlayerFreeze  ) {
			// The focus object is shown only on a change from disabled to enabled; this class only
			// turns it off again in Init.
			if ( primaryButtonInteractable == false ) {
				primaryButtonFocusObject.SetActive( true );
			}
			primaryButtonInteractable = true;
		} else {
			primaryButtonInteractable = false;
		}
	}
	/// <summary>
	/// セカンダリウェポンボタンの画像を変更.
	/// </summary>
	/// <param name="sprite"></param>
	public void SetSecondaryButtonIcon( Sprite sprite ) {
		secondaryButtonIconImage.sprite = sprite;
		// SetNativeSize resizes the image to the new sprite, and AtlasPivotToPositionOnce is then
		// initialised for that sprite.
		secondaryButtonIconImage.SetNativeSize();
		secondaryButtonIconImage.GetComponent< AtlasPivotToPositionOnce >().Init();
		// A fill of 1.0 shows the icon fully, with no cooldown.
		SetSecondaryButtonIconCoolAmount( 1.0f );
	}
	/// <summary>
	/// プライマリウェポンのボタンのクールタイム.
	/// </summary>
	/// <param name="amount"></param>
	public void SetPrimaryButtonIconCoolAmount( float amount ) {
		// Unity clamps fillAmount to 0 through 1, so 0.25 shows a quarter of the icon.
		primaryButtonIconImage.fillAmount = amount;
	}
	/// <summary>
	/// セカンダリウェポンのボタンのクールタイム.
	/// </summary>
	/// <param name="amount"></param>
	public void SetSecondaryButtonIconCoolAmount( float amount ) {
		secondaryButtonIconImage.fillAmount = amount;
	}
	/// <summary>
	/// アタックモーション中か.
	/// </summary>
	/// <returns></returns>
	public bool IsAttackMoiton() {
		return weaponController != null && weaponController.IsAttackMoiton();
	}
	/// <summary>
	/// プレイヤーが移動した.
	/// </summary>
	public void OnPlayerMove() {
		if ( weaponController != null ) {
			weaponController.OnPlayerMove();
		}
	}
	/// <summary>
	/// セカンダリウェポンの継続回数をリセット.
	/// </summary>
	public void RefillSecondaryWeaponFireCount() {
		if ( secondaryWeaponController == null ) {
			return;
		}
		// Refills the fire count and, for rechargeable weapons, also restarts their charging.
		secondaryWeaponController.RefillFireCount();
		if ( secondaryWeaponController.rechargeable ) {
			secondaryWeaponController.ResetCharging();
		}
	}
	/// <summary>
	/// プレイヤーを復活させる.
	/// </summary>
	public void RevivePlayer() {
		// Both weapons are told about the revive, whatever the current attack mode.
		if ( primaryWeaponController_ ) {
			primaryWeaponController_.RevivePlayer();
		}
		if ( secondaryWeaponController ) {
			secondaryWeaponController.RevivePlayer();
		}
	}
	/// <summary>
	/// セカンダリウェポンの継続回数をセット.
	/// </summary>
	/// <param name="value"></param>
	public void SetSecondaryWeaponFireCount( float value ) {
		if ( secondaryWeaponController ) {
			secondaryWeaponController.SetFireCount( value );
			// After the count changes, the controller refreshes its own button state.
			secondaryWeaponController.SetButtonInteractable();
		}
	}
	/// <summary>
	/// プライマリウェポンボタンの画像を変更.
	/// </summary>
	/// <param name="sprite"></param>
	public void SetPrimaryButtonIcon( Sprite sprite ) {
		primaryButtonIconImage.sprite = sprite;
		primaryButtonIconImage.SetNativeSize();
		primaryButtonIconImage.GetComponent< AtlasPivotToPositionOnce >().Init();
		SetPrimaryButtonIconCoolAmount( 1.0f );
	}
	/// <summary>
	/// セカンダリウェポンの継続回数.
	/// </summary>
	/// <value></value>
	public float secondaryWeaponMaxCount {
		get {
			// Returns 0 when no secondary weapon exists, the same as secondaryWeaponRemainedCount.
			if ( secondaryWeaponController == null ) {
				return 0;
			}
			return secondaryWeaponController.GetMaxFireCount();
		}
	}
	/// <summary>
	/// バレットタイム終了通知.
	/// </summary>
	public void OnEndBulletTime() {
		// Only the primary weapon takes part in bullet time, matching OnBulletTime.
		if ( primaryWeaponController_ ) {
			primaryWeaponController_.OnEndBulletTime();
		}
	}
	public enum AttackMode {
		/// <summary>
		/// Idle is 0, so attackMode_ reads as Idle by default, even before Init sets it.
		/// </summary>
		Idle = 0,
		Primary,
		Secondary
	};
}
