/*
 * Spawns pooled tentacles on a timer near random entries of spawnPositionArray. Init or
 * SetInitValue sets the cap and interval. StartSpawn or CheckSpawnEnable counts active tentacles
 * and enables spawning if the count is below the cap. Update spawns once per interval until the
 * count reaches the cap. m_SpawnedTentacleList holds each pooled object once, so its active
 * entries are the live tentacles that KillEveryTentacle kills.
 */
using UnityEngine;
using System.Collections.Generic;

public class RotoersTentacleSpawner : MonoBehaviour
{	
	public ObjectPool objectPool;
	public GameObject tentacleObject;

	public Vector3[] spawnPositionArray;

	private int m_SpawnedCount = 0;
	private int m_MaxSpawnCount;

	private List<GameObject> m_SpawnedTentacleList = new List<GameObject>();


	public float spawnRangeY = 1.0f;
	public float spawnRangeX = 1.0f;

	/// <summary>
	/// Seconds since the last spawn.
	/// </summary>
	private float m_TerotoersIdleTimer;
	private float m_IdleTerotoers;

	private bool m_IsPlaying = false;

	public void CheckSpawnEnable()
	{
		m_SpawnedCount = 0;
		foreach (GameObject _go in m_SpawnedTentacleList)
		{
			if (_go.activeSelf)
				m_SpawnedCount++;
		}
		
		// With a cap of 3 and one active tentacle, spawning resumes and stops after two more
		// spawns.
		m_IsPlaying = m_SpawnedCount < m_MaxSpawnCount;
		// Preloading with the full interval makes the first Update spawn at once.
		m_TerotoersIdleTimer = m_IdleTerotoers;
	}

	public void Init(int maxSpawnCount, float spawnInterval)
	{
		m_MaxSpawnCount = maxSpawnCount;
		m_IdleTerotoers = spawnInterval;
	}

	public void StartSpawn()
	{
		m_SpawnedCount = 0;
		foreach (GameObject _go in m_SpawnedTentacleList)
		{
			if (_go.activeSelf)
				m_SpawnedCount++;
		}
		
		m_IsPlaying = m_SpawnedCount < m_MaxSpawnCount;
		m_TerotoersIdleTimer = m_IdleTerotoers;
	}

	public void StopSpawn()
	{
		m_IsPlaying = false;
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.red;

		for (int i = 0; i < this.spawnPositionArray.Length; ++i)
		{
			// Boxes are twice the range because offsets span minus to plus the range.
			Gizmos.DrawCube(spawnPositionArray[i], new Vector3(spawnRangeX * 2.0f, spawnRangeY * 2.0f));
		}
	}

	public void SetInitValue(int maxSpawnCount, float spawnInterval)
	{
		m_MaxSpawnCount = maxSpawnCount;
		m_IdleTerotoers = spawnInterval;
	}

	void Update()
	{
		if (m_IsPlaying)
		{
			m_TerotoersIdleTimer += Time.deltaTime;

			if (m_TerotoersIdleTimer >= m_IdleTerotoers)
			{
				SpawnTentacle();
				m_TerotoersIdleTimer = 0.0f;
			}
		}
	}

	public void KillEveryTentacle()
	{
		foreach (GameObject _go in m_SpawnedTentacleList)
		{
			if (_go.activeSelf)
				_go.GetComponent<RotoersTentacle>().SetDie();
		}
	}

	void SpawnTentacle()
	{
		// The integer Random.Range excludes its upper bound, so the index stays in range.
		Vector3 selectedPos = spawnPositionArray[UnityEngine.Random.Range(0, spawnPositionArray.Length)];
		selectedPos.y += Random.Range(-spawnRangeY, spawnRangeY);
		selectedPos.x += Random.Range(-spawnRangeX, spawnRangeX);

		GameObject spawnedObj = objectPool.GetObjectForType(tentacleObject.name, selectedPos);
		RotoersTentacle rotoersTentacleObj;

		rotoersTentacleObj = spawnedObj.GetComponent<RotoersTentacle>();
		rotoersTentacleObj.Init();

		// The pool reuses objects, so this check keeps each one listed only once.
		if (m_SpawnedTentacleList.Contains(spawnedObj) == false)
			m_SpawnedTentacleList.Add(spawnedObj);

		Debug.Log("m_SpawnedTentacleList.Count = " + m_SpawnedTentacleList.Count);

		// Counts spawns rather than live tentacles; deaths lower it only at the next StartSpawn or
		// CheckSpawnEnable.
		m_SpawnedCount++;

		if ( m_SpawnedCount >= m_MaxSpawnCount)
		{
			StopSpawn();
		}
	}

}
