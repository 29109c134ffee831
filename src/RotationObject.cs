using UnityEngine;

public class RotationObject : MonoBehaviour 
{
	public float rotationSpeed = 60.0f;

	// Update is called once per frame
	void Update () 
	{
		// Rotation speed is in degrees per second around the Z axis.
		transform.Rotate(Vector3.forward, rotationSpeed * Time.deltaTime);
	}
}
