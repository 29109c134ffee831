/*
 * Maps a UM package type onto the GP or GK enum by a numeric cast, so the underlying values must
 * line up.
 */
using UnityEngine;

public static class UM_RTM_PackageTypeExtensions {

	public static GP_RTM_PackageType GetGPPackageType(this UM_RTM_PackageType type) {
		return (GP_RTM_PackageType)type;
	}
	
	public static GK_MatchSendDataMode GetGKPackageType(this UM_RTM_PackageType type) {
		return (GK_MatchSendDataMode)type;
	}
	
}
