/*
 * Wraps a GooglePlayResult or ISN_Result and holds a match, which reads null until SetMatch
 * assigns it.
 */
using UnityEngine;

public class UM_TBM_MatchResult : UM_Result {

	private UM_TBM_Match _match;


	public UM_TBM_MatchResult(GooglePlayResult result):base(result) {}
	public UM_TBM_MatchResult(ISN_Result result):base(result) {}

	public void SetMatch(UM_TBM_Match match) {
		_match = match;
	}

	public UM_TBM_Match Match {
		get {
			return _match;
		}
	}
}
