/*
 * Converts leaderboard collection types and time spans between the UM enums and the GK, GP and GC
 * enums through extension methods, so one of these values can be turned into another with a single
 * call. Each method switches on its input and returns the matching value. A value with no case
 * falls through to a fixed default: GLOBAL, PUBLIC or ALL_TIME. The methods share no state and
 * need no call order. Some mappings lose information, so converting a value there and back does
 * not always return the original.
 */
using UnityEngine;
using SA.Foundation.Templates;
using SA.Foundation.Utility;
using SA.Foundation.Async;

static class GkCollectionTypeExtensions {
    /// <summary>
    /// Only GLOBAL has a case here, and the fallback below is also GLOBAL, so every input yields UM
    /// GLOBAL.
    /// </summary>
    public static UM_CollectionType Get_UM_Collection(this GK_CollectionType type) {
        switch (type) {
            case GK_CollectionType.GLOBAL: return UM_CollectionType.GLOBAL;
        }

        return UM_CollectionType.GLOBAL;
    }
}

static class GkTimeSpanExtensions {
    public static UM_TimeSpan Get_UM_TimeSpan(this GK_TimeSpan type) {
        switch (type) {
            case GK_TimeSpan.TODAY: return UM_TimeSpan.TODAY;
            case GK_TimeSpan.WEEK:  return UM_TimeSpan.WEEK;
            case GK_TimeSpan.ALL_TIME:  return UM_TimeSpan.ALL_TIME;
        }

        return UM_TimeSpan.ALL_TIME;
    }
}

static class GpCollectionTypeExtensions {
    /// <summary>
    /// PUBLIC maps to GLOBAL and FRIENDS to SOCIAL, so this pair of mappings keeps both UM
    /// collection types distinct.
    /// </summary>
    public static UM_CollectionType Get_UM_Collection(this GPCollectionType type) {
        switch (type) {
            case GPCollectionType.PUBLIC: return UM_CollectionType.GLOBAL;
            case GPCollectionType.FRIENDS: return UM_CollectionType.SOCIAL;
        }

        return UM_CollectionType.GLOBAL;
    }
}


static class GpBoardTimeSpanExtensions {
    public static UM_TimeSpan Get_UM_TimeSpan(this GPBoardTimeSpan type) {
        switch (type) {
            case GPBoardTimeSpan.TODAY: return UM_TimeSpan.TODAY;
            case GPBoardTimeSpan.WEEK:  return UM_TimeSpan.WEEK;
            case GPBoardTimeSpan.ALL_TIME:  return UM_TimeSpan.ALL_TIME;
        }
        return UM_TimeSpan.ALL_TIME;
    }
}


static class UmCollectionTypeExtensions {
    public static GK_CollectionType Get_GK_CollectionType(this UM_CollectionType type) {
        switch (type) {
            case UM_CollectionType.GLOBAL: return GK_CollectionType.GLOBAL;
            // SOCIAL has no distinct GK target, so UM SOCIAL becomes GK GLOBAL. Converting it back
            // with Get_UM_Collection then gives GLOBAL, not SOCIAL.
            case UM_CollectionType.SOCIAL: return GK_CollectionType.GLOBAL;
        }

        return GK_CollectionType.GLOBAL;
    }

    /// <summary>
    /// This GP direction keeps SOCIAL: UM SOCIAL becomes FRIENDS, which Get_UM_Collection on
    /// GPCollectionType turns back into SOCIAL.
    /// </summary>
    public static GPCollectionType Get_GP_CollectionType(this UM_CollectionType type) {
        switch (type) {
            case UM_CollectionType.GLOBAL: return GPCollectionType.PUBLIC;
            case UM_CollectionType.SOCIAL: return GPCollectionType.FRIENDS;
        }

        return GPCollectionType.PUBLIC;
    }
}

static class UmTimeSpanExtensions {
    public static GK_TimeSpan Get_GK_TimeSpan(this UM_TimeSpan type) {
        switch (type) {
            case UM_TimeSpan.TODAY: return GK_TimeSpan.TODAY;
            case UM_TimeSpan.WEEK:  return GK_TimeSpan.WEEK;
            case UM_TimeSpan.ALL_TIME: return GK_TimeSpan.ALL_TIME;
        }
        // A value outside the three cases, such as one cast from an unlisted integer, is treated
        // as ALL_TIME.
        return GK_TimeSpan.ALL_TIME;
    }


    /// <summary>
    /// Same three-way mapping, but the target is GC_ScoreTimeSpan rather than a GK or GP enum.
    /// </summary>
    public static GC_ScoreTimeSpan Get_GC_TimeSpan(this UM_TimeSpan type) {
        switch (type) {
            case UM_TimeSpan.TODAY: return GC_ScoreTimeSpan.TODAY;
            case UM_TimeSpan.WEEK:  return GC_ScoreTimeSpan.WEEK;
            case UM_TimeSpan.ALL_TIME:  return GC_ScoreTimeSpan.ALL_TIME;
        }

        return GC_ScoreTimeSpan.ALL_TIME;
    }


    public static GPBoardTimeSpan Get_GP_TimeSpan(this UM_TimeSpan type) {
        switch (type) {
            case UM_TimeSpan.TODAY: return GPBoardTimeSpan.TODAY;
            case UM_TimeSpan.WEEK:  return GPBoardTimeSpan.WEEK;
            case UM_TimeSpan.ALL_TIME:   return GPBoardTimeSpan.ALL_TIME;
        }

        return GPBoardTimeSpan.ALL_TIME;
    }
}
