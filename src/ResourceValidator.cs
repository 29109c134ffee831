using UnityEngine;

public class ResourceValidator : MonoBehaviour
{
    /// <summary>
    /// Empty; calling it validates nothing.
    /// </summary>
    public static void ValidateAll()
    {

    }
}
