/*
 * Carries a delete-snapshot status code and the affected snapshot id, which stays null until
 * AssignId or SetId stores it.
 */
using UnityEngine;

public class GP_DeleteSnapshotResult : GooglePlayResult {

	private string id;
	public GP_DeleteSnapshotResult(string code) : base(code) {
	}

	public void AssignId (string sid)
	{
		this.id = sid;
	}

	public void SetId(string sid) 
	{
		this.id = sid;
	}

	public string SnapshotId 
	{
		get {
			return id;
		}
	}

	public string GetSnapshotId ()
	{
		return id;
	}

}
