// Stand-in for XmlNodeWrapper (Json.NET's internal wrapper of a System.Xml node inside JSON .NET for Unity; XmlWrappers is the game's name for its namespace): holds the wrapped node.
using System.Xml;

namespace XmlWrappers
{
    public class XmlNodeWrapper : XmlNodes.IXmlNode
    {
        private readonly XmlNode node;

        public object WrappedNode
        {
            get { return node; }
        }
    }
}
