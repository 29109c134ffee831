/*
 * Outcome of a leaderboards request: the list constructor means success with the boards, and the
 * string constructor means failure with a message.
 */
using System.Collections.Generic;

public class AMN_RequestLeaderboardsResult : AMN_Result
{

	private string error;
	private List<GC_Leaderboard> _leaderboardsList;

	/// <summary>
	/// Sets only the flag, so LeaderboardsList and Error both stay null.
	/// </summary>
	public AMN_RequestLeaderboardsResult (bool success) : base(success)
	{
	}

	public AMN_RequestLeaderboardsResult (string err) : base(false)
	{
		error = err;
	}

	public AMN_RequestLeaderboardsResult (List<GC_Leaderboard> list) : base(true)
	{
		_leaderboardsList = list;
	}

	public string Error {
		get {
			return error;
		}
	}

	public List<GC_Leaderboard> LeaderboardsList {
		get {
			return _leaderboardsList;
		}
	}
}
