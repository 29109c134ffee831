/*
 * Scrolls this object along world y at the stage's map speed and, when enabled, deactivates it
 * once it falls below -7.6.
 */
using UnityEngine;

public class ShootingMapMoving : MonoBehaviour 
{
	public bool isAutoDeactive = true;

	void Update()
	{
		transform.Translate(0, SceneSingleton<StageManager>.Instance.shootingMapSpeed * Time.deltaTime, 0, Space.World);

		if (isAutoDeactive)
		{
			if (transform.position.y < -7.6f)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
