/*
 * Forwards namespace-prefix lookups and attribute assignment to a wrapped System.Xml.XmlElement.
 */
namespace XmlAdapters
{
    internal class XmlElementAdapter
    {
        private System.Xml.XmlElement element;

        public string GetPrefixOfNamespace(string namespaceURI)
        {
            return ((System.Xml.XmlNode) element)
                .GetPrefixOfNamespace(namespaceURI);
        }

        public void SetAttributeNode(
            XmlNodes.IXmlNode attribute)
        {
            // The cast requires an XmlNodeWrapper whose wrapped node is an XmlAttribute; any other
            // kind of argument throws InvalidCastException.
            XmlWrappers.XmlNodeWrapper a =
                (XmlWrappers.XmlNodeWrapper) attribute;
            element.SetAttributeNode(
                (System.Xml.XmlAttribute) a.WrappedNode);
        }
    }
}
