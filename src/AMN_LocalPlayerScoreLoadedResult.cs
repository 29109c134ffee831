/// <summary>
/// Carries the local player's rank and score for one leaderboard and time span, or the error text
/// when loading failed; the leaderboard id and time span are kept on both paths.
/// </summary>
public class AMN_LocalPlayerScoreLoadedResult : AMN_Result
{

	private string _leaderboardId = string.Empty;
	private GC_ScoreTimeSpan _timeSpan = GC_ScoreTimeSpan.ALL_TIME;
	private int _rank;
	private long _score;
	/// <summary>
	/// Starts empty, so a successful result reports an empty string rather than null.
	/// </summary>
	private string _error = string.Empty;

	public AMN_LocalPlayerScoreLoadedResult (string leaderboardId, GC_ScoreTimeSpan timeSpan, int rank, long score) : base(true)
	{
		_leaderboardId = leaderboardId;
		_timeSpan = timeSpan;
		_rank = rank;
		_score = score;

	}

	/// <summary>
	/// Rank and Score stay at zero on this path, so check the base success flag before reading
	/// them.
	/// </summary>
	public AMN_LocalPlayerScoreLoadedResult (string leaderboardId, GC_ScoreTimeSpan timeSpan, string error) : base(false)
	{
		_leaderboardId = leaderboardId;
		_timeSpan = timeSpan;
		_error = error;
	}

	public string LeaderboardId {
		get {
			return _leaderboardId;
		}
	}

	public GC_ScoreTimeSpan TimeSpan {
		get {
			return _timeSpan;
		}
	}

	public int Rank {
		get {
			return _rank;
		}
	}

	public long Score {
		get {
			return _score;
		}
	}

	public string Error {
		get {
			return _error;
		}
	}


}
