// Stand-in for GC_Player (Stan's Assets Amazon Native, GameCircle): the signed-in Amazon GameCircle player; the game only names the type (no one is signed in: not connected).
public class GC_Player
{
}
