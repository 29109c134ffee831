// Stand-in for AN_GMSGeneralProxy (Stan's Assets Android Native): the Java bridge of Google Play services; there is no Java side, so a call is only logged.
using UnityEngine;

public static class AN_GMSGeneralProxy
{
    // 0 keeps the local snapshot, 1 the conflicting one.
    public static void ResolveSnapshotsConflict_Bridge(int index)
    {
        Debug.Log("[Android Native] ResolveSnapshotsConflict(" + index + "): cloud save not connected");
    }
}
