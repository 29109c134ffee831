/// <summary>
/// Outcome of updating an achievement: the achievement id on success, or the id and error text on
/// failure.
/// </summary>
public class AMN_UpdateAchievementResult : AMN_Result
{

	private string error;
	private string _achievementId;

	/// <summary>
	/// Sets only the flag, so AchievementID and Error stay null.
	/// </summary>
	public AMN_UpdateAchievementResult (bool success) : base(success)
	{

	}

	public AMN_UpdateAchievementResult (string id, string err) : base(false)
	{
		_achievementId = id;
		error = err;
	}

	public AMN_UpdateAchievementResult (string id) : base(true)
	{
		_achievementId = id;
	}

	public string AchievementID {
		get {
			return _achievementId;
		}
	}

	public string Error {
		get {
			return error;
		}
	}
}
