/*
 * Pairs a status code with a public score field that the caller fills in.
 */
using UnityEngine;

public class GP_ScoreResult : GooglePlayResult {
	

	public  GPScore score;
	
	public GP_ScoreResult(string code)  : base(code) 
	{
		
	}
}
