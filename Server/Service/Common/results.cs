/*
 * Declares the XML shape of remote service replies, which XmlService reads through XmlSerializer:
 * a result code, an update time and a message, followed by obj elements that hold filed entries.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MELREVIO.Server.Service.Common
{
    public class results
    {
        public string result;
        public string updateTime;
        public string resMessage;
        public List<obj> resData;
    }

    public class obj
    {
        [XmlAttributeAttribute("name")]
        public string name;
        [XmlAttributeAttribute("id")]
        public string id;
        /// <summary>
        /// XmlElement on the list writes each item as a filed element placed directly inside obj,
        /// with no wrapping list element around them.
        /// </summary>
        [XmlElement]
        public List<fileds> filed;
    }

    public class fileds
    {
        [XmlAttributeAttribute("title")]
        public string title;
        [XmlAttribute("value")]//XmlAttributeAttribute表示与XmlElement相对，不会同时出现，
        public string value;
        [XmlText]//XmlText表示XmlTag直接的值，生成的xml没有<filed></filed>标签
        public string filed;
    }
}
