// Stand-in for MNDialogResult (Stan's Assets Mobile Native Popups): the button a native popup was closed with.
public enum MNDialogResult
{
    YES,
    NO
}
