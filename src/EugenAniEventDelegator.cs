/*
 * Forwards animation events to the linked Eugen, so an animator on another object can reach the
 * boss methods; for the collider event, only an argument of 1 enables the colliders.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class EugenAniEventDelegator : MonoBehaviour {
	public Eugen eugen = null;

	public void OnStartXFlames() {
		eugen.OnStartXFlames ();
	}

	public void OnFireBreathProjectile() {
		eugen.OnFireBreathProjectile ();
	}

	public void OnChangeSortingLayer(int isShadowMode) {
		eugen.OnChangeSortingLayer (isShadowMode);
	}

	public void OnSetEnableBodyColliders(int enabled) {
		eugen.OnSetEnableBodyColliders (enabled == 1);
	}

	public void OnStartGroundFlame(int index) {
		eugen.OnStartGroundFlame (index);
	}

	public void OnStartMove() {
		eugen.OnStartMove ();
	}

	public void OnFireRangeProjectile() {
		eugen.OnFireRangeProjectile ();
	}


}
