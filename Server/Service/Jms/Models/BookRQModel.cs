/*
 * Plain data holders for a booking request. BookRQ keeps each hotel, room type and rate plan
 * reference in two forms: a long id from the TaoBao side and a string PMS code. It also holds stay
 * dates, the amount, contact details and nested lists of per-day prices and guests.
 * AuthenticationToken, DailyInfo, OrderGuest and RatePlan are the nested shapes BookRQ points to.
 * None of them holds logic or checks input, so reference members start null, numbers start at
 * zero, and every unit and format rule rests with whoever fills or reads them.
 */
using System;
using System.Collections.Generic;

namespace MELREVIO.Server.Service.Jms.Models
{
    /// <summary>
    /// 淘宝预订单
    /// </summary>
    [Serializable]
    public class BookRQ
    {
        /// <summary>
        /// 住店授信额度
        /// </summary>
        public long CreditLine
        {
            // A plain long with no unit fixed in code; zero is also what an unset request carries,
            // so zero cannot be told apart from absent.
            get;
            set;
        }
        /// <summary>
        /// 订单到达PMS时间
        /// </summary>
        public string CreateTime
        {
            // Raw text; no format is enforced here, so any parsing into a date happens in the
            // consumer and must cope with null or malformed values.
            get;
            set;
        }
        public string CancelReason
        {
            // A separate field from CancelRQ.Reason; setting one never fills the other.
            get;
            set;
        }
        /// <summary>
        /// 线下预订单Id
        /// </summary>
        public long OfflineTaoBaoOrderId
        {
            // Numeric, whereas OrderId below is a string; the two are independent and nothing here
            // keeps them consistent.
            get;
            set;
        }
        /// <summary>
        /// 预订状态
        /// </summary>
        public string OrderStatus
        {
            // Free text; no set of allowed status values is defined in this model.
            get;
            set;
        }
        /// <summary>
        /// 预订单Id
        /// </summary>
        public string OrderId
        {
            get;
            set;
        }
        /// <summary>
        /// 认证
        /// </summary>
        public AuthenticationToken AuthenticationToken
        {
            // Null until assigned, so reading Username or Password through it needs a null check
            // first.
            get;
            set;
        }
        /// <summary>
        /// 线上预订单Id
        /// </summary>
        public long TaoBaoOrderId
        {
            // Same long type as CancelRQ.TaoBaoOrderId, so a cancel request can carry this value
            // over unchanged.
            get;
            set;
        }
        /// <summary>
        /// 淘宝酒店Id
        /// </summary>
        public long TaoBaoHotelId
        {
            // The model stores both sides of each id-to-code pair and does no lookup between them,
            // so the caller must fill TaoBaoHotelId and HotelId consistently; the same holds for
            // the room type and rate plan pairs below.
            get;
            set;
        }
        /// <summary>
        /// pms酒店code
        /// </summary>
        public string HotelId
        {
            get;
            set;
        }
        /// <summary>
        /// 淘宝房型Id
        /// </summary>
        public long TaoBaoRoomTypeId
        {
            get;
            set;
        }
        /// <summary>
        /// pms房型code
        /// </summary>
        public string RoomTypeId
        {
            get;
            set;
        }
        /// <summary>
        /// 淘宝价格计划Id
        /// </summary>
        public long TaoBaoRatePlanId
        {
            get;
            set;
        }
        /// <summary>
        /// pms价格计划code
        /// </summary>
        public string RatePlanCode
        {
            get;
            set;
        }
        /// <summary>
        /// 虾米旧版房型Id
        /// </summary>
        public long TaoBaoGid
        {
            // A long that defaults to zero when unset; nothing here links it to TaoBaoRoomTypeId.
            get;
            set;
        }
        /// <summary>
        /// 预订入住时间[格式：yyyy-MM-dd]
        /// </summary>
        public string CheckIn
        {
            // Kept as a string; as long as the fixed-width, zero-padded yyyy-MM-dd form is
            // followed, ordinal string comparison orders dates correctly.
            get;
            set;
        }
        /// <summary>
        /// 预订离店时间[格式：yyyy-MM-dd]
        /// </summary>
        public string CheckOut
        {
            // Nothing checks that CheckOut comes after CheckIn; callers that count nights must
            // parse both and handle a bad order themselves.
            get;
            set;
        }
        /// <summary>
        /// 最早到店时间[格式：yyyy-MM-dd]
        /// </summary>
        public string EarliestArriveTime
        {
            // Declared as a string, so whatever precision the sender supplies passes through
            // untouched.
            get;
            set;
        }
        /// <summary>
        /// 最晚到店时间[格式：yyyy-MM-dd]
        /// </summary>
        public string LatestArriveTime
        {
            get;
            set;
        }
        /// <summary>
        /// 预订间数
        /// </summary>
        public int RoomNum
        {
            // Zero when unset; nothing ties it to the number of OrderGuests or to their RoomPos
            // values.
            get;
            set;
        }
        /// <summary>
        /// 预订总金额[单位：分]
        /// </summary>
        public long TotalPrice
        {
            // Being in fen, the hundredth of the currency unit, a value of 25800 stands for
            // 258.00; as a long it carries no fractional part and needs no rounding here.
            get;
            set;
        }
        /// <summary>
        /// 预订币种
        /// </summary>
        public string Currency
        {
            // Free text; nothing checks it against a list of currency codes.
            get;
            set;
        }
        /// <summary>
        /// 预订联系人
        /// </summary>
        public string ContactName
        {
            get;
            set;
        }
        /// <summary>
        /// 预订结算类型['P':'预付','C':'面付']
        /// </summary>
        public string PaymentType
        {
            // A one-letter string rather than a char or enum, so compare it with "P" or "C" as
            // strings; any other value passes through unchecked.
            get;
            set;
        }
        /// <summary>
        /// 预订联系人电话
        /// </summary>
        public string ContactTel
        {
            get;
            set;
        }
        /// <summary>
        /// 预订逐日价信息
        /// </summary>
        public List<DailyInfo> DailyInfos
        {
            // Null until assigned, not an empty list, so iterate only after a null check; nothing
            // here sums the DailyInfo prices to TotalPrice.
            get;
            set;
        }
        /// <summary>
        /// 预订客人名
        /// </summary>
        public List<OrderGuest> OrderGuests
        {
            // Also null until assigned; each OrderGuest pairs a Name with a RoomPos number.
            get;
            set;
        }
        /// <summary>
        /// 预订备注
        /// </summary>
        public string Comment
        {
            get;
            set;
        }
        /// <summary>
        /// 扩展字段
        /// </summary>
        public string Extensions
        {
            // Held as one opaque string; no structure inside it is parsed by this model.
            get;
            set;
        }
        /// <summary>
        /// 价格计划
        /// </summary>
        public RatePlan Rp
        {
            // Carried alongside RatePlanCode and TaoBaoRatePlanId; nothing keeps Rp.Rpcode equal
            // to RatePlanCode.
            get;
            set;
        }
    }
    /// <summary>
    /// 认证Token
    /// </summary>
    public class AuthenticationToken
    {
        /// <summary>
        /// 账户名
        /// </summary>
        public string Username
        {
            get;
            set;
        }
        /// <summary>
        /// 密码
        /// </summary>
        public string Password
        {
            get;
            set;
        }
        /// <summary>
        /// AuthenticationToken创建时间戳
        /// </summary>
        public string CreateToken
        {
            // A string despite holding a creation stamp, and no format for it is fixed in code.
            get;
            set;
        }
    }
    /// <summary>
    /// 逐日价信息
    /// </summary>
    public class DailyInfo
    {
        /// <summary>
        /// 入住日[格式：yyyy-MM-dd]
        /// </summary>
        public string Day
        {
            // Same yyyy-MM-dd string form as BookRQ.CheckIn, with no parsing or validation here.
            get;
            set;
        }
        /// <summary>
        /// 逐日价
        /// </summary>
        public long Price
        {
            // A long like TotalPrice, but no unit is stated for it in code.
            get;
            set;
        }
    }
    /// <summary>
    /// 客房号
    /// </summary>
    public class OrderGuest
    {
        /// <summary>
        /// 客人名
        /// </summary>
        public string Name
        {
            get;
            set;
        }
        /// <summary>
        /// 客房号
        /// </summary>
        public int RoomPos
        {
            // An int that defaults to zero when the sender omits it.
            get;
            set;
        }
    }
    /// <summary>
    /// 报价计划model
    /// </summary>
    public class RatePlan
    {
        /// <summary>
        /// 价格计划Id
        /// </summary>
        public string Id
        {
            // Every RatePlan value, including counts, day limits and hour limits, is a string.
            // Callers must parse them, for example int.Parse on Mindays, and handle null or empty
            // text.
            get;
            set;
        }
        /// <summary>
        /// 价格计划编号
        /// </summary>
        public string Rpcode
        {
            get;
            set;
        }
        /// <summary>
        /// 价格计划名称
        /// </summary>
        public string Rpname
        {
            get;
            set;
        }
        /// <summary>
        /// 支付类型
        /// </summary>
        public string Paymenttype
        {
            get;
            set;
        }
        /// <summary>
        /// 早餐份数
        /// </summary>
        public string Breakfastcount
        {
            get;
            set;
        }
        /// <summary>
        /// 早餐费
        /// </summary>
        public string Feebreakfastcount
        {
            get;
            set;
        }
        /// <summary>
        /// 最少入住天数
        /// </summary>
        public string Mindays
        {
            // Nothing checks that Mindays is no greater than Maxdays; both are unparsed text.
            get;
            set;
        }
        /// <summary>
        /// 最多入住天数
        /// </summary>
        public string Maxdays
        {
            get;
            set;
        }
        /// <summary>
        /// 最少下单至离店时间
        /// </summary>
        public string Minadvhours
        {
            // As with the day limits, nothing checks Minadvhours against Maxadvhours.
            get;
            set;
        }
        /// <summary>
        /// 最多下单至离店时间
        /// </summary>
        public string Maxadvhours
        {
            get;
            set;
        }
        /// <summary>
        /// 状态
        /// </summary>
        public string Status
        {
            // Free text; no allowed values are defined here.
            get;
            set;
        }
        /// <summary>
        /// 入住人数
        /// </summary>
        public string Occupancy
        {
            get;
            set;
        }
        /// <summary>
        /// 首日天数
        /// </summary>
        public string Firststay
        {
            get;
            set;
        }
        /// <summary>
        /// 中介
        /// </summary>
        public string Agreement
        {
            get;
            set;
        }
        /// <summary>
        /// 取消政策
        /// </summary>
        public string Cancelpolicy
        {
            get;
            set;
        }
        /// <summary>
        /// 保证类型
        /// </summary>
        public string Guaranteetype
        {
            get;
            set;
        }
        /// <summary>
        /// 操作员
        /// </summary>
        public string Operator
        {
            get;
            set;
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        public string Createtime
        {
            get;
            set;
        }
        /// <summary>
        /// 酒店编码
        /// </summary>
        public string Hotelcode
        {
            get;
            set;
        }
    }
}
