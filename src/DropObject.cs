/*
 * Moves a dropped object across the ground with decaying speed while its body bounces in local
 * height, on top of the fade-out inherited from DisappearObject. The Init overload runs the base
 * Init first, then places the object and sets its speeds.
 */
using UnityEngine;

public class DropObject : DisappearObject
{
	protected SpriteRenderer BodyRenderer;
	protected Vector3 MoveDirection;
	protected float MoveSpeed;
	protected float VerticalSpeed;
	protected int BounceCount;
	protected const float MinMoveSpeed = 0.3f;
	protected const float MoveDrag = 2.5f;
	protected const float BounceRestitution = 0.3f;
	protected const float MaxBounces = 4f;
	protected const float Gravity = 9.8f;

	protected override void Awake()
	{
		base.Awake();
		BodyRenderer = bodyTransform.GetComponent<SpriteRenderer>();
	}

	public virtual void Init(Vector3 position, Vector3 direction, float speed, float height = 0f, float heightSpeed = 0f)
	{
		Init();
		transform.position = position;
		MoveDirection = direction;
		MoveSpeed = speed;
		bodyTransform.localPosition = Vector3.up * height;
		VerticalSpeed = heightSpeed;
		BounceCount = 0;
	}

	protected virtual void UpdateMove()
	{
		if (MoveSpeed > MinMoveSpeed)
		{
			transform.Translate(MoveDirection * MoveSpeed * Time.deltaTime);
			MoveSpeed *= 1f - MoveDrag * Time.deltaTime;
		}
		if (BounceCount < MaxBounces)
		{
			bodyTransform.localPosition += Vector3.up * VerticalSpeed * Time.deltaTime;
			VerticalSpeed -= Gravity * Time.deltaTime;
			if (bodyTransform.localPosition.y <= 0f)
			{
				BounceCount++;
				bodyTransform.localPosition = Vector3.zero;
				// Rebounds at 0.3 of the impact speed: falling at -5, VerticalSpeed becomes -5 +
				// 6.5 = 1.5. After four bounces the height stays at zero.
				float num = Mathf.Abs(VerticalSpeed);
				VerticalSpeed += num * 1.3f;
			}
		}
	}

	protected override void Update()
	{
		UpdateDisappear();
		UpdateMove();
		ChangeSortingOrder();
	}

	protected virtual void ChangeSortingOrder()
	{
		// Lower objects draw in front: y 1.5 gives order -150, and y -1 gives 100.
		BodyRenderer.sortingOrder = (int)(transform.position.y * -100f);
	}
}
