using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Owns the twin Ottos and the merged SuperOtto; the twins share one health pool, kept here in
/// HealthValue, which they draw down through DecreaseHp.
/// </summary>
public class Otto2Controller : EnemyController
{
	[Header("Otto2Controller")]
	public Otto2 otto1;
	public Otto2 otto2;
	public SuperOtto superOtto;

	public int ottoHp;
	public int superOttoHp;

	private bool m_IsSuperOttoMode;

	/// <summary>
	/// Cancels pending invokes and coroutines first so a restart cannot run leftover timers from
	/// the previous fight.
	/// </summary>
	public override void Init()
	{
		CancelInvoke();
		StopAllCoroutines();

		m_IsSuperOttoMode = false;

		otto1.hp = ottoHp;
		otto2.hp = ottoHp;
		superOtto.hp = superOttoHp;
			
		otto1.Init();
		otto2.Init();
		superOtto.Init();

		// Item drops are capped by the twin pool before the merge and by the SuperOtto pool after
		// it.
		m_NormalItemDropMaxHp = ottoHp;
		m_DamagedItemDropMaxHp = superOttoHp;

		otto1.SetEnemyController( this );
		otto2.SetEnemyController( this );
		superOtto.SetEnemyController( this );

		// Exactly one twin is marked primary; each twin keeps a reference to the other.
		otto1.isPrimaryOtto = true;
		otto2.isPrimaryOtto = false;

		otto1.otherOtto = otto2;
		otto2.otherOtto = otto1;

		m_EnemyType = EnemyObject.EnemyType.Main;

		ResetEnemyObjectArray();
	}

	/// <summary>
	/// Always returns false, so hits on the controller itself do nothing; damage arrives through
	/// DecreaseHp instead.
	/// </summary>
	public override bool OnHit(HitInfo info)
	{
		return false;
	}

	/// <summary>
	/// Swaps which bodies are live and refills the shared pool and hp bar for the current phase.
	/// </summary>
	void ResetEnemyObjectArray()
	{
		if(!m_IsSuperOttoMode)
		{
			subEnemyObjectArray = new EnemyObject[] { otto1, otto2 };

			otto1.gameObject.SetActive( true );
			otto2.gameObject.SetActive( true );
			superOtto.SetIdleAnimationAndDeActive();

			hp = ottoHp;
			HealthValue = ottoHp;
		}
		else
		{
			subEnemyObjectArray = new EnemyObject[] { superOtto };

			otto1.SetIdleAnimationAndDeActive();
			otto2.SetIdleAnimationAndDeActive();
			superOtto.gameObject.SetActive( true );

			hp = superOttoHp;
			HealthValue = superOttoHp;
		}

		SceneSingleton<StageManager>.Instance.SetHpBar( this.gameObject, HealthValue, true );
		SceneSingleton<StageManager>.Instance.hpBar.SetFillMax();

		SceneSingleton<StageManager>.Instance.hpBar.VisibleEnemyName(true);
	}

	/// <summary>
	/// Once the pool reaches zero or below, the controller goes invincible and both twins start
	/// changing; further calls keep lowering HealthValue and repeat the change calls.
	/// </summary>
	public void DecreaseHp(int damage)
	{
		HealthValue -= damage;

		if(HealthValue <= 0)
		{
			invincible = true;

			otto1.ChangeSuperOtto();
			otto2.ChangeSuperOtto();
		}
	}

	public void ArrivedSuperOttoChangePosition()
	{
		// Both twins may report arrival, so only the first call switches to SuperOtto mode and
		// wakes it.
		if(m_IsSuperOttoMode) return;
		m_IsSuperOttoMode = true;

		ResetEnemyObjectArray();
		superOtto.WakeUp();
	}

	public override void SetAndEnableItemDrop(int normalHitDropCount, int damagedHitDropCount, int dieDropCount)
	{
		m_UseBaseSetAndEnableItemDropFunction = true;
		base.SetAndEnableItemDrop(normalHitDropCount, damagedHitDropCount, dieDropCount);
	}
}
