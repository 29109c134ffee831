// Stand-in for GP_QuestState (Stan's Assets Android Native): Google Play Games quest states, with Google's numbers.
public enum GP_QuestState
{
}
