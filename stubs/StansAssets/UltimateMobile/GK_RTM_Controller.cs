// Stand-in for GK_RTM_Controller (Ultimate Mobile, Game Center side): the real-time matchmaker on iOS; not connected, it does nothing.
public class GK_RTM_Controller : iRTM_Matchmaker
{
    public GK_RTM_Controller()
    {
    }
}
