using System.Collections;
using System.Xml;

namespace MELREVIO.Server.Common
{
    /// <summary>
    /// Reads the XML config files next to the executable
    /// (<c>&lt;configuration&gt;&lt;add key="…" value="…"/&gt;…&lt;/configuration&gt;</c>).
    /// </summary>
    public static class ConfigUtil
    {
        /// <summary>Loads the XML file at <paramref name="path"/>.</summary>
        public static XmlDocument Load(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            return doc;
        }

        /// <summary>Every add element's key and value.</summary>
        public static Hashtable GetKeyValueByXmlDoc(XmlDocument doc)
        {
            Hashtable pars = new Hashtable();
            foreach (XmlNode node in doc.SelectNodes("//add"))
            {
                XmlAttribute key = node.Attributes["key"];
                if (key != null)
                {
                    XmlAttribute value = node.Attributes["value"];
                    pars[key.Value] = value == null ? null : value.Value;
                }
            }
            return pars;
        }
    }
}
