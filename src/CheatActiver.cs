/*
 * Hides its own GameObject as soon as it wakes.
 */
using UnityEngine;

public class CheatActiver : MonoBehaviour 
{
	void Awake() {
        gameObject.SetActive(false);
	}
}
