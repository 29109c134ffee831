/// <summary>
/// The two boss-rush mode ids, the keys of the BossRushModes table (the same ids as
/// MetaData.BossRushMode1StageName and BossRushMode2StageName). BossRushManager compares its
/// mode id with them to pick the stage flag and the stored best level of that mode.
/// </summary>
public static class BossRushSelectState
{
    public const string BOSSRUSH1_ID = "BossRush1";
    public const string BOSSRUSH2_ID = "BossRush2";
}
