/*
 * Pulls items that enter its circle trigger toward the parent transform. The trigger radius is
 * scaled by the helmet magnet factor.
 */
using UnityEngine;

public class ItemMagnet : MonoBehaviour
{
		const float force = 0.3f;
		float originalMagnetScale;

		public ItemMagnet()
		{
		}

		public void Init()
		{
				var mag = GetComponent<CircleCollider2D>();
				mag.radius = originalMagnetScale * HelmetEffectManager.Instance.GetItemMagnetScale();
		}

		void Awake()
		{
				// Keeps the unscaled radius so each Init scales from the base value instead of
				// compounding.
				originalMagnetScale = GetComponent<CircleCollider2D>().radius;
		}

		void OnTriggerEnter2D(Collider2D other)
		{
				if (other.isActiveAndEnabled)
				{
						var item = other.GetComponent<Item>();
						item.Obtain(transform.parent, force);
				}
		}
}
