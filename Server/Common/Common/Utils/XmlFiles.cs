using System.Xml;

namespace MELREVIO.Server.Common.Utils
{
    /// <summary>A flag file such as DATA\LinkHotel.xml, read by XPath (e.g. <c>//Setings</c>).</summary>
    public class XmlFiles : XmlDocument
    {
        public XmlFiles(string path)
        {
            Load(path);
        }

        /// <summary>The text of the first node that <paramref name="xpath"/> selects, or null.</summary>
        public string GetNodeValue(string xpath)
        {
            XmlNode node = SelectSingleNode(xpath);
            return node == null ? null : node.InnerText;
        }
    }
}
