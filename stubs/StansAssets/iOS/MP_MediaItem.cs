// Stand-in for MP_MediaItem (Stan's Assets iOS Native, media player): an item of the device's music library; the game only names the type (nothing is ever picked).
public class MP_MediaItem
{
}
