/*
 * Scrolls a group of spawn markers and spawns a pooled enemy whenever a marker crosses a fixed
 * height. It declares the stage won once the last marker has passed the player and no pooled
 * object is still active. Awake sorts the markers by y so that spawning follows their order of
 * arrival. Init resets positions, deactivates everything, caches the shared player reference and
 * starts a finish check once per second. The controller takes no damage itself, and setting
 * invincible is passed on to the active pooled objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ShootingMapEnemyController : EnemyObject 
{
	public Transform enemyPositionGroupTransform;
	public ObjectPool enemyObjectPool;
	public LinearProjectiles linearProjectiles;
	[Header("ShootingMapEnemyController")]
	[Space]
	public bool autoClearStage = true;
	public float mapDialogueSpeed = 2f;
	public float mapPlaySpeed = 5f;

	List<Transform> m_EnemyTransformList;

	Vector3 m_OriginalEnemyGroupPosition;
	int m_AppearIndex;

	public override bool invincible
	{
		get { return base.invincible; }
		set 
		{ 
			base.invincible = value;
			InvincibleAllObjects(value);
		}
	}

	void CheckFinish()
	{
		if (SceneSingleton<StageManager>.Instance.gameState != StageManager.GameState.Playing)
			return;

		if (m_EnemyTransformList != null)
		{
			// The list is sorted by ascending y, so the last entry is the highest marker; the
			// stage cannot end while it is still above the player.
			if (m_EnemyTransformList[m_EnemyTransformList.Count - 1].position.y >
			    m_Player.transform.position.y)
			{
				return;
			}
		}

		// Any active child of the pool keeps the stage running.
		if (IsExistActiveObject())
		{
			return;
		}
	
		linearProjectiles.StopFire();

		SceneSingleton<StageManager>.Instance.WinGame(false, new HitInfo(1000), null);
	
		StartCoroutine(DisplayStageClearDialogue());
	}

	IEnumerator DisplayStageClearDialogue()
	{
		yield return new WaitForSeconds(1f);
		StartStageClearDialogue();
	}

	/// <summary>
	/// Ignore all damages
	/// </summary>
	public override bool OnHit(HitInfo info)
	{
		return false;
	}

	public bool IsExistActiveObject()
	{
		foreach (Transform enemyObjectChild in enemyObjectPool.transform)
		{
			if (enemyObjectChild.gameObject.activeSelf == true)
			{
				return true;
			}
		}

		return false;
	}

	public override void StartPlay()
	{ 
	}

	public void InvincibleAllObjects(bool value)
	{
		foreach (Transform enemyObjectChild in enemyObjectPool.transform)
		{
			// Inactive pool children are skipped, so objects spawned later are not changed by this
			// call.
			if (enemyObjectChild.gameObject.activeSelf == true)
			{
				BaseObject[] baseObjects = enemyObjectChild.GetComponentsInChildren<BaseObject>();

				foreach (BaseObject baseObject in baseObjects)
				{
					baseObject.invincible = value;
				}
			}
		}
	}

	public override void OnFinishStageStartDialogue()
	{
		StartCoroutine(SceneSingleton<StageManager>.Instance.DisplayStartPlay(true));
	}

	protected override void Update()
	{
		if (SceneSingleton<StageManager>.Instance.gameState == StageManager.GameState.Playing)
		{
			// Translate uses the group's local axes and moves all markers along y at the stage's
			// current scroll speed while playing.
			enemyPositionGroupTransform.Translate(0, SceneSingleton<StageManager>.Instance.shootingMapSpeed * Time.deltaTime, 0);
		}

		//스폰시킬때 y + 8f부터 스폰된다.
		if ((SceneSingleton<StageManager>.Instance.playerObject != null) && (m_AppearIndex < m_EnemyTransformList.Count))
		{
			// At most one marker spawns per frame; markers are checked in sorted order, so
			// m_AppearIndex only moves forward until Init resets it.
			if (m_EnemyTransformList[m_AppearIndex].position.y < 8f)
			{
				GameObject spawnPrefab = m_EnemyTransformList[m_AppearIndex].GetComponent<ShootingMapEnemySpawnInfo>().spawnPrefab;

				// The prefab name is the pool key. Each spawned object's BaseObject components are
				// reset before it is placed at the marker.
				GameObject obj = enemyObjectPool.GetObjectForType(spawnPrefab.name);
				BaseObject[] baseObjects = obj.GetComponentsInChildren<BaseObject>();

				foreach (BaseObject baseObject in baseObjects)
				{
					baseObject.Init();
				}

				obj.transform.position = m_EnemyTransformList[m_AppearIndex].position;
				m_AppearIndex++;
			}
		}
	}

	public void StartProjectile(string projectileName, Transform attackTransform, float angle, float speed)
	{
		linearProjectiles.SetSpeed(speed);
		linearProjectiles.StartFire(projectileName, attackTransform, angle, 0f);
	}

	protected override void Awake()
	{
		hp = 0;
		HealthValue = 0;

		//enemy transform group
		{
			//get transform group from hierarchy
			m_EnemyTransformList = new List<Transform>();
			// Saved so Init can move the scrolled group back to its starting place.
			m_OriginalEnemyGroupPosition = enemyPositionGroupTransform.position;

			for (int i = 0; i < enemyPositionGroupTransform.childCount; ++i)
			{
				m_EnemyTransformList.Add(enemyPositionGroupTransform.GetChild(i));
			}

			//Sorting child group by y order
			m_EnemyTransformList.Sort((Transform a, Transform b) => 
			{
				return a.position.y.CompareTo(b.position.y);
			});
		}

		//ObjectPool
		{
			// Replaces any inspector assignment with the first pool found among the children.
			enemyObjectPool = GetComponentInChildren<ObjectPool>();
		}

		Transform textBalloonTransformTemp = transform.Find("TextBalloonPosition");

		if (textBalloonTransformTemp != null)
		{
			textBalloonTransform = textBalloonTransformTemp;
		}
		else
		{
			// Falls back to this object's own transform when no TextBalloonPosition child exists.
			textBalloonTransform = transform;
		}
	}

	//Use only debugging, determine a patrolling position radius (safe zone-player can walk avoid attacking)
	public void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawLine(new Vector3(-2.5f,0.0f,0.0f), new Vector3(-2.5f, 50000.0f, 0.0f));
		Gizmos.DrawLine(new Vector3(2.5f,0.0f,0.0f), new Vector3(2.5f, 50000.0f, 0.0f));
	}

	public override void Init()
	{
		CancelInvoke();
		StopAllCoroutines();

		SceneSingleton<StageManager>.Instance.shootingMapDialogueSpeed = mapDialogueSpeed;
		SceneSingleton<StageManager>.Instance.shootingMapPlaySpeed = mapPlaySpeed;

		if (EnemyObject.m_PlayerObject == null)
		{
			// The player reference is static on EnemyObject, so it is looked up only while unset
			// and is then shared.
			EnemyObject.m_PlayerObject = SceneSingleton<StageManager>.Instance.playerObject;

			EnemyObject.m_Player = EnemyObject.m_PlayerObject.GetComponent<Player>();
		}

		m_EnemyType = EnemyType.Main;

		SceneSingleton<StageManager>.Instance.hpBar.SetAlpha(0f);

		m_AppearIndex = 0;

		//Position Init
		{
			enemyPositionGroupTransform.position = m_OriginalEnemyGroupPosition;
			enemyObjectPool.transform.position = Vector3.zero;
		}

		//Object Init
		{
			Utils.DeactiveChildrens(enemyObjectPool.transform);
			Utils.DeactiveChildrens(enemyPositionGroupTransform);
		}

		linearProjectiles.StopFire();
		linearProjectiles.Reset();

		// The check first runs after one second and then repeats every second; CancelInvoke above
		// keeps a repeated Init from stacking a second call.
		InvokeRepeating("CheckFinish", 1f, 1f);
	}	
}
