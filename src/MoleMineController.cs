using UnityEngine;

public class MoleMineController : ChickenBombController {

	public GameObject MoleTrailObject;

	/// <summary>
	/// Takes a pooled trail object by its prefab's name and moves it to the given position.
	/// </summary>
	public void StartMoleTrail(Vector3 position)
	{
		GameObject obj = GetObject(MoleTrailObject.name);
		obj.transform.position = position;
	}
}
