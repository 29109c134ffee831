// Stand-in for AN_ManifestPermission and AN_PermissionState (Stan's Assets Android Native): runtime permissions and their state (Android's numbers for the state).
public enum AN_ManifestPermission
{
}

public enum AN_PermissionState
{
}
