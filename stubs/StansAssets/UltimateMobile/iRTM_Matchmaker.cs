// Stand-in for iRTM_Matchmaker (Ultimate Mobile): the cross-platform real-time matchmaker interface; the game only holds one and compares it with null.
public interface iRTM_Matchmaker
{
}
