/*
 * Outcome of an achievements request: the list constructor means success with the achievements,
 * and the string constructor means failure with a message.
 */
using System.Collections.Generic;

public class AMN_RequestAchievementsResult : AMN_Result
{

	private string error;
	private List<GC_Achievement> _achivementList;

	/// <summary>
	/// Sets only the flag, so AchievementList and Error both stay null.
	/// </summary>
	public AMN_RequestAchievementsResult (bool success) : base(success)
	{

	}

	public AMN_RequestAchievementsResult (string err) : base(false)
	{
		error = err;
	}

	public List<GC_Achievement> AchievementList {
		get {
			return _achivementList;
		}
	}

	public AMN_RequestAchievementsResult (List<GC_Achievement> list) : base(true)
	{
		_achivementList = list;
	}

	public string Error {
		get {
			return error;
		}
	}


}
