/// <summary>
/// Exposes one public GK_LeaderboardSet field; the property and all three Get methods,
/// GetBoardSetCopy included, return that field unchanged.
/// </summary>
public class LeaderboardHolder
{
	public GK_LeaderboardSet boardSet;

	public GK_LeaderboardSet LeaderBoardsSet
	{
		get
		{
			return boardSet;
		}
	}

	public GK_LeaderboardSet GetBoardSet()
	{
		return boardSet;
	}

	public GK_LeaderboardSet GetBoardSetCopy()
	{
		return boardSet;
	}

	public GK_LeaderboardSet GetBoardSetRef()
	{
		return boardSet;
	}
}
