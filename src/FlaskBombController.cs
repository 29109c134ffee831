/*
 * Places a pooled FlaskBomb at the given position on each StartWeapon call, with no charge and an
 * empty StopWeapon. Init applies the upgrade level's damage, bomb count, range and small explosion
 * count. It then fills the flask pool and two ExplosionManager pools, sized from those values.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 오브젝트 풀링으로 화염병 다중 생성 처리
/// </summary>
public class FlaskBombController : PrimaryWeaponController
{
    private const float k_StartPosition = 0.1f;
    /// <summary>
    /// This array has three levels, and GetUpgradeCount reports 3 from the damage array, so every
    /// upgrade array needs three entries.
    /// </summary>
    public int[] upgradeMaxBombCount = { 3, 4, 5 };
    public GameObject explosionObject;
    public GameObject smallExplosionObject;
    /// <summary>
    /// Passed unchanged to each flask, which hands it to SetSmallExplosion.
    /// </summary>
    public float secondExplosionDamageRate = 0.5f;

    [Header("Upgrade Power")]
    public int[] upgradeDamageArray = { 11,13,15 };
	
    [Header("Upgrade Range")]
    public float explosionRange = 1f;
    public float[] upgrade_RangeArray = { 1.3f, 1.6f, 2.0f };
    public int explosionCount = 5;
    public int[] upgrade_ExplosionCountArray = { 5 ,6 , 6};
    
    /// <summary>
    /// Logs an error for each upgrade array whose length differs from upgradeMaxBombCount.
    /// </summary>
    private void Validate()
    {
        if (upgradeMaxBombCount.Length != upgradeDamageArray.Length)
        {
            Debug.LogError("Must : upgradeMaxBombCount.Length == upgradeDamageArray.Length");
        }

        if (upgradeMaxBombCount.Length != upgrade_RangeArray.Length)
        {
            Debug.LogError("Must : upgradeMaxBombCount.Length == upgradeRange_MoveSpeedArray.Length");
        }
	
        if (upgradeMaxBombCount.Length != upgrade_ExplosionCountArray.Length)
        {
            Debug.LogError("Must : upgradeMaxBombCount.Length == upgrade_ExplosionCountArray.Length");
        }
    }
    
    // 초기화 및 화염병 생성
    public override void Init()
    {
        base.Init();
        
        // A next count of 3 gives upgradeCount 2 and index 1, which yields damage 13, 4 bombs,
        // range 1.6 and 6 small explosions.
        int upgradeCount = (int)Global.Instance.GetWeaponNextUpgradeCount(m_WeaponId) - 1;
        if (upgradeCount > 0)
        {
            this.damage = (ObscuredInt)this.upgradeDamageArray[upgradeCount - 1];
            this.maxBombCount = (ObscuredInt)this.upgradeMaxBombCount[upgradeCount - 1];
            m_RemainBombCount = this.maxBombCount;
            this.explosionRange = this.upgrade_RangeArray[upgradeCount - 1];
            this.explosionCount = this.upgrade_ExplosionCountArray[upgradeCount - 1];
        }

        Load(this.weaponObject, (int)this.maxBombCount, true);
        m_BombList = pool.GetObjectPoolList(this.m_WeaponId);
        SceneSingleton<WeaponManager>.Instance.bombCounterPanel.Init((int)this.maxBombCount);
        // One main explosion is pooled per flask, since each flask spawns exactly one.
        SceneSingleton<ExplosionManager>.Instance.Load(this.explosionObject, (int)this.maxBombCount, true);
        // Small explosions are pooled as bombs times count; at the level above, that is 4 × 6 =
        // 24.
        SceneSingleton<ExplosionManager>.Instance.Load(this.smallExplosionObject, (int)this.maxBombCount * this.explosionCount, true);
    }

    public override int GetUpgradeCount()
    {
        return upgradeDamageArray.Length;
    }

    public override void StartWeapon(Vector3 position)
    {
        PlayStartWeaponSound();
        // Raised 0.1 above the given position, as in the dynamite controller.
        position += Vector3.up * k_StartPosition;
        DecreaseRemainCount();

        GameObject bombObject = GetObject(m_WeaponId);
        bombObject.transform.position = position;
        FlaskBomb bomb = bombObject.GetComponent<FlaskBomb>();
        bomb.Init(this.damage, this.secondExplosionDamageRate, this.explosionRange, this.explosionCount, m_WeaponId);

        m_Player.SetAttackState();
    }

    public override void StopWeapon()
    {
        
    }
}
