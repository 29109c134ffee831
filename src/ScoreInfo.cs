/// <summary>
/// One leaderboard entry. A rank or score of 0 or less means the entry holds no score and is not
/// shown.
/// </summary>
public class ScoreInfo
{
    public int rank;
    public string name;
    public int score;
}
