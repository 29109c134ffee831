/*
 * Places a pooled Dynamite at the given position each time StartWeapon is called, with no charge
 * and an empty StopWeapon. Init must run first: it applies the upgrade level's damage, bomb count
 * and explosion values, then fills the pool and the bomb counter using maxBombCount.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 오브젝트 풀링으로 다이너마이트 다중 생성 처리
/// </summary>
public class DynamiteController : PrimaryWeaponController
{
    /// <summary>
    /// Vertical offset added to the given position; for example, (2, 3, 0) becomes (2, 3.1, 0).
    /// </summary>
    private const float k_StartPosition = 0.1f;
    public int[] upgradeMaxBombCount = { 3, 4, 5, 5, 5 };

    [Header("Upgrade Power")]
    public int[] upgradeDamageArray = { 11,13,15,18,20 };
	
    [Header("Upgrade Range")]
    public float explosionMoveSpeed = 2.5f;
    public float[] upgradeRange_MoveSpeedArray = { 2.7f, 2.9f, 3.1f, 3.3f, 3.3f };
	
    [Space(15)]
    public float explosionLifeTime = 0.26f;
    public float[] upgradeRange_LifeTimeArray = { 0.29f, 0.32f, 0.35f, 0.38f, 0.38f };
    
    /// <summary>
    /// Logs an error for each upgrade array whose length differs from upgradeMaxBombCount.
    /// </summary>
    private void Validate()
    {
        if (upgradeMaxBombCount.Length != upgradeDamageArray.Length)
        {
            Debug.LogError("Must : upgradeMaxBombCount.Length == upgradeDamageArray.Length");
        }

        if (upgradeMaxBombCount.Length != upgradeRange_MoveSpeedArray.Length)
        {
            Debug.LogError("Must : upgradeMaxBombCount.Length == upgradeRange_MoveSpeedArray.Length");
        }
	
        if (upgradeMaxBombCount.Length != upgradeRange_LifeTimeArray.Length)
        {
            Debug.LogError("Must : upgradeMaxBombCount.Length == upgradeRange_LifeTimeArray.Length");
        }
    }
    
    // 초기화 및 폭탄 생성
    public override void Init()
    {
        base.Init();
        
        // A next count of 4 gives upgradeCount 3, and index 2 yields damage 15, 5 bombs, move
        // speed 3.1 and life time 0.35. A next count of 1 or less keeps the inspector values.
        int upgradeCount = (int)Global.Instance.GetWeaponNextUpgradeCount(m_WeaponId) - 1;
        if (upgradeCount > 0)
        {
            this.damage = (ObscuredInt)this.upgradeDamageArray[upgradeCount - 1];
            this.maxBombCount = (ObscuredInt)this.upgradeMaxBombCount[upgradeCount - 1];
            // The remaining count is refilled only when an upgrade applies; otherwise it is left
            // unchanged.
            m_RemainBombCount = this.maxBombCount;
            this.explosionMoveSpeed = this.upgradeRange_MoveSpeedArray[upgradeCount - 1];
            this.explosionLifeTime = this.upgradeRange_LifeTimeArray[upgradeCount - 1];
        }
	
        Load(this.weaponObject, (int)this.maxBombCount, true);
        m_BombList = pool.GetObjectPoolList(this.m_WeaponId);
        SceneSingleton<WeaponManager>.Instance.bombCounterPanel.Init((int)this.maxBombCount);
    }

    public override int GetUpgradeCount()
    {
        return upgradeDamageArray.Length;
    }

    public override void StartWeapon(Vector3 position)
    {
        PlayStartWeaponSound();
        position += Vector3.up * k_StartPosition;
        DecreaseRemainCount();

        GameObject bombObject = GetObject(m_WeaponId);
        bombObject.transform.position = position;
        Dynamite bomb = bombObject.GetComponent<Dynamite>();
        // The dynamite receives the values set in Init and counts down its own fuse from this
        // point.
        bomb.Init(this.damage, this.explosionMoveSpeed, this.explosionLifeTime, m_WeaponId);

        m_Player.SetAttackState();
    }

    public override void StopWeapon()
    {
        
    }
}
