/*
 * Declares data shapes shared across several namespaces: an empty paging marker interface, an
 * empty guest-control class, a one-member order-status enum, and plain holders for change-order
 * slips, hotel settings, points-for-room rules and stay account statistics. None of them computes
 * or checks anything; each property reads and writes one private field. THChangeOrder and
 * AccStatData carry a data contract whose member names are set on the fields, so their wire form
 * is fixed by those names rather than by the C# identifiers. The other classes rely only on
 * [Serializable], which records the private fields under their own names.
 */
using System;
using System.Runtime.Serialization;

namespace MELREVIO.Server.Models.Hotel
{
    /// <summary>Marker for paged query types; the server imports it by alias.</summary>
    public interface IPage
    {
    }
}

namespace MELREVIO.Server.NewModel.Hotel
{
    /// <summary>Guest-control settings of a hotel; the server imports it by alias.</summary>
    [Serializable]
    public class GuestControlModel
    {
    }
}

namespace MELREVIO.Server.NewModel.AlneRia
{
    /// <summary>Order states reported to the AlneRia channel.</summary>
    public enum Orderstatus
    {
        /// <summary>
        /// Leave is the only member and, being first with no explicit value, is 0. Since
        /// default(Orderstatus) is also 0, a field of this type that was never assigned already
        /// reads as Leave. Any other int cast to the enum gives a value with no name.
        /// </summary>
        Leave
    }
}

namespace MELREVIO.Server.Models.Hotel
{
    /// <summary>A change-order slip of a stay (room, rate and money at the time of the change); CreateTime1/CreateTime2 bound a search.</summary>
    /// <remarks>The client reads its members under their PascalCase names, so they go on the wire by those names.</remarks>
    [Serializable]
    [DataContract(Name = "THChangeOrder", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public class THChangeOrder
    {
        /// <summary>
        /// DataContractSerializer reads and writes these private fields directly under the given
        /// Name. A field can therefore be renamed freely, but changing a Name string changes the
        /// wire form the client expects. With no Order set, members go out in alphabetical order of
        /// Name, which the declaration order here already matches.
        /// </summary>
        [DataMember(Name = "CheckInTime")]
        private DateTime? _checkInTime;
        /// <summary>
        /// Money amounts are decimal?, so null (not sent) and 0 stay distinct; nothing here rounds
        /// them.
        /// </summary>
        [DataMember(Name = "CheckMoney")]
        private decimal? _checkMoney;
        [DataMember(Name = "CheckName")]
        private string _checkName;
        [DataMember(Name = "ClassNo")]
        private string _classNo;
        [DataMember(Name = "ConsumeMoney")]
        private decimal? _consumeMoney;
        [DataMember(Name = "CreateTime")]
        private DateTime? _createTime;
        /// <summary>
        /// CreateTime1 and CreateTime2 travel on the same record as the slip's own CreateTime.
        /// Nothing in this class orders them or checks CreateTime1 against CreateTime2, so an empty
        /// or reversed range is passed on unchanged.
        /// </summary>
        [DataMember(Name = "CreateTime1")]
        private DateTime? _createTime1;
        [DataMember(Name = "CreateTime2")]
        private DateTime? _createTime2;
        [DataMember(Name = "Creater")]
        private string _creater;
        [DataMember(Name = "CustomName")]
        private string _customName;
        [DataMember(Name = "DueCheckOutTime")]
        private DateTime? _dueCheckOutTime;
        [DataMember(Name = "HotelCode")]
        private string _hotelCode;
        /// <summary>
        /// OrderNo is text, so leading zeros and letters keep their exact form; AccStatData carries
        /// a field of the same name and type.
        /// </summary>
        [DataMember(Name = "OrderNo")]
        private string _orderNo;
        [DataMember(Name = "Price")]
        private decimal? _price;
        [DataMember(Name = "RoomChargeMoney")]
        private decimal? _roomChargeMoney;

        /// <summary>
        /// The properties carry no DataMember, so on deserialization the serializer fills the
        /// fields without running these setters. Any check or side effect added to a setter is
        /// bypassed for data that arrives over the wire.
        /// </summary>
        public DateTime? CheckInTime
        {
            get { return _checkInTime; }
            set { _checkInTime = value; }
        }

        public decimal? CheckMoney
        {
            get { return _checkMoney; }
            set { _checkMoney = value; }
        }

        public string CheckName
        {
            get { return _checkName; }
            set { _checkName = value; }
        }

        public string ClassNo
        {
            get { return _classNo; }
            set { _classNo = value; }
        }

        public decimal? ConsumeMoney
        {
            get { return _consumeMoney; }
            set { _consumeMoney = value; }
        }

        public DateTime? CreateTime
        {
            get { return _createTime; }
            set { _createTime = value; }
        }

        public DateTime? CreateTime1
        {
            get { return _createTime1; }
            set { _createTime1 = value; }
        }

        public DateTime? CreateTime2
        {
            get { return _createTime2; }
            set { _createTime2 = value; }
        }

        public string Creater
        {
            get { return _creater; }
            set { _creater = value; }
        }

        public string CustomName
        {
            get { return _customName; }
            set { _customName = value; }
        }

        public DateTime? DueCheckOutTime
        {
            get { return _dueCheckOutTime; }
            set { _dueCheckOutTime = value; }
        }

        public string HotelCode
        {
            get { return _hotelCode; }
            set { _hotelCode = value; }
        }

        public string OrderNo
        {
            get { return _orderNo; }
            set { _orderNo = value; }
        }

        public decimal? Price
        {
            get { return _price; }
            set { _price = value; }
        }

        public decimal? RoomChargeMoney
        {
            get { return _roomChargeMoney; }
            set { _roomChargeMoney = value; }
        }
    }

    /// <summary>A system setting of a hotel (table t_h_sys_config): code, value and display name.</summary>
    [Serializable]
    public class THSysConfig
    {
        /// <summary>
        /// Every setting value is held as text in Value, so a caller reading a number or flag must
        /// parse it and decide how to handle null or an unparsable string. Code and HotelCode are
        /// plain strings with no uniqueness enforced here.
        /// </summary>
        private string _code;
        private string _hotel_code;
        /// <summary>
        /// IsLink is a nullable int while IsVisible is a string, so the two flags are tested
        /// differently: one by numeric value and one by string comparison.
        /// </summary>
        private int? _is_link;
        private string _is_visible;
        private string _name;
        private string _remark;
        private string _value;

        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public int? IsLink
        {
            get { return _is_link; }
            set { _is_link = value; }
        }

        public string IsVisible
        {
            get { return _is_visible; }
            set { _is_visible = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }
}

namespace MELREVIO.Server.NewModel.Hotel
{
    /// <summary>The points-for-room rule of an event (table t_h_event_point_exch_room).</summary>
    [Serializable]
    public class THEventPointExchRoom
    {
        /// <summary>
        /// All fields are nullable and default to null, so a new instance has no points, weekdays
        /// or codes until each is set.
        /// </summary>
        private string _event_code;
        private string _event_rule_code;
        private string _hotel_code;
        private int? _id;
        /// <summary>
        /// NeedPoints is int?, so a caller multiplying it by a night count in unchecked int
        /// arithmetic wraps past 2,147,483,647; for example, 3 nights at 800,000,000 points each
        /// overflows.
        /// </summary>
        private int? _need_points;
        private string _room_type_code;
        /// <summary>
        /// The setter keeps the value as given and applies no mask, so bits outside the weekday
        /// range or a negative number are stored unchanged.
        /// </summary>
        private int? _valid_days;

        public string EventCode
        {
            get { return _event_code; }
            set { _event_code = value; }
        }

        /// <summary>The points one room night costs.</summary>
        public int? NeedPoints
        {
            get { return _need_points; }
            set { _need_points = value; }
        }

        public string RoomTypeCode
        {
            get { return _room_type_code; }
            set { _room_type_code = value; }
        }

        /// <summary>The weekdays the rule holds, a bit each from Monday (64) to Sunday (1).</summary>
        public int? ValidDays
        {
            get { return _valid_days; }
            set { _valid_days = value; }
        }

        public string EventRuleCode
        {
            get { return _event_rule_code; }
            set { _event_rule_code = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }
    }
}

namespace MELREVIO.Server.Models.Hotel
{
    /// <summary>Account statistics of a stay: totals per consumption and payment kind, balance and its direction (YsYt).</summary>
    /// <remarks>The client reads its members under their PascalCase names, so they go on the wire by those names.</remarks>
    [Serializable]
    [DataContract(Name = "AccStatData", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public class AccStatData
    {
        /// <summary>
        /// When a type has both attributes, DataContractSerializer follows the data contract and
        /// writes only the DataMember fields under their Name values. [Serializable] still governs
        /// formatters such as BinaryFormatter, which record the same fields under their C# names,
        /// so renaming a field affects that stored form even though the contract stays the same.
        /// </summary>
        [DataMember(Name = "AutoFf")]
        private decimal? _autoFf;
        [DataMember(Name = "Cy")]
        private decimal? _cy;
        [DataMember(Name = "DisYe")]
        private decimal? _disYe;
        [DataMember(Name = "Djq")]
        private decimal? _djq;
        [DataMember(Name = "ExistDeposit")]
        private decimal? _existDeposit;
        [DataMember(Name = "Ff")]
        private decimal? _ff;
        [DataMember(Name = "GFE")]
        private decimal? _gFE;
        [DataMember(Name = "Grc")]
        private decimal? _grc;
        [DataMember(Name = "Groupc")]
        private decimal? _groupc;
        [DataMember(Name = "Groupr")]
        private decimal? _groupr;
        [DataMember(Name = "Grr")]
        private decimal? _grr;
        [DataMember(Name = "Hydb")]
        private decimal? _hydb;
        [DataMember(Name = "Hyk")]
        private decimal? _hyk;
        [DataMember(Name = "Md")]
        private decimal? _md;
        [DataMember(Name = "Medi")]
        private decimal? _medi;
        /// <summary>
        /// OrderNo and YsYt are the only text members; every other member is a decimal? amount,
        /// where null and 0 stay distinct.
        /// </summary>
        [DataMember(Name = "OrderNo")]
        private string _orderNo;
        [DataMember(Name = "Qtsk")]
        private decimal? _qtsk;
        [DataMember(Name = "Settle")]
        private decimal? _settle;
        [DataMember(Name = "Sp")]
        private decimal? _sp;
        [DataMember(Name = "Thirdxf")]
        private decimal? _thirdxf;
        [DataMember(Name = "Unit")]
        private decimal? _unit;
        [DataMember(Name = "Unsettle")]
        private decimal? _unsettle;
        [DataMember(Name = "WxPAY")]
        private decimal? _wxPAY;
        [DataMember(Name = "WxZfbPay")]
        private decimal? _wxZfbPay;
        [DataMember(Name = "Xj")]
        private decimal? _xj;
        [DataMember(Name = "Ye")]
        private decimal? _ye;
        [DataMember(Name = "Yhk")]
        private decimal? _yhk;
        /// <summary>
        /// YsYt is free text; nothing here limits it to particular values or checks it against the
        /// sign of Ye.
        /// </summary>
        [DataMember(Name = "YsYt")]
        private string _ysYt;
        [DataMember(Name = "Ysq")]
        private decimal? _ysq;
        [DataMember(Name = "Zdy")]
        private decimal? _zdy;
        [DataMember(Name = "ZfbPay")]
        private decimal? _zfbPay;
        [DataMember(Name = "Zp")]
        private decimal? _zp;
        [DataMember(Name = "Zsk")]
        private decimal? _zsk;
        [DataMember(Name = "Zxf")]
        private decimal? _zxf;

        /// <summary>
        /// Each amount is stored as set and none is recomputed when another changes. Totals and the
        /// balance therefore agree only if whoever fills the object sets them together.
        /// </summary>
        public decimal? AutoFf
        {
            get { return _autoFf; }
            set { _autoFf = value; }
        }

        public decimal? Cy
        {
            get { return _cy; }
            set { _cy = value; }
        }

        public decimal? DisYe
        {
            get { return _disYe; }
            set { _disYe = value; }
        }

        public decimal? Djq
        {
            get { return _djq; }
            set { _djq = value; }
        }

        public decimal? ExistDeposit
        {
            get { return _existDeposit; }
            set { _existDeposit = value; }
        }

        public decimal? Ff
        {
            get { return _ff; }
            set { _ff = value; }
        }

        public decimal? GFE
        {
            get { return _gFE; }
            set { _gFE = value; }
        }

        public decimal? Grc
        {
            get { return _grc; }
            set { _grc = value; }
        }

        public decimal? Groupc
        {
            get { return _groupc; }
            set { _groupc = value; }
        }

        public decimal? Groupr
        {
            get { return _groupr; }
            set { _groupr = value; }
        }

        public decimal? Grr
        {
            get { return _grr; }
            set { _grr = value; }
        }

        public decimal? Hydb
        {
            get { return _hydb; }
            set { _hydb = value; }
        }

        public decimal? Hyk
        {
            get { return _hyk; }
            set { _hyk = value; }
        }

        public decimal? Md
        {
            get { return _md; }
            set { _md = value; }
        }

        public decimal? Medi
        {
            get { return _medi; }
            set { _medi = value; }
        }

        public string OrderNo
        {
            get { return _orderNo; }
            set { _orderNo = value; }
        }

        public decimal? Qtsk
        {
            get { return _qtsk; }
            set { _qtsk = value; }
        }

        public decimal? Settle
        {
            get { return _settle; }
            set { _settle = value; }
        }

        public decimal? Sp
        {
            get { return _sp; }
            set { _sp = value; }
        }

        public decimal? Thirdxf
        {
            get { return _thirdxf; }
            set { _thirdxf = value; }
        }

        public decimal? Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }

        public decimal? Unsettle
        {
            get { return _unsettle; }
            set { _unsettle = value; }
        }

        public decimal? WxPAY
        {
            get { return _wxPAY; }
            set { _wxPAY = value; }
        }

        public decimal? WxZfbPay
        {
            get { return _wxZfbPay; }
            set { _wxZfbPay = value; }
        }

        public decimal? Xj
        {
            get { return _xj; }
            set { _xj = value; }
        }

        public decimal? Ye
        {
            get { return _ye; }
            set { _ye = value; }
        }

        public decimal? Yhk
        {
            get { return _yhk; }
            set { _yhk = value; }
        }

        public string YsYt
        {
            get { return _ysYt; }
            set { _ysYt = value; }
        }

        public decimal? Ysq
        {
            get { return _ysq; }
            set { _ysq = value; }
        }

        public decimal? Zdy
        {
            get { return _zdy; }
            set { _zdy = value; }
        }

        public decimal? ZfbPay
        {
            get { return _zfbPay; }
            set { _zfbPay = value; }
        }

        public decimal? Zp
        {
            get { return _zp; }
            set { _zp = value; }
        }

        public decimal? Zsk
        {
            get { return _zsk; }
            set { _zsk = value; }
        }

        public decimal? Zxf
        {
            get { return _zxf; }
            set { _zxf = value; }
        }
    }
}
