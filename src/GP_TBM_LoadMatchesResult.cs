/*
 * Carries a status code and a dictionary of matches, left null until a caller assigns it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GP_TBM_LoadMatchesResult : GooglePlayResult  {
	
	public Dictionary<string, GP_TBM_Match> Matches;
	public GP_TBM_LoadMatchesResult(string code) : base(code) {
		
	}

}
