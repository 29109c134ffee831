/*
 * Spawns a timed series of pooled thunder objects at random points around a target, kept inside
 * the stage's attack bounds. Init must run first to set the count, interval, radius, target and
 * shrunken bounds. StartGrounds then arms Update, which spawns one thunder per interval. AllClear,
 * StartThunders and LaunchThunders replay every spawned animator from a different time, fire the
 * explode trigger, forget the list and stop spawning.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ulrich2ThunderSpanwer : MonoBehaviour {
	public ObjectPool objectPool;
	public GameObject thunderNameObject;
	public Vector3 mapBoundReduce = new Vector3(0.3f,3.6f);
	public float mapBoundOffsetY = -1.7f;
	int spawnCount;
	Transform targetTransform;
	float curTime;
	float spawnInterval;
	float targetRange;
	bool bLaunchThunders;
	int hitCount;
	Bounds bounds;
	List<Animator> animators = new List<Animator>();
	public void StopFire()
	{
		bLaunchThunders = false;

		// Deactivates every thunder still tracked. When called from the three replay methods, the
		// list has already been cleared, so only the spawning stops.
		foreach(Animator animator in animators)
		{
			animator.gameObject.SetActive(false);
		}
	}
	public void Init(int spawnCount,float spawnInterval,float targetRange,Transform targetTransform)
	{
		this.spawnCount = spawnCount;
		this.spawnInterval = spawnInterval;
		this.targetRange = targetRange;
		this.targetTransform = targetTransform;

		bounds = SceneSingleton<StageManager>.Instance.playerAttackBounds;

		// The negative expand shrinks the size by 0.3 in X and 3.6 in Y, and the next line moves
		// the box down 1.7.
		bounds.Expand(-mapBoundReduce);

		bounds.center = bounds.center + new Vector3(0,mapBoundOffsetY);

	}
	public void AllClear()
	{
		foreach(Animator animator in animators)
		{
			animator.Play(0,0,animator.runtimeAnimatorController.animationClips[0].length);
			animator.SetTrigger(MetaData.thunderExplode);
		}
		animators.Clear();

		StopFire();
	}
	public void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireCube(bounds.center,bounds.size);
	}
	public void StartThunders ()
	{

		foreach(Animator animator in animators)
		{
			animator.Play(0,0,0);
			animator.SetTrigger(MetaData.thunderExplode);
		}
		animators.Clear();

		StopFire();
	}
	
	public void StartGrounds ()
	{
		animators.Clear();
		bLaunchThunders = true;
		// Starting curTime at the interval makes the first thunder spawn on the next Update. With
		// 3 spawns at 0.5 s, they appear at about 0, 0.5 and 1.0 s.
		hitCount = spawnCount;
		curTime = spawnInterval;
	}
	void Update ()
	{	
		if(!bLaunchThunders)
		{
			return;
		}

		curTime+=Time.deltaTime;

		if(curTime>=spawnInterval)
		{
			curTime-=spawnInterval;

			Vector3 position = targetTransform.position+(Vector3)Random.insideUnitCircle*targetRange;

			// Clamping keeps thunders inside the shrunken bounds, and Z is forced to 0.
			position = new Vector3(Mathf.Clamp(position.x,bounds.min.x,bounds.max.x),Mathf.Clamp(position.y,bounds.min.y,bounds.max.y),0);

			Animator animator = objectPool.GetObjectForType(thunderNameObject.name, position).GetComponent<Animator> ();
			animator.ResetTrigger (MetaData.thunderExplode);
			animators.Add(animator);

			// The decrement happens after spawning, so a spawnCount of zero or less still spawns
			// one thunder.
			hitCount--;

			if(hitCount<=0)
			{
				bLaunchThunders = false;
			}
		}
	}
	public void LaunchThunders(){


		foreach(Animator animator in animators)
		{
			animator.Play(0,0,-animator.runtimeAnimatorController.animationClips[0].length*animator.speed);
			animator.SetTrigger(MetaData.thunderExplode);
		}
		animators.Clear();

		StopFire();
	}
}
