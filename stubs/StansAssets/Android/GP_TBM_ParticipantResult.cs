// Stand-in for GP_TBM_ParticipantResult (Stan's Assets Android Native): a player's result in a Google Play Games turn-based match, with Google's numbers.
public enum GP_TBM_ParticipantResult
{
}
