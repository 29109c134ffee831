/*
 * Passes the player leaving this child trigger on to the MiniMine on a parent, which turns its
 * collisions back on.
 */
using UnityEngine;

public class MiniMineTrigger : MonoBehaviour {

	MiniMine miniMine;

	void Awake()
	{
		miniMine = GetComponentInParent<MiniMine>();
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if (other.isActiveAndEnabled && other.CompareTag("Player"))
		{
			miniMine.OnPlayerExitTrigger();
		}
	}
}
