// Stand-in for UM_TBM_Match (Ultimate Mobile): a cross-platform turn-based match; the game only names the type (none is ever loaded: not connected).
public class UM_TBM_Match
{
}
