/*
 * Tells WeaponManager whether a collider overlaps this trigger, and clears that flag when the
 * collider leaves or its object is switched off.
 */
using UnityEngine;

public class BombBlocker : MonoBehaviour
{
		private Collider2D other;

		void OnTriggerEnter2D(Collider2D other)
		{
				SceneSingleton<WeaponManager>.Instance.SetPlayerAndBombCollided(true);
				this.other = other;
		}
    
    
     void Update() {
        if (other == null) {
            return;
        }

        // When the tracked object is deactivated, the exit path runs by hand so the collided flag
        // does not stay true.
        if (!other.gameObject.activeSelf) {
            OnTriggerExit2D(other);
        }
    }


   
    
    void OnTriggerExit2D(Collider2D other) {
        SceneSingleton<WeaponManager>.Instance.SetPlayerAndBombCollided(false);
        this.other = null;
    }
}
