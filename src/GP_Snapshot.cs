/*
 * Holds snapshot bytes and a description; Meta is created in the constructor, so it starts
 * non-null.
 */
using UnityEngine;

public class GP_Snapshot  {

	public GP_SnapshotMeta Meta;
	
	public byte[] data;
	public string desc;

	public GP_Snapshot() {
		Meta = new GP_SnapshotMeta();
	}
	
}
