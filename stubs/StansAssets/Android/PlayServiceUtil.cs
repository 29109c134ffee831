// Stand-in for PlayServiceUtil (Stan's Assets Android Native): turns the achievement numbers the Java side sends into the enums.
public static class PlayServiceUtil
{
    // Unknown numbers read as a standard achievement.
    public static GPAchievementType GetAchievementTypeById(int achievementTypeId)
    {
        switch (achievementTypeId)
        {
            case 1:
                return GPAchievementType.TYPE_INCREMENTAL;
            default:
                return GPAchievementType.TYPE_STANDARD;
        }
    }

    // Unknown numbers read as hidden.
    public static GPAchievementState GetAchievementStateById(int achievementStateId)
    {
        switch (achievementStateId)
        {
            case 0:
                return GPAchievementState.STATE_UNLOCKED;
            case 1:
                return GPAchievementState.STATE_REVEALED;
            default:
                return GPAchievementState.STATE_HIDDEN;
        }
    }
}
