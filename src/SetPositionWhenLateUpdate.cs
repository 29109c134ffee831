/*
 * Each LateUpdate, the world position is overwritten with a fixed target.
 */
using UnityEngine;

public class SetPositionWhenLateUpdate : MonoBehaviour 
{
	public Vector3 targetPosition = Vector3.zero;
	
	public void LateUpdate () 
	{
		transform.position = targetPosition;
	}
}
