// Stand-in for GPAchievementType and GPAchievementState (Stan's Assets Android Native): Google Play Games achievement kinds and states, with Google's numbers.
public enum GPAchievementType
{
    TYPE_STANDARD = 0,
    TYPE_INCREMENTAL = 1
}

public enum GPAchievementState
{
    STATE_UNLOCKED = 0,
    STATE_REVEALED = 1,
    STATE_HIDDEN = 2
}
