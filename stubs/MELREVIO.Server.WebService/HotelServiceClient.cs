// Stand-in for the web-service reference client
// MELREVIO.Server.Service.CloundHotelService.HotelServiceClient, which asked the vendor's cloud
// which paid services a hotel has subscribed to. No subscription can be checked on this machine,
// so every service is reported as not opened.
using System.Security;
using System.Xml;

namespace MELREVIO.Server.Service.CloundHotelService
{
    public class HotelServiceClient
    {
        private const string NotSubscribed = "not subscribed";

        /// <summary>Whether the hotel may use the simulated (AB) bill service: flag 0, not opened.</summary>
        public string isOpenHotelABBill(string xml)
        {
            return "<results><result>0</result><data><hotelservice>"
                   + "<hotelCode>" + SecurityElement.Escape(HotelCode(xml)) + "</hotelCode>"
                   + "<isopen>0</isopen>"
                   + "<remark>" + NotSubscribed + "</remark>"
                   + "</hotelservice></data></results>";
        }

        /// <summary>Whether the hotel has the caller-id pop-up service: not opened, no seats.</summary>
        public string isOpenHotelservice(string xml)
        {
            return "<results><result>0</result><data><hotelservice>"
                   + "<hotelCode>" + SecurityElement.Escape(HotelCode(xml)) + "</hotelCode>"
                   + "<isopen>0</isopen><number>0</number>"
                   + "<remark>" + NotSubscribed + "</remark>"
                   + "</hotelservice></data></results>";
        }

        public void Close()
        {
        }

        private static string HotelCode(string xml)
        {
            var doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(xml);
            XmlNode node = doc.SelectSingleNode("//hotelCode");
            return node == null ? string.Empty : node.InnerText;
        }
    }
}
