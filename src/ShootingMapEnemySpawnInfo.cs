/*
 * In the editor, when this object sits under a ShootingMapEnemyController, logs an error if that
 * controller's pool has no preset entry for spawnPrefab.
 */
using UnityEngine;

public class ShootingMapEnemySpawnInfo : MonoBehaviour 
{
	public GameObject spawnPrefab;

	private void OnValidate()
	{
		ShootingMapEnemyController shootingMapEnemyController = GetComponentInParent<ShootingMapEnemyController>();

		if (!shootingMapEnemyController) return;

		if (!shootingMapEnemyController.enemyObjectPool.ContainsPresetEntryList(spawnPrefab))
		{
			Debug.LogError(spawnPrefab.name + " prefab is not exist in the objectPool.");
		}
	}
}
