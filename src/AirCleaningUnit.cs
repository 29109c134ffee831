/*
 * While a collider tagged Player stays in this trigger, its parent Player recovers from poison by
 * recoverSpeed per fixed step, scaled by time scale.
 */
using UnityEngine;

public class AirCleaningUnit : MonoBehaviour
{
    public float recoverSpeed = 10f;

    public void OnTriggerStay2D(Collider2D other)
    {
        if (other.CompareTag("Player") && other.isActiveAndEnabled)
        {
            var player = other.GetComponentInParent<Player>();
            if (player != null)
            {
                player.PoisonRecover(recoverSpeed * Time.timeScale * Time.fixedDeltaTime);
            }
        }
    }


}
