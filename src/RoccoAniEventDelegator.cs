/*
 * Passes each animation event on to the method of the same name on the linked Rocco, so animation
 * clips can start its attack steps.
 */
using UnityEngine;

public class RoccoAniEventDelegator : MonoBehaviour {

    public Rocco rocco;

    public void OnStartAttack2Projectile()
    {
        rocco.OnStartAttack2Projectile();
    }

    public void OnAttack3Rush()
    {
        rocco.OnAttack3Rush();
    }

    public void OnAttack4ProjectileStart()
    {
        rocco.OnAttack4ProjectileStart();
    }

	public void OnStartPoisonBomb() {
        rocco.OnStartPoisonBomb();
	}
}
