// Stand-in for UnityEngine.Font (Unity engine): a named font asset with no glyphs.
namespace UnityEngine
{
    public sealed class Font : Object
    {
        public Font()
        {
        }
    }
}
