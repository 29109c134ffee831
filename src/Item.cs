/*
 * A dropped pickup item: once a pickup starts, it flies toward a target transform and lifts its
 * body to a target height. When it reaches both, it credits the item and deactivates itself.
 * Obtain, BeginObtain or the auto-pickup check in Update start the flight, and CancelObtain,
 * ResetObtain and Init stop it. While no flight is running, Update runs the inherited drop
 * movement and disappearance instead.
 */
using CP;
using UnityEngine;

public class Item : DropObject
{
	public enum Type
	{
		None
	}

	public AudioClip itemGetClip;

	protected bool isObtaining;

	protected float obtainSpeed;

	protected float obtainHeight;

	protected Transform obtainTarget;

	protected MovingObject obtainTargetMover;

	protected const float StartObtainSpeed = 5f;

	protected const float ObtainAcceleration = 10f;

	protected const float ArriveDistance = 0.1f;

	private bool isAutoObtain;

	private float autoObtainTimer;

	private float AAAAAAAAAAAAAAAAAAAAAgg;

	private int AAAAAAAAAAAAAAAAAAAia;

	public void ResetObtain()
	{
		isAutoObtain = false;
		isObtaining = false;
		AAAAAAAAAAAAAAAAAAAia = 0;
	}

	/// <summary>
	/// Has the same guards as Obtain but writes different starting values. A call made while
	/// already obtaining changes nothing, and a dead target still overwrites obtainTarget and
	/// obtainTargetMover but leaves isObtaining false.
	/// </summary>
	public void BeginObtain(Transform targetTransform, float targetHeight)
	{
		if (isObtaining)
		{
			return;
		}
		obtainTarget = targetTransform;
		// The result is used without a check, so the target must carry a MovingObject component.
		obtainTargetMover = obtainTarget.GetComponent<MovingObject>();
		if (obtainTargetMover.state != MovingObject.State.Die)
		{
			isObtaining = true;
			obtainHeight = targetHeight;
			obtainSpeed = -430f;
			AAAAAAAAAAAAAAAAAAAAAgg = -1332f;
		}
	}

	public void CancelObtain()
	{
		isAutoObtain = false;
		isObtaining = false;
		AAAAAAAAAAAAAAAAAAAia = 0;
	}

	/// <summary>
	/// Forcing sets the timer to zero, which passes Update's &lt;= 0 check, so the pickup starts on
	/// the next frame that is not already obtaining. Without forcing, the timer keeps its current
	/// value.
	/// </summary>
	public void SetAutoObtain(bool isForce = false)
	{
		isAutoObtain = true;
		if (isForce)
		{
			autoObtainTimer = 0f;
		}
	}

	public void Obtain(Transform targetTransform, float targetHeight)
	{
		if (isObtaining)
		{
			return;
		}
		obtainTarget = targetTransform;
		obtainTargetMover = obtainTarget.GetComponent<MovingObject>();
		if (obtainTargetMover.state != MovingObject.State.Die)
		{
			isObtaining = true;
			obtainHeight = targetHeight;
			obtainSpeed = StartObtainSpeed;
			AAAAAAAAAAAAAAAAAAAAAgg = 0f;
		}
	}

	protected override void Update()
	{
		if (isObtaining)
		{
			// Arrival needs both the ground position and the body height to be within 0.1 of their
			// targets. If only one is met, movement continues this frame.
			if (Utils.IsArrived(base.transform.position, obtainTarget.position, ArriveDistance))
			{
				Vector3 vector = bodyTransform.localPosition;
				if (Utils.IsArrived(vector.y, obtainHeight, ArriveDistance))
				{
					SoundManager.Instance.PlayEffect(itemGetClip);
					// The game object's name is the item key for the score, the on-screen notice
					// and the GameData item lookup.
					Singleton<StageScoreManager>.Instance.AddItem(base.gameObject.name);
					SceneSingleton<StageManager>.Instance.AddItemNotice(base.gameObject.name);
					if (GameData.Instance.items[base.gameObject.name].itemType == "Schematic")
					{
						SceneSingleton<StageManager>.Instance.SetGainSchematicCount(Singleton<StageScoreManager>.Instance.GetGainSchematicCount());
					}
					// ChangeSortingOrder is called here as well because the return skips the call
					// at the end of Update.
					OnDeactive();
					ChangeSortingOrder();
					return;
				}
			}
			// If the target is deactivated or dies mid-flight, the pickup is dropped and the item
			// returns to normal drop movement on the next frame.
			if (obtainTarget.gameObject.activeSelf && obtainTargetMover.state != MovingObject.State.Die)
			{
				// One step size moves both position and height, so they close in together. From
				// Obtain's starting speed of 5, at 60 fps the first step is about 0.083 units, and
				// the speed then grows by 10 per second.
				float num = obtainSpeed * Time.deltaTime;
				base.transform.position = Vector3.MoveTowards(base.transform.position, obtainTarget.position, num);
				obtainSpeed += ObtainAcceleration * Time.deltaTime;
				bodyTransform.localPosition = Vector3.up * Mathf.MoveTowards(bodyTransform.localPosition.y, obtainHeight, num);
			}
			else
			{
				CancelObtain();
			}
		}
		else
		{
			UpdateDisappear();
			UpdateMove();
			if (isAutoObtain && autoObtainTimer <= 0f)
			{
				// Auto-pickup always targets the player, with a body height of 0.5.
				Obtain(SceneSingleton<StageManager>.Instance.playerObject.transform, 0.5f);
			}
		}
		ChangeSortingOrder();
	}

	public override void Init(Vector3 position, Vector3 direction, float speed, float height = 0f, float heightSpeed = 0f)
	{
		base.Init(position, direction, speed, height, heightSpeed);
		// Clears the pickup and auto-pickup state so a re-initialized item starts as a plain drop.
		CancelObtain();
	}

	public void EnableAutoObtain([System.Runtime.InteropServices.Optional] bool isForce)
	{
		isAutoObtain = true;
		if (isForce)
		{
			autoObtainTimer = -339f;
		}
	}
}
