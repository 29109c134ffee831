/*
 * Trigger used while the boss rolls: any active player or bomb that enters it receives a
 * 1000-damage hit from this object's position.
 */
using UnityEngine;

public class ArmaRollingCollier : MonoBehaviour {

  public Arma arma;

  void OnTriggerEnter2D(Collider2D other) {
    if (!other.isActiveAndEnabled) return;
    if (other.CompareTag("Player") || other.CompareTag("Bomb")) {
      var baseObject = other.GetComponentInParent<BaseObject>();
      if (baseObject != null) {
        baseObject.OnHit(new HitInfo(1000, transform.position));
      }
    }
  }
}
