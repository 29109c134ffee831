// Stand-in for WP8DialogResult (Stan's Assets WP8 Native): the button a native Windows Phone popup was closed with.
public enum WP8DialogResult
{
}
