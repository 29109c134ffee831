/*
 * Fires one pooled ball per angle in startAngleArray, all sharing the speed and bounce count set
 * by Init, which must be called first.
 */
using UnityEngine;

public class RotoersBallSpawner : MonoBehaviour
{
	public ObjectPool objectPool;
	public GameObject rotoersBallProjectileObject;
	public Transform ballStartPosition;
	public float[] startAngleArray = new float[]{-120, -60};
	public float randomAngleOffset = 10;

	private float m_Speed;
	private int m_BounceCount;
	
	public void Init(float speed, int bounceCount)
	{
		m_Speed = speed;
		m_BounceCount = bounceCount;
	}
	
	public void StopFire()
	{
	}
	public void StartFire()
	{
		for(int i=0; i<startAngleArray.Length; ++i)
		{
			GameObject projectileObject = objectPool.GetObjectForType(rotoersBallProjectileObject.name);
			RotoersBallProjectile projectile = projectileObject.GetComponent<RotoersBallProjectile>();
			// Each angle is jittered both ways, e.g. -120 with offset 10 becomes anything from
			// -130 to -110.
			projectile.Init(ballStartPosition.position,	m_Speed, startAngleArray[i] + Random.Range(-randomAngleOffset, randomAngleOffset), m_BounceCount);
		}
	}
}
