/*
 * Wraps a received match without any status code, exposing it through a property and a getter.
 */
using UnityEngine;

public class GP_TBM_MatchReceivedResult  {

	GP_TBM_Match m;

	public GP_TBM_MatchReceivedResult(GP_TBM_Match match) {
		m = match;
	}

	public GP_TBM_Match Match {
		get {
			return m;
		}
	}

	public GP_TBM_Match GetMatch() {
		return m;
	}
}
