/*
 * A projectile that spins a circle at a fixed rate and a cross group at a random rate while it
 * moves. When it is deactivated, it fires four long bullets through the parent
 * ProjectileController at 90-degree steps from the cross group's current rotation, then plays an
 * explosion sound.
 */
using UnityEngine;

public class SachikaCircleBulletGroup : Projectile {
	public AudioClip explosionClip;
	public float randomCrossRotateSpeedMin = -45.0f;
	public float randomCrossRotateSpeedMax = 45.0f;
	public float circleRotateSpeed = 90.0f;
	public float longBulletSpeed = 3.0f;

	public Transform circleTransform;
	public Transform crossBulletGroupTransform;
	public GameObject longBulletNameObject;
	public Transform longBulletUpTransform;
	public Transform longBulletDownTransform;
	public Transform longBulletLeftTransform;
	public Transform longBulletRightTransform;
	
	private ProjectileController projectileController;
	private Animator animator;

	private float randomRotateSpeed;

	protected override void Awake() {
		base.Awake();

		animator = GetComponent<Animator>();
	}

	/// <summary>
	/// The controller is looked up once and cached. The cross group is re-enabled and gets a new
	/// random spin for each launch.
	/// </summary>
	public override void Init(Vector3 position, float angle, float speed, float rotationSpeed, bool invincible, float lifeDistance = 0.0f, bool isLookDirectionAtStart = false, bool isMoveRotateDirection = false) {
		base.Init(position, angle, speed, rotationSpeed, invincible, lifeDistance, isLookDirectionAtStart, isMoveRotateDirection);

		if (projectileController == null) {
			projectileController = GetComponentInParent<ProjectileController>();
		}

		animator.SetTrigger(MetaData.TRIGGER_BIRTH);

		crossBulletGroupTransform.gameObject.SetActive(true);
		randomRotateSpeed = UnityEngine.Random.Range(randomCrossRotateSpeedMin, randomCrossRotateSpeedMax);
	}

	protected override void Update() {
		// While movement is disabled, base.Update and both rotations are skipped.
		if (!isEnableMove) {
			return;
		}

		base.Update();

		circleTransform.Rotate(Vector3.forward, circleRotateSpeed * Time.deltaTime);
		crossBulletGroupTransform.Rotate(Vector3.forward, randomRotateSpeed * Time.deltaTime);
	}

	/// <summary>
	/// Does not call the base method. It only stops movement and triggers the die animation.
	/// </summary>
	protected override void StartDie() {
		isEnableMove = false;
		animator.SetTrigger(MetaData.DieState);
	}

	public override void OnDeactive() {
		// Up, down, left and right bullets use angle +90, -90, +180 and +0, so the four shots
		// follow the cross's final rotation.
		float angle = crossBulletGroupTransform.localEulerAngles.z;
		projectileController.StartProjectile(longBulletNameObject.name, longBulletUpTransform.position, angle + 90.0f, longBulletSpeed, 0.0f, true);
		projectileController.StartProjectile(longBulletNameObject.name, longBulletDownTransform.position, angle - 90.0f, longBulletSpeed, 0.0f, true);
		projectileController.StartProjectile(longBulletNameObject.name, longBulletLeftTransform.position, angle + 180.0f, longBulletSpeed, 0.0f, true);
		projectileController.StartProjectile(longBulletNameObject.name, longBulletRightTransform.position, angle, longBulletSpeed, 0.0f, true);

		SoundManager.Instance.PlayEffect(explosionClip);

		base.OnDeactive();
	}
}
