/*
 * Player character built on MovingObject: it turns movement input, weapon starts, pull-back,
 * electric shock, poison and death into state changes, tints and calls on the UserController and
 * singleton managers. Poison is stored only as a speed-rate multiplier; any rate other than 1
 * counts as poisoned and scales both movement speed and animator speed. Shock and pull-back freeze
 * the animator until FinishElec or FinishPullBack clears it. On death the stage is either lost or
 * ReviveByHelmet is scheduled, which resets state through ReviveInit and InitBase, grants timed
 * invincibility with a blinking tint, and zooms the camera while input is off. Several of these
 * steps are scheduled with Unity's Invoke by method name, so renaming those methods silently
 * breaks the timing.
 */
using UnityEngine;
using System.Collections;

public class Player : MovingObject
{ 
    public PlayerEffectController playerEffectController;
    public GameObject secondaryWeaponObject;
    public GameObject directionGuideObject;
    public GameObject helmetEffect;
    public SpriteRenderer electricShockSprite;
    public GameObject reviveLightObject;
    public Color hitColor;
    public Color electricShockColor;
    public SpriteRenderer bodySpriteRenderer;
    public AudioClip flameThrowerEquipClip;
    public AudioClip playerDieClip;
    public AudioClip footstep1Clip;
    public AudioClip footstep2Clip;
    public AudioClip snowFootstep1Clip;
    public AudioClip snowFootstep2Clip;
    public AudioClip electricShockClip;
    public AudioClip reviveClip;
    public ItemMagnet itemMagnet;

    /// <summary>
    /// Sub-state that only matters while m_State is Attack2: it picks the animator trigger, and
    /// SetPlayerFreeze uses it to choose which animator speed to restore.
    /// </summary>
    public enum Attack2State
    {
        Idle,
        Move,
        Rotation
    }

    protected Vector3 m_Direction = Vector3.zero;
    protected Rigidbody2D m_Rigidbody;
    protected UserController m_UserController;
    protected Material m_DefaultMaterial;
    protected Material m_ReviveMaterial;
    protected float m_SmokeTrailDistance;
    protected bool m_IsPlayerFreeze;
    protected float m_FootStepDistance;
    protected int m_FootStepCount;
    protected int m_SecondaryWeaponSortingOrderOffset;
    /// <summary>
    /// A value of 1 means not poisoned; IsPoisonCondition tests for exactly 1, so a poison rate of
    /// exactly 1 cannot be told apart from no poison.
    /// </summary>
    private float m_PoisonSpeedRate = 1.0f;
    /// <summary>
    /// Snapshot of screenDragCount taken when a weapon starts; CanMoveByAttackTouch compares the
    /// live count against it.
    /// </summary>
    private uint m_ScreenDragCountAtCurrentAttack;
    private Item.Type m_ReservedItem;

    public bool canEvade = true;

    protected Attack2State m_Attack2State;
    protected SpriteRenderer m_SecondaryWeaponSpriteRenderer;
    protected const float k_DefaultTrailDistance = 0.5f;
    protected const float k_FootStepDistance = 1.0f;
    /// <summary>
    /// Seconds between death and the helmet revive.
    /// </summary>
    protected const float k_ReviveDelay = 1.5f;
    protected const float k_ImmortalDuration = 3.0f;
    /// <summary>
    /// Full blink cycle in seconds. The revive tint shows for half of it, so it appears at 0,
    /// normal colour returns at 0.35 and the tint comes back at 0.7.
    /// </summary>
    protected const float k_ReviveColorInterval = 0.7f;

    public uint screenDragCount { get; set; }
    public bool canUseWeaponButtons { get; set; }

    public bool inSpiderWeb;

    /// <summary>
    /// Resets the material to the default as well, so a poison or revive shader tint does not hide
    /// the hit colour.
    /// </summary>
    protected override void SetHitColor()
    {
        for( int i = 0 ; i < m_BodySpriteRendererArray.Length ; ++i )
        {
            m_BodySpriteRendererArray[ i ].color = hitColor;
            m_BodySpriteRendererArray[ i ].sharedMaterial = m_DefaultMaterial;
        }
    }

    public bool isPullBack
    {
        get
        {
            return m_UserController.isPullBack;
        }
    }

    /// <summary>
    /// Gated by canUseWeaponButtons, which InitBase resets to true. Unlike the secondary button,
    /// this also puts the animator speed back to 1 (times the poison rate).
    /// </summary>
    public void StartPrimaryWeaponByButton()
    {
        if (!canUseWeaponButtons)
        {
            return;
        }
        StartPrimaryWeapon();
        TimeScaleManager.Instance.StartFadeOut();
        SetAnimatorSpeed(1.0f);
    }

    public bool isPlayerFreeze
    {
        get
        {
            return m_IsPlayerFreeze;
        }
    }

    public bool isDead
    {
        get
        {
            return HealthValue <= 0;
        }
    }

    /// <summary>
    /// While attacking, or with an attack reserved, a touch may move the player only if a new
    /// screen drag happened after the attack started. Example: the attack starts at screenDragCount
    /// 3, so the snapshot is 3 and this returns false until the count reaches 4.
    /// </summary>
    public bool CanMoveByAttackTouch()
    {
        if (state == MovingObject.State.Attack || m_ReservedState == MovingObject.State.Attack)
        {
            if (m_ScreenDragCountAtCurrentAttack >= screenDragCount)
            {
                return false;
            }
        }

        return true;
    }

    public void SetAttackState()
    {
        SetState(MovingObject.State.Attack, false);
    }

    protected override void OnValidate()
    {
        base.OnValidate();

        // Editor-time check only; it logs an error and changes nothing.
        if (bodySpriteRenderer.GetComponent<SortingOrderChild>() == null)
        {
            Debug.LogError("bodySpriteRenderer must have SortingOrderChild(this componet use by Albarn)");
        }
    }

    /// <summary>
    /// Undoes the hit tint and freeze that StartPullBack applied.
    /// </summary>
    public void FinishPullBack()
    {
        SetNormalColor();
        SetPlayerFreeze(false);
    }

    /// <summary>
    /// The position is saved before base.Init and restored after it, so the player revives where it
    /// died whatever base.Init does to the transform.
    /// </summary>
    protected void ReviveInit()
    {
        Vector3 tempPosition = transform.position;
        
        base.Init();

        transform.position = tempPosition;
        TimeScaleManager.Instance.interactable = true;
        OffPoison();
        InitBase();
    }

    /// <summary>
    /// Passes the scale straight to the controller; unlike StartPullBack there is no shock check,
    /// no score count, no tint and no freeze.
    /// </summary>
    public void StartPullBackByWeapon(Vector3 position, float pullBackScale)
    {
        m_UserController.PullBack(position, pullBackScale);
    }

    /// <summary>
    /// Also drops to Idle, subject to the guards in SetIdleState.
    /// </summary>
    public void SetUserControllerInteractable( bool value )
    {
        m_UserController.interactable = value;
        SetIdleState();
    }

    /// <summary>
    /// Refreshes the colour because SetNormalColor chooses the poison tint from this rate.
    /// </summary>
    private void SetSpeedRateByPoison( float speedRate )
    {
        m_PoisonSpeedRate = speedRate;
        SetNormalColor();
    }

    /// <summary>
    /// Order matters: a player outside the camera view is never hit, then the bomb-id and
    /// invincibility check runs, then a helmet evade. The hit id is saved on both the evade path
    /// and the hit path.
    /// </summary>
    public override bool IsHit(HitInfo info)
    {
        if (IsInnerCamera() == false)
        {
            return false;
        }

        if( CheckBombIdAndInvincible(info) )
        {
            return false;
        }

        if( canEvade && HelmetEffectManager.Instance.IsEvade() )
        {
            SaveHitId( info );
            ShowHelmetEffect();
            StageManager.Instance.AddNotice(GameData.Instance.texts["HelmetEffRun_Evade"]);
            return false;
        }
        
        SaveHitId(info);
        return true;
    }

    /// <summary>
    /// Full reset: the player faces up, effects, magnet, poison, secondary weapon and drag counters
    /// are cleared, and then the reset shared with revive runs.
    /// </summary>
    public override void Init()
    {
        base.Init();
        SetDirection(0.0f, 1.0f);
        playerEffectController.Init();
        itemMagnet.Init();

        // Clears poison before InitBase so that the SetNormalColor inside it restores the normal
        // colours rather than the poison tint.
        OffPoison();
        secondaryWeaponObject.SetActive(false);

        m_ScreenDragCountAtCurrentAttack = 0;
        screenDragCount = 0;

        canEvade = true;
        bodySpriteRenderer.enabled = true;

        InitBase();
    }


    /// <summary>
    /// Runs through Invoke by name from StartDie, k_ReviveDelay seconds after death.
    /// </summary>
    protected void ReviveByHelmet()
    {
        Revive();
        ShowHelmetEffect();
        StageManager.Instance.AddNotice( GameData.Instance.texts["HelmetEffRun_Revive"] );
    }

    public virtual void Revive()
    {
        ReviveInit();

        reviveLightObject.SetActive(true);

        StartImmortal();

        m_Animator.SetTrigger( MetaData.ReviveState );

        StartReviveZoomAndInteractable();
        // Zoom and input come back one second later through Invoke by name.
        Invoke( "FinishReviveZoomAndInteractable", 1.0f );

        // If weapons changed during the stage, they are reloaded and the manager is re-initialised
        // before RevivePlayer uses it.
        if (StageManager.Instance.weaponChanged)
        {
            StageManager.Instance.weaponChanged = false;
            StageLoadManager.Instance.LoadWeapons();
            WeaponManager.Instance.Init();
        }

        WeaponManager.Instance.RevivePlayer();
        WeaponManager.Instance.RefillSecondaryWeaponFireCount();
        WeaponManager.Instance.SetPlayerAndBombCollided(false);
        SoundManager.Instance.PlayEffect(reviveClip);
        StageManager.Instance.enemy.PlayerRevived();
    }

    /// <summary>
    /// Invincible for k_ImmortalDuration seconds while the revive tint blinks.
    /// </summary>
    protected virtual void StartImmortal()
    {
        invincible = true;
        Invoke("FinishImmortal", k_ImmortalDuration);
        StartBlinkReviveColor();
        
    }

    protected void FinishImmortal()
    {
        // Invincibility is only lifted while the game is still Playing, so after the game ends the
        // player stays invincible. The blink stops either way.
        if( StageManager.Instance.gameState == StageManager.GameState.Playing )
        {
            invincible = false;
        }
        StopBlinkReviveColor();
    }

    protected virtual void StartReviveZoomAndInteractable()
    {
        CameraManager.Instance.Zoom( 1.3f, 0.2f );
        SetUserControllerInteractable( false );
    }

    /// <summary>
    /// Shortens the remaining poison time, but only while poisoned.
    /// </summary>
    public void PoisonRecover(float decreaseTime)
    {
        if(IsPoisonCondition())
        {
            StageManager.Instance.poisonTimerManager.DecreaseDurationTime(decreaseTime);
        }
    }

    public void SetIdleState()
    {
        // No-op when dead, in the Die state or caught in a spider web, so those states are never
        // overwritten by Idle.
        if(IsDead() || m_State == MovingObject.State.Die || inSpiderWeb)
        {
            return;
        }
        
        SetState(MovingObject.State.Idle, false);
    }

    /// <summary>
    /// Effective move speed, for example m_Speed 4 with poison rate 0.5 gives 2.
    /// </summary>
    public float GetSpeed()
    {
        return m_Speed * m_PoisonSpeedRate;
    }

    private void SetSpeed(float value)
    {
        m_Speed = HelmetEffectManager.Instance.GetIncreasedMoveSpeed(value);
    }

    /// <summary>
    /// Recomputed from the base speed property, not m_Speed, so offsets do not stack: calling with
    /// 1 twice gives the helmet-adjusted speed plus 1 both times.
    /// </summary>
    public void SetSpeedOffset(float speedOffset)
    {
        m_Speed = HelmetEffectManager.Instance.GetIncreasedMoveSpeed(speed) + speedOffset;
    }

    public void StartPrimaryWeapon()
    {
        if(Global.Instance.isTutorial)
        {
            TutorialManager.Instance.AfterPlantDialogue();
        }

        // The snapshot makes CanMoveByAttackTouch ignore drags that happened before this attack.
        m_ScreenDragCountAtCurrentAttack = screenDragCount;
        WeaponManager.Instance.StartPrimaryWeapon(transform.position);
    }

    protected void SetElectricShockColor()
    {
        for (int i = 0; i < m_BodySpriteRendererArray.Length; ++i)
        {
            m_BodySpriteRendererArray[i].color = electricShockColor;
            m_BodySpriteRendererArray[i].sharedMaterial = m_DefaultMaterial;
        }
    }

    public void SetDirectionGuide( bool show )
    {
        directionGuideObject.SetActive( show );
    }

    public void SetSecondaryWeaponImage( Sprite image, int sortingOrderOffest )
    {
        m_SecondaryWeaponSpriteRenderer.sprite = image;
        m_SecondaryWeaponSortingOrderOffset = sortingOrderOffest;
    }

    public void LookUp()
    {
        SetDirection(0, 1);
    }

    public void LookDown()
    {
        SetDirection(0, -1);
    }

    /// <summary>
    /// Ignored while dying or invincible. The shock sprite and body are tinted, the controller's
    /// shock timer starts and the animator is frozen. FinishElec undoes the visuals, and isElec
    /// reads the controller.
    /// </summary>
    public void StartElec(float duration, Color color)
    {
        if(m_State == MovingObject.State.Die || invincible)
        {
            return;
        }

        electricShockSprite.gameObject.SetActive(true);
        electricShockSprite.color = color;

        m_UserController.Elec(duration);

        SetElectricShockColor();

        SetPlayerFreeze(true);

        WeaponManager.Instance.ElecEvent();

        SoundManager.Instance.PlayEffect(electricShockClip);
    }

    protected virtual void  FinishReviveZoomAndInteractable()
    {
        CameraManager.Instance.Zoom(1.0f, 0.1f);
        SetUserControllerInteractable(true);
    }

    public void AddForce( Vector3 force )
    {
        m_Rigidbody.AddForce( force, ForceMode2D.Force );
    }

    /// <summary>
    /// Returns true when no camera manager exists. Otherwise it tests the player's offset against
    /// the half-extents of the orthographic view. Example: size 5 and aspect 1.6 give a half-width
    /// of 8 and a half-height of 5.2 with the margin, so a player 8.1 units right of the camera is
    /// outside.
    /// </summary>
    private bool IsInnerCamera()
    {
        if( CameraManager.hasInstance == false )
        {
            return true;
        }

        Camera camera = CameraManager.Instance.mainCamera;

        Vector3 size = new Vector3( camera.orthographicSize * camera.aspect, camera.orthographicSize );
        // A small vertical margin, so a player slightly above or below the view can still be hit.
        size.y += 0.2f;

        Vector3 dis = transform.position - camera.transform.position;

        if (dis.x < -size.x || dis.x > size.x || dis.y < -size.y || dis.y > size.y)
        {
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// The elec death coroutine starts first. FinishPullBack clears any freeze before
    /// base.StartDie, physics is turned off and weapons stop. Items drop and poison clears, then
    /// either the helmet revive is scheduled or the game is lost.
    /// </summary>
    protected override void StartDie()
    {
        if(isElec)
        {
            StartCoroutine(MakeAsElecDie());
        }

        FinishPullBack();

        base.StartDie();

        // Set directly rather than through SetAnimatorSpeed, so neither a freeze nor the poison
        // rate slows the death animation.
        m_Animator.speed = 1.0f;

        SetSimulated( false );

        WeaponManager.Instance.StopWeapons();

        ItemManager.Instance.DropPlayerItems(transform.position);
        
        SoundManager.Instance.PlayEffect(playerDieClip);
        OffPoison();
        
        if(HelmetEffectManager.Instance.IsRevive())
        {
            Invoke("ReviveByHelmet", k_ReviveDelay);
        }
        else
        {
            StageManager.Instance.LoseGame();
        }

        StartDieEffect();
    }

    protected  virtual void StartDieEffect()
    {
        playerEffectController.StartOilExplosion(transform.position, LastHitDirection, LastHitSpeed  );
    }

    /// <summary>
    /// Returns early if already rotating in Attack2, so the animator trigger is not fired again on
    /// every call. m_State is set directly, bypassing SetState.
    /// </summary>
    public void SetAttack2RotationState()
    {
        if(m_Attack2State == Player.Attack2State.Rotation && m_State == MovingObject.State.Attack2)
        {
            return;
        }

        m_State = MovingObject.State.Attack2;
        m_Attack2State = Attack2State.Rotation;
        m_Animator.SetTrigger( MetaData.Rotation );
    }

    /// <summary>
    /// Poison tint takes priority. Otherwise each renderer gets back its stored colour from
    /// m_BodySpriteColorArray, which is indexed in parallel with m_BodySpriteRendererArray.
    /// </summary>
    protected override void SetNormalColor()
    {
        if(IsPoisonCondition())
        {
            SetPoisonColor();
        }
        else
        {
            for (int i = 0; i < m_BodySpriteRendererArray.Length; ++i)
            {
                m_BodySpriteRendererArray[i].color = m_BodySpriteColorArray[i];
                m_BodySpriteRendererArray[i].sharedMaterial = m_DefaultMaterial;
            }
        }
    }

    protected void StartBlinkReviveColor()
    {
        // Cancelled first so repeated revives do not stack several repeating blinks.
        CancelInvoke("BlinkReviveColor");
        InvokeRepeating( "BlinkReviveColor", 0, k_ReviveColorInterval );
    }

    protected void BlinkReviveColor()
    {
        // A pending SetNormalColor from the previous tick is cancelled before the tint is shown
        // again, so at most one restore is queued.
        CancelInvoke("SetNormalColor");
        SetReviveColor();
        Invoke("SetNormalColor", k_ReviveColorInterval/2.0f);
    }

    /// <summary>
    /// Both scheduled calls must be cancelled; otherwise a late tint or restore could fire after
    /// the blink has ended.
    /// </summary>
    protected void StopBlinkReviveColor()
    {
        CancelInvoke("BlinkReviveColor");
        CancelInvoke("SetNormalColor");

        SetNormalColor();
    }
    
    /// <summary>
    /// Only acts while poisoned: the rate goes back to 1, which also refreshes the colour, and the
    /// poison timer is deactivated.
    /// </summary>
    public void OffPoison()
    {
        if(IsPoisonCondition())
        {
            SetSpeedRateByPoison(1);
            StageManager.Instance.poisonTimerManager.Deactive();
        }
    }

    /// <summary>
    /// Freezing sets the animator speed to 0, which stays 0 after the poison multiply. Unfreezing
    /// restores the secondary-weapon move speed when in the Attack2 Move sub-state, and 1
    /// otherwise. Weapon buttons are then re-evaluated either way.
    /// </summary>
    protected void SetPlayerFreeze( bool value )
    {
        m_IsPlayerFreeze = value;

        if( m_IsPlayerFreeze )
        {
            SetAnimatorSpeed( 0 );
        }
        else if( m_Attack2State == Attack2State.Move )
        {
            SetAnimatorSpeed( WeaponManager.Instance.secondaryWeaponMoveSpeed );
        }
        else
        {
            SetAnimatorSpeed( 1 );
        }

        WeaponManager.Instance.SetPrimaryButtonInteractable();
        WeaponManager.Instance.SetSecondaryButtonInteractable();
    }

    public Vector3 direction
    {
        get
        {
            return m_Direction;
        }
    }

    /// <summary>
    /// The score counts only the move into poison; poisoning an already poisoned player just
    /// replaces the rate and restarts the timer.
    /// </summary>
    public void SetPoison( float speedRate, float durationTime )
    {
        if(!IsPoisonCondition())
        {
            StageScoreManager.Instance.AddPoisonCount();
        }
        SetSpeedRateByPoison(speedRate);
        StageManager.Instance.poisonTimerManager.StartPoison(durationTime);

    }

    /// <summary>
    /// Reset shared by Init and ReviveInit. It clears the distance counters, freeze, spider web
    /// state, Attack2 sub-state and shock visuals, and turns physics back on.
    /// </summary>
    protected void InitBase()
    {
        m_UserController.Init();

        m_SmokeTrailDistance = 0.0f;

        m_FootStepDistance = 0.0f;
        m_FootStepCount = 0;

        m_Attack2State = Attack2State.Idle;
        SetAnimatorSpeed(1);

        electricShockSprite.transform.rotation = Quaternion.Euler(Vector3.zero);
        SetNormalColor();
        // Recomputes m_Speed from the base speed with the helmet bonus, which drops any earlier
        // SetSpeedOffset.
        SetSpeed(speed);
        inSpiderWeb = false;
        m_IsPlayerFreeze = false;

        SetSimulated( true );
        electricShockSprite.gameObject.SetActive( false );
        canUseWeaponButtons = true;
        SetDirectionGuide (false);
    }

    /// <summary>
    /// Ignored during an electric shock. Otherwise it pulls back at scale 1, counts it, tints the
    /// body and freezes until FinishPullBack.
    /// </summary>
    public void StartPullBack( Vector3 position )
    {
        if(isElec)
        {
            return;
        }

        m_UserController.PullBack(position, 1.0f);

        StageScoreManager.Instance.AddPullBackCount();
        SetHitColor();
        SetPlayerFreeze(true);
        WeaponManager.Instance.PullBackEvent();
        Global.Instance.IncreaseLog("Pullback", 1, string.Empty);
    }

    /// <summary>
    /// After 0.4 seconds, rotates the shock sprite from the animator's X and Y move values.
    /// Example: X 1 and Y 0 give a vertical value clamped to 0.3 and an angle of atan2(-1, 0.3),
    /// about -73.3 degrees.
    /// </summary>
    protected IEnumerator MakeAsElecDie()
    {
        SetPlayerFreeze(false);
        yield return new WaitForSeconds(0.4f);
        float verticalMoveDelta = Mathf.Abs(m_Animator.GetFloat(MetaData.Y));
        float horizontalMoveDelta = m_Animator.GetFloat(MetaData.X);
        // The minimum vertical value keeps a horizontal facing from rotating the sprite a full 90
        // degrees.
        verticalMoveDelta = Mathf.Max(0.3f, verticalMoveDelta);
        float angle = Mathf.Atan2(-horizontalMoveDelta, verticalMoveDelta) * Mathf.Rad2Deg;
        electricShockSprite.transform.rotation = Quaternion.Euler(0,0, angle);
    }

    public void FinishElec()
    {
        electricShockSprite.gameObject.SetActive(false);
        SetNormalColor();
        SetPlayerFreeze( false );
    }

    /// <summary>
    /// Skipped when the direction is unchanged. The angle is moved into 0 to 360 and passed to the
    /// Utils helper with 45. The guide is rotated by angle minus 90, so (0,1) at 90 degrees gives a
    /// guide rotation of 0 and (0,-1) at 270 gives 180.
    /// </summary>
    private void SetDirection( float horizontal, float vertical )
    {
        if( m_Direction.y == vertical && m_Direction.x == horizontal )
        {
            return;
        }

        m_Direction.x = horizontal;
        m_Direction.y = vertical;

        float angleDegree = Mathf.Atan2(vertical, horizontal) * Mathf.Rad2Deg;
        if( angleDegree < 0)
        {
            angleDegree = 360 + angleDegree;
        }

        angleDegree = Utils.GetRoundToSpeicalFloat(angleDegree, 45);
        directionGuideObject.transform.rotation = Quaternion.AngleAxis(angleDegree - 90, Vector3.forward );
        Utils.SetAnimatorMoveXYByDegree8Direction(m_Animator, angleDegree);

        Vector2 dir = new Vector2(horizontal, vertical);
        // Animation speed follows the input strength: (0.3,0.4) has magnitude 0.5, which is then
        // multiplied by the poison rate.
        SetAnimatorSpeed( dir.magnitude );
    }

    public float pullBackTime
    {
        get
        {
            return m_UserController.pullBackTime;
        }
    }

    /// <summary>
    /// Unlike the primary button, this leaves the animator speed as it is.
    /// </summary>
    public void StartSecondaryWeaponByButton()
    {
        if (!canUseWeaponButtons)
        {
            return;
        }
        StartSecondaryWeapon();
        TimeScaleManager.Instance.StartFadeOut();
        
    }

    public void StartForceMove(Vector3 forceMovePosition,
        UserController.OnForceMoveArrivedEvent callbackFunction = null)
    {
        m_UserController.StartForceMove( forceMovePosition, callbackFunction );
    }

    public void StartSecondaryWeapon()
    {
        if(Global.Instance.isTutorial)
        {
            TutorialManager.Instance.StartSecondaryWeapon();
        }

        m_ScreenDragCountAtCurrentAttack = screenDragCount;
        WeaponManager.Instance.StartSecondaryWeapon(transform.position);
    }

    public bool isElec
    {
        get
        {
            return m_UserController.isElec;
        }
    }

    /// <summary>
    /// Every animator speed goes through the poison rate: 1 with rate 0.5 plays at 0.5.
    /// </summary>
    private void SetAnimatorSpeed( float speed )
    {
        m_Animator.speed = speed * m_PoisonSpeedRate;
    }

    public bool IsSuicide()
    {
        return m_ReservedItem != Item.Type.None;
    }

    /// <summary>
    /// Returns early if already moving in Attack2, and applies the secondary-weapon move speed only
    /// when not frozen, so a freeze is not undone.
    /// </summary>
    public void SetAttack2MoveState()
    {
        if (m_Attack2State == Player.Attack2State.Move && m_State == MovingObject.State.Attack2)
        {
            return;
        }

        m_State = MovingObject.State.Attack2;
        m_Attack2State = Attack2State.Move;
        m_Animator.SetTrigger(MetaData.Attack2move);

        if (!m_IsPlayerFreeze)
        {
            SetAnimatorSpeed(WeaponManager.Instance.secondaryWeaponMoveSpeed);
        }
    }

    /// <summary>
    /// Both materials are assigned to the body renderers as sharedMaterial, so the poison tint and
    /// the revive tint write the same m_ReviveMaterial instance, and the last write decides its
    /// colour.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        m_Rigidbody = GetComponent<Rigidbody2D>();
        m_UserController = GetComponent<UserController>();

        m_DefaultMaterial = new Material( Shader.Find("Sprites/Default") );
        m_ReviveMaterial = new Material( Shader.Find("EasySprite2D/ColorRGB_EasyS2D") );

        m_SecondaryWeaponSpriteRenderer = secondaryWeaponObject.GetComponent<SpriteRenderer>();
    }

    public override void OnFinishAttack()
    {
        // Ignored while the weapon manager reports an attack motion or the player is dead. The
        // speed reset below also respects a freeze.
        if(WeaponManager.Instance.IsAttackMoiton() || IsDead())
        {
            return;
        }

        base.OnFinishAttack();

        SetState(MovingObject.State.Idle, false);
        
        if(!m_IsPlayerFreeze)
        {
            SetAnimatorSpeed(1);
        }
    }

    /// <summary>
    /// Writes shader values on the shared revive material, the same one SetReviveColor uses.
    /// </summary>
    protected void SetPoisonColor()
    {
        for( int i = 0 ; i < m_BodySpriteRendererArray.Length ; ++i )
        {
            m_BodySpriteRendererArray[ i ].sharedMaterial = m_ReviveMaterial;
            m_BodySpriteRendererArray[ i ].sharedMaterial.SetFloat( "_Alpha", 0 );
            m_BodySpriteRendererArray[ i ].sharedMaterial.SetFloat( "_ColorR", 1 );
            m_BodySpriteRendererArray[ i ].sharedMaterial.SetFloat( "_ColorG", 0 );
            m_BodySpriteRendererArray[ i ].sharedMaterial.SetFloat( "_ColorB", 0.7f );
        }
    }

    public void FinishForceMove()
    {
        m_UserController.FinishForceMove();
    }

    public void ShowHelmetEffect()
    {
        helmetEffect.SetActive( true );
    }

    public void SetAttack2IdleState()
    {
        if (m_Attack2State == Attack2State.Idle && m_State == MovingObject.State.Attack2)
        {
            return;
        }

        m_State = MovingObject.State.Attack2;
        m_Attack2State = Attack2State.Idle;
        m_Animator.SetTrigger(MetaData.Attack2idle);
    }

    protected void SetReviveColor()
    {
        for (int i = 0; i < m_BodySpriteRendererArray.Length; ++i)
        {
            m_BodySpriteRendererArray[i].sharedMaterial = m_ReviveMaterial;
            m_BodySpriteRendererArray[i].sharedMaterial.SetFloat("_Alpha", 0);
            m_BodySpriteRendererArray[i].sharedMaterial.SetFloat("_ColorR", 0);
            m_BodySpriteRendererArray[i].sharedMaterial.SetFloat("_ColorG", 0.5f);
            m_BodySpriteRendererArray[i].sharedMaterial.SetFloat("_ColorB", 0.5f);
        }
    }
    
    public bool GetUserControllerInteractable()
    {
      return m_UserController.interactable;
    }

    /// <summary>
    /// Accumulates travelled distance. A smoke trail spawns each time it passes trailDistance. A
    /// footstep plays each time it passes k_FootStepDistance, alternating clips: count 1 is odd and
    /// plays clip 2, count 2 plays clip 1, with snow clips used on the snow trail.
    /// </summary>
    public virtual void SetMoveState(float horizontal, float vertical, float distance)
    {
        SetState(MovingObject.State.Move, false);

        SetDirection(horizontal, vertical);

        m_SmokeTrailDistance += distance;
        if (m_SmokeTrailDistance > playerEffectController.trailDistance)
        {
            m_SmokeTrailDistance = 0;
            playerEffectController.StartSmokeTrail(transform.position, m_Direction);
        }

        m_FootStepDistance += distance;
        if (m_FootStepDistance > k_FootStepDistance)
        {
            // Logs the accumulated distance truncated to an int, so 1.3 is logged as 1.
            Global.Instance.IncreaseLog("Walk", (int)m_FootStepDistance, string.Empty);
            m_FootStepDistance = 0;
            m_FootStepCount++;
            if (playerEffectController.trailName == "SnowTrail")
                SoundManager.Instance.PlaySteadyEffect(m_FootStepCount % 2 != 0 ? snowFootstep2Clip : snowFootstep1Clip);
            else
                SoundManager.Instance.PlaySteadyEffect(m_FootStepCount % 2 != 0 ? footstep2Clip : footstep1Clip);
        }

        WeaponManager.Instance.OnPlayerMove();
    }

    protected override void LateUpdate()
    {
        base.LateUpdate();
        // Keeps the shock sprite on the body's sorting order and places the secondary weapon at
        // the offset given by SetSecondaryWeaponImage.
        electricShockSprite.sortingOrder = m_SpriteRenderer.sortingOrder;
        m_SecondaryWeaponSpriteRenderer.sortingOrder = m_SpriteRenderer.sortingOrder + m_SecondaryWeaponSortingOrderOffset;
    }
    
    /// <summary>
    /// Resets the distance counters so leftovers from the last move do not trigger a trail or
    /// footstep at once.
    /// </summary>
    protected  override void StartMove()
    {
       base.StartMove();

      m_SmokeTrailDistance = 0.0f;
      m_FootStepDistance = 0.0f;
    }

    private bool IsPoisonCondition()
    {
        // Exact float comparison; it works because OffPoison assigns exactly 1.
        return m_PoisonSpeedRate != 1.0f;
    }

    public void SetSimulated(bool value)
    {
        // Turning simulation off removes the Rigidbody2D from physics entirely; StartDie turns it
        // off and InitBase turns it back on.
        m_Rigidbody.simulated = value;
    }
}
