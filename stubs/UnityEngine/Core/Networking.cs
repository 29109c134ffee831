// Stand-in for the UnityEngine.Networking namespace (Unity engine): GameDataParser.cs imports it but uses nothing from it, so the namespace only has to exist.
namespace UnityEngine.Networking
{
    internal static class NamespaceAnchor
    {
    }
}
