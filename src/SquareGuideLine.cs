/*
 * Places, scales and rotates the object about the z axis, then shows it.
 */
using UnityEngine;

public class SquareGuideLine : MonoBehaviour {

	public void ShowGuideLine(Vector3 position, Vector3 scale , float angle)
	{
		transform.position = position;
		transform.localScale = scale;
		transform.rotation = Quaternion.AngleAxis (angle, Vector3.forward);
		gameObject.SetActive (true);
	}
}
