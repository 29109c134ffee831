// Stand-in for GP_RTM_Controller (Ultimate Mobile, Google Play side): the real-time matchmaker on Android; not connected, it does nothing.
public class GP_RTM_Controller : iRTM_Matchmaker
{
    public GP_RTM_Controller()
    {
    }
}
