/*
 * Component whose GameObject is marked to survive scene loads on Awake.
 */
using UnityEngine;

public class AsyncTask : MonoBehaviour
{
	private void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
	}
}
