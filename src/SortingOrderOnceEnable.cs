/// <summary>
/// Recomputes the order on enable and once more in the next LateUpdate, which picks up any position
/// change made after enabling.
/// </summary>
public class SortingOrderOnceEnable : SortingOrderOnce
{
    bool needSettingOrder = false;

    public void OnEnable()
    {
        needSettingOrder = true;
        this.Reset();
    }

    void LateUpdate()
    {
        if (needSettingOrder)
        {
            needSettingOrder = false;

            Reset();
        }
    }
}
