/*
 * Drives one pooled group projectile. Fire places it, reads the floor height from the owning
 * HelgaCircleGroupProjectiles and surrounds it with pooled child projectiles laid out in radial
 * lines. While flying, Update spins and moves the group and grows it to full scale. When its life
 * runs out or it falls below the floor, Update launches every child outward, detaches the
 * children, restarts the animator and plays the spread sound. Update does nothing until Fire has
 * run, because flying starts false.
 */
using UnityEngine;

public class HelgaCircleGroupProjectile : MonoBehaviour
{
	public AudioClip spreadClip;
	public float rotationSpeed = 120.0f;
	public int childCountAtLine = 7;
	public float childAngleOffset = -20.0f;
	public float circleRadius = 1.2f;
	public float childPositionGap = 0.15f;
	public Vector3 startScale = new Vector3(0.1f, 0.1f, 1.0f);
	public float scaleUpSpeed = 3.0f;
	public Animator animator;

	private HelgaCircleGroupProjectiles circleGroupProjectiles;
	private bool flying;
	private float currentLifeTime;
	private float groupSpeed;
	private float childSpeed;
	private float lowestLimit;
	private Vector3 movingDirection;

	public void Fire(Vector3 startPosition, float groupSpeed, float childSpeed, float lifeTime, int lineCount, float fireAngle, HelgaCircleGroupProjectiles projectiles)
	{
		transform.position = startPosition;
		movingDirection = Utils.AngleToDirection(fireAngle);
		currentLifeTime = lifeTime;
		this.groupSpeed = groupSpeed;
		this.childSpeed = childSpeed;
		circleGroupProjectiles = projectiles;
		lowestLimit = circleGroupProjectiles.buttomMoveLimit.position.y;
		MakeChilds(lineCount);
		flying = true;
		// The animator stays paused during flight and restarts from its first frame at release.
		animator.speed = 0;
		transform.localScale = startScale;
	}

	private void MakeChilds(int lineCount)
	{
		GameObject obj;
		Vector3 pos = Vector3.zero;
		float total = 0;
		// With lineCount 4 the lines are PI/2 apart, at 0, 90, 180 and 270 degrees measured from
		// straight up.
		float angle = Mathf.PI * 2 / lineCount;

		for(int j = 0; j < lineCount; ++j)
		{
			for (int i = 0; i < childCountAtLine; ++i)
			{
				obj = circleGroupProjectiles.InstanceChildObject();
				// Children step inward along each line. With the default values, i=0 sits at 1.2
				// and i=6 sits at 1.2 - 6*0.15 = 0.3.
				float radius = circleRadius - (i * childPositionGap);
				pos.x = Mathf.Sin(total) * radius;
				pos.y = Mathf.Cos(total) * radius;
				var projectile = obj.GetComponent<Projectile>();
				projectile.Stop();
				projectile.SetDefauleScale();
				obj.transform.localPosition = pos;
				// worldPositionStays false keeps pos as an offset from the group centre, so the
				// children rotate and scale with the group.
				obj.transform.SetParent(transform, false);
			}
			total += angle;
		}
	}

	private void Update()
	{
		if(flying)
		{
			transform.Rotate(Vector3.forward, rotationSpeed * Time.deltaTime);
			transform.position += (movingDirection * groupSpeed * Time.deltaTime);

			Vector3 scale = transform.localScale;
			// Scale grows by scaleUpSpeed per second. From the default 0.1 at speed 3, x reaches 1
			// after about 0.3 s, and the scale then snaps to exactly one.
			if(scale.x < 1.0f)
			{
				transform.localScale += Vector3.one * (scaleUpSpeed * Time.deltaTime);
			}
			else
			{
				transform.localScale = Vector3.one;
			}

			currentLifeTime -= Time.deltaTime;
			if(currentLifeTime < 0 || transform.position.y < lowestLimit)
			{
				flying = false;
				Transform child;
				for(int i = 0; i < transform.childCount; ++i)
				{
					child = transform.GetChild(i);
					// Each child flies along the angle from the group centre to itself, as
					// returned by Utils.CalAngleDegree, shifted by childAngleOffset, at
					// childSpeed.
					child.GetComponent<Projectile>().Init(child.position, Utils.CalAngleDegree(transform.position, child.position) + childAngleOffset, childSpeed, 0.0f, true, 0.0f, false, false);
				}
				DettachChilds();
				animator.Play(0, 0, 0.0f);
				animator.speed = 1.0f;
				SoundManager.Instance.PlayEffect(spreadClip);
			}
		}
	}

	public virtual void OnDeactive()
	{
		gameObject.SetActive(false);
	}

	private void DettachChilds()
	{
		Transform child;
		// The loop runs backwards because each SetParent removes a child from this transform and
		// shifts the indices of the children after it.
		for (int i = transform.childCount - 1; i >= 0; --i)
		{
			child = transform.GetChild(i);
			child.SetParent(transform.parent);
			child.localRotation = Quaternion.identity;
		}
	}
}
