// Stand-in for GP_TBM_Match (Stan's Assets Android Native): a Google Play Games turn-based match; the game only names the type (no match is ever loaded: not connected).
public class GP_TBM_Match
{
}
