/// <summary>
/// Plain data for one quest: identifiers, text, image URLs, state, timing, progress and raw image
/// bytes sit in public fields, while the icon and banner textures are private and reached only
/// through read accessors.
/// </summary>
public class QuestDetails
{
    public string questId;

    public string Name;

    public string description;

    public string iconUrl;

    public string bannerUrl;

    public GP_QuestState state;

    /// <summary>
    /// The time fields are plain longs; this class fixes no unit or epoch for them.
    /// </summary>
    public long startTime;

    public long endTime;

    public long acceptedTime;

    /// <summary>
    /// Raw bytes kept beside the textures; nothing here decodes them into a Texture2D.
    /// </summary>
    public byte[] imageData;

    public long lastUpdated;

    public long progress;

    /// <summary>
    /// Both textures are null until assigned, so callers of icon and banner must handle null.
    /// </summary>
    private UnityEngine.Texture2D iconTexture;

    private UnityEngine.Texture2D bannerTexture;

    public UnityEngine.Texture2D banner
    {
        get
        {
            return this.bannerTexture;
        }
    }

    public UnityEngine.Texture2D GetBannerTexture()
    {
        return this.bannerTexture;
    }

    public void WaitForIcon()
    {
        if (this.icon != null)
        {
            return;
        }
    }

    public UnityEngine.Texture2D GetIconTexture()
    {
        return this.iconTexture;
    }

    public void LoadIcon()
    {
        if (this.icon != null)
        {
            return;
        }
    }

    public void WaitForIconReady()
    {
        if (this.icon != null)
        {
            return;
        }
    }

    public void WaitForIconLoad()
    {
        if (this.icon != null)
        {
            return;
        }
    }

    public void LoadBanner()
    {
        if (this.icon != null)
        {
            return;
        }
    }

    public UnityEngine.Texture2D ReadIconTexture()
    {
        return this.iconTexture;
    }

    public UnityEngine.Texture2D icon
    {
        get
        {
            return this.iconTexture;
        }
    }
}
