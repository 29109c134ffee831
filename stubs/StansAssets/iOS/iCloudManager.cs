// Stand-in for iCloudManager (Stan's Assets iOS Native): iCloud key-value storage; not connected, init only logs.
using UnityEngine;

public class iCloudManager : ISN_Singleton<iCloudManager>
{
    public void init()
    {
        Debug.Log("[iOS Native] iCloudManager.init: iCloud not available");
    }
}
