/*
 * Outcome of submitting a score: the target leaderboard id, plus an error message when the
 * submission failed.
 */
using UnityEngine;

public class AMN_SubmitLeaderboardResult : AMN_Result {
	
	private string error;
	private string _leaderboardID;
	
	public string Error {
		get {
			return error;
		}
	}

	public AMN_SubmitLeaderboardResult (string id, string err) : base(false)
	{
		_leaderboardID = id;
		error = err;
	}

	public AMN_SubmitLeaderboardResult (string id) : base(true)
	{
		_leaderboardID = id;
	}

	public string LeaderboardID {
		get {
			return _leaderboardID;
		}
	}

	/// <summary>
	/// Sets only the flag, leaving LeaderboardID and Error null.
	/// </summary>
	public AMN_SubmitLeaderboardResult (bool success) : base(success)
	{
	}

}
