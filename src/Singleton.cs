using UnityEngine;

/// <summary>
/// Base of a MonoBehaviour that exists once for the whole run, not per scene: the first access
/// finds it, or makes it on a new GameObject, and keeps it across scene loads. Unlike
/// SceneSingleton it is not dropped when a scene changes.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;
	private static object _lock = new object();

	public static T Instance
	{
		get
		{
			lock(_lock)
			{
				// Unity's null also covers a destroyed instance, so a new one is made then.
				if (_instance == null)
				{
					_instance = (T) FindObjectOfType(typeof(T));

					if (_instance == null)
					{
						GameObject singleton = new GameObject();
						_instance = singleton.AddComponent<T>();
						singleton.name = "(singleton)" + typeof(T).ToString();
					}

					// Only a root object can be kept across scenes.
					if (_instance.transform.parent == null)
					{
						DontDestroyOnLoad(_instance.gameObject);
					}
				}

				return _instance;
			}
		}
	}
}
