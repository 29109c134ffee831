/// <summary>
/// Static preloader show and hide calls whose bodies are empty.
/// </summary>
public class WP8NativeUtils
{
    public static void ShowPreloader()
    {
    }

    public static void HidePreloader()
    {
    }
}
