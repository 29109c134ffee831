/// <summary>
/// Base for secondary weapons. Subclasses supply the fire-count bookkeeping and canUse, while this
/// class handles recharging, the use-count gage and the button state. When the weapon is
/// rechargeable, RechargeFireCount starts a timer that Update advances, filling the button icon
/// from 0 to 1. When rechargeTime is reached, Update calls RefillFireCount and then ResetCharging.
/// Init takes the WeaponManager's default gage unless SetGageBar has already set one.
/// </summary>
public abstract class SecondaryWeaponController : WeaponController
{
    public UnityEngine.Sprite playerWeaponImage;
    public bool rechargeable;
    public float rechargeTime = 1.0f;
    public bool isInfinity;
    protected ISecondaryWeaponGagePanel m_UseCountGage;
    protected float m_WeaponMoveSpeed = 1f;
    /// <summary>
    /// ObscuredInt keeps the count obscured in memory.
    /// </summary>
    protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_RemainedFireCount;
    private bool m_IsInRecharing;
    private float m_ElapsedChargingTime;

    public abstract void RefillFireCount();
    public abstract float GetRemainedFireCount();
    public abstract float GetMaxFireCount();
    public abstract void SetFireCount(float value);

    public override void Init()
    {
        base.Init();
        if (m_UseCountGage == null)
        {
            m_UseCountGage = SceneSingleton<WeaponManager>.Instance.secondaryWeaponUseCountGage;
        }
        ResetCharging();
    }

    public override UnityEngine.Color GetDisableButtonColor()
    {
        // The disabled button shows blue while recharging and red otherwise.
        if (m_IsInRecharing == true)
        {
            return UnityEngine.Color.blue;
        }
        return UnityEngine.Color.red;
    }

    public virtual void SetPlayerMoveState(bool isMoving, ref UnityEngine.Vector3 moveDistance)
    {
        if (isMoving == true)
        {
            m_Player.SetAttack2MoveState();
        }
        else
        {
            m_Player.SetAttack2IdleState();
        }
    }

    public float GetWeaponMoveSpeed()
    {
        return m_WeaponMoveSpeed;
    }

    protected bool TryRefillFireCount()
    {
        // On success this shows the helmet effect, posts a notice, refills and returns true. On
        // false the caller handles the empty weapon itself.
        if (HelmetEffectManager.Instance.RefillSecondaryWeapon() == true)
        {
            m_Player.ShowHelmetEffect();
            SceneSingleton<StageManager>.Instance.AddNotice(GameData.Instance.texts["HelmetEffRun_RefillSecondaryWeapon"]);
            RefillFireCount();
            return true;
        }
        return false;
    }

    protected void RechargeFireCount()
    {
        // Weapons that are not rechargeable never enter recharging.
        if (rechargeable == false)
        {
            return;
        }
        m_IsInRecharing = true;
        m_ElapsedChargingTime = 0;
    }

    public void ResetCharging()
    {
        // For weapons that are not rechargeable, the button icon is never touched.
        if (rechargeable == false)
        {
            return;
        }
        m_IsInRecharing = false;
        SceneSingleton<WeaponManager>.Instance.SetSecondaryButtonIconCoolAmount(1f);
    }

    protected virtual void Update()
    {
        if (m_IsInRecharing == true)
        {
            // The check comes before the increment, so the refill lands on the frame after elapsed
            // reaches rechargeTime. With rechargeTime 1, the icon shows 0.5 at half a second. A
            // rechargeTime of 0 refills on the first frame without dividing.
            if (m_ElapsedChargingTime >= rechargeTime)
            {
                RefillFireCount();
                ResetCharging();
            }
            else
            {
                m_ElapsedChargingTime += UnityEngine.Time.deltaTime;
                SceneSingleton<WeaponManager>.Instance.SetSecondaryButtonIconCoolAmount(m_ElapsedChargingTime / rechargeTime);
            }
        }
    }

    public virtual void SetButtonInteractable()
    {
        SceneSingleton<WeaponManager>.Instance.secondaryButtonInteractable = canUse;
    }

    protected override void PlayStartWeaponSound()
    {
        SoundManager.Instance.PlayEffect2(startWeaponClip);
    }

    protected void SetGageBar(float maxCount, ISecondaryWeaponGagePanel gagePanel)
    {
        // The default slot and gage, and the current gage, are hidden before the swap.
        // m_UseCountGage must already be set, for example by Init.
        SceneSingleton<WeaponManager>.Instance.secondaryWeaponUseCountSlot.gameObject.SetActive(false);
        SceneSingleton<WeaponManager>.Instance.secondaryWeaponUseCountGage.gameObject.SetActive(false);
        OffGageBar();
        m_UseCountGage = gagePanel;
        // The new gage starts full.
        m_UseCountGage.gage = maxCount;
        m_UseCountGage.maxGage = maxCount;

        m_UseCountGage.Init();
        m_UseCountGage.SetGageBar();
    }

    protected void OffGageBar()
    {
        m_UseCountGage.Show(false);
    }

    protected void OnGageBar()
    {
        m_UseCountGage.Show(true);
    }

    public virtual bool canUse
    {
        get
        {
            // The base reports the weapon as unusable; subclasses override this.
            return false;
        }
    }
}
