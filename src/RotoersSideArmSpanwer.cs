/*
 * Spawns pooled arm objects near an attack transform, alternating between two horizontally offset
 * sides. Init or Attack34 stores the transform, count, interval and attack state. One of the
 * attack methods then runs StartAttack m_StartCount times, either in the same frame or spread
 * through Invoke at multiples of m_Interval. Each spawn is jittered, shifted by targetOffset
 * according to the parity of a running counter, and optionally clamped to boundsLimit. The spawn
 * then receives the boss reference, the attack state and its side flag.
 */
using UnityEngine;

public class RotoersSideArmSpanwer : MonoBehaviour
{
	public Rotoers rotoers;
	public GameObject rotoersAarmObject;
	public ObjectPool objectPool;
	public Bounds boundsLimit;

	public float targetOffset = 3.0f;
	public float targetHeight = 3.0f;
	public float targetWidth = 1.4f;

	private Transform m_AttackTransform;
	/// <summary>
	/// These defaults apply until Init or Attack34 overrides them.
	/// </summary>
	private int m_StartCount = 7;
	private float m_Interval = 0.2f;

	private MovingObject.State m_AttackState = MovingObject.State.None;
	/// <summary>
	/// Running spawn counter whose parity chooses the side; only the stop methods reset it to zero.
	/// </summary>
	private uint m_SpawnSideX = 0;

	public void Init(Transform attackTransform, int newCount, float interval, MovingObject.State attackState)
	{
		// Drops pending StartAttack calls from an earlier volley but keeps the side counter.
		CancelInvoke();
		m_AttackTransform = attackTransform;
		m_StartCount = newCount;
		m_Interval = interval;
		m_AttackState = attackState;
	}

	public void StopAttack()
	{
		CancelInvoke();
		m_SpawnSideX = 0;
	}

	public void AttackAtOnce()
	{
        for(int i=0; i<m_StartCount; ++i)
		{
			StartAttack();
		}
	}

	public void AttackWithInterval()
	{
        for(int i=0; i<m_StartCount; ++i)
		{
			// The first spawn is immediate. With a count of 3 and an interval of 0.2, spawns
			// happen at 0, 0.2 and 0.4 seconds.
			if (i == 0)
				StartAttack();
			else
				Invoke("StartAttack", i * m_Interval);
		}
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.blue;
		// Boxes are drawn around the world origin, not around the attack transform.
		Gizmos.DrawWireCube(new Vector3(targetOffset, 0.0f), new Vector3(targetWidth, targetHeight));
		Gizmos.DrawWireCube(new Vector3(-targetOffset, 0.0f), new Vector3(targetWidth, targetHeight));
	}

	public void AttackWithIntervalRandomTheta()
	{
        for(int i=0; i<m_StartCount; ++i)
		{
			if (i == 0)
				StartAttack();
			else
				Invoke("StartAttack", i * m_Interval);
		}        
	}

	public void StopAttackWithIntervalRandomTheta()
	{
		CancelInvoke();
		m_SpawnSideX = 0;
	}

	public void Attack34(Transform attackTransform, int newCount, float interval, MovingObject.State attackState)
	{
		CancelInvoke();
		m_AttackTransform = attackTransform;
		m_StartCount = newCount;
		m_Interval = interval;
		m_AttackState = attackState;
	}

	public void AttackOneShot()
	{
        for(int i=0; i<m_StartCount; ++i)
		{
			StartAttack();
		}
	}

	void StartAttack()
	{
		// The x and y of a point in the unit sphere lie within the unit disc, so after scaling
		// they stay within targetWidth and targetHeight. The z value keeps its random value unless
		// the clamp below rebuilds the vector with z set to 0.
		Vector3 randomPos = Random.insideUnitSphere;
		randomPos.x = randomPos.x * targetWidth;
		randomPos.y = randomPos.y * targetHeight;
		randomPos += m_AttackTransform.position;
		
		// Post-increment: counter 0 gives true and adds targetOffset, counter 1 gives false and
		// subtracts it.
		bool isLeft = (m_SpawnSideX++ % 2) == 0 ? true : false;
		if (isLeft)
			randomPos.x += targetOffset;
		else
			randomPos.x -= targetOffset;

		// A boundsLimit with zero size in both axes disables clamping.
		if (boundsLimit.size.x > 0.0f || boundsLimit.size.y > 0.0f)
		{
			randomPos = new Vector3(
				Mathf.Clamp (randomPos.x, boundsLimit.min.x, boundsLimit.max.x), 
				Mathf.Clamp (randomPos.y, boundsLimit.min.y, boundsLimit.max.y), 
				0); 
		}

        // The pool is keyed by the prefab's name.
        GameObject rotoersArmObj = objectPool.GetObjectForType(rotoersAarmObject.name, randomPos);
        RotoersArm rotoersArm = rotoersArmObj.GetComponent<RotoersArm>();
		rotoersArm.SetAttack(rotoers, m_AttackState);
		rotoersArm.SetAttack34Value(isLeft);
	}

}
