/*
 * Declares the landing action that a ThrowProjectile calls when its arc reaches the ground.
 */
using UnityEngine;

[RequireComponent(typeof(ThrowProjectile))]
public abstract class ThrowProjectileExplosion : MonoBehaviour {

    public abstract void StartExplosion();
}
