// Stand-in for the SA.Foundation namespaces of Stan's Assets (Templates, Utility, Async): AAA.cs and LeaderboardHolder2.cs import them but use nothing from them, so each namespace only has to exist.
namespace SA.Foundation.Templates
{
    internal static class NamespaceAnchor
    {
    }
}

namespace SA.Foundation.Utility
{
    internal static class NamespaceAnchor
    {
    }
}

namespace SA.Foundation.Async
{
    internal static class NamespaceAnchor
    {
    }
}
