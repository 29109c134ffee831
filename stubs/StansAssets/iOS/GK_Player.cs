// Stand-in for GK_Player (Stan's Assets iOS Native): a Game Center player; plain data, no photos are ever downloaded.
using UnityEngine;

public class GK_Player
{
    private string _id;
    private string _displayName;

    public string Id
    {
        get
        {
            return _id;
        }
    }

    public string DisplayName
    {
        get
        {
            return _displayName;
        }
    }

    public Texture2D SmallPhoto
    {
        get
        {
            return null;
        }
    }

    public Texture2D BigPhoto
    {
        get
        {
            return null;
        }
    }
}
