/*
 * XmlUtil parses a string into a new XmlDocument. Malformed text makes LoadXml throw XmlException,
 * which is not caught here.
 */
using System.Xml;

namespace MELREVIO.Server.Common.Utils
{
    public static class XmlUtil
    {
        /// <summary>Parses XML text.</summary>
        public static XmlDocument GetDoc(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc;
        }
    }
}
