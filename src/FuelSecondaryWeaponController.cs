/*
 * Base class for secondary weapons whose ammunition is a continuous fuel amount rather than a shot
 * count. Subclasses call DecreaseFuel while firing; it clamps fuel at zero, records usage, tries a
 * refill or recharge, and updates the gauge and button. Fuel is held as an ObscuredFloat from the
 * anti-cheat library, so it is not kept as a plain float in memory.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public abstract class FuelSecondaryWeaponController : SecondaryWeaponController
{
    public float fuel = 5f;
    public float[] upgradeDurationArray = new float[] { 6f, 7f, 8f };

    protected ObscuredFloat m_Fuel;
    protected bool m_IsFire;
    
    public override bool canUse
    {
        get { return (float) m_Fuel > 0f; }
    }

    public override float GetRemainedFireCount()
    {
        return m_Fuel;
    }

    public override int GetUpgradeCount()
    {
        // The upgrade level count comes from the duration array, so subclasses' other upgrade
        // arrays are checked against its length.
        return upgradeDurationArray.Length;
    }

    public override void StartWeapon(Vector3 position)
    {
        Debug.LogError(gameObject.name + " is not Implement StartWeapon");
    }

    public override void StopWeapon()
    {
        Debug.LogError(gameObject.name + " is not Implement StopWeapon");
    }

    public override float GetMaxFireCount()
    {
        return fuel;
    }

    public override void RefillFireCount()
    {
        m_Fuel = fuel;

        m_UseCountGage.gage = m_Fuel;
        m_UseCountGage.SetGageBar();
        SetButtonInteractable();
    }

    public override void SetFireCount(float value)
    {
        // In infinite mode the stored fuel is left unchanged; otherwise values above the maximum
        // are capped to it.
        if (isInfinity) return;

        m_Fuel = value;
        if (m_Fuel > fuel)
        {
            m_Fuel = fuel;
        }

        m_UseCountGage.gage = m_Fuel;
        m_UseCountGage.SetGageBar();
    }

    protected void DecreaseFuel(float value)
    {
        if (!isInfinity)
        {
            m_Fuel -= value;
            // Dropping below zero clamps fuel to zero and logs the emptying. It then tries a
            // refill, falling back to a recharge when the refill fails and the weapon is
            // rechargeable.
            if (m_Fuel < 0f)
            {
                m_Fuel = 0f;
                Global.Instance.IncreaseLog("UseAllSecondary", 1);
                Global.Instance.IncreaseLog("UseWeapon", 1, m_WeaponId);
                if (!TryRefillFireCount() && rechargeable)
                {
                    RechargeFireCount();
                }
            }
        }

        // The gauge, button and stage use count are updated on every call, even in infinite mode.
        m_UseCountGage.gage = m_Fuel;
        m_UseCountGage.SetGageBar();
        SetButtonInteractable();

        StageScoreManager.Instance.AddSecondaryWeaponUseCount();
    }
}
