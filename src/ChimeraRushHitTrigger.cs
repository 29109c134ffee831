/*
 * Reports to the assigned Chimera each time a collider tagged Player enters this trigger, and
 * ignores all other colliders.
 */
using UnityEngine;

public class ChimeraRushHitTrigger : MonoBehaviour
{
    public Chimera chimera;

    public void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Player"))
        {
            chimera.OnAttack3HitToPlayer();
        }
    }
}
