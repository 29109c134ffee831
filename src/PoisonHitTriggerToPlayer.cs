/*
 * Poisons an active, non-invincible Player touching this trigger, slowing it by playerSpeedRate
 * for durationTime, only while canTrigger is set.
 */
using UnityEngine;

public class PoisonHitTriggerToPlayer : MonoBehaviour
{
    public bool canTrigger = false;
    public float playerSpeedRate = 0.3f;
    public float durationTime = 20f;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!canTrigger)
        {
            return;
        }
        if (other.CompareTag("Player") && other.isActiveAndEnabled)
        {
            var player = other.GetComponentInParent<Player>();

            if (player != null && !player.invincible)
            {
                player.SetPoison(playerSpeedRate, durationTime);
            }
        }
    }

    public void OnTriggerStay2D(Collider2D collision)
    {
        // Rechecking every stay step poisons a player already inside once canTrigger becomes true.
        OnTriggerEnter2D(collision);
    }
}
