/*
 * Carries a snapshot-load status code and the loaded snapshot, which stays null until SetSnapShot
 * or AssignSnapshot stores it.
 */
using UnityEngine;

public class GP_SpanshotLoadResult : GooglePlayResult {

	GP_Snapshot s;
	public GP_SpanshotLoadResult(string code) : base(code) {

	}

	public void SetSnapShot(GP_Snapshot s) {
		this.s = s;
	}

	public GP_Snapshot Snapshot { 
		get {
			return s;
		}
	}

	public void AssignSnapshot (GP_Snapshot s)
	{
		this.s = s;
	}

	public GP_Snapshot GetSnapshot ()
	{
		return s;
	}
}
