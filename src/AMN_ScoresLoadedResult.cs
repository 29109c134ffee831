/// <summary>
/// Outcome of loading scores for one leaderboard: success holds the loaded leaderboard, and failure
/// holds its id and the error text.
/// </summary>
public class AMN_ScoresLoadedResult : AMN_Result
{

	private string _leaderboardId = string.Empty;
	private GC_Leaderboard _leaderboard;
	private string _error = string.Empty;

	public AMN_ScoresLoadedResult (GC_Leaderboard leaderboard) : base(true)
	{

		_leaderboard = leaderboard;
		// Copies the id from the leaderboard so LeaderboardId is set on both paths; the argument
		// must not be null.
		_leaderboardId = _leaderboard.Identifier;

	}

	/// <summary>
	/// No leaderboard object exists here, so Leaderboard stays null and only the id names what
	/// failed.
	/// </summary>
	public AMN_ScoresLoadedResult (string leaderboardId, string error) : base(false)
	{
		_leaderboardId = leaderboardId;
		_error = error;
	}

	public string Error {
		get {
			return _error;
		}
	}


	public string LeaderboardId {
		get {
			return _leaderboardId;
		}
	}

	public GC_Leaderboard Leaderboard {
		get {
			return _leaderboard;
		}
	}

}
