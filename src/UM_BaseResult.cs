/// <summary>
/// A result flag that starts as succeeded; IsFailed is always its inverse.
/// </summary>
public class UM_BaseResult
{
protected bool Succeeded = true;

public bool IsSucceeded
{
    get { return this.Succeeded; }
    set { this.Succeeded = value; }
}

public bool IsFailed
{
    get { return !this.Succeeded; }
}
}
