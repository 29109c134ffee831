/// <summary>
/// Holds two conflicting snapshots and tells the native bridge which one to keep, sending index 0
/// for the first and 1 for anything else.
/// </summary>
public class GP_SnapshotConflict  {
	
	GP_Snapshot s1;
	GP_Snapshot s2;
	
	public GP_Snapshot Snapshot {
		get {
			return s1;
		}
	}
	
	
	public GP_Snapshot ConflictingSnapshot  {
		get {
			return s2;
		}
	}
	
	public void Resolve(GP_Snapshot snapshot) {
		// GP_Snapshot does not override Equals, so this compares references; a snapshot unrelated
		// to both also sends 1, and a null argument throws before any bridge call.
		if(snapshot.Equals(s1)) {
			
			AN_GMSGeneralProxy.ResolveSnapshotsConflict_Bridge(0);
		} else {
			AN_GMSGeneralProxy.ResolveSnapshotsConflict_Bridge(1);

		}
	}

	public GP_Snapshot GetSnapshot() {
		return s1;
	}
	
	public GP_SnapshotConflict(GP_Snapshot s1, GP_Snapshot s2) {
		this.s1 = s1;
		this.s2 = s2;
	}

	public GP_Snapshot GetConflictingSnapshot() {
		return s2;
	}

	public void ResolveConflict (GP_Snapshot snapshot)
	{
		// Same selection as Resolve: 0 keeps the first snapshot, 1 otherwise.
		if(snapshot.Equals(s1)) {	
			AN_GMSGeneralProxy.ResolveSnapshotsConflict_Bridge(0);
		} else {
			AN_GMSGeneralProxy.ResolveSnapshotsConflict_Bridge(1);
			
		}
	}
}
