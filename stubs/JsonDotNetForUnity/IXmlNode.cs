// Stand-in for IXmlNode (Json.NET's internal XML node abstraction inside JSON .NET for Unity; XmlNodes is the game's name for its namespace): a node the XML converter works on. The game uses none of its members.
namespace XmlNodes
{
    public interface IXmlNode
    {
    }
}
