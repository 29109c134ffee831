/*
 * Reports landings: touching ProjectileBoundary calls Sachika.Landed.
 */
using UnityEngine;

public class SachikaFoot : MonoBehaviour
{
	public Sachika sachika;

	void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.gameObject.CompareTag("ProjectileBoundary"))
		{
			sachika.Landed();
		}
	}
}
