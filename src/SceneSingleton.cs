/*
 * One instance of T per scene is found or created on first access and cached in a static field.
 */
using UnityEngine;

public class SceneSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;
	private static object _lock = new object();
	
    public static bool hasInstance 
	{
        get { return _instance != null; }
    }
	
	public static T Instance
	{
		get
		{
			lock(_lock)
			{
				if (_instance == null)
				{
					// If more than one instance exists, the error is logged and the first one
					// found is still returned.
					_instance = (T) FindObjectOfType(typeof(T));
					
					if(FindObjectsOfType(typeof(T)).Length > 1)
					{
						Debug.LogError("[Singleton] Something went really wrong " +
						               " - there should never be more than 1 singleton!" +
						               " Reopening the scene might fix it.");
						return _instance;
					}
					
					// If none exists, a new GameObject carrying T is created.
					if (_instance == null)
					{
						GameObject singleton = new GameObject();
						_instance = singleton.AddComponent<T>();
						singleton.name = "(singleton)" + typeof(T).ToString();
					}
				}
				
				return _instance;
			}
		}
	}

    public void OnDestroy() 
	{
        // Destroying the instance clears the cache, so the next access searches again.
        _instance = null;
    }
}
