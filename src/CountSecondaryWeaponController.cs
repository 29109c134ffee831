/*
 * Base for secondary weapons limited by a number of uses instead of fuel. canUse is true while the
 * remaining count is above zero, and Init and RefillFireCount reset the count to maxFireCount.
 * DecreaseFireCount spends one use unless the weapon is infinite. When the count runs out it tries
 * a refill and then a recharge, and it logs the use and updates the gage and button.
 */
using UnityEngine;

public abstract class CountSecondaryWeaponController : SecondaryWeaponController
{
    [Header("(Upgrade) Count")]
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt maxFireCount = 1;
    /// <summary>
    /// The number of entries in upgradeFireCount is what GetUpgradeCount reports.
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] upgradeFireCount = new CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] { 2, 3 };
    
    public override bool canUse
    {
        get { return m_RemainedFireCount > 0; }
    }

    public override void Init()
    {
        base.Init();
        m_RemainedFireCount = maxFireCount;
    }

    public override int GetUpgradeCount()
    {
        return upgradeFireCount.Length;
    }

    public override float GetRemainedFireCount()
    {
        return m_RemainedFireCount;
    }

    public override float GetMaxFireCount()
    {
        return maxFireCount;
    }

    /// <summary>
    /// The value is truncated to an int and capped at maxFireCount. For example, 3.7 with a maximum
    /// of 2 becomes 3 and then 2.
    /// </summary>
    public override void SetFireCount(float value)
    {
        if (isInfinity)
            return;

        m_RemainedFireCount = (int)value;

        if (m_RemainedFireCount > maxFireCount)
            m_RemainedFireCount = maxFireCount;

        m_UseCountGage.gage = m_RemainedFireCount;
        m_UseCountGage.SetGageBar();
    }

    public override void RefillFireCount()
    {
        m_RemainedFireCount = maxFireCount;

        m_UseCountGage.gage = m_RemainedFireCount;
        m_UseCountGage.SetGageBar();
        SetButtonInteractable();
    }

    protected void DecreaseFireCount()
    {
        if (isInfinity == false)
        {
            m_RemainedFireCount--;

            // TryRefillFireCount runs only once the count reaches zero. A recharge happens only if
            // that refill returns false and the weapon is rechargeable.
            if (m_RemainedFireCount <= 0 && TryRefillFireCount() == false)
            {
                if (rechargeable)
                    RechargeFireCount();
            }
        
            Global.Instance.IncreaseLog("UseAllSecondary", 1);
            Global.Instance.IncreaseLog("UseWeapon", 1, m_WeaponId);
        }

        // The gage, button state and stage use count are updated even for an infinite weapon.
        m_UseCountGage.gage = m_RemainedFireCount;
        m_UseCountGage.SetGageBar();
        SetButtonInteractable();

        Singleton<StageScoreManager>.Instance.AddSecondaryWeaponUseCount();
    }
}
