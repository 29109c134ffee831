/// <summary>
/// Sets up and fires RabbitBomb objects. SetUpgradeValue copies one level's damage, explosion,
/// jump, speed, delay and bomb-count values out of parallel arrays. ShotProjectile ends the
/// player's attack, uses up a charge, takes a bomb from GetObject and places it ahead of the player
/// along one of eight directions, then hands it these values. Validate logs a warning for each
/// tuning array whose length differs from upgradeDamageArray.
/// </summary>
public class RabbitBombController : ChickenBombController
{
    public UnityEngine.AudioClip[] plantClipArray;
    [UnityEngine.HeaderAttribute("Upgrade Move - Jump Count")]
    public int jumpCount = 2;
    /// <summary>
    /// Holds one jump count per upgrade level, read at index level − 1.
    /// </summary>
    public int[] upgradeMove_JumpCount = { 3, 4, 5 };

    /// <summary>
    /// These two values pass unchanged to every bomb fired.
    /// </summary>
    public float explosionScale = 3f;
    public float smallExplosionDistance = 1.5f;

    private void Validate()
    {
        if (upgradeDamageArray.Length != upgradeRange_MoveSpeedArray.Length)
        {
            UnityEngine.Debug.LogWarning("Must : upgradeDamageArray.Length == upgradeRange_MoveSpeedArray.Length");
        }

        if (upgradeDamageArray.Length != upgradeRange_LifeTimeArray.Length)
        {
            UnityEngine.Debug.LogWarning("Must : upgradeDamageArray.Length == upgradeRange_LifeTimeArray.Length");
        }

        if (upgradeDamageArray.Length != upgradeMove_LifeDistanceArray.Length)
        {
            UnityEngine.Debug.LogWarning("Must : upgradeDamageArray.Length == upgradeMove_LifeDistanceArray.Length");
        }

        if (upgradeDamageArray.Length != upgradeMove_SpeedArray.Length)
        {
            UnityEngine.Debug.LogWarning("Must : upgradeDamageArray.Length == upgradeMove_SpeedArray.Length");
        }

        if (upgradeDamageArray.Length != upgradeInstallDelayArray.Length)
        {
            UnityEngine.Debug.LogWarning("Must : upgradeDamageArray.Length == upgradeInstallDelayArray.Length");
        }

        if (upgradeDamageArray.Length != upgradeMove_JumpCount.Length)
        {
            UnityEngine.Debug.LogWarning("Must : upgradeDamageArray.Length == upgradeMove_JumpCount.Length");
        }
    }

    protected override void PlayStartWeaponSound()
    {
        // The integer Random.Range excludes its maximum, so any clip can be chosen. The array must
        // not be empty.
        SoundManager.Instance.PlayEffect(plantClipArray[UnityEngine.Random.Range(0, plantClipArray.Length)]);
    }

    protected override void SetUpgradeValue(int upgradeCount)
    {
        // upgradeCount is 1-based: level 1 reads index 0, and 0 would index out of range.
        this.damage = upgradeDamageArray[upgradeCount - 1];
        this.explosionMoveSpeed = upgradeRange_MoveSpeedArray[upgradeCount - 1];
        this.explosionLifeTime = upgradeRange_LifeTimeArray[upgradeCount - 1];
        this.jumpCount = upgradeMove_JumpCount[upgradeCount - 1];
        this.speed = upgradeMove_SpeedArray[upgradeCount - 1];
        this.installDelay = upgradeInstallDelayArray[upgradeCount - 1];
        // The bomb count is clamped to the last entry. With three entries, level 5 reads index 2.
        this.maxBombCount = upgradeMaxBombCount[UnityEngine.Mathf.Min(upgradeCount, upgradeMaxBombCount.Length) - 1];
        // Changing level refills the remaining bombs to the new maximum.
        m_RemainBombCount = this.maxBombCount;
    }

    protected override void ShotProjectile()
    {
        m_Player.OnFinishAttack();

        DecreaseRemainCount();

        // The bomb starts bombStartPosition units from the player along the player's direction
        // snapped to eight directions.
        UnityEngine.Vector3 direction = Utils.FreeTo8Direction(m_Player.direction);
        UnityEngine.Vector3 bombPosition = m_Player.transform.position;
        bombPosition += direction * bombStartPosition;

        UnityEngine.GameObject gameObject = GetObject(m_WeaponId);
        gameObject.transform.position = bombPosition;
        var rabbitBomb = gameObject.GetComponent<RabbitBomb>();
        // These arguments follow RabbitBomb.Init's parameter order exactly.
        rabbitBomb.Init(direction, damage, explosionMoveSpeed, explosionLifeTime, jumpCount, speed, m_WeaponId, explosionScale, smallExplosionDistance, minCoolTime);
    }
}
