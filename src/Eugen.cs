/*
 * Runs a two-phase boss enemy. Each phase has its own max HP, animator, animation loop helper,
 * speed and attack pattern list, and SetByDamagedState swaps between these sets. Init applies the
 * current phase and configures the emitters through InitAttack. WakeUp starts a Provoke, and each
 * OnFinish callback calls CheckNextPattern, which steps through the active pattern list in a
 * cycle. When normal-phase HP falls to 0 or 1, the boss enters Die, and StartDie turns that into a
 * switch to Damaged followed by a second Provoke. The projectile calls come in as animation events
 * through EugenAniEventDelegator.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class Eugen : EnemyObject {
	/// <summary>
	/// CheckNextPattern maps each value to one state, and an Idle entry inserts a pause into the
	/// cycle.
	/// </summary>
	public enum AttackPattern
	{
		Attack1 = 0,
		Attack2,
		Attack3,
		Attack4,
		Idle
	}

	[Header ("-- Eugen --")]
	public AttackPattern[] attackPattern = new AttackPattern[]{};
	public AttackPattern[] attackPattern_Damaged = new AttackPattern[]{};
	/// <summary>
	/// In the damaged phase speed is multiplied by this, so speed 3 becomes 6.
	/// </summary>
	public float damagedSpeedRate = 2f;

	[Header ("Attack1 Ground Flame")]
	public int groundFlameCount = 10;
	/// <summary>
	/// OnStartGroundFlame passes these to circleSpawnProjectiles.SetValue, using the first angle
	/// for index 1 and the second for any other index.
	/// </summary>
	public float groundFlameStartAngle1 = -120f;
	public float groundFlameStartAngle2 = -60f;
	public float groundFlameAngleRange = 90f;
	public float groundFlameDistance = 2f;
	public int groundFlameCount_Damaged = 13;
	public float groundFlameAngleRange_Damaged = 120f;
	public float groundFlameDistance_Damaged = 3f;

	[Header ("Attack2 Hide Move")]
	public float moveTargetRandomRange = 3f;
	public float rangeProjectileRange = 45f;
	public float rangeProjectileSpeed = 3f;
	public int rangeProjectileCount = 4;
	public float rangeProjectileInterval = 0.1f;
	public int rangeProjectileIntervalCount = 5;
	public float circleProjectileSpeed = 5f;
	public int circleProjectileCount = 16;

	[Header ("Attack3 X Flame")]
	public float xFlameInterval = 0.05f;
	public int xFlameCountAtOneTime = 4;
	public float xFlameDurationTime = 10f;
	public float xFlameInterval_Damaged = 0.1f;
	public int xFlameCountAtOneTime_Damaged = 4;
	public float xFlameDurationTime_Damaged = 15f;

	[Header ("Attack4 Breath Projectile")]
	public float breathProjectileSpeed = 3f;
	public float breathProjectileLifeDistance = 7f;
	public float breathProjectile2Speed = 5f;
	public int breathProjectile2Count = 6;
	public float breathProjectile2Angle = 100f;

	[Header ("-- Event Scene --")]
	public GameObject eventSceneFlagmentGroup;
	public GameObject eventSceneSolid;

	public int normalMaxHp = 0;
	public int damagedMaxHp = 0;

	public Animator normalAnimator = null;
	public Animator damagedAnimator = null;

	public AnimationLoopUtil normalAnimationLoopUtil = null;
	public AnimationLoopUtil damagedAnimationLoopUtil = null;

	public ObjectPool objectPool = null;

	public Collider2D[] bodyColliderArray = null;

	private AnimationLoopUtil m_AnimationLoopUtil = null;

	public CircleSpawnProjectiles circleSpawnProjectiles = null;

	public Transform groundFlameStartPosition1 = null;
	public Transform groundFlameStartPosition2 = null;

	public SpriteRenderer[] changeableSortingLayerSpriteArray = new SpriteRenderer[]{};

	public RandomRangeProjectiles rangeProjectiles = null;

	public Transform rangeProjectileStartPosition = null;

	public CircleProjectiles circleProjectiles = null;

	public EugenXFlameController xFlameController = null;

	public LinearProjectiles linearProjectiles = null;

	public RangeProjectiles breathProjectiles2 = null;

	public Transform breathProjectileStartPosition = null;

	private AttackPattern[] m_AttackPattern = null;

	private FollowMove m_FollowMove = null;

	/// <summary>
	/// The next slot of m_AttackPattern to read; InitAttack resets it to 0.
	/// </summary>
	private uint m_AttackIndex = 0;

	/// <summary>
	/// Set by StartProvoke so that StartIdle uses the special idle trigger afterwards; Init clears
	/// it.
	/// </summary>
	private bool m_DidProvoke = false;

	/// <summary>
	/// Only logs an error when the interval is below 0.034; the value is not clamped.
	/// </summary>
	protected override void OnValidate () {
		base.OnValidate ();

		if (rangeProjectileInterval < 0.034f) {
			Debug.LogError ("Muse Be circleProjectileInterval > 0.034f ");
		}
	}

	/// <summary>
	/// Given to FollowMove.Init; on arrival it stops the loop that StartAttack2 enabled and undoes
	/// the facing set by OnStartMove.
	/// </summary>
	private void OnTargetArrivedEvent(bool isPriorityTarget) {
		m_AnimationLoopUtil.enabled = false;
		m_Animator.transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Loads the current phase's HP, hp bar, animator, loop helper, speed and pattern list, then
	/// puts the other animator back to idle.
	/// </summary>
	private void SetByDamagedState() {
		if (m_DamageState == DamageState.Normal) {
			hp = normalMaxHp;
			HealthValue = hp;
			SceneSingleton<StageManager>.Instance.SetHpBar (gameObject, (int)HealthValue, true);

			m_Animator = normalAnimator;
			m_AnimationLoopUtil = normalAnimationLoopUtil;
			m_Speed = speed;
			m_AttackPattern = attackPattern;
			if (damagedAnimator.isInitialized == true) {
				damagedAnimator.SetTrigger (MetaData.Idle);
			}
		} else {
			hp = damagedMaxHp;
			HealthValue = hp;
			SceneSingleton<StageManager>.Instance.SetHpBar (gameObject, (int)HealthValue, false);

			// Refills the bar so it shows the new HP pool as full.
			SceneSingleton<StageManager>.Instance.hpBar.SetFillMax ();

			m_Animator = damagedAnimator;
			m_AnimationLoopUtil = damagedAnimationLoopUtil;
			m_Speed = speed * damagedSpeedRate;
			m_AttackPattern = attackPattern_Damaged;
			if (damagedAnimator.isInitialized == true) {
				normalAnimator.SetTrigger (MetaData.Idle);
			}
		}

		m_Animator.transform.localRotation = Quaternion.identity;
		
		// OnChangeSortingLayer reads m_Animator, so it has to run after the assignment above; 0
		// returns the sprites to the Object layer.
		OnChangeSortingLayer (0);

		SetIdleAnimationAndDeActive ();
	}

	/// <summary>
	/// Keeps only the current phase's animator object active; Animator.Update(0) evaluates the
	/// other one without advancing time before it is hidden.
	/// </summary>
	protected override void SetAnimationDeActive() {
		if (m_DamageState == DamageState.Normal) {
			damagedAnimator.Update (0);
			normalAnimator.gameObject.SetActive (true);
			damagedAnimator.gameObject.SetActive (false);
		} else {
			normalAnimator.Update (0);
			damagedAnimator.gameObject.SetActive (true);
			normalAnimator.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Hit reactions are allowed only in Idle or Move, so attacks and provokes are never
	/// interrupted.
	/// </summary>
	protected override bool CanChangeHitState() {
		if (m_State == State.Idle || m_State == State.Move) {
			return true;
		}
		return false;
	}

	protected override void Update() {
		base.Update ();
	}

	/// <summary>
	/// Configures every emitter for the current phase. The circle, linear and breath2 emitters are
	/// set up only in the damaged branch, while rangeProjectiles is set up in both.
	/// </summary>
	protected override void InitAttack ()
	{
		base.InitAttack ();

		// Makes the pattern restart from its first entry.
		m_AttackIndex = 0;

		if (m_DamageState == DamageState.Normal) {
			m_Speed = speed;
			xFlameController.Init (xFlameInterval, xFlameCountAtOneTime, xFlameDurationTime);
			circleSpawnProjectiles.Init (0, groundFlameAngleRange, groundFlameCount, groundFlameDistance);
		} else {
			m_Speed = speed * damagedSpeedRate;
			xFlameController.Init (xFlameInterval_Damaged, xFlameCountAtOneTime_Damaged, xFlameDurationTime_Damaged);
			circleSpawnProjectiles.Init (0, groundFlameAngleRange_Damaged, groundFlameCount_Damaged, groundFlameDistance_Damaged);
			circleProjectiles.Init (rangeProjectileStartPosition, circleProjectileSpeed, circleProjectileCount, 0, 0, -90f, true);
			linearProjectiles.Init (breathProjectileStartPosition, breathProjectileSpeed, breathProjectileLifeDistance, false);
			breathProjectiles2.Init (null, 90f, breathProjectile2Angle, breathProjectile2Speed, breathProjectile2Count, 0, 1, 0, false);
		}
		rangeProjectiles.Init (rangeProjectileStartPosition.transform, 0, rangeProjectileRange, rangeProjectileSpeed, rangeProjectileCount, rangeProjectileInterval, rangeProjectileIntervalCount, 0);

		// Speed must be final before this call, because FollowMove gets a copy of m_Speed.
		m_FollowMove.Init(m_Speed , OnTargetArrivedEvent , 0.01f);
	}

	/// <summary>
	/// Starts the phase change in the normal phase only: a HealthValue of 0 or 1 counts (for
	/// example HP 1), but a negative value does not.
	/// </summary>
	protected override void CheckAndSetDamagedMode() {
		if (m_DamageState == DamageState.Normal && HealthValue >= 0 && HealthValue <= 1) {

			if (m_DamagedPointExplosion != null) {
				m_DamagedPointExplosion.StartExplosion ();
			}

			// Keeps further hits from landing while the change plays out.
			invincible = true;
			SetState (State.Die , false);
		}
	}

	protected override void Awake ()
	{
		base.Awake ();

		m_FollowMove = GetComponent<FollowMove> ();
	}

	/// <summary>
	/// The provoke flag is cleared before base.Init, and the hp bar stays hidden until WakeUp. The
	/// phase data is applied before the pool reset, the emitter stop and InitAttack.
	/// </summary>
	public override void Init() {
		m_DidProvoke = false;
		base.Init ();
		SceneSingleton<StageManager>.Instance.hpBar.SetAlpha (0);
		SetByDamagedState ();

		m_ItemDropHeight = 1;

		m_ItemDropSpeed = 5f;

		// Each phase's max HP is passed to the item-drop logic.
		m_NormalItemDropMaxHp = normalMaxHp;
		m_DamagedItemDropMaxHp = damagedMaxHp;

		objectPool.Reset ();

		StopFireAllProjectile ();

		InitAttack ();
	}

	/// <summary>
	/// Stops following, then chooses the next state. A dead boss does nothing, and a stopped stage
	/// or dead player gives Idle. Otherwise the current entry sets the state and the index
	/// advances. For example, with [Attack1, Attack3, Idle] the states are Attack, Attack3, Idle;
	/// the index then reaches 3 and wraps to 0.
	/// </summary>
	private void CheckNextPattern() {
		m_FollowMove.isFollow = false;

		if (IsDead () == true) {
			return;
		}

		if (SceneSingleton<StageManager>.Instance.isPlaying == false || m_Player.IsDead () == true) {
			SetState (State.Idle , false);
			return;
		}

		// The wrap happens before the read, so the index can equal the length after the increment.
		if (m_AttackIndex >= m_AttackPattern.Length) {
			m_AttackIndex = 0;
		}

		switch (m_AttackPattern [m_AttackIndex]) {
		case AttackPattern.Attack1:
			SetState (State.Attack , false);
			break;
		case AttackPattern.Attack2:
			SetState (State.Attack2 , false);
			break;
		case AttackPattern.Attack3:
			SetState (State.Attack3 , false);
			break;
		case AttackPattern.Attack4:
			SetState (State.Attack4 , false);
			break;
		case AttackPattern.Idle:
			SetState (State.Idle , false);
			break;
		}
		m_AttackIndex++;
	}

	/// <summary>
	/// Shows the hp bar that Init hid, then plays the opening provoke.
	/// </summary>
	public override void WakeUp() {
		base.WakeUp ();

		SceneSingleton<StageManager>.Instance.hpBar.SetAlpha (1);

		SetState (State.Provoke, false);
	}

	/// <summary>
	/// Once a provoke has played, idle uses the special idle trigger.
	/// </summary>
	protected override void StartIdle() {
		if (m_DidProvoke == true) {
			m_Animator.SetTrigger (MetaData.idleSpecialHash);
		} else {
			m_Animator.SetTrigger (MetaData.Idle);
		}
	}

	/// <summary>
	/// In the normal phase this does not kill the boss. It switches to Damaged, drops any reserved
	/// state, sets m_State to Provoke directly, plays the die animation, and focuses and zooms the
	/// camera. When OnFinishProvoke next runs, its Damaged branch sets up the second phase. In the
	/// damaged phase this performs the real death.
	/// </summary>
	protected override void StartDie() {
		m_FollowMove.isFollow = false;
		// The body colliders are enabled during the death sequence.
		OnSetEnableBodyColliders (true);
		StopFireAllProjectile ();

		m_Animator.transform.localRotation = Quaternion.identity;
		if (m_DamageState == DamageState.Normal) {
			m_DamageState = DamageState.Damaged;
			CancelReservedState ();
			m_DamageState = DamageState.Damaged;
			m_State = State.Provoke;
			m_Animator.SetTrigger (MetaData.DieState);

			invincible = true;


			SceneSingleton<CameraManager>.Instance.ChangeTarget (transform, 0.5f,0);
			SceneSingleton<CameraManager>.Instance.Zoom (1.3f, 0.3f);
		} else {
			base.StartDie ();
			StartCoroutine (ChangeToSolid ());
		}
	}

	/// <summary>
	/// After 8 s the boss becomes Solid. If the event scene is shown, the clear dialogue is passed
	/// to it as a callback; otherwise the dialogue starts after 4 more seconds, 12 s in total.
	/// </summary>
	protected override IEnumerator ChangeToSolid() {
		yield return new WaitForSeconds (8f);

		SetState (State.Solid, false);

		if (Global.Instance.ShowEventScene() == true) {
			SceneSingleton<StageManager>.Instance.StartEnemyDieEventScene (StartStageClearDialogue);
		}

		yield return new WaitForSeconds (4f);

		if (Global.Instance.ShowEventScene() == false) {
			StartStageClearDialogue ();
		}
	}

	/// <summary>
	/// CheckNextPattern repeats this check, but here it also skips the Idle reset when the player
	/// is gone.
	/// </summary>
	public override void OnFinishIdle() {
		base.OnFinishIdle ();

		if (SceneSingleton<StageManager>.Instance.isPlaying == true && m_Player.IsDead () == false) {
			CheckNextPattern ();
		}
	}

	/// <summary>
	/// Ignored while already following. The target is the player's position plus
	/// FollowMove.targetOffset plus a random point within moveTargetRandomRange (radius 3 by
	/// default), and the animator is turned toward that target.
	/// </summary>
	public void OnStartMove() {
		if (m_FollowMove.isFollow == true) {
			return;
		}

		Vector2 targetOffset = Random.insideUnitCircle * moveTargetRandomRange;
		m_FollowMove.secondFixedTargetPosition = m_Player.transform.position;
		m_FollowMove.secondFixedTargetPosition.x += m_FollowMove.targetOffset.x + targetOffset.x;
		m_FollowMove.secondFixedTargetPosition.y += m_FollowMove.targetOffset.y + targetOffset.y;
		m_FollowMove.isFollow = true;

		m_Animator.transform.localRotation = Utils.CalAngle (m_Animator.transform.position , m_FollowMove.secondFixedTargetPosition , 90);
	}

	/// <summary>
	/// Called from Init and StartDie.
	/// </summary>
	private void StopFireAllProjectile() {
		rangeProjectiles.StopFire ();
		xFlameController.StopFire ();
		circleProjectiles.StopFire ();
	}

	public void OnStartXFlames() {
		xFlameController.StartFire ();
	}

	/// <summary>
	/// Aims the spread at the player's current angle from the start point; in the damaged phase a
	/// circle burst fires with it.
	/// </summary>
	public void OnFireRangeProjectile() {
		rangeProjectiles.SetValue (Utils.CalAngleDegree (rangeProjectileStartPosition.position , m_Player.transform.position));
		rangeProjectiles.StartFire ();
		if (damagedState == DamageState.Damaged) {
			circleProjectiles.Attack ();
		}
	}

	public override void OnFinishAttack() {
		base.OnFinishAttack ();

		CheckNextPattern ();
	}

	/// <summary>
	/// Called from EugenBreathProjectile with its own transform, so the second spread starts at
	/// that projectile.
	/// </summary>
	public void StartBreathProjectile2(Transform startPosition) {
		breathProjectiles2.SetValue (startPosition);
		breathProjectiles2.StartFire ();
	}

	/// <summary>
	/// Passes this boss to the fired projectile so it can call StartBreathProjectile2 later.
	/// </summary>
	public void OnFireBreathProjectile() {
		(linearProjectiles.StartFire (-90 , 0) as EugenBreathProjectile).SetData (this);
	}

	public override void OnFinishAttack2() {
		base.OnFinishAttack2 ();
		CheckNextPattern ();
	}

	public void OnStartGroundFlame(int index) {
		if (index == 1) {
			circleSpawnProjectiles.SetValue (groundFlameStartAngle1);
			circleSpawnProjectiles.FireOneShot (groundFlameStartPosition1);
		} else {
			circleSpawnProjectiles.SetValue (groundFlameStartAngle2);
			circleSpawnProjectiles.FireOneShot (groundFlameStartPosition2);
		}
	}

	/// <summary>
	/// OnTargetArrivedEvent disables this loop again.
	/// </summary>
	protected override void StartAttack2() {
		base.StartAttack2 ();
		m_AnimationLoopUtil.enabled = true;
	}

	/// <summary>
	/// Touching the player pushes the player away from the boss while the boss is alive.
	/// </summary>
	private void OnCollisionEnter2D(Collision2D coll)
	{
		if(coll.gameObject.CompareTag("Player") && IsDead() == false)
		{
			m_Player.StartPullBack (transform.position);
		}
	}

	/// <summary>
	/// A value of 1 moves the sprites to Shadow and any other value moves them to Object, but the
	/// sorting component is enabled only for 0, so a value of 2 gives the Object layer with the
	/// component off.
	/// </summary>
	public void OnChangeSortingLayer(int isShadowMode) {
		if (isShadowMode == 1) {
			for(int i = 0 ; i<changeableSortingLayerSpriteArray.Length ; i++) {
				changeableSortingLayerSpriteArray [i].sortingLayerName = "Shadow";
			}
		} else {
			for(int i = 0 ; i<changeableSortingLayerSpriteArray.Length ; i++) {
				changeableSortingLayerSpriteArray [i].sortingLayerName = "Object";
			}	
		}

		m_Animator.GetComponent<SortingOrderChildWithOffset> ().enabled = (isShadowMode == 0);
	}

	public override void OnFinishAttack3() {
		base.OnFinishAttack3 ();
		CheckNextPattern ();
	}

	public override void OnFinishAttack4() {
		base.OnFinishAttack4 ();
		CheckNextPattern ();
	}

	/// <summary>
	/// The delegator converts its int argument into this bool.
	/// </summary>
	public void OnSetEnableBodyColliders(bool enabled) {
		for (int i = 0; i < bodyColliderArray.Length; i++) {
			bodyColliderArray [i].enabled = enabled;
		}
	}


	/// <summary>
	/// Hides the body and shows the event solid at the same position.
	/// </summary>
	public void SetEventSceneSolid() {
		bodyTransform.gameObject.SetActive (false);
		eventSceneSolid.transform.position = bodyTransform.position;
		eventSceneSolid.SetActive (true);
	}

	/// <summary>
	/// Ends the provoke's invincibility. In the damaged phase it returns the camera to the player,
	/// applies the phase and rebuilds the attacks; in the normal phase it starts the pattern.
	/// </summary>
	public override void OnFinishProvoke() {
		base.OnFinishProvoke ();
		invincible = false;
		if (m_DamageState == DamageState.Damaged) {
			SceneSingleton<CameraManager>.Instance.ChangeTarget (m_Player.transform, 0.5f, 0);
			SceneSingleton<CameraManager>.Instance.ZoomOut_BulletTime ();
			SetByDamagedState ();
			InitAttack ();
		} else {
			CheckNextPattern ();
        }
	}
	/// <summary>
	/// The boss stays invincible until OnFinishProvoke.
	/// </summary>
	public override void StartProvoke() {
		base.StartProvoke ();
		m_DidProvoke = true;
		invincible = true;
	}
}
