// Stand-in for WP8ProductTemplate (Stan's Assets WP8 Native): a Windows Phone store product; the game only names the type (the store lists none: not available).
public class WP8ProductTemplate
{
}
