/*
 * Hands every 2D collision on this object to the assigned Chimera's CollisionToPlayer, without
 * filtering by tag.
 */
using UnityEngine;

public class ChimeraPullBackDelegator : MonoBehaviour
{
    public Chimera chimera;

    private void OnCollisionEnter2D(Collision2D coll)
    {
        chimera.CollisionToPlayer(coll);
    }

}
