/*
 * Exposes a map from each requested permission to its state. Both members return the same
 * dictionary reference, so edits a caller makes change what later reads see.
 */
using System.Collections.Generic;

public class PermissionRequestResult
{
	private Dictionary<AN_ManifestPermission, AN_PermissionState> m_requestedPermissionsState;

	public Dictionary<AN_ManifestPermission, AN_PermissionState> RequestedPermissionsState { get { return m_requestedPermissionsState; } }

	public Dictionary<AN_ManifestPermission, AN_PermissionState> GetPermissionStates()
	{
		return m_requestedPermissionsState;
	}
}
