/*
 * Hits any Player-tagged collider entering the saw's trigger, passing the saw's position and the
 * unit direction from saw to player.
 */
using UnityEngine;

public class CircleSaw : MonoBehaviour
{
	public void OnTriggerEnter2D(Collider2D coll)
	{
		if(coll.gameObject.CompareTag("Player"))
		{
			BaseObject target = coll.transform.GetComponentInParent<BaseObject>();

			Vector3 vector = (coll.transform.position - transform.position).normalized;
			target.OnHit( new HitInfo(1000, transform.position, vector, 10f) );
		}
	}
}
