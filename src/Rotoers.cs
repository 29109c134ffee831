/*
 * A boss enemy that plays a configurable list of attack patterns in order and repeats the list.
 * CheckNextPattern picks the next entry, stores it in m_ReservedAttackPattern and switches the
 * animation state. Public callbacks (OnStartAction, OnFireBullet, OnFinishAttack, OnFinishAttack2,
 * OnFinishIdle, OnFinishProvoke) then spawn that pattern's projectiles and move on to the next
 * pattern. InitAttack sets up every spawner with Normal or Damaged values based on m_DamageState.
 * Timed idle entries count down in Update, and provoking or dying stops every spawner.
 */
using UnityEngine;
using System.Collections;

public class Rotoers : EnemyObject {

  /// <summary>
  /// Attack entries map one-to-one to the SpawnAttack methods. Idle2Sec and Idle5Sec pause for a
  /// timed wait, and None means no pattern is reserved.
  /// </summary>
  public enum AttackPattern {
    Attack1_ArmUp,
    Attack2_FollowArm,
    Attack3_ArmWhip,
    Attack4_CircleArm,
    Attack5BallProjectile,
    Attack6_Tentacle,
    Attack7_BlackTentacle,
    Attack8_InkBall,
    Idle2Sec,
    Idle5Sec,
    None
  }

  [Header("Rotoers")]
  public ObjectPool objectPool;
  public GameObject rotoersArmObject;
  /// <summary>
  /// When true, ChangeToSolid switches to State.Solid after death; otherwise it deactivates
  /// bodyTransform.
  /// </summary>
  public bool useDieAnimation;
  public float bulletSpeed = 0.7f;
  /// <summary>
  /// Spacing between neighbouring bullets in the fan that FireBullet builds around -90.
  /// </summary>
  public float bulletAngleGap = 15;
  public int bulletCount = 5;
  /// <summary>
  /// Every *_Damaged field is used when m_DamageState is not Normal, either through InitAttack or
  /// through the direct checks in FireBullet and SpawnAttack8.
  /// </summary>
  public int bulletCount_Damaged = 6;
  /// <summary>
  /// Played in array order; m_AttackIndex wraps to 0 after the last entry.
  /// </summary>
  public AttackPattern[] attackPattern = new AttackPattern[0];
  public int attack1ArmCount = 3;
  public int attack1ArmCount_Damaged = 3;
  /// <summary>
  /// The same radius is passed in both damage states.
  /// </summary>
  public float attack1Radius = 3f;
  public float attack1Interval = 0.4f;
  public float attack1Interval_Damaged = 0.3f;
  /// <summary>
  /// SpawnAttack2 gives the first arm time1/speed1 with flag true and the second arm time2/speed2
  /// with flag false.
  /// </summary>
  public float attack2FollowTime1 = 4f;
  public float attack2FollowTime2 = 5.5f;
  public float attack2FollowSpeed1 = 1.45f;
  public float attack2FollowSpeed2 = 1f;
  public int attack3ArmCount = 2;
  public int attack3ArmCount_Damaged = 2;
  public float attack3Interval = 0.5f;
  public float attack3Interval_Damaged = 0.5f;
  public int attack4ArmCount = 2;
  public int attack4ArmCount_Damaged = 2;
  public float attack4Interval = 0.3f;
  public float attack4Interval_Damaged = 0.2f;
  public float attack5Speed = 2f;
  public float attack5Speed_Damaged = 2f;
  public int attack5BounceCount = 3;
  public int attack5BounceCount_Damaged = 4;
  public int attack6TentacleMaxCount = 4;
  public int attack6TentacleMaxCount_Damaged = 5;
  public float attack6TentacleSpawnInterval = 0.3f;
  public int attack7BlackTentacleMaxCount = 4;
  public int attack7BlackTentacleMaxCount_Damaged = 5;
  public float attack7BlackTentacleSpawnInterval = 0.3f;
  public int attack8InkCount = 3;
  public int attack8InkCount_Damaged = 4;
  public float attack8InkSpeed = 1f;
  public float attack8InkSpeed_Damaged = 1.2f;
  public float attack8InkAngleGap = 0.3f;
  /// <summary>
  /// Each ink ball gets its own random life distance between this minimum and
  /// attack8InkMaxLifeDistance.
  /// </summary>
  public float attack8InkMinLifeDistance = 1.5f;
  public float attack8InkMaxLifeDistance = 4f;

  [Header("Common Bullet")]
  public Transform bulletPosition;
  public LinearProjectiles bulletProjectiles;

  [Header("Attacak1 Arm Up")]
  public bool attack1WithBullet;
  public RandomInsideRotoersArmSpawner randomInsideRotoersArmSpanwer;

  [Header("Attacak2 follow Arm")]
  public Transform attack2TopLeftPosition;
  public Transform attack2BottomRightPosition;

  [Header("Attacak3 Arm Whip")]
  public RotoersSideArmSpanwer rotoersSideArmSpawnerForAttack3;

  [Header("Attacak4 Arm Circle Attack")]
  public bool attack4WithBullet;
  public RotoersSideArmSpanwer rotoersSideArmSpawnerForAttack4;

  [Header("Attacak5 Ball Projectile")]
  public RotoersBallSpawner rotoersBallProjectileSpawner;

  [Header("Attacak6 Tentacle Spawn")]
  public RotoersTentacleSpawner rotoersTentacleSpawner;

  [Header("Attacak7 Black Tentacle Spawn")]
  public RotoersTentacleSpawner rotoersBlackTentacleSpawner;

  [Header("Attacak8 Ink Projectile")]
  public Transform attack8IntStartPosition;
  public LinearProjectiles linearProjectiles;

  /// <summary>
  /// Two-step gate: the start dialogue proceeds on the second of OnFinishStageStartDialogue and
  /// OnFinishBeforeIdle, whichever comes last. The first call only sets this flag.
  /// </summary>
  bool m_IsReadyStartStageDialogue;
  /// <summary>
  /// Incremented after every selection, idle entries included.
  /// </summary>
  uint m_AttackIndex;
  AttackPattern m_ReservedAttackPattern = AttackPattern.None;
  /// <summary>
  /// Seconds left in a timed idle. CheckNextPattern resets it to 0 for non-idle patterns, and
  /// OnFinishIdle relies on that zero.
  /// </summary>
  float m_RemainIdleTime;
  public AttackPattern reservedAttackPattern {
    get {
      return m_ReservedAttackPattern;
    }
  }

  /// <summary>
  /// Hides the HP bar until WakeUp. The pool is reset and projectiles are stopped before InitAttack
  /// reconfigures the spawners.
  /// </summary>
  public override void Init() {
    base.Init();

    SceneSingleton<StageManager>.Instance.hpBar.SetAlpha(0f);

    m_ItemDropHeight = 3f;
    m_ItemDropMaxAngle = 290f;
    m_ItemDropMinAngle = 250f;
    m_ItemDropSpeed = 20f;

    m_IsReadyStartStageDialogue = false;
    m_ShowHitExplosion = false;
    StopAllProjectiles();
    objectPool.Reset();
    m_AttackIndex = 0;
    m_ReservedAttackPattern = AttackPattern.None;
    InitAttack();
  }

  /// <summary>
  /// Only Attack1 and Attack4 fire bullets, and only with their bullet flags set. These are the
  /// same cases that CheckNextPattern sends through State.Attack2.
  /// </summary>
  public void OnFireBullet() {
    switch (m_ReservedAttackPattern) {
    case AttackPattern.Attack1_ArmUp:
      if (attack1WithBullet)
        FireBullet();
      break;
    case AttackPattern.Attack2_FollowArm:
      break;
    case AttackPattern.Attack3_ArmWhip:
      break;
    case AttackPattern.Attack4_CircleArm:
      if (attack4WithBullet)
        FireBullet();
      break;
    case AttackPattern.Attack5BallProjectile:
      break;
    case AttackPattern.Attack6_Tentacle:
      break;
    case AttackPattern.Attack7_BlackTentacle:
      break;
    case AttackPattern.Attack8_InkBall:
      break;
    }
  }

  /// <summary>
  /// On a retry (retryCount not 0) the dialogue goes ahead at once. On the first attempt it also
  /// waits for OnFinishBeforeIdle.
  /// </summary>
  public override void OnFinishStageStartDialogue() {
    if (m_IsReadyStartStageDialogue || SceneSingleton<StageManager>.Instance.retryCount != 0)
      base.OnFinishStageStartDialogue();
    else
      m_IsReadyStartStageDialogue = true;
  }
  #region Attack
  /// <summary>
  /// The default label shares the Damaged branch, so any state other than Normal gets the Damaged
  /// values. The bullet settings are the same in both branches.
  /// </summary>
  protected override void InitAttack() {
    base.InitAttack();

    switch (m_DamageState) {
    case DamageState.Normal:
      randomInsideRotoersArmSpanwer.Init(
        m_Player.transform, attack1ArmCount, attack1Radius, attack1Interval);
      rotoersSideArmSpawnerForAttack3.Init(
        m_Player.transform, attack3ArmCount, attack3Interval, State.Attack3);
      rotoersSideArmSpawnerForAttack4.Init(
        m_Player.transform, attack4ArmCount, attack4Interval, State.Attack4);
      rotoersBallProjectileSpawner.Init(attack5Speed, attack5BounceCount);
      rotoersTentacleSpawner.Init(attack6TentacleMaxCount, attack6TentacleSpawnInterval);
      rotoersBlackTentacleSpawner.Init(attack7BlackTentacleMaxCount, attack7BlackTentacleSpawnInterval);
      linearProjectiles.Init(attack8IntStartPosition, attack8InkSpeed, 0f, false);
      bulletProjectiles.Init(bulletPosition, bulletSpeed, 0f, true);
      break;
    default:
    case DamageState.Damaged:
      randomInsideRotoersArmSpanwer.Init(
        m_Player.transform, attack1ArmCount_Damaged, attack1Radius, attack1Interval_Damaged);
      rotoersSideArmSpawnerForAttack3.Init(
        m_Player.transform, attack3ArmCount_Damaged, attack3Interval_Damaged, State.Attack3);
      rotoersSideArmSpawnerForAttack4.Init(
        m_Player.transform, attack4ArmCount_Damaged, attack4Interval_Damaged, State.Attack4);
      rotoersBallProjectileSpawner.Init(attack5Speed_Damaged, attack5BounceCount_Damaged);
      rotoersTentacleSpawner.Init(attack6TentacleMaxCount_Damaged, attack6TentacleSpawnInterval);
      rotoersBlackTentacleSpawner.Init(attack7BlackTentacleMaxCount_Damaged, attack7BlackTentacleSpawnInterval);
      linearProjectiles.Init(attack8IntStartPosition, attack8InkSpeed_Damaged, 0f, false);
      bulletProjectiles.Init(bulletPosition, bulletSpeed, 0f, true);
      break;
    }
  }

  /// <summary>
  /// Hit reactions only interrupt the boss while it is idle, never during an attack or provoke.
  /// </summary>
  protected override bool CanChangeHitState() {
    if (m_State == State.Idle)
      return true;

    return false;
  }

  /// <summary>
  /// Does nothing once dead. If the stage is not playing or the player is dead, it reserves None
  /// and forces idle without advancing m_AttackIndex. Example: with [Attack1_ArmUp, Idle2Sec],
  /// calls pick Attack1_ArmUp (index becomes 1), then Idle2Sec (index 2), then wrap back to
  /// Attack1_ArmUp.
  /// </summary>
  void CheckNextPattern() {
    if (IsDead())
      return;
    m_RemainIdleTime = 0f;

    if (!SceneSingleton<StageManager>.Instance.isPlaying || m_Player.IsDead()) {
      m_ReservedAttackPattern = AttackPattern.None;
      SetState(State.Idle, true);
      return;
    }

    invincible = false;
    if (m_AttackIndex >= attackPattern.Length)
      m_AttackIndex = 0;

    switch (attackPattern[m_AttackIndex]) {
    case AttackPattern.Attack1_ArmUp:
      m_ReservedAttackPattern = AttackPattern.Attack1_ArmUp;
      // The bullet variant runs through State.Attack2, whose OnFinishAttack2 also calls
      // CheckNextPattern.
      if (attack1WithBullet)
        SetState(State.Attack2, false);
      else
        SetState(State.Attack, false);
      break;
    case AttackPattern.Attack2_FollowArm:
      m_ReservedAttackPattern = AttackPattern.Attack2_FollowArm;
      SetState(State.Attack, false);
      break;
    case AttackPattern.Attack3_ArmWhip:
      m_ReservedAttackPattern = AttackPattern.Attack3_ArmWhip;
      SetState(State.Attack, false);
      break;
    case AttackPattern.Attack4_CircleArm:
      m_ReservedAttackPattern = AttackPattern.Attack4_CircleArm;
      if (attack4WithBullet)
        SetState(State.Attack2, false);
      else
        SetState(State.Attack, false);
      break;
    case AttackPattern.Attack5BallProjectile:
      m_ReservedAttackPattern = AttackPattern.Attack5BallProjectile;
      SetState(State.Attack2, false);
      break;
    case AttackPattern.Attack6_Tentacle:
      m_ReservedAttackPattern = AttackPattern.Attack6_Tentacle;
      SetState(State.Attack, false);
      break;
    case AttackPattern.Attack7_BlackTentacle:
      m_ReservedAttackPattern = AttackPattern.Attack7_BlackTentacle;
      SetState(State.Attack, false);
      break;
    case AttackPattern.Attack8_InkBall:
      m_ReservedAttackPattern = AttackPattern.Attack8_InkBall;
      SetState(State.Attack2, false);
      break;
    case AttackPattern.Idle2Sec:
      m_ReservedAttackPattern = AttackPattern.Idle2Sec;
      // Update counts this down and picks the next pattern when it reaches zero.
      m_RemainIdleTime = 2f;
      SetState(State.Idle, false);
      break;
    case AttackPattern.Idle5Sec:
      m_ReservedAttackPattern = AttackPattern.Idle5Sec;
      m_RemainIdleTime = 5f;
      SetState(State.Idle, false);
      break;
    }
    m_AttackIndex++;
  }

  /// <summary>
  /// Called when the BeforeIdle state ends. It pairs with OnFinishStageStartDialogue through
  /// m_IsReadyStartStageDialogue.
  /// </summary>
  public void OnFinishBeforeIdle() {
    SetState(State.Idle, false);
    if (m_IsReadyStartStageDialogue)
      base.OnFinishStageStartDialogue();
    else
      m_IsReadyStartStageDialogue = true;
  }

  /// <summary>
  /// Shows the HP bar that Init hid, then enters provoke, which leads to the first attack.
  /// </summary>
  public override void WakeUp() {
    base.WakeUp();
    SceneSingleton<StageManager>.Instance.hpBar.SetAlpha(1f);
    SetState(State.Provoke, false);
  }

  void StopAllProjectiles() {
    randomInsideRotoersArmSpanwer.StopAttack();
    rotoersSideArmSpawnerForAttack3.StopAttack();
    rotoersSideArmSpawnerForAttack4.StopAttack();
    rotoersBallProjectileSpawner.StopFire();
    rotoersTentacleSpawner.StopSpawn();
    rotoersBlackTentacleSpawner.StopSpawn();
    linearProjectiles.StopFire();
    bulletProjectiles.StopFire();
  }

  /// <summary>
  /// Stops every spawner and removes live tentacles from both tentacle spawners before the delayed
  /// body change.
  /// </summary>
  protected override void StartDie() {
    base.StartDie();
    StopAllProjectiles();
    rotoersTentacleSpawner.KillEveryTentacle();
    rotoersBlackTentacleSpawner.KillEveryTentacle();
    StartCoroutine(ChangeToSolid());
  }

  /// <summary>
  /// Waits 8 seconds before changing the body, then 4 more seconds. Only an enemy of type Main then
  /// starts the clear dialogue.
  /// </summary>
  protected override IEnumerator ChangeToSolid() {
    yield return new WaitForSeconds(8f);
    if (useDieAnimation)
      SetState(State.Solid, false);
    else
      bodyTransform.gameObject.SetActive(false);
    yield return new WaitForSeconds(4f);
    if (m_EnemyType == EnemyType.Main)
      StartStageClearDialogue();
  }

  /// <summary>
  /// Invincible for the whole provoke. In the Damaged state the base behaviour is skipped, and the
  /// trigger and damaged sound are played here instead.
  /// </summary>
  public override void StartProvoke() {
    invincible = true;
    StopAllProjectiles();
    if (m_DamageState == DamageState.Normal) {
      base.StartProvoke();
    }
    else {
      m_Animator.SetTrigger(MetaData.Provoke);
      SoundManager.Instance.PlayEffect(damagedClip);
    }
  }

  /// <summary>
  /// Ends invincibility and starts the pattern cycle.
  /// </summary>
  public override void OnFinishProvoke() {
    base.OnFinishProvoke();
    invincible = false;
    CheckNextPattern();
  }

  public override void OnFinishIdle() {
    base.OnFinishIdle();
    // Timed idles are skipped here so that Update's countdown alone decides when they end.
    // CheckNextPattern leaves the time at 0 for every other case.
    if (m_ReservedAttackPattern == AttackPattern.None || m_RemainIdleTime == 0f)
      CheckNextPattern();
  }

  /// <summary>
  /// Spawns the reserved pattern's projectiles. Idle and None reserve nothing to spawn.
  /// </summary>
  public void OnStartAction() {
    switch (m_ReservedAttackPattern) {
    case AttackPattern.Attack1_ArmUp:
      SpawnAttack1();
      break;
    case AttackPattern.Attack2_FollowArm:
      SpawnAttack2();
      break;
    case AttackPattern.Attack3_ArmWhip:
      SpawnAttack3();
      break;
    case AttackPattern.Attack4_CircleArm:
      SpawnAttack4();
      break;
    case AttackPattern.Attack5BallProjectile:
      SpawnAttack5();
      break;
    case AttackPattern.Attack6_Tentacle:
      SpawnAttack6();
      break;
    case AttackPattern.Attack7_BlackTentacle:
      SpawnAttack7();
      break;
    case AttackPattern.Attack8_InkBall:
      SpawnAttack8();
      break;
    }
  }

  /// <summary>
  /// Only the first attempt plays BeforeIdle, whose end calls OnFinishBeforeIdle. Retries start
  /// straight in idle.
  /// </summary>
  protected override void SetInitAnimationState() {
    if (SceneSingleton<StageManager>.Instance.retryCount == 0)
      SetState(State.BeforeIdle, true);
    else
      SetState(State.Idle, true);
  }

  #region Spanw Projectiles
  void FireBullet() {
    int bulletCount = m_DamageState == DamageState.Normal ? this.bulletCount : bulletCount_Damaged;
    // Centres the fan on -90. Example: 5 bullets with a gap of 15 give a base of -90 - 4*15*0.5 =
    // -120, so the angles are -120, -105, -90, -75 and -60. With 6 bullets the base is -127.5.
    float baseAngle = -90f - (bulletCount - 1) * bulletAngleGap * 0.5f;

    for (int i = 0; i < bulletCount; ++i) {
      bulletProjectiles.StartFire(baseAngle + i * bulletAngleGap, 0f);
    }
  }

  void SpawnAttack1() {
    randomInsideRotoersArmSpanwer.AttackWithInterval();
  }

  /// <summary>
  /// Takes two arms from the pool by the prefab's name. Each arm gets its own follow time, speed
  /// and flag.
  /// </summary>
  void SpawnAttack2() {
    var obj = objectPool.GetObjectForType(rotoersArmObject.name);
    var arm = obj.GetComponent<RotoersArm>();
    arm.SetAttack(this, State.BeforeAttack2);
    arm.SetAttack2Value(attack2FollowTime1, attack2FollowSpeed1, true);
    obj = objectPool.GetObjectForType(rotoersArmObject.name);
    arm = obj.GetComponent<RotoersArm>();
    arm.SetAttack(this, State.BeforeAttack2);
    arm.SetAttack2Value(attack2FollowTime2, attack2FollowSpeed2, false);
  }

  void SpawnAttack3() {
    rotoersSideArmSpawnerForAttack3.AttackWithInterval();
  }

  void SpawnAttack4() {
    rotoersSideArmSpawnerForAttack4.AttackWithInterval();
  }

  void SpawnAttack5() {
    rotoersBallProjectileSpawner.StartFire();
  }

  void SpawnAttack6() {
    rotoersTentacleSpawner.StartSpawn();
  }

  void SpawnAttack7() {
    // Black tentacles come together with the ordinary tentacles.
    rotoersTentacleSpawner.StartSpawn();
    rotoersBlackTentacleSpawner.StartSpawn();
  }

  void SpawnAttack8() {
    int inkCount = m_DamageState == DamageState.Normal ? attack8InkCount : attack8InkCount_Damaged;
    // Same centring as FireBullet. Example: 3 inks with a gap of 0.3 give -90.3, -90 and -89.7.
    float baseAngle = -90f - (inkCount - 1) * attack8InkAngleGap * 0.5f;

    for (int i = 0; i < inkCount; ++i) {
      // SetValue runs before each StartFire, so every ink ball gets its own random life distance.
      linearProjectiles.SetValue(Random.Range(attack8InkMinLifeDistance, attack8InkMaxLifeDistance));
      linearProjectiles.StartFire(baseAngle + i * attack8InkAngleGap, 0f);
    }
  }
  #endregion

  protected override void StartAttack() {
    base.StartAttack();
  }

  public override void OnFinishAttack() {
    base.OnFinishAttack();
    CheckNextPattern();
  }

  protected override void StartAttack2() {
    base.StartAttack2();
  }

  public override void OnFinishAttack2() {
    base.OnFinishAttack2();
    CheckNextPattern();
  }
  #endregion

  #region Unity
  protected override void Awake() {
    base.Awake();
  }

  /// <summary>
  /// While the boss is alive, touching it pushes the player back from the boss's position.
  /// </summary>
  void OnCollisionEnter2D(Collision2D coll) {
    if (coll.gameObject.CompareTag("Player") && !IsDead())
      m_Player.StartPullBack(transform.position);
  }

  /// <summary>
  /// Runs the countdown for timed idle patterns. For Idle2Sec, CheckNextPattern fires on the first
  /// frame after about 2 seconds of accumulated deltaTime.
  /// </summary>
  protected override void Update() {

    base.Update();
    switch (m_ReservedAttackPattern) {
    case AttackPattern.Idle2Sec:
    case AttackPattern.Idle5Sec:
      m_RemainIdleTime -= Time.deltaTime;
      if (m_RemainIdleTime <= 0f) {
        CheckNextPattern();
      }
      break;
    }
  }
  #endregion
}
