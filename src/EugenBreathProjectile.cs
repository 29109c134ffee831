/*
 * The projectile fired by the breath attack. PostInit keeps its target offset above the attack
 * bounds, StartDie plays the hit animation and stops movement, and OnFireInverseProjectile asks
 * the boss to fire the second spread from here.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class EugenBreathProjectile : Projectile {
	public Animator animator = null;
	private Eugen m_Eugen = null;
	public float bottomLimitReduce = 1;
	[SerializeField] private float m_TargetPositionOffsetY;

	public void SetData(Eugen eugen) {
		m_Eugen = eugen;
	}

	public override void PostInit() {
		animator.SetTrigger (MetaData.Idle);

		// With bounds min y -5, bottomLimitReduce 1 and position y 0, an offset of -7 gives -7 <
		// -4, so the offset becomes -5 - 0 + 1 = -4.
		if (m_TargetPositionOffsetY + transform.position.y < SceneSingleton<StageManager>.Instance.playerAttackBounds.min.y + bottomLimitReduce) {
			m_TargetPositionOffsetY = SceneSingleton<StageManager>.Instance.playerAttackBounds.min.y - transform.position.y + bottomLimitReduce;
		}
	}

	protected override void StartDie() {
		animator.SetTrigger (MetaData.Hit);
		isEnableMove = false;
	}

	public void OnFireInverseProjectile() {
		m_Eugen.StartBreathProjectile2 (transform);
	}
}
