/*
 * Data models for a Zh booking plus nearby member and room records. ZhBookrq is one order header:
 * its own long id, the original orderId and a new zhOrderId, hotel, room type and rate plan codes,
 * stay dates as DateTime, and two child lists. The lists hold guests (ZhBookrqPerson) and price
 * lines (ZhOrderDetails), each repeating the original OrderId to link back to the header. Const
 * groups return codes as string constants, and MemberModel and OrderRoom are flat records. None of
 * these types contains logic or validation, so defaults are null strings, zero numbers and
 * DateTime.MinValue.
 */
using System;
using System.Collections.Generic;

namespace MELREVIO.Server.Service.Jms.Models
{
    /// <summary>
    /// zh预订单
    /// </summary>
    public class ZhBookrq
    {
        /// <summary>
        /// 序列化版本
        /// </summary>
        public string serialVersion
        {
            // A plain string; nothing here compares or updates it.
            get;
            set;
        }
        /// <summary>
        /// ID
        /// </summary>
        public long id
        {
            // A long that is zero when unset and is separate from both order-number strings below.
            get;
            set;
        }
        /// <summary>
        /// 酒店编码
        /// </summary>
        public string hotelCode
        {
            get;
            set;
        }
        /// <summary>
        /// 字符串渠道标识
        /// </summary>
        public string channel
        {
            // Stored independently of zhOrderId, so nothing here guarantees that the channel part
            // inside zhOrderId matches this value.
            get;
            set;
        }
        /// <summary>
        /// 新订单号(格式 CH + 渠道标识四位+压缩时间戳)
        /// </summary>
        public string zhOrderId
        {
            // Nothing in this model builds or checks the documented layout; it is accepted as
            // whatever string the caller supplies.
            get;
            set;
        }
        /// <summary>
        /// 原订单号
        /// </summary>
        public string orderId
        {
            get;
            set;
        }
        /// <summary>
        /// 结算类型
        /// </summary>
        public string payType
        {
            // Free text; unlike BookRQ.PaymentType, no allowed values are given for it.
            get;
            set;
        }
        /// <summary>
        /// 酒店房型编码
        /// </summary>
        public string roomTypeCode
        {
            get;
            set;
        }
        /// <summary>
        /// 报价计划编码
        /// </summary>
        public string ratePlanCode
        {
            get;
            set;
        }
        /// <summary>
        /// 成人数
        /// </summary>
        public int adultCount
        {
            // Zero when unset; no relation to roomNum or to the guest list is enforced.
            get;
            set;
        }
        /// <summary>
        /// 儿童数
        /// </summary>
        public int childrenCount
        {
            get;
            set;
        }
        /// <summary>
        /// 预订类型
        /// </summary>
        public string guaranteeType
        {
            get;
            set;
        }
        /// <summary>
        /// 税后价格
        /// </summary>
        public decimal amountAfterTax
        {
            // A decimal, so fractional amounts are kept exactly, unlike the long amounts in
            // BookRQ.
            get;
            set;
        }
        /// <summary>
        /// 币种
        /// </summary>
        public string currencyCode
        {
            get;
            set;
        }
        /// <summary>
        /// 最晚抵店
        /// </summary>
        public DateTime latestArriveTime
        {
            // A non-nullable DateTime, so a missing value stays DateTime.MinValue and comparing
            // against MinValue is the only way to detect absence.
            get;
            set;
        }
        /// <summary>
        /// 入住日期
        /// </summary>
        public DateTime checkIn
        {
            // Full DateTime values, so any time of day they carry affects comparisons and night
            // counts. Nothing checks that checkOut is later than checkIn.
            get;
            set;
        }
        /// <summary>
        /// 离店日期
        /// </summary>
        public DateTime checkOut
        {
            get;
            set;
        }
        /// <summary>
        /// 房间数
        /// </summary>
        public int roomNum
        {
            // Zero when unset; nothing checks it against the number of persons or detail lines.
            get;
            set;
        }
        /// <summary>
        /// 状态
        /// </summary>
        public string status
        {
            // Free text with no allowed values defined in this file.
            get;
            set;
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string remark
        {
            get;
            set;
        }
        /// <summary>
        /// 是否通过审核
        /// </summary>
        public string passFlag
        {
            // A string rather than a bool, so callers must agree on its literal values; none are
            // defined here.
            get;
            set;
        }
        /// <summary>
        /// 通过时间
        /// </summary>
        public DateTime passTime
        {
            // Stays DateTime.MinValue until set, which is also how an order with no pass time
            // looks.
            get;
            set;
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createTime
        {
            get;
            set;
        }
        /// <summary>
        /// 入住人集合
        /// </summary>
        public List<ZhBookrqPerson> zhBookrqPersons
        {
            // Null until assigned. Nothing checks that each person's OrderId equals this header's
            // orderId.
            get;
            set;
        }
        /// <summary>
        /// 明细集合
        /// </summary>
        public List<ZhOrderDetails> zhOrderDetailses
        {
            // Null until assigned. Nothing sums the lines' amountAfterTax into the header's
            // amountAfterTax or checks their currencies.
            get;
            set;
        }
        /// <summary>
        /// 中华编码
        /// </summary>
        public string zhHotelCode
        {
            // Sits beside hotelCode; the model stores both codes and does no mapping between them.
            get;
            set;
        }
        /// <summary>
        /// 中华房型
        /// </summary>
        public string zhRoomTypeCode
        {
            // Likewise stored next to roomTypeCode with no mapping between the two.
            get;
            set;
        }
        public string telephone
        {
            // A plain string with no format checking.
            get;
            set;
        }
    }
    /// <summary>
    /// 入住人
    /// </summary>
    public class ZhBookrqPerson
    {
        /// <summary>
        /// 序列化版本
        /// </summary>
        public string serialVersion
        {
            get;
            set;
        }
        /// <summary>
        /// ID
        /// </summary>
        public long id
        {
            // A long that is zero when unset, separate from the header's id.
            get;
            set;
        }
        /// <summary>
        /// 原始订单号
        /// </summary>
        public string OrderId
        {
            // PascalCase, unlike the header's orderId, so serializers that match member names
            // case-sensitively expect the key OrderId here.
            get;
            set;
        }
        /// <summary>
        /// 名称前缀
        /// </summary>
        public string namePrefix
        {
            get;
            set;
        }
        /// <summary>
        /// 姓
        /// </summary>
        public string surname
        {
            // Stored apart from givenName and namePrefix; nothing here joins them into one display
            // name.
            get;
            set;
        }
        /// <summary>
        /// 名
        /// </summary>
        public string givenName
        {
            get;
            set;
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        private DateTime createTime
        {
            // Being private, it cannot be reached from other classes and is skipped by serializers
            // that bind only public properties; only members of this type can set it.
            get;
            set;
        }
    }
    /// <summary>
    /// 明细
    /// </summary>
    public class ZhOrderDetails
    {
        /// <summary>
        /// 订单明细ID
        /// </summary>
        public long id
        {
            // A long, zero when unset, and unrelated to the header's id.
            get;
            set;
        }
        /// <summary>
        /// 原订单编码
        /// </summary>
        public string OrderId
        {
            // The only link from a detail line back to its order; it is matched against the
            // original order number, not zhOrderId.
            get;
            set;
        }
        /// <summary>
        /// 起始日期
        /// </summary>
        public DateTime start
        {
            // A detail line covers a date range rather than a single day. Nothing checks that
            // start is not after end, or that ranges stay within the header's checkIn and
            // checkOut.
            get;
            set;
        }
        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime end
        {
            get;
            set;
        }
        /// <summary>
        /// 税后价格
        /// </summary>
        public decimal amountAfterTax
        {
            // A per-line decimal; nothing totals these against the header amount.
            get;
            set;
        }
        /// <summary>
        /// 币种
        /// </summary>
        public string currencyCode
        {
            // Kept per line, so it may differ from the header's currencyCode; nothing compares
            // them.
            get;
            set;
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createTime
        {
            // DateTime.MinValue when unset, like the other non-nullable dates in these models.
            get;
            set;
        }
    }
    /// <summary>
    /// 静态常量
    /// </summary>
    public class Const
    {
        //回调接口返回码
        #region
        public const string T300001 = "300001";
        /// <summary>
        /// Because these are const strings, their values are copied into calling code at compile
        /// time, so changing one requires rebuilding every project that uses it. Incoming codes are
        /// compared with string equality, not numerically.
        /// </summary>
        public const string T300002 = "300002";
        public const string T300003 = "300003";
        public const string T300004 = "300004";
        public const string T300005 = "300005";
        public const string T100001 = "100001";
        public const string T100002 = "100002";
        public const string T100003 = "100003";
        public const string T100004 = "100004";
        public const string T200002 = "200002";
        public const string T600001 = "600001";
        public const string T600002 = "600002";
        public const string T700001 = "700001";
        public const string T700002 = "700002";
        public const string T700003 = "700003";
        /// <summary>
        /// This group's values include a leading letter, so they match only incoming text that
        /// carries the same letter.
        /// </summary>
        public const string T400001 = "T400001";
        public const string T400002 = "T400002";
        public const string T400003 = "T400003";
        public const string T400004 = "T400004";
        public const string T800001 = "800001";
        #endregion
    }
    //会员类型
    #region
    public class MemberModel
    {
        /// <summary>
        /// 总积分 
        /// </summary>
        public Int32 totalScore { get; set; }
        /// <summary>
        /// 总消费 
        /// </summary>
        public decimal totalConsume { get; set; }
        /// <summary>
        /// 总加款 
        /// </summary>
        public decimal totalRecharge { get; set; }
        /// <summary>
        /// 会员身份证 
        /// </summary>
        public string idNumber { get; set; }
        /// <summary>
        /// 会员姓名 
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 会员手机 
        /// </summary>
        public string memberTelPhone { get; set; }
        /// <summary>
        /// 酒店编码 
        /// </summary>
        public string hotelCode { get; set; }
        /// <summary>
        /// 会员类型 
        /// </summary>
        public string memberTypeCode { get; set; }
        /// <summary>
        /// 会员状态 
        /// </summary>
        public string memberStateCode { get; set; }
        /// <summary>
        /// 会员来源
        /// </summary>
        public string memberSource { get; set; }
        /// <summary>
        /// 微信账号
        /// </summary>
        public string microLetterNo { get; set; }
        /// <summary>
        /// 余额 
        /// </summary>
        public decimal overage { get; set; }
        /// <summary>
        /// 赠送金额 
        /// </summary>
        public decimal present { get; set; }
        /// <summary>
        /// 会员卡办理时间 
        /// </summary>
        public DateTime createTime { get; set; }
        /// <summary>
        /// 会员卡结束时间 
        /// </summary>
        public DateTime invalidDate { get; set; }
        /// <summary>
        /// 发卡时间 
        /// </summary>
        public DateTime grantDate { get; set; }
        /// <summary>
        /// 接待员 
        /// </summary>
        public string salesman { get; set; }
        /// <summary>
        /// 会员上次消费时间 
        /// </summary>
        public DateTime lasttime { get; set; }
        /// <summary>
        /// 会员密码 
        /// </summary>
        public string password { get; set; }
        /// <summary>
        /// 卡号 
        /// </summary>
        public string cardNumber { get; set; }
        /// <summary>
        /// 可用积分 
        /// </summary>
        public Int32 overpluspoint { get; set; }
        /// <summary>
        /// 会员消费金额 
        /// </summary>
        public decimal consumeMoney { get; set; }
        /// <summary>
        /// 备注 
        /// </summary>
        public string remark { get; set; }
        /// <summary>
        /// 冻结金额 
        /// </summary>
        public decimal freezeUp { get; set; }
        /// <summary>
        /// 会员名称首字母用 '，' 隔开 
        /// </summary>
        public string namePinyin { get; set; }
        /// <summary>
        /// 会员编号 
        /// </summary>
        public string memberCode { get; set; }
        /// <summary>
        /// 是否使用金额组 
        /// </summary>
        public string isGroup { get; set; }
    }
    #endregion

    //房型表
    #region
    public class OrderRoom
    {
        /// <summary>
        /// 儿童数 
        /// </summary>
        public string childNumber { get; set; }
        /// <summary>
        /// 预订单号 
        /// </summary>
        public string orderNumber { get; set; }
        /// <summary>
        /// 报价计划编码 
        /// </summary>
        public string pricePlanCode { get; set; }
        /// <summary>
        /// 房号 
        /// </summary>
        public string roomNo { get; set; }
        /// <summary>
        /// 房间数量 
        /// </summary>
        public string roomCount { get; set; }
        /// <summary>
        /// 房间状态 
        /// </summary>
        public string roomState { get; set; }
        /// <summary>
        /// 入住时间 
        /// </summary>
        public string indate { get; set; }
        /// <summary>
        /// 离店时间 
        /// </summary>
        public string outdate { get; set; }
        /// <summary>
        /// 入住天数 
        /// </summary>
        public string checkinDay { get; set; }
        /// <summary>
        /// 房型编码 
        /// </summary>
        public string roomTypeCode { get; set; }
        /// <summary>
        /// 酒店编码 
        /// </summary>
        public string hotelCode { get; set; }
        /// <summary>
        /// 订单标签 
        /// </summary>
        public string flag { get; set; }
        /// <summary>
        /// 价格 
        /// </summary>
        public string price { get; set; }

    }
    #endregion
}
