/// <summary>
/// Exposes one GP_TBM_Match reference through a getter and an equivalent read-only property.
/// </summary>
public class MatchHolder
{
    private GP_TBM_Match match;

    public GP_TBM_Match GetMatch()
    {
        return this.match;
    }

    public GP_TBM_Match Match
    {
        get
        {
            return this.match;
        }
    }
}
