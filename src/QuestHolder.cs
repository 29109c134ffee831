/// <summary>
/// Holds one GP_Quest in bannerUrl; both getters return it unchanged.
/// </summary>
public class QuestHolder
{
    public GP_Quest bannerUrl;

    public GP_Quest GetQuest()
    {
        return this.bannerUrl;
    }

    public GP_Quest FetchQuest()
    {
        return this.bannerUrl;
    }
}
