using System;
using System.Collections.Generic;
using System.Security;
using System.Text;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.User;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Queue of data uploads to the cloud (rows of t_h_xml_updown, sent later and marked by Flag).</summary>
    public class HXmlUpdownBusiness : IHXmlUpdownBusiness
    {
        /// <summary>Rows matching the set fields; Flags is the list of flags asked for ("0,2": queued and retried).</summary>
        public List<THXmlUpdown> SearchHXmlUpdown(THXmlUpdown obj)
        {
            return AreaDb.List<THXmlUpdown>(new SqlText("select * from t_h_xml_updown where 1=1").Example(AreaDb.Without(obj, "flags")).In("flag", obj.Flags).OrderBy("id"));
        }

        /// <summary>Queues an upload: not yet sent (Flag 0), no tries yet (Num 0) unless set.</summary>
        public bool SaveHXmlUpdown(THXmlUpdown obj)
        {
            if (obj.Flag == null) obj.Flag = 0;
            if (obj.Num == null) obj.Num = 0;
            return AreaDb.Insert(obj);
        }

        /// <summary>
        /// Queues the upload of the rows named by whereid (comma list) of the business type; event targets
        /// carried in Thevnets are sent by their ids.
        /// </summary>
        public bool SaveHXmlUpdown(THXmlUpdown obj, BusinessType yt, string action, string whereid)
        {
            var ids = AreaDb.SplitList(whereid ?? string.Empty);
            var targets = AccSql.Member(obj, "thevnets") as System.Collections.IEnumerable;
            if (targets != null && !(targets is string))
                foreach (var t in targets)
                {
                    object id = AccSql.Member(t, "id");
                    if (id != null) ids.Add(Convert.ToString(id));
                }
            string objs = SaveHXml(obj, yt, action, string.Join(",", ids), string.Empty, string.Empty, string.Empty);
            if (string.IsNullOrEmpty(objs)) return false;
            obj.SXml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><upload>" + Element("hotelCode", obj.QlyHotelcode) + "<objs>" + objs + "</objs></upload>";
            return SaveHXmlUpdown(obj);
        }

        public bool UpdateHXmlUpdown(THXmlUpdown obj)
        {
            return AreaDb.Update(obj);
        }

        public bool DeleteHXmlUpdown(THXmlUpdown obj)
        {
            return AreaDb.Delete(obj);
        }

        /// <summary>
        /// The &lt;obj&gt; elements of one upload: one per id in whereid (comma list), each naming the
        /// business type, the action (1 add, 2 delete, 3 change), the id and the extra parameters.
        /// Empty when there is nothing to send.
        /// </summary>
        public string SaveHXml(THXmlUpdown hXmlUpdown, BusinessType yt, string action, string whereid, string whereparame1, string whereparame2, string islink)
        {
            var ids = AreaDb.SplitList(whereid ?? string.Empty);
            if (ids.Count == 0 && string.IsNullOrEmpty(whereparame1)) return string.Empty;
            if (ids.Count == 0) ids.Add(string.Empty);
            hXmlUpdown.Yt = Convert.ToString((int)yt);
            var sb = new StringBuilder();
            foreach (var id in ids)
            {
                sb.Append("<obj name=\"").Append(SecurityElement.Escape(yt.ToString())).Append("\">")
                  .Append(Element("yt", Convert.ToString((int)yt)))
                  .Append(Element("action", action))
                  .Append(Element("id", id))
                  .Append(Element("parame1", whereparame1))
                  .Append(Element("parame2", whereparame2))
                  .Append(Element("islink", islink))
                  .Append(Element("hotelCode", hXmlUpdown.Hotelcode))
                  .Append("</obj>");
            }
            return sb.ToString();
        }

        /// <summary>Queues the state of a credit-stay (source 6) order for the cloud.</summary>
        public bool SetOrderByAl(TUOrder order, string hotelCode, string qlyHotelCode)
        {
            string xml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><upload>" + Element("hotelCode", qlyHotelCode)
                + "<objs><obj name=\"AlOrder\">" + Element("orderNo", order.OrderNo) + Element("orderSource", order.OrderSource)
                + Element("inState", order.InState1) + "</obj></objs></upload>";
            return SaveHXmlUpdown(new THXmlUpdown { Hotelcode = hotelCode, QlyHotelcode = qlyHotelCode, Yt = "AlOrder", SXml = xml });
        }

        private static string Element(string name, string value)
        {
            return "<" + name + ">" + SecurityElement.Escape(value ?? string.Empty) + "</" + name + ">";
        }
    }
}
