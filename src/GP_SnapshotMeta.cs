/*
 * Plain metadata container for a snapshot; every field is public and unvalidated.
 */
using UnityEngine;

public class GP_SnapshotMeta {
	
	public string Title;
	public string CoverImage;
	public string CoverIconUrl;

	public long PlayedTime;
	public long DeviceLastModified;
}
