/*
 * Carries a match-start status code and the CachedMatch that the caller assigns.
 */
using UnityEngine;

public class GP_TBM_MatchInitiatedResult : GooglePlayResult {


	public GP_TBM_Match CachedMatch;

	public GP_TBM_MatchInitiatedResult(string code) : base(code) {

	}
}
