/// <summary>
/// Plain data record for one shop weapon entry. It has no validation, so callers must fill every
/// field themselves.
/// </summary>
public class ShopWeaponInfo
{
    /// <summary>
    /// ステージID
    /// </summary>
    public string stageId;
    /// <summary>
    /// 武器ID
    /// </summary>
    public string weaponId;
    /// <summary>
    /// 武器レベル値を保つ
    /// </summary>
    public int level;
    /// <summary>
    /// ショップ内の武器オブジェクトの位置を表す値
    /// </summary>
    public int slotIndex;
    /// <summary>
    /// 新規レベル解放フラグ
    /// </summary>
    public int newLevelUnlocked;

    /// <summary>
    /// Gold price.
    /// </summary>
    public int purchasePrice;

    /// <summary>
    /// Days of a trial; 0 when the weapon is only sold.
    /// </summary>
    public int trialDays;

    /// <summary>
    /// Platinum coin price: the weapon's price in Weapons (set by the parser).
    /// </summary>
    public int platinumCoin;
}
