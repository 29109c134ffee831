// Stand-in for ISN_Singleton<T> (Stan's Assets iOS Native): a MonoBehaviour singleton; Instance finds the live T or makes a GameObject carrying one, kept across scene loads.
using UnityEngine;

public abstract class ISN_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // Unity's null: a destroyed instance reads as null and is replaced.
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType<T>();
                if (_instance == null)
                {
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }

                Object.DontDestroyOnLoad(_instance.gameObject);
            }

            return _instance;
        }
    }

    public static T instance
    {
        get
        {
            return Instance;
        }
    }
}
