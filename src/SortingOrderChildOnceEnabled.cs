/// <summary>
/// Recomputes the child sorting orders again each time the object is enabled.
/// </summary>
public class SortingOrderChildOnceEnabled : SortingOrderChildOnce
{
    public void OnEnable()
    {
        this.Reset();
    }
}
