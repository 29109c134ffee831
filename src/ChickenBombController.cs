/*
 * Places pooled bombs after a hold-to-charge delay. StartWeapon begins a charge, Update advances
 * the elapsed time and the on-screen timer, and when the elapsed time reaches installDelay,
 * charging stops and ShotProjectile puts a ChickenBomb in front of the player. Init must run
 * first, because it applies the upgrade level's values, adjusts installDelay through the helmet
 * effect and fills the pool with maxBombCount objects. Moving, pull-back and the elec event all
 * cancel a charge through StopWeapon.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 오브젝트 풀링으로 설치형 폭탄 다중 생성 처리
/// </summary>
public class ChickenBombController : PrimaryWeaponController
{
    /// <summary>
    /// True from a started charge until it completes or is cancelled; Update does nothing while it
    /// is false.
    /// </summary>
    private bool m_IsCharging;
    /// <summary>
    /// Elapsed charge time in seconds, counted up from 0 toward installDelay; despite the name, it
    /// is not a delay setting.
    /// </summary>
    private float m_InstallDelay;
    /// <summary>
    /// The inspector value of installDelay, kept so Init can undo upgrade or helmet changes when no
    /// upgrade applies.
    /// </summary>
    private float m_OriginalInstallDelay;

    public float bombStartPosition = 0.5f;
    public float minCoolTime = 1f;

    [Header("Upgrade Bomb Count")]
    public int[] upgradeMaxBombCount = { 1, 2, 2 };

    [Header("Upgrade Power")]
    public int[] upgradeDamageArray = { 11, 12, 13, 14, 15 };

    [Header("Upgrade Range")]
    public float explosionMoveSpeed = 2f;
    public float[] upgradeRange_MoveSpeedArray = { 2.5f, 2.7f, 3f, 3f, 3f };

    [Space(15)]
    public float explosionLifeTime = 0.3f;
    public float[] upgradeRange_LifeTimeArray = { 0.33f, 0.36f, 0.4f, 0.4f, 0.4f };

    [Header("Upgrade Move Distance(Ignore If RabbitBomb)")]
    public float lifeDistance = 0.6f;
    public float[] upgradeMove_LifeDistanceArray = { 0.8f, 1f, 1f, 1f, 1f };

    [Header("Upgrade Move Speed")]
    public float speed = 0.5f;
    public float[] upgradeMove_SpeedArray = { 0.8f, 1f, 1f, 1f, 1f };

    [Header("Upgrade InstallSpeed")]
    public float installDelay = 1f;
    public float[] upgradeInstallDelayArray = { 0.8f, 0.7f, 0.6f, 0.5f, 0.5f };
    
    /// <summary>
    /// Logs a warning for each upgrade array whose length differs from upgradeDamageArray, the
    /// array GetUpgradeCount reports as the level count; upgradeMaxBombCount is not checked because
    /// SetUpgradeValue clamps its index.
    /// </summary>
    private void Validate()
    {
        if (upgradeDamageArray.Length != upgradeRange_MoveSpeedArray.Length) Debug.LogWarning("Must : upgradeDamageArray.Length == upgradeRange_MoveSpeedArray.Length");
        if (upgradeDamageArray.Length != upgradeRange_LifeTimeArray.Length) Debug.LogWarning("Must : upgradeDamageArray.Length == upgradeRange_LifeTimeArray.Length");
        if (upgradeDamageArray.Length != upgradeMove_LifeDistanceArray.Length) Debug.LogWarning("Must : upgradeDamageArray.Length == upgradeMove_LifeDistanceArray.Length");
        if (upgradeDamageArray.Length != upgradeMove_SpeedArray.Length) Debug.LogWarning("Must : upgradeDamageArray.Length == upgradeMove_SpeedArray.Length");
        if (upgradeDamageArray.Length != upgradeInstallDelayArray.Length) Debug.LogWarning("Must : upgradeDamageArray.Length == upgradeInstallDelayArray.Length");
    }
    
    protected override void Awake()
    {
        base.Awake();
        // Copied in Awake, before any Init, so it holds the serialized value rather than one
        // already changed by SetUpgradeValue or the helmet calculation.
        m_OriginalInstallDelay = installDelay;
    }

    // 초기화 및 폭탄 생성
    public override void Init()
    {
        base.Init();
        
        // The stored count is one ahead of the level reached, so a next count of 1 or less keeps
        // the base values. For example, a next count of 3 gives upgradeCount 2 and reads index 1
        // of every upgrade array.
        int upgradeCount = (int)Global.Instance.GetWeaponNextUpgradeCount(m_WeaponId) - 1;
        if (upgradeCount > 0)
        {
            SetUpgradeValue(upgradeCount);
        }
        else
        {
            // installDelay is passed by ref to the helmet calculation below on every Init, so
            // restoring it here stops one Init's adjustment from being applied on top of the next.
            installDelay = m_OriginalInstallDelay;
        }
        
        HelmetEffectManager.Instance.CalPrimaryWeaponInstallTime(ref installDelay);

        // The pool and the counter panel are both sized from maxBombCount after the upgrade values
        // above have been applied.
        Load(this.weaponObject, (int)this.maxBombCount, true);
        m_BombList = pool.GetObjectPoolList(this.m_WeaponId);
        SceneSingleton<WeaponManager>.Instance.bombCounterPanel.Init((int)this.maxBombCount);
        
        m_IsCharging = false;
    }

    /// <summary>
    /// The arrays are read at upgradeCount - 1, so each must have at least upgradeCount entries;
    /// upgradeMaxBombCount has three entries against five for the rest, so levels past its end
    /// reuse its last entry.
    /// </summary>
    protected virtual void SetUpgradeValue(int upgradeCount)
    {
        this.damage = (ObscuredInt)this.upgradeDamageArray[upgradeCount - 1];
        this.explosionMoveSpeed = this.upgradeRange_MoveSpeedArray[upgradeCount - 1];
        this.explosionLifeTime = this.upgradeRange_LifeTimeArray[upgradeCount - 1];
        this.lifeDistance = this.upgradeMove_LifeDistanceArray[upgradeCount - 1];
        this.speed = this.upgradeMove_SpeedArray[upgradeCount - 1];
        this.installDelay = this.upgradeInstallDelayArray[upgradeCount - 1];
        // With the three-entry default array, upgradeCount 1 gives 1 bomb and 2 gives 2, while 4
        // clamps to index 2 and also gives 2.
        this.maxBombCount = (ObscuredInt)this.upgradeMaxBombCount[Mathf.Min(upgradeCount, this.upgradeMaxBombCount.Length) - 1];
        // The remaining count is refilled to the new maximum.
        m_RemainBombCount = this.maxBombCount;
    }

    public override int GetUpgradeCount()
    {
        return this.upgradeDamageArray.Length;
    }
    
    public override void OnBulletTime()
    {
        // The direction guide is shown only when the secondary weapon is not the active attack
        // mode.
        if (SceneSingleton<WeaponManager>.Instance.attackMode != WeaponManager.AttackMode.Secondary)
        {
            m_Player.SetDirectionGuide(true);
        }
    }

    public override void OnEndBulletTime()
    {
        m_Player.SetDirectionGuide(false);
    }
    
    // 버튼 누를때 : 폭탄 설치 준비(차징 시작)
    public override void StartWeapon(Vector3 position)
    {
        // Presses during a running charge are ignored, so the elapsed time is not reset.
        if (m_IsCharging) return;

        PlayStartWeaponSound();
        SceneSingleton<WeaponManager>.Instance.SetAttackMode(WeaponManager.AttackMode.Primary);
        m_Player.SetAttackState();

        // A positive delay starts a charge that Update completes; a zero or negative delay places
        // the bomb within this same call.
        if (installDelay > 0)
        {
            SceneSingleton<WeaponManager>.Instance.weaponTimerPanel.Active();
            m_IsCharging = true;
            m_InstallDelay = 0;
        }
        else
        {
            StopWeapon();
            ShotProjectile();
            m_Player.SetAttackState();
        }
    }

    // 버튼 뗀 후 : 폭탄 설치(차징 끝)
    public override void StopWeapon()
    {
        // A release with no active charge does nothing, so releasing after Update has already
        // placed the bomb changes no state.
        if (!m_IsCharging) return;

        m_IsCharging = false;
        SceneSingleton<WeaponManager>.Instance.weaponTimerPanel.Deactive();
        SceneSingleton<WeaponManager>.Instance.SetAttackModeWithCompare(WeaponManager.AttackMode.Primary, WeaponManager.AttackMode.Idle);
    }

    public override void OnPlayerMove()
    {
        // Moving cancels the charge without placing a bomb; the pull-back and elec events below do
        // the same.
        StopWeapon();
    }

    public override void PullBackEvent()
    {
        StopWeapon();
    }

    public override void ElecEvent()
    {
        StopWeapon();
    }

    public override bool IsAttackMoiton()
    {
        return m_IsCharging;
    }

    /// <summary>
    /// 차징 처리(타이머 증가, 발사 처리)
    /// </summary>
    void Update()
    {
        if (!m_IsCharging) return;
        
        // installDelay is positive here because a charge only starts when it is. With a 0.8 s
        // delay and 0.4 s elapsed, the panel shows 0.5.
        SceneSingleton<WeaponManager>.Instance.weaponTimerPanel.SetTimerValue(m_InstallDelay / installDelay);

        // The check runs before the increment, so the bomb is placed on the frame after the
        // elapsed time reaches the delay: about the 49th frame for 0.8 s at 60 fps.
        if (m_InstallDelay >= installDelay)
        {
            // StopWeapon runs first, so the charge has ended and the timer panel is hidden before
            // the bomb is spawned.
            StopWeapon();
            ShotProjectile();
        }
        else
        {
            m_InstallDelay += Time.deltaTime;
        }
    }
    
    /// <summary>
    /// 차징 완료 : 폭탄 발사
    /// </summary>
    protected virtual void ShotProjectile()
    {
        m_Player.OnFinishAttack();
        DecreaseRemainCount();

        // The spawn point is the player's position plus the direction scaled by bombStartPosition.
        // With a unit direction to the right and 0.5, the bomb appears half a unit to the player's
        // right.
        Vector3 bombDirection = Utils.FreeTo8Direction(m_Player.direction);
        Vector3 position = m_Player.transform.position;
        position = position + (bombDirection * bombStartPosition);

        // The bomb comes from the pool filled in Init and is moved into place before its Init
        // receives the current upgrade values.
        GameObject bombObject = GetObject(m_WeaponId);
        bombObject.transform.position = position;
        ChickenBomb bomb = bombObject.GetComponent<ChickenBomb>();
        bomb.Init(bombDirection, this.damage, this.explosionMoveSpeed, this.explosionLifeTime, this.lifeDistance, this.speed, m_WeaponId, this.minCoolTime);
    }
}
