/*
 * Declares serializable data holders across three namespaces; each keeps its values in private
 * fields behind get/set properties with no validation or derived values. The only behaviour beyond
 * storage is initialisation: FWardRoomState builds an empty list in its constructor, and
 * DestineRoomState creates a TRRoomType in a field initializer. Composition is by reference:
 * TUCheckIn groups a TRRoom, a TUGuest, a TUOrder and a list of TUGuest, and TuGuestByRoom holds a
 * TUGuest, so changes through one holder show through every other holder of the same object.
 * Similar data is typed differently across classes, so code moving values between them must
 * convert each member explicitly.
 */
using System;
using System.Collections.Generic;
using MELREVIO.Server.Models.Room;

namespace MELREVIO.Server.Models.Order
{
    /// <summary>
    /// Declares no fields or properties, so an instance carries no values. Instances differ only by
    /// reference identity.
    /// </summary>
    [Serializable]
    public class NormalTUOrderModel
    {
    }
}

namespace MELREVIO.Server.Models.Response
{
    /// <summary>
    /// Holds two separate success flags, each with its own text: IsSuccess with Result, and
    /// ThirdIsSuceess with ThirdRemark and ThridResult. The class does not tie a flag to its text,
    /// so a true flag may sit beside any message or none.
    /// </summary>
    [Serializable]
    public class CheckInResponse
    {
        /// <summary>
        /// CheckinTime is nullable, so a response built without a time carries null rather than
        /// DateTime.MinValue.
        /// </summary>
        private DateTime? _checkin_time;
        private bool _is_success;
        /// <summary>
        /// OrderNoList starts null, not empty. Callers must assign a list before adding order
        /// numbers, and reading Count on a new instance throws NullReferenceException.
        /// </summary>
        private List<string> _order_no_list;
        private string _rela_code;
        private string _result;
        /// <summary>
        /// Both flags are plain bools that start false. A response whose flags were never set
        /// therefore reads as unsuccessful on both parts.
        /// </summary>
        private bool _third_is_suceess;
        private string _third_remark;
        private string _thrid_result;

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

        public bool ThirdIsSuceess
        {
            get { return _third_is_suceess; }
            set { _third_is_suceess = value; }
        }

        public string ThirdRemark
        {
            get { return _third_remark; }
            set { _third_remark = value; }
        }

        public string ThridResult
        {
            get { return _thrid_result; }
            set { _thrid_result = value; }
        }
    }
}

namespace MELREVIO.Server.Models.User
{
    /// <summary>
    /// Pairs two counts with a room type code and a TRRoomType object. The Roomtype string and the
    /// Trroomtype object are stored separately, so updating one never changes the other.
    /// </summary>
    [Serializable]
    public class DestineRoomState
    {
        /// <summary>
        /// Canpassroomnum and Canroomnum are plain ints that start at 0. Nothing keeps either count
        /// non-negative or keeps Canpassroomnum within Canroomnum; for example, 5 and 3 are
        /// accepted together.
        /// </summary>
        private int _canpassroomnum;
        private int _canroomnum;
        private string _roomtype;
        /// <summary>
        /// The initializer runs for every new instance, so Trroomtype is non-null until a caller
        /// assigns null. Replacing it through the setter discards the object created here.
        /// </summary>
        private TRRoomType _trroomtype = new TRRoomType();

        public int Canpassroomnum
        {
            get { return _canpassroomnum; }
            set { _canpassroomnum = value; }
        }

        public int Canroomnum
        {
            get { return _canroomnum; }
            set { _canroomnum = value; }
        }

        public string Roomtype
        {
            get { return _roomtype; }
            set { _roomtype = value; }
        }

        public TRRoomType Trroomtype
        {
            get { return _trroomtype; }
            set { _trroomtype = value; }
        }
    }

    /// <summary>
    /// Wraps a single list of strings, which starts empty rather than null. The setter still
    /// accepts null, after which any Add through Content throws NullReferenceException.
    /// </summary>
    [Serializable]
    public class FWardRoomState
    {
        private List<string> _content;

        /// <summary>
        /// Creates the list on every construction, so Content.Add can be called at once; one call
        /// leaves Count at 1.
        /// </summary>
        public FWardRoomState()
        {
            _content = new List<string>();
        }

        public List<string> Content
        {
            get { return _content; }
            set { _content = value; }
        }
    }

    /// <summary>
    /// Keeps a date and a price as strings beside a member type code and name, so nothing here
    /// parses or formats them. Because the values are text, "120" and "120.00" are different
    /// strings and compare unequal.
    /// </summary>
    [Serializable]
    public class memberTypePrice
    {
        /// <summary>
        /// The date is a string, so sorting by it compares characters rather than calendar order.
        /// Text in different layouts will not line up.
        /// </summary>
        private string _date;
        private string _member_price;
        private string _member_type_code;
        private string _member_type_name;

        public string date
        {
            get { return _date; }
            set { _date = value; }
        }

        public string memberPrice
        {
            get { return _member_price; }
            set { _member_price = value; }
        }

        public string memberTypeCode
        {
            get { return _member_type_code; }
            set { _member_type_code = value; }
        }

        public string memberTypeName
        {
            get { return _member_type_name; }
            set { _member_type_name = value; }
        }
    }

    /// <summary>
    /// Stores one voucher row: identifiers, a count, two prices, state text and three validity
    /// dates. Price and RoomPrice are separate decimal? values that the class never relates to each
    /// other.
    /// </summary>
    [Serializable]
    public class TUBreakfastVoucher
    {
        private string _breakfastNo;
        private string _creater;
        private DateTime? _createTime;
        private string _hotelCode;
        private int? _id;
        /// <summary>
        /// Num is int? with no lower bound, so null, 0 and negative counts are all accepted as
        /// given.
        /// </summary>
        private int? _num;
        private string _orderNo;
        /// <summary>
        /// Price and RoomPrice are decimal?, while RoomPriceModelNew.RoomPrice is a plain decimal.
        /// Copying across needs .Value, a cast or ??; the first two throw InvalidOperationException
        /// on null, and null ?? 0 gives 0.
        /// </summary>
        private decimal? _price;
        private string _remark;
        private string _roomNo;
        private decimal? _room_price;
        /// <summary>
        /// ShifNo and Shiftno are backed by two separate fields. Writing one leaves the other
        /// unchanged, so a reader must choose which one to use.
        /// </summary>
        private string _shif_no;
        private string _shiftno;
        private string _standard_name;
        private string _state;
        private int? _type;
        /// <summary>
        /// Valid_date, Valid_date2 and ValidDate1 are three independent nullable dates. Nothing
        /// orders them or requires any of them to be set.
        /// </summary>
        private DateTime? _valid_date;
        private DateTime? _valid_date2;
        private DateTime? _valid_date1;

        public string BreakfastNo
        {
            get { return _breakfastNo; }
            set { _breakfastNo = value; }
        }

        public string Creater
        {
            get { return _creater; }
            set { _creater = value; }
        }

        public DateTime? CreateTime
        {
            get { return _createTime; }
            set { _createTime = value; }
        }

        public string HotelCode
        {
            get { return _hotelCode; }
            set { _hotelCode = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int? Num
        {
            get { return _num; }
            set { _num = value; }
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

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public string RoomNo
        {
            get { return _roomNo; }
            set { _roomNo = value; }
        }

        public decimal? RoomPrice
        {
            get { return _room_price; }
            set { _room_price = value; }
        }

        public string ShifNo
        {
            get { return _shif_no; }
            set { _shif_no = value; }
        }

        public string Shiftno
        {
            get { return _shiftno; }
            set { _shiftno = value; }
        }

        public string StandardName
        {
            get { return _standard_name; }
            set { _standard_name = value; }
        }

        public string State
        {
            get { return _state; }
            set { _state = value; }
        }

        public int? Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public DateTime? Valid_date
        {
            get { return _valid_date; }
            set { _valid_date = value; }
        }

        public DateTime? Valid_date2
        {
            get { return _valid_date2; }
            set { _valid_date2 = value; }
        }

        public DateTime? ValidDate1
        {
            get { return _valid_date1; }
            set { _valid_date1 = value; }
        }
    }

    /// <summary>
    /// Groups the parts of one check-in into a single object. The class creates none of them, so
    /// TuGest, TuOrder and Tutogethers start null and must be assigned before use.
    /// </summary>
    [Serializable]
    public class TUCheckIn
    {
        /// <summary>
        /// The backing fields carry a Field suffix that the properties drop: TrRoom reads
        /// _trRoomField and TuGest reads _tuGestField. Searching by property name alone will not
        /// find the field.
        /// </summary>
        private TRRoom _trRoomField;
        private TUGuest _tuGestField;
        private TUOrder _tuOrderField;
        /// <summary>
        /// Tutogethers is typed as List&lt;TUGuest&gt;, not as a list of TUTogether. Rows of
        /// TUTogether must be mapped member by member into TUGuest objects before they can be
        /// added, and the list itself starts null.
        /// </summary>
        private List<TUGuest> _Tutogethers;

        public TRRoom TrRoom
        {
            get { return _trRoomField; }
            set { _trRoomField = value; }
        }

        public TUGuest TuGest
        {
            get { return _tuGestField; }
            set { _tuGestField = value; }
        }

        public TUOrder TuOrder
        {
            get { return _tuOrderField; }
            set { _tuOrderField = value; }
        }

        public List<TUGuest> Tutogethers
        {
            get { return _Tutogethers; }
            set { _Tutogethers = value; }
        }
    }

    /// <summary>
    /// Records one log entry made of free-text type and detail fields, plus order number, room
    /// number, price, creator, IP text and time. Every member is stored exactly as assigned, with
    /// no format checks.
    /// </summary>
    [Serializable]
    public class TUCheckInLog
    {
        private string _bigbusiness_type;
        private string _business_detail;
        private string _business_type;
        private string _creater;
        private DateTime? _create_time;
        private string _hotel_code;
        private int? _id;
        private string _ip;
        /// <summary>
        /// IsChanged and IsDeleted are strings, not bools. Whatever text a caller stores is kept as
        /// is, and the class does not decide which text means true.
        /// </summary>
        private string _isChanged;
        private string _isDeleted;
        private string _name;
        private string _order_no;
        /// <summary>
        /// Price is decimal?, so arithmetic on it is lifted: adding 50 to a null Price yields null,
        /// not 50.
        /// </summary>
        private decimal? _price;
        private string _room_no;

        public string Bigbusinesstype
        {
            get { return _bigbusiness_type; }
            set { _bigbusiness_type = value; }
        }

        public string BusinessDetail
        {
            get { return _business_detail; }
            set { _business_detail = value; }
        }

        public string BusinessType
        {
            get { return _business_type; }
            set { _business_type = value; }
        }

        public string Creater
        {
            get { return _creater; }
            set { _creater = value; }
        }

        public DateTime? CreateTime
        {
            get { return _create_time; }
            set { _create_time = value; }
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

        public string Ip
        {
            get { return _ip; }
            set { _ip = value; }
        }

        public string IsChanged
        {
            get { return _isChanged; }
            set { _isChanged = value; }
        }

        public string IsDeleted
        {
            get { return _isDeleted; }
            set { _isDeleted = value; }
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

        public decimal? Price
        {
            get { return _price; }
            set { _price = value; }
        }

        public string RoomNo
        {
            get { return _room_no; }
            set { _room_no = value; }
        }
    }

    /// <summary>
    /// Has no fields or properties, so an instance carries no values.
    /// </summary>
    [Serializable]
    public class TUClock
    {
    }

    /// <summary>
    /// Holds one guest profile of identity, contact and free-text data. Every member is a string, a
    /// nullable value or a byte array, so a new TUGuest has no value anywhere and the class
    /// requires none of them.
    /// </summary>
    [Serializable]
    public class TUGuest
    {
        private string _address;
        private string _archives_no;
        /// <summary>
        /// Birthday is a DateTime? and keeps a time of day as well as the date. Two values on the
        /// same day with different times compare unequal unless both are cut to .Date first.
        /// </summary>
        private DateTime? _birthday;
        /// <summary>
        /// Black is an int?, and BlackCreater, BlackReason and BlackTime are stored as independent
        /// fields. Nothing keeps those three in step with Black.
        /// </summary>
        private int? _black;
        private string _black_creater;
        private string _black_reason;
        private DateTime? _black_time;
        private string _car_no;
        private string _cert_no;
        private string _cert_type;
        private string _company;
        private string _creater;
        private DateTime? _create_time;
        private string _email;
        private string _hobby;
        private int? _id;
        private string _mobile;
        private string _name;
        private string _nation;
        private string _nationality;
        private string _need;
        /// <summary>
        /// Photo holds the array by reference. The getter returns the same array that was stored,
        /// so writing into it changes this guest, and assigning one array to two guests makes them
        /// share it.
        /// </summary>
        private byte[] _photo;
        private string _qq;
        private string _regions;
        private string _remark;
        /// <summary>
        /// Sex is an int? with no range check, so any int, or null, is accepted.
        /// </summary>
        private int? _sex;
        private string _spell;
        private string _weixin;

        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public string ArchivesNo
        {
            get { return _archives_no; }
            set { _archives_no = value; }
        }

        public DateTime? Birthday
        {
            get { return _birthday; }
            set { _birthday = value; }
        }

        public int? Black
        {
            get { return _black; }
            set { _black = value; }
        }

        public string BlackCreater
        {
            get { return _black_creater; }
            set { _black_creater = value; }
        }

        public string BlackReason
        {
            get { return _black_reason; }
            set { _black_reason = value; }
        }

        public DateTime? BlackTime
        {
            get { return _black_time; }
            set { _black_time = value; }
        }

        public string CarNo
        {
            get { return _car_no; }
            set { _car_no = value; }
        }

        public string CertNo
        {
            get { return _cert_no; }
            set { _cert_no = value; }
        }

        public string CertType
        {
            get { return _cert_type; }
            set { _cert_type = value; }
        }

        public string Company
        {
            get { return _company; }
            set { _company = value; }
        }

        public string Creater
        {
            get { return _creater; }
            set { _creater = value; }
        }

        public DateTime? CreateTime
        {
            get { return _create_time; }
            set { _create_time = value; }
        }

        public string Email
        {
            get { return _email; }
            set { _email = value; }
        }

        public string Hobby
        {
            get { return _hobby; }
            set { _hobby = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Nation
        {
            get { return _nation; }
            set { _nation = value; }
        }

        public string Nationality
        {
            get { return _nationality; }
            set { _nationality = value; }
        }

        public string Need
        {
            get { return _need; }
            set { _need = value; }
        }

        public byte[] Photo
        {
            get { return _photo; }
            set { _photo = value; }
        }

        public string Qq
        {
            get { return _qq; }
            set { _qq = value; }
        }

        public string Regions
        {
            get { return _regions; }
            set { _regions = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public int? Sex
        {
            get { return _sex; }
            set { _sex = value; }
        }

        public string Spell
        {
            get { return _spell; }
            set { _spell = value; }
        }

        public string Weixin
        {
            get { return _weixin; }
            set { _weixin = value; }
        }
    }

    /// <summary>
    /// Combines guest and member identifiers in one row. Mobile, CardNo, CertNo, AccNo and
    /// ArchivesNo are independent strings, none of them required, and the class does not enforce
    /// any one as a key.
    /// </summary>
    [Serializable]
    public class TUGuestByPhone
    {
        private string _acc_no;
        private string _archives_no;
        private string _card_no;
        private string _cert_no;
        private DateTime? _create_time;
        private int? _id;
        private string _member_type;
        private string _mobile;
        private string _name;

        public string AccNo
        {
            get { return _acc_no; }
            set { _acc_no = value; }
        }

        public string ArchivesNo
        {
            get { return _archives_no; }
            set { _archives_no = value; }
        }

        public string CardNo
        {
            get { return _card_no; }
            set { _card_no = value; }
        }

        public string CertNo
        {
            get { return _cert_no; }
            set { _cert_no = value; }
        }

        public DateTime? CreateTime
        {
            get { return _create_time; }
            set { _create_time = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string MemberType
        {
            get { return _member_type; }
            set { _member_type = value; }
        }

        public string Mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
    }

    /// <summary>
    /// Links an order number, a room code and a room number to one TUGuest. RoomCode and RoomNum
    /// are separate strings, and the class does not keep them consistent.
    /// </summary>
    [Serializable]
    public class TuGuestByRoom
    {
        private string _orderno;
        private string _roomcode;
        private string _room_num;
        /// <summary>
        /// The setter stores the reference it is given and the field starts null. This object and
        /// any other holder of the same TUGuest therefore see each other's changes.
        /// </summary>
        private TUGuest _tuguest;

        public string OrderNo
        {
            get { return _orderno; }
            set { _orderno = value; }
        }

        public string RoomCode
        {
            get { return _roomcode; }
            set { _roomcode = value; }
        }

        public string RoomNum
        {
            get { return _room_num; }
            set { _room_num = value; }
        }

        public TUGuest TuGuest
        {
            get { return _tuguest; }
            set { _tuguest = value; }
        }
    }

    /// <summary>
    /// Records one stored-goods entry: goods name and type, guest name, room number and hotel code,
    /// plus three storage times.
    /// </summary>
    [Serializable]
    public class TUGuestsGoodsManagement
    {
        private string _googs_name;
        private string _googs_type;
        private string _guest_name;
        private string _hotel_code;
        private string _room_no;
        /// <summary>
        /// StorageTime, StorageTimeStart and StorageTimeEnd are independent nullable dates. Nothing
        /// checks that StorageTime falls between the other two or that start precedes end.
        /// </summary>
        private DateTime? _storage_time;
        private DateTime? _storage_time_end;
        private DateTime? _storage_time_start;

        public string GoogsName
        {
            get { return _googs_name; }
            set { _googs_name = value; }
        }

        public string GoogsType
        {
            get { return _googs_type; }
            set { _googs_type = value; }
        }

        public string GuestName
        {
            get { return _guest_name; }
            set { _guest_name = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public string RoomNo
        {
            get { return _room_no; }
            set { _room_no = value; }
        }

        public DateTime? StorageTime
        {
            get { return _storage_time; }
            set { _storage_time = value; }
        }

        public DateTime? StorageTimeEnd
        {
            get { return _storage_time_end; }
            set { _storage_time_end = value; }
        }

        public DateTime? StorageTimeStart
        {
            get { return _storage_time_start; }
            set { _storage_time_start = value; }
        }
    }

    /// <summary>
    /// Carries order data much like TUOrder, but several members differ in type or name. Some names
    /// differ only in letter case: CheckIntime, Duecheckouttime, Roomno and Roomtypecode here
    /// versus CheckInTime, DueCheckOutTime, RoomNo and RoomTypeCode in TUOrder. A case-sensitive
    /// copy by property name will skip them, and Other here pairs with no property in TUOrder,
    /// which has Others.
    /// </summary>
    [Serializable]
    public class TUHistoryOrder
    {
        /// <summary>
        /// AccountInto has no same-named property in TUOrder, which uses AccountTo. Both are int?,
        /// so the value copies directly once the names are paired by hand.
        /// </summary>
        private int? _account_into;
        private string _activity_code;
        private string _address;
        /// <summary>
        /// Breakfast is int? here but string in TUOrder. Copying one way needs ToString, and the
        /// other way needs int.Parse or TryParse; int.Parse("") throws FormatException.
        /// </summary>
        private int? _breakfast;
        private int? _call_free;
        private string _call_level;
        private string _channel;
        private string _checkinno;
        private DateTime? _checkintime;
        private DateTime? _create_time;
        /// <summary>
        /// CreditLimit is decimal? here but a plain decimal in TUOrder. Assigning across needs
        /// .Value, a cast or ??; the first two throw InvalidOperationException on null, while null
        /// ?? 0 gives 0.
        /// </summary>
        private decimal? _credit_limit;
        /// <summary>
        /// Days is stored, not derived. Nothing computes it from CheckIntime and OutTime, so all
        /// three can disagree.
        /// </summary>
        private int? _days;
        private DateTime? _duecheckouttime;
        private string _email;
        private decimal? _gift_flash_limit;
        private string _hotelcode;
        private int? _id;
        private string _idnumber;
        private string _info_secret;
        private string _inoperator;
        private string _inorder;
        private string _invoic_class_no;
        private string _invoice_no;
        private string _invoic_operator;
        private DateTime? _invoic_time;
        /// <summary>
        /// IsHandPrice is int? rather than a bool, so null is a distinct state that is separate
        /// from every number.
        /// </summary>
        private int? _is_hand_price;
        private string _market_type;
        private string _medi_code;
        private string _member_acc_no;
        private string _member_code;
        private string _name;
        private int? _need_breakfast;
        private string _order_source;
        private string _order_type;
        private decimal? _other;
        private string _other_info;
        private string _outoperator;
        private string _outorder;
        private DateTime? _out_time;
        private string _park_no;
        /// <summary>
        /// Price, Roomcharge and Other are separate decimal? values that the class never sums. If
        /// code adds them, any null operand makes the result null: 100 + null is null.
        /// </summary>
        private decimal? _price;
        private string _receptionist;
        private string _rela_code;
        private string _remark;
        private decimal? _roomcharge;
        private string _room_code;
        private decimal? _room_credit_limit;
        private string _room_manage_remark;
        private string _room_manage_state;
        /// <summary>
        /// StandardType further down is a string here but int? in TUOrder. Moving it across needs
        /// parsing, and non-numeric text has no int form.
        /// </summary>
        private string _roomno;
        private string _roomtypecode;
        private string _salesman;
        private string _spell;
        private string _standard;
        private string _standard_type;
        private string _third_order_no;
        private string _type;
        private string _unit_acc_no;

        public int? AccountInto
        {
            get { return _account_into; }
            set { _account_into = value; }
        }

        public string ActivityCode
        {
            get { return _activity_code; }
            set { _activity_code = value; }
        }

        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public int? Breakfast
        {
            get { return _breakfast; }
            set { _breakfast = value; }
        }

        public int? CallFree
        {
            get { return _call_free; }
            set { _call_free = value; }
        }

        public string CallLevel
        {
            get { return _call_level; }
            set { _call_level = value; }
        }

        public string Channel
        {
            get { return _channel; }
            set { _channel = value; }
        }

        public string CheckInno
        {
            get { return _checkinno; }
            set { _checkinno = value; }
        }

        public DateTime? CheckIntime
        {
            get { return _checkintime; }
            set { _checkintime = value; }
        }

        public DateTime? CreateTime
        {
            get { return _create_time; }
            set { _create_time = value; }
        }

        public decimal? CreditLimit
        {
            get { return _credit_limit; }
            set { _credit_limit = value; }
        }

        public int? Days
        {
            get { return _days; }
            set { _days = value; }
        }

        public DateTime? Duecheckouttime
        {
            get { return _duecheckouttime; }
            set { _duecheckouttime = value; }
        }

        public string Email
        {
            get { return _email; }
            set { _email = value; }
        }

        public decimal? Gift_flash_limit
        {
            get { return _gift_flash_limit; }
            set { _gift_flash_limit = value; }
        }

        public string Hotelcode
        {
            get { return _hotelcode; }
            set { _hotelcode = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Idnumber
        {
            get { return _idnumber; }
            set { _idnumber = value; }
        }

        public string InfoSecret
        {
            get { return _info_secret; }
            set { _info_secret = value; }
        }

        public string Inoperator
        {
            get { return _inoperator; }
            set { _inoperator = value; }
        }

        public string Inorder
        {
            get { return _inorder; }
            set { _inorder = value; }
        }

        public string InvoicClassNo
        {
            get { return _invoic_class_no; }
            set { _invoic_class_no = value; }
        }

        public string InvoiceNo
        {
            get { return _invoice_no; }
            set { _invoice_no = value; }
        }

        public string InvoicOperator
        {
            get { return _invoic_operator; }
            set { _invoic_operator = value; }
        }

        public DateTime? InvoicTime
        {
            get { return _invoic_time; }
            set { _invoic_time = value; }
        }

        public int? IsHandPrice
        {
            get { return _is_hand_price; }
            set { _is_hand_price = value; }
        }

        public string MarketType
        {
            get { return _market_type; }
            set { _market_type = value; }
        }

        public string MediCode
        {
            get { return _medi_code; }
            set { _medi_code = value; }
        }

        public string MemberAccNo
        {
            get { return _member_acc_no; }
            set { _member_acc_no = value; }
        }

        public string MemberCode
        {
            get { return _member_code; }
            set { _member_code = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int? NeedBreakfast
        {
            get { return _need_breakfast; }
            set { _need_breakfast = value; }
        }

        public string OrderSource
        {
            get { return _order_source; }
            set { _order_source = value; }
        }

        public string OrderType
        {
            get { return _order_type; }
            set { _order_type = value; }
        }

        public decimal? Other
        {
            get { return _other; }
            set { _other = value; }
        }

        public string OtherInfo
        {
            get { return _other_info; }
            set { _other_info = value; }
        }

        public string Outoperator
        {
            get { return _outoperator; }
            set { _outoperator = value; }
        }

        public string Outorder
        {
            get { return _outorder; }
            set { _outorder = value; }
        }

        public DateTime? OutTime
        {
            get { return _out_time; }
            set { _out_time = value; }
        }

        public string ParkNo
        {
            get { return _park_no; }
            set { _park_no = value; }
        }

        public decimal? Price
        {
            get { return _price; }
            set { _price = value; }
        }

        public string Receptionist
        {
            get { return _receptionist; }
            set { _receptionist = value; }
        }

        public string RelaCode
        {
            get { return _rela_code; }
            set { _rela_code = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public decimal? Roomcharge
        {
            get { return _roomcharge; }
            set { _roomcharge = value; }
        }

        public string RoomCode
        {
            get { return _room_code; }
            set { _room_code = value; }
        }

        public decimal? RoomCreditLimit
        {
            get { return _room_credit_limit; }
            set { _room_credit_limit = value; }
        }

        public string RoomManageRemark
        {
            get { return _room_manage_remark; }
            set { _room_manage_remark = value; }
        }

        public string RoomManageState
        {
            get { return _room_manage_state; }
            set { _room_manage_state = value; }
        }

        public string Roomno
        {
            get { return _roomno; }
            set { _roomno = value; }
        }

        public string Roomtypecode
        {
            get { return _roomtypecode; }
            set { _roomtypecode = value; }
        }

        public string Salesman
        {
            get { return _salesman; }
            set { _salesman = value; }
        }

        public string Spell
        {
            get { return _spell; }
            set { _spell = value; }
        }

        public string Standard
        {
            get { return _standard; }
            set { _standard = value; }
        }

        public string StandardType
        {
            get { return _standard_type; }
            set { _standard_type = value; }
        }

        public string ThirdOrderNo
        {
            get { return _third_order_no; }
            set { _third_order_no = value; }
        }

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public string UnitAccNo
        {
            get { return _unit_acc_no; }
            set { _unit_acc_no = value; }
        }
    }

    /// <summary>
    /// Holds only a hotel code. It neither inherits from TUHistoryOrder nor shares any of that
    /// class's other members.
    /// </summary>
    [Serializable]
    public class TUHistoryOrderByPhone
    {
        private string _hotelcode;

        public string Hotelcode
        {
            get { return _hotelcode; }
            set { _hotelcode = value; }
        }
    }

    /// <summary>
    /// A small row of Id, ItemsCode, Title and HotelCode. ItemsCode and Title are free strings with
    /// no format rule here.
    /// </summary>
    [Serializable]
    public class TULeaseManger
    {
        private string _hotel_code;
        private int? _id;
        private string _items_code;
        private string _title;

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

        public string ItemsCode
        {
            get { return _items_code; }
            set { _items_code = value; }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }
    }

    /// <summary>
    /// Holds three strings: a code, a hotel code and a name. The class does not override Equals, so
    /// two instances with identical values still compare unequal by reference.
    /// </summary>
    [Serializable]
    public class TUMaleModel
    {
        private string _code;
        private string _hotelcode;
        private string _name;

        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }

        public string Hotelcode
        {
            get { return _hotelcode; }
            set { _hotelcode = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
    }

    /// <summary>
    /// Has no fields or properties, so an instance carries no values.
    /// </summary>
    [Serializable]
    public class TUMalePay
    {
    }

    /// <summary>
    /// Stores one record's contact, contract, balance and standard data, each member as assigned.
    /// TUProtocolUnit holds a close parallel set, but this class has ArchMode, CustomType, the
    /// Medi* members, Ratio, TypeCode and UnitName where TUProtocolUnit has others.
    /// </summary>
    [Serializable]
    public class TUMedi
    {
        private int? _arch_mode;
        private decimal? _attach_amount;
        /// <summary>
        /// Balance and AttachAmount are independent decimal? values, and no setter updates one from
        /// the other.
        /// </summary>
        private decimal? _balance;
        private string _bank_account;
        private int? _breakfast_num;
        /// <summary>
        /// ContractBegin is a string while ContractEnd is a DateTime?. Comparing them requires
        /// parsing ContractBegin first, and text that does not parse has no date to compare.
        /// </summary>
        private string _contract_begin;
        private DateTime? _contract_end;
        private string _contract_no;
        private string _creater;
        private DateTime? _create_time;
        private int? _custom_type;
        private string _email;
        private string _fax;
        private string _hotel_code;
        private int? _id;
        /// <summary>
        /// IsDisable and Secrecy are int?, so null is a state separate from every number, including
        /// 0.
        /// </summary>
        private int? _is_disable;
        private string _link_man;
        private string _medi_code;
        private string _medi_identification;
        private string _medi_name;
        private string _mobile;
        /// <summary>
        /// Ratio is a string, so any numeric use of it needs parsing, and both null and empty text
        /// are accepted.
        /// </summary>
        private string _ratio;
        private string _remark;
        private int? _secrecy;
        private string _source;
        private string _standard;
        private string _standard_type;
        private string _tel;
        private string _type_code;
        private string _unit_name;
        private string _user_id;

        public int? ArchMode
        {
            get { return _arch_mode; }
            set { _arch_mode = value; }
        }

        public decimal? AttachAmount
        {
            get { return _attach_amount; }
            set { _attach_amount = value; }
        }

        public decimal? Balance
        {
            get { return _balance; }
            set { _balance = value; }
        }

        public string BankAccount
        {
            get { return _bank_account; }
            set { _bank_account = value; }
        }

        public int? BreakfastNum
        {
            get { return _breakfast_num; }
            set { _breakfast_num = value; }
        }

        public string ContractBegin
        {
            get { return _contract_begin; }
            set { _contract_begin = value; }
        }

        public DateTime? ContractEnd
        {
            get { return _contract_end; }
            set { _contract_end = value; }
        }

        public string ContractNo
        {
            get { return _contract_no; }
            set { _contract_no = value; }
        }

        public string Creater
        {
            get { return _creater; }
            set { _creater = value; }
        }

        public DateTime? CreateTime
        {
            get { return _create_time; }
            set { _create_time = value; }
        }

        public int? CustomType
        {
            get { return _custom_type; }
            set { _custom_type = value; }
        }

        public string Email
        {
            get { return _email; }
            set { _email = value; }
        }

        public string Fax
        {
            get { return _fax; }
            set { _fax = value; }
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

        public int? IsDisable
        {
            get { return _is_disable; }
            set { _is_disable = value; }
        }

        public string LinkMan
        {
            get { return _link_man; }
            set { _link_man = value; }
        }

        public string MediCode
        {
            get { return _medi_code; }
            set { _medi_code = value; }
        }

        public string MediIdentification
        {
            get { return _medi_identification; }
            set { _medi_identification = value; }
        }

        public string MediName
        {
            get { return _medi_name; }
            set { _medi_name = value; }
        }

        public string Mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }

        public string Ratio
        {
            get { return _ratio; }
            set { _ratio = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public int? Secrecy
        {
            get { return _secrecy; }
            set { _secrecy = value; }
        }

        public string Source
        {
            get { return _source; }
            set { _source = value; }
        }

        public string Standard
        {
            get { return _standard; }
            set { _standard = value; }
        }

        public string StandardType
        {
            get { return _standard_type; }
            set { _standard_type = value; }
        }

        public string Tel
        {
            get { return _tel; }
            set { _tel = value; }
        }

        public string TypeCode
        {
            get { return _type_code; }
            set { _type_code = value; }
        }

        public string UnitName
        {
            get { return _unit_name; }
            set { _unit_name = value; }
        }

        public string UserId
        {
            get { return _user_id; }
            set { _user_id = value; }
        }
    }

    /// <summary>
    /// Holds a set of prices keyed by MediCode and RoomTypeCode: RoomPrice, StartPrice,
    /// AddUnitTimePrice, AddTopMoney and FirstDeposit, all decimal?. The class stores them but
    /// never combines them, and under lifted arithmetic a sum with one null operand is null.
    /// </summary>
    [Serializable]
    public class TUMedRakeBack
    {
        private decimal? _add_top_money;
        private decimal? _add_unit_time_price;
        private decimal? _first_deposit;
        private string _hotel_code;
        private int? _id;
        /// <summary>
        /// LastModTime is an ordinary stored value. No setter in this class refreshes it when a
        /// price changes, so it shows only what a caller last assigned.
        /// </summary>
        private DateTime? _last_mod_time;
        private string _medi_code;
        private decimal? _room_price;
        private string _room_type_code;
        private decimal? _start_price;

        public decimal? AddTopMoney
        {
            get { return _add_top_money; }
            set { _add_top_money = value; }
        }

        public decimal? AddUnitTimePrice
        {
            get { return _add_unit_time_price; }
            set { _add_unit_time_price = value; }
        }

        public decimal? FirstDeposit
        {
            get { return _first_deposit; }
            set { _first_deposit = value; }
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

        public DateTime? LastModTime
        {
            get { return _last_mod_time; }
            set { _last_mod_time = value; }
        }

        public string MediCode
        {
            get { return _medi_code; }
            set { _medi_code = value; }
        }

        public decimal? RoomPrice
        {
            get { return _room_price; }
            set { _room_price = value; }
        }

        public string RoomTypeCode
        {
            get { return _room_type_code; }
            set { _room_type_code = value; }
        }

        public decimal? StartPrice
        {
            get { return _start_price; }
            set { _start_price = value; }
        }
    }

    /// <summary>
    /// Stores one member account: card data, balances, points, totals and three third-party values.
    /// Money is decimal? and counts are int?, all stored as given. None of the totals is derived
    /// from another, so TotalRecharge 500 beside TotalConsume 800 and Overage 100 is accepted
    /// without complaint.
    /// </summary>
    [Serializable]
    public class TUMember
    {
        private string _acc_no;
        private string _archives_no;
        /// <summary>
        /// BalanceS, Overage, Present, FreezeMoney and OverdrawAmount are five independent decimal?
        /// values. No setter moves an amount from one to another or checks one against another.
        /// </summary>
        private decimal? _balance_s;
        private string _card_no;
        /// <summary>
        /// _CardNos is a separate string from _card_no, so CardNos and CardNo are not kept in step.
        /// </summary>
        private string _CardNos;
        private string _card_serial_no;
        private string _class_no;
        private decimal? _consume_money;
        private DateTime? _create_time;
        private decimal? _freeze_money;
        private DateTime? _grant_date;
        private string _hotel_code;
        private int? _id;
        private string _intr_arch_no;
        /// <summary>
        /// InvalidDate and GrantDate are independent nullable dates. Nothing checks that one
        /// precedes the other.
        /// </summary>
        private DateTime? _invalid_date;
        private int? _isgroup;
        private int? _isissue;
        private DateTime? _last_mod_time;
        private int? _member_state;
        private string _member_type;
        private string _name;
        private string _open_id;
        private decimal? _overage;
        private decimal? _overdraw_amount;
        /// <summary>
        /// Password holds whatever string is assigned. The property does no transformation on set
        /// or get.
        /// </summary>
        private string _password;
        private decimal? _present;
        private string _project_name;
        /// <summary>
        /// RemainPoint, TotalScore and TotalExchange are separate int? counters. Nothing computes
        /// RemainPoint from the other two, so they can disagree.
        /// </summary>
        private int? _remain_point;
        private string _remark;
        private string _salesman;
        private string _source;
        private string _tel;
        /// <summary>
        /// Thirdmoney, Thirdorder and Thirdscore are stored apart from the account's own totals.
        /// The class adds none of them into TotalMoney or TotalScore.
        /// </summary>
        private decimal? _thirdmoney;
        private string _thirdorder;
        private int? _thirdscore;
        private decimal? _total_consume;
        private int? _total_exchange;
        private decimal? _total_money;
        private decimal? _total_recharge;
        private int? _total_score;
        private string _weixin;
        /// <summary>
        /// WhereBeginTime and WhereEndTime are independent nullable dates. No ordering is kept
        /// between them.
        /// </summary>
        private DateTime? _where_begintime;
        private DateTime? _where_endtime;

        public string AccNo
        {
            get { return _acc_no; }
            set { _acc_no = value; }
        }

        public string ArchivesNo
        {
            get { return _archives_no; }
            set { _archives_no = value; }
        }

        public decimal? BalanceS
        {
            get { return _balance_s; }
            set { _balance_s = value; }
        }

        public string CardNo
        {
            get { return _card_no; }
            set { _card_no = value; }
        }

        public string CardNos
        {
            get { return _CardNos; }
            set { _CardNos = value; }
        }

        public string CardSerialNo
        {
            get { return _card_serial_no; }
            set { _card_serial_no = value; }
        }

        public string ClassNo
        {
            get { return _class_no; }
            set { _class_no = value; }
        }

        public decimal? ConsumeMoney
        {
            get { return _consume_money; }
            set { _consume_money = value; }
        }

        public DateTime? CreateTime
        {
            get { return _create_time; }
            set { _create_time = value; }
        }

        public decimal? FreezeMoney
        {
            get { return _freeze_money; }
            set { _freeze_money = value; }
        }

        public DateTime? GrantDate
        {
            get { return _grant_date; }
            set { _grant_date = value; }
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

        public string IntrArchNo
        {
            get { return _intr_arch_no; }
            set { _intr_arch_no = value; }
        }

        public DateTime? InvalidDate
        {
            get { return _invalid_date; }
            set { _invalid_date = value; }
        }

        public int? IsGroup
        {
            get { return _isgroup; }
            set { _isgroup = value; }
        }

        public int? IsIssue
        {
            get { return _isissue; }
            set { _isissue = value; }
        }

        public DateTime? LastModTime
        {
            get { return _last_mod_time; }
            set { _last_mod_time = value; }
        }

        public int? MemberState
        {
            get { return _member_state; }
            set { _member_state = value; }
        }

        public string MemberType
        {
            get { return _member_type; }
            set { _member_type = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string OpenId
        {
            get { return _open_id; }
            set { _open_id = value; }
        }

        public decimal? Overage
        {
            get { return _overage; }
            set { _overage = value; }
        }

        public decimal? OverdrawAmount
        {
            get { return _overdraw_amount; }
            set { _overdraw_amount = value; }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        public decimal? Present
        {
            get { return _present; }
            set { _present = value; }
        }

        public string ProjectName
        {
            get { return _project_name; }
            set { _project_name = value; }
        }

        public int? RemainPoint
        {
            get { return _remain_point; }
            set { _remain_point = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public string Salesman
        {
            get { return _salesman; }
            set { _salesman = value; }
        }

        public string Source
        {
            get { return _source; }
            set { _source = value; }
        }

        public string Tel
        {
            get { return _tel; }
            set { _tel = value; }
        }

        public decimal? Thirdmoney
        {
            get { return _thirdmoney; }
            set { _thirdmoney = value; }
        }

        public string Thirdorder
        {
            get { return _thirdorder; }
            set { _thirdorder = value; }
        }

        public int? Thirdscore
        {
            get { return _thirdscore; }
            set { _thirdscore = value; }
        }

        public decimal? TotalConsume
        {
            get { return _total_consume; }
            set { _total_consume = value; }
        }

        public int? TotalExchange
        {
            get { return _total_exchange; }
            set { _total_exchange = value; }
        }

        public decimal? TotalMoney
        {
            get { return _total_money; }
            set { _total_money = value; }
        }

        public decimal? TotalRecharge
        {
            get { return _total_recharge; }
            set { _total_recharge = value; }
        }

        public int? TotalScore
        {
            get { return _total_score; }
            set { _total_score = value; }
        }

        public string Weixin
        {
            get { return _weixin; }
            set { _weixin = value; }
        }

        public DateTime? WhereBeginTime
        {
            get { return _where_begintime; }
            set { _where_begintime = value; }
        }

        public DateTime? WhereEndTime
        {
            get { return _where_endtime; }
            set { _where_endtime = value; }
        }
    }

    /// <summary>
    /// Describes one member type by TypeCode and TypeName with a card cost, rule code, check-in
    /// standard and related settings, each stored as assigned. Integral and Level are strings,
    /// while Overdraw and Recharge are int?.
    /// </summary>
    [Serializable]
    public class TUMemberType
    {
        private string _accrule_code;
        private decimal? _card_cost;
        private string _checkin_standard;
        private string _hotel_code;
        /// <summary>
        /// Id is long? here, while most ids in these classes are int?. Copying into an int? needs
        /// an explicit cast, and values above 2,147,483,647 overflow.
        /// </summary>
        private long? _id;
        private string _integral;
        /// <summary>
        /// Level is a string, so ordering by it is textual: "10" sorts before "9".
        /// </summary>
        private string _level;
        private string _link_code;
        private DateTime? _out_time;
        /// <summary>
        /// Overdraw and Recharge are int? rather than bools, so null, 0 and any other int are all
        /// distinct stored states.
        /// </summary>
        private int? _overdraw;
        private int? _recharge;
        private string _remark;
        private DateTime? _reserve_time;
        private string _system_default;
        private string _type_code;
        private string _type_name;

        public string AccruleCode
        {
            get { return _accrule_code; }
            set { _accrule_code = value; }
        }

        public decimal? CardCost
        {
            get { return _card_cost; }
            set { _card_cost = value; }
        }

        public string CheckinStandard
        {
            get { return _checkin_standard; }
            set { _checkin_standard = value; }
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

        public string Integral
        {
            get { return _integral; }
            set { _integral = value; }
        }

        public string Level
        {
            get { return _level; }
            set { _level = value; }
        }

        public string LinkCode
        {
            get { return _link_code; }
            set { _link_code = value; }
        }

        public DateTime? OutTime
        {
            get { return _out_time; }
            set { _out_time = value; }
        }

        public int? Overdraw
        {
            get { return _overdraw; }
            set { _overdraw = value; }
        }

        public int? Recharge
        {
            get { return _recharge; }
            set { _recharge = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public DateTime? ReserveTime
        {
            get { return _reserve_time; }
            set { _reserve_time = value; }
        }

        public string SystemDefault
        {
            get { return _system_default; }
            set { _system_default = value; }
        }

        public string TypeCode
        {
            get { return _type_code; }
            set { _type_code = value; }
        }

        public string TypeName
        {
            get { return _type_name; }
            set { _type_name = value; }
        }
    }

    /// <summary>
    /// Has no fields or properties, so an instance carries no values.
    /// </summary>
    [Serializable]
    public class TUNoteBook
    {
    }

    /// <summary>
    /// Holds one order's guest, room, stay, pricing, invoice and channel data. Most members are
    /// strings or nullable values and start null, but CreditLimit is a plain decimal.
    /// </summary>
    [Serializable]
    public class TUOrder
    {
        private int? _account_to;
        private string _activity_code;
        private string _address;
        private string _archives_no;
        private DateTime? _arrivedate;
        /// <summary>
        /// Breakfast is a string while NeedBreakfast is an int?. The two are stored independently,
        /// and neither is derived from the other.
        /// </summary>
        private string _breakfast;
        private string _call_level;
        private string _cancel_auto;
        private string _channel;
        private DateTime? _check_in_time;
        private DateTime? _create_time;
        /// <summary>
        /// CreditLimit always has a value, 0 on a new instance. That value cannot be told apart
        /// from a limit explicitly set to 0, unlike RoomCreditLimit, which is decimal? and starts
        /// null.
        /// </summary>
        private decimal _credit_limit;
        private string _cred_no;
        private string _cred_type_code;
        /// <summary>
        /// Days is stored apart from Arrivedate, Leavedate, CheckInTime and DueCheckOutTime. A
        /// two-day gap between Arrivedate and Leavedate with Days set to 5 is accepted unchanged.
        /// </summary>
        private int? _days;
        private DateTime? _due_check_out_time;
        private string _email;
        private int? _free_talk;
        private decimal? _gift_flash_limit;
        private string _group_mark;
        private string _guarantee_no;
        private string _hotelcode;
        private int? _id;
        private string _in_class_no;
        private string _in_creater;
        private string _in_order_no;
        /// <summary>
        /// InState1 and InState2 are two independent strings. Setting one never changes the other.
        /// </summary>
        private string _in_state1;
        private string _in_state2;
        private string _invoice_no;
        /// <summary>
        /// IsHandPrice is int?, not bool, so null is a separate state from 0.
        /// </summary>
        private int? _is_handprice;
        private DateTime? _leavedate;
        private string _market_type;
        private string _medi_code;
        private string _member_acc_no;
        private string _name;
        private int? _need_breakfast;
        private string _order_no;
        private string _order_source;
        private string _order_type;
        private string _others;
        private string _park_no;
        private decimal? _price;
        private string _receptionist;
        private string _rela_code;
        private string _remark;
        private string _room_code;
        private decimal? _room_credit_limit;
        private string _room_manage_remark;
        private string _room_manage_state;
        private string _room_no;
        private string _room_type_code;
        private string _salesman;
        /// <summary>
        /// Secrecy is a string here but int? in TUMedi and TUProtocolUnit. Copying between them
        /// needs parsing or ToString.
        /// </summary>
        private string _secrecy;
        private string _spell;
        private string _standard;
        /// <summary>
        /// StandardType is int? here but a string in TUHistoryOrder, TUOrderRela, TUMedi,
        /// TUProtocolUnit, TUReserve and TUTeam. Each copy between them needs a conversion.
        /// </summary>
        private int? _standard_type;
        private string _third_order_no;
        private string _unit_acc_no;

        public int? AccountTo
        {
            get { return _account_to; }
            set { _account_to = value; }
        }

        public string ActivityCode
        {
            get { return _activity_code; }
            set { _activity_code = value; }
        }

        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public string ArchivesNo
        {
            get { return _archives_no; }
            set { _archives_no = value; }
        }

        public DateTime? Arrivedate
        {
            get { return _arrivedate; }
            set { _arrivedate = value; }
        }

        public string Breakfast
        {
            get { return _breakfast; }
            set { _breakfast = value; }
        }

        public string CallLevel
        {
            get { return _call_level; }
            set { _call_level = value; }
        }

        public string Cancel_Auto
        {
            get { return _cancel_auto; }
            set { _cancel_auto = value; }
        }

        public string Channel
        {
            get { return _channel; }
            set { _channel = value; }
        }

        public DateTime? CheckInTime
        {
            get { return _check_in_time; }
            set { _check_in_time = value; }
        }

        public DateTime? CreateTime
        {
            get { return _create_time; }
            set { _create_time = value; }
        }

        public decimal CreditLimit
        {
            get { return _credit_limit; }
            set { _credit_limit = value; }
        }

        public string CredNo
        {
            get { return _cred_no; }
            set { _cred_no = value; }
        }

        public string CredTypeCode
        {
            get { return _cred_type_code; }
            set { _cred_type_code = value; }
        }

        public int? Days
        {
            get { return _days; }
            set { _days = value; }
        }

        public DateTime? DueCheckOutTime
        {
            get { return _due_check_out_time; }
            set { _due_check_out_time = value; }
        }

        public string Email
        {
            get { return _email; }
            set { _email = value; }
        }

        public int? FreeTalk
        {
            get { return _free_talk; }
            set { _free_talk = value; }
        }

        public decimal? Gift_flash_limit
        {
            get { return _gift_flash_limit; }
            set { _gift_flash_limit = value; }
        }

        public string GroupMark
        {
            get { return _group_mark; }
            set { _group_mark = value; }
        }

        public string GuaranteeNo
        {
            get { return _guarantee_no; }
            set { _guarantee_no = value; }
        }

        public string Hotelcode
        {
            get { return _hotelcode; }
            set { _hotelcode = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string InClassNo
        {
            get { return _in_class_no; }
            set { _in_class_no = value; }
        }

        public string InCreater
        {
            get { return _in_creater; }
            set { _in_creater = value; }
        }

        public string InOrderNo
        {
            get { return _in_order_no; }
            set { _in_order_no = value; }
        }

        public string InState1
        {
            get { return _in_state1; }
            set { _in_state1 = value; }
        }

        public string InState2
        {
            get { return _in_state2; }
            set { _in_state2 = value; }
        }

        public string InvoiceNo
        {
            get { return _invoice_no; }
            set { _invoice_no = value; }
        }

        public int? IsHandPrice
        {
            get { return _is_handprice; }
            set { _is_handprice = value; }
        }

        public DateTime? Leavedate
        {
            get { return _leavedate; }
            set { _leavedate = value; }
        }

        public string MarketType
        {
            get { return _market_type; }
            set { _market_type = value; }
        }

        public string MediCode
        {
            get { return _medi_code; }
            set { _medi_code = value; }
        }

        public string MemberAccNo
        {
            get { return _member_acc_no; }
            set { _member_acc_no = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int? NeedBreakfast
        {
            get { return _need_breakfast; }
            set { _need_breakfast = value; }
        }

        public string OrderNo
        {
            get { return _order_no; }
            set { _order_no = value; }
        }

        public string OrderSource
        {
            get { return _order_source; }
            set { _order_source = value; }
        }

        public string OrderType
        {
            get { return _order_type; }
            set { _order_type = value; }
        }

        public string Others
        {
            get { return _others; }
            set { _others = value; }
        }

        public string ParkNo
        {
            get { return _park_no; }
            set { _park_no = value; }
        }

        public decimal? Price
        {
            get { return _price; }
            set { _price = value; }
        }

        public string Receptionist
        {
            get { return _receptionist; }
            set { _receptionist = value; }
        }

        public string RelaCode
        {
            get { return _rela_code; }
            set { _rela_code = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public string RoomCode
        {
            get { return _room_code; }
            set { _room_code = value; }
        }

        public decimal? RoomCreditLimit
        {
            get { return _room_credit_limit; }
            set { _room_credit_limit = value; }
        }

        public string RoomManageRemark
        {
            get { return _room_manage_remark; }
            set { _room_manage_remark = value; }
        }

        public string RoomManageState
        {
            get { return _room_manage_state; }
            set { _room_manage_state = value; }
        }

        public string RoomNo
        {
            get { return _room_no; }
            set { _room_no = value; }
        }

        public string RoomTypeCode
        {
            get { return _room_type_code; }
            set { _room_type_code = value; }
        }

        public string Salesman
        {
            get { return _salesman; }
            set { _salesman = value; }
        }

        public string Secrecy
        {
            get { return _secrecy; }
            set { _secrecy = value; }
        }

        public string Spell
        {
            get { return _spell; }
            set { _spell = value; }
        }

        public string Standard
        {
            get { return _standard; }
            set { _standard = value; }
        }

        public int? StandardType
        {
            get { return _standard_type; }
            set { _standard_type = value; }
        }

        public string ThirdOrderNo
        {
            get { return _third_order_no; }
            set { _third_order_no = value; }
        }

        public string UnitAccNo
        {
            get { return _unit_acc_no; }
            set { _unit_acc_no = value; }
        }
    }

    /// <summary>
    /// Relates an order number to a related order number, an in-order number and a related code,
    /// together with invoice, source and standard data. These links are separate strings, so
    /// keeping them consistent across rows is left to callers.
    /// </summary>
    [Serializable]
    public class TUOrderRela
    {
        private DateTime? _create_time;
        private decimal? _ff;
        private string _go_why;
        private string _group_mark;
        private string _guestsource;
        private string _hotelcode;
        private int? _id;
        private string _in_order_no;
        private string _in_state;
        private string _invoic_creater;
        private string _invoic_shift;
        private string _invoic_state;
        private DateTime? _invoic_time;
        private string _ledger;
        private string _main_mark;
        private string _markettype;
        private string _name;
        /// <summary>
        /// Nights is float?, unlike the int? day counts elsewhere, so it can hold a fraction such
        /// as 0.5. Converting to int truncates toward zero, so (int)1.5f is 1, and equality tests
        /// on computed floats can miss because of rounding.
        /// </summary>
        private float? _nights;
        private string _order_no;
        private string _order_type;
        private string _rela_code;
        /// <summary>
        /// RelatedOrderNo, InOrderNo and OrderNo are independent strings. The class never checks
        /// that they differ or that any of them is set.
        /// </summary>
        private string _related_order_no;
        private string _roomn;
        private string _source;
        private string _standard;
        private string _standard_type;
        private string _third_order_no;
        /// <summary>
        /// WhereBegintime with WhereEndtime, WhereCheckIntime with WhereCheckIntime2, and
        /// WhereOuttime with WhereOuttime2 form three pairs of independent nullable dates. No
        /// ordering is kept within a pair, and WhereCondition is a free string stored beside them.
        /// </summary>
        private DateTime? _where_begintime;
        private DateTime? _where_checkIntime;
        private DateTime? _where_checkIntime2;
        private string _where_condition;
        private DateTime? _where_endtime;
        private DateTime? _where_outtime;
        private DateTime? _where_outtime2;

        public DateTime? CreateTime
        {
            get { return _create_time; }
            set { _create_time = value; }
        }

        public decimal? Ff
        {
            get { return _ff; }
            set { _ff = value; }
        }

        public string GoWhy
        {
            get { return _go_why; }
            set { _go_why = value; }
        }

        public string GroupMark
        {
            get { return _group_mark; }
            set { _group_mark = value; }
        }

        public string GuestSource
        {
            get { return _guestsource; }
            set { _guestsource = value; }
        }

        public string Hotelcode
        {
            get { return _hotelcode; }
            set { _hotelcode = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string InOrderNo
        {
            get { return _in_order_no; }
            set { _in_order_no = value; }
        }

        public string InState
        {
            get { return _in_state; }
            set { _in_state = value; }
        }

        public string InvoicCreater
        {
            get { return _invoic_creater; }
            set { _invoic_creater = value; }
        }

        public string InvoicShift
        {
            get { return _invoic_shift; }
            set { _invoic_shift = value; }
        }

        public string InvoicState
        {
            get { return _invoic_state; }
            set { _invoic_state = value; }
        }

        public DateTime? InvoicTime
        {
            get { return _invoic_time; }
            set { _invoic_time = value; }
        }

        public string Ledger
        {
            get { return _ledger; }
            set { _ledger = value; }
        }

        public string MainMark
        {
            get { return _main_mark; }
            set { _main_mark = value; }
        }

        public string Markettype
        {
            get { return _markettype; }
            set { _markettype = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public float? Nights
        {
            get { return _nights; }
            set { _nights = value; }
        }

        public string OrderNo
        {
            get { return _order_no; }
            set { _order_no = value; }
        }

        public string OrderType
        {
            get { return _order_type; }
            set { _order_type = value; }
        }

        public string RelaCode
        {
            get { return _rela_code; }
            set { _rela_code = value; }
        }

        public string RelatedOrderNo
        {
            get { return _related_order_no; }
            set { _related_order_no = value; }
        }

        public string Roomn
        {
            get { return _roomn; }
            set { _roomn = value; }
        }

        public string Source
        {
            get { return _source; }
            set { _source = value; }
        }

        public string Standard
        {
            get { return _standard; }
            set { _standard = value; }
        }

        public string StandardType
        {
            get { return _standard_type; }
            set { _standard_type = value; }
        }

        public string ThirdOrderNo
        {
            get { return _third_order_no; }
            set { _third_order_no = value; }
        }

        public DateTime? WhereBegintime
        {
            get { return _where_begintime; }
            set { _where_begintime = value; }
        }

        public DateTime? WhereCheckIntime
        {
            get { return _where_checkIntime; }
            set { _where_checkIntime = value; }
        }

        public DateTime? WhereCheckIntime2
        {
            get { return _where_checkIntime2; }
            set { _where_checkIntime2 = value; }
        }

        public string WhereCondition
        {
            get { return _where_condition; }
            set { _where_condition = value; }
        }

        public DateTime? WhereEndtime
        {
            get { return _where_endtime; }
            set { _where_endtime = value; }
        }

        public DateTime? WhereOuttime
        {
            get { return _where_outtime; }
            set { _where_outtime = value; }
        }

        public DateTime? WhereOuttime2
        {
            get { return _where_outtime2; }
            set { _where_outtime2 = value; }
        }
    }

    /// <summary>
    /// Stores one parking record: car, guest, order and room references, lot and space, rate, type
    /// flags and several times. AutoEntryAccount, GuestType and ParkingType are int? and accept any
    /// int or null.
    /// </summary>
    [Serializable]
    public class TUParkingManagement
    {
        private string _archivesNo;
        private int? _autoEntryAccount;
        private string _carNo;
        private int? _guestType;
        private string _hotelCode;
        /// <summary>
        /// This backing field is named id, without the underscore the other fields use.
        /// [Serializable] formatters key private fields by name, so renaming it changes the
        /// serialized form.
        /// </summary>
        private long? id;
        private string _name;
        private string _operator;
        private string _orderNo;
        private string _parkingLot;
        private string _parkingNo;
        /// <summary>
        /// ParkingRate is decimal? and nothing here multiplies it by a duration. Under lifted
        /// arithmetic, a null rate times any number is null.
        /// </summary>
        private decimal? _parkingRate;
        private int? _parkingType;
        private DateTime? _pointTime;
        private DateTime? _registerTime;
        private string _roomCode;
        private string _roomNo;
        /// <summary>
        /// ShifNo and Shiftno are backed by two separate fields. Writing one leaves the other
        /// unchanged.
        /// </summary>
        private string _shif_no;
        private string _shiftno;
        private string _spacetitle;
        private string _telNo;
        private DateTime? _updateTime;
        /// <summary>
        /// Validdate1 and Validdate2 are independent nullable dates, with no ordering kept between
        /// them. PointTime, RegisterTime and UpdateTime are likewise stored only as assigned.
        /// </summary>
        private DateTime? _validdate1;
        private DateTime? _validdate2;

        public string ArchivesNo
        {
            get { return _archivesNo; }
            set { _archivesNo = value; }
        }

        public int? AutoEntryAccount
        {
            get { return _autoEntryAccount; }
            set { _autoEntryAccount = value; }
        }

        public string CarNo
        {
            get { return _carNo; }
            set { _carNo = value; }
        }

        public int? GuestType
        {
            get { return _guestType; }
            set { _guestType = value; }
        }

        public string HotelCode
        {
            get { return _hotelCode; }
            set { _hotelCode = value; }
        }

        public long? Id
        {
            get { return id; }
            set { id = value; }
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

        public string OrderNo
        {
            get { return _orderNo; }
            set { _orderNo = value; }
        }

        public string ParkingLot
        {
            get { return _parkingLot; }
            set { _parkingLot = value; }
        }

        public string ParkingNo
        {
            get { return _parkingNo; }
            set { _parkingNo = value; }
        }

        public decimal? ParkingRate
        {
            get { return _parkingRate; }
            set { _parkingRate = value; }
        }

        public int? ParkingType
        {
            get { return _parkingType; }
            set { _parkingType = value; }
        }

        public DateTime? PointTime
        {
            get { return _pointTime; }
            set { _pointTime = value; }
        }

        public DateTime? RegisterTime
        {
            get { return _registerTime; }
            set { _registerTime = value; }
        }

        public string RoomCode
        {
            get { return _roomCode; }
            set { _roomCode = value; }
        }

        public string RoomNo
        {
            get { return _roomNo; }
            set { _roomNo = value; }
        }

        public string ShifNo
        {
            get { return _shif_no; }
            set { _shif_no = value; }
        }

        public string Shiftno
        {
            get { return _shiftno; }
            set { _shiftno = value; }
        }

        public string SpaceTitle
        {
            get { return _spacetitle; }
            set { _spacetitle = value; }
        }

        public string TelNo
        {
            get { return _telNo; }
            set { _telNo = value; }
        }

        public DateTime? UpdateTime
        {
            get { return _updateTime; }
            set { _updateTime = value; }
        }

        public DateTime? Validdate1
        {
            get { return _validdate1; }
            set { _validdate1 = value; }
        }

        public DateTime? Validdate2
        {
            get { return _validdate2; }
            set { _validdate2 = value; }
        }
    }

    /// <summary>
    /// Holds one row of PayCode and PayName under a hotel code and Id. The class does not stop two
    /// instances from sharing a code.
    /// </summary>
    [Serializable]
    public class TUPayMethod
    {
        private string _hotel_code;
        private int? _id;
        private string _pay_code;
        private string _pay_name;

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

        public string PayCode
        {
            get { return _pay_code; }
            set { _pay_code = value; }
        }

        public string PayName
        {
            get { return _pay_name; }
            set { _pay_name = value; }
        }
    }

    /// <summary>
    /// Pairs a ModelCode with a ProjectCode under a hotel code. All three are strings, none is
    /// required, and the class checks nothing about them.
    /// </summary>
    [Serializable]
    public class TUProjectRela
    {
        private string _hotelcode;
        private string _model_code;
        private string _project_code;

        public string Hotelcode
        {
            get { return _hotelcode; }
            set { _hotelcode = value; }
        }

        public string ModelCode
        {
            get { return _model_code; }
            set { _model_code = value; }
        }

        public string ProjectCode
        {
            get { return _project_code; }
            set { _project_code = value; }
        }
    }

    /// <summary>
    /// Holds prices for one room type under an ArchivesNo: Price, StartPrice, AddUnitTimePrice,
    /// AddTopMoney and FirstDeposit, each decimal? and never combined here. The same add, start and
    /// deposit members appear in TUMedRakeBack, which names its base price RoomPrice and keys by
    /// MediCode instead.
    /// </summary>
    [Serializable]
    public class TUProtocolPrice
    {
        private decimal? _add_top_money;
        private decimal? _add_unit_time_price;
        private string _archives_no;
        private decimal? _first_deposit;
        private string _hotel_code;
        private int? _id;
        /// <summary>
        /// LastModTime is set only by callers. Changing any price through its setter leaves it
        /// untouched.
        /// </summary>
        private DateTime? _last_mod_time;
        private decimal? _price;
        private string _remark;
        private string _room_type_code;
        private decimal? _start_price;

        public decimal? AddTopMoney
        {
            get { return _add_top_money; }
            set { _add_top_money = value; }
        }

        public decimal? AddUnitTimePrice
        {
            get { return _add_unit_time_price; }
            set { _add_unit_time_price = value; }
        }

        public string ArchivesNo
        {
            get { return _archives_no; }
            set { _archives_no = value; }
        }

        public decimal? FirstDeposit
        {
            get { return _first_deposit; }
            set { _first_deposit = value; }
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

        public DateTime? LastModTime
        {
            get { return _last_mod_time; }
            set { _last_mod_time = value; }
        }

        public decimal? Price
        {
            get { return _price; }
            set { _price = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public string RoomTypeCode
        {
            get { return _room_type_code; }
            set { _room_type_code = value; }
        }

        public decimal? StartPrice
        {
            get { return _start_price; }
            set { _start_price = value; }
        }
    }

    /// <summary>
    /// Holds one unit's contact, contract and balance data, stored as assigned. It parallels TUMedi
    /// but adds Addr, CurrentCode, HotelName, Name, Spell and Spells, and its property is spelled
    /// Linkman where TUMedi has LinkMan. A case-sensitive copy by name between the two will miss
    /// that pair.
    /// </summary>
    [Serializable]
    public class TUProtocolUnit
    {
        private string _addr;
        private string _archives_no;
        private decimal? _attach_amount;
        private decimal? _balance;
        private string _bank_account;
        private int? _breakfast_num;
        /// <summary>
        /// As in TUMedi, ContractBegin is a string while ContractEnd is a DateTime?, so comparing
        /// them requires parsing ContractBegin.
        /// </summary>
        private string _contract_begin;
        private DateTime? _contract_end;
        private string _contract_no;
        private string _creater;
        private DateTime? _create_time;
        private string _current_code;
        private string _email;
        private string _fax;
        private string _hotel_code;
        private string _hotel_name;
        private int? _id;
        private int? _is_disable;
        private string _link_man;
        private string _mobile;
        private string _name;
        private string _remark;
        private int? _secrecy;
        private string _source;
        /// <summary>
        /// Spell and Spells are separate strings, and neither is derived from the other or from
        /// Name.
        /// </summary>
        private string _spell;
        private string _spells;
        private string _standard;
        private string _standard_type;
        private string _tel;
        private string _user_id;

        public string Addr
        {
            get { return _addr; }
            set { _addr = value; }
        }

        public string ArchivesNo
        {
            get { return _archives_no; }
            set { _archives_no = value; }
        }

        public decimal? AttachAmount
        {
            get { return _attach_amount; }
            set { _attach_amount = value; }
        }

        public decimal? Balance
        {
            get { return _balance; }
            set { _balance = value; }
        }

        public string BankAccount
        {
            get { return _bank_account; }
            set { _bank_account = value; }
        }

        public int? BreakfastNum
        {
            get { return _breakfast_num; }
            set { _breakfast_num = value; }
        }

        public string ContractBegin
        {
            get { return _contract_begin; }
            set { _contract_begin = value; }
        }

        public DateTime? ContractEnd
        {
            get { return _contract_end; }
            set { _contract_end = value; }
        }

        public string ContractNo
        {
            get { return _contract_no; }
            set { _contract_no = value; }
        }

        public string Creater
        {
            get { return _creater; }
            set { _creater = value; }
        }

        public DateTime? CreateTime
        {
            get { return _create_time; }
            set { _create_time = value; }
        }

        public string CurrentCode
        {
            get { return _current_code; }
            set { _current_code = value; }
        }

        public string Email
        {
            get { return _email; }
            set { _email = value; }
        }

        public string Fax
        {
            get { return _fax; }
            set { _fax = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public string HotelName
        {
            get { return _hotel_name; }
            set { _hotel_name = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int? IsDisable
        {
            get { return _is_disable; }
            set { _is_disable = value; }
        }

        public string Linkman
        {
            get { return _link_man; }
            set { _link_man = value; }
        }

        public string Mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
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

        public int? Secrecy
        {
            get { return _secrecy; }
            set { _secrecy = value; }
        }

        public string Source
        {
            get { return _source; }
            set { _source = value; }
        }

        public string Spell
        {
            get { return _spell; }
            set { _spell = value; }
        }

        public string Spells
        {
            get { return _spells; }
            set { _spells = value; }
        }

        public string Standard
        {
            get { return _standard; }
            set { _standard = value; }
        }

        public string StandardType
        {
            get { return _standard_type; }
            set { _standard_type = value; }
        }

        public string Tel
        {
            get { return _tel; }
            set { _tel = value; }
        }

        public string UserId
        {
            get { return _user_id; }
            set { _user_id = value; }
        }
    }

    /// <summary>
    /// Holds one reserve record with guest, channel, guarantee, timing and pricing fields, stored
    /// as assigned. Daynum is independent of InTime and OutTime, so the count and the dates can
    /// disagree.
    /// </summary>
    [Serializable]
    public class TUReserve
    {
        private string _activity_code;
        private string _batch_no;
        private string _channel;
        private string _creater;
        private DateTime? _create_time;
        /// <summary>
        /// CreateTime is DateTime? but CreateTime1 and CreateTime2 are strings. Likewise InTime and
        /// InTime1 are DateTime? while InTime2 is a string, and none of the string members is
        /// parsed from or filled in by its dated neighbour.
        /// </summary>
        private string _create_time1;
        private string _create_time2;
        /// <summary>
        /// CreditLimit and Gift_flash_limit are plain decimals here, so they read 0 when unset.
        /// TUOrder types Gift_flash_limit as decimal?, so copying it across needs ?? or .Value.
        /// </summary>
        private decimal _credit_limit;
        private string _cred_no;
        private int? _daynum;
        private string _displayorder;
        private decimal _gift_flash_limit;
        private string _groupname;
        /// <summary>
        /// GuaranteeAmount and RoomCreditLimit are decimal? and read null when unset, unlike the
        /// two plain decimals above. GuaranteeTpye is a free string and is not checked against the
        /// amount.
        /// </summary>
        private decimal? _guarantee_amount;
        private string _guarantee_tpye;
        private string _hotelcode;
        private int? _id;
        private DateTime? _in_time;
        private DateTime? _in_time1;
        private string _in_time2;
        /// <summary>
        /// Isenable is bool?, giving three states: true, false and null. Isenable == true is false
        /// for null, while Isenable != false is true for null.
        /// </summary>
        private bool? _isenable;
        private int? _isgroup;
        private DateTime? _keep_time;
        /// <summary>
        /// LastArrivalDatetime and KeepTime are independent nullable dates. Nothing orders them
        /// against InTime or against each other.
        /// </summary>
        private DateTime? _last_arrival_datetime;
        private string _market_type;
        private string _medi_code;
        private string _menber_no;
        private string _mobile;
        private string _name;
        private string _order_no;
        private string _order_source;
        private string _order_type;
        private DateTime? _out_time;
        private string _receptionist;
        private string _remark;
        private decimal? _room_credit_limit;
        private string _salesman;
        private string _standard;
        private string _standard_type;
        private string _state;
        private string _third_order_no;
        private string _unit_acc_no;

        public string ActivityCode
        {
            get { return _activity_code; }
            set { _activity_code = value; }
        }

        public string BatchNo
        {
            get { return _batch_no; }
            set { _batch_no = value; }
        }

        public string Channel
        {
            get { return _channel; }
            set { _channel = value; }
        }

        public string Creater
        {
            get { return _creater; }
            set { _creater = value; }
        }

        public DateTime? CreateTime
        {
            get { return _create_time; }
            set { _create_time = value; }
        }

        public string CreateTime1
        {
            get { return _create_time1; }
            set { _create_time1 = value; }
        }

        public string CreateTime2
        {
            get { return _create_time2; }
            set { _create_time2 = value; }
        }

        public decimal CreditLimit
        {
            get { return _credit_limit; }
            set { _credit_limit = value; }
        }

        public string CredNo
        {
            get { return _cred_no; }
            set { _cred_no = value; }
        }

        public int? Daynum
        {
            get { return _daynum; }
            set { _daynum = value; }
        }

        public string Displayorder
        {
            get { return _displayorder; }
            set { _displayorder = value; }
        }

        public decimal Gift_flash_limit
        {
            get { return _gift_flash_limit; }
            set { _gift_flash_limit = value; }
        }

        public string Groupname
        {
            get { return _groupname; }
            set { _groupname = value; }
        }

        public decimal? GuaranteeAmount
        {
            get { return _guarantee_amount; }
            set { _guarantee_amount = value; }
        }

        public string GuaranteeTpye
        {
            get { return _guarantee_tpye; }
            set { _guarantee_tpye = value; }
        }

        public string Hotelcode
        {
            get { return _hotelcode; }
            set { _hotelcode = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public DateTime? InTime
        {
            get { return _in_time; }
            set { _in_time = value; }
        }

        public DateTime? InTime1
        {
            get { return _in_time1; }
            set { _in_time1 = value; }
        }

        public string InTime2
        {
            get { return _in_time2; }
            set { _in_time2 = value; }
        }

        public bool? Isenable
        {
            get { return _isenable; }
            set { _isenable = value; }
        }

        public int? Isgroup
        {
            get { return _isgroup; }
            set { _isgroup = value; }
        }

        public DateTime? KeepTime
        {
            get { return _keep_time; }
            set { _keep_time = value; }
        }

        public DateTime? LastArrivalDatetime
        {
            get { return _last_arrival_datetime; }
            set { _last_arrival_datetime = value; }
        }

        public string MarketType
        {
            get { return _market_type; }
            set { _market_type = value; }
        }

        public string MediCode
        {
            get { return _medi_code; }
            set { _medi_code = value; }
        }

        public string MenberNo
        {
            get { return _menber_no; }
            set { _menber_no = value; }
        }

        public string Mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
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

        public string OrderSource
        {
            get { return _order_source; }
            set { _order_source = value; }
        }

        public string OrderType
        {
            get { return _order_type; }
            set { _order_type = value; }
        }

        public DateTime? OutTime
        {
            get { return _out_time; }
            set { _out_time = value; }
        }

        public string Receptionist
        {
            get { return _receptionist; }
            set { _receptionist = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public decimal? RoomCreditLimit
        {
            get { return _room_credit_limit; }
            set { _room_credit_limit = value; }
        }

        public string Salesman
        {
            get { return _salesman; }
            set { _salesman = value; }
        }

        public string Standard
        {
            get { return _standard; }
            set { _standard = value; }
        }

        public string StandardType
        {
            get { return _standard_type; }
            set { _standard_type = value; }
        }

        public string State
        {
            get { return _state; }
            set { _state = value; }
        }

        public string ThirdOrderNo
        {
            get { return _third_order_no; }
            set { _third_order_no = value; }
        }

        public string UnitAccNo
        {
            get { return _unit_acc_no; }
            set { _unit_acc_no = value; }
        }
    }

    /// <summary>
    /// Holds one room line with OrderNo and MainOrderNo as separate strings, plus room type, room
    /// code, price, count and state. The class does not check that MainOrderNo is set or that it
    /// differs from OrderNo.
    /// </summary>
    [Serializable]
    public class TUReserveRoom
    {
        private string _activity_code;
        /// <summary>
        /// Amount is an int? count with no lower bound, so 0 and negative values are accepted.
        /// </summary>
        private int? _amount;
        /// <summary>
        /// BreakFast is long? here, while breakfast counts are int? in TURoomPrice and a string in
        /// RoomPriceModelNew and TUOrder. Moving it to an int? needs a cast that can overflow above
        /// 2,147,483,647.
        /// </summary>
        private long? _break_fast;
        private DateTime? _create_time;
        private string _event_name;
        private string _event_type;
        private string _hotelcode;
        /// <summary>
        /// Id is long? as in TUMemberType and TURoomPrice, so copying to the int? ids used
        /// elsewhere needs an explicit cast.
        /// </summary>
        private long? _id;
        private int? _is_handprice;
        private string _main_order_no;
        private string _order_no;
        private decimal? _price;
        private string _remark;
        private string _room_code;
        private string _roomtype_code;
        private string _state;
        private string _unit_acc_no;

        public string ActivityCode
        {
            get { return _activity_code; }
            set { _activity_code = value; }
        }

        public int? Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }

        public long? BreakFast
        {
            get { return _break_fast; }
            set { _break_fast = value; }
        }

        public DateTime? CreateTime
        {
            get { return _create_time; }
            set { _create_time = value; }
        }

        public string EventName
        {
            get { return _event_name; }
            set { _event_name = value; }
        }

        public string EventType
        {
            get { return _event_type; }
            set { _event_type = value; }
        }

        public string Hotelcode
        {
            get { return _hotelcode; }
            set { _hotelcode = value; }
        }

        public long? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int? IsHandPrice
        {
            get { return _is_handprice; }
            set { _is_handprice = value; }
        }

        public string MainOrderNo
        {
            get { return _main_order_no; }
            set { _main_order_no = value; }
        }

        public string OrderNo
        {
            get { return _order_no; }
            set { _order_no = value; }
        }

        public decimal? Price
        {
            get { return _price; }
            set { _price = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public string RoomCode
        {
            get { return _room_code; }
            set { _room_code = value; }
        }

        public string RoomtypeCode
        {
            get { return _roomtype_code; }
            set { _roomtype_code = value; }
        }

        public string State
        {
            get { return _state; }
            set { _state = value; }
        }

        public string UnitAccNo
        {
            get { return _unit_acc_no; }
            set { _unit_acc_no = value; }
        }
    }

    /// <summary>
    /// Holds one price set for a room type under a TypeCode: DiscountPrice, StartPrice,
    /// AddUnitTimePrice, AddTopMoney and FirstDeposit, plus a breakfast count. LastModTime is
    /// stored only as assigned, and no setter refreshes it.
    /// </summary>
    [Serializable]
    public class TURoomPrice
    {
        private decimal? _add_top_money;
        private decimal? _add_unit_time_price;
        /// <summary>
        /// BreakfastNum is int? here but a string in RoomPriceModelNew. Going from there to here
        /// needs int.Parse or TryParse, where int.Parse("") throws FormatException, and going back
        /// needs ToString, where null becomes an empty result.
        /// </summary>
        private int? _breakfast_num;
        /// <summary>
        /// DiscountPrice and StartPrice are independent decimal? values, and nothing checks one
        /// against the other.
        /// </summary>
        private decimal? _discount_price;
        private decimal? _first_deposit;
        private string _hotel_code;
        private long? _id;
        private DateTime? _last_mod_time;
        private string _remark;
        private string _roomtype_code;
        private decimal? _start_price;
        private string _type_code;

        public decimal? AddTopMoney
        {
            get { return _add_top_money; }
            set { _add_top_money = value; }
        }

        public decimal? AddUnitTimePrice
        {
            get { return _add_unit_time_price; }
            set { _add_unit_time_price = value; }
        }

        public int? BreakfastNum
        {
            get { return _breakfast_num; }
            set { _breakfast_num = value; }
        }

        public decimal? DiscountPrice
        {
            get { return _discount_price; }
            set { _discount_price = value; }
        }

        public decimal? FirstDeposit
        {
            get { return _first_deposit; }
            set { _first_deposit = value; }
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

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public string RoomtypeCode
        {
            get { return _roomtype_code; }
            set { _roomtype_code = value; }
        }

        public decimal? StartPrice
        {
            get { return _start_price; }
            set { _start_price = value; }
        }

        public string TypeCode
        {
            get { return _type_code; }
            set { _type_code = value; }
        }
    }

    /// <summary>
    /// Holds one record with TeamName, IsGroup, MaleCode and the channel, market, standard, guest
    /// and timing fields. IsGroup is int?, as are Isgroup in TUReserve and IsGroup in TUMember, so
    /// null is a state separate from 0.
    /// </summary>
    [Serializable]
    public class TUTeam
    {
        private string _channel;
        private string _cred_no;
        /// <summary>
        /// DayNum is independent of InTime and OutTime, so all three can disagree.
        /// </summary>
        private int? _daynum;
        private string _hotelcode;
        /// <summary>
        /// InState and State are separate strings, and setting one never changes the other.
        /// </summary>
        private string _in_state;
        private DateTime? _in_time;
        private int? _isgroup;
        private string _male_code;
        private string _market_type;
        private string _menber_no;
        private string _mobile;
        private string _name;
        private DateTime? _out_time;
        private string _receptionist;
        private string _rela_code;
        private string _standard;
        private string _standard_type;
        private string _state;
        private string _team_name;
        private string _unit_acc_no;

        public string Channel
        {
            get { return _channel; }
            set { _channel = value; }
        }

        public string CredNo
        {
            get { return _cred_no; }
            set { _cred_no = value; }
        }

        public int? DayNum
        {
            get { return _daynum; }
            set { _daynum = value; }
        }

        public string Hotelcode
        {
            get { return _hotelcode; }
            set { _hotelcode = value; }
        }

        public string InState
        {
            get { return _in_state; }
            set { _in_state = value; }
        }

        public DateTime? InTime
        {
            get { return _in_time; }
            set { _in_time = value; }
        }

        public int? IsGroup
        {
            get { return _isgroup; }
            set { _isgroup = value; }
        }

        public string MaleCode
        {
            get { return _male_code; }
            set { _male_code = value; }
        }

        public string MarketType
        {
            get { return _market_type; }
            set { _market_type = value; }
        }

        public string MenberNo
        {
            get { return _menber_no; }
            set { _menber_no = value; }
        }

        public string Mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public DateTime? OutTime
        {
            get { return _out_time; }
            set { _out_time = value; }
        }

        public string Receptionist
        {
            get { return _receptionist; }
            set { _receptionist = value; }
        }

        public string RelaCode
        {
            get { return _rela_code; }
            set { _rela_code = value; }
        }

        public string Standard
        {
            get { return _standard; }
            set { _standard = value; }
        }

        public string StandardType
        {
            get { return _standard_type; }
            set { _standard_type = value; }
        }

        public string State
        {
            get { return _state; }
            set { _state = value; }
        }

        public string TeamName
        {
            get { return _team_name; }
            set { _team_name = value; }
        }

        public string UnitAccNo
        {
            get { return _unit_acc_no; }
            set { _unit_acc_no = value; }
        }
    }

    /// <summary>
    /// Stores personal and certificate data tied to a CheckInNo and a RoomCode. Its members differ
    /// in name from TUGuest's: IdNumber versus CertNo and CredTypeCode versus CertType. Filling
    /// TUCheckIn.Tutogethers from these rows therefore needs each member mapped by hand.
    /// </summary>
    [Serializable]
    public class TUTogether
    {
        private string _address;
        private DateTime? _birthday;
        private string _checkinno;
        private DateTime? _create_time;
        private string _cred_type_code;
        private string _email;
        private string _hotel_code;
        private int? _id;
        /// <summary>
        /// IdNumber and CredTypeCode are free strings, with no format or pairing check between
        /// them.
        /// </summary>
        private string _idnumber;
        private string _mobile;
        private string _name;
        private string _nation;
        /// <summary>
        /// Photo is shared by reference, as in TUGuest: the getter returns the stored array, so
        /// writes into it change this object.
        /// </summary>
        private byte[] _photo;
        private string _remark;
        private string _roomCode;
        private int? _sex;

        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public DateTime? Birthday
        {
            get { return _birthday; }
            set { _birthday = value; }
        }

        public string CheckInNo
        {
            get { return _checkinno; }
            set { _checkinno = value; }
        }

        public DateTime? CreateTime
        {
            get { return _create_time; }
            set { _create_time = value; }
        }

        public string CredTypeCode
        {
            get { return _cred_type_code; }
            set { _cred_type_code = value; }
        }

        public string Email
        {
            get { return _email; }
            set { _email = value; }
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

        public string IdNumber
        {
            get { return _idnumber; }
            set { _idnumber = value; }
        }

        public string Mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Nation
        {
            get { return _nation; }
            set { _nation = value; }
        }

        public byte[] Photo
        {
            get { return _photo; }
            set { _photo = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public string RoomCode
        {
            get { return _roomCode; }
            set { _roomCode = value; }
        }

        public int? Sex
        {
            get { return _sex; }
            set { _sex = value; }
        }
    }

    /// <summary>
    /// Keeps only reference strings, namely ArchivesNo, CheckInNo, OrderNo and RoomNo, with
    /// HotelCode, CreateTime, Remark and an int? Id. None of TUTogether's personal members appear
    /// here.
    /// </summary>
    [Serializable]
    public class TUTogetherNew
    {
        private string _archives_no;
        private string _check_in_no;
        private DateTime? _create_time;
        private string _hotel_code;
        private int? _id;
        private string _order_no;
        private string _remark;
        private string _room_no;

        public string ArchivesNo
        {
            get { return _archives_no; }
            set { _archives_no = value; }
        }

        public string CheckInNo
        {
            get { return _check_in_no; }
            set { _check_in_no = value; }
        }

        public DateTime? CreateTime
        {
            get { return _create_time; }
            set { _create_time = value; }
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

        public string OrderNo
        {
            get { return _order_no; }
            set { _order_no = value; }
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
}
