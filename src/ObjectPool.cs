using UnityEngine;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour
{
	[System.Serializable]
	public class ObjectPoolEntry
	{
		public GameObject						prefab;
		public int								count;
		[HideInInspector]public List<GameObject> pool;
		[HideInInspector]public int              poolIndex;
		public bool								 willGrow = true;
		
		public ObjectPoolEntry(GameObject prefab, int count, bool willGrow = true)
		{
			this.prefab    = prefab;
			this.count     = count;
			this.willGrow  = willGrow;
			this.poolIndex = -1;
		}
	}
	
	public List<ObjectPoolEntry> presetEntryList;
	
	private Dictionary<string, ObjectPoolEntry> entryDictionary = null;
	private bool isSetup = false;

	public void InitPool()
	{
		foreach(var _item in entryDictionary)
		{
			ObjectPoolEntry entry = _item.Value;
			
			for(int i = 0; i < entry.pool.Count; ++ i)
			{
				GameObject obj = entry.pool[i];
				if(obj.activeSelf)
				{
					obj.SetActive(false);
				}
			}
		}
	}

	public bool ContainsPresetEntryList(GameObject prefab)
	{
		for(int i = 0; i < presetEntryList.Count; ++ i)
		{          
			ObjectPoolEntry entry = presetEntryList[i];
			if(entry.prefab == prefab)
			{
				return true;
			}
		}

		return false;
	}
	
	// Create the pool entries.  This could be done based on a number
	// of situations.  The most efficient would be to create static preexisitng
	// pools in your scene file and point to those objects rather than 
	// instantiating new ones.
	void MakeEntryPool(ObjectPoolEntry objectEntry)
	{		
		objectEntry.pool = new List<GameObject>();
		
		for (int i = 0; i < objectEntry.count; i++)
		{
			GameObject obj = Instantiate(objectEntry.prefab) as GameObject;
			
			obj.transform.SetParent(transform);
			obj.transform.position   = transform.position;
			obj.transform.localScale = objectEntry.prefab.transform.localScale;
			obj.name 				 = objectEntry.prefab.name;
			
			objectEntry.pool.Add(obj);
			obj.SetActive(false);
		}
	}
	
	// Grab a previously created object from the pool.
	// An object of type 'objectType' must already exist in the pool.
	public GameObject GetObjectForType(string objectType)
	{
		// Throws KeyNotFoundException when no entry was added under this name; keys are prefab
		// names.
		ObjectPoolEntry entry = entryDictionary[objectType];
		
		GameObject prefab = entry.prefab;

		// Hands objects out in round-robin order, starting at index 0 after construction's -1.
		entry.poolIndex++;	// 順番に発射させる

		if(entry.poolIndex >= entry.pool.Count)
		{
			entry.poolIndex = 0;
		}

		GameObject obj = entry.pool[ entry.poolIndex ];

		// if it's not active, return it
		if (!obj.activeSelf) 
		{
			obj.SetActive(true);
			
			return obj;
		}

		// 一周したがアクティブなプレハブ無し
		// else continue
		// 見つかったら終了
		for (int i = 0; i < entry.pool.Count; i++)
		{
			obj = entry.pool[ i ];
			
			// if it's not active, return it
			if (!obj.activeSelf) 
			{
				entry.poolIndex = i;
				obj.SetActive(true);
				
				return obj;
			}
		}
		
		// We didn't find an object.  Should we grow?
		if (entry.willGrow) 
		{
			GameObject clone = Instantiate(prefab) as GameObject;
			
			clone.transform.SetParent( gameObject.transform );
			clone.transform.position   = transform.position;
			clone.transform.localScale = entry.prefab.transform.localScale;
			clone.name 				   = prefab.name;
			
			entry.pool.Add(clone);
			clone.SetActive(true);
			
			// Up the count so that we know how many are supposed to 
			// be in the pool
			entry.count ++;
			entry.poolIndex = (entry.pool.Count-1);
			
			print( "Warnning! " + clone.name + " object pool is over. Count: " + entry.count );
			
			return clone;
		}
		
		return null;
	}
	
	// Get an object from the pool at a specified position.
	public GameObject GetObjectForType(string objectType, Vector3 position)
	{
		// Check the pool for the first active object.
		// If no object is found, allocate more objects.
		// Update the desired index to the newly allocated object.
		GameObject obj = GetObjectForType (objectType);
		if (obj != null)
		{
			obj.transform.position = position;
		}
		
		return obj;
	}
	
	public void Reset()
	{
		//reset to inactive
		Utils.DeactiveChildrens(transform);

	}

	public List<GameObject> GetObjectPoolList(string objectType)
	{
		var entry = entryDictionary[ objectType ];
		return entry.pool;
	}

	public int GetObjectCount(string objectType)
	{
		// Unknown types report zero instead of throwing, unlike the other lookups.
		if(entryDictionary.ContainsKey((objectType)) == false)
		{
			return 0;
		}

		var entry = entryDictionary[ objectType ];
		return entry.pool.Count;
	}

	public void RemoveAllEntry()
	{
		entryDictionary.Clear();
	}
	
	void Awake()
	{
		Init();
	}

	public void Init()
	{
		// Guards against rebuilding pools when both Awake and a caller invoke Init.
		if(isSetup)
		{
			return;
		}

		isSetup = true;

		entryDictionary = new Dictionary<string, ObjectPoolEntry> ();
		foreach(ObjectPoolEntry entry in presetEntryList)
		{
			AddEntry( entry.prefab, entry.count, entry.willGrow );
		}
	}

	public void AddEntry(GameObject prefab, int count, bool willGrow = true)
	{
		// A duplicate prefab name only raises count; no extra objects are made until the pool
		// grows on demand.
		if(entryDictionary.ContainsKey(prefab.name))
		{
			ObjectPoolEntry findedEntry = entryDictionary[prefab.name];
			findedEntry.count += count;
			return;
		}

		ObjectPoolEntry entry = new ObjectPoolEntry(prefab, count, willGrow);
		
		// make pools for each object
		MakeEntryPool(entry);
		
		// Let's associate the pool with the objectType, just for ease
		if(entryDictionary == null)
		{
			Init ();
		}

		entryDictionary.Add(prefab.name, entry);
	}
}
