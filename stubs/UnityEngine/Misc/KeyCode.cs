// Stand-in for UnityEngine.KeyCode (Unity engine): key codes with Unity's values (Escape is the Android back button).
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        Mouse0 = 323
    }
}
