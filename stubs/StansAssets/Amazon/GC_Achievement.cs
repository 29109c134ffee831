// Stand-in for GC_Achievement (Stan's Assets Amazon Native, GameCircle): an Amazon GameCircle achievement; the game only names the type (none is ever loaded: not connected).
public class GC_Achievement
{
}
