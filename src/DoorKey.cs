/*
 * A pickup that, while being obtained, flies toward obtainTarget and lifts its body to
 * obtainHeight. Once it is there, it plays the pickup sound, tells TutorialManager to go to the
 * door and deactivates. When not being obtained it runs the base disappear and move updates.
 * canObtain just switches Rigidbody2D simulation.
 */
using UnityEngine;

public class DoorKey : Item
{
	private Rigidbody2D m_Rigidbody;

	protected override void Awake()
	{
		base.Awake();

		m_Rigidbody = GetComponent<Rigidbody2D>();
	}

	protected override void Update()
	{
		if (isObtaining)
		{
			if (Utils.IsArrived(transform.position, obtainTarget.position, ArriveDistance))
			{
				Vector3 localPosition = bodyTransform.localPosition;

				if (Utils.IsArrived(localPosition.y, obtainHeight, ArriveDistance))
				{
					SoundManager.Instance.PlayEffect(itemGetClip);

					SceneSingleton<TutorialManager>.Instance.GotoDoor();

					OnDeactive();
					return;
				}
			}

			// The pickup is abandoned if the target is deactivated or its mover has entered the
			// Die state.
			bool isCancelObtain = obtainTarget.gameObject.activeSelf == false || obtainTargetMover.state == MovingObject.State.Die;
			if (isCancelObtain)
			{
				CancelObtain();
			}
			else
			{
				float moveDelta = obtainSpeed * Time.deltaTime;

				transform.position = Vector3.MoveTowards(transform.position, obtainTarget.position, moveDelta);
				// The approach speed grows by 10 units per second every second, so the key closes
				// in faster the longer it flies.
				obtainSpeed += 10f * Time.deltaTime;

				bodyTransform.localPosition = Vector3.up * Mathf.MoveTowards(bodyTransform.localPosition.y, obtainHeight, moveDelta);
			}
		}
		else
		{
			UpdateDisappear();
			UpdateMove();
		}

		ChangeSortingOrder();
	}

	public bool canObtain
	{
		get
		{
			return m_Rigidbody.simulated;
		}
		set
		{
			m_Rigidbody.simulated = value;
		}
	}
}
