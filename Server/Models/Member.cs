/*
 * Defines member-marketing records as plain [Serializable] holders: accrual and present rules,
 * activities, card changes and sales, consumption, point exchanges and logs, promotions, customer
 * standards and store-value modes. Each property reads and writes one private nullable field, so
 * an unset value is null and nothing is validated, computed or defaulted. Records refer to each
 * other only through id and code values, such as ActivitiesId against TMActivities.Id and
 * StoreValueModeId against TMStoreValueMode.Id, never through object references. A caller
 * therefore joins them itself and must keep the id types matching. Formatters that honour
 * [Serializable] store the private fields by name.
 */
using System;
using System.Collections.Generic;

namespace MELREVIO.Server.Models.Market
{
    /// <summary>
    /// TMAccrule sits in the Market namespace while the rest of this file is in Member. Its
    /// ActivitiesId is long?, the same type as TMActivities.Id, so the two compare without
    /// conversion.
    /// </summary>
    [Serializable]
    public class TMAccrule
    {
        private string _accrulename;
        private string _accruletype;
        private long? _activities_id;
        /// <summary>
        /// Daymoney is decimal? while Point is float?, so combining them needs an explicit cast; C#
        /// has no implicit conversion between decimal and float.
        /// </summary>
        private decimal? _daymoney;
        private string _hotel_code;
        private int? _id;
        /// <summary>
        /// float keeps about seven significant digits and represents whole numbers exactly only up
        /// to 16,777,216. A value of 16,777,217 stored here reads back as 16,777,216, and fractions
        /// such as 0.1 are approximations.
        /// </summary>
        private float? _point;

        public string Accrulename
        {
            get { return _accrulename; }
            set { _accrulename = value; }
        }

        public string Accruletype
        {
            get { return _accruletype; }
            set { _accruletype = value; }
        }

        public long? ActivitiesId
        {
            get { return _activities_id; }
            set { _activities_id = value; }
        }

        public decimal? Daymoney
        {
            get { return _daymoney; }
            set { _daymoney = value; }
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

        public float? Point
        {
            get { return _point; }
            set { _point = value; }
        }
    }
}

namespace MELREVIO.Server.Models.Member
{
    /// <summary>
    /// This class and the three after it declare no fields or members, so an instance carries no
    /// data and serializes to an empty object; they differ only by type.
    /// </summary>
    [Serializable]
    public class MemberCardSalesReprot
    {
    }

    [Serializable]
    public class MemberConsumptionRanking
    {
    }

    [Serializable]
    public class MemberConsumptionRankingDetails
    {
    }

    [Serializable]
    public class MemberSettlementMonthReport
    {
    }

    /// <summary>
    /// TMActivities holds an activity's name, type, time span and codes. Its Id is long?, matching
    /// the ActivitiesId fields of TMAccrule, TMPointExchangeRule and TMStoreValueMode.
    /// </summary>
    [Serializable]
    public class TMActivities
    {
        private string _activities_name;
        /// <summary>
        /// ActivityType and Flag are bare int? codes with no enum here, so any integer, including a
        /// negative one, is accepted.
        /// </summary>
        private int? _activity_type;
        /// <summary>
        /// BeginTime and EndTime are independent: nothing here requires BeginTime to come before
        /// EndTime or fixes their DateTimeKind. A caller testing whether a date falls within the
        /// activity decides inclusivity and time zone itself.
        /// </summary>
        private DateTime? _begin_time;
        private long? _card_typeid;
        private DateTime? _end_time;
        private int? _flag;
        private string _hotel_code;
        private long? _id;
        private DateTime? _last_mod_time;
        private string _operator;
        private DateTime? _query_date;

        public string ActivitiesName
        {
            get { return _activities_name; }
            set { _activities_name = value; }
        }

        public int? ActivityType
        {
            get { return _activity_type; }
            set { _activity_type = value; }
        }

        public DateTime? BeginTime
        {
            get { return _begin_time; }
            set { _begin_time = value; }
        }

        public long? CardTypeId
        {
            get { return _card_typeid; }
            set { _card_typeid = value; }
        }

        public DateTime? EndTime
        {
            get { return _end_time; }
            set { _end_time = value; }
        }

        public int? Flag
        {
            get { return _flag; }
            set { _flag = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public long? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public DateTime? LastModTime
        {
            get { return _last_mod_time; }
            set { _last_mod_time = value; }
        }

        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        public DateTime? QueryDate
        {
            get { return _query_date; }
            set { _query_date = value; }
        }
    }

    /// <summary>
    /// TMAmountPresentRule ties to a store-value mode through StoreValueModeId, a long? that
    /// matches TMStoreValueMode.Id.
    /// </summary>
    [Serializable]
    public class TMAmountPresentRule
    {
        private string _hotel_code;
        private int? _id;
        /// <summary>
        /// Point is a string here, unlike the float? Point in TMAccrule and the int? Point in
        /// TMPointLog. A caller converting between them must parse it and handle null or
        /// non-numeric text.
        /// </summary>
        private string _point;
        /// <summary>
        /// PresentBegin and PresentAmount are int?, so amounts here are whole numbers. A decimal
        /// amount compared with PresentBegin needs a conversion, and casting a decimal such as 99.9
        /// to int truncates it to 99.
        /// </summary>
        private int? _present_amount;
        private int? _present_begin;
        private long? _store_value_mode_id;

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

        public string Point
        {
            get { return _point; }
            set { _point = value; }
        }

        public int? PresentAmount
        {
            get { return _present_amount; }
            set { _present_amount = value; }
        }

        public int? PresentBegin
        {
            get { return _present_begin; }
            set { _present_begin = value; }
        }

        public long? StoreValueModeId
        {
            get { return _store_value_mode_id; }
            set { _store_value_mode_id = value; }
        }
    }

    /// <summary>
    /// TMChangeCardLog keeps both the old and the new card number as text, so leading zeros
    /// survive.
    /// </summary>
    [Serializable]
    public class TMChangeCardLog
    {
        private DateTime? _change_time;
        private string _hotel_code;
        /// <summary>
        /// MemberId is int? here and in TMPointLog and TMPromotionLog, but long? in
        /// TMPointExchangeLog. Copying a long id into this field needs an explicit cast that,
        /// unchecked, wraps any value above 2,147,483,647.
        /// </summary>
        private int? _memberId;
        private string _new_card_no;
        private string _old_card_no;
        private string _operator;
        private string _remark;

        public DateTime? ChangeTime
        {
            get { return _change_time; }
            set { _change_time = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public int? MemberId
        {
            get { return _memberId; }
            set { _memberId = value; }
        }

        public string NewCardNo
        {
            get { return _new_card_no; }
            set { _new_card_no = value; }
        }

        public string OldCardNo
        {
            get { return _old_card_no; }
            set { _old_card_no = value; }
        }

        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
    }

    /// <summary>
    /// TMemberCardConsume holds one consumption line of a member card together with its stay, room
    /// and money.
    /// </summary>
    [Serializable]
    public class TMemberCardConsume
    {
        private string _card_no;
        private DateTime? _check_in_time;
        private string _consume_name;
        private DateTime? _consume_time;
        private string _creater;
        /// <summary>
        /// Flag and IsBeInvoice are bool?, so each has three states: true, false, and null when not
        /// set. Code that treats null as false must say so with GetValueOrDefault() or ?? false.
        /// </summary>
        private bool? _flag;
        private string _hotel_name;
        private bool? _is_be_invoice;
        private string _member_name;
        private string _member_type_code;
        /// <summary>
        /// Money is decimal?, so exact cent amounts are kept and null stays distinct from 0.
        /// </summary>
        private decimal? _money;
        private string _order_no;
        private DateTime? _out_time;
        private string _project_name;
        /// <summary>
        /// Red is short?, so it holds only -32,768 to 32,767. Assigning a larger int needs an
        /// explicit cast that, unchecked, wraps; for example, 40,000 becomes -25,536.
        /// </summary>
        private short? _red;
        private string _room_no;

        public string CardNo
        {
            get { return _card_no; }
            set { _card_no = value; }
        }

        public DateTime? CheckInTime
        {
            get { return _check_in_time; }
            set { _check_in_time = value; }
        }

        public string ConsumeName
        {
            get { return _consume_name; }
            set { _consume_name = value; }
        }

        public DateTime? ConsumeTime
        {
            get { return _consume_time; }
            set { _consume_time = value; }
        }

        public string Creater
        {
            get { return _creater; }
            set { _creater = value; }
        }

        public bool? Flag
        {
            get { return _flag; }
            set { _flag = value; }
        }

        public string HotelName
        {
            get { return _hotel_name; }
            set { _hotel_name = value; }
        }

        public bool? IsBeInvoice
        {
            get { return _is_be_invoice; }
            set { _is_be_invoice = value; }
        }

        public string MemberName
        {
            get { return _member_name; }
            set { _member_name = value; }
        }

        public string MemberTypeCode
        {
            get { return _member_type_code; }
            set { _member_type_code = value; }
        }

        public decimal? Money
        {
            get { return _money; }
            set { _money = value; }
        }

        public string OrderNo
        {
            get { return _order_no; }
            set { _order_no = value; }
        }

        public DateTime? OutTime
        {
            get { return _out_time; }
            set { _out_time = value; }
        }

        public string ProjectName
        {
            get { return _project_name; }
            set { _project_name = value; }
        }

        public short? Red
        {
            get { return _red; }
            set { _red = value; }
        }

        public string RoomNo
        {
            get { return _room_no; }
            set { _room_no = value; }
        }
    }

    /// <summary>
    /// TMemberCardSales keeps RoomFee and OtherFee apart and stores no total, so a caller adds them
    /// itself.
    /// </summary>
    [Serializable]
    public class TMemberCardSales
    {
        private string _acc_no;
        private string _card_no;
        private string _card_type;
        private string _checkin_standard;
        private DateTime? _consume_time;
        private string _member_name;
        /// <summary>
        /// Nights is float?, so half nights such as 0.5 and 1.5 are exact, while values like 0.1
        /// are approximations. Summing many of them can drift slightly from the decimal result.
        /// </summary>
        private float? _nights;
        private decimal? _other_fee;
        private decimal? _room_fee;
        private string _sales_man;
        private DateTime? _sell_date;
        private string _sell_place;
        /// <summary>
        /// Tel, CardNo and AccNo are strings, so leading zeros, plus signs and separators are kept
        /// as entered; nothing here checks their format.
        /// </summary>
        private string _tel;

        public string AccNo
        {
            get { return _acc_no; }
            set { _acc_no = value; }
        }

        public string CardNo
        {
            get { return _card_no; }
            set { _card_no = value; }
        }

        public string CardType
        {
            get { return _card_type; }
            set { _card_type = value; }
        }

        public string CheckinStandard
        {
            get { return _checkin_standard; }
            set { _checkin_standard = value; }
        }

        public DateTime? ConsumeTime
        {
            get { return _consume_time; }
            set { _consume_time = value; }
        }

        public string MemberName
        {
            get { return _member_name; }
            set { _member_name = value; }
        }

        public float? Nights
        {
            get { return _nights; }
            set { _nights = value; }
        }

        public decimal? OtherFee
        {
            get { return _other_fee; }
            set { _other_fee = value; }
        }

        public decimal? RoomFee
        {
            get { return _room_fee; }
            set { _room_fee = value; }
        }

        public string SalesMan
        {
            get { return _sales_man; }
            set { _sales_man = value; }
        }

        public DateTime? SellDate
        {
            get { return _sell_date; }
            set { _sell_date = value; }
        }

        public string SellPlace
        {
            get { return _sell_place; }
            set { _sell_place = value; }
        }

        public string Tel
        {
            get { return _tel; }
            set { _tel = value; }
        }
    }

    /// <summary>
    /// TMemberCousume splits one consumption across the BnkcardAccount, CardsAccount, CashAccount
    /// and OtherAccount amounts and the RoomConsume and GoodConsume amounts. No total is stored and
    /// none of these is derived from the others, so the parts agree only as far as whoever sets
    /// them makes them agree.
    /// </summary>
    [Serializable]
    public class TMemberCousume
    {
        private decimal? _bnkcard_account;
        private string _card_no;
        private decimal? _cards_account;
        private decimal? _cash_account;
        private string _consume_name;
        private DateTime? _consume_time;
        private decimal? _good_consume;
        private string _hotel_name;
        private string _member_type_code;
        private string _order_no;
        private decimal? _other_account;
        private string _remark;
        private decimal? _room_consume;
        private string _room_no;

        public decimal? BnkcardAccount
        {
            get { return _bnkcard_account; }
            set { _bnkcard_account = value; }
        }

        public string CardNo
        {
            get { return _card_no; }
            set { _card_no = value; }
        }

        public decimal? CardsAccount
        {
            get { return _cards_account; }
            set { _cards_account = value; }
        }

        public decimal? CashAccount
        {
            get { return _cash_account; }
            set { _cash_account = value; }
        }

        public string ConsumeName
        {
            get { return _consume_name; }
            set { _consume_name = value; }
        }

        public DateTime? ConsumeTime
        {
            get { return _consume_time; }
            set { _consume_time = value; }
        }

        public decimal? GoodConsume
        {
            get { return _good_consume; }
            set { _good_consume = value; }
        }

        public string HotelName
        {
            get { return _hotel_name; }
            set { _hotel_name = value; }
        }

        public string MemberTypeCode
        {
            get { return _member_type_code; }
            set { _member_type_code = value; }
        }

        public string OrderNo
        {
            get { return _order_no; }
            set { _order_no = value; }
        }

        public decimal? OtherAccount
        {
            get { return _other_account; }
            set { _other_account = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public decimal? RoomConsume
        {
            get { return _room_consume; }
            set { _room_consume = value; }
        }

        public string RoomNo
        {
            get { return _room_no; }
            set { _room_no = value; }
        }
    }

    /// <summary>
    /// TMPointExchangeLog mirrors the fields of TMPointExchangeRule under different names, pairing
    /// UsePoint with NeedPoint and Money with VoucherMoney, alongside ExchangeType and GiftVoucher.
    /// </summary>
    [Serializable]
    public class TMPointExchangeLog
    {
        private string _cardNumber;
        private DateTime? _exchangeTime;
        private string _exchangeType;
        private string _giftVoucher;
        private string _hotel_code;
        private int? _id;
        /// <summary>
        /// MemberId is long? here but int? in the other logs, so a value from here fits those
        /// fields only up to 2,147,483,647.
        /// </summary>
        private long? _memberId;
        /// <summary>
        /// Money is int?, unlike the decimal? Money of TMPointLog, so it holds whole units only;
        /// assigning a decimal needs a cast that drops the fraction.
        /// </summary>
        private int? _money;
        private string _operator;
        private int? _usePoint;

        public string CardNumber
        {
            get { return _cardNumber; }
            set { _cardNumber = value; }
        }

        public DateTime? ExchangeTime
        {
            get { return _exchangeTime; }
            set { _exchangeTime = value; }
        }

        public string ExchangeType
        {
            get { return _exchangeType; }
            set { _exchangeType = value; }
        }

        public string GiftVoucher
        {
            get { return _giftVoucher; }
            set { _giftVoucher = value; }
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

        public long? MemberId
        {
            get { return _memberId; }
            set { _memberId = value; }
        }

        public int? Money
        {
            get { return _money; }
            set { _money = value; }
        }

        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        public int? UsePoint
        {
            get { return _usePoint; }
            set { _usePoint = value; }
        }
    }

    /// <summary>
    /// TMPointExchangeRule belongs to an activity through ActivitiesId (long?, like
    /// TMActivities.Id). NeedPoint and VoucherMoney are whole numbers with no lower bound enforced,
    /// so zero or negative values are stored as given.
    /// </summary>
    [Serializable]
    public class TMPointExchangeRule
    {
        private long? _activities_id;
        private string _exchange_type;
        private string _gift_voucher;
        private string _hotel_code;
        private int? _id;
        private int? _need_point;
        private int? _voucher_money;

        public long? ActivitiesId
        {
            get { return _activities_id; }
            set { _activities_id = value; }
        }

        public string ExchangeType
        {
            get { return _exchange_type; }
            set { _exchange_type = value; }
        }

        public string GiftVoucher
        {
            get { return _gift_voucher; }
            set { _gift_voucher = value; }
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

        public int? NeedPoint
        {
            get { return _need_point; }
            set { _need_point = value; }
        }

        public int? VoucherMoney
        {
            get { return _voucher_money; }
            set { _voucher_money = value; }
        }
    }

    /// <summary>
    /// TMPointLog records one point entry together with its stay details. Nothing here derives
    /// Point from Money or Price, so the three are stored exactly as set.
    /// </summary>
    [Serializable]
    public class TMPointLog
    {
        private string _cardNumber;
        /// <summary>
        /// CheckInTime and CheckOutTime are independent nullable values whose order is not checked,
        /// so a stay length computed from them can come out negative.
        /// </summary>
        private DateTime? _checkInTime;
        private DateTime? _checkOutTime;
        private string _hotel_code;
        private int? _memberId;
        private decimal? _money;
        private DateTime? _operateTime;
        private string _operator;
        private string _order_no;
        private int? _point;
        /// <summary>
        /// PointType is a bare int? code with no enum here, so any integer is accepted and nothing
        /// in the class maps it to named values.
        /// </summary>
        private int? _pointType;
        private decimal? _price;
        private string _price_plan_code;
        private string _remark;
        private string _room_no;

        public string CardNumber
        {
            get { return _cardNumber; }
            set { _cardNumber = value; }
        }

        public DateTime? CheckInTime
        {
            get { return _checkInTime; }
            set { _checkInTime = value; }
        }

        public DateTime? CheckOutTime
        {
            get { return _checkOutTime; }
            set { _checkOutTime = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public int? MemberId
        {
            get { return _memberId; }
            set { _memberId = value; }
        }

        public decimal? Money
        {
            get { return _money; }
            set { _money = value; }
        }

        public DateTime? OperateTime
        {
            get { return _operateTime; }
            set { _operateTime = value; }
        }

        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        public string OrderNo
        {
            get { return _order_no; }
            set { _order_no = value; }
        }

        public int? Point
        {
            get { return _point; }
            set { _point = value; }
        }

        public int? PointType
        {
            get { return _pointType; }
            set { _pointType = value; }
        }

        public decimal? Price
        {
            get { return _price; }
            set { _price = value; }
        }

        public string PricePlanCode
        {
            get { return _price_plan_code; }
            set { _price_plan_code = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public string RoomNo
        {
            get { return _room_no; }
            set { _room_no = value; }
        }
    }

    /// <summary>
    /// TMPromotionLog stores the card type before and after as two strings, with no check that they
    /// differ.
    /// </summary>
    [Serializable]
    public class TMPromotionLog
    {
        private string _cardNumber;
        private string _hotel_code;
        private int? _memberId;
        private string _newCardType;
        private string _oldCardType;
        private string _operator;
        private DateTime? _promotionTime;

        public string CardNumber
        {
            get { return _cardNumber; }
            set { _cardNumber = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public int? MemberId
        {
            get { return _memberId; }
            set { _memberId = value; }
        }

        public string NewCardType
        {
            get { return _newCardType; }
            set { _newCardType = value; }
        }

        public string OldCardType
        {
            get { return _oldCardType; }
            set { _oldCardType = value; }
        }

        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        public DateTime? PromotionTime
        {
            get { return _promotionTime; }
            set { _promotionTime = value; }
        }
    }

    /// <summary>
    /// TMRelationMemberStandard pairs a customer, given by CustomerCode and CustomerType, with a
    /// StandardCode for one hotel. Nothing here prevents two rows with the same pair.
    /// </summary>
    [Serializable]
    public class TMRelationMemberStandard
    {
        private string _customer_code;
        private string _customer_type;
        private string _hotel_code;
        private int? _id;
        private string _standard_code;

        public string CustomerCode
        {
            get { return _customer_code; }
            set { _customer_code = value; }
        }

        public string CustomerType
        {
            get { return _customer_type; }
            set { _customer_type = value; }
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

        public string StandardCode
        {
            get { return _standard_code; }
            set { _standard_code = value; }
        }
    }

    /// <summary>
    /// TMStoreValueMode links to an activity through ActivitiesId and is itself referenced by
    /// TMAmountPresentRule.StoreValueModeId; both ids are long?.
    /// </summary>
    [Serializable]
    public class TMStoreValueMode
    {
        private long? _activitiesid;
        private long? _id;
        private int? _present_mode;
        /// <summary>
        /// Ratio is double?, and C# has no implicit conversion between double and decimal, so
        /// applying it to a decimal amount needs an explicit cast such as amount *
        /// (decimal)Ratio.Value. For example, 100m * (decimal)0.95 gives 95.00. Reading .Value
        /// while Ratio is null throws InvalidOperationException.
        /// </summary>
        private double? _ratio;

        public long? ActivitiesId
        {
            get { return _activitiesid; }
            set { _activitiesid = value; }
        }

        public long? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// PresentMode is a bare int? code; no enum here names its values.
        /// </summary>
        public int? PresentMode
        {
            get { return _present_mode; }
            set { _present_mode = value; }
        }

        public double? Ratio
        {
            get { return _ratio; }
            set { _ratio = value; }
        }
    }
}
