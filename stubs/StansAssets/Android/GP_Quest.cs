// Stand-in for GP_Quest (Stan's Assets Android Native): a Google Play Games quest; the game only names the type (no quest is ever loaded: not connected).
public class GP_Quest
{
}
