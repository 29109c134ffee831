/*
 * Carries a cancel-match status code plus a MatchId that the caller assigns.
 */
using UnityEngine;

public class GP_TBM_CancelMatchResult : GooglePlayResult {

	public string MatchId;
	public GP_TBM_CancelMatchResult(string code)  : base(code) 
	{
		
	}	
}
