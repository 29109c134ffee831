/*
 * Holds only the id of a removed match, readable through a property or a getter.
 */
using UnityEngine;

public class GP_TBM_MatchRemovedResult {

	string id;
	public GP_TBM_MatchRemovedResult(string mId) {
		id = mId;
	}

	public string MatchId {
		get {
			return id;
		}
	}

	public string GetMatchId() {
		return id;
	}

}
