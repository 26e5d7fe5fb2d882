/*
 * Serializable data holders for the values a hotel print job needs, with one class per kind of
 * printed document, plus a few lookup, paging and room-statistics records. Every member is a
 * private field behind a plain get/set property. There is no validation, formatting or
 * computation, so a consumer reads back exactly the string or number the caller assigned. The
 * print models form a chain: PrintModelS holds hotel-wide values, BasePrintModelS adds the
 * document header, and each document class adds its own body; DepositPrintModelS extends the
 * check-in layout. Line items travel as lists of BillInfoS, and every list starts null except
 * GoodsInPrintModelS.GoodsList, which its constructor creates.
 */
using System;
using System.Collections.Generic;

namespace MELREVIO.Server.NewModel.Hotel.PrintModel
{
    /// <summary>
    /// Header shared by every document model below, since the body classes add only their own
    /// fields. A consumer can therefore read the title, number, hotel name and print time through
    /// this type whatever the concrete document is. It also inherits HotelPhone, StandardCode and
    /// GoodList from PrintModelS. Binary runtime serialization of a derived object needs every
    /// class in its chain to carry [Serializable], and both base classes here do.
    /// </summary>
    [Serializable]
    public class BasePrintModelS : PrintModelS
    {
        /// <summary>
        /// Nullable, so "never set" (null) stays distinct from every integer, including 0. No range
        /// or meaning for the stored number is enforced in this class.
        /// </summary>
        private int? _can_print;
        private string _doc_name;
        private string _doc_type;
        private string _hotel_name;
        private string _invoice_name;
        private string _invoice_no;
        /// <summary>
        /// Kept as text rather than DateTime, so the date format is whatever the caller wrote and
        /// is printed unchanged. BreakFastPrintMode instead keeps its dates as DateTime? and leaves
        /// formatting to the consumer.
        /// </summary>
        private string _print_time;

        /// <summary>
        /// A consumer testing this value has to handle null separately, for example with CanPrint
        /// == 1 or CanPrint.HasValue, because a bare int conversion of a null value throws
        /// InvalidOperationException.
        /// </summary>
        public int? CanPrint
        {
            get { return _can_print; }
            set { _can_print = value; }
        }

        public string DocName
        {
            get { return _doc_name; }
            set { _doc_name = value; }
        }

        public string DocType
        {
            get { return _doc_type; }
            set { _doc_type = value; }
        }

        public string HotelName
        {
            get { return _hotel_name; }
            set { _hotel_name = value; }
        }

        public string InvoiceName
        {
            get { return _invoice_name; }
            set { _invoice_name = value; }
        }

        public string InvoiceNo
        {
            get { return _invoice_no; }
            set { _invoice_no = value; }
        }

        public string PrintTime
        {
            get { return _print_time; }
            set { _print_time = value; }
        }
    }

    /// <summary>
    /// One line of a bill, room list or goods list, held in lists by the check-in, booking,
    /// detail-bill, goods-in and settlement documents. It is outside the print-model chain and
    /// carries no header or hotel fields. Nothing ties its members together, so a line may fill any
    /// subset and leave the rest null.
    /// </summary>
    [Serializable]
    public class BillInfoS
    {
        private string _business_details;
        private string _business_item;
        /// <summary>
        /// _count and _goods_count are separate fields with no link between them, so setting one
        /// never updates the other.
        /// </summary>
        private string _count;
        private string _goods_count;
        private string _goods_name;
        /// <summary>
        /// Prices and amounts on a line are strings, so no arithmetic, rounding or currency check
        /// happens here. _total_price is not derived from _in_price and _goods_count: with InPrice
        /// "12.50" and GoodsCount "2", TotalPrice still reads whatever was assigned, not
        /// necessarily "25.00".
        /// </summary>
        private string _in_price;
        private string _money;
        private string _operator;
        /// <summary>
        /// The only numeric amount on a line. decimal? keeps exact base-10 values, so 0.1m + 0.2m
        /// is exactly 0.3m. Null means no payment was recorded, which is a different value from 0m.
        /// </summary>
        private decimal? _payment;
        private string _room_no;
        private string _room_type;
        /// <summary>
        /// Text rather than a date. Any ordering of lines by Time compares strings character by
        /// character, so "9:05" sorts after "10:00" unless the caller pads the hour.
        /// </summary>
        private string _time;
        private string _total_price;

        public string BusinessDetails
        {
            get { return _business_details; }
            set { _business_details = value; }
        }

        public string BusinessItem
        {
            get { return _business_item; }
            set { _business_item = value; }
        }

        public string Count
        {
            get { return _count; }
            set { _count = value; }
        }

        public string GoodsCount
        {
            get { return _goods_count; }
            set { _goods_count = value; }
        }

        public string GoodsName
        {
            get { return _goods_name; }
            set { _goods_name = value; }
        }

        public string InPrice
        {
            get { return _in_price; }
            set { _in_price = value; }
        }

        public string Money
        {
            get { return _money; }
            set { _money = value; }
        }

        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        public decimal? Payment
        {
            get { return _payment; }
            set { _payment = value; }
        }

        public string RoomNo
        {
            get { return _room_no; }
            set { _room_no = value; }
        }

        public string RoomType
        {
            get { return _room_type; }
            set { _room_type = value; }
        }

        public string Time
        {
            get { return _time; }
            set { _time = value; }
        }

        public string TotalPrice
        {
            get { return _total_price; }
            set { _total_price = value; }
        }
    }

    /// <summary>
    /// Breakfast voucher body. Unlike its siblings it keeps dates as DateTime?, so the consumer
    /// picks the print format and null marks a date that was not supplied. It declares its own
    /// RoomNo because the base header carries no room.
    /// </summary>
    [Serializable]
    public class BreakFastPrintMode : BasePrintModelS
    {
        /// <summary>
        /// The member is spelled Creater, and code that binds by exact property name must use that
        /// spelling.
        /// </summary>
        private string _creater;
        private string _guest_name;
        /// <summary>
        /// InTime and OutTime are independent, and nothing here checks that OutTime falls after
        /// InTime.
        /// </summary>
        private DateTime? _in_time;
        private DateTime? _out_time;
        private string _remark;
        private string _room_no;
        /// <summary>
        /// A third date, separate from the stay window given by InTime and OutTime. Setting one
        /// never changes the others.
        /// </summary>
        private DateTime? _user_date;

        public string Creater
        {
            get { return _creater; }
            set { _creater = value; }
        }

        public string GuestName
        {
            get { return _guest_name; }
            set { _guest_name = value; }
        }

        public DateTime? InTime
        {
            get { return _in_time; }
            set { _in_time = value; }
        }

        public DateTime? OutTime
        {
            get { return _out_time; }
            set { _out_time = value; }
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

        public DateTime? UserDate
        {
            get { return _user_date; }
            set { _user_date = value; }
        }
    }

    /// <summary>
    /// Registration slip for a check-in. The class is not sealed and DepositPrintModelS derives
    /// from it. Adding, renaming or removing a member here therefore also changes what every
    /// deposit receipt carries and serializes.
    /// </summary>
    [Serializable]
    public class CheckInPrintModelS : BasePrintModelS
    {
        private string _address;
        /// <summary>
        /// Arrival and Departure are strings, so no date parsing or ordering check happens in this
        /// class.
        /// </summary>
        private string _arrival;
        /// <summary>
        /// Points, card data and prices on this slip are all strings, copied to the page as given,
        /// with no numeric range enforced.
        /// </summary>
        private string _available_points;
        private string _birth;
        private string _card_id;
        private string _card_type;
        private string _cashier;
        private string _cert_type;
        private string _client_name;
        private string _client_tel;
        private string _company;
        private string _customer;
        /// <summary>
        /// The stay length is a string, so a value such as "3" is printed as given. It is not
        /// recomputed when Arrival or Departure change.
        /// </summary>
        private string _day;
        private string _departure;
        private string _id_no;
        private string _in_standard;
        private string _mediation;
        private string _order_no;
        private string _price;
        private string _public_pay;
        private string _remark;
        /// <summary>
        /// Starts null. Code that appends rows has to assign a list first; GoodsInPrintModelS
        /// differs because it creates its list in the constructor.
        /// </summary>
        private List<BillInfoS> _room_info_list;
        private string _room_no;
        private string _room_type;
        /// <summary>
        /// A list of free text lines with no fixed length. Null and an empty list are distinct
        /// values to any consumer that checks for them.
        /// </summary>
        private List<string> _service_guides;
        private string _sex;
        private string _team_name;
        /// <summary>
        /// Not recomputed from the RoomInfoList rows. Rows with TotalPrice "200" and "150" leave
        /// TotalMoney at whatever was assigned, not necessarily "350".
        /// </summary>
        private string _total_money;

        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public string Arrival
        {
            get { return _arrival; }
            set { _arrival = value; }
        }

        public string AvailablePoints
        {
            get { return _available_points; }
            set { _available_points = value; }
        }

        public string Birth
        {
            get { return _birth; }
            set { _birth = value; }
        }

        public string CardID
        {
            get { return _card_id; }
            set { _card_id = value; }
        }

        public string CardType
        {
            get { return _card_type; }
            set { _card_type = value; }
        }

        public string Cashier
        {
            get { return _cashier; }
            set { _cashier = value; }
        }

        public string CertType
        {
            get { return _cert_type; }
            set { _cert_type = value; }
        }

        public string ClientName
        {
            get { return _client_name; }
            set { _client_name = value; }
        }

        public string ClientTel
        {
            get { return _client_tel; }
            set { _client_tel = value; }
        }

        public string Company
        {
            get { return _company; }
            set { _company = value; }
        }

        public string Customer
        {
            get { return _customer; }
            set { _customer = value; }
        }

        public string Day
        {
            get { return _day; }
            set { _day = value; }
        }

        public string Departure
        {
            get { return _departure; }
            set { _departure = value; }
        }

        public string IdNo
        {
            get { return _id_no; }
            set { _id_no = value; }
        }

        public string InStandard
        {
            get { return _in_standard; }
            set { _in_standard = value; }
        }

        public string Mediation
        {
            get { return _mediation; }
            set { _mediation = value; }
        }

        public string OrderNo
        {
            get { return _order_no; }
            set { _order_no = value; }
        }

        public string Price
        {
            get { return _price; }
            set { _price = value; }
        }

        public string PublicPay
        {
            get { return _public_pay; }
            set { _public_pay = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        /// <summary>
        /// The getter returns the stored list object itself, not a copy. A caller that adds or
        /// removes rows through it changes this document directly.
        /// </summary>
        public List<BillInfoS> RoomInfoList
        {
            get { return _room_info_list; }
            set { _room_info_list = value; }
        }

        public string RoomNo
        {
            get { return _room_no; }
            set { _room_no = value; }
        }

        public string RoomType
        {
            get { return _room_type; }
            set { _room_type = value; }
        }

        public List<string> ServiceGuides
        {
            get { return _service_guides; }
            set { _service_guides = value; }
        }

        public string Sex
        {
            get { return _sex; }
            set { _sex = value; }
        }

        public string TeamName
        {
            get { return _team_name; }
            set { _team_name = value; }
        }

        public string TotalMoney
        {
            get { return _total_money; }
            set { _total_money = value; }
        }
    }

    /// <summary>
    /// Receipt body for money taken in. Its members largely match RefundPrintModelS, but the
    /// customer member here is spelled Custonmer, while the refund class uses Customer and also has
    /// CollectionId. Mappers that match names exactly treat Custonmer and Customer as different
    /// members.
    /// </summary>
    [Serializable]
    public class CollectionPrintModelS : BasePrintModelS
    {
        private string _address;
        private string _arrival;
        private string _cashier;
        private string _contacts;
        private string _custonmer;
        /// <summary>
        /// Identifiers are kept as strings in a list. Assigning one document's DataID to another
        /// makes both refer to the same List object, so a later Add through either shows in both.
        /// </summary>
        private List<string> _data_id;
        private string _departure;
        private string _id_no;
        private string _in_standard;
        private string _name;
        private string _order_no;
        private string _phone;
        private string _price;
        private string _remark;
        private string _room_no;
        private string _room_type;
        private List<string> _service_guides;
        private string _team;

        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public string Arrival
        {
            get { return _arrival; }
            set { _arrival = value; }
        }

        public string Cashier
        {
            get { return _cashier; }
            set { _cashier = value; }
        }

        public string Contacts
        {
            get { return _contacts; }
            set { _contacts = value; }
        }

        /// <summary>
        /// The member is spelled Custonmer, and callers and binders must use this exact name for
        /// this class.
        /// </summary>
        public string Custonmer
        {
            get { return _custonmer; }
            set { _custonmer = value; }
        }

        public List<string> DataID
        {
            get { return _data_id; }
            set { _data_id = value; }
        }

        public string Departure
        {
            get { return _departure; }
            set { _departure = value; }
        }

        public string IdNo
        {
            get { return _id_no; }
            set { _id_no = value; }
        }

        public string InStandard
        {
            get { return _in_standard; }
            set { _in_standard = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string OrderNo
        {
            get { return _order_no; }
            set { _order_no = value; }
        }

        public string Phone
        {
            get { return _phone; }
            set { _phone = value; }
        }

        public string Price
        {
            get { return _price; }
            set { _price = value; }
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

        public string RoomType
        {
            get { return _room_type; }
            set { _room_type = value; }
        }

        public List<string> ServiceGuides
        {
            get { return _service_guides; }
            set { _service_guides = value; }
        }

        public string Team
        {
            get { return _team; }
            set { _team = value; }
        }
    }

    /// <summary>
    /// Deposit receipt built on the check-in slip. It inherits every CheckInPrintModelS member,
    /// including RoomInfoList and TotalMoney, and adds deposit and balance figures. Its Money
    /// member is unrelated to BillInfoS.Money; the two only share a name.
    /// </summary>
    [Serializable]
    public class DepositPrintModelS : CheckInPrintModelS
    {
        /// <summary>
        /// _balance, _deposit and _money are independent strings, and Balance is not derived from
        /// the other two. With Deposit "500" and Money "320", Balance still reads whatever was
        /// assigned, not necessarily "180".
        /// </summary>
        private string _balance;
        private string _deposit;
        private string _deposit_type;
        private string _money;
        private string _order_type;
        private string _room_together;

        public string Balance
        {
            get { return _balance; }
            set { _balance = value; }
        }

        public string Deposit
        {
            get { return _deposit; }
            set { _deposit = value; }
        }

        public string DepositType
        {
            get { return _deposit_type; }
            set { _deposit_type = value; }
        }

        public string Money
        {
            get { return _money; }
            set { _money = value; }
        }

        public string OrderType
        {
            get { return _order_type; }
            set { _order_type = value; }
        }

        public string RoomTogether
        {
            get { return _room_together; }
            set { _room_together = value; }
        }
    }

    /// <summary>
    /// Booking confirmation body with the guest's name and phone, the stay window, and a
    /// RoomInfoList of BillInfoS rows. DayNum is text and is not derived from Arrival and
    /// Departure. Changing the stay dates alone therefore leaves the night count untouched.
    /// </summary>
    [Serializable]
    public class DestinePrintModelS : BasePrintModelS
    {
        private string _arrival;
        private string _cashier;
        private List<string> _data_id;
        private string _day_num;
        private string _departure;
        private string _name;
        private string _order_no;
        /// <summary>
        /// Starts null, like every list on this class. Assign a list before adding room rows.
        /// </summary>
        private List<BillInfoS> _room_info_list;
        private List<string> _service_guides;
        private string _tel;

        public string Arrival
        {
            get { return _arrival; }
            set { _arrival = value; }
        }

        public string Cashier
        {
            get { return _cashier; }
            set { _cashier = value; }
        }

        public List<string> DataID
        {
            get { return _data_id; }
            set { _data_id = value; }
        }

        public string DayNum
        {
            get { return _day_num; }
            set { _day_num = value; }
        }

        public string Departure
        {
            get { return _departure; }
            set { _departure = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string OrderNo
        {
            get { return _order_no; }
            set { _order_no = value; }
        }

        public List<BillInfoS> RoomInfoList
        {
            get { return _room_info_list; }
            set { _room_info_list = value; }
        }

        public List<string> ServiceGuides
        {
            get { return _service_guides; }
            set { _service_guides = value; }
        }

        public string Tel
        {
            get { return _tel; }
            set { _tel = value; }
        }
    }

    /// <summary>
    /// Itemised folio in which BillInfoList holds the line items and the other members are header
    /// and total strings. No total is computed from the list, and no rule ties TotalConsumption,
    /// TotalReceipts and Balance together. Each prints exactly as assigned.
    /// </summary>
    [Serializable]
    public class DetailBillPrintModelS : BasePrintModelS
    {
        private string _address;
        private string _arrival;
        private string _available_points;
        private string _balance;
        /// <summary>
        /// Starts null. The getter hands out the stored list itself, so rows added through it
        /// belong to this folio.
        /// </summary>
        private List<BillInfoS> _bill_info_list;
        private string _bill_no;
        private string _book_tel;
        private string _card_id;
        private string _card_type;
        private string _cashier;
        private string _client_name;
        private string _company;
        private string _customer;
        private List<string> _data_id;
        private string _departure;
        private string _mediation;
        private string _order_property;
        /// <summary>
        /// _other_total and _other_total_details pair a figure with its breakdown text, in the same
        /// way as _total_receipts and _total_receipts_details. Each half of a pair is set on its
        /// own, so one can change without the other.
        /// </summary>
        private string _other_total;
        private string _other_total_details;
        private string _price;
        private string _public_pay;
        private string _room_no;
        private string _team_name;
        private string _total_consumption;
        private string _total_receipts;
        private string _total_receipts_details;
        /// <summary>
        /// Kept separate from _balance, so updating one does not change the other.
        /// </summary>
        private string _vip_card_balance;

        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public string Arrival
        {
            get { return _arrival; }
            set { _arrival = value; }
        }

        public string AvailablePoints
        {
            get { return _available_points; }
            set { _available_points = value; }
        }

        public string Balance
        {
            get { return _balance; }
            set { _balance = value; }
        }

        public List<BillInfoS> BillInfoList
        {
            get { return _bill_info_list; }
            set { _bill_info_list = value; }
        }

        public string BillNo
        {
            get { return _bill_no; }
            set { _bill_no = value; }
        }

        public string BookTel
        {
            get { return _book_tel; }
            set { _book_tel = value; }
        }

        public string CardID
        {
            get { return _card_id; }
            set { _card_id = value; }
        }

        public string CardType
        {
            get { return _card_type; }
            set { _card_type = value; }
        }

        public string Cashier
        {
            get { return _cashier; }
            set { _cashier = value; }
        }

        public string ClientName
        {
            get { return _client_name; }
            set { _client_name = value; }
        }

        public string Company
        {
            get { return _company; }
            set { _company = value; }
        }

        public string Customer
        {
            get { return _customer; }
            set { _customer = value; }
        }

        public List<string> DataID
        {
            get { return _data_id; }
            set { _data_id = value; }
        }

        public string Departure
        {
            get { return _departure; }
            set { _departure = value; }
        }

        public string Mediation
        {
            get { return _mediation; }
            set { _mediation = value; }
        }

        public string OrderProperty
        {
            get { return _order_property; }
            set { _order_property = value; }
        }

        public string OtherTotal
        {
            get { return _other_total; }
            set { _other_total = value; }
        }

        public string OtherTotalDetails
        {
            get { return _other_total_details; }
            set { _other_total_details = value; }
        }

        public string Price
        {
            get { return _price; }
            set { _price = value; }
        }

        public string PublicPay
        {
            get { return _public_pay; }
            set { _public_pay = value; }
        }

        public string RoomNo
        {
            get { return _room_no; }
            set { _room_no = value; }
        }

        public string TeamName
        {
            get { return _team_name; }
            set { _team_name = value; }
        }

        public string TotalConsumption
        {
            get { return _total_consumption; }
            set { _total_consumption = value; }
        }

        public string TotalReceipts
        {
            get { return _total_receipts; }
            set { _total_receipts = value; }
        }

        public string TotalReceiptsDetails
        {
            get { return _total_receipts_details; }
            set { _total_receipts_details = value; }
        }

        public string VipCardBalance
        {
            get { return _vip_card_balance; }
            set { _vip_card_balance = value; }
        }
    }

    /// <summary>
    /// Wrapper around a single string, referenced by GoodsInPrintModelS. Its only property is named
    /// current in lower case, unlike every other property in this namespace, so name-matching
    /// binders must use that exact casing.
    /// </summary>
    [Serializable]
    public class GerneralResultInfo
    {
        private string _current;

        public string current
        {
            get { return _current; }
            set { _current = value; }
        }
    }

    /// <summary>
    /// Receipt for goods put into a depot, with GoodsList carrying BillInfoS rows. It is the only
    /// print model with a constructor, and that constructor gives GoodsList a starting value.
    /// </summary>
    [Serializable]
    public class GoodsInPrintModelS : BasePrintModelS
    {
        /// <summary>
        /// _sum, _payment and _discount_rate are unrelated strings. A DiscountRate of "0.9" does
        /// not scale Sum, and Payment is not checked against either.
        /// </summary>
        private string _sum;
        private string _cashier;
        private string _comments;
        private List<string> _data_id;
        private string _discount_rate;
        /// <summary>
        /// Not created by the constructor. On a fresh object, GerneralResultInfo.current throws
        /// NullReferenceException until an instance is assigned.
        /// </summary>
        private GerneralResultInfo _gerneral_result_info;
        private List<BillInfoS> _goods_list;
        private string _in_depot;
        private string _in_depot_time;
        private string _manager;
        private string _order_no;
        private string _payment;
        private string _supplier;

        /// <summary>
        /// Creates an empty GoodsList so a new receipt can take rows through GoodsList.Add without
        /// a null check. Only this constructor sets it, and the setter still accepts null
        /// afterwards. Every other list on the class, such as DataID, starts null.
        /// </summary>
        public GoodsInPrintModelS()
        {
            _goods_list = new List<BillInfoS>();
        }

        public string Cashier
        {
            get { return _cashier; }
            set { _cashier = value; }
        }

        public string Comments
        {
            get { return _comments; }
            set { _comments = value; }
        }

        public List<string> DataID
        {
            get { return _data_id; }
            set { _data_id = value; }
        }

        public string DiscountRate
        {
            get { return _discount_rate; }
            set { _discount_rate = value; }
        }

        public GerneralResultInfo GerneralResultInfo
        {
            get { return _gerneral_result_info; }
            set { _gerneral_result_info = value; }
        }

        /// <summary>
        /// Returns the stored list rather than a copy. Replacing it through the setter discards the
        /// list made by the constructor, along with any rows already added.
        /// </summary>
        public List<BillInfoS> GoodsList
        {
            get { return _goods_list; }
            set { _goods_list = value; }
        }

        public string InDepot
        {
            get { return _in_depot; }
            set { _in_depot = value; }
        }

        public string InDepotTime
        {
            get { return _in_depot_time; }
            set { _in_depot_time = value; }
        }

        public string Manager
        {
            get { return _manager; }
            set { _manager = value; }
        }

        public string OrderNo
        {
            get { return _order_no; }
            set { _order_no = value; }
        }

        public string Payment
        {
            get { return _payment; }
            set { _payment = value; }
        }

        public string Supplier
        {
            get { return _supplier; }
            set { _supplier = value; }
        }

        public string Sum
        {
            get { return _sum; }
            set { _sum = value; }
        }
    }

    /// <summary>
    /// Parking ticket body. Car, lot, bay and rate are plain strings, linked to the guest only by
    /// whatever RoomNo the caller supplies.
    /// </summary>
    [Serializable]
    public class ParkingTicketPrintModelS : BasePrintModelS
    {
        private string _car_no;
        private string _cashier;
        private string _order_no;
        private string _parking_lot;
        private string _parking_no;
        /// <summary>
        /// Text, so no charge is computed from it or from the recorded times in this class.
        /// </summary>
        private string _parking_rate;
        /// <summary>
        /// _point_time and _register_time are separate strings, and nothing here orders or compares
        /// them.
        /// </summary>
        private string _point_time;
        private string _register_time;
        private string _room_no;

        public string CarNo
        {
            get { return _car_no; }
            set { _car_no = value; }
        }

        public string Cashier
        {
            get { return _cashier; }
            set { _cashier = value; }
        }

        public string OrderNo
        {
            get { return _order_no; }
            set { _order_no = value; }
        }

        public string ParkingLot
        {
            get { return _parking_lot; }
            set { _parking_lot = value; }
        }

        public string ParkingNo
        {
            get { return _parking_no; }
            set { _parking_no = value; }
        }

        public string ParkingRate
        {
            get { return _parking_rate; }
            set { _parking_rate = value; }
        }

        public string PointTime
        {
            get { return _point_time; }
            set { _point_time = value; }
        }

        public string RegisterTime
        {
            get { return _register_time; }
            set { _register_time = value; }
        }

        public string RoomNo
        {
            get { return _room_no; }
            set { _room_no = value; }
        }
    }

    /// <summary>
    /// Receipt for a points redemption. Surplus is text and is not recalculated, because this class
    /// stores no redeemed amount to derive it from.
    /// </summary>
    [Serializable]
    public class PointsRedeemPrintModelS : BasePrintModelS
    {
        private string _card_id;
        private List<string> _data_id;
        private string _name;
        private string _operator;
        private string _redeem_date;
        private string _surplus;

        public string CardID
        {
            get { return _card_id; }
            set { _card_id = value; }
        }

        public List<string> DataID
        {
            get { return _data_id; }
            set { _data_id = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        public string RedeemDate
        {
            get { return _redeem_date; }
            set { _redeem_date = value; }
        }

        public string Surplus
        {
            get { return _surplus; }
            set { _surplus = value; }
        }
    }

    /// <summary>
    /// Advance-payment receipt for a payer with contact details. PreReceivableSurplus is its only
    /// figure and prints as assigned. SettlementPrintModelS repeats these members and adds a bill
    /// list and Hang.
    /// </summary>
    [Serializable]
    public class PrePaymentPrintModelS : BasePrintModelS
    {
        private string _address;
        private string _cashier;
        private string _contacts;
        private string _name;
        private string _phone;
        private string _pre_receivable_surplus;

        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public string Cashier
        {
            get { return _cashier; }
            set { _cashier = value; }
        }

        public string Contacts
        {
            get { return _contacts; }
            set { _contacts = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Phone
        {
            get { return _phone; }
            set { _phone = value; }
        }

        public string PreReceivableSurplus
        {
            get { return _pre_receivable_surplus; }
            set { _pre_receivable_surplus = value; }
        }
    }

    /// <summary>
    /// Describes a print request rather than document content, and sits outside the print-model
    /// chain. OtherData is typed object, so it can hold any payload, including one of the print
    /// models here. Readers must cast it back to the expected type, and a cast to the wrong type
    /// throws InvalidCastException.
    /// </summary>
    [Serializable]
    public class PrintDocumentS
    {
        private string _from;
        /// <summary>
        /// For runtime serialization that honours [Serializable], whatever OtherData holds at that
        /// moment must itself be serializable. Otherwise serialization of the whole request fails
        /// with SerializationException.
        /// </summary>
        private object _other_data;
        private string _parache2;
        private string _p_document_name;
        private string _p_document_no;
        private string _p_report_id;
        private string _print_data_source_type;
        private string _print_document_type;
        /// <summary>
        /// Nullable, so null means no count was given, which differs from 0. Nothing in this class
        /// increments it when a document is printed.
        /// </summary>
        private int? _print_times;

        public string From
        {
            get { return _from; }
            set { _from = value; }
        }

        /// <summary>
        /// Typed as object, so a value type stored here is boxed. Unboxing must then use the exact
        /// stored type: an int read back as long throws InvalidCastException.
        /// </summary>
        public object OtherData
        {
            get { return _other_data; }
            set { _other_data = value; }
        }

        public string Parache2
        {
            get { return _parache2; }
            set { _parache2 = value; }
        }

        public string PDocumentName
        {
            get { return _p_document_name; }
            set { _p_document_name = value; }
        }

        public string PDocumentNo
        {
            get { return _p_document_no; }
            set { _p_document_no = value; }
        }

        public string PReportID
        {
            get { return _p_report_id; }
            set { _p_report_id = value; }
        }

        public string PrintDataSourceType
        {
            get { return _print_data_source_type; }
            set { _print_data_source_type = value; }
        }

        public string PrintDocumentType
        {
            get { return _print_document_type; }
            set { _print_document_type = value; }
        }

        public int? PrintTimes
        {
            get { return _print_times; }
            set { _print_times = value; }
        }
    }

    /// <summary>
    /// Root of the print-model chain, holding values that belong to the hotel rather than to one
    /// document. BasePrintModelS derives from it, so every document model also carries these three
    /// members.
    /// </summary>
    [Serializable]
    public class PrintModelS
    {
        /// <summary>
        /// Typed as a list of PrintModelS, so it can hold any document model, and each element may
        /// carry its own GoodList. The structure can therefore nest to any depth, and code that
        /// walks it has to recurse. It starts null.
        /// </summary>
        private List<PrintModelS> _good_list;
        private string _hotel_phone;
        /// <summary>
        /// A string here, whereas THRoomTypeStatisticalDetail.StandardCode is long?. Moving a value
        /// between them needs an explicit conversion, and long.Parse throws FormatException on
        /// non-numeric text.
        /// </summary>
        private string _standard_code;

        public List<PrintModelS> GoodList
        {
            get { return _good_list; }
            set { _good_list = value; }
        }

        public string HotelPhone
        {
            get { return _hotel_phone; }
            set { _hotel_phone = value; }
        }

        public string StandardCode
        {
            get { return _standard_code; }
            set { _standard_code = value; }
        }
    }

    /// <summary>
    /// Refund receipt body, laid out like CollectionPrintModelS, with the customer member spelled
    /// Customer and an added CollectionId. CollectionId is a plain string, so any link to a
    /// collection receipt is made outside this class.
    /// </summary>
    [Serializable]
    public class RefundPrintModelS : BasePrintModelS
    {
        private string _address;
        private string _arrival;
        private string _cashier;
        private string _collection_id;
        private string _contacts;
        private string _customer;
        private List<string> _data_id;
        private string _departure;
        private string _id_no;
        private string _in_standard;
        private string _name;
        private string _order_no;
        private string _phone;
        private string _price;
        private string _remark;
        private string _room_no;
        private string _room_type;
        private List<string> _service_guides;
        private string _team;

        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public string Arrival
        {
            get { return _arrival; }
            set { _arrival = value; }
        }

        public string Cashier
        {
            get { return _cashier; }
            set { _cashier = value; }
        }

        public string CollectionId
        {
            get { return _collection_id; }
            set { _collection_id = value; }
        }

        public string Contacts
        {
            get { return _contacts; }
            set { _contacts = value; }
        }

        public string Customer
        {
            get { return _customer; }
            set { _customer = value; }
        }

        /// <summary>
        /// Each refund owns its own DataID reference. Copying the list object from a collection
        /// receipt shares one list between both documents, so a copy of its contents is needed to
        /// keep them apart.
        /// </summary>
        public List<string> DataID
        {
            get { return _data_id; }
            set { _data_id = value; }
        }

        public string Departure
        {
            get { return _departure; }
            set { _departure = value; }
        }

        public string IdNo
        {
            get { return _id_no; }
            set { _id_no = value; }
        }

        public string InStandard
        {
            get { return _in_standard; }
            set { _in_standard = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string OrderNo
        {
            get { return _order_no; }
            set { _order_no = value; }
        }

        public string Phone
        {
            get { return _phone; }
            set { _phone = value; }
        }

        public string Price
        {
            get { return _price; }
            set { _price = value; }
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

        public string RoomType
        {
            get { return _room_type; }
            set { _room_type = value; }
        }

        public List<string> ServiceGuides
        {
            get { return _service_guides; }
            set { _service_guides = value; }
        }

        public string Team
        {
            get { return _team; }
            set { _team = value; }
        }
    }

    /// <summary>
    /// Document body close to the collection layout, with Deposit and PayWay added and the room
    /// given as RoomNum instead of RoomNo. Binders matching by name must use RoomNum for this
    /// class. The customer member is spelled Custonmer here as well.
    /// </summary>
    [Serializable]
    public class RightCircumstancesPrintModelS : BasePrintModelS
    {
        private string _arrival;
        private string _cashier;
        private string _custonmer;
        private List<string> _data_id;
        private string _departure;
        private string _deposit;
        private string _id_no;
        private string _in_standard;
        private string _name;
        private string _order_no;
        private string _pay_way;
        private string _phone;
        private string _price;
        private string _remark;
        private string _room_num;
        private List<string> _service_guides;
        private string _team;

        public string Arrival
        {
            get { return _arrival; }
            set { _arrival = value; }
        }

        public string Cashier
        {
            get { return _cashier; }
            set { _cashier = value; }
        }

        public string Custonmer
        {
            get { return _custonmer; }
            set { _custonmer = value; }
        }

        public List<string> DataID
        {
            get { return _data_id; }
            set { _data_id = value; }
        }

        public string Departure
        {
            get { return _departure; }
            set { _departure = value; }
        }

        /// <summary>
        /// Deposit is text and unrelated to Price in code. No balance is derived from the two.
        /// </summary>
        public string Deposit
        {
            get { return _deposit; }
            set { _deposit = value; }
        }

        public string IdNo
        {
            get { return _id_no; }
            set { _id_no = value; }
        }

        public string InStandard
        {
            get { return _in_standard; }
            set { _in_standard = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string OrderNo
        {
            get { return _order_no; }
            set { _order_no = value; }
        }

        public string PayWay
        {
            get { return _pay_way; }
            set { _pay_way = value; }
        }

        public string Phone
        {
            get { return _phone; }
            set { _phone = value; }
        }

        public string Price
        {
            get { return _price; }
            set { _price = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public string RoomNum
        {
            get { return _room_num; }
            set { _room_num = value; }
        }

        public List<string> ServiceGuides
        {
            get { return _service_guides; }
            set { _service_guides = value; }
        }

        public string Team
        {
            get { return _team; }
            set { _team = value; }
        }
    }

    /// <summary>
    /// Room transfer slip that records the room before and after: OriginalRoomNo, OriginalRoomType
    /// and OriginalPrice against their Current counterparts. Each of the six is set on its own, so
    /// assigning a new current room does not move the old values into the original ones. A caller
    /// has to copy them across first.
    /// </summary>
    [Serializable]
    public class RoomChangePrintModelS : BasePrintModelS
    {
        private string _address;
        private string _current_price;
        private string _current_room_no;
        private string _current_room_type;
        /// <summary>
        /// _front_tel and _hotel_address are set per document. They are separate from the
        /// HotelPhone inherited through PrintModelS, so the two phone values can differ.
        /// </summary>
        private string _front_tel;
        private string _hotel_address;
        private string _name;
        private string _operation_date;
        private string _operator;
        private string _original_price;
        private string _original_room_no;
        private string _original_room_type;
        private string _reason;

        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public string CurrentPrice
        {
            get { return _current_price; }
            set { _current_price = value; }
        }

        public string CurrentRoomNo
        {
            get { return _current_room_no; }
            set { _current_room_no = value; }
        }

        public string CurrentRoomType
        {
            get { return _current_room_type; }
            set { _current_room_type = value; }
        }

        public string FrontTel
        {
            get { return _front_tel; }
            set { _front_tel = value; }
        }

        public string HotelAddress
        {
            get { return _hotel_address; }
            set { _hotel_address = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string OperationDate
        {
            get { return _operation_date; }
            set { _operation_date = value; }
        }

        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        public string OriginalPrice
        {
            get { return _original_price; }
            set { _original_price = value; }
        }

        public string OriginalRoomNo
        {
            get { return _original_room_no; }
            set { _original_room_no = value; }
        }

        public string OriginalRoomType
        {
            get { return _original_room_type; }
            set { _original_room_type = value; }
        }

        public string Reason
        {
            get { return _reason; }
            set { _reason = value; }
        }
    }

    /// <summary>
    /// Per-room-type record of codes, names, prices, counts and rates. It sits outside the
    /// print-model chain, and its amounts are numeric, unlike the string amounts in the print
    /// models.
    /// </summary>
    [Serializable]
    public class RoomPriceCatalog
    {
        /// <summary>
        /// This counter and the other int? members read null until assigned, so a consumer can tell
        /// a missing figure from a real 0.
        /// </summary>
        private int? _expectled_departure;
        /// <summary>
        /// The rate members are int?, so they cannot hold fractions. A caller converting 87.5 with
        /// an (int) cast gets 87, because the cast truncates toward zero, while Math.Round(87.5)
        /// gives 88, because the default rounding is to even.
        /// </summary>
        private int? _nights_room_nums_letrent_rate;
        private int? _nights_room_type_letrent_rate;
        private int? _no_checkin_lock;
        private int? _pending_check;
        private int? _pending_ver;
        private int? _registered_room_nums_letrent_rate;
        private int? _residuary;
        private string _room_code;
        /// <summary>
        /// _room_first_price, _room_price and _room_type_count are plain decimal. An unset value
        /// therefore reads as 0 and cannot be told apart from a real zero, unlike the int?
        /// counters.
        /// </summary>
        private decimal _room_first_price;
        private int? _room_list;
        private string _room_name;
        private decimal _room_price;
        private int? _room_registered;
        private string _room_status;
        private string _room_type_code;
        /// <summary>
        /// Starts null. RoomTypeColor["x"] throws NullReferenceException until a dictionary is
        /// assigned; after that, a missing key throws KeyNotFoundException, while TryGetValue
        /// returns false.
        /// </summary>
        private Dictionary<string, string> _room_type_color;
        /// <summary>
        /// Decimal rather than an integer type, so fractional counts are accepted as given.
        /// </summary>
        private decimal _room_type_count;
        private int? _total_room_nums_letrent_rate;

        public int? ExpectledDeparture
        {
            get { return _expectled_departure; }
            set { _expectled_departure = value; }
        }

        public int? Nights_room_nums_letrent_rate
        {
            get { return _nights_room_nums_letrent_rate; }
            set { _nights_room_nums_letrent_rate = value; }
        }

        public int? Nights_room_type_letrent_rate
        {
            get { return _nights_room_type_letrent_rate; }
            set { _nights_room_type_letrent_rate = value; }
        }

        public int? NoCheckinLock
        {
            get { return _no_checkin_lock; }
            set { _no_checkin_lock = value; }
        }

        public int? PendingCheck
        {
            get { return _pending_check; }
            set { _pending_check = value; }
        }

        public int? PendingVer
        {
            get { return _pending_ver; }
            set { _pending_ver = value; }
        }

        public int? Registered_room_nums_letrent_rate
        {
            get { return _registered_room_nums_letrent_rate; }
            set { _registered_room_nums_letrent_rate = value; }
        }

        public int? Residuary
        {
            get { return _residuary; }
            set { _residuary = value; }
        }

        public string RoomCode
        {
            get { return _room_code; }
            set { _room_code = value; }
        }

        public decimal RoomFirstPrice
        {
            get { return _room_first_price; }
            set { _room_first_price = value; }
        }

        public int? RoomList
        {
            get { return _room_list; }
            set { _room_list = value; }
        }

        public string RoomName
        {
            get { return _room_name; }
            set { _room_name = value; }
        }

        public decimal RoomPrice
        {
            get { return _room_price; }
            set { _room_price = value; }
        }

        public int? RoomRegistered
        {
            get { return _room_registered; }
            set { _room_registered = value; }
        }

        public string RoomStatus
        {
            get { return _room_status; }
            set { _room_status = value; }
        }

        public string RoomTypeCode
        {
            get { return _room_type_code; }
            set { _room_type_code = value; }
        }

        public Dictionary<string, string> RoomTypeColor
        {
            get { return _room_type_color; }
            set { _room_type_color = value; }
        }

        public decimal RoomTypeCount
        {
            get { return _room_type_count; }
            set { _room_type_count = value; }
        }

        public int? Total_room_nums_letrent_rate
        {
            get { return _total_room_nums_letrent_rate; }
            set { _total_room_nums_letrent_rate = value; }
        }
    }

    [Serializable]
    public class SettlementPrintModelS : BasePrintModelS
    {
        private string _address;
        private List<BillInfoS> _bill_info_list;
        private string _cashier;
        private string _contacts;
        private string _hang;
        private string _name;
        private string _phone;
        private string _pre_receivable_surplus;

        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public List<BillInfoS> BillInfoList
        {
            get { return _bill_info_list; }
            set { _bill_info_list = value; }
        }

        public string Cashier
        {
            get { return _cashier; }
            set { _cashier = value; }
        }

        public string Contacts
        {
            get { return _contacts; }
            set { _contacts = value; }
        }

        public string Hang
        {
            get { return _hang; }
            set { _hang = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Phone
        {
            get { return _phone; }
            set { _phone = value; }
        }

        public string PreReceivableSurplus
        {
            get { return _pre_receivable_surplus; }
            set { _pre_receivable_surplus = value; }
        }
    }

    /// <summary>
    /// Query parameters: hotel code, a condition string, a sort string and paging. Page and Rows
    /// are nullable, so null differs from 0, and no default page size is applied here. Nothing
    /// rejects a Page of 0 or a negative Rows; they are stored as given.
    /// </summary>
    [Serializable]
    public class SqlWhere
    {
        private string _hotel_code;
        private int? _page;
        private int? _rows;
        private string _sort_columns;
        private string _where;

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public int? Page
        {
            get { return _page; }
            set { _page = value; }
        }

        public int? Rows
        {
            get { return _rows; }
            set { _rows = value; }
        }

        public string SortColumns
        {
            get { return _sort_columns; }
            set { _sort_columns = value; }
        }

        /// <summary>
        /// _where and _sort_columns are stored verbatim. This class performs no parsing or
        /// validation of their text.
        /// </summary>
        public string Where
        {
            get { return _where; }
            set { _where = value; }
        }
    }

    /// <summary>
    /// Declares no members of its own and carries only the header and hotel values inherited
    /// through BasePrintModelS. As a distinct type it can still be told apart from its base with an
    /// is check.
    /// </summary>
    [Serializable]
    public class TeamSummarizingPrintModelS : BasePrintModelS
    {
    }

    /// <summary>
    /// Four string members naming a table, a field, a code and a short description. No link between
    /// them is enforced here.
    /// </summary>
    [Serializable]
    public class THE
    {
        private string _code_code;
        private string _code_simple_desc;
        private string _field_code;
        private string _table_code;

        public string CodeCode
        {
            get { return _code_code; }
            set { _code_code = value; }
        }

        public string CodeSimpleDesc
        {
            get { return _code_simple_desc; }
            set { _code_simple_desc = value; }
        }

        public string FieldCode
        {
            get { return _field_code; }
            set { _field_code = value; }
        }

        public string TableCode
        {
            get { return _table_code; }
            set { _table_code = value; }
        }
    }

    /// <summary>
    /// AccountIsRentall is text, and AccountSort is a nullable integer in which null differs from
    /// 0. Comparer&lt;int?&gt;.Default orders null before every number, so nulls sort first under
    /// the default comparison.
    /// </summary>
    [Serializable]
    public class THINV
    {
        private string _account_is_rentall;
        private int? _account_sort;

        public string AccountIsRentall
        {
            get { return _account_is_rentall; }
            set { _account_is_rentall = value; }
        }

        public int? AccountSort
        {
            get { return _account_sort; }
            set { _account_sort = value; }
        }
    }

    /// <summary>
    /// All four members are strings. NameValuePair is a single string, not a collection, and this
    /// class does not split it.
    /// </summary>
    [Serializable]
    public class THInvoiceOption
    {
        private string _bill_state;
        private string _grade_member_count;
        private string _name_value_pair;
        private string _parache2;

        public string BillState
        {
            get { return _bill_state; }
            set { _bill_state = value; }
        }

        public string GradeMemberCount
        {
            get { return _grade_member_count; }
            set { _grade_member_count = value; }
        }

        public string NameValuePair
        {
            get { return _name_value_pair; }
            set { _name_value_pair = value; }
        }

        public string Parache2
        {
            get { return _parache2; }
            set { _parache2 = value; }
        }
    }

    /// <summary>
    /// Audit-stamped count of rooms for one room type and standard code. RoomType is int? here,
    /// while other classes keep room types as strings. CreateTime and UpdateTime are set
    /// independently, and nothing updates UpdateTime automatically.
    /// </summary>
    [Serializable]
    public class THRoomTypeStatisticalDetail
    {
        private string _create_person;
        private DateTime? _create_time;
        private int? _room_counts;
        private int? _room_type;
        /// <summary>
        /// long? here, while PrintModelS.StandardCode is a string, so code that compares the two
        /// has to convert one side first.
        /// </summary>
        private long? _standard_code;
        private string _update_person;
        private DateTime? _update_time;

        public string CreatePerson
        {
            get { return _create_person; }
            set { _create_person = value; }
        }

        public DateTime? CreateTime
        {
            get { return _create_time; }
            set { _create_time = value; }
        }

        public int? RoomCounts
        {
            get { return _room_counts; }
            set { _room_counts = value; }
        }

        public int? RoomType
        {
            get { return _room_type; }
            set { _room_type = value; }
        }

        public long? StandardCode
        {
            get { return _standard_code; }
            set { _standard_code = value; }
        }

        public string UpdatePerson
        {
            get { return _update_person; }
            set { _update_person = value; }
        }

        public DateTime? UpdateTime
        {
            get { return _update_time; }
            set { _update_time = value; }
        }
    }

    /// <summary>
    /// No explicit values are given, so members are numbered by position: AgreementRate = 0,
    /// IndividualRate = 1, MembershipRate = 2, MesaRate = 3. Inserting or reordering members
    /// changes these numbers, so a stored or serialized integer would then map to a different
    /// member. default(TypeEnum) is AgreementRate.
    /// </summary>
    public enum TypeEnum
    {
        AgreementRate,
        IndividualRate,
        MembershipRate,
        MesaRate
    }

    /// <summary>
    /// Top-up receipt for a VIP card. Balance is text and is not recomputed, because no recharge
    /// amount is stored on this class.
    /// </summary>
    [Serializable]
    public class VipRechargePrintModelS : BasePrintModelS
    {
        private string _balance;
        private string _card_id;
        private string _cashier;
        private string _name;
        private string _recharge_time;

        public string Balance
        {
            get { return _balance; }
            set { _balance = value; }
        }

        public string CardID
        {
            get { return _card_id; }
            set { _card_id = value; }
        }

        public string Cashier
        {
            get { return _cashier; }
            set { _cashier = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string RechargeTime
        {
            get { return _recharge_time; }
            set { _recharge_time = value; }
        }
    }

    /// <summary>
    /// Card registration slip. Its identity number property is spelled IDNo, while the check-in,
    /// collection, refund and RightCircumstances classes use IdNo. Case-sensitive name mapping
    /// treats these as different members.
    /// </summary>
    [Serializable]
    public class VipRegistrationPrintModelS : BasePrintModelS
    {
        private string _address;
        private string _card_id;
        private string _card_type;
        private string _id_no;
        private string _name;
        private string _operator;
        private string _phone;
        /// <summary>
        /// Text, like most dates in the print models, so it prints in whatever format it was given.
        /// </summary>
        private string _registration_date;
        private string _remark;

        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public string CardID
        {
            get { return _card_id; }
            set { _card_id = value; }
        }

        public string CardType
        {
            get { return _card_type; }
            set { _card_type = value; }
        }

        public string IDNo
        {
            get { return _id_no; }
            set { _id_no = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        public string Phone
        {
            get { return _phone; }
            set { _phone = value; }
        }

        public string RegistrationDate
        {
            get { return _registration_date; }
            set { _registration_date = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
    }
}
