/*
 * Runs an enemy's side of combat. Each hit is clamped to the remaining health, and its hit id is
 * recorded for its weapon kind. The hit then leads to item drops, a one-time switch to damaged
 * mode at half health, hit effects, and score and stage-hp reports. Init resets the state for each
 * life and types the enemy as Main when it is the stage's enemy object, else Assistant;
 * SetEnemyController marks it Sub, and since Init overwrites the type it must run after Init.
 * DropItem and DropDieItems do nothing until SetAndEnableItemDrop sets m_CanItemDrop, and death is
 * reported to the stage, the owning controller or the score manager by type.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyObject : MovingObject {
    public enum EnemyType {
        Assistant,
        Main,
        Sub
    }

    public enum DamageState {
        Normal,
        Damaged
    }

    /// <summary>
    /// Swapped in for the animator's own controller when the enemy enters damaged mode; Init
    /// restores the original controller.
    /// </summary>
    [Header("EnemyObject Properties")]
    public RuntimeAnimatorController damagedAnimatorController;
    /// <summary>
    /// When set, Awake parents the die and damaged explosion groups under this object; when null,
    /// neither explosion plays.
    /// </summary>
    public GameObject pointExplosionObject;

    public AudioClip provokeClip;
    public AudioClip damagedClip;
    public AudioClip hitClip;
    public AudioClip damagedHitClip;
    public AudioClip dieClip;
    public AudioClip attackClip;
    public AudioClip afterAttackClip;
    public AudioClip attack2Clip;
    public AudioClip afterAttack2Clip;
    public AudioClip attack3Clip;
    public AudioClip afterAttack3Clip;

    /// <summary>
    /// Passed on to StageManager.WinGame or EnemyController.Die when the enemy dies.
    /// </summary>
    public bool isEnemyDieFadeInOut = true;
    public float provokeDurationTime = 1f;

    /// <summary>
    /// Subclasses can clear these to suppress hit explosions with their shake, or the clips that
    /// StartProvoke plays on its own.
    /// </summary>
    protected bool m_ShowHitExplosion = true;
    protected bool m_AutoPlayProvokeClip = true;
    /// <summary>
    /// Arguments for the shared drop motion; they are read once, when SetDefaultItemDropMotion
    /// first builds m_ItemDropMotionInfo.
    /// </summary>
    protected float m_ItemDropHeight = 1.5f;
    protected float m_ItemDropMinAngle = 135f;
    protected float m_ItemDropMaxAngle = 405f;
    protected float m_ItemDropSpeed = 7f;

    /// <summary>
    /// Shared by every enemy; the first Init that finds it null fills it, and it is kept
    /// afterwards.
    /// </summary>
    protected static GameObject m_PlayerObject;
    protected static Player m_Player;

    /// <summary>
    /// Shared by every enemy and recreated by each enemy's Awake, so all instances use the
    /// materials made by the latest Awake; the hit color methods write their shader values onto
    /// this one shared hit material.
    /// </summary>
    protected static Material m_DefaultMaterial;
    protected static Material m_HitMaterial;

    // Variables

    protected RuntimeAnimatorController m_AnimatorController;

    /// <summary>
    /// State to return to when the hit state finishes; StartProvoke sets it to None, which makes
    /// OnFinishHit do nothing.
    /// </summary>
    protected State m_PrevHitState;

    protected DamageState m_DamageState = DamageState.Normal;
    protected ItemDropMotionInfo m_ItemDropMotionInfo;
    protected EnemyType m_EnemyType;
    protected EnemyController m_EnemyController;

    /// <summary>
    /// Init splits starting hp into these halves: damaged gets (int)(hp*0.5) and normal gets the
    /// rest, e.g. hp 1001 gives 500 and 501. The damaged half is also the health level that
    /// triggers damaged mode.
    /// </summary>
    protected int m_NormalItemDropMaxHp;
    protected int m_DamagedItemDropMaxHp;

    protected PointExplosion m_DiePointExplosion;
    protected PointExplosion m_DamagedPointExplosion;

    /// <summary>
    /// Gathered by the first Init, including inactive children; until then it is null, which makes
    /// ChangeDamagedImage return at once.
    /// </summary>
    protected IDamagedSpriteChanger[] m_DamagedSpriteChangerArray;

    /// <summary>
    /// One cumulative-damage threshold per pending hit drop; a slot set to int.MinValue has already
    /// dropped and is skipped.
    /// </summary>
    protected int[] m_ItemDropPointHpArray;
    protected bool m_CanItemDrop;
    /// <summary>
    /// Hit drops so far; the first m_NormalHitDropCount drops use the normal hit item and later
    /// ones the damaged hit item.
    /// </summary>
    protected int m_ItemDropCount;
    protected int m_NormalHitDropCount;
    protected int m_DieDropCount;
    protected int doubleBombCount;
    private bool m_ReserveIdleAnimationAndDeActive;

    /// <summary>
    /// Hit ids already taken, kept apart for primary and other weapons and cleared by Init.
    /// </summary>
    private Dictionary<int, bool> m_PrimaryWeaponHitIds = new Dictionary<int, bool> ();
    private Dictionary<int, bool> m_SecondayWeaponHitIds = new Dictionary<int, bool> ();

    protected const float k_DamagedHpRate = 0.5f; // 50%
    protected const float k_DieDropItemInterval = 0.1f; // Sec
    protected const float k_ItemDropHeightSpeed = 1f;

    protected const float k_HitBrightness = 7f;

    /// <summary>
    /// In boss rush mode the main enemy does not turn solid; the stage moves on to the next boss
    /// instead. Every other case uses the base behaviour.
    /// </summary>
    protected override void StartSolid () {
        if (!Global.Instance.isBossRushMode || m_EnemyType != EnemyType.Main) {
            base.StartSolid ();
            return;
        }

        // Boss Rush Mode

        SceneSingleton<StageManager>.Instance.GoNextBossRush ();
    }

    /// <summary>
    /// These shake wrappers forward to the scene's CameraManager with fixed extra arguments per
    /// variant; only the variants taking a float let the caller choose the first argument.
    /// </summary>
    public void OnCameraShake (float time) {
        SceneSingleton<CameraManager>.Instance.Shake (time);
    }

    public void OnCameraShakeSoft (float time) {
        SceneSingleton<CameraManager>.Instance.Shake (time, 0.15f, 0.017f);
    }

    public void OnCameraShakeHard (float time) {
        SceneSingleton<CameraManager>.Instance.Shake (time, 0.7f, 0.017f);
    }

    public void OnCameraShakeLong () {
        SceneSingleton<CameraManager>.Instance.Shake (0.6f, 0.4f, 0.017f);
    }

    public void OnCameraShakeDownHard (float time) {
        SceneSingleton<CameraManager>.Instance.ShakeDown (time, 0.5f);
    }

    public void OnCameraShakeDown (float time) {
        SceneSingleton<CameraManager>.Instance.ShakeDown (time, 0.2f);
    }

    public void OnCameraShakingMode1 (float time) {
        SceneSingleton<CameraManager>.Instance.Shake (time, 0.5f, 0.017f);
    }

    public void OnCameraShakingMode2 () {
        SceneSingleton<CameraManager>.Instance.Shake (1f, 0.5f, 0.017f);
    }

    public void OnCameraShakingMode3 (float time) {
        SceneSingleton<CameraManager>.Instance.Shake (time, 0.2f, 0.017f);
    }

    /// <summary>
    /// Marks this enemy as Sub so its death goes to the controller; Init reassigns m_EnemyType, so
    /// call this after Init.
    /// </summary>
    public void SetEnemyController (EnemyController enemyController) {
        m_EnemyType = EnemyType.Sub;
        m_EnemyController = enemyController;
    }

    public virtual void PlayerRevived () {}

    /// <summary>
    /// Swaps the animator controller a frame late: the Idle trigger goes to the old controller
    /// first, and while m_InWaitingAnimatorChange is set, non-forced ChangeDamagedImage calls are
    /// skipped. After the wait, the sprites are forced to match m_DamageState, the controller is
    /// replaced and any reserved state is applied before the flag clears.
    /// </summary>
    private System.Collections.IEnumerator ChangeAnimator (RuntimeAnimatorController animator) {
        m_Animator.SetTrigger (MetaData.Idle);
        m_InWaitingAnimatorChange = true;

        yield return new WaitForEndOfFrame ();

        ChangeDamagedImage (true);

        m_Animator.runtimeAnimatorController = animator;

        if (m_ReservedState != State.None) {
            SetStateImmediately (m_ReservedState);
        }

        m_InWaitingAnimatorChange = false;
    }

    public virtual void OnProvokeShake () {
        SceneSingleton<CameraManager>.Instance.Shake (1f, 0.3f, 0.017f);
    }

    protected virtual void SetItemDropMotion () {
        SetDefaultItemDropMotion ();
    }

    /// <summary>
    /// Restores each body sprite's cached color and the shared default material, leaving sprites
    /// tagged NoChangeColorSprite untouched.
    /// </summary>
    protected override void SetNormalColor () {
        for (int i = 0; i < m_BodySpriteRendererArray.Length; i++) {
            if (m_BodySpriteRendererArray[i].CompareTag ("NoChangeColorSprite")) {
                continue;
            }

            m_BodySpriteRendererArray[i].color = m_BodySpriteColorArray[i];
            m_BodySpriteRendererArray[i].sharedMaterial = m_DefaultMaterial;
        }
    }

    public virtual bool autoShowStartNotice {
        get { return true; }
    }

    /// <summary>
    /// Returns to the state saved when the hit began; nothing happens if the enemy is dead or no
    /// state was saved.
    /// </summary>
    public override void OnFinishHit () {
        if (IsDead () || m_PrevHitState == State.None) {
            return;
        }

        base.OnFinishHit ();

        SetState (m_PrevHitState);
    }

    /// <summary>
    /// Runs through Invoke from DropDieItems by name, so its name must stay as written there.
    /// </summary>
    private void DropDieItem () {
        SetItemDropMotion ();
        SceneSingleton<ItemManager>.Instance.StartDieItem (transform.position, m_ItemDropMotionInfo);
    }

    /// <summary>
    /// Sets every damaged sprite changer to match m_DamageState; isForce lets ChangeAnimator apply
    /// it while an animator change is pending.
    /// </summary>
    protected void ChangeDamagedImage (bool isForce = false) {
        if (m_DamagedSpriteChangerArray == null || (m_InWaitingAnimatorChange && !isForce)) {
            return;
        }

        var length = m_DamagedSpriteChangerArray.Length;
        if (m_DamageState == DamageState.Damaged) {
            for (int i = 0; i < length; i++) {
                m_DamagedSpriteChangerArray[i].SetDamagedImage ();
            }
        } else {
            for (int i = 0; i < length; i++) {
                m_DamagedSpriteChangerArray[i].SetOriginalImage ();
            }
        }
    }

    /// <summary>
    /// Subtracts damage from every pending threshold, so thresholds count cumulative damage and one
    /// big hit can fire several drops. Example: a threshold of 300 hit for 200 and then 150 is left
    /// at 100, then -50, and drops on the second hit. A threshold at -1 or 0 fires on the first hit
    /// of any damage. Drops are counted in the order they fire, so the choice of normal or damaged
    /// item follows that count, not the slot index.
    /// </summary>
    public virtual void DropItem (int damage, Vector3 dropPosition) {
        if (!m_CanItemDrop || m_ItemDropCount < 0) {
            return;
        }

        for (int i = 0; i < m_ItemDropPointHpArray.Length; i++) {
            if (m_ItemDropPointHpArray[i] == int.MinValue) {
                continue;
            }

            m_ItemDropPointHpArray[i] -= damage;

            if (m_ItemDropPointHpArray[i] <= 0) {
                m_ItemDropPointHpArray[i] = int.MinValue;
                m_ItemDropCount++;

                SetItemDropMotion ();
                if (m_ItemDropCount <= m_NormalHitDropCount) {
                    SceneSingleton<ItemManager>.Instance.StartHitItem (dropPosition, m_ItemDropMotionInfo);
                } else {
                    SceneSingleton<ItemManager>.Instance.StartDamagedHitItem (dropPosition, m_ItemDropMotionInfo);
                }
            }
        }
    }

    /// <summary>
    /// Gives a threshold in the damaged half of starting hp: with both halves 500, a Random.value
    /// of 0 gives 499 and 1 gives 999, so these fire only after about half the hp has been taken.
    /// </summary>
    private int GetDamagedItemDropHpPoint () {
        return (int) (m_DamagedItemDropMaxHp * Random.value) + m_NormalItemDropMaxHp - 1;
    }

    /// <summary>
    /// Sizes the threshold array with normal slots first and damaged slots after, resets the drop
    /// count and enables dropping; the thresholds use the hp halves from the last Init.
    /// </summary>
    public virtual void SetAndEnableItemDrop (int normalHitDropCount, int damagedHitDropCount, int dieDropCount) {
        m_NormalHitDropCount = normalHitDropCount;
        m_DieDropCount = dieDropCount;
        m_ItemDropCount = 0;
        m_ItemDropPointHpArray = new int[normalHitDropCount + damagedHitDropCount];

        for (int i = 0; i < normalHitDropCount; i++) {
            m_ItemDropPointHpArray[i] = GetNormalItemDropHpPoint ();
        }

        for (int i = normalHitDropCount; i < m_ItemDropPointHpArray.Length; i++) {
            m_ItemDropPointHpArray[i] = GetDamagedItemDropHpPoint ();
        }
        
        m_CanItemDrop = true;
    }

    protected override bool SaveHitId (HitInfo info) {
        if (base.SaveHitId (info)) {
            // Primary hits and all other hits are tracked in separate sets, so one hit id can
            // land one of each kind.
            if (info.IsPrimary && !m_PrimaryWeaponHitIds.ContainsKey(info.HitId)) {
                m_PrimaryWeaponHitIds.Add (info.HitId, true);
            } else if (!m_SecondayWeaponHitIds.ContainsKey(info.HitId)) {
                m_SecondayWeaponHitIds.Add (info.HitId, true);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// The damaged clip plays only in damaged mode and only when assigned; otherwise hitClip plays.
    /// </summary>
    protected virtual void PlayHitSound () {
        if (m_DamageState == DamageState.Normal || damagedHitClip == null) {
            SoundManager.Instance.PlayEffect (hitClip);
        } else {
            SoundManager.Instance.PlayEffect (damagedHitClip);
        }
    }

    public override bool OnHit (HitInfo info) {
        // Very large hits are logged and reported, then still applied. Damage above HealthValue is then
        // capped.
        if (info.Damage >= 20000) {
            Debug.LogWarning ("Damage Is Too Much : " + info.Damage + " WeaponId : " + info.WeaponId);
            UnityAnalytics.Instance.CustomEvent ("Hacker_TooMuchDamage");
        }

        if (HealthValue < info.Damage) {
            info.Damage = HealthValue;
        }

        // Clamping first keeps the damage handed to item drops and stage hp no larger than the
        // health that remained.
        bool isHit = base.OnHit (info);

        if (isHit) {
            DropItem (info.Damage, transform.position);
            CheckAndSetDamagedMode ();

            // isOnlyCheck and notChangeHitState skip the hit state, explosions, shake and sound,
            // but drops, damaged mode and scoring still happen.
            if (!info.isOnlyCheck && !info.notChangeHitState) {
                if (CanChangeHitState ()) {
                    m_PrevHitState = m_State;
                    SetState (State.Hit);
                }

                if (m_ShowHitExplosion) {
                    SceneSingleton<ExplosionManager>.Instance.StartHitExplosion (info.position);
                    SceneSingleton<ExplosionManager>.Instance.StartFragments (info.position);
                    OnBombHitShake ();
                }

                PlayHitSound ();
            }

            // Assistant enemies add no combo or score and do not lower the stage hp bar.
            if (m_EnemyType != EnemyType.Assistant) {
                SceneSingleton<ComboTextPanel>.Instance.ShowComboText (Singleton<StageScoreManager>.Instance.AddDamage (info));
                SceneSingleton<StageManager>.Instance.DecreaseHp (info.Damage);
            }

            if (doubleBombCount > 0) {
                Global.Instance.IncreaseLog ("AttackQuickly", 1);
            }
        }

        return isHit;
    }

    /// <summary>
    /// Puts the shared hit material on each body sprite, skipping sprites with alpha under 0.1 or
    /// tagged NoChangeColorSprite; the values go onto the shared material, so every sprite using it
    /// shows them.
    /// </summary>
    protected override void SetHitColor () {
        for (int i = 0; i < m_BodySpriteRendererArray.Length; i++) {
            if (m_BodySpriteRendererArray[i].color.a < k_DieDropItemInterval || m_BodySpriteRendererArray[i].CompareTag ("NoChangeColorSprite")) {
                continue;
            }

            m_BodySpriteRendererArray[i].sharedMaterial = m_HitMaterial;
            m_BodySpriteRendererArray[i].sharedMaterial.SetFloat ("_Alpha", 0);
            m_BodySpriteRendererArray[i].sharedMaterial.SetFloat ("_ColorR", 1);
            m_BodySpriteRendererArray[i].sharedMaterial.SetFloat ("_ColorG", 1);
            m_BodySpriteRendererArray[i].sharedMaterial.SetFloat ("_ColorB", 1);
        }
    }

    /// <summary>
    /// Works like SetHitColor but writes a different set of channel values to the same shared
    /// material.
    /// </summary>
    protected override void SetContinousHitColor () {
        for (int i = 0; i < m_BodySpriteRendererArray.Length; i++) {
            if (m_BodySpriteRendererArray[i].color.a < k_DieDropItemInterval || m_BodySpriteRendererArray[i].CompareTag ("NoChangeColorSprite")) {
                continue;
            }

            m_BodySpriteRendererArray[i].sharedMaterial = m_HitMaterial;
            m_BodySpriteRendererArray[i].sharedMaterial.SetFloat ("_Alpha", 0);
            m_BodySpriteRendererArray[i].sharedMaterial.SetFloat ("_ColorR", 0);
            m_BodySpriteRendererArray[i].sharedMaterial.SetFloat ("_ColorG", -1);
            m_BodySpriteRendererArray[i].sharedMaterial.SetFloat ("_ColorB", -1);
        }
    }

    public virtual BaseDoorController GetElevatorController (BaseDoorController controller) {
        return controller;
    }

    /// <summary>
    /// Schedules m_DieDropCount drops 0.1 s apart, the first at once; e.g. 3 drops fire at 0, 0.1
    /// and 0.2 s.
    /// </summary>
    public virtual void DropDieItems () {
        if (!m_CanItemDrop) {
            return;
        }

        for (int i = 0; i < m_DieDropCount; i++) {
            Invoke ("DropDieItem", k_DieDropItemInterval * i);
        }
    }

    /// <summary>
    /// Gives a threshold in the normal half: with m_NormalItemDropMaxHp 500 the result runs from -1
    /// to 499.
    /// </summary>
    protected virtual int GetNormalItemDropHpPoint () {
        return (int) (m_NormalItemDropMaxHp * Random.value) - 1;
    }

    public virtual void BeforeWakeUp () {}

    /// <summary>
    /// False here, so only subclasses that override this enter the hit state in OnHit.
    /// </summary>
    protected virtual bool CanChangeHitState () {
        return false;
    }

    public virtual void OnBombHitShake () {
        SceneSingleton<CameraManager>.Instance.Shake (0.6f, 0.8f, 0.017f);
    }

    /// <summary>
    /// Triggers Idle now and defers deactivation to LateUpdate so the trigger is applied first; an
    /// inactive object is left alone.
    /// </summary>
    public void SetIdleAnimationAndDeActive () {
        if (gameObject.activeSelf == false) {
            return;
        }

        if (m_Animator.isInitialized) {
            m_Animator.SetTrigger (MetaData.Idle);
        }

        m_ReserveIdleAnimationAndDeActive = true;
    }

    /// <summary>
    /// Update(0) pushes the pending trigger through the animator before the object is disabled.
    /// </summary>
    protected virtual void SetAnimationDeActive () {
        m_Animator.Update (0); // Apply Animator Change
        gameObject.SetActive (false);
    }

    /// <summary>
    /// Waits 8 s, sets the solid state, waits 4 s more, then starts the stage clear dialogue for
    /// the main enemy only.
    /// </summary>
    protected virtual System.Collections.IEnumerator ChangeToSolid () {
        yield return new WaitForSeconds (8f);

        SetState (State.Solid);
        yield return new WaitForSeconds (4f);

        if (m_EnemyType == EnemyType.Main) {
            StartStageClearDialogue ();
        }
    }

    protected override void LateUpdate () {
        base.LateUpdate ();

        if (m_ReserveIdleAnimationAndDeActive) {
            m_ReserveIdleAnimationAndDeActive = false;
            SetAnimationDeActive ();
        }
    }

    /// <summary>
    /// Builds the motion once and reuses it for every drop, so later changes to the m_ItemDrop
    /// fields have no effect.
    /// </summary>
    private void SetDefaultItemDropMotion () {
        if (m_ItemDropMotionInfo != null) {
            return;
        }

        m_ItemDropMotionInfo = new ItemDropMotionInfo ();
        m_ItemDropMotionInfo.SetMotion (m_ItemDropHeight, m_ItemDropSpeed, k_ItemDropHeightSpeed, m_ItemDropMinAngle, m_ItemDropMaxAngle);
    }

    protected void StartStageClearDialogue () {
        SceneSingleton<StageManager>.Instance.StartStageClearDialogue ();
    }

    public virtual void OnArrivedPlayerStartPosition () {
        SceneSingleton<StageManager>.Instance.StartStageStartDialogue (true);
    }

    /// <summary>
    /// Each Awake makes new shared materials and captures the animator's starting controller so
    /// Init can restore it.
    /// </summary>
    protected override void Awake () {
        base.Awake ();

        m_DefaultMaterial = new Material (Shader.Find ("Sprites/Default"));
        m_HitMaterial = new Material (Shader.Find ("EasySprite2D/ColorRGB_EasyS2D"));

        if (m_Animator) {
            m_AnimatorController = m_Animator.runtimeAnimatorController;
        }

        if (pointExplosionObject != null) {
            // The loaded groups are parented without keeping their world position, so they take
            // their local placement under pointExplosionObject.
            var obj = Resources.Load<GameObject> ("InGameObjects/ExplosionPositionGroup");
            var instanceObj = Instantiate<GameObject> (obj);

            instanceObj.transform.SetParent (pointExplosionObject.transform, false);

            m_DiePointExplosion = instanceObj.GetComponent<PointExplosion> ();
            m_DiePointExplosion.Init ();

            obj = Resources.Load<GameObject> ("InGameObjects/DamagedExplosionPositionGroup");
            instanceObj = Instantiate<GameObject> (obj);

            instanceObj.transform.SetParent (pointExplosionObject.transform, false);

            m_DamagedPointExplosion = instanceObj.GetComponent<PointExplosion> ();
            m_DamagedPointExplosion.Init ();
        }
    }

    /// <summary>
    /// Plays the die explosion and clip, then reports the death by type: Main wins the stage, Sub
    /// notifies its controller and Assistant tells the score manager. Die items drop last.
    /// </summary>
    protected override void StartDie () {
        base.StartDie ();

        if (m_DiePointExplosion != null) {
            m_DiePointExplosion.StartExplosion ();
        }

        SoundManager.Instance.PlayEffect (dieClip);

        if (m_EnemyType == EnemyType.Main) {
            SceneSingleton<StageManager>.Instance.WinGame (isEnemyDieFadeInOut, lastHitInfo, transform);
        } else if (m_EnemyType == EnemyType.Sub) {
            m_EnemyController.Die (transform, isEnemyDieFadeInOut, lastHitInfo);
        } else {
            Singleton<StageScoreManager>.Instance.AssistantEnemyDie ();
        }

        DropDieItems ();
    }

    /// <summary>
    /// Resets the state for each life: hit ids, damage mode, sprites and animator controller return
    /// to normal, the hp halves are recomputed and the enemy is typed Main or Assistant.
    /// </summary>
    public override void Init () {
        base.Init ();

        m_PrimaryWeaponHitIds.Clear ();
        m_SecondayWeaponHitIds.Clear ();

        m_DamageState = DamageState.Normal;

        // The first Init only collects the changers; later calls reset their images, since the
        // damage state was just set to Normal.
        if (m_DamagedSpriteChangerArray == null) {
            m_DamagedSpriteChangerArray = GetComponentsInChildren<IDamagedSpriteChanger> (true);
        } else {
            ChangeDamagedImage ();
        }
        

        if (m_AnimatorController != null && m_Animator.runtimeAnimatorController != m_AnimatorController) {
            StartCoroutine (ChangeAnimator (m_AnimatorController));
        }

        m_DamagedItemDropMaxHp = (int) (hp * k_DamagedHpRate);
        m_NormalItemDropMaxHp = hp - m_DamagedItemDropMaxHp;

        if (m_PlayerObject == null) {
            m_PlayerObject = SceneSingleton<StageManager>.Instance.playerObject;
            m_Player = m_PlayerObject.GetComponent<Player> ();
        }

        // Only the main enemy gets the stage hp bar.
        if (SceneSingleton<StageManager>.Instance.enemyObject == gameObject) {
            m_EnemyType = EnemyType.Main;

            SceneSingleton<StageManager>.Instance.SetHpBar (gameObject, HealthValue);
        } else {
            m_EnemyType = EnemyType.Assistant;
        }
    }

    public virtual bool canPlayMusic {
        get { return true; }
    }

    public virtual void OnFinishStageStartDialogue () {
        SceneSingleton<StageManager>.Instance.StartStageStart2Dialogue ();
    }

    protected virtual void InitAttack () {}

    public virtual void DialogeFunction () {}

    public virtual bool CanStartWinResult () {
        return true;
    }

    /// <summary>
    /// Returns true when the enemy is invincible or out of health, or when the hit id is already
    /// recorded in the set for its weapon kind.
    /// </summary>
    protected override bool CheckBombIdAndInvincible (HitInfo info) {
        if (invincible || HealthValue <= 0) {
            return true;
        }

        // A hit id of -1 is never deduplicated, so those hits always pass this check.
        if (info.HitId == -1) {
            return false;
        }

        if (info.IsPrimary) {
            return m_PrimaryWeaponHitIds.ContainsKey (info.HitId);
        }

        return m_SecondayWeaponHitIds.ContainsKey (info.HitId);
    }

    /// <summary>
    /// Clearing m_PrevHitState stops a later OnFinishHit from replacing the provoke state.
    /// </summary>
    public override void StartProvoke () {
        base.StartProvoke ();

        m_PrevHitState = State.None;

        // Normal mode plays provokeClip; damaged mode plays damagedClip and refreshes the damaged
        // sprites.
        if (m_DamageState == DamageState.Normal) {
            if (m_AutoPlayProvokeClip) {
                SoundManager.Instance.PlayEffect (provokeClip);
            }
        } else {
            if (m_AutoPlayProvokeClip) {
                SoundManager.Instance.PlayEffect (damagedClip);
            }

            ChangeDamagedImage ();
        }
    }

    public virtual DamageState damagedState {
        get { return m_DamageState; }
    }

    /// <summary>
    /// Entering damaged mode plays the damaged explosion, sets the provoke state, swaps to
    /// damagedAnimatorController if it differs, and calls InitAttack.
    /// </summary>
    protected virtual void CheckAndSetDamagedMode () {
        if (IsDead ()) {
            return;
        }

        // HealthValue is compared with the damaged half of starting hp, so this triggers once when
        // remaining hp reaches half of starting hp. The Normal check stops it from repeating.
        if (m_DamageState == DamageState.Normal && HealthValue > 0 && HealthValue <= m_DamagedItemDropMaxHp) {
            m_DamageState = DamageState.Damaged;

            if (m_DamagedPointExplosion != null) {
                m_DamagedPointExplosion.StartExplosion ();
            }

            SetState (State.Provoke);

            if (damagedAnimatorController != null && m_Animator.runtimeAnimatorController != damagedAnimatorController) {
                StartCoroutine (ChangeAnimator (damagedAnimatorController));
            }

            InitAttack ();
        }
    }
}
