/*
 * Runs a boss enemy that alternates between a rolling charge and a spiral projectile attack,
 * behind a mask that breaks in stages. OnFinishIdle loads the roll count and enters BeforeAttack,
 * and OnFinishBeforeAttack enters Move. In Move, RollState steps through Prepare (counted by
 * OnLoopRollAnimation), Rolling (Update moves the boss until it passes a boundary) and PullBack,
 * then OnLanded sets Landed and restarts BeforeAttack while rolls remain. OnFinishMove leads to
 * Attack2, where both spiral emitters fire, and then back to Idle. While mask stages remain, hits
 * drain only the current stage; breaking the last stage triggers Provoke, and after that hits
 * reach the body.
 */
using AlteVoUtils;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Rendering;

public class Arma : EnemyObject {

    /// <summary>
    /// Sub-phases of the Move state. PostSetState resets this to None whenever the state is
    /// anything other than Move.
    /// </summary>
    enum RollState {
        None,
        Prepare,
        Rolling,
        PullBack,
        Landed
    }

    /// <summary>
    /// HP for each mask stage, indexed by maskBrokenIndex. OnValidate expects this to match the
    /// lengths of both sprite arrays and maskFragmentPositionArray.
    /// </summary>
    public int[] maskHpArray = new int[] { 7, 7, 7 };

    public AudioClip appearanceClicp;
    public AudioClip[] rollingClipArray;

    public Transform attackPositionTransform;

    public SpiralProjectiles spiralProjectiles;
    public SpiralProjectiles spiralProjectilesRandom;
    float m_ProjectileStartAngle = 90;
    /// <summary>
    /// Seconds before StopBlinkShieldColor restores the body material after StartShieldColor.
    /// </summary>
    float m_ShieldColorDuration = 0.4f;

    public Collider2D[] maskCollierArray;
    public ArmaRollingCollier rollingCollier;
    public ArmaShieldObject shieldColliderObject;

    [Header ("attack1 rolling")]
    public float speed_Damaged = 25;
    /// <summary>
    /// Number of OnLoopRollAnimation calls during Prepare before the roll actually starts moving.
    /// </summary>
    public int prepareRollingCount = 16;

    /// <summary>
    /// Update reads max y and min x from the top-left transform, and min y and max x from the
    /// bottom-right one.
    /// </summary>
    public Transform moveBoundaryTopLeft;
    public Transform moveBoundaryButtomRight;

    public float pullbackSpeed = 3;

    /// <summary>
    /// Rolls per attack cycle; OnFinishIdle copies it into m_RollingCount.
    /// </summary>
    public int rollingCount = 1;
    /// <summary>
    /// Size of the ring of bullets fired when a roll reaches a boundary.
    /// </summary>
    public int wallHitBulletCount = 12;
    public float wallHitBulletSpeed = 2;

    public GameObject rollTrailObject;

    public ShieldFragmentGroup maskFragmentGroup;
    public Transform[] maskFragmentPositionArray;

    public SpriteRenderer[] mask1SpriteRedererArray;
    public SpriteRenderer mask2SpriteRederer;

    public Sprite[] mark1SpriteArray;
    public Sprite[] mark2SpriteArray;

    RollState m_RollState;

    Material m_ShieldMaterial;

    [Header ("attack2 projectile")]
    public float projectileSpeed = 4;
    public float projectileSpeed_Damaged = 4;
    public float projectileInterval = 0.15f;
    public float projectileInterval_Damaged = 0.12f;
    public float projectileAngleSpeed = 16;
    public float projectileAngleSpeed_Damaged = 16;

    public int parallelFireCount = 3;
    public int parallelFireCount_Damaged = 4;
    public float parallelFireDecreaseSpeedPer = 0.2f;

    public CircleProjectiles circleProjectile;

    /// <summary>
    /// Normalized XY direction toward the player, fixed once in StartMove; the pullback moves along
    /// its negative.
    /// </summary>
    Vector3 rollTargetDirection;
    /// <summary>
    /// Fraction of the current Attack2 loop saved by CanChangeHitState so that StartAttack2 can
    /// resume from that point.
    /// </summary>
    float m_Attack2AnimationTime;

    int m_PrepareRollingCount;

    int m_RollingCount;

    /// <summary>
    /// Chooses the normal or damaged speed and spiral parameters from m_DamageState. Both spiral
    /// emitters always receive identical settings, and the wall-hit ring is configured with
    /// wallHitBulletSpeed and wallHitBulletCount.
    /// </summary>
    protected override void InitAttack() {
        base.InitAttack();
        if (m_DamageState == DamageState.Normal) {
            m_Speed = speed;

            spiralProjectiles.Init(attackPositionTransform, projectileSpeed, projectileInterval, m_ProjectileStartAngle, projectileAngleSpeed, 0);
            spiralProjectiles.SetParallelFireValue(parallelFireCount, parallelFireDecreaseSpeedPer);

            spiralProjectilesRandom.Init(attackPositionTransform, projectileSpeed, projectileInterval, m_ProjectileStartAngle, projectileAngleSpeed, 0);
            spiralProjectilesRandom.SetParallelFireValue(parallelFireCount, parallelFireDecreaseSpeedPer);
        } else {
            m_Speed = speed_Damaged;
            spiralProjectiles.Init(attackPositionTransform, projectileSpeed_Damaged, projectileInterval_Damaged, m_ProjectileStartAngle, projectileAngleSpeed_Damaged, 0);
            spiralProjectiles.SetParallelFireValue(parallelFireCount_Damaged, parallelFireDecreaseSpeedPer);

            spiralProjectilesRandom.Init(attackPositionTransform, projectileSpeed_Damaged, projectileInterval_Damaged, m_ProjectileStartAngle, projectileAngleSpeed_Damaged, 0);
            spiralProjectilesRandom.SetParallelFireValue(parallelFireCount_Damaged, parallelFireDecreaseSpeedPer);
        }

        if (circleProjectile != null) {
            circleProjectile.Init(attackPositionTransform, wallHitBulletSpeed, wallHitBulletCount, 0, 0, 0, true);
        }
    }

    /// <summary>
    /// HP left in the current mask stage; it is reloaded in full whenever the stage index changes.
    /// </summary>
    int m_MaskHp;

    /// <summary>
    /// -1 means no stage has been applied yet. Init resets it to -1 before assigning 0, so the
    /// setter's equality guard does not skip the first stage.
    /// </summary>
    int m_MaskBrokenIndex = -1;
    int maskBrokenIndex {
        get {
            return m_MaskBrokenIndex;
        }
        // With three sprites, values 0 to 2 show that stage's sprites and load its HP. Value 3
        // ends mask mode, hides the mask renderers and sends the boss to Provoke. Assigning the
        // current value again does nothing.
        set {
            if (m_MaskBrokenIndex == value) return;

            m_IsMaskMode = value < mark1SpriteArray.Length;
            m_MaskBrokenIndex = value;

            if (m_IsMaskMode) {
                for (int i = 0; i < mask1SpriteRedererArray.Length; i++) {
                    mask1SpriteRedererArray[i].sprite = mark1SpriteArray[value];
                }
                mask2SpriteRederer.sprite = mark2SpriteArray[value];
                m_MaskHp = maskHpArray[value];
            }

            // Equality is reached only once, when the last stage breaks, because OnHit increments
            // the index only while mask mode is on.
            if (value == mark1SpriteArray.Length) {
                SetState(State.Provoke, false);
            }

            for (int i = 0; i < mask1SpriteRedererArray.Length; i++) {
                mask1SpriteRedererArray[i].enabled = m_IsMaskMode;
            }
            mask2SpriteRederer.enabled = m_IsMaskMode;
            SetCollidersActive();
        }
    }

    bool m_IsMaskMode = false;

    /// <summary>
    /// On every loop except during PullBack, this shakes the camera and restarts the current
    /// animation from time 0. During Prepare each call is counted: with prepareRollingCount 16, the
    /// 16th call switches to Rolling and shows the trail.
    /// </summary>
    public void OnLoopRollAnimation() {
        if (m_RollState != RollState.PullBack) {
            SceneSingleton<CameraManager>.Instance.Shake(1.0f, k_DieDropItemInterval, 0.017f, true);
            m_Animator.Play(0, 0, 0);
        }
        if (m_RollState == RollState.Prepare) {
            if (++m_PrepareRollingCount >= prepareRollingCount) {
                m_RollState = RollState.Rolling;
                // The trail is turned 90 degrees past the angle of the roll direction, around the
                // z axis.
                rollTrailObject.transform.rotation =
                  Quaternion.AngleAxis(Utils.DirectionToAngle(rollTargetDirection) + 90, Vector3.forward);
                rollTrailObject.SetActive(true);

                // Play Rolling Sound
                if (rollingClipArray.Length == 5)
                    SoundManager.Instance.PlayEffect(rollingClipArray[2]);
            }
        }
    }

    /// <summary>
    /// Ends the invincibility that StartProvoke turned on.
    /// </summary>
    public override void OnFinishProvoke() {
        base.OnFinishProvoke();

        invincible = false;

        SetState(State.Idle, false);
    }

    /// <summary>
    /// Index 0 plays attack2Clip; any other value plays afterAttack2Clip.
    /// </summary>
    public void OnPlayAttack2Sound(int index) {
        if (index == 0)
            SoundManager.Instance.PlayEffect(attack2Clip);
        else
            SoundManager.Instance.PlayEffect(afterAttack2Clip);
    }

    public override void WakeUp() {
        base.WakeUp();
        SetState(State.Provoke, false);
    }


    private void BlinkShieldColor() {
        CancelInvoke("SetBaseNormalColor");
        SetShieldColor();
    }

    /// <summary>
    /// Turns off every hit collider so a dying boss can no longer be hit.
    /// </summary>
    void DeactiveAllColliers() {
        shieldColliderObject.gameObject.SetActive(false);
        DeactiveRollingCollider();
        for (int i = 0; i < maskCollierArray.Length; i++) {
            maskCollierArray[i].enabled = false;
        }
    }

    /// <summary>
    /// Returns false in each branch except the last. During Prepare, Rolling or PullBack, the hit
    /// goes to the shield effect only. In mask mode, damage lowers only the stage HP: with HP 7 and
    /// hits of 3, the values go 4, 1, -2 and the stage breaks, and the overflow is dropped because
    /// the next stage reloads at full HP. Only without a roll or mask does base handling damage the
    /// body.
    /// </summary>
    public override bool OnHit(HitInfo info) {
        if (m_RollState == RollState.Prepare ||
                 m_RollState == RollState.Rolling ||
                 m_RollState == RollState.PullBack) {
            shieldColliderObject.OnHit(info);
            return false;
        }
        if (m_IsMaskMode) {
            if (!IsHit(info)) return false;
            m_MaskHp -= info.Damage;
            if (info.IsContinuous) {
                StartCoroutine(BlinkContinousHitColor());
            } else {
                StartCoroutine(BlinkHitColor());
            }
            if (m_MaskHp <= 0) {
                // Fragments fly from the broken stage's position, along its normalized local
                // offset, at 1.5 times the hit speed. This must run before the increment so it
                // uses the stage that just broke.
                maskFragmentGroup.Init(maskFragmentPositionArray[maskBrokenIndex].position,
                  Utils.NormalizeXY(maskFragmentPositionArray[maskBrokenIndex].localPosition),
                  info.speed * 1.5f);
                maskBrokenIndex++;
            }
            return false;
        }
        return base.OnHit(info);
    }

    /// <summary>
    /// Acts only in Move. Prepare holds still, Rolling advances until a boundary is crossed, and
    /// PullBack drifts backward until OnLanded ends it.
    /// </summary>
    protected override void Update() {
        base.Update();

        if (m_State == State.Move) {
            if (m_RollState == RollState.Prepare) {
                return;
            } else if (m_RollState == RollState.Rolling) {
                // Each axis is checked only against the boundary it is heading toward, so a boss
                // that starts beyond the opposite boundary keeps rolling.
                if (
                    (rollTargetDirection.y > 0 && transform.position.y > moveBoundaryTopLeft.position.y) ||
                    (rollTargetDirection.y < 0 && transform.position.y < moveBoundaryButtomRight.position.y) ||
                    (rollTargetDirection.x < 0 && transform.position.x < moveBoundaryTopLeft.position.x) ||
                    (rollTargetDirection.x > 0 && transform.position.x > moveBoundaryButtomRight.position.x)
                    ) {
                    // Leaving Rolling drops the rolling collider and fires the wall-hit ring once,
                    // so each roll hits the wall only once.
                    m_RollState = RollState.PullBack;
                    rollTrailObject.SetActive(false);
                    DeactiveRollingCollider();
                    OnCameraShakeHard(0.5f);
                    if (circleProjectile != null) {
                        circleProjectile.AttackOneShot(wallHitBulletCount);
                    }
                    if (rollingClipArray.Length == 5)
                        SoundManager.Instance.PlayEffect(rollingClipArray[3]);
                    return;
                }
                // Moves in local space at m_Speed units per second along the fixed direction.
                transform.Translate(rollTargetDirection * m_Speed * Time.deltaTime);
            }
            else if (m_RollState == RollState.PullBack) {
                transform.Translate(rollTargetDirection * -pullbackSpeed * Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// While rolling, only the rolling trigger is live; the shield and mask colliders are off.
    /// </summary>
    void ActiveRollingCollider() {
        rollingCollier.gameObject.SetActive(true);
        shieldColliderObject.gameObject.SetActive(false);
        for (int i = 0; i < maskCollierArray.Length; i++) {
            maskCollierArray[i].enabled = false;
        }
    }

    /// <summary>
    /// Goes to Attack2 unless the player is dead, in which case it idles.
    /// </summary>
    public override void OnFinishMove() {
        if (IsDead()) return;

        if (m_Player.isDead) {
            SetState(State.Idle, false);
        } else {
            SetState(State.Attack2, false);
        }
    }

    void DeactiveRollingCollider() {
        rollingCollier.gameObject.SetActive(false);
    }

    /// <summary>
    /// Ignored outside PullBack, so each roll can land only once. With rollingCount 3, the first
    /// two landings bring the count to 2 and then 1 and restart BeforeAttack; the third brings it
    /// to 0 and starts no new roll.
    /// </summary>
    public void OnLanded() {
        if (m_RollState != RollState.PullBack) return;

        SetCollidersActive();
        OnCameraShake(0.4f);
        m_RollState = RollState.Landed;

        // Play Landed Sound
        if (rollingClipArray.Length == 5)
            SoundManager.Instance.PlayEffect(rollingClipArray[4]);

        if (--m_RollingCount > 0) {
            SetState(State.BeforeAttack, false);
        }
    }

    /// <summary>
    /// Stops both spiral emitters before returning to Idle.
    /// </summary>
    public override void OnFinishAttack2() {
        if (IsDead()) return;

        base.OnFinishAttack2();
        OnStopProjectile();
        SetState(State.Idle, false);
    }

    /// <summary>
    /// 0 plays the appearance clip; any other value plays the damaged clip.
    /// </summary>
    public void OnStartProvokeClip(int isDamaged) {
        if (isDamaged == 0)
            SoundManager.Instance.PlayEffect(appearanceClicp);
        else
            SoundManager.Instance.PlayEffect(damagedClip);
    }

    public void OnPlayRollingReadySound() {
        if (rollingClipArray.Length == 5)
            SoundManager.Instance.PlayEffect(rollingClipArray[0]);
    }

    /// <summary>
    /// Aims once, at the player's position at this moment; the roll does not follow the player
    /// afterwards. It also sets the animator's eight-direction facing.
    /// </summary>
    protected override void StartMove() {
        base.StartMove();
        m_RollState = RollState.Prepare;
        m_PrepareRollingCount = 0;
        rollTargetDirection = Utils.NormalizeXY(m_Player.transform.position - transform.position);
        Utils.SetAnimatorMoveXYByDegree8Direction(m_Animator, Utils.DirectionToAngle(rollTargetDirection));

        ActiveRollingCollider();
    }

    /// <summary>
    /// Each call schedules another restore, so a burst of shield hits queues several Invoke calls.
    /// </summary>
    public void StartShieldColor() {
        Invoke("StopBlinkShieldColor", m_ShieldColorDuration);
        BlinkShieldColor();
    }

    /// <summary>
    /// Stops projectiles and disables all colliders before the solid-colour fade starts.
    /// </summary>
    protected override void StartDie() {
        base.StartDie();
        OnStopProjectile();
        DeactiveAllColliers();
        StartCoroutine(ChangeToSolid());
    }

    protected override void Awake() {
        base.Awake();
        // Creates a new material for each instance, so the shield tint is not shared with other
        // renderers that use the shader.
        m_ShieldMaterial = new Material(Shader.Find("EasySprite2D/ColorRGB_EasyS2D"));
    }

    public void OnStartProjectile() {
        spiralProjectiles.StartFire();
        spiralProjectilesRandom.StartFire();
    }

    /// <summary>
    /// A hit reaction is allowed only from Idle or Attack2. From Attack2, the fractional part of
    /// normalizedTime is kept (2.35 becomes 0.35); the reset to 0 first makes every other path
    /// restart Attack2 from the beginning.
    /// </summary>
    protected override bool CanChangeHitState() {
        m_Attack2AnimationTime = 0;
        if (m_State == State.Idle) {
            return true;
        } else if (m_State == State.Attack2) {
            var stateInfo = m_Animator.GetCurrentAnimatorStateInfo(0);
            m_Attack2AnimationTime = stateInfo.normalizedTime % 1;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Editor check that logs errors for mismatched mask arrays, projectile intervals below 0.033
    /// and a rolling clip array that is missing or not exactly 5 long.
    /// </summary>
    protected override void OnValidate() {
        base.OnValidate();
        if (mark1SpriteArray.Length != maskHpArray.Length ||
            mark2SpriteArray.Length != maskHpArray.Length ||
            maskFragmentPositionArray.Length != maskHpArray.Length) {
            Debug.LogError("Must Be mark1SpriteArray.Length == mark2SpriteArray.Length == maskHpArray.Length == maskFragmentPositionArray.Length");
        }
        if (projectileInterval < 0.033f) {
            Debug.LogError("Must Be projectileInterval >= 0.33");
        }
        if (projectileInterval_Damaged < 0.033f) {
            Debug.LogError("Must Be projectileInterval_Damaged >= 0.33");
        }
        if (rollingClipArray == null || rollingClipArray.Length != 5) {
            Debug.LogError("Must Be rollingClipArray Lengh is 5");
        }
    }

    protected override void StartAttack2() {
        m_Animator.Play(MetaData.Attack2, 0, m_Attack2AnimationTime);
        m_Attack2AnimationTime = 0;
    }

    /// <summary>
    /// A new roll cycle starts only while the stage is playing and the player is alive; otherwise
    /// the boss stays idle.
    /// </summary>
    public override void OnFinishIdle() {
        base.OnFinishIdle();
        if (SceneSingleton<StageManager>.Instance.isPlaying
          && !m_Player.IsDead()) {
            m_RollingCount = rollingCount;
            SetState(State.BeforeAttack, false);
        }
    }

    /// <summary>
    /// In mask mode, the hit flash goes to the mask renderers instead of the body.
    /// </summary>
    protected override void SetHitColor() {
        if (m_IsMaskMode) {
            for (int i = 0; i < mask1SpriteRedererArray.Length; i++) {
                mask1SpriteRedererArray[i].sharedMaterial = m_HitMaterial;
                mask1SpriteRedererArray[i].sharedMaterial.SetFloat("_Alpha", 0f);
                mask1SpriteRedererArray[i].sharedMaterial.SetFloat("_ColorR", 1f);
                mask1SpriteRedererArray[i].sharedMaterial.SetFloat("_ColorG", 1f);
                mask1SpriteRedererArray[i].sharedMaterial.SetFloat("_ColorB", 1f);
            }
            mask2SpriteRederer.sharedMaterial = m_HitMaterial;
            mask2SpriteRederer.sharedMaterial.SetFloat("_Alpha", 0f);
            mask2SpriteRederer.sharedMaterial.SetFloat("_ColorR", 1f);
            mask2SpriteRederer.sharedMaterial.SetFloat("_ColorG", 1f);
            mask2SpriteRederer.sharedMaterial.SetFloat("_ColorB", 1f);
        } else {
            base.SetHitColor();
        }
    }

    protected override void SetNormalColor() {
        if (m_IsMaskMode) {
            for (int i = 0; i < mask1SpriteRedererArray.Length; i++) {
                mask1SpriteRedererArray[i].color = Color.white;
                mask1SpriteRedererArray[i].sharedMaterial = m_DefaultMaterial;
            }
            mask2SpriteRederer.color = Color.white;
            mask2SpriteRederer.sharedMaterial = m_DefaultMaterial;
        } else {
            base.SetNormalColor();
        }
    }

    protected override void SetContinousHitColor() {
        if (m_IsMaskMode) {
            for (int i = 0; i < mask1SpriteRedererArray.Length; i++) {
                mask1SpriteRedererArray[i].color = Color.red;
            }
            mask2SpriteRederer.color = Color.red;
        } else {
            base.SetContinousHitColor();
        }
    }

    public void OnStopProjectile() {
        spiralProjectiles.StopFire();
        spiralProjectilesRandom.StopFire();
    }

    void SetBaseNormalColor() {
        base.SetNormalColor();
    }

    void StopBlinkShieldColor() {
        CancelInvoke("BlinkShieldColor");
        CancelInvoke("SetBaseNormalColor");
        SetBaseNormalColor();
    }

    /// <summary>
    /// Gives every body renderer the shield material and sets its alpha and colour channels.
    /// </summary>
    void SetShieldColor() {
        for (int i = 0; i < m_BodySpriteRendererArray.Length; i++) {
            m_BodySpriteRendererArray[i].sharedMaterial = m_ShieldMaterial;
            m_BodySpriteRendererArray[i].sharedMaterial.SetFloat("_Alpha", 0f);
            m_BodySpriteRendererArray[i].sharedMaterial.SetFloat("_ColorR", 0f);
            m_BodySpriteRendererArray[i].sharedMaterial.SetFloat("_ColorG", 0.5f);
            m_BodySpriteRendererArray[i].sharedMaterial.SetFloat("_ColorB", 0.5f);
        }
    }

    /// <summary>
    /// The standing collider set: rolling trigger off, shield and mask colliders on.
    /// </summary>
    private void SetCollidersActive() {
        DeactiveRollingCollider();
        shieldColliderObject.gameObject.SetActive(true);
        for (int i = 0; i < maskCollierArray.Length; i++) {
            maskCollierArray[i].enabled = true;
        }
    }

    /// <summary>
    /// Keeps the boss invincible until OnFinishProvoke. The special appearance trigger is used only
    /// in the Normal damage state after every mask stage has broken; otherwise the base provoke
    /// runs.
    /// </summary>
    public override void StartProvoke() {
        invincible = true;
        OnStopProjectile();
        SetCollidersActive();
        if (m_DamageState == DamageState.Normal &&
          m_MaskBrokenIndex == mark1SpriteArray.Length) {
            m_Animator.SetTrigger(MetaData.animTriggerAppearanceArma);
        } else {
            base.StartProvoke();
        }
    }

    protected override void PostSetState() {
        base.PostSetState();
        if (m_State != State.Move) {
            m_RollState = RollState.None;
            rollTrailObject.SetActive(false);
        }
    }

    /// <summary>
    /// Enters Move, which runs StartMove and begins the roll preparation.
    /// </summary>
    public override void OnFinishBeforeAttack() {
        if (IsDead()) return;

        base.OnFinishBeforeAttack();
        SetState(State.Move, false);
        // Play Rolling Sound
        if (rollingClipArray.Length == 5)
            SoundManager.Instance.PlayEffect(rollingClipArray[1]);
    }

    /// <summary>
    /// Mask mode is cleared before base.Init. Setting the index to -1 and then 0 makes the setter
    /// reload the first mask stage's sprites, HP and colliders.
    /// </summary>
    public override void Init() {
        m_IsMaskMode = false;
        base.Init();
        m_ItemDropHeight = 0.8f;
        m_ItemDropSpeed = 5.5f;
        InitAttack();
        OnStopProjectile();
        spiralProjectiles.RemoveAllProjectile();
        spiralProjectilesRandom.RemoveAllProjectile();
        m_Attack2AnimationTime = 0;
        m_MaskBrokenIndex = -1;
        maskBrokenIndex = 0;
    }

    /// <summary>
    /// While the boss is alive, touching the player pushes the player back away from the boss's
    /// position.
    /// </summary>
    void OnCollisionEnter2D(Collision2D coll) {
        if (coll.gameObject.CompareTag("Player")) {
            if (!IsDead()) {
                m_Player.StartPullBack(transform.position);
            }
            return;
        }
    }
}
