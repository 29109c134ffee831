/*
 * Holds the shared settings for Helga's circle group attack and the pool it draws from. Init
 * stores the speeds, lifetime and line count. Fire takes a group object from the pool and passes
 * it those values together with this component. The group calls back InstanceChildObject to get
 * its children and reads buttomMoveLimit as its floor.
 */
using UnityEngine;

public class HelgaCircleGroupProjectiles : MonoBehaviour
{
	public ObjectPool objectPool;
	public GameObject groupProjectileObject;
	public GameObject childProjectileObject;
	public Transform buttomMoveLimit;
	private float groupSpeed;
	private float childSpeed;
	private float groupLifeTime;
	private int lineCount;

	public void Init(float groupSpeed, float childSpeed, float groupLifeTime, int lineCount)
	{
		this.groupSpeed = groupSpeed;
		this.childSpeed = childSpeed;
		this.groupLifeTime = groupLifeTime;
		this.lineCount = lineCount;
	}

	public void Fire(Vector3 startPosition, float fireAngle)
	{
		var obj = objectPool.GetObjectForType(groupProjectileObject.name);
		obj.GetComponent<HelgaCircleGroupProjectile>().Fire(startPosition, groupSpeed, childSpeed, groupLifeTime, lineCount, fireAngle, this);
	}

	/// <summary>
	/// Overrides the group speed and lifetime for one shot only. Child speed and line count still
	/// come from Init.
	/// </summary>
	public void Fire(Vector3 startPosition, float fireAngle, float groupSpeed, float lifeTime)
	{
		var obj = objectPool.GetObjectForType(groupProjectileObject.name);
		obj.GetComponent<HelgaCircleGroupProjectile>().Fire(startPosition, groupSpeed, childSpeed, lifeTime, lineCount, fireAngle, this);
	}

	public GameObject InstanceChildObject()
	{
		return objectPool.GetObjectForType(childProjectileObject.name);
	}
}
