/*
 * Lays out pooled electric soldiers in centred rows of up to four below the spawner and controls
 * them through the ObjectPoolController base by the prefab's name. The count to place must be set
 * with SetValues or SetPlayObjectsCount before StartObjects, because it stays zero otherwise and
 * nothing is placed. Each placed soldier takes its timing settings from the boss, is initialised,
 * and is then moved to its slot.
 */
using UnityEngine;

public class ElectricSoldierSpawner : ObjectPoolController 
{
	public GameObject electricSoldierObject;
	/// <summary>
	/// How many soldiers StartObjects places; the ShotgunSoldier sets it from InitAttack.
	/// </summary>
	private int playObjectCount;

	private const float k_FirstPositionX = 0;
	private const float k_PositionXOffset = -1;
	private const float k_PositionYOffset = 1;
	private const float k_Radius = 1.0f;
	private const int k_MaxXCount = 4;


	public void Init4Boss()
	{
		StartPlayMovingObjects(electricSoldierObject.name);
	}

	public override void Init()
	{
		base.Init();
	}

	public void SetPlayObjectsCount(int count)
	{
		playObjectCount = count;
	}

	public void StartPlayObjects()
	{
		StartPlayMovingObjects(electricSoldierObject.name);
	}

	public void KillObjects()
	{
		KillMovingObjects(electricSoldierObject.name);
	}

	public int GetElectricSoldierCount()
	{
		return GetObjectCount(electricSoldierObject.name);
	}

	public int GetObjectCount()
	{
		return GetObjectCount(electricSoldierObject.name);
	}

	public void StartObjects4Boss(ShotgunSoldier bossEnemy)
	{
		int remainCount1 = playObjectCount;
		int lineCount1 = remainCount1 < k_MaxXCount ? remainCount1 : k_MaxXCount;
		int xCount1 = 0, yCount1 = 0;

		// Same row bookkeeping as StartObjects, with different offsets.
		for (int i = 0; i < playObjectCount; i++)
		{
			Vector3 offsetPosition = new Vector3(1198f * (lineCount1 - 1) * -938f + xCount1 * -371f,
			                                     -yCount1 * -927f, 70f);
			Vector3 newPosition = transform.position + new Vector3(574f, 92f, 787f) + offsetPosition;
			
			remainCount1 = playObjectCount - i - 1;
			xCount1 ++;
			
			if (xCount1 >= k_MaxXCount)
			{
				lineCount1 = remainCount1 < k_MaxXCount ? remainCount1 : k_MaxXCount;
				xCount1 = 0;
				yCount1 ++;
			}
			
			GameObject electricSoldierObject = GetObject(this.electricSoldierObject.name);
			
			ElectricSoldier electricSoldier = electricSoldierObject.GetComponentInChildren<ElectricSoldier>();
			
			electricSoldier.SetValue(bossEnemy);
			electricSoldier.Init();
			electricSoldier.transform.position = newPosition;
		}
	}

	public void SetValues(int count)
	{
		playObjectCount = count;
	}
	
	public void Kill4Boss()
	{
		KillMovingObjects(electricSoldierObject.name);
	}	

	public void StartObjects(ShotgunSoldier bossEnemy)
	{
		int remainCount1 = playObjectCount;
		int lineCount1 = remainCount1 < k_MaxXCount ? remainCount1 : k_MaxXCount;
		int xCount1 = 0, yCount1 = 0;

		for (int i = 0; i < playObjectCount; i ++)
		{
			// With 6 soldiers the first row holds 4, with x offsets -1.5, -0.5, 0.5 and 1.5; the
			// second row holds the remaining 2 at -0.5 and 0.5, one unit lower.
			Vector3 offsetPosition = new Vector3(k_PositionXOffset * (lineCount1 - 1) * 0.5f + xCount1 * k_Radius, 
			                                     -yCount1 * k_PositionYOffset, 0);
			Vector3 newPosition = transform.position + new Vector3(0,-k_PositionYOffset,0) + offsetPosition;

			// Counts the soldiers still unplaced after this one, so a row change sizes the next
			// row from what is left.
			remainCount1 = playObjectCount - i - 1;
			xCount1 ++;
			
			if (xCount1 >= k_MaxXCount)
			{
				lineCount1 = remainCount1 < k_MaxXCount ? remainCount1 : k_MaxXCount;
				xCount1 = 0;
				yCount1 ++;
			}
			
			GameObject electricSoldierObject = GetObject(this.electricSoldierObject.name);

			ElectricSoldier electricSoldier;
			
			electricSoldier = electricSoldierObject.GetComponentInChildren<ElectricSoldier>();

			electricSoldier.SetValue(bossEnemy);
			// SetValue must come before Init, because Init runs InitAttack, which reads the copied
			// timing fields.
			electricSoldier.Init();
			electricSoldier.transform.position = newPosition;			
		}		
	}
}
