/*
 * Carries an update-match status code and the CachedMatch that the caller assigns.
 */
using UnityEngine;

public class GP_TBM_UpdateMatchResult : GooglePlayResult  {

	public GP_TBM_Match CachedMatch;
	public GP_TBM_UpdateMatchResult(string code) : base(code) {
		
	}
}
