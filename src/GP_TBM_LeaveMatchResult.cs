/*
 * Carries a leave-match status code plus a MatchId that the caller assigns.
 */
using UnityEngine;

public class GP_TBM_LeaveMatchResult : GooglePlayResult  {
	
	public string MatchId;
	public GP_TBM_LeaveMatchResult(string code)  : base(code) 
	{
		
	}
}
