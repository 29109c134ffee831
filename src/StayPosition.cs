/*
 * Each LateUpdate, moves the object back to the position captured by SetOriginalPosition.
 */
using UnityEngine;

public class StayPosition : MonoBehaviour {

	Vector3 originalPosition;

	public void SetOriginalPosition(){
		originalPosition = transform.position;
	}
	
	void LateUpdate () {

		transform.position = originalPosition;
	}

}
