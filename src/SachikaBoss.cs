/*
 * Runs a boss fight in three stages: a cat-triangle sub-wave started by StartPlay, a scripted
 * attack loop, and a death event. catSpawner reports the end of the waves through
 * OnFinishSubEnemyWaves, which leads into a dialogue. Once WakeUp is called, every finish callback
 * (idle, provoke, the four attacks, arrival at a Move target) calls ProgressPattern to step
 * through attackOrderArray. DamageState chooses between two sets of projectile parameters,
 * animations and effects. StartDie stops all emitters, then ChangeToSolid, the die dialogue and
 * the heart sequence run in that order before the stage-clear dialogue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SachikaBoss : EnemyObject {
	/// <summary>
	/// Script of 21 states that ProgressPattern cycles through. Move entries end when Update
	/// reaches the pointMove target; Idle and attack entries end through their finish callbacks.
	/// </summary>
	public MovingObject.State[] attackOrderArray = new MovingObject.State[] {
		MovingObject.State.Idle,
		MovingObject.State.Idle,
		MovingObject.State.Attack,
		MovingObject.State.Attack2,
		MovingObject.State.Idle,
		MovingObject.State.Idle,
		MovingObject.State.Move,
		MovingObject.State.Attack4,
		MovingObject.State.Idle,
		MovingObject.State.Idle,
		MovingObject.State.Move,
		MovingObject.State.Attack3,
		MovingObject.State.Attack,
		MovingObject.State.Idle,
		MovingObject.State.Idle,
		MovingObject.State.Move,
		MovingObject.State.Attack4,
		MovingObject.State.Idle,
		MovingObject.State.Idle,
		MovingObject.State.Move,
		MovingObject.State.Attack3
	};

	/// <summary>
	/// Init sets bgmNormal as the stage music, and OnFinishProvoke swaps in bgmDamaged.
	/// </summary>
	public AudioClip bgmNormal;
	public AudioClip bgmDamaged;
	public Transform attackPositionTransform;
	public PointMove pointMove;
	public CatSpawner catSpawner;
	public SachikaFinishHeart sachikaFinishHeart;

	/// <summary>
	/// Active from Init until StartDie.
	/// </summary>
	public GameObject playerObstacle;

	public ObjectPoolController objectPoolController;

	public SpriteRenderer magicCircleSpriteRenderer;
	/// <summary>
	/// Once m_IsDamagedMagicCircle is set, LateUpdate applies this sprite every frame, after
	/// base.LateUpdate.
	/// </summary>
	public Sprite damagedMagicCircleSprite;

	public GameObject damagedEffectObject;

	[Header("attack Curtain bullet")]
	public HansCurtainProjectiles curtainProjectilesLeft;
	public HansCurtainProjectiles curtainProjectilesRight;
	public float curtainSpawnInterval = 0.1f;
	/// <summary>
	/// The _Damaged variants are read by InitAttack whenever DamageState is not Normal.
	/// </summary>
	public float curtainSpawnInterval_Damaged = 0.1f;
	public int curtainSpawnCount = 10;
	public int curtainSpawnCount_Damaged = 10;
	/// <summary>
	/// Both fans start at -90, but their gaps are -4 and +4, so the left and right angles step in
	/// opposite directions.
	/// </summary>
	public float curtainFireLeftStartAngle = -90.0f;
	public float curtainFireLeftAngleGap = -4.0f;
	public float curtainFireRightStartAngle = -90.0f;
	public float curtainFireRightAngleGap = 4.0f;
	public float curtainBulletSpeed = 4.0f;
	public float curtainBulletSpeed_Damaged = 4.8f;
	public int curtainSubBulletCount = 2;
	public float curtainSubBulletAngle = 10.0f;

	/// <summary>
	/// OnStartRangeBullets fires one layer per entry in each of its two passes, and speed rises
	/// with the index.
	/// </summary>
	public GameObject[] rangeBulletArray;
	[Header("attack range color bullet")]
	public RangeProjectiles rangeProjectiles;
	public float rangeBulletMinSpeed = 1.0f;
	public float rangeBulletMinSpeed_Damaged = 1.2f;
	public float rangeBulletMaxSpeed = 2.5f;
	public float rangeBulletMaxSpeed_Damaged = 2.7f;
	public int rangeBulletCount = 5;
	public int rangeBulletCount_Damaged = 7;
	/// <summary>
	/// Subtracted from or added to the -90 start angle when the boss is more than 0.5 units off x =
	/// 0.
	/// </summary>
	public float rangeBulletAngle = 30.0f;
	public float rangeBulletRange = 90.0f;
	public float rangeBulletSpreadAngle = 5.0f;
	public Transform attackPosition_RangeProjectile;

	[Header("Big Circle bullet Group")]
	public ScatterProjectiles scatterProjectiles;
	public int circleBulletCount = 5;
	public int circleBulletCount_Damaged = 7;
	public float circleBulletSpeed = 1.8f;
	public float circleBulletRange = 60.0f;
	public float circleBulletInterval = 0.7f;
	/// <summary>
	/// InitAttack draws a lifetime between these bounds once per call, and that single value is
	/// passed to scatterProjectiles.
	/// </summary>
	public float circleBulletLifeTimeMin = 3.0f;
	public float circleBulletLifeTimeMax = 9.0f;

	/// <summary>
	/// Index of the next attackOrderArray entry. Init resets it to 0, and it wraps back to 0 after
	/// the last entry.
	/// </summary>
	private int m_AttackOrder;
	private int m_ContinousHitCount;
	private ShootingPlayer m_ShootingPlayer;

	/// <summary>
	/// True from the die dialogue until the heart sequence ends. While it is true, Update drifts
	/// the Solid boss toward the player.
	/// </summary>
	private bool m_IsEnemyDieEventScene = false;
	/// <summary>
	/// Set only by WakeUp. Until then OnFinishIdle keeps the boss idle instead of advancing the
	/// pattern.
	/// </summary>
	private bool m_IsAttackSachika = false;
	private bool m_IsDamagedMagicCircle = false;

	/// <summary>
	/// At Solid the boss sits 2 units below its original position and the player 1.5 below the
	/// boss, which is 3.5 below the original. The boss then drifts at 0.5 units per second.
	/// </summary>
	private const float k_SolidOffsetPositionY = 2.0f;
	private const float k_SolidPlayerDistanceY = 1.5f;
	private const float k_SolidMoveSpeed = 0.5f;

	public override void StartPlay() {
		base.StartPlay();
		// The boss stays invincible during the sub-waves; StartProvoke and OnFinishProvoke toggle
		// this flag later.
		invincible = true;
		StartSubEnemyWaves();
	}

	public override void Init() {
		base.Init();
		sachikaFinishHeart.Init();

		playerObstacle.SetActive(true);

		// The boss is parked 10 units above its original position. FinishSubEnemyWaves brings it
		// back, and AfterFinishHeart parks it there again.
		transform.position = new Vector3(m_OriginalPosition.x, m_OriginalPosition.y + 10.0f);
		if (m_ShootingPlayer == null) {
			m_ShootingPlayer = m_PlayerObject.GetComponent<ShootingPlayer>();
		}
		m_ShootingPlayer.emoticonObject.SetActive(false);

		m_ContinousHitCount = 0;
		m_AttackOrder = 0;
		m_IsEnemyDieEventScene = false;
		m_IsAttackSachika = false;
		m_IsDamagedMagicCircle = false;

		// Resets the pool and emitters and registers the sub-wave callback with catSpawner, so a
		// restart begins with no leftover bullets.
		objectPoolController.Reset();
		InitAttack();
		pointMove.Init(0);
		catSpawner.Init(OnFinishSubEnemyWaves);
		StopAllProjectiles();

		SceneSingleton<StageManager>.Instance.stageBgmClip = bgmNormal;
	}

	protected override void InitAttack() {
		base.InitAttack();

		if (m_DamageState == DamageState.Normal) {
			m_Speed = speed;

			curtainProjectilesLeft.Init(
				curtainSpawnInterval,
				curtainSpawnCount,
				curtainFireLeftStartAngle,
				curtainFireLeftAngleGap,
				curtainBulletSpeed,
				0.0f,
				curtainSubBulletCount,
				curtainSubBulletAngle
			);

			curtainProjectilesRight.Init(
				curtainSpawnInterval,
				curtainSpawnCount,
				curtainFireRightStartAngle,
				curtainFireRightAngleGap,
				curtainBulletSpeed,
				0.0f,
				curtainSubBulletCount,
				curtainSubBulletAngle
			);

			// In both branches the scatter group aims at -90 from attackPosition_RangeProjectile;
			// only the bullet count differs.
			scatterProjectiles.Init(
				attackPosition_RangeProjectile,
				-90,
				circleBulletRange,
				circleBulletCount,
				circleBulletInterval,
				circleBulletSpeed,
				UnityEngine.Random.Range(circleBulletLifeTimeMin, circleBulletLifeTimeMax)
			);

		} else {
			curtainProjectilesLeft.Init(
				curtainSpawnInterval_Damaged,
				curtainSpawnCount_Damaged,
				curtainFireLeftStartAngle,
				curtainFireLeftAngleGap,
				curtainBulletSpeed_Damaged,
				0.0f,
				curtainSubBulletCount,
				curtainSubBulletAngle
			);

			curtainProjectilesRight.Init(
				curtainSpawnInterval_Damaged,
				curtainSpawnCount_Damaged,
				curtainFireRightStartAngle,
				curtainFireRightAngleGap,
				curtainBulletSpeed_Damaged,
				0.0f,
				curtainSubBulletCount,
				curtainSubBulletAngle
			);
			
			scatterProjectiles.Init(
				attackPosition_RangeProjectile,
				-90,
				circleBulletRange,
				circleBulletCount_Damaged,
				circleBulletInterval,
				circleBulletSpeed,
				UnityEngine.Random.Range(circleBulletLifeTimeMin, circleBulletLifeTimeMax)
			);
		}
	}

	private void StartSubEnemyWaves() {
		catSpawner.StartCatTriangle();
	}

	public override void OnFinishStageStartDialogue() {
		StartCoroutine(SceneSingleton<StageManager>.Instance.DisplayStartPlay());
	}

	public void OnFinishSubEnemyWaves() {
		SoundManager.Instance.StopMusic(0.5f);
		StartCoroutine(FinishSubEnemyWaves());
	}

	/// <summary>
	/// The player is made invincible and stops firing, then the boss goes to BeforeIdle and snaps
	/// to its original position. FinishStageStart2Dialogue turns off the player's invincibility
	/// after the dialogue.
	/// </summary>
	private IEnumerator FinishSubEnemyWaves() {
		m_Player.invincible = true;
		m_ShootingPlayer.StopGunFire();
		yield return new WaitForSeconds(1.0f);

		SetState(MovingObject.State.BeforeIdle, false);
		yield return new WaitForSeconds(0.05f);

		transform.position = m_OriginalPosition;
		yield return new WaitForSeconds(2.0f);

		SceneSingleton<StageManager>.Instance.StartStageStart2Dialogue(FinishStageStart2Dialogue);
	}

	private void FinishStageStart2Dialogue(){
		m_Player.invincible = false;
		StartCoroutine(SceneSingleton<StageManager>.Instance.DisplayElevatorMapEnemyAppearance());
	}

	/// <summary>
	/// The attack loop begins here: Provoke is entered, and OnFinishProvoke calls the first
	/// ProgressPattern. Player fire restarts 2 seconds later.
	/// </summary>
	public override void WakeUp(){
		base.WakeUp();
		m_IsAttackSachika = true;
		pointMove.GoNextTargetPos();
		SetState(MovingObject.State.Provoke, false);

		StartCoroutine(StartGunFire());
	}

	private IEnumerator StartGunFire(){
		yield return new WaitForSeconds(2.0f);
		m_ShootingPlayer.StartGunFire();
	}

	/// <summary>
	/// Hit state may change only while Idle or Move; this returns false in every other state,
	/// including all attacks and Provoke.
	/// </summary>
	protected override bool CanChangeHitState() {
		if (m_State == MovingObject.State.Idle || m_State == MovingObject.State.Move) {
			return true;
		} else {
			return false;
		}
	}

	protected override void Update() {
		base.Update();

		if (m_State == MovingObject.State.Move) {
			// On arrival within 0.01 units, the pattern advances before the next target is
			// requested, so the following Move entry heads to a new point.
			if (Utils.IsArrived(pointMove.targetPos, transform.position, 0.01f)) {
				ProgressPattern();
				pointMove.GoNextTargetPos();
			} else {
				transform.position = Vector3.MoveTowards(transform.position, pointMove.targetPos, m_Speed * Time.deltaTime);
			}    

		} else if (m_State == MovingObject.State.Solid && m_IsEnemyDieEventScene) {
			transform.position = Vector3.MoveTowards(transform.position, m_PlayerObject.transform.position, k_SolidMoveSpeed * Time.deltaTime);
		}
	}

	protected override void LateUpdate() {
		base.LateUpdate();

		if (m_IsDamagedMagicCircle) {
			magicCircleSpriteRenderer.sprite = damagedMagicCircleSprite;
		}
	}

	/// <summary>
	/// Stops every emitter so that no bullets keep firing through the provoke animation. The boss
	/// is invincible until OnFinishProvoke.
	/// </summary>
	public override void StartProvoke() {
		invincible = true;
		StopAllProjectiles();

		if (m_DamageState == DamageState.Normal) {
			m_Animator.SetTrigger(MetaData.Provoke);
			SoundManager.Instance.PlayEffect(provokeClip);

		} else {
			m_Animator.SetTrigger(MetaData.ProvokeDamaged);
			SoundManager.Instance.PlayEffect(damagedClip);
		}
	}

	public override void OnFinishProvoke() {
		base.OnFinishProvoke();
		invincible = false;

		// When not Damaged, switches the stage music to bgmDamaged and replays it. When Damaged,
		// turns on the damaged magic circle instead.
		if (m_DamageState == DamageState.Damaged) {
			m_IsDamagedMagicCircle = true;
		} else {
			SceneSingleton<StageManager>.Instance.stageBgmClip = bgmDamaged;
			SceneSingleton<StageManager>.Instance.PlayStageMusic();
		}

		ProgressPattern();
	}

	protected override void StartIdle() {
		base.StartIdle();

		if (m_DamageState == DamageState.Damaged) {
			damagedEffectObject.SetActive(true);
		}
	}

	public override void OnFinishIdle() {
		base.OnFinishIdle();
		// Advances only after WakeUp, while the stage is playing and the player is alive.
		// Otherwise the boss stays in, or returns to, Idle.
		if (m_IsAttackSachika && SceneSingleton<StageManager>.Instance.isPlaying && !m_Player.IsDead()) {
			ProgressPattern();

		} else {
			if (m_State != MovingObject.State.Idle) {
				SetState(MovingObject.State.Idle, false);
			}
		}
	}

	protected override void StartMove() {
		base.StartMove();
	}
	/// <summary>
	/// These three methods fire emitters already configured by InitAttack; they do not set any
	/// parameters themselves.
	/// </summary>
	public void OnStartCurtainBullet_Left() {
		curtainProjectilesLeft.StartFire();
	}

	public void OnStartCurtainBullet_Right() {
		curtainProjectilesRight.StartFire();
	}

	public void OnStartBigCircles() {
		scatterProjectiles.Attack();
	}

	public override void OnFinishAttack() {
		base.OnFinishAttack();
		ProgressPattern();
	}

	public override void OnFinishAttack2() {
		base.OnFinishAttack2();
		ProgressPattern();
	}

	/// <summary>
	/// Also stops the looping effect3 sound that SachikaBossSoundPlayer can start.
	/// </summary>
	private void StopAllProjectiles() {
		SoundManager.Instance.StopEffect3Loop();
		curtainProjectilesLeft.StopFire();
		curtainProjectilesRight.StopFire();
		rangeProjectiles.StopFire();
		scatterProjectiles.StopFire();
	}

	protected override void StartDie() {
		base.StartDie();

		playerObstacle.SetActive(false);

		StopAllProjectiles();
		catSpawner.KillAllMovingObjects();

		// StartDie does not wait: ChangeToSolid waits 8 seconds before the Solid scene begins.
		StartCoroutine(ChangeToSolid());
	}

	public void OnStartRangeBullets() {
		float minSpeed, maxSpeed;
		int bulletCount;

		if (m_DamageState == DamageState.Normal) {
			minSpeed = rangeBulletMinSpeed;
			maxSpeed = rangeBulletMaxSpeed;
			bulletCount = rangeBulletCount;
		} else {
			minSpeed = rangeBulletMinSpeed_Damaged;
			maxSpeed = rangeBulletMaxSpeed_Damaged;
			bulletCount = rangeBulletCount_Damaged;
		}

		// In Normal state, halfAngle is 90 / 5 * 0.5 = 9. Layers with an even index are offset by
		// this half-slot, so alternate layers interleave.
		float halfAngle = rangeBulletRange / bulletCount * 0.5f;
		// The gap is divided by the array length, so the last layer gets min + gap * (Length - 1).
		// With 3 entries in Normal state this gives 1.0, 1.5 and 2.0.
		float speedGap = (maxSpeed - minSpeed) / rangeBulletArray.Length;
		float startAngle = -90.0f;

		Vector3 pos = transform.position;
		if (pos.x > 0.5f) {
			startAngle -= rangeBulletAngle;
		} else if (transform.position.x < -0.5f) {
			startAngle += rangeBulletAngle;
		}

		// In this pass each layer starts spreadAngle/2 below startAngle and uses -spreadAngle.
		// Centered and in Normal state, layer 0 starts at -90 - 2.5 + 9 = -83.5 and layer 1 at
		// -92.5.
		for (int i=0; i<rangeBulletArray.Length; i++) {
			rangeProjectiles.Init(
				attackPosition_RangeProjectile,
				startAngle - rangeBulletSpreadAngle * 0.5f + (i % 2 != 0 ? 0.0f : halfAngle),
				rangeBulletRange,
				minSpeed + speedGap * i,
				bulletCount,
				0.0f,
				1,
				-rangeBulletSpreadAngle
				,true
			);
			// rangeProjectiles is reused for each layer, so nameObject is set after Init and
			// before each StartFire.
			rangeProjectiles.nameObject = rangeBulletArray[i];
			rangeProjectiles.StartFire();
		}

		// This pass mirrors the first: it starts spreadAngle/2 above startAngle and uses
		// +spreadAngle. Layer 0 starts at -78.5.
		for (int i=0; i<rangeBulletArray.Length; i++) {
			rangeProjectiles.Init(
				attackPosition_RangeProjectile,
				startAngle + rangeBulletSpreadAngle * 0.5f + (i % 2 != 0 ? 0.0f : halfAngle),
				rangeBulletRange,
				minSpeed + speedGap * i,
				bulletCount,
				0.0f,
				1,
				+rangeBulletSpreadAngle
				,true
			);
			rangeProjectiles.nameObject = rangeBulletArray[i];
			rangeProjectiles.StartFire();
		}
	}
	public override void OnFinishAttack4() {
		base.OnFinishAttack4();
		ProgressPattern();
	}

	/// <summary>
	/// Once the boss is dead this does nothing, so late finish callbacks cannot restart attacks.
	/// </summary>
	private void ProgressPattern() {
		if (IsDead()) {
			return;
		}

		MovingObject.State nextState = attackOrderArray[m_AttackOrder];
		SetState(nextState, true);

		m_AttackOrder++;
		if (m_AttackOrder >= attackOrderArray.Length) {
			m_AttackOrder = 0;
			
			// When a full cycle ends in Damaged state and the cat triangles' hp is 0 or less, a
			// new cat-triangle wave starts.
			if (m_DamageState == DamageState.Damaged && catSpawner.GetCatTrianglesHp() <= 0) {
				StartSubEnemyWaves();
			}
		}
	}
	public override void OnFinishAttack3() {
		base.OnFinishAttack3();
		ProgressPattern();
	}

	protected override IEnumerator ChangeToSolid() {
		yield return new WaitForSeconds(8.0f);

		SetState(MovingObject.State.Solid);
		// Switches the map speed and stops the joystick, then places the boss and the player in
		// the fixed Solid layout.
		SceneSingleton<StageManager>.Instance.SetShootingMapSpeed(StageManager.ShootingMapSpeedState.PlayerDie);
		SceneSingleton<StageManager>.Instance.StopJoystick();

		transform.position = m_OriginalPosition + Vector3.down * k_SolidOffsetPositionY;
		m_PlayerObject.transform.position = transform.position + Vector3.down * k_SolidPlayerDistanceY;

		yield return new WaitForSeconds(4.0f);
		SceneSingleton<StageManager>.Instance.StartEnemyDieDialogue(StartEventScene);
	}

	private void StartEventScene() {
		m_IsEnemyDieEventScene = true;
		StartCoroutine(DisplayHeart());
	}

	private IEnumerator DisplayHeart() {
		yield return new WaitForSeconds(1.5f);
		sachikaFinishHeart.StartHeart(AfterFinishHeart);
	}

	/// <summary>
	/// Clears the drift flag before moving the boss back to its parked position, so Update no
	/// longer pulls it toward the player.
	/// </summary>
	private void AfterFinishHeart() {
		m_IsEnemyDieEventScene = false;
		transform.position = new Vector3(m_OriginalPosition.x, m_OriginalPosition.y + 10.0f);
		m_ShootingPlayer.emoticonObject.SetActive(true);

		SceneSingleton<StageManager>.Instance.SetShootingMapSpeed(StageManager.ShootingMapSpeedState.GamePlay);

		StartStageClearDialogue();
	}

	/// <summary>
	/// Only every third call applies the base hit color: calls 1 and 2 are skipped, and call 3
	/// applies it.
	/// </summary>
	protected override void SetContinousHitColor() {
		m_ContinousHitCount++;
		if (m_ContinousHitCount % 3 == 0) {
			base.SetContinousHitColor();
		}
	}

	private void OnCollisionEnter2D(Collision2D coll){
        // Contact with a "Player"-tagged object hits the player only while the boss is alive.
        if (coll.gameObject.CompareTag("Player") && !IsDead()) {
            m_Player.OnHit(new HitInfo(1000, transform.position, Vector3.zero, 10.0f));
        }
	}
}
