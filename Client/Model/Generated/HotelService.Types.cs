// Data types of Model.HotelService as a service reference would generate them: the server types by data contract
// name and namespace with their fields as data members, and the client models, each with the members the parts use.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Model.HotelService
{
    [DataContract(Name = "AccStatData", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class AccStatData
    {
        /// <summary>
        /// Each underscored member in this class carries an explicit wire Name, so _auto_ff travels
        /// as "AutoFf". Renaming the C# property is harmless, but editing a Name string stops the
        /// value from matching the server's member. _auto_ff has no unprefixed wrapper, so code
        /// reads it under this name.
        /// </summary>
        [DataMember(Name = "AutoFf")]
        public decimal? _auto_ff { get; set; }

        /// <summary>
        /// _dis_ye holds the value that DisYe reads and writes. DisYe has no attribute, so the
        /// value goes over the wire only once, under the name "DisYe", whichever of the two
        /// properties set it.
        /// </summary>
        [DataMember(Name = "DisYe")]
        public decimal? _dis_ye { get; set; }

        [DataMember(Name = "Ff")]
        public decimal? _ff { get; set; }

        [DataMember(Name = "GFE")]
        public decimal? _gfe { get; set; }

        [DataMember(Name = "Grc")]
        public decimal? _grc { get; set; }

        [DataMember(Name = "Groupc")]
        public decimal? _groupc { get; set; }

        [DataMember(Name = "Hyk")]
        public decimal? _hyk { get; set; }

        /// <summary>
        /// OrderNo and YsYt are the only strings in this class; every amount is a decimal?. When
        /// the server leaves a member out, it reads null rather than zero.
        /// </summary>
        [DataMember(Name = "OrderNo")]
        public string _order_no { get; set; }

        [DataMember(Name = "Qtsk")]
        public decimal? _qtsk { get; set; }

        [DataMember(Name = "Sp")]
        public decimal? _sp { get; set; }

        [DataMember(Name = "Thirdxf")]
        public decimal? _thirdxf { get; set; }

        [DataMember(Name = "WxPAY")]
        public decimal? _wx_pay { get; set; }

        [DataMember(Name = "WxZfbPay")]
        public decimal? _wx_zfb_pay { get; set; }

        [DataMember(Name = "Xj")]
        public decimal? _xj { get; set; }

        [DataMember(Name = "Ye")]
        public decimal? _ye { get; set; }

        [DataMember(Name = "Yhk")]
        public decimal? _yhk { get; set; }

        /// <summary>
        /// _ys_yt follows the same pattern as the other named members: it travels as "YsYt", and
        /// the YsYt property below reads and writes it.
        /// </summary>
        [DataMember(Name = "YsYt")]
        public string _ys_yt { get; set; }

        [DataMember(Name = "ZfbPay")]
        public decimal? _zfb_pay { get; set; }

        [DataMember(Name = "Zsk")]
        public decimal? _zsk { get; set; }

        [DataMember(Name = "Zxf")]
        public decimal? _zxf { get; set; }

        /// <summary>
        /// Cy and the other auto properties marked only [DataMember] travel under their own C#
        /// name, so renaming one of them changes the wire name. Members of both styles exist in
        /// this class, so each amount's wire name must be read from its own attribute.
        /// </summary>
        [DataMember]
        public decimal? Cy { get; set; }

        /// <summary>
        /// DisYe and the other unattributed wrappers below are skipped by the serializer. They let
        /// code and bindings use unprefixed names over the same storage as the underscored member.
        /// After DisYe = 5, _dis_ye is also 5, and sending the object carries 5 once.
        /// </summary>
        public decimal? DisYe
        {
            get { return _dis_ye; }
            set { _dis_ye = value; }
        }

        /// <summary>
        /// Djq, ExistDeposit, Groupr, Grr, Hydb, Md, Medi, Settle, Unit, Unsettle, Ysq, Zdy and Zp
        /// have no underscored twin. They are single auto properties that travel under their own
        /// names.
        /// </summary>
        [DataMember]
        public decimal? Djq { get; set; }

        [DataMember]
        public decimal? ExistDeposit { get; set; }

        public decimal? Ff
        {
            get { return _ff; }
            set { _ff = value; }
        }

        public decimal? GFE
        {
            get { return _gfe; }
            set { _gfe = value; }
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

        [DataMember]
        public decimal? Groupr { get; set; }

        [DataMember]
        public decimal? Grr { get; set; }

        [DataMember]
        public decimal? Hydb { get; set; }

        public decimal? Hyk
        {
            get { return _hyk; }
            set { _hyk = value; }
        }

        [DataMember]
        public decimal? Md { get; set; }

        [DataMember]
        public decimal? Medi { get; set; }

        /// <summary>
        /// OrderNo wraps _order_no. Because of the Name on _order_no, the value travels as
        /// "OrderNo" even though the serializer ignores this property.
        /// </summary>
        public string OrderNo
        {
            get { return _order_no; }
            set { _order_no = value; }
        }

        public decimal? Qtsk
        {
            get { return _qtsk; }
            set { _qtsk = value; }
        }

        /// <summary>
        /// Settle and Unsettle are independent nullable amounts. Nothing in this class keeps them
        /// in step with each other or with any other member.
        /// </summary>
        [DataMember]
        public decimal? Settle { get; set; }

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

        [DataMember]
        public decimal? Unit { get; set; }

        [DataMember]
        public decimal? Unsettle { get; set; }

        public decimal? WxPAY
        {
            get { return _wx_pay; }
            set { _wx_pay = value; }
        }

        public decimal? WxZfbPay
        {
            get { return _wx_zfb_pay; }
            set { _wx_zfb_pay = value; }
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
            get { return _ys_yt; }
            set { _ys_yt = value; }
        }

        [DataMember]
        public decimal? Ysq { get; set; }

        [DataMember]
        public decimal? Zdy { get; set; }

        public decimal? ZfbPay
        {
            get { return _zfb_pay; }
            set { _zfb_pay = value; }
        }

        [DataMember]
        public decimal? Zp { get; set; }

        public decimal? Zsk
        {
            get { return _zsk; }
            set { _zsk = value; }
        }

        /// <summary>
        /// Zxf is the last wrapper. As with the others, a null on either side of the wrapper shows
        /// as null on the other, because both names share one value.
        /// </summary>
        public decimal? Zxf
        {
            get { return _zxf; }
            set { _zxf = value; }
        }
    }

    [DataContract(Name = "ApiPoliceType", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.ApiPolice")]
    public partial class ApiPoliceType
    {
        /// <summary>
        /// These [DataMember] attributes give no Name, so each wire name is the underscored
        /// property name itself, such as "_dll_name". Renaming one of these properties changes what
        /// is sent and received.
        /// </summary>
        [DataMember]
        public string _dll_name { get; set; }

        /// <summary>
        /// Each setting here is its own small contract type that pairs a _display text with a
        /// value. A null reference means the server sent no entry for that setting, so reading
        /// _hotel_id._hotel_id needs a null check first.
        /// </summary>
        [DataMember]
        public Model.HotelService.HotelId _hotel_id { get; set; }

        [DataMember]
        public Model.HotelService.Ipaddress _ipaddress { get; set; }

        /// <summary>
        /// _is_open is a plain bool, so when the member is missing from the wire it reads false
        /// rather than unknown.
        /// </summary>
        [DataMember]
        public bool _is_open { get; set; }

        [DataMember]
        public Model.HotelService.Pamram1 _pamram1 { get; set; }

        [DataMember]
        public Model.HotelService.Pamram2 _pamram2 { get; set; }

        [DataMember]
        public Model.HotelService.Pamram3 _pamram3 { get; set; }

        [DataMember]
        public Model.HotelService.Pamram4 _pamram4 { get; set; }

        [DataMember]
        public Model.HotelService.Pamram5 _pamram5 { get; set; }

        [DataMember]
        public Model.HotelService.Pamram6 _pamram6 { get; set; }

        [DataMember]
        public Model.HotelService.Pamram7 _pamram7 { get; set; }

        [DataMember]
        public Model.HotelService.Port _port { get; set; }

        [DataMember]
        public string _type_name { get; set; }

        /// <summary>
        /// HotelId and the wrappers that follow have no attribute. They read and write the same
        /// objects as the underscored members, so assigning through either name changes what is
        /// sent.
        /// </summary>
        public Model.HotelService.HotelId HotelId
        {
            get { return _hotel_id; }
            set { _hotel_id = value; }
        }

        public Model.HotelService.Ipaddress Ipaddress
        {
            get { return _ipaddress; }
            set { _ipaddress = value; }
        }

        /// <summary>
        /// IsOpen is a bool wrapper, so it can never be null. It shows false for both "closed" and
        /// "not sent".
        /// </summary>
        public bool IsOpen
        {
            get { return _is_open; }
            set { _is_open = value; }
        }

        public Model.HotelService.Pamram1 Pamram1
        {
            get { return _pamram1; }
            set { _pamram1 = value; }
        }

        public Model.HotelService.Pamram2 Pamram2
        {
            get { return _pamram2; }
            set { _pamram2 = value; }
        }

        public Model.HotelService.Pamram3 Pamram3
        {
            get { return _pamram3; }
            set { _pamram3 = value; }
        }

        public Model.HotelService.Pamram4 Pamram4
        {
            get { return _pamram4; }
            set { _pamram4 = value; }
        }

        public Model.HotelService.Pamram5 Pamram5
        {
            get { return _pamram5; }
            set { _pamram5 = value; }
        }

        public Model.HotelService.Pamram6 Pamram6
        {
            get { return _pamram6; }
            set { _pamram6 = value; }
        }

        public Model.HotelService.Pamram7 Pamram7
        {
            get { return _pamram7; }
            set { _pamram7 = value; }
        }

        public Model.HotelService.Port Port
        {
            get { return _port; }
            set { _port = value; }
        }

        /// <summary>
        /// TypeName wraps _type_name, which travels as "_type_name" because that member has no
        /// explicit Name.
        /// </summary>
        public string TypeName
        {
            get { return _type_name; }
            set { _type_name = value; }
        }
    }

    public partial class BankAccountClient
    {
    }

    [DataContract(Name = "BillInfoS", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Hotel.PrintModel")]
    public partial class BillInfoS
    {
        /// <summary>
        /// Every member here except _payment is a string. Amounts and counts such as _money, _count
        /// or _total_price arrive already formatted as text, so any arithmetic on them has to parse
        /// them first.
        /// </summary>
        [DataMember]
        public string _business_details { get; set; }

        [DataMember]
        public string _business_item { get; set; }

        [DataMember]
        public string _count { get; set; }

        [DataMember]
        public string _goods_count { get; set; }

        [DataMember]
        public string _goods_name { get; set; }

        [DataMember]
        public string _in_price { get; set; }

        [DataMember]
        public string _money { get; set; }

        [DataMember]
        public string _operator { get; set; }

        /// <summary>
        /// _payment is the only numeric member. It stays null when the server omits it, and Payment
        /// below exposes the same value.
        /// </summary>
        [DataMember]
        public decimal? _payment { get; set; }

        [DataMember]
        public string _room_no { get; set; }

        [DataMember]
        public string _room_type { get; set; }

        [DataMember]
        public string _time { get; set; }

        [DataMember]
        public string _total_price { get; set; }

        /// <summary>
        /// BusinessDetails and the wrappers below share storage with their underscored members and
        /// are not serialized themselves.
        /// </summary>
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

        /// <summary>
        /// Days, JSPayment and SRPayment have no [DataMember]. Only client code fills them, and
        /// they are dropped whenever the object crosses the wire. A freshly received row has Days 0
        /// and both payments null.
        /// </summary>
        public float Days { get; set; }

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

        /// <summary>
        /// JSPayment is a client-only amount, separate from Payment. Setting one never changes the
        /// other.
        /// </summary>
        public decimal? JSPayment { get; set; }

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

        /// <summary>
        /// Payment is the nullable wrapper over _payment. A null stays null here; it is not shown
        /// as 0.
        /// </summary>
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

        /// <summary>
        /// SRPayment, like JSPayment, is kept only on the client and has no link to _payment.
        /// </summary>
        public decimal? SRPayment { get; set; }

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

    public partial class BillingType
    {
        /// <summary>
        /// This is a plain client model with no contract attribute. Client code sets both strings,
        /// and no server member is tied to them.
        /// </summary>
        public string BillType { get; set; }

        public string TypeName { get; set; }
    }

    [DataContract(Name = "BreakFastPrintMode", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Hotel.PrintModel")]
    public partial class BreakFastPrintMode : Model.HotelService.BasePrintModelS
    {
        /// <summary>
        /// Besides these members, the object carries every member of BasePrintModelS and
        /// PrintModelS. The serializer writes base-contract members before derived ones, whatever
        /// order they are declared in.
        /// </summary>
        [DataMember]
        public string _creater { get; set; }

        [DataMember]
        public string _guest_name { get; set; }

        /// <summary>
        /// The in, out and user times arrive as DateTime? values, not as preformatted strings like
        /// most print models use. Each one is null when it was not sent.
        /// </summary>
        [DataMember]
        public DateTime? _in_time { get; set; }

        [DataMember]
        public DateTime? _out_time { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public string _room_no { get; set; }

        [DataMember]
        public DateTime? _user_date { get; set; }

        /// <summary>
        /// UserDate is the only wrapper in this class. The other members are read through their
        /// underscored names.
        /// </summary>
        public DateTime? UserDate
        {
            get { return _user_date; }
            set { _user_date = value; }
        }
    }

    public partial class BreakfastDate
    {
        /// <summary>
        /// Date is held as text, not as a DateTime, so ordering a list of these orders the strings.
        /// </summary>
        public string Date { get; set; }
    }

    public partial class BreakfastType
    {
        /// <summary>
        /// This is a single-string client model. Nothing here limits which values BreakType may
        /// hold.
        /// </summary>
        public string BreakType { get; set; }
    }

    public partial class CTUCheckIn : Model.HotelService.TUCheckIn
    {
        /// <summary>
        /// CTUCheckIn adds only client state to TUCheckIn; none of these members has [DataMember].
        /// The list starts empty on every object built with new, so callers can Add without a null
        /// check.
        /// </summary>
        public List<EventRoomPriceType> EventRoomPriceTypeList { get; set; } = new List<EventRoomPriceType>();

        /// <summary>
        /// IsAlter and IsModify are independent flags that both start false.
        /// </summary>
        public bool IsAlter { get; set; }

        public bool IsModify { get; set; }

        public string RoomPricePlan { get; set; }

        public string RoomTypeName { get; set; }

        /// <summary>
        /// SelectActivitytype is a separate reference from EventRoomPriceTypeList. It is null until
        /// set, and setting it does not add it to the list.
        /// </summary>
        public Model.HotelService.EventRoomPriceType SelectActivitytype { get; set; }
    }

    public partial class CarParkingDate
    {
        /// <summary>
        /// The date is stored as a string, as in BreakfastDate.
        /// </summary>
        public string Date { get; set; }
    }

    public partial class CellLevelModel
    {
        /// <summary>
        /// CellCode is an int, so a model built without setting it has code 0.
        /// </summary>
        public int CellCode { get; set; }

        public string CellName { get; set; }
    }

    public partial class CertModel
    {
        /// <summary>
        /// This pairs two strings. TogetherModel holds one CertModel and a list of them.
        /// </summary>
        public string CertName { get; set; }

        public string CertType { get; set; }
    }

    [DataContract(Name = "CheckInDetail", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class CheckInDetail
    {
        /// <summary>
        /// This class has only underscored [DataMember] properties and no wrappers, so readers and
        /// bindings must use these names. No Order is given, so the serializer orders the members
        /// alphabetically rather than by declaration.
        /// </summary>
        [DataMember]
        public string _order_no { get; set; }

        [DataMember]
        public string _rela_code { get; set; }

        [DataMember]
        public string _group_mark { get; set; }

        [DataMember]
        public string _main_mark { get; set; }

        [DataMember]
        public string _in_state { get; set; }

        [DataMember]
        public string _room_no { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public string _standard_type { get; set; }

        /// <summary>
        /// The two times are DateTime?, and each is null when absent. Comparing them needs HasValue
        /// checks or lifted operators, which give false when either side is null.
        /// </summary>
        [DataMember]
        public DateTime? _check_in_time { get; set; }

        [DataMember]
        public DateTime? _due_check_out_time { get; set; }

        /// <summary>
        /// _price is the only number in the class, a decimal? that is null when absent.
        /// </summary>
        [DataMember]
        public decimal? _price { get; set; }
    }

    [DataContract(Name = "CheckInPrintModelS", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Hotel.PrintModel")]
    public partial class CheckInPrintModelS : Model.HotelService.BasePrintModelS
    {
        /// <summary>
        /// Every wire member here is a string, including _price and _total_money. Values arrive
        /// formatted for printing, not as numbers.
        /// </summary>
        [DataMember]
        public string _address { get; set; }

        [DataMember]
        public string _arrival { get; set; }

        [DataMember]
        public string _available_points { get; set; }

        [DataMember]
        public string _birth { get; set; }

        [DataMember]
        public string _card_id { get; set; }

        [DataMember]
        public string _card_type { get; set; }

        [DataMember]
        public string _cashier { get; set; }

        [DataMember]
        public string _cert_type { get; set; }

        [DataMember]
        public string _client_name { get; set; }

        [DataMember]
        public string _client_tel { get; set; }

        [DataMember]
        public string _company { get; set; }

        [DataMember]
        public string _customer { get; set; }

        [DataMember]
        public string _day { get; set; }

        [DataMember]
        public string _departure { get; set; }

        [DataMember]
        public string _id_no { get; set; }

        [DataMember]
        public string _in_standard { get; set; }

        [DataMember]
        public string _mediation { get; set; }

        [DataMember]
        public string _order_no { get; set; }

        [DataMember]
        public string _price { get; set; }

        [DataMember]
        public string _public_pay { get; set; }

        [DataMember]
        public string _remark { get; set; }

        /// <summary>
        /// _room_info_list reuses BillInfoS rows. RoomInfoList below returns this very list, not a
        /// copy, so adding to it changes what is sent.
        /// </summary>
        [DataMember]
        public List<Model.HotelService.BillInfoS> _room_info_list { get; set; }

        [DataMember]
        public string _room_no { get; set; }

        [DataMember]
        public string _room_type { get; set; }

        /// <summary>
        /// Each entry of _service_guides is one line of text. The list is null, not empty, when the
        /// server omits it.
        /// </summary>
        [DataMember]
        public List<string> _service_guides { get; set; }

        [DataMember]
        public string _sex { get; set; }

        [DataMember]
        public string _team_name { get; set; }

        [DataMember]
        public string _total_money { get; set; }

        /// <summary>
        /// Arrival, CertType, Day, Departure, IdNo, OrderNo, Price, RoomInfoList, ServiceGuides and
        /// TotalMoney are wrappers with no attribute; they read and write the underscored members.
        /// </summary>
        public string Arrival
        {
            get { return _arrival; }
            set { _arrival = value; }
        }

        public string CertType
        {
            get { return _cert_type; }
            set { _cert_type = value; }
        }

        /// <summary>
        /// This override is an auto property with its own storage, and no wire member backs it. A
        /// BasePrintModelS reference to a CheckInPrintModelS object reads this value, which starts
        /// null.
        /// </summary>
        public override string[] DataID { get; set; }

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

        /// <summary>
        /// Deposit, Hundred, HundredThousand, Jiao, Money, Month, Second, Ten, Tenthousand,
        /// Thousand, Together, Year and Yuan have no [DataMember]. Client code sets them, and the
        /// server never fills or receives them.
        /// </summary>
        public string Deposit { get; set; }

        public string Hundred { get; set; }

        public string HundredThousand { get; set; }

        public string IdNo
        {
            get { return _id_no; }
            set { _id_no = value; }
        }

        /// <summary>
        /// This IsPintDescribe override also keeps its own storage. DepositPrintModelS overrides it
        /// again, so a deposit object stores it there instead.
        /// </summary>
        public override string IsPintDescribe { get; set; }

        public string Jiao { get; set; }

        public string Money { get; set; }

        public string Month { get; set; }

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

        /// <summary>
        /// RoomInfoList hands out the same List instance, unlike BillInfoList in
        /// DetailBillPrintModelS, which copies.
        /// </summary>
        public List<Model.HotelService.BillInfoS> RoomInfoList
        {
            get { return _room_info_list; }
            set { _room_info_list = value; }
        }

        public string Second { get; set; }

        public List<string> ServiceGuides
        {
            get { return _service_guides; }
            set { _service_guides = value; }
        }

        public string Ten { get; set; }

        public string Tenthousand { get; set; }

        public string Thousand { get; set; }

        public string Together { get; set; }

        public string TotalMoney
        {
            get { return _total_money; }
            set { _total_money = value; }
        }

        public string Year { get; set; }

        public string Yuan { get; set; }
    }

    [DataContract(Name = "CheckInResponse", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Response")]
    public partial class CheckInResponse
    {
        /// <summary>
        /// _checkin_time is null when the server sends no time, so CheckinTime needs a HasValue
        /// check before use.
        /// </summary>
        [DataMember]
        public DateTime? _checkin_time { get; set; }

        /// <summary>
        /// _is_success and _third_is_suceess are independent bools, and both read false when
        /// absent. One being true says nothing about the other.
        /// </summary>
        [DataMember]
        public bool _is_success { get; set; }

        /// <summary>
        /// _order_no_list is null, not empty, when the server sends no list.
        /// </summary>
        [DataMember]
        public List<string> _order_no_list { get; set; }

        [DataMember]
        public string _rela_code { get; set; }

        [DataMember]
        public string _result { get; set; }

        [DataMember]
        public bool _third_is_suceess { get; set; }

        /// <summary>
        /// _third_remark has no wrapper, so it is read through this name only.
        /// </summary>
        [DataMember]
        public string _third_remark { get; set; }

        /// <summary>
        /// With no explicit Name, the spelling of these property names is the wire name. Renaming
        /// _thrid_result or _third_is_suceess would stop them from matching.
        /// </summary>
        [DataMember]
        public string _thrid_result { get; set; }

        public DateTime? CheckinTime
        {
            get { return _checkin_time; }
            set { _checkin_time = value; }
        }

        public bool IsSuccess
        {
            get { return _is_success; }
            set { _is_success = value; }
        }

        public List<string> OrderNoList
        {
            get { return _order_no_list; }
            set { _order_no_list = value; }
        }

        public string RelaCode
        {
            get { return _rela_code; }
            set { _rela_code = value; }
        }

        public string Result
        {
            get { return _result; }
            set { _result = value; }
        }

        /// <summary>
        /// ThirdIsSuceess reads and writes _third_is_suceess. The two names are one value.
        /// </summary>
        public bool ThirdIsSuceess
        {
            get { return _third_is_suceess; }
            set { _third_is_suceess = value; }
        }

        public string ThridResult
        {
            get { return _thrid_result; }
            set { _thrid_result = value; }
        }
    }

    [DataContract(Name = "CheckInRoomPara", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Hotel")]
    public partial class CheckInRoomPara
    {
        /// <summary>
        /// The numbers here are int? and read null when unset. Only _destine_source is a plain
        /// bool, so its absence reads false.
        /// </summary>
        [DataMember]
        public int? _checkin_type { get; set; }

        [DataMember]
        public int? _day { get; set; }

        [DataMember]
        public int? _destine_day { get; set; }

        [DataMember]
        public bool _destine_source { get; set; }

        /// <summary>
        /// The start and end times are independent DateTime? values. Nothing here checks that
        /// _start_time comes before _end_time.
        /// </summary>
        [DataMember]
        public DateTime? _end_time { get; set; }

        [DataMember]
        public string _room_code { get; set; }

        [DataMember]
        public string _room_no { get; set; }

        [DataMember]
        public string _room_type_code { get; set; }

        [DataMember]
        public DateTime? _start_time { get; set; }
    }

    public partial class CheckOutClient
    {
    }

    [DataContract(Name = "CheckOutResponse", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class CheckOutResponse
    {
        /// <summary>
        /// Both order lists are lists of OrderInfoManage, and each is null when the server omits
        /// it. They have no wrappers, so callers use these names directly.
        /// </summary>
        [DataMember]
        public List<Model.HotelService.OrderInfoManage> _fail_order_info_list { get; set; }

        [DataMember]
        public string _result_code { get; set; }

        [DataMember]
        public string _result_remark { get; set; }

        [DataMember]
        public List<Model.HotelService.OrderInfoManage> _success_order_info_list { get; set; }

        /// <summary>
        /// ResultCode and ResultRemark wrap the string members. The code is text, so comparisons
        /// against it are string comparisons.
        /// </summary>
        public string ResultCode
        {
            get { return _result_code; }
            set { _result_code = value; }
        }

        public string ResultRemark
        {
            get { return _result_remark; }
            set { _result_remark = value; }
        }
    }

    public partial class CheckinChannelResult
    {
        /// <summary>
        /// Both counts are ints and start at 0.
        /// </summary>
        public int Nights { get; set; }

        public int RoomCount { get; set; }
    }

    public partial class CheckinFeatModel
    {
        /// <summary>
        /// This class has no contract attribute. Its members copy the underscored naming of server
        /// rows but hold times and prices as strings; only _consume and _roomfee are numbers.
        /// </summary>
        public string _cashier { get; set; }

        public string _checkin_time { get; set; }

        /// <summary>
        /// _consume and _roomfee are int?, so an unset value is null, not 0.
        /// </summary>
        public int? _consume { get; set; }

        public string _due_outtime { get; set; }

        public string _group_mark { get; set; }

        public string _guest_name { get; set; }

        public string _in_creater { get; set; }

        public string _in_state { get; set; }

        public string _jys { get; set; }

        public string _main_mark { get; set; }

        public string _order_no { get; set; }

        public string _out_time { get; set; }

        public string _price { get; set; }

        public string _rela_code { get; set; }

        public string _related_order_no { get; set; }

        public string _room_no { get; set; }

        public string _room_type { get; set; }

        public int? _roomfee { get; set; }
    }

    [DataContract(Name = "CollectionPrintModelS", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Hotel.PrintModel")]
    public partial class CollectionPrintModelS : Model.HotelService.BasePrintModelS
    {
        /// <summary>
        /// The print fields are strings. Money, PayWay and TransactionId further down are set only
        /// on the client.
        /// </summary>
        [DataMember]
        public string _address { get; set; }

        [DataMember]
        public string _arrival { get; set; }

        [DataMember]
        public string _cashier { get; set; }

        [DataMember]
        public string _contacts { get; set; }

        /// <summary>
        /// _custonmer keeps this spelling because the property name is its wire name.
        /// </summary>
        [DataMember]
        public string _custonmer { get; set; }

        /// <summary>
        /// _data_id travels on the wire, but this class does not override DataID, so
        /// BasePrintModelS.DataID keeps separate storage. Filling _data_id leaves DataID null, and
        /// the reverse holds as well.
        /// </summary>
        [DataMember]
        public List<string> _data_id { get; set; }

        [DataMember]
        public string _departure { get; set; }

        [DataMember]
        public string _id_no { get; set; }

        [DataMember]
        public string _in_standard { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public string _order_no { get; set; }

        [DataMember]
        public string _phone { get; set; }

        [DataMember]
        public string _price { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public string _room_no { get; set; }

        [DataMember]
        public string _room_type { get; set; }

        [DataMember]
        public List<string> _service_guides { get; set; }

        [DataMember]
        public string _team { get; set; }

        /// <summary>
        /// Money, PayWay and TransactionId have no [DataMember], so they are lost whenever the
        /// object is serialized.
        /// </summary>
        public string Money { get; set; }

        public string PayWay { get; set; }

        /// <summary>
        /// ServiceGuides returns the same list object as _service_guides, with no copy.
        /// </summary>
        public List<string> ServiceGuides
        {
            get { return _service_guides; }
            set { _service_guides = value; }
        }

        public string TransactionId { get; set; }
    }

    [DataContract(Name = "ComTemplate", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class ComTemplate
    {
        /// <summary>
        /// The lower-case property names are the wire names themselves. Renaming any of them breaks
        /// the match with the server.
        /// </summary>
        [DataMember]
        public string content { get; set; }

        [DataMember]
        public string firstType { get; set; }

        [DataMember]
        public string functionCode { get; set; }

        [DataMember]
        public string id { get; set; }

        [DataMember]
        public string secondType { get; set; }

        /// <summary>
        /// status is int?, so an absent status is null and is distinct from 0.
        /// </summary>
        [DataMember]
        public int? status { get; set; }

        [DataMember]
        public string templateCode { get; set; }
    }

    [DataContract(Name = "CommChildReport", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class CommChildReport
    {
        /// <summary>
        /// _id is long? and _money decimal?; both are null when absent. The two times are
        /// DateTime?.
        /// </summary>
        [DataMember]
        public long? _id { get; set; }

        [DataMember]
        public string _order_no { get; set; }

        [DataMember]
        public string _no { get; set; }

        [DataMember]
        public string _custom_acc { get; set; }

        [DataMember]
        public string _custom_name { get; set; }

        [DataMember]
        public string _business_type { get; set; }

        [DataMember]
        public string _business_detail { get; set; }

        [DataMember]
        public string _creater { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public string _room_no { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public string _class_no { get; set; }

        [DataMember]
        public string _channel { get; set; }

        [DataMember]
        public decimal? _money { get; set; }

        [DataMember]
        public DateTime? _time { get; set; }

        [DataMember]
        public DateTime? _consume_time { get; set; }
    }

    /// <summary>
    /// The values are fixed at 1 to 4, so default(CustomTypeEnum), which is 0, has no name. An
    /// unset field of this type prints as "0", and a cast such as (CustomTypeEnum)2 gives the
    /// second name.
    /// </summary>
    public enum CustomTypeEnum
    {
        会员类型 = 1,
        单位 = 2,
        中介 = 3,
        会员 = 4
    }

    public partial class CustomerType
    {
        /// <summary>
        /// These are two plain strings with no contract. CustName and CustType are not checked
        /// against CustomTypeEnum.
        /// </summary>
        public string CustName { get; set; }

        public string CustType { get; set; }
    }

    [DataContract(Name = "DepositPrintModelS", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Hotel.PrintModel")]
    public partial class DepositPrintModelS : Model.HotelService.CheckInPrintModelS
    {
        /// <summary>
        /// DepositPrintModelS extends CheckInPrintModelS, so it carries every check-in print
        /// member, followed on the wire by these deposit members.
        /// </summary>
        [DataMember]
        public string _balance { get; set; }

        /// <summary>
        /// Deposit1 below wraps _deposit. The inherited Deposit is a separate client-only string,
        /// so setting one leaves the other unchanged.
        /// </summary>
        [DataMember]
        public string _deposit { get; set; }

        [DataMember]
        public string _deposit_type { get; set; }

        /// <summary>
        /// _money is a wire member. The inherited Money from CheckInPrintModelS is a different,
        /// client-only property, so the two can hold different text.
        /// </summary>
        [DataMember]
        public string _money { get; set; }

        [DataMember]
        public string _order_type { get; set; }

        [DataMember]
        public string _room_together { get; set; }

        /// <summary>
        /// This overrides DataID again with new storage. On a DepositPrintModelS object, every
        /// reference type reaches this value, and CheckInPrintModelS's slot goes unused.
        /// </summary>
        public override string[] DataID { get; set; }

        public string Deposit1
        {
            get { return _deposit; }
            set { _deposit = value; }
        }

        /// <summary>
        /// This IsPintDescribe override also replaces the check-in one for deposit objects, and it
        /// starts null.
        /// </summary>
        public override string IsPintDescribe { get; set; }

        /// <summary>
        /// OrderType wraps _order_type. _deposit_type and _room_together have no wrappers.
        /// </summary>
        public string OrderType
        {
            get { return _order_type; }
            set { _order_type = value; }
        }

        public string TransactionId { get; set; }

        /// <summary>
        /// This is a WPF Visibility, whose default is Visible. Anything bound to it shows unless
        /// code sets Hidden or Collapsed.
        /// </summary>
        public System.Windows.Visibility TransactionVisibility { get; set; }

        /// <summary>
        /// ZDYDeposit is client-only text with no link to _deposit.
        /// </summary>
        public string ZDYDeposit { get; set; }
    }

    [DataContract(Name = "DestinePrintModelS", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Hotel.PrintModel")]
    public partial class DestinePrintModelS : Model.HotelService.BasePrintModelS
    {
        /// <summary>
        /// The booking print fields are strings, including _day_num.
        /// </summary>
        [DataMember]
        public string _arrival { get; set; }

        [DataMember]
        public string _cashier { get; set; }

        /// <summary>
        /// _data_id is separate from the base DataID, as in CollectionPrintModelS.
        /// </summary>
        [DataMember]
        public List<string> _data_id { get; set; }

        [DataMember]
        public string _day_num { get; set; }

        [DataMember]
        public string _departure { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public string _order_no { get; set; }

        [DataMember]
        public List<Model.HotelService.BillInfoS> _room_info_list { get; set; }

        [DataMember]
        public List<string> _service_guides { get; set; }

        [DataMember]
        public string _tel { get; set; }

        /// <summary>
        /// RoomInfoList and ServiceGuides return the same lists they wrap, so edits through them
        /// change what is sent.
        /// </summary>
        public List<Model.HotelService.BillInfoS> RoomInfoList
        {
            get { return _room_info_list; }
            set { _room_info_list = value; }
        }

        public List<string> ServiceGuides
        {
            get { return _service_guides; }
            set { _service_guides = value; }
        }
    }

    [DataContract(Name = "DestineRoomState", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.User")]
    public partial class DestineRoomState : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// The two counts are ints and read 0 when the server omits them.
        /// </summary>
        [DataMember]
        public int _canpassroomnum { get; set; }

        [DataMember]
        public int _canroomnum { get; set; }

        [DataMember]
        public string _roomtype { get; set; }

        /// <summary>
        /// _trroomtype is a room-type object from the room service's model. It is null when not
        /// sent.
        /// </summary>
        [DataMember]
        public Model.RoomService.TRRoomType _trroomtype { get; set; }

        /// <summary>
        /// Canroomnum wraps _canroomnum and raises no PropertyChanged, so a bound screen does not
        /// see changes made to it.
        /// </summary>
        public int Canroomnum
        {
            get { return _canroomnum; }
            set { _canroomnum = value; }
        }

        /// <summary>
        /// Destinroomnum is client-only and also raises no PropertyChanged.
        /// </summary>
        public int Destinroomnum { get; set; }

        /// <summary>
        /// makeroomnum is private and has no [DataMember], so it is never serialized. Only client
        /// code sets it, through Makeroomnum.
        /// </summary>
        private int makeroomnum;

        /// <summary>Rooms of this type to book; a change is announced to the screen.</summary>
        public int Makeroomnum
        {
            get { return makeroomnum; }
            set
            {
                // The value is stored before the event is raised, so a handler that reads
                // Makeroomnum sees the new number. The event fires even when the value has not
                // changed: setting 2 twice raises it twice.
                makeroomnum = value;
                // The ?. skips the call when nothing is subscribed. On a newly received object,
                // nothing is subscribed.
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs("Makeroomnum"));
            }
        }

        /// <summary>
        /// This event is the only change notice in the class.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Roomtype and Trroomtype wrap the underscored members and raise no notices.
        /// </summary>
        public string Roomtype
        {
            get { return _roomtype; }
            set { _roomtype = value; }
        }

        public Model.RoomService.TRRoomType Trroomtype
        {
            get { return _trroomtype; }
            set { _trroomtype = value; }
        }
    }

    [DataContract(Name = "DetailBillPrintModelS", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Hotel.PrintModel")]
    public partial class DetailBillPrintModelS : Model.HotelService.BasePrintModelS
    {
        /// <summary>
        /// The wire members are strings except _bill_info_list and _data_id. Each has an unprefixed
        /// wrapper further down.
        /// </summary>
        [DataMember]
        public string _address { get; set; }

        [DataMember]
        public string _arrival { get; set; }

        [DataMember]
        public string _available_points { get; set; }

        [DataMember]
        public string _balance { get; set; }

        /// <summary>
        /// _bill_info_list is the stored list. BillInfoList exposes it only as copies.
        /// </summary>
        [DataMember]
        public List<Model.HotelService.BillInfoS> _bill_info_list { get; set; }

        [DataMember]
        public string _bill_no { get; set; }

        [DataMember]
        public string _book_tel { get; set; }

        [DataMember]
        public string _card_id { get; set; }

        [DataMember]
        public string _card_type { get; set; }

        [DataMember]
        public string _cashier { get; set; }

        [DataMember]
        public string _client_name { get; set; }

        [DataMember]
        public string _company { get; set; }

        [DataMember]
        public string _customer { get; set; }

        [DataMember]
        public List<string> _data_id { get; set; }

        [DataMember]
        public string _departure { get; set; }

        [DataMember]
        public string _mediation { get; set; }

        [DataMember]
        public string _order_property { get; set; }

        [DataMember]
        public string _other_total { get; set; }

        [DataMember]
        public string _other_total_details { get; set; }

        [DataMember]
        public string _price { get; set; }

        [DataMember]
        public string _public_pay { get; set; }

        [DataMember]
        public string _room_no { get; set; }

        [DataMember]
        public string _team_name { get; set; }

        [DataMember]
        public string _total_consumption { get; set; }

        [DataMember]
        public string _total_receipts { get; set; }

        [DataMember]
        public string _total_receipts_details { get; set; }

        [DataMember]
        public string _vip_card_balance { get; set; }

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

        public Model.HotelService.BillInfoS[] BillInfoList
        {
            // Each get builds a new array from the list. Replacing a slot in the returned array
            // leaves the list alone, and two gets return two different arrays. The BillInfoS items
            // are shared, so changing an item's fields does show. A null list gives null.
            get { return _bill_info_list == null ? null : _bill_info_list.ToArray(); }
            // Setting copies the array into a new list, so later changes to the caller's array are
            // not seen. Setting null stores null, not an empty list.
            set { _bill_info_list = value == null ? null : new List<Model.HotelService.BillInfoS>(value); }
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

        /// <summary>
        /// Here DataID and the wire member _data_id are one value, unlike in CollectionPrintModelS
        /// or DestinePrintModelS.
        /// </summary>
        public override string[] DataID
        {
            get { return _data_id == null ? null : _data_id.ToArray(); }
            // For example, DataID = new[] { "A", "B" } stores a new two-item list in _data_id.
            // Reading it back returns a fresh array { "A", "B" }, and editing that array does not
            // change the list.
            set { _data_id = value == null ? null : new List<string>(value); }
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

        public string RoomNo
        {
            get { return _room_no; }
            set { _room_no = value; }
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

    public partial class EventRoomPriceType
    {
        /// <summary>
        /// The parameterless constructor leaves Event_pattern_id and RoomPriceValue at 0. That
        /// differs from the 5 the other constructor falls back to.
        /// </summary>
        public EventRoomPriceType()
        {
        }

        /// <summary>The event's price for one room type: its pattern (1 fixed price, 2 factor, 3 surcharge,
        /// 4 discount, 5 none) and value, from the event's room price row of that type.</summary>
        public EventRoomPriceType(THEventMain eventMain, string roomTypeCode)
        {
            // eventMain is dereferenced here at once, so passing null throws before any field is
            // set.
            Event_code = eventMain._event_code;
            Event_name = eventMain._event_name;
            // A null room price list skips the search. Otherwise Find returns the first row whose
            // _room_type_code equals roomTypeCode under ordinal, case-sensitive ==, so among
            // duplicates the first row wins.
            THEventRoomPrice price = eventMain.thEventRoomPrice == null ? null : eventMain.thEventRoomPrice.Find(p => p._room_type_code == roomTypeCode);
            if (price != null)
            {
                // Example: a row with _event_pattern 2 and _value 0.9 gives pattern 2 and value
                // 0.9. A matched row with both members null gives 5 and 0.
                Event_pattern_id = price._event_pattern ?? 5;
                RoomPriceValue = price._value ?? 0;
            }
            else
            {
                // With no matching row, only the pattern is set; RoomPriceValue keeps its default
                // of 0.
                Event_pattern_id = 5;
            }
        }

        public string Event_code { get; set; }

        public string Event_name { get; set; }

        /// <summary>
        /// Event_pattern_id is an int, so the constructor never leaves it null. It is 5 for any
        /// missing pattern.
        /// </summary>
        public int Event_pattern_id { get; set; }

        public decimal RoomPriceValue { get; set; }
    }

    [DataContract(Name = "FWardRoomState", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.User")]
    public partial class FWardRoomState
    {
        /// <summary>
        /// _content is a list of text lines, and Content returns the same list object.
        /// </summary>
        [DataMember]
        public List<string> _content { get; set; }

        public List<string> Content
        {
            get { return _content; }
            set { _content = value; }
        }
    }

    public partial class GoodsIn
    {
    }

    [DataContract(Name = "GoodsInPrintModelS", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Hotel.PrintModel")]
    public partial class GoodsInPrintModelS : Model.HotelService.BasePrintModelS
    {
        /// <summary>
        /// The goods-in print fields are strings. _payment and _sum are text here, not numbers.
        /// </summary>
        [DataMember]
        public string _cashier { get; set; }

        [DataMember]
        public string _comments { get; set; }

        [DataMember]
        public List<string> _data_id { get; set; }

        [DataMember]
        public string _discount_rate { get; set; }

        /// <summary>
        /// _gerneral_result_info is a nested object that holds one string. It is null when absent.
        /// </summary>
        [DataMember]
        public GerneralResultInfo _gerneral_result_info { get; set; }

        /// <summary>
        /// GoodsList returns the same list as _goods_list, with no copy.
        /// </summary>
        [DataMember]
        public List<Model.HotelService.BillInfoS> _goods_list { get; set; }

        [DataMember]
        public string _in_depot { get; set; }

        [DataMember]
        public string _in_depot_time { get; set; }

        [DataMember]
        public string _manager { get; set; }

        [DataMember]
        public string _order_no { get; set; }

        [DataMember]
        public string _payment { get; set; }

        [DataMember]
        public string _sum { get; set; }

        [DataMember]
        public string _supplier { get; set; }

        public List<Model.HotelService.BillInfoS> GoodsList
        {
            get { return _goods_list; }
            set { _goods_list = value; }
        }
    }

    public partial class GoodsOut
    {
    }

    public partial class GoodsStoreClient
    {
        /// <summary>
        /// These Custom values are client-only and start at null, 0 and 0.
        /// </summary>
        public string CustomMemo { get; set; }

        public int CustomNum { get; set; }

        public decimal CustomPrice { get; set; }

        /// <summary>
        /// GoodsStoreNum is the one place this value is stored; _store_num just redirects to it.
        /// </summary>
        public decimal? GoodsStoreNum { get; set; }

        /// <summary>The stock row's store_num, which the dialogs read as GoodsStoreNum.</summary>
        public decimal? _store_num { get { return GoodsStoreNum; } set { GoodsStoreNum = value; } }

        public string _goods_code { get; set; }

        public decimal? _mini_price { get; set; }

        /// <summary>
        /// _sale_byzero is an int, not a bool, so it reads 0 when unset.
        /// </summary>
        public int _sale_byzero { get; set; }

        public string _warehouse_Code { get; set; }
    }

    [DataContract(Name = "GuestSystem", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Common")]
    public partial class GuestSystem
    {
        /// <summary>
        /// _hotel_code and _type_name travel under their own names. The members with an explicit
        /// Name send underscored names for unprefixed properties. Either way, every wire name here
        /// starts with an underscore.
        /// </summary>
        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public string _type_name { get; set; }

        [DataMember(Name = "_address")]
        public string Address { get; set; }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        /// <summary>
        /// IsOpen is a string here and in IpadSystem, but a bool in NaviGationSystem, so the same
        /// check needs different code for each type.
        /// </summary>
        [DataMember(Name = "_is_open")]
        public string IsOpen { get; set; }

        /// <summary>
        /// Parameter1 to Parameter4 are free strings. This class does not say what each one holds.
        /// </summary>
        [DataMember(Name = "_parameter1")]
        public string Parameter1 { get; set; }

        [DataMember(Name = "_parameter2")]
        public string Parameter2 { get; set; }

        [DataMember(Name = "_parameter3")]
        public string Parameter3 { get; set; }

        [DataMember(Name = "_parameter4")]
        public string Parameter4 { get; set; }

        /// <summary>
        /// TypeName wraps _type_name. It is not serialized itself.
        /// </summary>
        public string TypeName
        {
            get { return _type_name; }
            set { _type_name = value; }
        }
    }

    public partial class HAccountsClient
    {
    }

    public partial class HBankAccount
    {
    }

    public partial class HPermission
    {
        /// <summary>
        /// ThPermissions has no initializer, so it is null until something assigns a collection.
        /// </summary>
        public ObservableCollection<Model.HotelService.HPermission> ThPermissions { get; set; }

        /// <summary>
        /// The codes are plain strings. Parent and child links hold only as far as these codes
        /// match.
        /// </summary>
        public string _parent_code { get; set; }

        public string _perm_code { get; set; }
    }

    public partial class HRolePerm
    {
        public string ParentCode { get; set; }

        public string PermName { get; set; }

        /// <summary>
        /// Every HRolePerm starts with its own empty child collection, so Add works at once and
        /// raises collection-changed notices.
        /// </summary>
        private ObservableCollection<Model.HotelService.HRolePerm> _thRolePerms = new ObservableCollection<Model.HotelService.HRolePerm>();

        /// <summary>
        /// Replacing the collection raises no notice, because this class has no PropertyChanged.
        /// Adding to or removing from the existing collection does raise notices.
        /// </summary>
        public ObservableCollection<Model.HotelService.HRolePerm> ThRolePerms { get { return _thRolePerms; } set { _thRolePerms = value; } }

        public string _perm_code { get; set; }

        /// <summary>
        /// parent is a plain back-reference. Setting it does not add this node to the parent's
        /// ThRolePerms, so the code that builds the tree must keep both sides in step.
        /// </summary>
        public Model.HotelService.HRolePerm parent { get; set; }
    }

    [DataContract(Name = "IpadSystem", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Common")]
    public partial class IpadSystem
    {
        /// <summary>
        /// These members have no underscore, and their names are the wire names. Port is a string.
        /// </summary>
        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public string HotelCode { get; set; }

        [DataMember]
        public string IsOpen { get; set; }

        [DataMember]
        public string Port { get; set; }

        [DataMember]
        public string TypeName { get; set; }
    }

    [DataContract(Name = "ItvSystem", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Common")]
    public partial class ItvSystem : Model.HotelService.GuestSystem
    {
        /// <summary>
        /// ItvSystem derives from GuestSystem, so it carries the base members first on the wire,
        /// then these.
        /// </summary>
        [DataMember]
        public string _chain_id { get; set; }

        [DataMember]
        public string _group_id { get; set; }

        /// <summary>
        /// ChainID and GroupID wrap _chain_id and _group_id.
        /// </summary>
        public string ChainID
        {
            get { return _chain_id; }
            set { _chain_id = value; }
        }

        public string GroupID
        {
            get { return _group_id; }
            set { _group_id = value; }
        }

        /// <summary>
        /// Port travels as "_port", matching the underscored naming used by GuestSystem.
        /// </summary>
        [DataMember(Name = "_port")]
        public string Port { get; set; }
    }

    [DataContract(Name = "LockMobileSystem", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Common")]
    public partial class LockMobileSystem
    {
        /// <summary>
        /// This is a flat contract. HotelId here is a plain string, unlike the HotelId object in
        /// ApiPoliceType.
        /// </summary>
        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public string HotelCode { get; set; }

        [DataMember]
        public string HotelId { get; set; }

        [DataMember]
        public string IsOpen { get; set; }

        [DataMember]
        public string Tokenkey { get; set; }

        [DataMember]
        public string TypeName { get; set; }
    }

    public partial class MPromotionrule
    {
        /// <summary>
        /// MPromotionrule has the same rule members as TMPromotionrule, minus _operater and plus
        /// three display names. Values must be copied between the two by hand.
        /// </summary>
        public string HotelName { get; set; }

        public string TypeNameNew { get; set; }

        public string TypeNameOld { get; set; }

        /// <summary>
        /// _deductpoint and _needpoint are int?. A missing number stays null and is not taken as 0.
        /// </summary>
        public int? _deductpoint { get; set; }

        public string _hotel_code { get; set; }

        public string _id { get; set; }

        public int? _needpoint { get; set; }

        public string _newtypecode { get; set; }

        public string _oldtypecode { get; set; }

        public string _remark { get; set; }
    }

    /// <summary>Why member points change; sent as the server's BigMemberTypeByIntegal.Type member of the same name.</summary>
    public enum BigMemberTypeByIntegalType
    {
        /// <summary>
        /// The values are implicit: 0 for HouseFee_Payment and 1 for HotelConsumeCancel. A new
        /// value must also exist on the server under the same name.
        /// </summary>
        HouseFee_Payment,
        HotelConsumeCancel
    }

    /// <summary>Where an order was taken; its name is what the order's mark shows.</summary>
    public enum MarkType
    {
        /// <summary>
        /// The values are numbered 0 to 19 in declaration order. Inserting a name shifts the number
        /// of every name after it, and renaming one changes the mark text it produces.
        /// </summary>
        线下,
        远程,
        网站,
        电话,
        猫眼,
        柜台,
        支付宝,
        手机,
        微信,
        OTA,
        门市散客,
        协议散客,
        网络散客,
        代理公司,
        网络公司,
        门市公司,
        携程旅游网,
        会员协议团队,
        会员协议散客,
        会员协议公司
    }

    [DataContract(Name = "Member", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.ThirdMember")]
    public partial class Member
    {
        /// <summary>
        /// Money and Point are strings on the wire, so a caller must parse them before doing
        /// arithmetic.
        /// </summary>
        [DataMember]
        public string Money { get; set; }

        [DataMember]
        public string Point { get; set; }
    }

    [DataContract(Name = "MemberByBlance", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.ThirdMember")]
    public partial class MemberByBlance
    {
        /// <summary>
        /// _msg and _status are the server's reply text. _status is a string, so checks against it
        /// are string compares.
        /// </summary>
        [DataMember]
        public string _msg { get; set; }

        [DataMember]
        public string _status { get; set; }

        /// <summary>
        /// Unlike in Member, Money and Point here have no [DataMember], so the server never fills
        /// them.
        /// </summary>
        public string Money { get; set; }

        public string Point { get; set; }

    }

    [DataContract(Name = "MemberSettlementMonthReport", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Member")]
    public partial class MemberSettlementMonthReport
    {
    }

    public partial class NationInfo
    {
        /// <summary>
        /// These are two plain strings with no contract.
        /// </summary>
        public string Nation { get; set; }

        public string NationId { get; set; }
    }

    [DataContract(Name = "NaviGationSystem", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Common")]
    public partial class NaviGationSystem
    {
        /// <summary>
        /// _address, _hotel_code and _port have wrappers. IsOpen and TypeName are set directly
        /// under explicit underscored Names.
        /// </summary>
        [DataMember]
        public string _address { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public string _port { get; set; }

        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        /// <summary>
        /// IsOpen is a bool here, so the wire value must be a boolean, and a missing one reads
        /// false.
        /// </summary>
        [DataMember(Name = "_is_open")]
        public bool IsOpen { get; set; }

        public string Port
        {
            get { return _port; }
            set { _port = value; }
        }

        /// <summary>
        /// TypeName has no backing member of its own; it travels as "_type_name".
        /// </summary>
        [DataMember(Name = "_type_name")]
        public string TypeName { get; set; }
    }

    public partial class NavigtionHeaderModel
    {
        /// <summary>
        /// IsCheck starts false on every new header.
        /// </summary>
        public bool IsCheck { get; set; }

        public string ModelName { get; set; }
    }

    public partial class OrderInquiryStandardType
    {
        /// <summary>
        /// These are two plain strings. No code and name pairing is enforced.
        /// </summary>
        public string StandardCode { get; set; }

        public string StandardName { get; set; }
    }

    [DataContract(Name = "ParkingTicketPrintModelS", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Hotel.PrintModel")]
    public partial class ParkingTicketPrintModelS : Model.HotelService.BasePrintModelS
    {
        /// <summary>
        /// Every parking ticket field is a string, including the times and _parking_rate.
        /// </summary>
        [DataMember]
        public string _car_no { get; set; }

        [DataMember]
        public string _cashier { get; set; }

        [DataMember]
        public string _order_no { get; set; }

        [DataMember]
        public string _parking_lot { get; set; }

        [DataMember]
        public string _parking_no { get; set; }

        [DataMember]
        public string _parking_rate { get; set; }

        [DataMember]
        public string _point_time { get; set; }

        [DataMember]
        public string _register_time { get; set; }

        [DataMember]
        public string _room_no { get; set; }
    }

    [DataContract(Name = "PointsRedeemPrintModelS", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Hotel.PrintModel")]
    public partial class PointsRedeemPrintModelS : Model.HotelService.BasePrintModelS
    {
        /// <summary>
        /// _surplus is text, not a number.
        /// </summary>
        [DataMember]
        public string _card_id { get; set; }

        /// <summary>
        /// _data_id is again separate from the base DataID.
        /// </summary>
        [DataMember]
        public List<string> _data_id { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public string _operator { get; set; }

        [DataMember]
        public string _redeem_date { get; set; }

        [DataMember]
        public string _surplus { get; set; }

        /// <summary>
        /// Consumption and Gifts are client-only strings.
        /// </summary>
        public string Consumption { get; set; }

        public string Gifts { get; set; }
    }

    [DataContract(Name = "PrePaymentPrintModelS", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Hotel.PrintModel")]
    public partial class PrePaymentPrintModelS : Model.HotelService.BasePrintModelS
    {
        /// <summary>
        /// _pre_receivable_surplus is text.
        /// </summary>
        [DataMember]
        public string _address { get; set; }

        [DataMember]
        public string _cashier { get; set; }

        [DataMember]
        public string _contacts { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public string _phone { get; set; }

        [DataMember]
        public string _pre_receivable_surplus { get; set; }

        public string Beforehand { get; set; }

        /// <summary>
        /// This DataID has no override, so it hides the base property. Code holding this object as
        /// BasePrintModelS reads and writes the base's value, not this one.
        /// </summary>
        public string[] DataID { get; set; }

        public string TransactionId { get; set; }

        /// <summary>
        /// Visible by default, as in DepositPrintModelS.
        /// </summary>
        public System.Windows.Visibility TransactionVisibility { get; set; }
    }

    public partial class PutInSerialNo
    {
        /// <summary>
        /// This holds one string and no contract.
        /// </summary>
        public string InCode { get; set; }
    }

    public partial class ReceptionistResult
    {
        /// <summary>
        /// Roomnum and Teamnum are ints that start at 0.
        /// </summary>
        public string Receptionist { get; set; }

        public int Roomnum { get; set; }

        public int Teamnum { get; set; }
    }

    [DataContract(Name = "RedHaccounts", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class RedHaccounts
    {
        /// <summary>
        /// The accounts members carry no wrappers. _money is decimal? and _consume_time DateTime?.
        /// </summary>
        [DataMember]
        public string _business_name { get; set; }

        [DataMember]
        public DateTime? _consume_time { get; set; }

        [DataMember]
        public decimal? _money { get; set; }

        [DataMember]
        public string _name { get; set; }

        /// <summary>
        /// _optator keeps this spelling because it is the wire name.
        /// </summary>
        [DataMember]
        public string _optator { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public string _roomno { get; set; }

        [DataMember]
        public string _type { get; set; }
    }

    public partial class RefundAccounts
    {
        /// <summary>
        /// CanRefund and both row references start null. Nothing here requires ThAccount or
        /// ThUnitAccount to be set.
        /// </summary>
        public decimal? CanRefund { get; set; }

        public Model.HotelService.THAccounts ThAccount { get; set; }

        public Model.HotelService.THUnitAccount ThUnitAccount { get; set; }
    }

    [DataContract(Name = "RefundPrintModelS", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Hotel.PrintModel")]
    public partial class RefundPrintModelS : Model.HotelService.BasePrintModelS
    {
        /// <summary>
        /// The refund print fields are strings, and none of them has a wrapper.
        /// </summary>
        [DataMember]
        public string _address { get; set; }

        [DataMember]
        public string _arrival { get; set; }

        [DataMember]
        public string _cashier { get; set; }

        [DataMember]
        public string _collection_id { get; set; }

        [DataMember]
        public string _contacts { get; set; }

        [DataMember]
        public string _customer { get; set; }

        /// <summary>
        /// _data_id travels here but is not connected to the base DataID.
        /// </summary>
        [DataMember]
        public List<string> _data_id { get; set; }

        [DataMember]
        public string _departure { get; set; }

        [DataMember]
        public string _id_no { get; set; }

        [DataMember]
        public string _in_standard { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public string _order_no { get; set; }

        [DataMember]
        public string _phone { get; set; }

        [DataMember]
        public string _price { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public string _room_no { get; set; }

        [DataMember]
        public string _room_type { get; set; }

        [DataMember]
        public List<string> _service_guides { get; set; }

        [DataMember]
        public string _team { get; set; }
    }

    [DataContract(Name = "ReportInPutPar", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class ReportInPutPar
    {
        /// <summary>
        /// Every wire member in this class has an unprefixed wrapper. The wrappers are not
        /// serialized, and either name changes the same value.
        /// </summary>
        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public string _business_type { get; set; }

        public string BusinessType
        {
            get { return _business_type; }
            set { _business_type = value; }
        }

        [DataMember]
        public string _child_report_type { get; set; }

        public string ChildReportType
        {
            get { return _child_report_type; }
            set { _child_report_type = value; }
        }

        [DataMember]
        public string _creater { get; set; }

        public string Creater
        {
            get { return _creater; }
            set { _creater = value; }
        }

        /// <summary>
        /// _creater_list is an array, and CreaterList returns that same array, with no copy.
        /// Changing an element changes what is sent.
        /// </summary>
        [DataMember]
        public string[] _creater_list { get; set; }

        public string[] CreaterList
        {
            get { return _creater_list; }
            set { _creater_list = value; }
        }

        /// <summary>
        /// _end_time and _start_time are DateTime?; null means the bound was not set. Nothing here
        /// checks their order.
        /// </summary>
        [DataMember]
        public DateTime? _end_time { get; set; }

        public DateTime? EndTime
        {
            get { return _end_time; }
            set { _end_time = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        [DataMember]
        public string _medi_name { get; set; }

        public string MediName
        {
            get { return _medi_name; }
            set { _medi_name = value; }
        }

        [DataMember]
        public string _member_card { get; set; }

        public string MemberCard
        {
            get { return _member_card; }
            set { _member_card = value; }
        }

        [DataMember]
        public string _receptionist { get; set; }

        public string Receptionist
        {
            get { return _receptionist; }
            set { _receptionist = value; }
        }

        [DataMember]
        public DateTime? _start_time { get; set; }

        public DateTime? StartTime
        {
            get { return _start_time; }
            set { _start_time = value; }
        }

        [DataMember]
        public string _unit_code { get; set; }

        public string UnitCode
        {
            get { return _unit_code; }
            set { _unit_code = value; }
        }

        [DataMember]
        public string _unit_name { get; set; }

        public string UnitName
        {
            get { return _unit_name; }
            set { _unit_name = value; }
        }
    }

    public partial class ReserveMethod
    {
        /// <summary>
        /// This holds one string and no contract.
        /// </summary>
        public string OrderSource { get; set; }
    }

    public partial class ReserveState
    {
        /// <summary>
        /// This holds one string and no contract.
        /// </summary>
        public string State { get; set; }
    }

    [DataContract(Name = "RightCircumstancesPrintModelS", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Hotel.PrintModel")]
    public partial class RightCircumstancesPrintModelS : Model.HotelService.BasePrintModelS
    {
        /// <summary>
        /// The print fields are strings. Deposit and ServiceGuides are the only wrappers.
        /// </summary>
        [DataMember]
        public string _arrival { get; set; }

        [DataMember]
        public string _cashier { get; set; }

        [DataMember]
        public string _custonmer { get; set; }

        /// <summary>
        /// _data_id is independent of the base DataID.
        /// </summary>
        [DataMember]
        public List<string> _data_id { get; set; }

        [DataMember]
        public string _departure { get; set; }

        [DataMember]
        public string _deposit { get; set; }

        [DataMember]
        public string _id_no { get; set; }

        [DataMember]
        public string _in_standard { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public string _order_no { get; set; }

        [DataMember]
        public string _pay_way { get; set; }

        [DataMember]
        public string _phone { get; set; }

        [DataMember]
        public string _price { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public string _room_num { get; set; }

        [DataMember]
        public List<string> _service_guides { get; set; }

        [DataMember]
        public string _team { get; set; }

        /// <summary>
        /// Here Deposit wraps the wire member _deposit. In CheckInPrintModelS, Deposit is a
        /// client-only string.
        /// </summary>
        public string Deposit
        {
            get { return _deposit; }
            set { _deposit = value; }
        }

        public List<string> ServiceGuides
        {
            get { return _service_guides; }
            set { _service_guides = value; }
        }

        /// <summary>
        /// TransactionId and TransactionVisibility are client-only. Visibility starts as Visible.
        /// </summary>
        public string TransactionId { get; set; }

        public System.Windows.Visibility TransactionVisibility { get; set; }
    }

    [DataContract(Name = "RoomChangePrintModelS", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Hotel.PrintModel")]
    public partial class RoomChangePrintModelS : Model.HotelService.BasePrintModelS
    {
        /// <summary>
        /// The before and after room fields are strings, prices included.
        /// </summary>
        [DataMember]
        public string _address { get; set; }

        [DataMember]
        public string _current_price { get; set; }

        [DataMember]
        public string _current_room_no { get; set; }

        [DataMember]
        public string _current_room_type { get; set; }

        [DataMember]
        public string _front_tel { get; set; }

        [DataMember]
        public string _hotel_address { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public string _operation_date { get; set; }

        [DataMember]
        public string _operator { get; set; }

        [DataMember]
        public string _original_price { get; set; }

        [DataMember]
        public string _original_room_no { get; set; }

        [DataMember]
        public string _original_room_type { get; set; }

        [DataMember]
        public string _reason { get; set; }

        /// <summary>
        /// This DataID hides the base property rather than overriding it, so a BasePrintModelS
        /// reference reads the base's value.
        /// </summary>
        public string[] DataID { get; set; }

        /// <summary>
        /// IsPintDescribe does override, so every reference type reaches this value.
        /// </summary>
        public override string IsPintDescribe { get; set; }
    }

    [DataContract(Name = "RoomPriceModelNew", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Hotel.BO")]
    public partial class RoomPriceModelNew
    {
        /// <summary>
        /// Each property travels under its explicit underscored Name, such as "_break_fast_num".
        /// The C# names can change without touching the wire.
        /// </summary>
        [DataMember(Name = "_break_fast_num")]
        public string BreakFastNum { get; set; }

        [DataMember(Name = "_check_in_stand_code")]
        public string CheckInStandCode { get; set; }

        [DataMember(Name = "_custorm_type_code")]
        public string CustormTypeCode { get; set; }

        [DataMember(Name = "_event_code")]
        public string EventCode { get; set; }

        /// <summary>
        /// RoomPrice is a plain decimal, so a missing price reads 0 and cannot be told apart from a
        /// real 0.
        /// </summary>
        [DataMember(Name = "_room_price")]
        public decimal RoomPrice { get; set; }

        [DataMember(Name = "_room_type_code")]
        public string RoomTypeCode { get; set; }

        /// <summary>
        /// Type is an int and reads 0 when absent.
        /// </summary>
        [DataMember(Name = "_type")]
        public int Type { get; set; }
    }

    [DataContract(Name = "SelectReserveRoom", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel.Bussinesstype")]
    public partial class SelectReserveRoom
    {
        /// <summary>
        /// The three customer strings have wrappers. _custormer_name keeps its spelling as the wire
        /// name.
        /// </summary>
        [DataMember]
        public string _customer_code { get; set; }

        [DataMember]
        public string _customer_type { get; set; }

        [DataMember]
        public string _custormer_name { get; set; }

        /// <summary>
        /// Each entry is a dictionary with object keys and values. The concrete type of every key
        /// and value has to be one the serializer can resolve on both sides.
        /// </summary>
        [DataMember]
        public Dictionary<object, object>[] _stand_roomlist { get; set; }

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

        public string CustormerName
        {
            get { return _custormer_name; }
            set { _custormer_name = value; }
        }

        /// <summary>
        /// StandRoomlist returns the same array as _stand_roomlist.
        /// </summary>
        public Dictionary<object, object>[] StandRoomlist
        {
            get { return _stand_roomlist; }
            set { _stand_roomlist = value; }
        }
    }

    [DataContract(Name = "SettlementPrintModelS", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Hotel.PrintModel")]
    public partial class SettlementPrintModelS : Model.HotelService.BasePrintModelS
    {
        /// <summary>
        /// The settlement print fields are strings. _hang and _pre_receivable_surplus are text.
        /// </summary>
        [DataMember]
        public string _address { get; set; }

        [DataMember]
        public List<Model.HotelService.BillInfoS> _bill_info_list { get; set; }

        [DataMember]
        public string _cashier { get; set; }

        [DataMember]
        public string _contacts { get; set; }

        [DataMember]
        public string _hang { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public string _phone { get; set; }

        [DataMember]
        public string _pre_receivable_surplus { get; set; }

        /// <summary>
        /// BillInfoList copies in both directions, as in DetailBillPrintModelS: a get gives a new
        /// array, and a set stores a new list or null.
        /// </summary>
        public Model.HotelService.BillInfoS[] BillInfoList
        {
            get { return _bill_info_list == null ? null : _bill_info_list.ToArray(); }
            set { _bill_info_list = value == null ? null : new List<Model.HotelService.BillInfoS>(value); }
        }

        /// <summary>
        /// This DataID hides the base property instead of overriding it.
        /// </summary>
        public string[] DataID { get; set; }

        /// <summary>
        /// Receivable is client-only text.
        /// </summary>
        public string Receivable { get; set; }
    }

    public partial class SexModel
    {
        /// <summary>
        /// Id is an int starting at 0, and Sex is a free string.
        /// </summary>
        public int Id { get; set; }

        public string Sex { get; set; }
    }

    public partial class ShiftSummaryModel
    {
        /// <summary>
        /// The Acc_ and Cash_ members are preformatted strings, while the four sums below are
        /// decimal?.
        /// </summary>
        public string Acc_Bank { get; set; }

        public string Acc_Cash { get; set; }

        public string Acc_Consumption { get; set; }

        public string Acc_MemberPay { get; set; }

        public string Acc_Other { get; set; }

        public string Acc_Room { get; set; }

        public string Cash_Bank { get; set; }

        public string Cash_Cash { get; set; }

        public string Cash_Consumption { get; set; }

        public string Cash_MemberPay { get; set; }

        public string Cash_Other { get; set; }

        public string Cash_Room { get; set; }

        /// <summary>
        /// The sums are nullable, and C# arithmetic with a null operand gives null: 10 + null is
        /// null.
        /// </summary>
        public decimal? QZ_JS_Sum { get; set; }

        public decimal? QZ_SR_Sum { get; set; }

        public decimal? SF_JS_Sum { get; set; }

        public decimal? SF_SR_Sum { get; set; }
    }

    public partial class StandardModel
    {
    }

    public partial class SupplierSchedule
    {
    }

    [DataContract(Name = "THAccountBook", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class THAccountBook
    {
        /// <summary>
        /// Only some members have wrappers: AccountBookCode, ArchivesNo, CheckMoney, CustomeType,
        /// GuaMoeny and HotelCode.
        /// </summary>
        [DataMember]
        public string _account_book_code { get; set; }

        [DataMember]
        public string _account_book_name { get; set; }

        [DataMember]
        public string _archives_no { get; set; }

        /// <summary>
        /// _check_money and _gua_moeny are decimal? and null when absent.
        /// </summary>
        [DataMember]
        public decimal? _check_money { get; set; }

        [DataMember]
        public string _creater { get; set; }

        [DataMember]
        public DateTime? _create_time { get; set; }

        /// <summary>
        /// _custome_type is int?, so null means it was not sent.
        /// </summary>
        [DataMember]
        public int? _custome_type { get; set; }

        [DataMember]
        public decimal? _gua_moeny { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public string _id { get; set; }

        [DataMember]
        public string _settle_men { get; set; }

        [DataMember]
        public DateTime? _settle_time { get; set; }

        [DataMember]
        public string _state { get; set; }

        public string AccountBookCode
        {
            get { return _account_book_code; }
            set { _account_book_code = value; }
        }

        public string ArchivesNo
        {
            get { return _archives_no; }
            set { _archives_no = value; }
        }

        public decimal? CheckMoney
        {
            get { return _check_money; }
            set { _check_money = value; }
        }

        public int? CustomeType
        {
            get { return _custome_type; }
            set { _custome_type = value; }
        }

        public decimal? GuaMoeny
        {
            get { return _gua_moeny; }
            set { _gua_moeny = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }
    }

    [DataContract(Name = "THAccounts", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class THAccounts
    {
        /// <summary>
        /// This is an accounts row with no wrappers. Code reads every member under its underscored
        /// name.
        /// </summary>
        [DataMember]
        public string _acc_attr { get; set; }

        [DataMember]
        public int? _additional_fees { get; set; }

        [DataMember]
        public string _archives_no { get; set; }

        [DataMember]
        public string _business_detail { get; set; }

        [DataMember]
        public string _business_detaillike { get; set; }

        [DataMember]
        public string _business_type { get; set; }

        [DataMember]
        public string _business_type_like { get; set; }

        /// <summary>
        /// _change, _additional_fees and _red are int? markers. Null and 0 are different values
        /// here.
        /// </summary>
        [DataMember]
        public int? _change { get; set; }

        [DataMember]
        public string _channel { get; set; }

        [DataMember]
        public string _class_no { get; set; }

        [DataMember]
        public string _cny { get; set; }

        [DataMember]
        public DateTime? _consume_time { get; set; }

        /// <summary>
        /// _consume_time and _consume_time2 are separate DateTime? members. Nothing here ties one
        /// to the other.
        /// </summary>
        [DataMember]
        public DateTime? _consume_time2 { get; set; }

        [DataMember]
        public string _creater { get; set; }

        [DataMember]
        public DateTime? _create_time { get; set; }

        [DataMember]
        public string _custom_acc_no { get; set; }

        [DataMember]
        public string _flag { get; set; }

        /// <summary>
        /// _hAccounts_paid has this same type, so a linked row is serialized nested inside its
        /// parent, and its own link can nest further.
        /// </summary>
        [DataMember]
        public THAccounts _hAccounts_paid { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        /// <summary>
        /// _hUnitAccount nests a whole unit-account row.
        /// </summary>
        [DataMember]
        public Model.HotelService.THUnitAccount _hUnitAccount { get; set; }

        /// <summary>
        /// _id and _rich_id are long?, while most other ids in this document are strings or int?.
        /// </summary>
        [DataMember]
        public long? _id { get; set; }

        [DataMember]
        public string _info { get; set; }

        [DataMember]
        public string _is_auto { get; set; }

        [DataMember]
        public int? _is_tourist { get; set; }

        [DataMember]
        public string _jversion_serial_no { get; set; }

        [DataMember]
        public string _merchants_number { get; set; }

        [DataMember]
        public string _model { get; set; }

        [DataMember]
        public decimal? _money { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public string _no { get; set; }

        [DataMember]
        public string _no_for_team { get; set; }

        [DataMember]
        public int? _num { get; set; }

        [DataMember]
        public string _orderSyncState { get; set; }

        [DataMember]
        public string _page { get; set; }

        [DataMember]
        public string _payment_method { get; set; }

        [DataMember]
        public decimal? _price { get; set; }

        [DataMember]
        public int? _red { get; set; }

        [DataMember]
        public string _rela_code { get; set; }

        [DataMember]
        public string _related_order_no { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public long? _rich_id { get; set; }

        [DataMember]
        public string _room_code { get; set; }

        /// <summary>
        /// _room_night_no is a float? while the money members are decimal?, so mixing them in
        /// arithmetic needs a cast.
        /// </summary>
        [DataMember]
        public float? _room_night_no { get; set; }

        [DataMember]
        public string _room_no { get; set; }

        [DataMember]
        public string _serial_no { get; set; }

        [DataMember]
        public string _source { get; set; }

        [DataMember]
        public string _transfer_id { get; set; }

        [DataMember]
        public string _transfer_state { get; set; }

        [DataMember]
        public string _type { get; set; }

        [DataMember]
        public string _voucher_no { get; set; }

        [DataMember]
        public string _warehousecode { get; set; }

        [DataMember]
        public string _where_in_no { get; set; }

        /// <summary>
        /// _exchange is a plain decimal, so it reads 0 when absent, unlike _money and _price.
        /// </summary>
        [DataMember]
        public decimal _exchange { get; set; }

    }

    [DataContract(Name = "THBankAccount", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class THBankAccount
    {
        /// <summary>
        /// These are bank account rows with no wrappers.
        /// </summary>
        [DataMember]
        public string _account_name { get; set; }

        [DataMember]
        public string _account_no { get; set; }

        [DataMember]
        public string _bank { get; set; }

        [DataMember]
        public string _bank_code { get; set; }

        [DataMember]
        public string _creater { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public string _id { get; set; }

        /// <summary>
        /// _is_cash_account and _state are int? flags.
        /// </summary>
        [DataMember]
        public int? _is_cash_account { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public int? _state { get; set; }
    }

    [DataContract(Name = "THBillRelated", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class THBillRelated
    {
        /// <summary>
        /// This holds three strings: a bill number, a hotel code and a related code.
        /// </summary>
        [DataMember]
        public string _billno { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public string _relatedcode { get; set; }
    }

    [DataContract(Name = "THBusiness", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class THBusiness
    {
        /// <summary>
        /// All the amounts are decimal?. Adding them without ?? 0 gives null as soon as one is
        /// missing, for example 100 + null = null.
        /// </summary>
        [DataMember]
        public decimal? _ali_pay { get; set; }

        [DataMember]
        public decimal? _all_room_total { get; set; }

        [DataMember]
        public decimal? _available_room_total { get; set; }

        [DataMember]
        public decimal? _bathroom_fee { get; set; }

        /// <summary>
        /// The business date and its start and end times are separate DateTime? values.
        /// </summary>
        [DataMember]
        public DateTime? _business_date { get; set; }

        [DataMember]
        public DateTime? _business_end_datetime { get; set; }

        [DataMember]
        public DateTime? _business_start_datetime { get; set; }

        [DataMember]
        public decimal? _catering_fee { get; set; }

        [DataMember]
        public decimal? _commission { get; set; }

        [DataMember]
        public decimal? _damages_fee { get; set; }

        [DataMember]
        public decimal? _discount_room_fee { get; set; }

        [DataMember]
        public decimal? _extra_room_fee { get; set; }

        [DataMember]
        public decimal? _full_room_fee { get; set; }

        [DataMember]
        public decimal? _half_room_fee { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public decimal? _hour_room_fee { get; set; }

        /// <summary>
        /// _id is int? here. Other tables use long? or string ids, so ids are not interchangeable
        /// between types.
        /// </summary>
        [DataMember]
        public int? _id { get; set; }

        [DataMember]
        public decimal? _meeting_fee { get; set; }

        [DataMember]
        public decimal? _member_ali { get; set; }

        [DataMember]
        public decimal? _member_card { get; set; }

        [DataMember]
        public decimal? _member_cash { get; set; }

        [DataMember]
        public decimal? _member_count { get; set; }

        [DataMember]
        public decimal? _member_others { get; set; }

        [DataMember]
        public decimal? _member_present { get; set; }

        [DataMember]
        public decimal? _member_wxin { get; set; }

        [DataMember]
        public decimal? _minbar_fee { get; set; }

        [DataMember]
        public decimal? _others_fee { get; set; }

        [DataMember]
        public decimal? _private_room_total { get; set; }

        [DataMember]
        public decimal? _receivable_recovery_advance { get; set; }

        [DataMember]
        public decimal? _receivable_recovery_card { get; set; }

        [DataMember]
        public decimal? _receivable_recovery_cash { get; set; }

        [DataMember]
        public decimal? _receivable_recovery_cheque { get; set; }

        [DataMember]
        public decimal? _receivable_recovery_zdy { get; set; }

        [DataMember]
        public decimal? _repair_room_total { get; set; }

        [DataMember]
        public decimal? _rich_fee { get; set; }

        [DataMember]
        public decimal? _stage_card { get; set; }

        [DataMember]
        public decimal? _stage_cash { get; set; }

        [DataMember]
        public decimal? _stage_cheque { get; set; }

        [DataMember]
        public decimal? _stage_free { get; set; }

        [DataMember]
        public decimal? _stage_ledge { get; set; }

        [DataMember]
        public decimal? _stage_member_card { get; set; }

        [DataMember]
        public decimal? _stage_old_balance { get; set; }

        [DataMember]
        public decimal? _stage_others { get; set; }

        [DataMember]
        public decimal? _stage_voucher { get; set; }

        [DataMember]
        public decimal? _team_room_total { get; set; }

        [DataMember]
        public decimal? _tel_fee { get; set; }

        [DataMember]
        public decimal? _third_consume { get; set; }

        [DataMember]
        public decimal? _turn_receivables_medi { get; set; }

        [DataMember]
        public decimal? _turn_receivables_unit { get; set; }

        [DataMember]
        public decimal? _unit_medi_ali { get; set; }

        [DataMember]
        public decimal? _unit_medi_card { get; set; }

        [DataMember]
        public decimal? _unit_medi_cash { get; set; }

        [DataMember]
        public decimal? _unit_medi_cheque { get; set; }

        [DataMember]
        public decimal? _unit_medi_wxin { get; set; }

        [DataMember]
        public decimal? _wechat_pay { get; set; }

        [DataMember]
        public decimal? _receivable_recovery_ali_pay { get; set; }

        [DataMember]
        public decimal? _receivable_recovery_wechat_pay { get; set; }
    }

    [DataContract(Name = "THBusinessRemark", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class THBusinessRemark
    {
        /// <summary>
        /// This holds four strings: codes, a type and the remark content.
        /// </summary>
        [DataMember]
        public string _busi_code { get; set; }

        [DataMember]
        public string _busi_type { get; set; }

        [DataMember]
        public string _content { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }
    }

    [DataContract(Name = "THChangeOrder", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class THChangeOrder
    {
        /// <summary>
        /// These members have no underscore, and the property names are the wire names.
        /// </summary>
        [DataMember]
        public DateTime? CheckInTime { get; set; }

        [DataMember]
        public decimal? CheckMoney { get; set; }

        [DataMember]
        public string CheckName { get; set; }

        [DataMember]
        public string ClassNo { get; set; }

        [DataMember]
        public decimal? ConsumeMoney { get; set; }

        [DataMember]
        public DateTime? CreateTime { get; set; }

        /// <summary>
        /// CreateTime, CreateTime1 and CreateTime2 are three separate values; this class does not
        /// relate them.
        /// </summary>
        [DataMember]
        public DateTime? CreateTime1 { get; set; }

        [DataMember]
        public DateTime? CreateTime2 { get; set; }

        [DataMember]
        public string Creater { get; set; }

        [DataMember]
        public string CustomName { get; set; }

        [DataMember]
        public DateTime? DueCheckOutTime { get; set; }

        [DataMember]
        public string HotelCode { get; set; }

        [DataMember]
        public string OrderNo { get; set; }

        [DataMember]
        public decimal? Price { get; set; }

        [DataMember]
        public decimal? RoomChargeMoney { get; set; }
    }

    [DataContract(Name = "THCheckinAnalysisByGuest", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class THCheckinAnalysisByGuest
    {
        /// <summary>
        /// Each row holds day and month figures.
        /// </summary>
        [DataMember]
        public DateTime? _business_date { get; set; }

        [DataMember]
        public DateTime? _business_end_datetime { get; set; }

        [DataMember]
        public DateTime? _business_start_datetime { get; set; }

        [DataMember]
        public decimal? _day_average_price { get; set; }

        /// <summary>
        /// _day_nights and _day_revenues are plain decimals, so they read 0 when absent. Most other
        /// figures are nullable.
        /// </summary>
        [DataMember]
        public decimal _day_nights { get; set; }

        [DataMember]
        public decimal? _day_rent_rate { get; set; }

        [DataMember]
        public decimal _day_revenues { get; set; }

        [DataMember]
        public decimal? _day_room_num { get; set; }

        [DataMember]
        public string _guest_source { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public decimal? _month_average_price { get; set; }

        /// <summary>
        /// _month_nights is also non-nullable, while _month_revenues is nullable.
        /// </summary>
        [DataMember]
        public decimal _month_nights { get; set; }

        [DataMember]
        public decimal? _month_rent_rate { get; set; }

        [DataMember]
        public decimal? _month_revenues { get; set; }

        [DataMember]
        public decimal? _month_room_num { get; set; }

        /// <summary>
        /// BusinessDate and HotelCode wrap their members.
        /// </summary>
        public DateTime? BusinessDate
        {
            get { return _business_date; }
            set { _business_date = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        /// <summary>
        /// Id is client-only text.
        /// </summary>
        public string Id { get; set; }
    }

    [DataContract(Name = "THCheckinAnalysisByRoomtype", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class THCheckinAnalysisByRoomtype
    {
        /// <summary>
        /// This room-type analysis has the same day and month shape as the guest version, with
        /// every figure nullable.
        /// </summary>
        [DataMember]
        public DateTime? _business_begintime { get; set; }

        [DataMember]
        public DateTime? _business_date { get; set; }

        [DataMember]
        public DateTime? _business_endtime { get; set; }

        [DataMember]
        public decimal? _day_ave_price { get; set; }

        [DataMember]
        public decimal? _day_in_num { get; set; }

        [DataMember]
        public decimal? _day_rent_rate { get; set; }

        [DataMember]
        public decimal? _day_revenues { get; set; }

        [DataMember]
        public decimal? _day_room_num { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public decimal? _month_ave_price { get; set; }

        [DataMember]
        public decimal? _month_in_num { get; set; }

        [DataMember]
        public decimal? _month_rent_rate { get; set; }

        [DataMember]
        public decimal? _month_revenues { get; set; }

        [DataMember]
        public decimal? _month_room_num { get; set; }

        [DataMember]
        public string _room_type_code { get; set; }

        /// <summary>
        /// These are wrappers for the date and hotel code.
        /// </summary>
        public DateTime? BusinessDate
        {
            get { return _business_date; }
            set { _business_date = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }
    }

    [DataContract(Name = "THDept", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class THDept
    {
        /// <summary>
        /// The department rows are stored flat. _parent_id is a string while _id is long?, so
        /// matching a parent to a child needs a conversion.
        /// </summary>
        [DataMember]
        public string _dept_code { get; set; }

        [DataMember]
        public string _dept_name { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public long? _id { get; set; }

        /// <summary>
        /// _is_group_dept is an int? flag.
        /// </summary>
        [DataMember]
        public int? _is_group_dept { get; set; }

        [DataMember]
        public string _parent_id { get; set; }
    }

    [DataContract(Name = "THEmpl", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class THEmpl
    {
        /// <summary>
        /// This holds five strings: the employee code, name, creator, hotel and id.
        /// </summary>
        [DataMember]
        public string _creater { get; set; }

        [DataMember]
        public string _empl_code { get; set; }

        [DataMember]
        public string _empl_name { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public string _id { get; set; }
    }

    [DataContract(Name = "THEventMain", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Hotel")]
    public partial class THEventMain
    {
        /// <summary>
        /// This is the event header. Its three lists hold the event's point exchange rules, targets
        /// and room prices.
        /// </summary>
        [DataMember]
        public string _creater { get; set; }

        [DataMember]
        public DateTime? _create_time { get; set; }

        [DataMember]
        public DateTime? _end_date { get; set; }

        [DataMember]
        public string _event_code { get; set; }

        [DataMember]
        public string _event_name { get; set; }

        [DataMember]
        public string _event_type { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public int? _id { get; set; }

        /// <summary>
        /// _is_enable is an int? flag.
        /// </summary>
        [DataMember]
        public int? _is_enable { get; set; }

        [DataMember]
        public string _last_mod_person { get; set; }

        [DataMember]
        public DateTime? _last_mod_time { get; set; }

        [DataMember]
        public DateTime? _start_date { get; set; }

        [DataMember]
        public List<THEventPointExchRoom> _th_event_point_exch_room { get; set; }

        [DataMember]
        public List<THEventTarget> htEventTarget { get; set; }

        /// <summary>
        /// thEventRoomPrice is what the EventRoomPriceType constructor searches. When it is null,
        /// every room type falls back to pattern 5.
        /// </summary>
        [DataMember]
        public List<THEventRoomPrice> thEventRoomPrice { get; set; }
    }

    [DataContract(Name = "THEventPointExchRoom", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Hotel")]
    public partial class THEventPointExchRoom
    {
        /// <summary>
        /// This links an event to one of its point exchange rules.
        /// </summary>
        [DataMember]
        public string _event_code { get; set; }

        [DataMember]
        public string _event_rule_code { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public int? _id { get; set; }
    }

    [DataContract(Name = "THEventMainByRoomType", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class THEventMainByRoomType
    {
        /// <summary>
        /// This wraps a THEventMain along with the room type and target it applies to.
        /// </summary>
        [DataMember]
        public string _archives_no { get; set; }

        [DataMember]
        public string _market_type { get; set; }

        [DataMember]
        public string _room_type_code { get; set; }

        [DataMember]
        public int? _standard_type { get; set; }

        [DataMember]
        public int? _target_type { get; set; }

        /// <summary>
        /// _thEventMain is null when the server omits it.
        /// </summary>
        [DataMember]
        public Model.HotelService.THEventMain _thEventMain { get; set; }
    }

    [DataContract(Name = "THEventPointExchRoomLog", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class THEventPointExchRoomLog
    {
        /// <summary>
        /// The counts here are short?, and they overflow past 32767 if computed in code.
        /// </summary>
        [DataMember]
        public string _acc_no { get; set; }

        [DataMember]
        public short? _check_in_type { get; set; }

        [DataMember]
        public short? _day_num { get; set; }

        [DataMember]
        public string _event_code { get; set; }

        [DataMember]
        public string _event_name { get; set; }

        [DataMember]
        public short? _exch_room_num { get; set; }

        [DataMember]
        public DateTime? _exch_time { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public string _hotel_name { get; set; }

        [DataMember]
        public DateTime? _in_time { get; set; }

        [DataMember]
        public string _operator { get; set; }

        [DataMember]
        public decimal? _room_price { get; set; }

        [DataMember]
        public string _room_type_code { get; set; }

        [DataMember]
        public string _room_type_title { get; set; }

        /// <summary>
        /// _use_points is int? and _room_price decimal?.
        /// </summary>
        [DataMember]
        public int? _use_points { get; set; }

        [DataMember]
        public string _vip_name { get; set; }
    }

    [DataContract(Name = "THEventRoomPrice", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Hotel")]
    public partial class THEventRoomPrice
    {
        [DataMember]
        public string _event_code { get; set; }

        /// <summary>
        /// _event_pattern is read by EventRoomPriceType, and null there becomes 5.
        /// </summary>
        [DataMember]
        public int? _event_pattern { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public string _id { get; set; }

        [DataMember]
        public string _room_type_code { get; set; }

        /// <summary>
        /// _value is read by EventRoomPriceType, and null there becomes 0.
        /// </summary>
        [DataMember]
        public decimal? _value { get; set; }
    }

    [DataContract(Name = "THHotel", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class THHotel
    {
        /// <summary>
        /// This hotel row carries the hotel's text fields and two images.
        /// </summary>
        [DataMember]
        public string _address { get; set; }

        /// <summary>
        /// _barcode_logo and _hotel_logo are raw bytes sent inline, so large images grow every
        /// hotel row that includes them.
        /// </summary>
        [DataMember]
        public byte[] _barcode_logo { get; set; }

        [DataMember]
        public int? _client_num { get; set; }

        [DataMember]
        public DateTime? _create_time { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public byte[] _hotel_logo { get; set; }

        [DataMember]
        public long? _id { get; set; }

        [DataMember]
        public string _link_code { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public string _regcode { get; set; }

        [DataMember]
        public string _reserve_tel { get; set; }

        [DataMember]
        public DateTime? _service_date { get; set; }

        [DataMember]
        public string _sms_sign { get; set; }

        [DataMember]
        public string _tel { get; set; }

        [DataMember]
        public DateTime? _use_date { get; set; }

        [DataMember]
        public string _version { get; set; }

        [DataMember]
        public string _version_type { get; set; }

        [DataMember]
        public string _zhhotelcode { get; set; }

        [DataMember]
        public string _fax { get; set; }

        [DataMember]
        public string _linkman { get; set; }

        [DataMember]
        public string _qlyhotelcode { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public string _web_addr { get; set; }
    }

    [DataContract(Name = "THInvoiceRecords", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class THInvoiceRecords
    {
        /// <summary>
        /// This invoice row is a flat contract. The amounts and tax are decimal?.
        /// </summary>
        [DataMember]
        public decimal? _consume_amount { get; set; }

        [DataMember]
        public string _guest_name { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public decimal? _invoice_amount { get; set; }

        [DataMember]
        public DateTime? _invoice_datetime { get; set; }

        [DataMember]
        public string _invoice_no { get; set; }

        [DataMember]
        public string _invoice_operator { get; set; }

        [DataMember]
        public string _invoice_remark { get; set; }

        [DataMember]
        public decimal? _invoice_tax { get; set; }

        [DataMember]
        public string _invoice_type { get; set; }

        [DataMember]
        public string _order_no { get; set; }

        [DataMember]
        public string _rela_code { get; set; }

        [DataMember]
        public string _room_no { get; set; }
    }

    [DataContract(Name = "THLink", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class THLink
    {
        /// <summary>
        /// This link row is a flat contract. The counts are int? and the dates DateTime?.
        /// </summary>
        [DataMember]
        public int? _hotel_num { get; set; }

        [DataMember]
        public int? _islink { get; set; }

        [DataMember]
        public string _link_code { get; set; }

        [DataMember]
        public string _link_name { get; set; }

        [DataMember]
        public DateTime? _server_due_time { get; set; }

        [DataMember]
        public int? _station_num { get; set; }

        [DataMember]
        public DateTime? _use_due_time { get; set; }

        [DataMember]
        public string _version { get; set; }

        [DataMember]
        public string _version_type { get; set; }

        [DataMember]
        public string _group_addr { get; set; }

        [DataMember]
        public string _group_introduce { get; set; }

        [DataMember]
        public string _group_reserve_tel { get; set; }

        [DataMember]
        public string _group_tel { get; set; }

        [DataMember]
        public int? _id { get; set; }

        [DataMember]
        public string _registercode { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public string _sina_weibo { get; set; }

        [DataMember]
        public string _tc_weibo { get; set; }

        [DataMember]
        public string _web_addr { get; set; }

        [DataMember]
        public string _weixin { get; set; }
    }

    [DataContract(Name = "THPrintHistory", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class THPrintHistory
    {
        /// <summary>
        /// This history row holds a bill number, a type, a hotel code and a time.
        /// </summary>
        [DataMember]
        public string _billno { get; set; }

        [DataMember]
        public string _billtype { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public DateTime? _print_time { get; set; }
    }

    [DataContract(Name = "THRole", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class THRole
    {
        /// <summary>
        /// _is_link_role is int? here but short? in THUserRole.
        /// </summary>
        [DataMember]
        public string _creater { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public string _id { get; set; }

        [DataMember]
        public int? _is_link_role { get; set; }

        [DataMember]
        public string _role_code { get; set; }

        [DataMember]
        public string _role_name { get; set; }
    }

    [DataContract(Name = "THRolePerm", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class THRolePerm
    {
        /// <summary>
        /// These are flat role-to-permission rows. _parent_code links each permission to its parent
        /// by code.
        /// </summary>
        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public string _id { get; set; }

        [DataMember]
        public string _parent_code { get; set; }

        [DataMember]
        public string _perm_code { get; set; }

        [DataMember]
        public string _perm_name { get; set; }

        [DataMember]
        public string _role_code { get; set; }

        [DataMember]
        public string _user_id { get; set; }
    }

    [DataContract(Name = "THSettlement", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class THSettlement
    {
        /// <summary>
        /// _ischarge, _isjf, _isrefund and _system_default are strings, not bools, so checks must
        /// compare text.
        /// </summary>
        [DataMember]
        public string _code { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public string _id { get; set; }

        [DataMember]
        public string _ischarge { get; set; }

        [DataMember]
        public string _isjf { get; set; }

        [DataMember]
        public string _isrefund { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public string _parent_code { get; set; }

        [DataMember]
        public string _system_default { get; set; }

        [DataMember]
        public string _type { get; set; }
    }

    [DataContract(Name = "THShift", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class THShift
    {
        /// <summary>
        /// Some shift amounts are plain decimals, such as _acc_bank_coll and _acc_cash_out, and
        /// read 0 when absent. The others are decimal? and read null, so each needs its own null
        /// handling.
        /// </summary>
        [DataMember]
        public decimal? _acc_alipay { get; set; }

        [DataMember]
        public decimal _acc_bank_coll { get; set; }

        [DataMember]
        public decimal _acc_bank_out { get; set; }

        [DataMember]
        public decimal? _acc_bank_sum { get; set; }

        [DataMember]
        public decimal? _acc_bed { get; set; }

        [DataMember]
        public decimal _acc_cash_coll { get; set; }

        [DataMember]
        public decimal _acc_cash_out { get; set; }

        [DataMember]
        public decimal? _acc_cash_sum { get; set; }

        [DataMember]
        public decimal? _acc_check { get; set; }

        [DataMember]
        public decimal? _acc_compensation { get; set; }

        [DataMember]
        public decimal? _acc_consump_other { get; set; }

        [DataMember]
        public decimal _acc_cy { get; set; }

        [DataMember]
        public decimal _acc_discount { get; set; }

        [DataMember]
        public decimal? _acc_free { get; set; }

        [DataMember]
        public decimal? _acc_full { get; set; }

        [DataMember]
        public decimal? _acc_group { get; set; }

        [DataMember]
        public decimal? _acc_gua_sum { get; set; }

        [DataMember]
        public decimal? _acc_half { get; set; }

        [DataMember]
        public decimal? _acc_hour { get; set; }

        [DataMember]
        public decimal? _acc_kl { get; set; }

        [DataMember]
        public decimal? _acc_medi { get; set; }

        [DataMember]
        public decimal? _acc_meet { get; set; }

        [DataMember]
        public decimal? _acc_member { get; set; }

        [DataMember]
        public decimal? _acc_member_pay { get; set; }

        [DataMember]
        public decimal? _acc_other { get; set; }

        [DataMember]
        public decimal? _acc_paid { get; set; }

        [DataMember]
        public decimal? _acc_phone { get; set; }

        [DataMember]
        public decimal? _acc_room_sum { get; set; }

        [DataMember]
        public decimal? _acc_securities { get; set; }

        [DataMember]
        public decimal? _acc_shop { get; set; }

        [DataMember]
        public decimal? _acc_shop_sum { get; set; }

        [DataMember]
        public decimal _acc_third_party { get; set; }

        [DataMember]
        public decimal? _acc_unit { get; set; }

        [DataMember]
        public decimal? _acc_wxinpay { get; set; }

        [DataMember]
        public decimal? _cash_alipay { get; set; }

        [DataMember]
        public decimal? _cash_bank_coll { get; set; }

        [DataMember]
        public decimal? _cash_bank_out { get; set; }

        [DataMember]
        public decimal? _cash_bank_sum { get; set; }

        [DataMember]
        public decimal? _cash_bed { get; set; }

        [DataMember]
        public decimal _cash_cash_coll { get; set; }

        [DataMember]
        public decimal _cash_cash_out { get; set; }

        [DataMember]
        public decimal? _cash_cash_sum { get; set; }

        [DataMember]
        public decimal? _cash_check { get; set; }

        [DataMember]
        public decimal? _cash_compensation { get; set; }

        [DataMember]
        public decimal? _cash_consump_other { get; set; }

        [DataMember]
        public decimal _cash_cy { get; set; }

        [DataMember]
        public decimal _cash_discount { get; set; }

        [DataMember]
        public decimal? _cash_free { get; set; }

        [DataMember]
        public decimal? _cash_full { get; set; }

        [DataMember]
        public decimal _cash_group { get; set; }

        [DataMember]
        public decimal? _cash_gua_sum { get; set; }

        [DataMember]
        public decimal? _cash_half { get; set; }

        [DataMember]
        public decimal? _cash_hour { get; set; }

        [DataMember]
        public decimal? _cash_kl { get; set; }

        [DataMember]
        public decimal? _cash_medi { get; set; }

        [DataMember]
        public decimal? _cash_meet { get; set; }

        [DataMember]
        public decimal? _cash_member { get; set; }

        [DataMember]
        public decimal? _cash_member_pay { get; set; }

        [DataMember]
        public decimal? _cash_member_pay_others { get; set; }

        [DataMember]
        public decimal? _cash_other { get; set; }

        [DataMember]
        public decimal? _cash_paid { get; set; }

        [DataMember]
        public decimal? _cash_phone { get; set; }

        [DataMember]
        public decimal? _cash_room_sum { get; set; }

        [DataMember]
        public decimal? _cash_securities { get; set; }

        [DataMember]
        public decimal? _cash_shop { get; set; }

        [DataMember]
        public decimal? _cash_shop_sum { get; set; }

        [DataMember]
        public decimal? _cash_third_party { get; set; }

        [DataMember]
        public decimal? _cash_unit { get; set; }

        [DataMember]
        public decimal? _cash_wxinpay { get; set; }

        /// <summary>
        /// _creator and _no are strings, and _starttime and _endtime are DateTime?.
        /// </summary>
        [DataMember]
        public string _creator { get; set; }

        [DataMember]
        public DateTime? _endtime { get; set; }

        [DataMember]
        public decimal? _handin_ali { get; set; }

        [DataMember]
        public decimal? _handin_bank { get; set; }

        [DataMember]
        public decimal? _handin_cash { get; set; }

        [DataMember]
        public decimal? _handin_wxin { get; set; }

        [DataMember]
        public string _hotelcode { get; set; }

        [DataMember]
        public string _id { get; set; }

        [DataMember]
        public decimal _memberpay_ali { get; set; }

        [DataMember]
        public decimal? _memberpay_bank { get; set; }

        [DataMember]
        public decimal? _memberpay_cash { get; set; }

        [DataMember]
        public decimal? _memberpay_others { get; set; }

        [DataMember]
        public decimal? _memberpay_present { get; set; }

        [DataMember]
        public decimal _memberpay_w_xin { get; set; }

        [DataMember]
        public string _no { get; set; }

        [DataMember]
        public decimal? _pre_authorization { get; set; }

        [DataMember]
        public decimal? _s_nextshift_bank { get; set; }

        [DataMember]
        public decimal? _s_nextshift_cash { get; set; }

        [DataMember]
        public decimal? _s_onshift_bank { get; set; }

        [DataMember]
        public decimal? _s_onshift_cash { get; set; }

        [DataMember]
        public decimal? _s_shift_bank { get; set; }

        [DataMember]
        public decimal? _s_shift_cash { get; set; }

        [DataMember]
        public decimal? _s_shift_deduction { get; set; }

        [DataMember]
        public decimal? _s_shift_total { get; set; }

        [DataMember]
        public DateTime? _starttime { get; set; }

        /// <summary>
        /// _WhereBeginTime and _WhereEndTime keep their own casing as wire names.
        /// </summary>
        [DataMember]
        public DateTime? _WhereBeginTime { get; set; }

        [DataMember]
        public DateTime? _WhereEndTime { get; set; }

        /// <summary>
        /// _whether is an int? flag.
        /// </summary>
        [DataMember]
        public int? _whether { get; set; }

        [DataMember]
        public decimal? _y_nextshift_bank { get; set; }

        [DataMember]
        public decimal? _y_nextshift_cash { get; set; }

        [DataMember]
        public decimal? _y_onshift_bank { get; set; }

        [DataMember]
        public decimal? _y_onshift_cash { get; set; }

        [DataMember]
        public decimal? _y_shift_bank { get; set; }

        [DataMember]
        public decimal? _y_shift_cash { get; set; }

        [DataMember]
        public decimal? _y_shift_deduction { get; set; }

        [DataMember]
        public decimal? _y_shift_total { get; set; }
    }

    [DataContract(Name = "THStandard", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class THStandard
    {
        /// <summary>
        /// These are room charging standards. Lengths are int?, times DateTime?, and modes strings.
        /// </summary>
        [DataMember]
        public string _charge_way { get; set; }

        [DataMember]
        public string _creater { get; set; }

        [DataMember]
        public int? _day_full_time { get; set; }

        [DataMember]
        public int? _day_half_time { get; set; }

        [DataMember]
        public int? _first_confirm_full_length { get; set; }

        [DataMember]
        public string _first_confirm_full_mode { get; set; }

        [DataMember]
        public DateTime? _first_confirm_full_time { get; set; }

        [DataMember]
        public int? _full_length { get; set; }

        [DataMember]
        public string _full_model { get; set; }

        [DataMember]
        public DateTime? _full_time { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public string _id { get; set; }

        [DataMember]
        public int? _is_top_flag { get; set; }

        [DataMember]
        public string _out_room_model { get; set; }

        [DataMember]
        public DateTime? _out_time { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public int? _second_confirm_full_length { get; set; }

        [DataMember]
        public string _second_confirm_full_mode { get; set; }

        [DataMember]
        public DateTime? _second_confirm_full_time { get; set; }

        [DataMember]
        public string _standard_code { get; set; }

        [DataMember]
        public string _standard_name { get; set; }

        /// <summary>
        /// _start_time is an int? here, not a DateTime.
        /// </summary>
        [DataMember]
        public int? _start_time { get; set; }
    }

    [DataContract(Name = "THSysConfig", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class THSysConfig
    {
        /// <summary>
        /// _value is a string whatever it represents, so readers parse it.
        /// </summary>
        [DataMember]
        public string _code { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public int? _is_link { get; set; }

        [DataMember]
        public string _is_visible { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public string _value { get; set; }
    }

    [DataContract(Name = "THSysConstant", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class THSysConstant : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// These three private fields are never serialized themselves. The [DataMember] properties
        /// write through them, so deserialization runs the setters, but nobody is subscribed yet
        /// and no event fires.
        /// </summary>
        private int? can_mod;
        private string first_value;
        private string second_value;

        /// <summary>Whether the value may be changed; a change is announced to the screen.</summary>
        [DataMember]
        public int? _can_mod
        {
            get { return can_mod; }
            // The value is stored before the name is passed on, so a handler reading _can_mod sees
            // the new value.
            set { can_mod = value; OnPropertyChanged("_can_mod"); }
        }

        [DataMember]
        public string _code { get; set; }

        [DataMember]
        public string _control_type { get; set; }

        /// <summary>The parameter's value; a change is announced to the screen.</summary>
        [DataMember]
        public string _first_value
        {
            get { return first_value; }
            // The notice fires on every set, even when the value has not changed.
            set { first_value = value; OnPropertyChanged("_first_value"); }
        }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public int? _isLink { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public int? _parent_tab { get; set; }

        [DataMember]
        public string _remark { get; set; }

        /// <summary>The parameter's second value (a note or a second setting); a change is announced to the screen.</summary>
        [DataMember]
        public string _second_value
        {
            get { return second_value; }
            // The name passed is the property name itself, so bindings must use _second_value.
            set { second_value = value; OnPropertyChanged("_second_value"); }
        }

        [DataMember]
        public int? _sort { get; set; }

        [DataMember]
        public string _type { get; set; }

        /// <summary>
        /// This event is raised only by the three properties above. The other members change
        /// silently.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string name)
        {
            // Copying the handler first means a subscriber leaving between the check and the call
            // cannot cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }
    }

    [DataContract(Name = "THUnitAccount", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class THUnitAccount
    {
        /// <summary>
        /// This unit account row is flat. _money_type, _transaction_mode and the other codes are
        /// int?.
        /// </summary>
        [DataMember]
        public int? _money_type { get; set; }

        [DataMember]
        public int? _transaction_mode { get; set; }

        [DataMember]
        public string _acc_attr { get; set; }

        [DataMember]
        public string _account_book_code { get; set; }

        [DataMember]
        public string _business_detail { get; set; }

        [DataMember]
        public string _business_type { get; set; }

        [DataMember]
        public string _card_no { get; set; }

        [DataMember]
        public int? _cash_code { get; set; }

        [DataMember]
        public string _class_no { get; set; }

        [DataMember]
        public string _creater { get; set; }

        [DataMember]
        public string _custom_acc { get; set; }

        [DataMember]
        public string _custom_name { get; set; }

        [DataMember]
        public int? _custom_type { get; set; }

        [DataMember]
        public string _flag { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public long? _id { get; set; }

        [DataMember]
        public string _info { get; set; }

        [DataMember]
        public string _is_ref { get; set; }

        [DataMember]
        public int? _is_settle { get; set; }

        /// <summary>
        /// _money and _value are separate decimal? members.
        /// </summary>
        [DataMember]
        public decimal? _money { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public string _order_no { get; set; }

        [DataMember]
        public string _payment_type { get; set; }

        [DataMember]
        public string _receivables_type { get; set; }

        [DataMember]
        public int? _red { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public long? _rich_id { get; set; }

        [DataMember]
        public DateTime? _settle_time { get; set; }

        [DataMember]
        public string _source { get; set; }

        [DataMember]
        public string _third { get; set; }

        /// <summary>
        /// _time, _time_begin and _time_end are independent DateTime? values.
        /// </summary>
        [DataMember]
        public DateTime? _time { get; set; }

        [DataMember]
        public DateTime? _time_begin { get; set; }

        [DataMember]
        public DateTime? _time_end { get; set; }

        [DataMember]
        public decimal? _value { get; set; }

        [DataMember]
        public string _voucher_no { get; set; }

        [DataMember]
        public string _hotel_name { get; set; }

        [DataMember]
        public int? _accounts_type { get; set; }

    }

    [DataContract(Name = "THUser", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class THUser
    {
        /// <summary>
        /// This user row nests arrays of hotels, links and role permissions.
        /// </summary>
        [DataMember]
        public short? _allow_manual_price { get; set; }

        [DataMember]
        public string _birthday { get; set; }

        [DataMember]
        public string _dept_code { get; set; }

        /// <summary>
        /// _discount_lower_limit is a float?, not a decimal.
        /// </summary>
        [DataMember]
        public float? _discount_lower_limit { get; set; }

        [DataMember]
        public string _empl_no { get; set; }

        [DataMember]
        public string _fingerprint { get; set; }

        [DataMember]
        public int? _forbidden { get; set; }

        /// <summary>
        /// _hHotels, _hLinks and _rolePerms are arrays. Each is null when absent.
        /// </summary>
        [DataMember]
        public Model.HotelService.THHotel[] _hHotels { get; set; }

        [DataMember]
        public THLink[] _hLinks { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public long? _id { get; set; }

        [DataMember]
        public string _ip { get; set; }

        [DataMember]
        public int? _isLink { get; set; }

        [DataMember]
        public string _link_code { get; set; }

        [DataMember]
        public string _loginTime { get; set; }

        [DataMember]
        public string _mobile { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public string _password { get; set; }

        [DataMember]
        public string _position_id { get; set; }

        [DataMember]
        public string _qly_hotel_code { get; set; }

        [DataMember]
        public string _qq { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public string _result { get; set; }

        [DataMember]
        public THRolePerm[] _rolePerms { get; set; }

        [DataMember]
        public int? _salesman { get; set; }

        /// <summary>
        /// _sessionInvalidTime is a long? number, not a DateTime.
        /// </summary>
        [DataMember]
        public long? _sessionInvalidTime { get; set; }

        [DataMember]
        public short? _sex { get; set; }

        [DataMember]
        public string _user_id { get; set; }

        [DataMember]
        public string _weixin { get; set; }

        [DataMember]
        public DateTime? _create_time { get; set; }
    }

    [DataContract(Name = "THUserRole", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class THUserRole
    {
        /// <summary>
        /// _is_link_role is short? here.
        /// </summary>
        [DataMember]
        public string _creater { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public string _id { get; set; }

        [DataMember]
        public short? _is_link_role { get; set; }

        [DataMember]
        public string _role_code { get; set; }

        [DataMember]
        public string _user_id { get; set; }
    }

    [DataContract(Name = "TMActivities", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Member")]
    public partial class TMActivities
    {
        /// <summary>
        /// This activity row is flat. _card_typeid is long? and _id int?.
        /// </summary>
        [DataMember]
        public string _activities_name { get; set; }

        [DataMember]
        public int? _activity_type { get; set; }

        [DataMember]
        public DateTime? _begin_time { get; set; }

        [DataMember]
        public long? _card_typeid { get; set; }

        [DataMember]
        public DateTime? _end_time { get; set; }

        [DataMember]
        public int? _flag { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public int? _id { get; set; }

        [DataMember]
        public DateTime? _last_mod_time { get; set; }

        [DataMember]
        public string _operator { get; set; }

        [DataMember]
        public DateTime? _query_date { get; set; }

        /// <summary>
        /// PropertyChanged here is a plain string property, not an event, and it has no
        /// [DataMember].
        /// </summary>
        public string PropertyChanged { get; set; }
    }

    [DataContract(Name = "TMChangeCardLog", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Member")]
    public partial class TMChangeCardLog
    {
        /// <summary>
        /// This card change log is flat. _memberId is long?.
        /// </summary>
        [DataMember]
        public DateTime? _change_time { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public long? _memberId { get; set; }

        [DataMember]
        public string _new_card_no { get; set; }

        [DataMember]
        public string _old_card_no { get; set; }

        [DataMember]
        public string _operator { get; set; }

        [DataMember]
        public string _remark { get; set; }
    }

    [DataContract(Name = "TMPointExchangeLog", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Member")]
    public partial class TMPointExchangeLog
    {
        /// <summary>
        /// The member names are camelCase, such as _cardNumber, and these spellings are the wire
        /// names.
        /// </summary>
        [DataMember]
        public string _cardNumber { get; set; }

        [DataMember]
        public DateTime? _exchangeTime { get; set; }

        [DataMember]
        public string _exchangeType { get; set; }

        [DataMember]
        public string _giftVoucher { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public string _id { get; set; }

        [DataMember]
        public long? _memberId { get; set; }

        /// <summary>
        /// _money is int? here, while the other logs use decimal?.
        /// </summary>
        [DataMember]
        public int? _money { get; set; }

        [DataMember]
        public string _operator { get; set; }

        [DataMember]
        public int? _usePoint { get; set; }
    }

    [DataContract(Name = "TMPointLog", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Member")]
    public partial class TMPointLog
    {
        /// <summary>
        /// The point log has _point as int? and _money as decimal?.
        /// </summary>
        [DataMember]
        public string _cardNumber { get; set; }

        [DataMember]
        public DateTime? _checkInTime { get; set; }

        [DataMember]
        public DateTime? _checkOutTime { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public long? _memberId { get; set; }

        [DataMember]
        public decimal? _money { get; set; }

        [DataMember]
        public DateTime? _operateTime { get; set; }

        [DataMember]
        public string _operator { get; set; }

        [DataMember]
        public string _order_no { get; set; }

        [DataMember]
        public int? _point { get; set; }

        [DataMember]
        public int? _pointType { get; set; }

        [DataMember]
        public decimal? _price { get; set; }

        [DataMember]
        public string _price_plan_code { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public string _room_no { get; set; }
    }

    [DataContract(Name = "TMPromotionLog", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Member")]
    public partial class TMPromotionLog
    {
        /// <summary>
        /// The promotion log holds the old and new card types as strings.
        /// </summary>
        [DataMember]
        public string _cardNumber { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public long? _memberId { get; set; }

        [DataMember]
        public string _newCardType { get; set; }

        [DataMember]
        public string _oldCardType { get; set; }

        [DataMember]
        public string _operator { get; set; }

        [DataMember]
        public DateTime? _promotionTime { get; set; }
    }

    [DataContract(Name = "TMPromotionrule", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class TMPromotionrule
    {
        /// <summary>
        /// Unlike MPromotionrule, this includes _operater.
        /// </summary>
        [DataMember]
        public int? _deductpoint { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public string _id { get; set; }

        [DataMember]
        public int? _needpoint { get; set; }

        [DataMember]
        public string _newtypecode { get; set; }

        [DataMember]
        public string _oldtypecode { get; set; }

        [DataMember]
        public string _operater { get; set; }

        [DataMember]
        public string _remark { get; set; }
    }

    [DataContract(Name = "TMemberCardConsume", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Member")]
    public partial class TMemberCardConsume
    {
        /// <summary>
        /// _flag and _is_be_invoice are bool?, so they can be true, false or null.
        /// </summary>
        [DataMember]
        public string _card_no { get; set; }

        [DataMember]
        public DateTime? _check_in_time { get; set; }

        [DataMember]
        public string _consume_name { get; set; }

        [DataMember]
        public DateTime? _consume_time { get; set; }

        [DataMember]
        public string _creater { get; set; }

        [DataMember]
        public bool? _flag { get; set; }

        [DataMember]
        public string _hotel_name { get; set; }

        [DataMember]
        public bool? _is_be_invoice { get; set; }

        [DataMember]
        public string _member_name { get; set; }

        [DataMember]
        public string _member_type_code { get; set; }

        [DataMember]
        public decimal? _money { get; set; }

        [DataMember]
        public string _order_no { get; set; }

        [DataMember]
        public DateTime? _out_time { get; set; }

        [DataMember]
        public string _project_name { get; set; }

        /// <summary>
        /// _red is short? here, while the accounts tables use int?.
        /// </summary>
        [DataMember]
        public short? _red { get; set; }

        [DataMember]
        public string _room_no { get; set; }
    }

    [DataContract(Name = "TRAnomaly", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Room")]
    public partial class TRAnomaly
    {
        /// <summary>
        /// The old and new prices are strings here.
        /// </summary>
        [DataMember]
        public string _anomalytypecode { get; set; }

        [DataMember]
        public DateTime? _createtime { get; set; }

        [DataMember]
        public string _employee { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public string _id { get; set; }

        [DataMember]
        public string _newprice { get; set; }

        [DataMember]
        public string _newpriceplan { get; set; }

        [DataMember]
        public string _newroom { get; set; }

        [DataMember]
        public string _oldprice { get; set; }

        [DataMember]
        public string _oldpriceplan { get; set; }

        [DataMember]
        public string _oldroom { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public string _roomcode { get; set; }
    }

    [DataContract(Name = "TRGlobalLockPara", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Room")]
    public partial class TRGlobalLockPara
    {
        /// <summary>
        /// The lock numbers are all held as strings.
        /// </summary>
        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public string _interface_code { get; set; }

        [DataMember]
        public string _lock_card_no { get; set; }

        [DataMember]
        public string _lock_max_sequential_no { get; set; }

        [DataMember]
        public string _lock_max_serial_no { get; set; }

        [DataMember]
        public string _lock_sequential_no { get; set; }

        [DataMember]
        public string _lock_serial_no { get; set; }
    }

    [DataContract(Name = "TRLockRecord", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Room")]
    public partial class TRLockRecord
    {
        /// <summary>
        /// The card record times are DateTime?.
        /// </summary>
        [DataMember]
        public string _card_data { get; set; }

        [DataMember]
        public string _card_info { get; set; }

        [DataMember]
        public DateTime? _end_time { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public string _operator { get; set; }

        [DataMember]
        public string _order_no { get; set; }

        [DataMember]
        public string _room_code { get; set; }

        [DataMember]
        public string _room_no { get; set; }

        [DataMember]
        public DateTime? _start_time { get; set; }
    }

    [DataContract(Name = "TUBreakfastVoucher", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.User")]
    public partial class TUBreakfastVoucher
    {
        /// <summary>
        /// _shif_no and _shiftno are separate members with separate wire names.
        /// </summary>
        [DataMember]
        public string _breakfastNo { get; set; }

        [DataMember]
        public string _creater { get; set; }

        [DataMember]
        public DateTime? _createTime { get; set; }

        [DataMember]
        public string _hotelCode { get; set; }

        [DataMember]
        public string _id { get; set; }

        [DataMember]
        public int? _num { get; set; }

        [DataMember]
        public string _orderNo { get; set; }

        [DataMember]
        public decimal? _price { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public string _roomNo { get; set; }

        [DataMember]
        public decimal? _room_price { get; set; }

        [DataMember]
        public string _shif_no { get; set; }

        [DataMember]
        public string _standard_name { get; set; }

        [DataMember]
        public string _state { get; set; }

        [DataMember]
        public int? _type { get; set; }

        /// <summary>
        /// _valid_date, _valid_date1 and _valid_date2 are three independent DateTime? values.
        /// </summary>
        [DataMember]
        public DateTime? _valid_date { get; set; }

        [DataMember]
        public DateTime? _valid_date2 { get; set; }

        [DataMember]
        public DateTime? _valid_date1 { get; set; }

        [DataMember]
        public string _shiftno { get; set; }
    }

    [DataContract(Name = "TUCheckIn", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.User")]
    public partial class TUCheckIn
    {
        /// <summary>
        /// The serializer does not run constructors or initializers on received objects. These
        /// defaults apply only to objects made with new; a member missing from the wire stays null.
        /// </summary>
        [DataMember]
        public Model.RoomService.TRRoom _trRoomField { get; set; } = new Model.RoomService.TRRoom();

        [DataMember]
        public Model.UserService.TUGuest _tuGestField { get; set; } = new Model.UserService.TUGuest();

        [DataMember]
        public Model.UserService.TUOrder _tuOrderField { get; set; } = new Model.UserService.TUOrder();

        /// <summary>
        /// A new TUCheckIn starts with an empty array of companions, but a received one has null
        /// when the server sends none.
        /// </summary>
        [DataMember]
        public Model.UserService.TUGuest[] _Tutogethers { get; set; } = new Model.UserService.TUGuest[0];
    }

    [DataContract(Name = "TULeaseManger", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.User")]
    public partial class TULeaseManger
    {
        /// <summary>
        /// This holds four strings and no wrappers.
        /// </summary>
        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public string _id { get; set; }

        [DataMember]
        public string _items_code { get; set; }

        [DataMember]
        public string _title { get; set; }
    }

    [DataContract(Name = "TUMedRakeBack", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.User")]
    public partial class TUMedRakeBack
    {
        /// <summary>
        /// The rate members are decimal?; _id is int?.
        /// </summary>
        [DataMember]
        public decimal? _add_top_money { get; set; }

        [DataMember]
        public decimal? _add_unit_time_price { get; set; }

        [DataMember]
        public decimal? _first_deposit { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public int? _id { get; set; }

        [DataMember]
        public DateTime? _last_mod_time { get; set; }

        [DataMember]
        public string _medi_code { get; set; }

        [DataMember]
        public decimal? _room_price { get; set; }

        [DataMember]
        public string _room_type_code { get; set; }

        [DataMember]
        public decimal? _start_price { get; set; }
    }

    [DataContract(Name = "TUProtocolPrice", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.User")]
    public partial class TUProtocolPrice
    {
        /// <summary>
        /// Same shape as TUMedRakeBack, keyed by _archives_no instead of _medi_code.
        /// </summary>
        [DataMember]
        public decimal? _add_top_money { get; set; }

        [DataMember]
        public decimal? _add_unit_time_price { get; set; }

        [DataMember]
        public string _archives_no { get; set; }

        [DataMember]
        public decimal? _first_deposit { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public int? _id { get; set; }

        [DataMember]
        public DateTime? _last_mod_time { get; set; }

        [DataMember]
        public decimal? _price { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public string _room_type_code { get; set; }

        [DataMember]
        public decimal? _start_price { get; set; }
    }

    [DataContract(Name = "TURoomPrice", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.User")]
    public partial class TURoomPrice
    {
        /// <summary>
        /// _breakfast_num is int?, and the prices are decimal?.
        /// </summary>
        [DataMember]
        public decimal? _add_top_money { get; set; }

        [DataMember]
        public decimal? _add_unit_time_price { get; set; }

        [DataMember]
        public int? _breakfast_num { get; set; }

        [DataMember]
        public decimal? _discount_price { get; set; }

        [DataMember]
        public decimal? _first_deposit { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public long? _id { get; set; }

        [DataMember]
        public DateTime? _last_mod_time { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public string _roomtype_code { get; set; }

        [DataMember]
        public decimal? _start_price { get; set; }

        [DataMember]
        public string _type_code { get; set; }
    }

    public partial class TUTeamModel
    {
        /// <summary>
        /// This is a plain client model with no contract. Its in and out times are DateTime?.
        /// </summary>
        public string _rela_code { get; set; }

        public string _standard { get; set; }

        public string _standard_type { get; set; }

        public string _market_type { get; set; }

        public string _team_name { get; set; }

        public string _name { get; set; }

        public string _mobile { get; set; }

        /// <summary>
        /// male_name has no leading underscore, unlike the other members.
        /// </summary>
        public string male_name { get; set; }

        public DateTime? _in_time { get; set; }

        public DateTime? _out_time { get; set; }
    }

    [DataContract(Name = "TWGoodsOut", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Depot")]
    public partial class TWGoodsOut
    {
        /// <summary>
        /// _state and _module_code are int? codes, and _related_no is long?.
        /// </summary>
        [DataMember]
        public int? _module_code { get; set; }

        [DataMember]
        public long? _related_no { get; set; }

        [DataMember]
        public int? _state { get; set; }

        [DataMember]
        public string _creater { get; set; }

        [DataMember]
        public string _dept_code { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public int? _id { get; set; }

        [DataMember]
        public string _isChanged { get; set; }

        [DataMember]
        public string _isDeleted { get; set; }

        [DataMember]
        public string _operator { get; set; }

        [DataMember]
        public string _out_code { get; set; }

        /// <summary>
        /// _out_price is a plain decimal and reads 0 when absent, while _rebate is nullable.
        /// </summary>
        [DataMember]
        public decimal _out_price { get; set; }

        [DataMember]
        public DateTime? _out_time { get; set; }

        [DataMember]
        public string _out_type { get; set; }

        [DataMember]
        public string _out_warehouse_code { get; set; }

        [DataMember]
        public decimal? _rebate { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public string _supplier_code { get; set; }
    }

    [DataContract(Name = "TWGoodsOutDetail", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Depot")]
    public partial class TWGoodsOutDetail
    {
        /// <summary>
        /// This detail row links to its header by _out_code.
        /// </summary>
        [DataMember]
        public string _goods_code { get; set; }

        [DataMember]
        public decimal? _goods_num { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public int? _id { get; set; }

        [DataMember]
        public string _isChanged { get; set; }

        [DataMember]
        public string _out_code { get; set; }

        [DataMember]
        public decimal? _out_money { get; set; }

        /// <summary>
        /// _out_num is a double? while _goods_num is decimal?, so the two quantities differ in
        /// type.
        /// </summary>
        [DataMember]
        public double? _out_num { get; set; }

        [DataMember]
        public decimal? _out_price { get; set; }

        [DataMember]
        public string _related_detail_no { get; set; }
    }

    [DataContract(Name = "TWSupplierSchedule", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Depot")]
    public partial class TWSupplierSchedule
    {
        /// <summary>
        /// The supplier balances are all decimal?.
        /// </summary>
        [DataMember]
        public DateTime? _create_time { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public decimal? _initial_amount { get; set; }

        [DataMember]
        public decimal? _initial_balance { get; set; }

        [DataMember]
        public string _initial_id { get; set; }

        [DataMember]
        public decimal? _payment_amount { get; set; }

        [DataMember]
        public decimal? _purchase_amount { get; set; }

        [DataMember]
        public decimal? _return_amount { get; set; }

        [DataMember]
        public string _supplier_code { get; set; }

        [DataMember]
        public decimal? _supplier_refund { get; set; }
    }

    [DataContract(Name = "TeamSummarizingPrintModelS", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Hotel.PrintModel")]
    public partial class TeamSummarizingPrintModelS : Model.HotelService.BasePrintModelS
    {
        /// <summary>
        /// None of these members has [DataMember], so only the inherited base members cross the
        /// wire, and client code fills all of these.
        /// </summary>
        public string Address { get; set; }

        public string Arrival { get; set; }

        public string AvailablePoints { get; set; }

        public string BillNo { get; set; }

        /// <summary>
        /// BillTime is a plain DateTime, so when unset it holds DateTime.MinValue.
        /// </summary>
        public DateTime BillTime { get; set; }

        public string BookTel { get; set; }

        public string CardID { get; set; }

        public string CardType { get; set; }

        public string Cashier { get; set; }

        public string Company { get; set; }

        /// <summary>
        /// ConsumeList is a plain array with no copying.
        /// </summary>
        public Model.HotelService.BillInfoS[] ConsumeList { get; set; }

        public string Customer { get; set; }

        /// <summary>
        /// This DataID hides the base property rather than overriding it.
        /// </summary>
        public string[] DataID { get; set; }

        public string Departure { get; set; }

        public string Deposit { get; set; }

        public string GuaMoney { get; set; }

        public string Invoice { get; set; }

        public string Mediation { get; set; }

        public string OrderSocuce { get; set; }

        public string OtherMoney { get; set; }

        public string OtherTotal { get; set; }

        public string OutMoney { get; set; }

        public string PublicPay { get; set; }

        public string RoomCount { get; set; }

        public string RoomMoney { get; set; }

        public string RoomNoList { get; set; }

        public string Roomprice { get; set; }

        public string TeamName { get; set; }

        public string TotalConsumption { get; set; }

        public string TotalReceipts { get; set; }

        public string VipCardBalance { get; set; }
    }

    public partial class TogetherModel
    {
        /// <summary>
        /// CertModelList starts empty, while CertModel, Together and TuGuest start null.
        /// </summary>
        public CertModel CertModel { get; set; }

        public List<CertModel> CertModelList { get; set; } = new List<CertModel>();

        /// <summary>
        /// IsSave starts false.
        /// </summary>
        public bool IsSave { get; set; }

        public Model.UserService.TUTogether Together { get; set; }

        public Model.UserService.TUGuest TuGuest { get; set; }
    }

    [DataContract(Name = "UnitBillSummary", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class UnitBillSummary
    {
        /// <summary>
        /// _order_count is int? and _room_nights double?.
        /// </summary>
        [DataMember]
        public string _custom_acc_no { get; set; }

        [DataMember]
        public string _custom_acc { get; set; }

        [DataMember]
        public string _custom_name { get; set; }

        [DataMember]
        public int? _order_count { get; set; }

        [DataMember]
        public decimal? _money { get; set; }

        [DataMember]
        public double? _room_nights { get; set; }
    }

    [DataContract(Name = "UnitConsumeSummary", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class UnitConsumeSummary
    {
        /// <summary>
        /// The consume, settle, advance and balance amounts are decimal?. Nothing here enforces any
        /// sum between them.
        /// </summary>
        [DataMember]
        public string _id { get; set; }

        [DataMember]
        public string _custom_acc { get; set; }

        [DataMember]
        public string _custom_name { get; set; }

        [DataMember]
        public decimal? _consume { get; set; }

        [DataMember]
        public decimal? _settle { get; set; }

        [DataMember]
        public decimal? _advance { get; set; }

        [DataMember]
        public decimal? _balance { get; set; }
    }

    [DataContract(Name = "VipRechargePrintModelS", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Hotel.PrintModel")]
    public partial class VipRechargePrintModelS : Model.HotelService.BasePrintModelS
    {
        /// <summary>
        /// The recharge print fields are strings, and some have wrappers.
        /// </summary>
        [DataMember]
        public string _balance { get; set; }

        [DataMember]
        public string _card_id { get; set; }

        [DataMember]
        public string _cashier { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public string _recharge_time { get; set; }

        public string Balance
        {
            get { return _balance; }
            set { _balance = value; }
        }

        public string Cashier
        {
            get { return _cashier; }
            set { _cashier = value; }
        }

        /// <summary>
        /// This DataID hides the base property rather than overriding it.
        /// </summary>
        public string[] DataID { get; set; }

        /// <summary>
        /// GiveAmount, PayName and RechargeAmount are client-only.
        /// </summary>
        public string GiveAmount { get; set; }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string PayName { get; set; }

        public string RechargeAmount { get; set; }

        public string RechargeTime
        {
            get { return _recharge_time; }
            set { _recharge_time = value; }
        }

        public string TransactionId { get; set; }

        /// <summary>
        /// Visible by default.
        /// </summary>
        public System.Windows.Visibility TransactionVisibility { get; set; }
    }

    [DataContract(Name = "VipRegistrationPrintModelS", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Hotel.PrintModel")]
    public partial class VipRegistrationPrintModelS : Model.HotelService.BasePrintModelS
    {
        /// <summary>
        /// The registration print fields are strings.
        /// </summary>
        [DataMember]
        public string _address { get; set; }

        [DataMember]
        public string _card_id { get; set; }

        [DataMember]
        public string _card_type { get; set; }

        [DataMember]
        public string _id_no { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public string _operator { get; set; }

        [DataMember]
        public string _phone { get; set; }

        [DataMember]
        public string _registration_date { get; set; }

        [DataMember]
        public string _remark { get; set; }

        /// <summary>
        /// This DataID hides the base property rather than overriding it.
        /// </summary>
        public string[] DataID { get; set; }
    }

    public partial class WGoodsCategory
    {
    }

    public partial class WSupplier
    {
    }

    [DataContract(Name = "XiezhuSystem", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Common")]
    public partial class XiezhuSystem
    {
        /// <summary>
        /// These members have no underscore, and the property names are the wire names. Every value
        /// is a string, IsOpen included.
        /// </summary>
        [DataMember]
        public string HotelCode { get; set; }

        [DataMember]
        public string IsOpen { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public string TypeName { get; set; }

        [DataMember]
        public string Url { get; set; }

        [DataMember]
        public string Username { get; set; }
    }

    public partial class uMedRakeBackModel
    {
        /// <summary>
        /// This pairs a room type title with its row.
        /// </summary>
        public string _room_type_tile { get; set; }

        public Model.HotelService.TUMedRakeBack _uMedRakeBack { get; set; }
    }

    public partial class uProtocolPriceModel
    {
        /// <summary>
        /// This pairs a room type title with its row.
        /// </summary>
        public string _room_type_tile { get; set; }

        public Model.HotelService.TUProtocolPrice _uProtocolPrice { get; set; }
    }

    [DataContract(Name = "Ipaddress", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.ApiPolice")]
    public partial class Ipaddress
    {
        /// <summary>
        /// _display and _ipaddress travel together. ApiPoliceType holds one of these, which is null
        /// when absent.
        /// </summary>
        [DataMember]
        public string _display { get; set; }

        [DataMember]
        public string _ipaddress { get; set; }
    }

    [DataContract(Name = "Pamram5", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.ApiPolice")]
    public partial class Pamram5
    {
        /// <summary>
        /// The same display and value pair shape as Ipaddress.
        /// </summary>
        [DataMember]
        public string _display { get; set; }

        [DataMember]
        public string _pamram5 { get; set; }
    }

    [DataContract(Name = "HotelId", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.ApiPolice")]
    public partial class HotelId
    {
        /// <summary>
        /// The same pair shape, holding the hotel id as a string.
        /// </summary>
        [DataMember]
        public string _display { get; set; }

        [DataMember]
        public string _hotel_id { get; set; }
    }

    [DataContract(Name = "Pamram1", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.ApiPolice")]
    public partial class Pamram1
    {
        /// <summary>
        /// The same pair shape as the other settings.
        /// </summary>
        [DataMember]
        public string _display { get; set; }

        [DataMember]
        public string _pamram1 { get; set; }
    }

    [DataContract(Name = "Pamram7", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.ApiPolice")]
    public partial class Pamram7
    {
        [DataMember]
        public string _display { get; set; }

        [DataMember]
        public string _pamram7 { get; set; }
    }

    [DataContract(Name = "Pamram2", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.ApiPolice")]
    public partial class Pamram2
    {
        [DataMember]
        public string _display { get; set; }

        [DataMember]
        public string _pamram2 { get; set; }
    }

    [DataContract(Name = "Port", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.ApiPolice")]
    public partial class Port
    {
        /// <summary>
        /// The port value is a string.
        /// </summary>
        [DataMember]
        public string _display { get; set; }

        [DataMember]
        public string _port { get; set; }
    }

    [DataContract(Name = "Pamram4", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.ApiPolice")]
    public partial class Pamram4
    {
        [DataMember]
        public string _display { get; set; }

        [DataMember]
        public string _pamram4 { get; set; }
    }

    [DataContract(Name = "Pamram6", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.ApiPolice")]
    public partial class Pamram6
    {
        [DataMember]
        public string _display { get; set; }

        [DataMember]
        public string _pamram6 { get; set; }
    }

    [DataContract(Name = "Pamram3", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.ApiPolice")]
    public partial class Pamram3
    {
        [DataMember]
        public string _display { get; set; }

        [DataMember]
        public string _pamram3 { get; set; }
    }

    [DataContract(Name = "GerneralResultInfo", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Hotel.PrintModel")]
    public partial class GerneralResultInfo
    {
        /// <summary>
        /// This holds one string member.
        /// </summary>
        [DataMember]
        public string _current { get; set; }
    }

    [DataContract(Name = "PrintModelS", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Hotel.PrintModel")]
    public partial class PrintModelS
    {
        /// <summary>
        /// _good_list holds further PrintModelS objects, so a print model can nest others of its
        /// own type.
        /// </summary>
        [DataMember]
        public List<PrintModelS> _good_list { get; set; }

        [DataMember]
        public string _hotel_phone { get; set; }

        [DataMember]
        public string _standard_code { get; set; }
    }

    [DataContract(Name = "BasePrintModelS", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Hotel.PrintModel")]
    public partial class BasePrintModelS : Model.HotelService.PrintModelS
    {
        /// <summary>
        /// These are the shared print members of every print model. _can_print is int? and null
        /// when absent.
        /// </summary>
        [DataMember]
        public int? _can_print { get; set; }

        [DataMember]
        public string _doc_name { get; set; }

        [DataMember]
        public string _doc_type { get; set; }

        [DataMember]
        public string _hotel_name { get; set; }

        [DataMember]
        public string _invoice_name { get; set; }

        [DataMember]
        public string _invoice_no { get; set; }

        [DataMember]
        public string _print_time { get; set; }

        /// <summary>Whether the document may be printed (the wire's _can_print; 0 when unset).</summary>
        public int CanPrint
        {
            get { return _can_print ?? 0; }
            // The setter stores a non-null int, so after any set _can_print is no longer null. For
            // example, unset reads 0, and after CanPrint = 1 it holds 1.
            set { _can_print = value; }
        }

        public string DocName
        {
            get { return _doc_name; }
            set { _doc_name = value; }
        }

        public string InvoiceName
        {
            get { return _invoice_name; }
            set { _invoice_name = value; }
        }

        public string DocType
        {
            get { return _doc_type; }
            set { _doc_type = value; }
        }

        public string InvoiceNo
        {
            get { return _invoice_no; }
            set { _invoice_no = value; }
        }

        /// <summary>The records the printed document is for (the print history links them to the invoice).</summary>
        public virtual string[] DataID { get; set; }

        /// <summary>The document's name in the "print it?" question.</summary>
        public virtual string IsPintDescribe { get; set; }

        /// <summary>
        /// The images and SoftOpeningSourceA4 have no [DataMember]. Only client code sets them, and
        /// they start null.
        /// </summary>
        public System.Windows.Media.ImageSource LogoSourceA4 { get; set; }

        public string SoftOpeningSourceA4 { get; set; }

        public System.Windows.Media.ImageSource LogoSource76 { get; set; }

        public System.Windows.Media.ImageSource QRSource76 { get; set; }
    }

    [DataContract(Name = "OrderInfoManage", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class OrderInfoManage
    {
        /// <summary>
        /// This holds the order, room code and room number of one order.
        /// </summary>
        [DataMember]
        public string _order_no { get; set; }

        [DataMember]
        public string _room_code { get; set; }

        [DataMember]
        public string _room_no { get; set; }
    }

    [DataContract(Name = "THEventTarget", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Hotel")]
    public partial class THEventTarget
    {
        /// <summary>
        /// _target_type is an int? code that says which kind of target _target_code names.
        /// </summary>
        [DataMember]
        public string _event_code { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public int? _id { get; set; }

        [DataMember]
        public string _target_code { get; set; }

        [DataMember]
        public int? _target_type { get; set; }
    }
}
