/*
 * XML record of a points-for-room redemption, written under the root element IntegralRoomPms. The
 * two DateTime values are hidden from XmlSerializer and exposed instead through string twins that
 * format on write and parse on read. The XML therefore carries them as text in yyyy-MM-dd HH:mm:ss
 * form, while code works with DateTime.
 */
using System;
using System.Xml.Serialization;
namespace MELREVIO.Server.Service.Jms.Models
{
    /// <summary>
    /// 积分兑房
    /// </summary>
    [Serializable, XmlRoot("IntegralRoomPms")]
    public class PointExchRoom
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create the object before
        /// filling its members.
        /// </summary>
        public PointExchRoom() { }
        /// <summary>
        /// 活动Id
        /// </summary>
        public string AactivitiesId { get; set; }
        /// <summary>
        /// 酒店Id
        /// </summary>
        public string HotelCode { get; set; }
        /// <summary>
        /// 兑换人会员Id
        /// </summary>
        public string MemberCode { get; set; }
        /// <summary>
        /// 兑换方式：1按月兑换,2按间兑换
        /// </summary>
        public short Checkintype { get; set; }
        /// <summary>
        /// 兑换需要积分数
        /// </summary>
        public int NeedAllPoint { get; set; }
        /// <summary>
        /// 可兑换房间间数
        /// </summary>
        public short ExchangeNum { get; set; }
        /// <summary>
        /// 可免夜天数
        /// </summary>
        public short ExchangeDay { get; set; }
        /// <summary>
        /// 兑换入住日期
        /// </summary>
        [XmlIgnore]
        public DateTime IinDate { get; set; }
        [XmlElement("IinDate")]
        public string IinDate2
        {
            get
            {
                // An unset IinDate is DateTime.MinValue and is still written out rather than
                // omitted.
                return IinDate.ToString("yyyy-MM-dd HH:mm:ss");
            }
            set
            {
                // DateTime.Parse follows the current culture and throws on null, empty or
                // unparsable element text, which makes deserialization of the whole object fail.
                IinDate = DateTime.Parse(value);
            }
        }
        /// <summary>
        /// 兑换离店日期
        /// </summary>
        [XmlIgnore]
        public DateTime EexchTime { get; set; }
        [XmlElement("EexchTime")]
        public string EexchTime2
        {
            get
            {
                // Same format as IinDate2, so both elements share one text layout.
                return EexchTime.ToString("yyyy-MM-dd HH:mm:ss");
            }
            set
            {
                // Fails the same way as the IinDate2 setter on empty or unreadable text.
                EexchTime = DateTime.Parse(value);
            }
        }
        /// <summary>
        /// 房型Id
        /// </summary>
        public string RroomTypeCode { get; set; }
        /// <summary>
        /// 操作员
        /// </summary>
        public string Operator { get; set; }
        /// <summary>
        /// 活动名称
        /// </summary>
        public string ActivitiesName { get; set; }
        /// <summary>
        /// 房型名称
        /// </summary>
        public string RoomTypeName { get; set; }
        /// <summary>
        /// 会员姓名
        /// </summary>
        public string MemberName { get; set; }
    }
}
