// Stand-in for AMN_AdProperties (Stan's Assets Amazon Native): what an Amazon interstitial ad allows; plain data.
public class AMN_AdProperties
{
    public AMN_AdProperties(bool canDismiss, bool canPlayAudio, bool canPlayVideo, string adType)
    {
    }
}
