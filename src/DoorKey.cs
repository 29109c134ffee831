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
		// When obtained, the key flies to the target and comes down to its resting height; only
		// when both are reached does it count as picked up.
		if (m_IsObtain)
		{
			if (Utils.IsArrived(transform.position, m_ObtainTargetTransform.position, k_returnToPlayerMoveThreshold))
			{
				Vector3 localPosition = bodyTransform.localPosition;

				if (Utils.IsArrived(localPosition.y, m_DefaultHeight, k_returnToPlayerMoveThreshold))
				{
					SoundManager.Instance.PlayEffect(itemGetClip);

					SceneSingleton<TutorialManager>.Instance.GotoDoor();

					OnDeactive();
					return;
				}
			}

			// Pickup is called off if the target is inactive or the player has died.
			bool isCancelObtain = m_ObtainTargetTransform.gameObject.activeSelf == false || m_Player.state == MovingObject.State.Die;
			if (isCancelObtain)
			{
				CancelObtain();
			}
			else
			{
				float moveDelta = m_MoveSpeed * Time.deltaTime;

				transform.position = Vector3.MoveTowards(transform.position, m_ObtainTargetTransform.position, moveDelta);
				// Speeds up by 10 units per second every second, so a far-off key still catches
				// up.
				m_MoveSpeed += 10f * Time.deltaTime;

				bodyTransform.localPosition = Vector3.up * Mathf.MoveTowards(bodyTransform.localPosition.y, m_DefaultHeight, moveDelta);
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
			// Turning off physics simulation is what keeps the key from being picked up.
			return m_Rigidbody.simulated;
		}
		set
		{
			m_Rigidbody.simulated = value;
		}
	}
}
