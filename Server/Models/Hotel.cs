/*
 * Declares the hotel side's data holders and one enum. Nearly every member is a private field
 * behind a get/set pair with no checks. The exceptions are THAccounts.Amount and Sum, which read
 * the same field as Money, and THUnitAccount.IsRef, which is worked out from Id on each read.
 * Classes marked [DataContract] go on the wire only through their [DataMember] fields, under the
 * names given there. The rest are [Serializable], so field-based serializers use the private field
 * names. Nullable members tell unset apart from zero; the few plain decimal, int and long members
 * start at 0.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.NewModel.PingLianKeJi;

namespace MELREVIO.Server.Models.Hotel
{
    /// <summary>
    /// Thirteen members, all nullable or reference types, so a fresh instance is entirely null.
    /// Property names mix lower case (arrdate, certno, guestname) with Pascal case (Checkindate,
    /// HotelCode). Any serializer or binder that goes by property name sees exactly this casing, so
    /// case-sensitive matching must use the names as spelled.
    /// </summary>
    [Serializable]
    public class AddressBook
    {
        private DateTime? _arrdate;
        private string _certno;
        private DateTime? _checkindate;
        private DateTime? _checkoutdate;
        private DateTime? _depdate;
        private string _guestname;
        private string _hotel_code;
        private string _hotel_name;
        private string _mobile;
        /// <summary>
        /// roomid is an int? while roomno beside it is a string. The two are separate fields, and
        /// neither is derived from the other.
        /// </summary>
        private int? _roomid;
        private string _roomno;
        private string _sex;
        private string _state;

        public DateTime? arrdate
        {
            get { return _arrdate; }
            set { _arrdate = value; }
        }

        public string certno
        {
            get { return _certno; }
            set { _certno = value; }
        }

        public DateTime? Checkindate
        {
            get { return _checkindate; }
            set { _checkindate = value; }
        }

        public DateTime? Checkoutdate
        {
            get { return _checkoutdate; }
            set { _checkoutdate = value; }
        }

        public DateTime? depdate
        {
            get { return _depdate; }
            set { _depdate = value; }
        }

        public string guestname
        {
            get { return _guestname; }
            set { _guestname = value; }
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

        public string mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }

        public int? roomid
        {
            get { return _roomid; }
            set { _roomid = value; }
        }

        public string roomno
        {
            get { return _roomno; }
            set { _roomno = value; }
        }

        public string sex
        {
            get { return _sex; }
            set { _sex = value; }
        }

        public string state
        {
            get { return _state; }
            set { _state = value; }
        }
    }

    /// <summary>
    /// A row of eleven members. Num and Type are int?, Price is decimal?, and ValidDate and
    /// Createtime are DateTime?. There is no total member: a line amount is left to the reader, for
    /// example Num 2 × Price 15.00 = 30.00 after unwrapping both nullables.
    /// </summary>
    [Serializable]
    public class BreakFastDayReport
    {
        private string _breakfastno;
        private string _orderno;
        private string _roomno;
        private string _state;
        private string _standard_name;
        private string _creater;
        private int? _num;
        private int? _type;
        private decimal? _price;
        private DateTime? _valid_date;
        private DateTime? _createtime;

        public string Breakfastno
        {
            get { return _breakfastno; }
            set { _breakfastno = value; }
        }

        public string Orderno
        {
            get { return _orderno; }
            set { _orderno = value; }
        }

        public string Roomno
        {
            get { return _roomno; }
            set { _roomno = value; }
        }

        public string State
        {
            get { return _state; }
            set { _state = value; }
        }

        public string StandardName
        {
            get { return _standard_name; }
            set { _standard_name = value; }
        }

        public string Creater
        {
            get { return _creater; }
            set { _creater = value; }
        }

        public int? Num
        {
            get { return _num; }
            set { _num = value; }
        }

        public int? Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public decimal? Price
        {
            get { return _price; }
            set { _price = value; }
        }

        public DateTime? ValidDate
        {
            get { return _valid_date; }
            set { _valid_date = value; }
        }

        public DateTime? Createtime
        {
            get { return _createtime; }
            set { _createtime = value; }
        }
    }

    /// <summary>
    /// All eight members are strings, including changeRoomTime and days. Nothing here parses or
    /// checks them, so any date or number in them must be converted by whoever reads the object.
    /// </summary>
    [Serializable]
    public class ChangeRoom
    {
        private string _change_room_time;
        private string _days;
        private string _free_room;
        private string _team_name;
        private string _user_name;
        private string _user_sex;
        /// <summary>
        /// usriId and usroId are separate string fields. CommByChangeRoom repeats every member of
        /// this class except usroId.
        /// </summary>
        private string _usri_id;
        private string _usro_id;

        public string changeRoomTime
        {
            get { return _change_room_time; }
            set { _change_room_time = value; }
        }

        public string days
        {
            get { return _days; }
            set { _days = value; }
        }

        public string freeRoom
        {
            get { return _free_room; }
            set { _free_room = value; }
        }

        public string teamName
        {
            get { return _team_name; }
            set { _team_name = value; }
        }

        public string userName
        {
            get { return _user_name; }
            set { _user_name = value; }
        }

        public string userSex
        {
            get { return _user_sex; }
            set { _user_sex = value; }
        }

        public string usriId
        {
            get { return _usri_id; }
            set { _usri_id = value; }
        }

        public string usroId
        {
            get { return _usro_id; }
            set { _usro_id = value; }
        }
    }

    /// <summary>
    /// AverageFJ and Revenues are decimal?, Nights and RentRate are float?, and ZFS is int?. None
    /// is worked out from the others. float keeps about seven significant digits, and mixing it
    /// with decimal needs an explicit cast.
    /// </summary>
    [Serializable]
    public class CheckinAnalysisByMemberModel
    {
        private decimal? _average_fj;
        private string _member_level;
        private float? _nights;
        private float? _rent_rate;
        private decimal? _revenues;
        private int? _zfs;

        public decimal? AverageFJ
        {
            get { return _average_fj; }
            set { _average_fj = value; }
        }

        public string MemberLevel
        {
            get { return _member_level; }
            set { _member_level = value; }
        }

        public float? Nights
        {
            get { return _nights; }
            set { _nights = value; }
        }

        public float? RentRate
        {
            get { return _rent_rate; }
            set { _rent_rate = value; }
        }

        public decimal? Revenues
        {
            get { return _revenues; }
            set { _revenues = value; }
        }

        public int? ZFS
        {
            get { return _zfs; }
            set { _zfs = value; }
        }
    }

    /// <summary>
    /// One check-in line. CheckInTime and DueCheckOutTime are independent DateTime? fields, and
    /// nothing here checks that the second comes after the first.
    /// </summary>
    [Serializable]
    public class CheckInDetail
    {
        private string _order_no;
        private string _rela_code;
        private string _group_mark;
        private string _main_mark;
        private string _in_state;
        private string _room_no;
        private string _name;
        private string _standard_type;
        private DateTime? _check_in_time;
        private DateTime? _due_check_out_time;
        /// <summary>
        /// Price is a single decimal? with no breakdown per night or per guest in this type.
        /// </summary>
        private decimal? _price;

        public string OrderNo
        {
            get { return _order_no; }
            set { _order_no = value; }
        }

        public string RelaCode
        {
            get { return _rela_code; }
            set { _rela_code = value; }
        }

        public string GroupMark
        {
            get { return _group_mark; }
            set { _group_mark = value; }
        }

        public string MainMark
        {
            get { return _main_mark; }
            set { _main_mark = value; }
        }

        public string InState
        {
            get { return _in_state; }
            set { _in_state = value; }
        }

        public string RoomNo
        {
            get { return _room_no; }
            set { _room_no = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string StandardType
        {
            get { return _standard_type; }
            set { _standard_type = value; }
        }

        public DateTime? CheckInTime
        {
            get { return _check_in_time; }
            set { _check_in_time = value; }
        }

        public DateTime? DueCheckOutTime
        {
            get { return _due_check_out_time; }
            set { _due_check_out_time = value; }
        }

        public decimal? Price
        {
            get { return _price; }
            set { _price = value; }
        }
    }

    /// <summary>
    /// Both lists are null until a caller assigns them, because the class has no constructor.
    /// Adding straight to FailOrderInfoList or SuccessOrderInfoList on a new instance throws
    /// NullReferenceException. Nothing stops the same OrderInfoManage from appearing in both lists.
    /// </summary>
    [Serializable]
    public class CheckOutResponse
    {
        private List<OrderInfoManage> _fail_order_info_list;
        private string _result_code;
        private string _result_remark;
        private List<OrderInfoManage> _success_order_info_list;

        public List<OrderInfoManage> FailOrderInfoList
        {
            get { return _fail_order_info_list; }
            set { _fail_order_info_list = value; }
        }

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

        public List<OrderInfoManage> SuccessOrderInfoList
        {
            get { return _success_order_info_list; }
            set { _success_order_info_list = value; }
        }
    }

    /// <summary>
    /// Repeats seven string members of ChangeRoom under the same names but is a separate type.
    /// Copying between the two is done member by member, and usroId has no counterpart here.
    /// </summary>
    [Serializable]
    public class CommByChangeRoom
    {
        private string _change_room_time;
        private string _days;
        private string _free_room;
        private string _team_name;
        private string _user_name;
        private string _user_sex;
        private string _usri_id;

        public string changeRoomTime
        {
            get { return _change_room_time; }
            set { _change_room_time = value; }
        }

        public string days
        {
            get { return _days; }
            set { _days = value; }
        }

        public string freeRoom
        {
            get { return _free_room; }
            set { _free_room = value; }
        }

        public string teamName
        {
            get { return _team_name; }
            set { _team_name = value; }
        }

        public string userName
        {
            get { return _user_name; }
            set { _user_name = value; }
        }

        public string userSex
        {
            get { return _user_sex; }
            set { _user_sex = value; }
        }

        public string usriId
        {
            get { return _usri_id; }
            set { _usri_id = value; }
        }
    }

    /// <summary>
    /// Id is long? here. Time and ConsumeTime are two independent DateTime? members, and Money is
    /// decimal?. Every other member is a free string, so codes such as ClassNo and Channel are not
    /// checked here.
    /// </summary>
    [Serializable]
    public class CommChildReport
    {
        private long? _id;
        private string _order_no;
        private string _no;
        private string _custom_acc;
        private string _custom_name;
        private string _business_type;
        private string _business_detail;
        private string _creater;
        private string _remark;
        private string _room_no;
        private string _name;
        private string _class_no;
        private string _channel;
        private decimal? _money;
        private DateTime? _time;
        private DateTime? _consume_time;

        public long? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string OrderNo
        {
            get { return _order_no; }
            set { _order_no = value; }
        }

        public string No
        {
            get { return _no; }
            set { _no = value; }
        }

        public string CustomAcc
        {
            get { return _custom_acc; }
            set { _custom_acc = value; }
        }

        public string CustomName
        {
            get { return _custom_name; }
            set { _custom_name = value; }
        }

        public string BusinessType
        {
            get { return _business_type; }
            set { _business_type = value; }
        }

        public string BusinessDetail
        {
            get { return _business_detail; }
            set { _business_detail = value; }
        }

        public string Creater
        {
            get { return _creater; }
            set { _creater = value; }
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

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string ClassNo
        {
            get { return _class_no; }
            set { _class_no = value; }
        }

        public string Channel
        {
            get { return _channel; }
            set { _channel = value; }
        }

        public decimal? Money
        {
            get { return _money; }
            set { _money = value; }
        }

        public DateTime? Time
        {
            get { return _time; }
            set { _time = value; }
        }

        public DateTime? ConsumeTime
        {
            get { return _consume_time; }
            set { _consume_time = value; }
        }
    }

    /// <remarks>The client reads its members under these names, so they go on the wire by them.</remarks>
    [Serializable]
    [DataContract(Name = "ComTemplate", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public class ComTemplate
    {
        /// <summary>
        /// DataContractSerializer writes only fields marked like these. With no Order set, it
        /// writes them in alphabetical order of their Name values. A new field without [DataMember]
        /// stays off the wire, and changing a Name breaks readers that expect the old name. The
        /// properties carry no attributes, so that serializer ignores their names.
        /// </summary>
        [DataMember(Name = "content")]
        private string _content;
        [DataMember(Name = "firstType")]
        private string _firstType;
        [DataMember(Name = "functionCode")]
        private string _functionCode;
        /// <summary>
        /// id and status are strings here, so any numeric meaning they have is parsed elsewhere.
        /// </summary>
        [DataMember(Name = "id")]
        private string _id;
        [DataMember(Name = "secondType")]
        private string _secondType;
        [DataMember(Name = "status")]
        private string _status;
        [DataMember(Name = "templateCode")]
        private string _templateCode;

        public string content
        {
            get { return _content; }
            set { _content = value; }
        }

        public string firstType
        {
            get { return _firstType; }
            set { _firstType = value; }
        }

        public string functionCode
        {
            get { return _functionCode; }
            set { _functionCode = value; }
        }

        public string id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string secondType
        {
            get { return _secondType; }
            set { _secondType = value; }
        }

        public string status
        {
            get { return _status; }
            set { _status = value; }
        }

        public string templateCode
        {
            get { return _templateCode; }
            set { _templateCode = value; }
        }
    }

    /// <summary>
    /// Eleven decimal? sums with no id, date or hotel code. There is no total member. Adding them
    /// with + gives null once any one is null (100 + null is null), so a grand total adds
    /// GetValueOrDefault() values instead.
    /// </summary>
    [Serializable]
    public class HotelGuestAccounts
    {
        private decimal? _sum_ali_credit_in;
        private decimal? _sum_ali_pay;
        private decimal? _sum_djj;
        private decimal? _sum_ff;
        private decimal? _sum_hyk;
        private decimal? _sum_qt;
        private decimal? _sum_w_xin_pay;
        private decimal? _sum_xf;
        private decimal? _sum_xj;
        private decimal? _sum_yhk;
        private decimal? _sum_ysq;

        public decimal? SumAliCreditIn
        {
            get { return _sum_ali_credit_in; }
            set { _sum_ali_credit_in = value; }
        }

        public decimal? SumAliPay
        {
            get { return _sum_ali_pay; }
            set { _sum_ali_pay = value; }
        }

        public decimal? SumDjj
        {
            get { return _sum_djj; }
            set { _sum_djj = value; }
        }

        public decimal? SumFF
        {
            get { return _sum_ff; }
            set { _sum_ff = value; }
        }

        public decimal? SumHYK
        {
            get { return _sum_hyk; }
            set { _sum_hyk = value; }
        }

        public decimal? SumQT
        {
            get { return _sum_qt; }
            set { _sum_qt = value; }
        }

        public decimal? SumWXinPay
        {
            get { return _sum_w_xin_pay; }
            set { _sum_w_xin_pay = value; }
        }

        public decimal? SumXF
        {
            get { return _sum_xf; }
            set { _sum_xf = value; }
        }

        public decimal? SumXJ
        {
            get { return _sum_xj; }
            set { _sum_xj = value; }
        }

        public decimal? SumYHK
        {
            get { return _sum_yhk; }
            set { _sum_yhk = value; }
        }

        public decimal? SumYSQ
        {
            get { return _sum_ysq; }
            set { _sum_ysq = value; }
        }
    }

    /// <summary>
    /// Two string members. No code here ties Hotelcodetype's values to Hotelcode.
    /// </summary>
    [Serializable]
    public class Inint
    {
        private string _hotelcode;
        private string _hotelcodetype;

        public string Hotelcode
        {
            get { return _hotelcode; }
            set { _hotelcode = value; }
        }

        public string Hotelcodetype
        {
            get { return _hotelcodetype; }
            set { _hotelcodetype = value; }
        }
    }

    /// <summary>
    /// Every member except Photo is a string, including Ltime, Roomid and Status, so nothing here
    /// parses times or numbers.
    /// </summary>
    [Serializable]
    public class JkGuest
    {
        private string _address;
        private string _guestid;
        private string _idcode;
        private string _ltime;
        private string _name;
        private string _ok;
        /// <summary>
        /// The setter keeps the caller's array itself, not a copy. Later changes to that array show
        /// through this object and go into anything serialized afterwards.
        /// </summary>
        private byte[] _photo;
        private string _roomid;
        private string _sex;
        private string _status;

        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public string Guestid
        {
            get { return _guestid; }
            set { _guestid = value; }
        }

        public string Idcode
        {
            get { return _idcode; }
            set { _idcode = value; }
        }

        public string Ltime
        {
            get { return _ltime; }
            set { _ltime = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Ok
        {
            get { return _ok; }
            set { _ok = value; }
        }

        public byte[] Photo
        {
            get { return _photo; }
            set { _photo = value; }
        }

        public string Roomid
        {
            get { return _roomid; }
            set { _roomid = value; }
        }

        public string Sex
        {
            get { return _sex; }
            set { _sex = value; }
        }

        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }
    }

    /// <remarks>The client reads its members under these names, so they go on the wire by them.</remarks>
    [Serializable]
    [DataContract(Name = "LevelInfo", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public class LevelInfo
    {
        /// <summary>
        /// A tree is expressed only by code strings: parentCode holds another entry's typeCode. No
        /// reference or list links entries, and nothing checks that the parent exists.
        /// </summary>
        [DataMember(Name = "name")]
        private string _name;
        [DataMember(Name = "parentCode")]
        private string _parentCode;
        [DataMember(Name = "typeCode")]
        private string _typeCode;

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string parentCode
        {
            get { return _parentCode; }
            set { _parentCode = value; }
        }

        public string typeCode
        {
            get { return _typeCode; }
            set { _typeCode = value; }
        }
    }

    /// <summary>
    /// Five unnamed string slots. Nothing in the type fixes what each one holds, so writer and
    /// reader must agree on the order themselves.
    /// </summary>
    [Serializable]
    public class lockparams
    {
        private string _params1;
        private string _params2;
        private string _params3;
        private string _params4;
        private string _params5;

        public string params1
        {
            get { return _params1; }
            set { _params1 = value; }
        }

        public string params2
        {
            get { return _params2; }
            set { _params2 = value; }
        }

        public string params3
        {
            get { return _params3; }
            set { _params3 = value; }
        }

        public string params4
        {
            get { return _params4; }
            set { _params4 = value; }
        }

        public string params5
        {
            get { return _params5; }
            set { _params5 = value; }
        }
    }

    /// <summary>
    /// reserve, sendTotal, taskStatus and type are plain int. A new instance reads 0 for each, and
    /// that cannot be told apart from a stored 0. createTime and sendTime are strings, so they are
    /// neither parsed nor ordered here.
    /// </summary>
    [Serializable]
    public class MessBodyInfo
    {
        private string _code;
        private string _create_time;
        private string _phone;
        private string _send_time;
        private string _content;
        private string _hotel_code;
        private string _login_name;
        private int _reserve;
        private int _send_total;
        private string _takes;
        private string _task;
        private int _task_status;
        private string _template_code;
        private int _type;

        public string code
        {
            get { return _code; }
            set { _code = value; }
        }

        public string createTime
        {
            get { return _create_time; }
            set { _create_time = value; }
        }

        public string phone
        {
            get { return _phone; }
            set { _phone = value; }
        }

        public string sendTime
        {
            get { return _send_time; }
            set { _send_time = value; }
        }

        public string content
        {
            get { return _content; }
            set { _content = value; }
        }

        public string hotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public string loginName
        {
            get { return _login_name; }
            set { _login_name = value; }
        }

        public int reserve
        {
            get { return _reserve; }
            set { _reserve = value; }
        }

        public int sendTotal
        {
            get { return _send_total; }
            set { _send_total = value; }
        }

        public string takes
        {
            get { return _takes; }
            set { _takes = value; }
        }

        public string task
        {
            get { return _task; }
            set { _task = value; }
        }

        public int taskStatus
        {
            get { return _task_status; }
            set { _task_status = value; }
        }

        public string templateCode
        {
            get { return _template_code; }
            set { _template_code = value; }
        }

        public int type
        {
            get { return _type; }
            set { _type = value; }
        }
    }

    /// <remarks>The client reads its members under these names, so they go on the wire by them.</remarks>
    [Serializable]
    [DataContract(Name = "MyTemplate", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public class MyTemplate
    {
        /// <summary>
        /// Shares content, firstType, functionCode, id, secondType and templateCode with
        /// ComTemplate, under the same wire names. The two types are unrelated, so copying between
        /// them is done by hand. Adding a field here still needs its own [DataMember] to reach the
        /// wire.
        /// </summary>
        [DataMember(Name = "auditingStatus")]
        private string _auditingStatus;
        [DataMember(Name = "commonCode")]
        private string _commonCode;
        [DataMember(Name = "content")]
        private string _content;
        [DataMember(Name = "firstType")]
        private string _firstType;
        [DataMember(Name = "functionCode")]
        private string _functionCode;
        /// <summary>
        /// hotelCode and loginName are on the wire in camel case, unlike the Pascal-case HotelCode
        /// used by the [Serializable] classes here.
        /// </summary>
        [DataMember(Name = "hotelCode")]
        private string _hotelCode;
        [DataMember(Name = "id")]
        private string _id;
        [DataMember(Name = "loginName")]
        private string _loginName;
        [DataMember(Name = "secondType")]
        private string _secondType;
        [DataMember(Name = "templateCode")]
        private string _templateCode;

        public string auditingStatus
        {
            get { return _auditingStatus; }
            set { _auditingStatus = value; }
        }

        public string commonCode
        {
            get { return _commonCode; }
            set { _commonCode = value; }
        }

        public string content
        {
            get { return _content; }
            set { _content = value; }
        }

        public string firstType
        {
            get { return _firstType; }
            set { _firstType = value; }
        }

        public string functionCode
        {
            get { return _functionCode; }
            set { _functionCode = value; }
        }

        public string hotelCode
        {
            get { return _hotelCode; }
            set { _hotelCode = value; }
        }

        public string id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string loginName
        {
            get { return _loginName; }
            set { _loginName = value; }
        }

        public string secondType
        {
            get { return _secondType; }
            set { _secondType = value; }
        }

        public string templateCode
        {
            get { return _templateCode; }
            set { _templateCode = value; }
        }
    }

    /// <summary>
    /// Members take 0, 1, 2 and 3 by position: Ou is 0, the second member 1, doorlock 2 and
    /// CloseLamps 3. Reordering or inserting a member changes these numbers, so any stored or sent
    /// integer would then read as a different member. Casting an int outside 0–3 gives an unnamed
    /// value without an error.
    /// </summary>
    public enum NaviGationSystemTypeEnum
    {
        Ou,
        客房状态,
        doorlock,
        CloseLamps
    }

    /// <summary>
    /// TotalCost is a single decimal?. It is not worked out from ArriveTime, DepartureTime or any
    /// rate, and nothing checks that DepartureTime follows ArriveTime. OrderID and HtlConfirmNo are
    /// separate strings with no link between them in this type.
    /// </summary>
    [Serializable]
    public class OrderApplyPaymentRQ
    {
        private DateTime? _arrive_time;
        private string _client_name;
        private DateTime? _departure_time;
        private string _hotel_id;
        private string _htl_confirm_no;
        private string _order_id;
        private string _room_no;
        private decimal? _total_cost;

        public DateTime? ArriveTime
        {
            get { return _arrive_time; }
            set { _arrive_time = value; }
        }

        public string ClientName
        {
            get { return _client_name; }
            set { _client_name = value; }
        }

        public DateTime? DepartureTime
        {
            get { return _departure_time; }
            set { _departure_time = value; }
        }

        public string HotelId
        {
            get { return _hotel_id; }
            set { _hotel_id = value; }
        }

        public string HtlConfirmNo
        {
            get { return _htl_confirm_no; }
            set { _htl_confirm_no = value; }
        }

        public string OrderID
        {
            get { return _order_id; }
            set { _order_id = value; }
        }

        public string RoomNo
        {
            get { return _room_no; }
            set { _room_no = value; }
        }

        public decimal? TotalCost
        {
            get { return _total_cost; }
            set { _total_cost = value; }
        }
    }

    /// <summary>
    /// Three strings. CheckOutResponse collects instances of this class in its two lists.
    /// </summary>
    [Serializable]
    public class OrderInfoManage
    {
        private string _order_no;
        private string _room_code;
        private string _room_no;

        public string OrderNo
        {
            get { return _order_no; }
            set { _order_no = value; }
        }

        public string RoomCode
        {
            get { return _room_code; }
            set { _room_code = value; }
        }

        public string RoomNo
        {
            get { return _room_no; }
            set { _room_no = value; }
        }
    }

    /// <summary>
    /// stayList is null until assigned. Adding to it on a new instance throws
    /// NullReferenceException, so the list is created before it is filled.
    /// </summary>
    [Serializable]
    public class OrderList
    {
        private string _order_no;
        private List<StayList> _stay_list;

        public string orderNo
        {
            get { return _order_no; }
            set { _order_no = value; }
        }

        public List<StayList> stayList
        {
            get { return _stay_list; }
            set { _stay_list = value; }
        }
    }

    /// <summary>
    /// An order row with forty-seven members, all nullable or reference types, so a new instance is
    /// null throughout. Days (int?) and PliveDays (decimal?) are separate fields of different
    /// types: setting one leaves the other, and moving a value from PliveDays into Days needs an
    /// explicit cast that drops the fraction. Breakfast is a string and NeedBreakfast an int?, also
    /// unrelated.
    /// </summary>
    [Serializable]
    public class ProliveOrder
    {
        private TRRoom __room;
        private int? _account_to;
        private string _activity_code;
        private string _address;
        private string _archives_no;
        private string _breakfast;
        private string _call_level;
        private string _channel;
        private DateTime? _check_in_time;
        private DateTime? _create_time;
        private string _cred_no;
        private string _cred_type_code;
        private int? _days;
        private DateTime? _due_check_out_time;
        private string _email;
        private int? _free_talk;
        private string _guarantee_no;
        private string _hotelcode;
        private int? _id;
        private string _in_class_no;
        private string _in_creater;
        private string _invoice_no;
        private int? _is_handprice;
        private string _market_type;
        private string _medi_code;
        private string _member_acc_no;
        private string _name;
        private int? _need_breakfast;
        private string _order_no;
        private string _others;
        private string _park_no;
        private DateTime? _plivedate;
        private decimal? _plivedays;
        private decimal? _price;
        private string _rela_code;
        private string _remark;
        private string _room_code;
        private string _room_manage_remark;
        private string _room_manage_state;
        private string _room_no;
        private string _room_type_code;
        private string _salesman;
        private string _secrecy;
        private string _spell;
        private string _standard;
        private int? _standard_type;
        private string _unit_acc_no;

        /// <summary>
        /// The property name has one leading underscore and its field has two. A serializer that
        /// goes by property name writes "_room", one that goes by field name writes "__room". The
        /// object is held by reference, so changes made through another holder show here.
        /// </summary>
        public TRRoom _room
        {
            get { return __room; }
            set { __room = value; }
        }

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

        public string InvoiceNo
        {
            get { return _invoice_no; }
            set { _invoice_no = value; }
        }

        /// <summary>
        /// IsHandPrice is an int? and is not tied to Price. Setting Price does not change it, and
        /// it does not change Price.
        /// </summary>
        public int? IsHandPrice
        {
            get { return _is_handprice; }
            set { _is_handprice = value; }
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

        public DateTime? Plivedate
        {
            get { return _plivedate; }
            set { _plivedate = value; }
        }

        public decimal? PliveDays
        {
            get { return _plivedays; }
            set { _plivedays = value; }
        }

        public decimal? Price
        {
            get { return _price; }
            set { _price = value; }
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

        public string UnitAccNo
        {
            get { return _unit_acc_no; }
            set { _unit_acc_no = value; }
        }
    }

    /// <summary>
    /// Id is long?. GoodsNum is double? while the three prices are decimal?. OutMoney is stored as
    /// given, not computed from OutPrice and GoodsNum, so a report row can carry any combination of
    /// the three.
    /// </summary>
    [Serializable]
    public class PutInOutDetailReport
    {
        private long? _id;
        private string _code;
        private string _warehouse_code;
        private string _warehouse_title;
        private string _goods_code;
        private string _goods_title;
        private string _unit_code;
        private double? _goods_num;
        private decimal? _in_price;
        private decimal? _out_price;
        private decimal? _out_money;
        private DateTime? _time;

        public long? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }

        public string WarehouseCode
        {
            get { return _warehouse_code; }
            set { _warehouse_code = value; }
        }

        public string WarehouseTitle
        {
            get { return _warehouse_title; }
            set { _warehouse_title = value; }
        }

        public string GoodsCode
        {
            get { return _goods_code; }
            set { _goods_code = value; }
        }

        public string GoodsTitle
        {
            get { return _goods_title; }
            set { _goods_title = value; }
        }

        public string UnitCode
        {
            get { return _unit_code; }
            set { _unit_code = value; }
        }

        public double? GoodsNum
        {
            get { return _goods_num; }
            set { _goods_num = value; }
        }

        public decimal? InPrice
        {
            get { return _in_price; }
            set { _in_price = value; }
        }

        public decimal? OutPrice
        {
            get { return _out_price; }
            set { _out_price = value; }
        }

        public decimal? OutMoney
        {
            get { return _out_money; }
            set { _out_money = value; }
        }

        public DateTime? Time
        {
            get { return _time; }
            set { _time = value; }
        }
    }

    /// <summary>
    /// TotalMoney is decimal? and GoodsNum is double?. A unit price taken from them needs a cast
    /// and a check for zero quantity.
    /// </summary>
    [Serializable]
    public class PutInOutSummaryReport
    {
        private string _goods_code;
        private string _goods_title;
        private string _unit_code;
        private string _warehouse_code;
        private string _warehouse_title;
        private double? _goods_num;
        private decimal? _total_money;

        public string GoodsCode
        {
            get { return _goods_code; }
            set { _goods_code = value; }
        }

        public string GoodsTitle
        {
            get { return _goods_title; }
            set { _goods_title = value; }
        }

        public string UnitCode
        {
            get { return _unit_code; }
            set { _unit_code = value; }
        }

        public string WarehouseCode
        {
            get { return _warehouse_code; }
            set { _warehouse_code = value; }
        }

        public string WarehouseTitle
        {
            get { return _warehouse_title; }
            set { _warehouse_title = value; }
        }

        public double? GoodsNum
        {
            get { return _goods_num; }
            set { _goods_num = value; }
        }

        public decimal? TotalMoney
        {
            get { return _total_money; }
            set { _total_money = value; }
        }
    }

    /// <summary>
    /// The lockparams property has the same name as its type, which C# allows. Inside the class,
    /// the name can mean either, depending on use. The nested object is null until set, and price
    /// and outtime are strings that are not parsed here.
    /// </summary>
    [Serializable]
    public class queryReserveRoomResp
    {
        private lockparams _lockparams;
        private string _orderno;
        private string _outtime;
        private string _price;
        private string _roomtype;

        public lockparams lockparams
        {
            get { return _lockparams; }
            set { _lockparams = value; }
        }

        public string orderno
        {
            get { return _orderno; }
            set { _orderno = value; }
        }

        public string outtime
        {
            get { return _outtime; }
            set { _outtime = value; }
        }

        public string price
        {
            get { return _price; }
            set { _price = value; }
        }

        public string roomtype
        {
            get { return _roomtype; }
            set { _roomtype = value; }
        }
    }

    /// <summary>
    /// A three-level shape: this object has orderList, each OrderList has stayList, and each
    /// StayList holds strings. Every list starts null, so each level is created before it is
    /// filled. orderPrice is a string, not a number.
    /// </summary>
    [Serializable]
    public class QunarCheckOrderModel
    {
        private string _channel_code;
        private string _channel_order_no;
        private string _contactor_name;
        private string _contact_tel_no;
        private string _customer_name;
        private string _hotel_no;
        private string _operator_guid;
        private string _operator_name;
        private List<OrderList> _order_list;
        private string _order_price;
        private string _phy_room_type_code;

        public string channelCode
        {
            get { return _channel_code; }
            set { _channel_code = value; }
        }

        public string channelOrderNo
        {
            get { return _channel_order_no; }
            set { _channel_order_no = value; }
        }

        public string contactorName
        {
            get { return _contactor_name; }
            set { _contactor_name = value; }
        }

        public string contactTelNo
        {
            get { return _contact_tel_no; }
            set { _contact_tel_no = value; }
        }

        public string customerName
        {
            get { return _customer_name; }
            set { _customer_name = value; }
        }

        public string hotelNo
        {
            get { return _hotel_no; }
            set { _hotel_no = value; }
        }

        public string operatorGuid
        {
            get { return _operator_guid; }
            set { _operator_guid = value; }
        }

        public string operatorName
        {
            get { return _operator_name; }
            set { _operator_name = value; }
        }

        public List<OrderList> orderList
        {
            get { return _order_list; }
            set { _order_list = value; }
        }

        public string orderPrice
        {
            get { return _order_price; }
            set { _order_price = value; }
        }

        public string phyRoomTypeCode
        {
            get { return _phy_room_type_code; }
            set { _phy_room_type_code = value; }
        }
    }

    /// <summary>
    /// Declares no members, so an instance carries no data and serializes to an empty element or
    /// object.
    /// </summary>
    [Serializable]
    public class ReceivingReprot
    {
    }

    /// <summary>
    /// Property names keep snake case (business_name, consume_time) unlike most classes here, so
    /// name-based serializers write them exactly that way. money is decimal?, and the remaining
    /// members besides consume_time are strings.
    /// </summary>
    [Serializable]
    public class RedHaccounts
    {
        private string _business_name;
        private DateTime? _consume_time;
        private decimal? _money;
        private string _name;
        private string _optator;
        private string _remark;
        private string _roomno;
        private string _type;

        public string business_name
        {
            get { return _business_name; }
            set { _business_name = value; }
        }

        public DateTime? consume_time
        {
            get { return _consume_time; }
            set { _consume_time = value; }
        }

        public decimal? money
        {
            get { return _money; }
            set { _money = value; }
        }

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string optator
        {
            get { return _optator; }
            set { _optator = value; }
        }

        public string remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public string roomno
        {
            get { return _roomno; }
            set { _roomno = value; }
        }

        public string type
        {
            get { return _type; }
            set { _type = value; }
        }
    }

    /// <summary>
    /// CreaterList is a string[] held by reference beside the single Creater string. Either, both
    /// or neither may be set, and nothing here gives one priority. StartTime and EndTime are
    /// DateTime? and are not ordered or checked.
    /// </summary>
    [Serializable]
    public class ReportInPutPar
    {
        private string _hotel_code;
        private string _business_type;
        private string _child_report_type;
        private string _creater;
        private string[] _creater_list;
        private DateTime? _end_time;
        private string _medi_name;
        private string _member_card;
        private string _receptionist;
        private DateTime? _start_time;
        private string _unit_code;
        private string _unit_name;

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public string BusinessType
        {
            get { return _business_type; }
            set { _business_type = value; }
        }

        public string ChildReportType
        {
            get { return _child_report_type; }
            set { _child_report_type = value; }
        }

        public string Creater
        {
            get { return _creater; }
            set { _creater = value; }
        }

        public string[] CreaterList
        {
            get { return _creater_list; }
            set { _creater_list = value; }
        }

        public DateTime? EndTime
        {
            get { return _end_time; }
            set { _end_time = value; }
        }

        public string MediName
        {
            get { return _medi_name; }
            set { _medi_name = value; }
        }

        public string MemberCard
        {
            get { return _member_card; }
            set { _member_card = value; }
        }

        public string Receptionist
        {
            get { return _receptionist; }
            set { _receptionist = value; }
        }

        public DateTime? StartTime
        {
            get { return _start_time; }
            set { _start_time = value; }
        }

        public string UnitCode
        {
            get { return _unit_code; }
            set { _unit_code = value; }
        }

        public string UnitName
        {
            get { return _unit_name; }
            set { _unit_name = value; }
        }
    }

    /// <remarks>The client reads its members under these names, so they go on the wire by them.</remarks>
    [Serializable]
    [DataContract(Name = "ReportInPutParStore", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public class ReportInPutParStore
    {
        /// <summary>
        /// Wire names here are Pascal case, matching the property names, unlike the camel-case
        /// names of ComTemplate and MyTemplate. "WareHouseCode" keeps a capital H, so readers must
        /// use that exact spelling.
        /// </summary>
        [DataMember(Name = "EndTime")]
        private DateTime? _endTime;
        [DataMember(Name = "GoodsName")]
        private string _goodsName;
        [DataMember(Name = "HotelCode")]
        private string _hotelCode;
        [DataMember(Name = "StartTime")]
        private DateTime? _startTime;
        [DataMember(Name = "WareHouseCode")]
        private string _wareHouseCode;

        public DateTime? EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        public string GoodsName
        {
            get { return _goodsName; }
            set { _goodsName = value; }
        }

        public string HotelCode
        {
            get { return _hotelCode; }
            set { _hotelCode = value; }
        }

        public DateTime? StartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        public string WareHouseCode
        {
            get { return _wareHouseCode; }
            set { _wareHouseCode = value; }
        }
    }

    /// <summary>
    /// Carries one string and no other state.
    /// </summary>
    [Serializable]
    public class RequestByClear
    {
        private string _room;

        public string room
        {
            get { return _room; }
            set { _room = value; }
        }
    }

    /// <summary>
    /// Four strings, including checkintime and checkouttime, so dates arrive as text and are not
    /// parsed or ordered here.
    /// </summary>
    [Serializable]
    public class RequestBySend
    {
        private string _checkintime;
        private string _checkouttime;
        private string _mobile;
        private string _room;

        public string checkintime
        {
            get { return _checkintime; }
            set { _checkintime = value; }
        }

        public string checkouttime
        {
            get { return _checkouttime; }
            set { _checkouttime = value; }
        }

        public string mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }

        public string room
        {
            get { return _room; }
            set { _room = value; }
        }
    }

    /// <summary>
    /// The only list-holding type in this namespace whose constructor fills its list. The setter
    /// can still replace the list with null. PostTime is a string, not a DateTime.
    /// </summary>
    [Serializable]
    public class RequestPingLian
    {
        private string _chain_id;
        private string _group_id;
        private List<GuestList> _guest_list;
        private string _oprt_type;
        private string _post_data_type;
        private string _post_time;
        private string _room_no;

        /// <summary>
        /// Gives GuestList an empty list so callers can Add to it at once. Deserializers that skip
        /// constructors restore whatever list was stored instead.
        /// </summary>
        public RequestPingLian()
        {
            _guest_list = new List<GuestList>();
        }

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

        public List<GuestList> GuestList
        {
            get { return _guest_list; }
            set { _guest_list = value; }
        }

        public string OprtType
        {
            get { return _oprt_type; }
            set { _oprt_type = value; }
        }

        public string PostDataType
        {
            get { return _post_data_type; }
            set { _post_data_type = value; }
        }

        public string PostTime
        {
            get { return _post_time; }
            set { _post_time = value; }
        }

        public string RoomNo
        {
            get { return _room_no; }
            set { _room_no = value; }
        }
    }

    /// <summary>
    /// Declares no members, so an instance carries no data.
    /// </summary>
    [Serializable]
    public class RoomServiceModel
    {
    }

    /// <summary>
    /// Declares no members, so any report content must travel in some other type.
    /// </summary>
    [Serializable]
    public class SalesStaffPerformance
    {
    }

    /// <summary>
    /// Seven strings, including realCheckInTime and realCheckOutTime. Nothing here parses or
    /// compares the times.
    /// </summary>
    [Serializable]
    public class StayList
    {
        private string _guest_name;
        private string _phy_room_type_code;
        private string _real_check_in_time;
        private string _real_check_out_time;
        private string _remark;
        private string _room_no;
        private string _stay_status;

        public string guestName
        {
            get { return _guest_name; }
            set { _guest_name = value; }
        }

        public string phyRoomTypeCode
        {
            get { return _phy_room_type_code; }
            set { _phy_room_type_code = value; }
        }

        public string realCheckInTime
        {
            get { return _real_check_in_time; }
            set { _real_check_in_time = value; }
        }

        public string realCheckOutTime
        {
            get { return _real_check_out_time; }
            set { _real_check_out_time = value; }
        }

        public string remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public string roomNo
        {
            get { return _room_no; }
            set { _room_no = value; }
        }

        public string stayStatus
        {
            get { return _stay_status; }
            set { _stay_status = value; }
        }
    }

    /// <remarks>The client reads its members under these names, so they go on the wire by them.</remarks>
    [Serializable]
    [DataContract(Name = "TempletFunInfo", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public class TempletFunInfo
    {
        /// <summary>
        /// Two marked string fields. Like the other [DataContract] types, a field added without
        /// [DataMember] stays off the wire.
        /// </summary>
        [DataMember(Name = "functionCode")]
        private string _functionCode;
        [DataMember(Name = "functionDesc")]
        private string _functionDesc;

        public string functionCode
        {
            get { return _functionCode; }
            set { _functionCode = value; }
        }

        public string functionDesc
        {
            get { return _functionDesc; }
            set { _functionDesc = value; }
        }
    }

    /// <summary>
    /// PhotoLen is an int? with no byte array in this type, so the length describes data held
    /// somewhere else. RinTime and RoutTime are independent DateTime? members and are not checked
    /// against each other.
    /// </summary>
    [Serializable]
    public class TGuestInfo
    {
        private string _address;
        private DateTime? _birth_day;
        private string _city;
        private string _credentials;
        private string _credentials_no;
        private string _name;
        private string _nation;
        private int? _photo_len;
        private DateTime? _rin_time;
        private string _room_no;
        private DateTime? _rout_time;
        private string _sex;
        private string _sourceid;

        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public DateTime? BirthDay
        {
            get { return _birth_day; }
            set { _birth_day = value; }
        }

        public string City
        {
            get { return _city; }
            set { _city = value; }
        }

        public string Credentials
        {
            get { return _credentials; }
            set { _credentials = value; }
        }

        public string CredentialsNo
        {
            get { return _credentials_no; }
            set { _credentials_no = value; }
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

        public int? PhotoLen
        {
            get { return _photo_len; }
            set { _photo_len = value; }
        }

        public DateTime? RinTime
        {
            get { return _rin_time; }
            set { _rin_time = value; }
        }

        public string RoomNo
        {
            get { return _room_no; }
            set { _room_no = value; }
        }

        public DateTime? RoutTime
        {
            get { return _rout_time; }
            set { _rout_time = value; }
        }

        public string Sex
        {
            get { return _sex; }
            set { _sex = value; }
        }

        public string Sourceid
        {
            get { return _sourceid; }
            set { _sourceid = value; }
        }
    }

    /// <summary>
    /// Pairs two objects, both null until set. The property names start in lower case while their
    /// fields use snake case, so name-based and field-based serializers write different names for
    /// the same value.
    /// </summary>
    [Serializable]
    public class THAccountAndAccStatData
    {
        private AccStatData _acc_stat_data;
        private THAccounts _t_h_account_data;

        public AccStatData accStatData
        {
            get { return _acc_stat_data; }
            set { _acc_stat_data = value; }
        }

        public THAccounts tHAccountData
        {
            get { return _t_h_account_data; }
            set { _t_h_account_data = value; }
        }
    }

    /// <summary>
    /// CheckMoney and GuaMoeny are decimal?, kept independently. Nothing here derives one from the
    /// other or from a set of account rows. State is a string and CustomeType an int?.
    /// </summary>
    [Serializable]
    public class THAccountBook
    {
        private string _account_book_code;
        private string _account_book_name;
        private string _archives_no;
        private decimal? _check_money;
        private string _creater;
        private DateTime? _create_time;
        private int? _custome_type;
        private decimal? _gua_moeny;
        private string _hotel_code;
        private int? _id;
        private string _settle_men;
        private DateTime? _settle_time;
        private string _state;

        public string AccountBookCode
        {
            get { return _account_book_code; }
            set { _account_book_code = value; }
        }

        public string AccountBookName
        {
            get { return _account_book_name; }
            set { _account_book_name = value; }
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

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string SettleMen
        {
            get { return _settle_men; }
            set { _settle_men = value; }
        }

        public DateTime? SettleTime
        {
            get { return _settle_time; }
            set { _settle_time = value; }
        }

        public string State
        {
            get { return _state; }
            set { _state = value; }
        }
    }

    /// <summary>
    /// A ledger row with fifty-two fields. Money is read by three properties, Exchange is the only
    /// non-nullable number, and two members hold further objects. Price, Num and Money are
    /// independent: setting Price 80 and Num 2 does not make Money 160.
    /// </summary>
    [Serializable]
    public class THAccounts
    {
        private string _acc_attr;
        private int? _additional_fees;
        private string _archives_no;
        private string _business_detail;
        private string _business_detaillike;
        private string _business_type;
        private string _business_type_like;
        private int? _change;
        private string _channel;
        private string _class_no;
        private string _cny;
        private DateTime? _consume_time;
        private DateTime? _consume_time2;
        private string _creater;
        private DateTime? _create_time;
        private string _custom_acc_no;
        /// <summary>
        /// A plain decimal that reads 0 on a new instance. Unlike the decimal? members, it can
        /// never report unset.
        /// </summary>
        private decimal _exchange;
        private string _flag;
        /// <summary>
        /// Holds another THAccounts, so rows can nest to any depth. A chain ends where this is
        /// null, and a row could even be set to hold itself.
        /// </summary>
        private THAccounts _hAccounts_paid;
        private string _hotel_code;
        private THUnitAccount _hUnitAccount;
        private long? _id;
        private string _info;
        private string _is_auto;
        private int? _is_tourist;
        private string _jversion_serial_no;
        private string _merchants_number;
        private string _model;
        private decimal? _money;
        private string _name;
        private string _no;
        private string _no_for_team;
        private int? _num;
        private string _orderSyncState;
        private string _page;
        private string _payment_method;
        private decimal? _price;
        private int? _red;
        private string _rela_code;
        private string _related_order_no;
        private string _remark;
        private long? _rich_id;
        private string _room_code;
        private float? _room_night_no;
        private string _room_no;
        private string _serial_no;
        private string _source;
        private string _transfer_id;
        private string _transfer_state;
        private string _type;
        private string _voucher_no;
        private string _warehousecode;
        private string _where_in_no;

        public string AccAttr
        {
            get { return _acc_attr; }
            set { _acc_attr = value; }
        }

        public int? AdditionalFees
        {
            get { return _additional_fees; }
            set { _additional_fees = value; }
        }

        public string ArchivesNo
        {
            get { return _archives_no; }
            set { _archives_no = value; }
        }

        public string BusinessDetail
        {
            get { return _business_detail; }
            set { _business_detail = value; }
        }

        public string BusinessDetaillike
        {
            get { return _business_detaillike; }
            set { _business_detaillike = value; }
        }

        public string BusinessType
        {
            get { return _business_type; }
            set { _business_type = value; }
        }

        public string BusinessTypeLike
        {
            get { return _business_type_like; }
            set { _business_type_like = value; }
        }

        public int? Change
        {
            get { return _change; }
            set { _change = value; }
        }

        public string Channel
        {
            get { return _channel; }
            set { _channel = value; }
        }

        public string ClassNo
        {
            get { return _class_no; }
            set { _class_no = value; }
        }

        public string Cny
        {
            get { return _cny; }
            set { _cny = value; }
        }

        public DateTime? ConsumeTime
        {
            get { return _consume_time; }
            set { _consume_time = value; }
        }

        public DateTime? ConsumeTime2
        {
            get { return _consume_time2; }
            set { _consume_time2 = value; }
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

        public string CustomAccNo
        {
            get { return _custom_acc_no; }
            set { _custom_acc_no = value; }
        }

        public decimal Exchange
        {
            get { return _exchange; }
            set { _exchange = value; }
        }

        public string Flag
        {
            get { return _flag; }
            set { _flag = value; }
        }

        public THAccounts HAccounts_paid
        {
            get { return _hAccounts_paid; }
            set { _hAccounts_paid = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public THUnitAccount HUnitAccount
        {
            get { return _hUnitAccount; }
            set { _hUnitAccount = value; }
        }

        public long? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Info
        {
            get { return _info; }
            set { _info = value; }
        }

        public string IsAuto
        {
            get { return _is_auto; }
            set { _is_auto = value; }
        }

        public int? IsTourist
        {
            get { return _is_tourist; }
            set { _is_tourist = value; }
        }

        public string JversionSerialNo
        {
            get { return _jversion_serial_no; }
            set { _jversion_serial_no = value; }
        }

        public string MerchantsNumber
        {
            get { return _merchants_number; }
            set { _merchants_number = value; }
        }

        public string Model
        {
            get { return _model; }
            set { _model = value; }
        }

        /// <summary>The row's amount (its money), as the account totals read it.</summary>
        public decimal? Amount
        {
            get { return _money; }
        }

        /// <summary>The row's amount (its money), as the rule totals read it.</summary>
        public decimal? Sum
        {
            get { return _money; }
        }

        /// <summary>
        /// Amount and Sum read this same field and have no setters. Money is therefore the only way
        /// to set the value, and changing it changes what all three report. They add no field, so
        /// serialized forms carry the value once.
        /// </summary>
        public decimal? Money
        {
            get { return _money; }
            set { _money = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string No
        {
            get { return _no; }
            set { _no = value; }
        }

        public string NoForTeam
        {
            get { return _no_for_team; }
            set { _no_for_team = value; }
        }

        public int? Num
        {
            get { return _num; }
            set { _num = value; }
        }

        public string OrderSyncState
        {
            get { return _orderSyncState; }
            set { _orderSyncState = value; }
        }

        public string Page
        {
            get { return _page; }
            set { _page = value; }
        }

        public string PaymentMethod
        {
            get { return _payment_method; }
            set { _payment_method = value; }
        }

        public decimal? Price
        {
            get { return _price; }
            set { _price = value; }
        }

        public int? Red
        {
            get { return _red; }
            set { _red = value; }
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

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public long? RichId
        {
            get { return _rich_id; }
            set { _rich_id = value; }
        }

        public string RoomCode
        {
            get { return _room_code; }
            set { _room_code = value; }
        }

        /// <summary>
        /// A float?, unlike the decimal money members. Combining it with Price needs an explicit
        /// cast, and float keeps only about seven significant digits.
        /// </summary>
        public float? RoomNightNo
        {
            get { return _room_night_no; }
            set { _room_night_no = value; }
        }

        public string RoomNo
        {
            get { return _room_no; }
            set { _room_no = value; }
        }

        public string SerialNo
        {
            get { return _serial_no; }
            set { _serial_no = value; }
        }

        public string Source
        {
            get { return _source; }
            set { _source = value; }
        }

        public string TransferId
        {
            get { return _transfer_id; }
            set { _transfer_id = value; }
        }

        public string TransferState
        {
            get { return _transfer_state; }
            set { _transfer_state = value; }
        }

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public string VoucherNo
        {
            get { return _voucher_no; }
            set { _voucher_no = value; }
        }

        public string WarehouseCode
        {
            get { return _warehousecode; }
            set { _warehousecode = value; }
        }

        public string WhereInNo
        {
            get { return _where_in_no; }
            set { _where_in_no = value; }
        }
    }

    /// <summary>
    /// Bankcode is backed by _bank_code, so the property and field names differ by more than case.
    /// IsCashAccount and State are int? whose values are not interpreted here.
    /// </summary>
    [Serializable]
    public class THBankAccount
    {
        private string _account_name;
        private string _account_no;
        private string _bank;
        private string _bank_code;
        private string _creater;
        private string _hotel_code;
        private int? _id;
        private int? _is_cash_account;
        private string _remark;
        private int? _state;

        public string AccountName
        {
            get { return _account_name; }
            set { _account_name = value; }
        }

        public string AccountNo
        {
            get { return _account_no; }
            set { _account_no = value; }
        }

        public string Bank
        {
            get { return _bank; }
            set { _bank = value; }
        }

        public string Bankcode
        {
            get { return _bank_code; }
            set { _bank_code = value; }
        }

        public string Creater
        {
            get { return _creater; }
            set { _creater = value; }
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

        public int? IsCashAccount
        {
            get { return _is_cash_account; }
            set { _is_cash_account = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public int? State
        {
            get { return _state; }
            set { _state = value; }
        }
    }

    /// <summary>
    /// Carries a single HotelCode and no other state.
    /// </summary>
    [Serializable]
    public class THBillNoMaintenance
    {
        private string _hotel_code;

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }
    }

    /// <summary>
    /// Three strings that link Billno and Relatedcode under one HotelCode. No uniqueness or pairing
    /// rule is enforced here.
    /// </summary>
    [Serializable]
    public class THBillRelated
    {
        private string _billno;
        private string _hotel_code;
        private string _relatedcode;

        public string Billno
        {
            get { return _billno; }
            set { _billno = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public string Relatedcode
        {
            get { return _relatedcode; }
            set { _relatedcode = value; }
        }
    }

    /// <summary>
    /// BigBlob keeps the caller's array itself, not a copy. Id is long?, and THObjBlob.BlobId is a
    /// plain long, so copying between them needs .Value or a check for null.
    /// </summary>
    [Serializable]
    public class THBlob
    {
        private byte[] _big_blob;
        private DateTime? _create_time;
        private long? _id;

        public byte[] BigBlob
        {
            get { return _big_blob; }
            set { _big_blob = value; }
        }

        public DateTime? CreateTime
        {
            get { return _create_time; }
            set { _create_time = value; }
        }

        public long? Id
        {
            get { return _id; }
            set { _id = value; }
        }
    }

    /// <summary>
    /// A daily business row with fifty-seven members, nearly all decimal?. There is no total
    /// member. Summing with + gives null once any term is null (100 + null is null), so totals use
    /// GetValueOrDefault(). THSumBusiness declares the same money members but leaves out the three
    /// dates, HotelCode and Id.
    /// </summary>
    [Serializable]
    public class THBusiness
    {
        private decimal? _ali_pay;
        private decimal? _all_room_total;
        private decimal? _available_room_total;
        private decimal? _bathroom_fee;
        private DateTime? _business_date;
        private DateTime? _business_end_datetime;
        private DateTime? _business_start_datetime;
        private decimal? _catering_fee;
        private decimal? _commission;
        private decimal? _damages_fee;
        private decimal? _discount_room_fee;
        private decimal? _extra_room_fee;
        private decimal? _full_room_fee;
        private decimal? _half_room_fee;
        private string _hotel_code;
        private decimal? _hour_room_fee;
        private int? _id;
        private decimal? _meeting_fee;
        private decimal? _member_ali;
        private decimal? _member_card;
        private decimal? _member_cash;
        private decimal? _member_count;
        private decimal? _member_others;
        private decimal? _member_present;
        private decimal? _member_wxin;
        private decimal? _minbar_fee;
        private decimal? _others_fee;
        private decimal? _private_room_total;
        private decimal? _receivable_recovery_advance;
        private decimal? _receivable_recovery_ali_pay;
        private decimal? _receivable_recovery_card;
        private decimal? _receivable_recovery_cash;
        private decimal? _receivable_recovery_cheque;
        private decimal? _receivable_recovery_wechat_pay;
        private decimal? _receivable_recovery_zdy;
        private decimal? _repair_room_total;
        private decimal? _rich_fee;
        private decimal? _stage_card;
        private decimal? _stage_cash;
        private decimal? _stage_cheque;
        private decimal? _stage_free;
        private decimal? _stage_ledge;
        private decimal? _stage_member_card;
        private decimal? _stage_old_balance;
        private decimal? _stage_others;
        private decimal? _stage_voucher;
        private decimal? _team_room_total;
        private decimal? _tel_fee;
        private decimal? _third_consume;
        private decimal? _turn_receivables_medi;
        private decimal? _turn_receivables_unit;
        private decimal? _unit_medi_ali;
        private decimal? _unit_medi_card;
        private decimal? _unit_medi_cash;
        private decimal? _unit_medi_cheque;
        private decimal? _unit_medi_wxin;
        private decimal? _wechat_pay;

        public decimal? AliPay
        {
            get { return _ali_pay; }
            set { _ali_pay = value; }
        }

        public decimal? AllRoomTotal
        {
            get { return _all_room_total; }
            set { _all_room_total = value; }
        }

        public decimal? AvailableRoomTotal
        {
            get { return _available_room_total; }
            set { _available_room_total = value; }
        }

        public decimal? BathroomFee
        {
            get { return _bathroom_fee; }
            set { _bathroom_fee = value; }
        }

        public DateTime? BusinessDate
        {
            get { return _business_date; }
            set { _business_date = value; }
        }

        public DateTime? BusinessEndDatetime
        {
            get { return _business_end_datetime; }
            set { _business_end_datetime = value; }
        }

        public DateTime? BusinessStartDatetime
        {
            get { return _business_start_datetime; }
            set { _business_start_datetime = value; }
        }

        public decimal? CateringFee
        {
            get { return _catering_fee; }
            set { _catering_fee = value; }
        }

        public decimal? Commission
        {
            get { return _commission; }
            set { _commission = value; }
        }

        public decimal? DamagesFee
        {
            get { return _damages_fee; }
            set { _damages_fee = value; }
        }

        public decimal? DiscountRoomFee
        {
            get { return _discount_room_fee; }
            set { _discount_room_fee = value; }
        }

        public decimal? ExtraRoomFee
        {
            get { return _extra_room_fee; }
            set { _extra_room_fee = value; }
        }

        public decimal? FullRoomFee
        {
            get { return _full_room_fee; }
            set { _full_room_fee = value; }
        }

        public decimal? HalfRoomFee
        {
            get { return _half_room_fee; }
            set { _half_room_fee = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public decimal? HourRoomFee
        {
            get { return _hour_room_fee; }
            set { _hour_room_fee = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public decimal? MeetingFee
        {
            get { return _meeting_fee; }
            set { _meeting_fee = value; }
        }

        public decimal? MemberAli
        {
            get { return _member_ali; }
            set { _member_ali = value; }
        }

        public decimal? MemberCard
        {
            get { return _member_card; }
            set { _member_card = value; }
        }

        public decimal? MemberCash
        {
            get { return _member_cash; }
            set { _member_cash = value; }
        }

        public decimal? MemberCount
        {
            get { return _member_count; }
            set { _member_count = value; }
        }

        public decimal? MemberOthers
        {
            get { return _member_others; }
            set { _member_others = value; }
        }

        public decimal? MemberPresent
        {
            get { return _member_present; }
            set { _member_present = value; }
        }

        public decimal? MemberWXin
        {
            get { return _member_wxin; }
            set { _member_wxin = value; }
        }

        public decimal? MinbarFee
        {
            get { return _minbar_fee; }
            set { _minbar_fee = value; }
        }

        public decimal? OthersFee
        {
            get { return _others_fee; }
            set { _others_fee = value; }
        }

        public decimal? PrivateRoomTotal
        {
            get { return _private_room_total; }
            set { _private_room_total = value; }
        }

        public decimal? ReceivableRecoveryAdvance
        {
            get { return _receivable_recovery_advance; }
            set { _receivable_recovery_advance = value; }
        }

        /// <summary>
        /// Backed by _receivable_recovery_ali_pay. The field name is longer than the property, so
        /// field-based serialized forms use that longer name.
        /// </summary>
        public decimal? ReceivableRecoveryAli
        {
            get { return _receivable_recovery_ali_pay; }
            set { _receivable_recovery_ali_pay = value; }
        }

        public decimal? ReceivableRecoveryCard
        {
            get { return _receivable_recovery_card; }
            set { _receivable_recovery_card = value; }
        }

        public decimal? ReceivableRecoveryCash
        {
            get { return _receivable_recovery_cash; }
            set { _receivable_recovery_cash = value; }
        }

        public decimal? ReceivableRecoveryCheque
        {
            get { return _receivable_recovery_cheque; }
            set { _receivable_recovery_cheque = value; }
        }

        /// <summary>
        /// Backed by _receivable_recovery_wechat_pay. As with ReceivableRecoveryAli, the field name
        /// differs from the property name.
        /// </summary>
        public decimal? ReceivableRecoveryWeChat
        {
            get { return _receivable_recovery_wechat_pay; }
            set { _receivable_recovery_wechat_pay = value; }
        }

        public decimal? ReceivableRecoveryZDY
        {
            get { return _receivable_recovery_zdy; }
            set { _receivable_recovery_zdy = value; }
        }

        public decimal? RepairRoomTotal
        {
            get { return _repair_room_total; }
            set { _repair_room_total = value; }
        }

        public decimal? RichFee
        {
            get { return _rich_fee; }
            set { _rich_fee = value; }
        }

        public decimal? StageCard
        {
            get { return _stage_card; }
            set { _stage_card = value; }
        }

        public decimal? StageCash
        {
            get { return _stage_cash; }
            set { _stage_cash = value; }
        }

        public decimal? StageCheque
        {
            get { return _stage_cheque; }
            set { _stage_cheque = value; }
        }

        public decimal? StageFree
        {
            get { return _stage_free; }
            set { _stage_free = value; }
        }

        public decimal? StageLedge
        {
            get { return _stage_ledge; }
            set { _stage_ledge = value; }
        }

        public decimal? StageMemberCard
        {
            get { return _stage_member_card; }
            set { _stage_member_card = value; }
        }

        public decimal? StageOldBalance
        {
            get { return _stage_old_balance; }
            set { _stage_old_balance = value; }
        }

        public decimal? StageOthers
        {
            get { return _stage_others; }
            set { _stage_others = value; }
        }

        public decimal? StageVoucher
        {
            get { return _stage_voucher; }
            set { _stage_voucher = value; }
        }

        public decimal? TeamRoomTotal
        {
            get { return _team_room_total; }
            set { _team_room_total = value; }
        }

        public decimal? TelFee
        {
            get { return _tel_fee; }
            set { _tel_fee = value; }
        }

        public decimal? ThirdConsume
        {
            get { return _third_consume; }
            set { _third_consume = value; }
        }

        public decimal? TurnReceivablesMedi
        {
            get { return _turn_receivables_medi; }
            set { _turn_receivables_medi = value; }
        }

        public decimal? TurnReceivablesUnit
        {
            get { return _turn_receivables_unit; }
            set { _turn_receivables_unit = value; }
        }

        public decimal? UnitMediAli
        {
            get { return _unit_medi_ali; }
            set { _unit_medi_ali = value; }
        }

        public decimal? UnitMediCard
        {
            get { return _unit_medi_card; }
            set { _unit_medi_card = value; }
        }

        public decimal? UnitMediCash
        {
            get { return _unit_medi_cash; }
            set { _unit_medi_cash = value; }
        }

        public decimal? UnitMediCheque
        {
            get { return _unit_medi_cheque; }
            set { _unit_medi_cheque = value; }
        }

        public decimal? UnitMediWXin
        {
            get { return _unit_medi_wxin; }
            set { _unit_medi_wxin = value; }
        }

        public decimal? WeChatPay
        {
            get { return _wechat_pay; }
            set { _wechat_pay = value; }
        }
    }

    /// <summary>
    /// Four strings with no logic. Content is free text of any length.
    /// </summary>
    [Serializable]
    public class THBusinessRemark
    {
        private string _busi_code;
        private string _busi_type;
        private string _content;
        private string _hotel_code;

        public string BusiCode
        {
            get { return _busi_code; }
            set { _busi_code = value; }
        }

        public string BusiType
        {
            get { return _busi_type; }
            set { _busi_type = value; }
        }

        public string Content
        {
            get { return _content; }
            set { _content = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }
    }

    /// <summary>
    /// DayNights, DayRevenues and MonthNights are plain decimal and read 0 when new; the other
    /// figures are decimal? and read null. DayAveragePrice is stored, not derived: DayRevenues 900
    /// with DayNights 3 does not set it to 300. A caller that divides must first check for a zero
    /// night count.
    /// </summary>
    [Serializable]
    public class THCheckinAnalysisByGuest
    {
        private DateTime? _business_date;
        private DateTime? _business_end_datetime;
        private DateTime? _business_start_datetime;
        private decimal? _day_average_price;
        private decimal _day_nights;
        private decimal? _day_rent_rate;
        private decimal _day_revenues;
        private decimal? _day_room_num;
        private string _guest_source;
        private string _hotel_code;
        private decimal? _month_average_price;
        private decimal _month_nights;
        private decimal? _month_rent_rate;
        private decimal? _month_revenues;
        private decimal? _month_room_num;

        public DateTime? BusinessDate
        {
            get { return _business_date; }
            set { _business_date = value; }
        }

        public DateTime? BusinessEndDatetime
        {
            get { return _business_end_datetime; }
            set { _business_end_datetime = value; }
        }

        public DateTime? BusinessStartDatetime
        {
            get { return _business_start_datetime; }
            set { _business_start_datetime = value; }
        }

        public decimal? DayAveragePrice
        {
            get { return _day_average_price; }
            set { _day_average_price = value; }
        }

        public decimal DayNights
        {
            get { return _day_nights; }
            set { _day_nights = value; }
        }

        public decimal? DayRentRate
        {
            get { return _day_rent_rate; }
            set { _day_rent_rate = value; }
        }

        public decimal DayRevenues
        {
            get { return _day_revenues; }
            set { _day_revenues = value; }
        }

        public decimal? DayRoomNum
        {
            get { return _day_room_num; }
            set { _day_room_num = value; }
        }

        public string GuestSource
        {
            get { return _guest_source; }
            set { _guest_source = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public decimal? MonthAveragePrice
        {
            get { return _month_average_price; }
            set { _month_average_price = value; }
        }

        public decimal MonthNights
        {
            get { return _month_nights; }
            set { _month_nights = value; }
        }

        public decimal? MonthRentRate
        {
            get { return _month_rent_rate; }
            set { _month_rent_rate = value; }
        }

        public decimal? MonthRevenues
        {
            get { return _month_revenues; }
            set { _month_revenues = value; }
        }

        public decimal? MonthRoomNum
        {
            get { return _month_room_num; }
            set { _month_room_num = value; }
        }
    }

    /// <summary>
    /// Every figure is decimal? here, including DayInNum and DayRoomNum. The window members are
    /// named BusinessBegintime and BusinessEndtime, not the BusinessStartDatetime and
    /// BusinessEndDatetime of the other analysis types, so code copying between them has to map the
    /// names.
    /// </summary>
    [Serializable]
    public class THCheckinAnalysisByRoomtype
    {
        private DateTime? _business_begintime;
        private DateTime? _business_date;
        private DateTime? _business_endtime;
        private decimal? _day_ave_price;
        private decimal? _day_in_num;
        private decimal? _day_rent_rate;
        private decimal? _day_revenues;
        private decimal? _day_room_num;
        private string _hotel_code;
        private decimal? _month_ave_price;
        private decimal? _month_in_num;
        private decimal? _month_rent_rate;
        private decimal? _month_revenues;
        private decimal? _month_room_num;
        private string _room_type_code;

        public DateTime? BusinessBegintime
        {
            get { return _business_begintime; }
            set { _business_begintime = value; }
        }

        public DateTime? BusinessDate
        {
            get { return _business_date; }
            set { _business_date = value; }
        }

        public DateTime? BusinessEndtime
        {
            get { return _business_endtime; }
            set { _business_endtime = value; }
        }

        public decimal? DayAvePrice
        {
            get { return _day_ave_price; }
            set { _day_ave_price = value; }
        }

        public decimal? DayInNum
        {
            get { return _day_in_num; }
            set { _day_in_num = value; }
        }

        public decimal? DayRentRate
        {
            get { return _day_rent_rate; }
            set { _day_rent_rate = value; }
        }

        public decimal? DayRevenues
        {
            get { return _day_revenues; }
            set { _day_revenues = value; }
        }

        public decimal? DayRoomNum
        {
            get { return _day_room_num; }
            set { _day_room_num = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public decimal? MonthAvePrice
        {
            get { return _month_ave_price; }
            set { _month_ave_price = value; }
        }

        public decimal? MonthInNum
        {
            get { return _month_in_num; }
            set { _month_in_num = value; }
        }

        public decimal? MonthRentRate
        {
            get { return _month_rent_rate; }
            set { _month_rent_rate = value; }
        }

        public decimal? MonthRevenues
        {
            get { return _month_revenues; }
            set { _month_revenues = value; }
        }

        public decimal? MonthRoomNum
        {
            get { return _month_room_num; }
            set { _month_room_num = value; }
        }

        public string RoomTypeCode
        {
            get { return _room_type_code; }
            set { _room_type_code = value; }
        }
    }

    /// <summary>
    /// Has the same shape as THCheckinAnalysisByGuest, with CheckinStandand in place of
    /// GuestSource. DayNights, DayRevenues and MonthNights are again plain decimal starting at 0,
    /// while MonthRevenues is decimal? starting at null.
    /// </summary>
    [Serializable]
    public class THCheckinAnalysisByStandand
    {
        private DateTime? _business_date;
        private DateTime? _business_end_datetime;
        private DateTime? _business_start_datetime;
        private string _checkin_standand;
        private decimal? _day_average_price;
        private decimal _day_nights;
        private decimal? _day_rent_rate;
        private decimal _day_revenues;
        private decimal? _day_room_num;
        private string _hotel_code;
        private decimal? _month_average_price;
        private decimal _month_nights;
        private decimal? _month_rent_rate;
        private decimal? _month_revenues;
        private decimal? _month_room_num;

        public DateTime? BusinessDate
        {
            get { return _business_date; }
            set { _business_date = value; }
        }

        public DateTime? BusinessEndDatetime
        {
            get { return _business_end_datetime; }
            set { _business_end_datetime = value; }
        }

        public DateTime? BusinessStartDatetime
        {
            get { return _business_start_datetime; }
            set { _business_start_datetime = value; }
        }

        public string CheckinStandand
        {
            get { return _checkin_standand; }
            set { _checkin_standand = value; }
        }

        public decimal? DayAveragePrice
        {
            get { return _day_average_price; }
            set { _day_average_price = value; }
        }

        public decimal DayNights
        {
            get { return _day_nights; }
            set { _day_nights = value; }
        }

        public decimal? DayRentRate
        {
            get { return _day_rent_rate; }
            set { _day_rent_rate = value; }
        }

        public decimal DayRevenues
        {
            get { return _day_revenues; }
            set { _day_revenues = value; }
        }

        public decimal? DayRoomNum
        {
            get { return _day_room_num; }
            set { _day_room_num = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public decimal? MonthAveragePrice
        {
            get { return _month_average_price; }
            set { _month_average_price = value; }
        }

        public decimal MonthNights
        {
            get { return _month_nights; }
            set { _month_nights = value; }
        }

        public decimal? MonthRentRate
        {
            get { return _month_rent_rate; }
            set { _month_rent_rate = value; }
        }

        public decimal? MonthRevenues
        {
            get { return _month_revenues; }
            set { _month_revenues = value; }
        }

        public decimal? MonthRoomNum
        {
            get { return _month_room_num; }
            set { _month_room_num = value; }
        }
    }

    /// <summary>
    /// Tid is long? and Flag is int?. TotalRoomFee and OtherFee are separate decimal? amounts, and
    /// OtherFeeDetail is free text that is not checked against OtherFee.
    /// </summary>
    [Serializable]
    public class THCreditSettleRecord
    {
        private DateTime? _check_out;
        private int? _flag;
        private string _hotel_code;
        private string _order_no;
        private decimal? _other_fee;
        private string _other_fee_detail;
        private string _room_no;
        private long? _tid;
        private decimal? _total_room_fee;

        public DateTime? CheckOut
        {
            get { return _check_out; }
            set { _check_out = value; }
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

        public string OrderNo
        {
            get { return _order_no; }
            set { _order_no = value; }
        }

        public decimal? OtherFee
        {
            get { return _other_fee; }
            set { _other_fee = value; }
        }

        public string OtherFeeDetail
        {
            get { return _other_fee_detail; }
            set { _other_fee_detail = value; }
        }

        public string RoomNo
        {
            get { return _room_no; }
            set { _room_no = value; }
        }

        public long? Tid
        {
            get { return _tid; }
            set { _tid = value; }
        }

        public decimal? TotalRoomFee
        {
            get { return _total_room_fee; }
            set { _total_room_fee = value; }
        }
    }

    /// <summary>
    /// Id is long? but ParentId is a string, so matching a parent needs a conversion. ParentId "12"
    /// matches Id 12 only after long.Parse or Id.ToString(). IsGroupDept is an int?.
    /// </summary>
    [Serializable]
    public class THDept
    {
        private string _dept_code;
        private string _dept_name;
        private string _hotel_code;
        private long? _id;
        private int? _is_group_dept;
        private string _parent_id;

        public string DeptCode
        {
            get { return _dept_code; }
            set { _dept_code = value; }
        }

        public string DeptName
        {
            get { return _dept_name; }
            set { _dept_name = value; }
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

        public int? IsGroupDept
        {
            get { return _is_group_dept; }
            set { _is_group_dept = value; }
        }

        public string ParentId
        {
            get { return _parent_id; }
            set { _parent_id = value; }
        }
    }

    /// <summary>
    /// Five members with no logic. EmplCode and EmplName are not checked for uniqueness here.
    /// </summary>
    [Serializable]
    public class THEmpl
    {
        private string _creater;
        private string _empl_code;
        private string _empl_name;
        private string _hotel_code;
        private int? _id;

        public string Creater
        {
            get { return _creater; }
            set { _creater = value; }
        }

        public string EmplCode
        {
            get { return _empl_code; }
            set { _empl_code = value; }
        }

        public string EmplName
        {
            get { return _empl_name; }
            set { _empl_name = value; }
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

    /// <summary>
    /// Holds a THEventMain by reference, beside two codes and two int? members. The referenced
    /// object is null until set and is shared with any other holder of that object.
    /// </summary>
    [Serializable]
    public class THEventMainByRoomType
    {
        private string _archives_no;
        private string _market_type;
        private string _room_type_code;
        private int? _standard_type;
        private int? _target_type;
        private THEventMain _thEventMain;

        public string ArchivesNo
        {
            get { return _archives_no; }
            set { _archives_no = value; }
        }

        public string MarketType
        {
            get { return _market_type; }
            set { _market_type = value; }
        }

        public string RoomTypeCode
        {
            get { return _room_type_code; }
            set { _room_type_code = value; }
        }

        public int? StandardType
        {
            get { return _standard_type; }
            set { _standard_type = value; }
        }

        public int? TargetType
        {
            get { return _target_type; }
            set { _target_type = value; }
        }

        public THEventMain ThEventMain
        {
            get { return _thEventMain; }
            set { _thEventMain = value; }
        }
    }

    /// <summary>
    /// CheckInType, DayNum and ExchRoomNum are short?, limited to −32768 to 32767. Assigning an int
    /// needs an explicit cast, and an unchecked cast of 40000 wraps to −25536. UsePoints is an int?
    /// and RoomPrice a decimal?, and neither is derived from the other.
    /// </summary>
    [Serializable]
    public class THEventPointExchRoomLog
    {
        private string _acc_no;
        private short? _check_in_type;
        private short? _day_num;
        private string _event_code;
        private string _event_name;
        private short? _exch_room_num;
        private DateTime? _exch_time;
        private string _hotel_code;
        private string _hotel_name;
        private DateTime? _in_time;
        private string _operator;
        private decimal? _room_price;
        private string _room_type_code;
        private string _room_type_title;
        private int? _use_points;
        private string _vip_name;

        public string AccNo
        {
            get { return _acc_no; }
            set { _acc_no = value; }
        }

        public short? CheckInType
        {
            get { return _check_in_type; }
            set { _check_in_type = value; }
        }

        public short? DayNum
        {
            get { return _day_num; }
            set { _day_num = value; }
        }

        public string EventCode
        {
            get { return _event_code; }
            set { _event_code = value; }
        }

        public string EventName
        {
            get { return _event_name; }
            set { _event_name = value; }
        }

        public short? ExchRoomNum
        {
            get { return _exch_room_num; }
            set { _exch_room_num = value; }
        }

        public DateTime? ExchTime
        {
            get { return _exch_time; }
            set { _exch_time = value; }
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

        public DateTime? InTime
        {
            get { return _in_time; }
            set { _in_time = value; }
        }

        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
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

        public string RoomTypeTitle
        {
            get { return _room_type_title; }
            set { _room_type_title = value; }
        }

        public int? UsePoints
        {
            get { return _use_points; }
            set { _use_points = value; }
        }

        public string VipName
        {
            get { return _vip_name; }
            set { _vip_name = value; }
        }
    }

    /// <summary>
    /// Declares no members, so an instance carries no data.
    /// </summary>
    [Serializable]
    public class THGuestcontrol
    {
    }

    /// <summary>
    /// BarcodeLogo and HotelLogo are byte[] kept by reference, not copied. Client_num keeps an
    /// underscore in its property name. Id is long?, and ServiceDate and UseDate are independent
    /// DateTime? members.
    /// </summary>
    [Serializable]
    public class THHotel
    {
        private string _address;
        private byte[] _barcode_logo;
        private int? _client_num;
        private DateTime? _create_time;
        private string _fax;
        private string _hotel_code;
        private byte[] _hotel_logo;
        private long? _id;
        private string _link_code;
        private string _linkman;
        private string _name;
        private string _qlyhotelcode;
        private string _regcode;
        private string _remark;
        private string _reserve_tel;
        private DateTime? _service_date;
        private string _sms_sign;
        private string _tel;
        private DateTime? _use_date;
        private string _version;
        private string _version_type;
        private string _web_addr;
        private string _zhhotelcode;

        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public byte[] BarcodeLogo
        {
            get { return _barcode_logo; }
            set { _barcode_logo = value; }
        }

        public int? Client_num
        {
            get { return _client_num; }
            set { _client_num = value; }
        }

        public DateTime? CreateTime
        {
            get { return _create_time; }
            set { _create_time = value; }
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

        public byte[] HotelLogo
        {
            get { return _hotel_logo; }
            set { _hotel_logo = value; }
        }

        public long? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string LinkCode
        {
            get { return _link_code; }
            set { _link_code = value; }
        }

        public string Linkman
        {
            get { return _linkman; }
            set { _linkman = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string QlyHotelCode
        {
            get { return _qlyhotelcode; }
            set { _qlyhotelcode = value; }
        }

        public string RegCode
        {
            get { return _regcode; }
            set { _regcode = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public string ReserveTel
        {
            get { return _reserve_tel; }
            set { _reserve_tel = value; }
        }

        public DateTime? ServiceDate
        {
            get { return _service_date; }
            set { _service_date = value; }
        }

        public string SmsSign
        {
            get { return _sms_sign; }
            set { _sms_sign = value; }
        }

        public string Tel
        {
            get { return _tel; }
            set { _tel = value; }
        }

        public DateTime? UseDate
        {
            get { return _use_date; }
            set { _use_date = value; }
        }

        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        public string VersionType
        {
            get { return _version_type; }
            set { _version_type = value; }
        }

        public string WebAddr
        {
            get { return _web_addr; }
            set { _web_addr = value; }
        }

        public string Zhhotelcode
        {
            get { return _zhhotelcode; }
            set { _zhhotelcode = value; }
        }
    }

    /// <summary>
    /// InvoiceAmount, InvoiceTax and ConsumeAmount are separate decimal? fields. None is computed
    /// from the others, so an amount plus tax total is left to the reader.
    /// </summary>
    [Serializable]
    public class THInvoiceRecords
    {
        private decimal? _consume_amount;
        private string _guest_name;
        private string _hotel_code;
        private decimal? _invoice_amount;
        private DateTime? _invoice_datetime;
        private string _invoice_no;
        private string _invoice_operator;
        private string _invoice_remark;
        private decimal? _invoice_tax;
        private string _invoice_type;
        private string _order_no;
        private string _rela_code;
        private string _room_no;

        public decimal? ConsumeAmount
        {
            get { return _consume_amount; }
            set { _consume_amount = value; }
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

        public decimal? InvoiceAmount
        {
            get { return _invoice_amount; }
            set { _invoice_amount = value; }
        }

        /// <summary>
        /// Backed by _invoice_datetime, so the property's capital T does not appear in field-based
        /// serialized names.
        /// </summary>
        public DateTime? InvoiceDateTime
        {
            get { return _invoice_datetime; }
            set { _invoice_datetime = value; }
        }

        public string InvoiceNo
        {
            get { return _invoice_no; }
            set { _invoice_no = value; }
        }

        public string InvoiceOperator
        {
            get { return _invoice_operator; }
            set { _invoice_operator = value; }
        }

        public string InvoiceRemark
        {
            get { return _invoice_remark; }
            set { _invoice_remark = value; }
        }

        public decimal? InvoiceTax
        {
            get { return _invoice_tax; }
            set { _invoice_tax = value; }
        }

        public string InvoiceType
        {
            get { return _invoice_type; }
            set { _invoice_type = value; }
        }

        public string OrderNo
        {
            get { return _order_no; }
            set { _order_no = value; }
        }

        public string RelaCode
        {
            get { return _rela_code; }
            set { _rela_code = value; }
        }

        public string RoomNo
        {
            get { return _room_no; }
            set { _room_no = value; }
        }
    }

    /// <summary>
    /// Declares no members, so an instance carries no data.
    /// </summary>
    [Serializable]
    public class ThirdHaccounts
    {
    }

    /// <summary>
    /// HotelNum, StationNum and Islink are int?, and ServerDueTime and UseDueTime are DateTime?.
    /// Nothing here compares the dates with the current time or with each other.
    /// </summary>
    [Serializable]
    public class THLink
    {
        private string _group_addr;
        private string _group_introduce;
        private string _group_reserve_tel;
        private string _group_tel;
        private int? _hotel_num;
        private int? _id;
        private int? _islink;
        private string _link_code;
        private string _link_name;
        private string _registercode;
        private string _remark;
        private DateTime? _server_due_time;
        private string _sina_weibo;
        private int? _station_num;
        private string _tc_weibo;
        private DateTime? _use_due_time;
        private string _version;
        private string _version_type;
        private string _web_addr;
        private string _weixin;

        public string GroupAddr
        {
            get { return _group_addr; }
            set { _group_addr = value; }
        }

        public string GroupIntroduce
        {
            get { return _group_introduce; }
            set { _group_introduce = value; }
        }

        public string GroupReserveTel
        {
            get { return _group_reserve_tel; }
            set { _group_reserve_tel = value; }
        }

        public string GroupTel
        {
            get { return _group_tel; }
            set { _group_tel = value; }
        }

        public int? HotelNum
        {
            get { return _hotel_num; }
            set { _hotel_num = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int? Islink
        {
            get { return _islink; }
            set { _islink = value; }
        }

        public string LinkCode
        {
            get { return _link_code; }
            set { _link_code = value; }
        }

        public string LinkName
        {
            get { return _link_name; }
            set { _link_name = value; }
        }

        public string Registercode
        {
            get { return _registercode; }
            set { _registercode = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public DateTime? ServerDueTime
        {
            get { return _server_due_time; }
            set { _server_due_time = value; }
        }

        public string SinaWeibo
        {
            get { return _sina_weibo; }
            set { _sina_weibo = value; }
        }

        public int? StationNum
        {
            get { return _station_num; }
            set { _station_num = value; }
        }

        public string TcWeibo
        {
            get { return _tc_weibo; }
            set { _tc_weibo = value; }
        }

        public DateTime? UseDueTime
        {
            get { return _use_due_time; }
            set { _use_due_time = value; }
        }

        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        public string VersionType
        {
            get { return _version_type; }
            set { _version_type = value; }
        }

        public string WebAddr
        {
            get { return _web_addr; }
            set { _web_addr = value; }
        }

        public string Weixin
        {
            get { return _weixin; }
            set { _weixin = value; }
        }
    }

    /// <summary>
    /// MsgState is an int? whose values are not interpreted here. MsgBody and MsgOption are free
    /// strings.
    /// </summary>
    [Serializable]
    public class THMessage
    {
        private string _hotel_code;
        private int? _id;
        private string _msg_body;
        private string _msg_option;
        private int? _msg_state;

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

        public string MsgBody
        {
            get { return _msg_body; }
            set { _msg_body = value; }
        }

        public string MsgOption
        {
            get { return _msg_option; }
            set { _msg_option = value; }
        }

        public int? MsgState
        {
            get { return _msg_state; }
            set { _msg_state = value; }
        }
    }

    /// <summary>
    /// BlobId is a plain long that reads 0 when new, while ObjectId is long? and Id is int?. These
    /// are three different types for id-like values, so copying between them needs matching casts.
    /// </summary>
    [Serializable]
    public class THObjBlob
    {
        private string _attr;
        private long _blob_id;
        private int? _id;
        private long? _object_id;
        private string _table_name;

        public string Attr
        {
            get { return _attr; }
            set { _attr = value; }
        }

        public long BlobId
        {
            get { return _blob_id; }
            set { _blob_id = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public long? ObjectId
        {
            get { return _object_id; }
            set { _object_id = value; }
        }

        public string TableName
        {
            get { return _table_name; }
            set { _table_name = value; }
        }
    }

    /// <summary>
    /// Four members: an int? id and three strings. Codes are not checked for uniqueness here.
    /// </summary>
    [Serializable]
    public class THPermission
    {
        private string _hotel_code;
        private int? _id;
        private string _perm_code;
        private string _perm_name;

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

        public string PermCode
        {
            get { return _perm_code; }
            set { _perm_code = value; }
        }

        public string PermName
        {
            get { return _perm_name; }
            set { _perm_name = value; }
        }
    }

    /// <summary>
    /// Declares no members, so an instance carries no data.
    /// </summary>
    [Serializable]
    public class THPhone
    {
    }

    /// <summary>
    /// Three strings and one DateTime?. Nothing here records how many times a bill was printed;
    /// each instance holds a single PrintTime.
    /// </summary>
    [Serializable]
    public class THPrintHistory
    {
        private string _billno;
        private string _billtype;
        private string _hotel_code;
        private DateTime? _print_time;

        public string Billno
        {
            get { return _billno; }
            set { _billno = value; }
        }

        public string Billtype
        {
            get { return _billtype; }
            set { _billtype = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public DateTime? PrintTime
        {
            get { return _print_time; }
            set { _print_time = value; }
        }
    }

    /// <summary>
    /// IsLinkRole is int? here but short? in THUserRole. Copying it into THUserRole needs an
    /// explicit cast, and values outside the short range wrap when unchecked.
    /// </summary>
    [Serializable]
    public class THRole
    {
        private string _creater;
        private string _hotel_code;
        private int? _id;
        private int? _is_link_role;
        private string _role_code;
        private string _role_name;

        public string Creater
        {
            get { return _creater; }
            set { _creater = value; }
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

        public int? IsLinkRole
        {
            get { return _is_link_role; }
            set { _is_link_role = value; }
        }

        public string RoleCode
        {
            get { return _role_code; }
            set { _role_code = value; }
        }

        public string RoleName
        {
            get { return _role_name; }
            set { _role_name = value; }
        }
    }

    /// <summary>
    /// Holds both a RoleCode and a UserId. Nothing here requires either one to be set, or stops
    /// both from being set.
    /// </summary>
    [Serializable]
    public class THRolePerm
    {
        private string _hotel_code;
        private int? _id;
        private string _parent_code;
        private string _perm_code;
        private string _perm_name;
        private string _role_code;
        private string _user_id;

        /// <summary>The right's parent in the rights tree (from t_h_permission; read only).</summary>
        public string ParentCode
        {
            get { return _parent_code; }
            set { _parent_code = value; }
        }

        /// <summary>The right's name (from t_h_permission; read only).</summary>
        public string PermName
        {
            get { return _perm_name; }
            set { _perm_name = value; }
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

        public string PermCode
        {
            get { return _perm_code; }
            set { _perm_code = value; }
        }

        public string RoleCode
        {
            get { return _role_code; }
            set { _role_code = value; }
        }

        public string UserId
        {
            get { return _user_id; }
            set { _user_id = value; }
        }
    }

    /// <summary>
    /// SerialFactor is a long? with no increment or formatting logic here. Whatever advances it
    /// does so by setting the property.
    /// </summary>
    [Serializable]
    public class THSerial
    {
        private string _hotel_code;
        private int? _id;
        private string _serial_code;
        private long? _serial_factor;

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

        public string SerialCode
        {
            get { return _serial_code; }
            set { _serial_code = value; }
        }

        public long? SerialFactor
        {
            get { return _serial_factor; }
            set { _serial_factor = value; }
        }
    }

    /// <summary>
    /// Ischarge, Isjf, Isrefund and SystemDefault are strings, not bools, so their accepted values
    /// are fixed by whoever writes them, not by the type.
    /// </summary>
    [Serializable]
    public class THSettlement
    {
        private string _code;
        private string _hotel_code;
        private int? _id;
        private string _ischarge;
        private string _isjf;
        private string _isrefund;
        private string _name;
        private string _parent_code;
        private string _system_default;
        private string _type;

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

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Ischarge
        {
            get { return _ischarge; }
            set { _ischarge = value; }
        }

        public string Isjf
        {
            get { return _isjf; }
            set { _isjf = value; }
        }

        public string Isrefund
        {
            get { return _isrefund; }
            set { _isrefund = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string ParentCode
        {
            get { return _parent_code; }
            set { _parent_code = value; }
        }

        public string SystemDefault
        {
            get { return _system_default; }
            set { _system_default = value; }
        }

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }
    }

    /// <summary>
    /// A shift row with over a hundred fields, mostly decimal?. A few are plain decimal and read 0
    /// when new. The paired Acc and Cash members do not always share a type: AccGroup is decimal?
    /// but CashGroup is decimal, and AccThirdParty is decimal but CashThirdParty is decimal?.
    /// Nothing derives a Sum member from its parts.
    /// </summary>
    [Serializable]
    public class THShift
    {
        private decimal? _acc_alipay;
        /// <summary>
        /// AccBankColl, AccBankOut, AccCashColl, AccCashOut, AccCy, AccDiscount and AccThirdParty
        /// are plain decimal. Assigning a decimal? into them needs .Value, which throws on null, or
        /// GetValueOrDefault(), which gives 0.
        /// </summary>
        private decimal _acc_bank_coll;
        private decimal _acc_bank_out;
        private decimal? _acc_bank_sum;
        private decimal? _acc_bed;
        private decimal _acc_cash_coll;
        private decimal _acc_cash_out;
        private decimal? _acc_cash_sum;
        private decimal? _acc_check;
        private decimal? _acc_compensation;
        private decimal? _acc_consump_other;
        private decimal _acc_cy;
        private decimal _acc_discount;
        private decimal? _acc_free;
        private decimal? _acc_full;
        private decimal? _acc_group;
        private decimal? _acc_gua_sum;
        private decimal? _acc_half;
        private decimal? _acc_hour;
        private decimal? _acc_kl;
        private decimal? _acc_medi;
        private decimal? _acc_meet;
        private decimal? _acc_member;
        private decimal? _acc_member_pay;
        private decimal? _acc_other;
        private decimal? _acc_paid;
        private decimal? _acc_phone;
        private decimal? _acc_room_sum;
        private decimal? _acc_securities;
        private decimal? _acc_shop;
        private decimal? _acc_shop_sum;
        private decimal _acc_third_party;
        private decimal? _acc_unit;
        private decimal? _acc_wxinpay;
        private decimal? _cash_alipay;
        private decimal? _cash_bank_coll;
        private decimal? _cash_bank_out;
        private decimal? _cash_bank_sum;
        private decimal? _cash_bed;
        private decimal _cash_cash_coll;
        private decimal _cash_cash_out;
        private decimal? _cash_cash_sum;
        private decimal? _cash_check;
        private decimal? _cash_compensation;
        private decimal? _cash_consump_other;
        private decimal _cash_cy;
        private decimal _cash_discount;
        private decimal? _cash_free;
        private decimal? _cash_full;
        /// <summary>
        /// Plain decimal, while AccGroup is decimal?. Copying AccGroup here needs
        /// GetValueOrDefault(), and copying this the other way converts implicitly.
        /// </summary>
        private decimal _cash_group;
        private decimal? _cash_gua_sum;
        private decimal? _cash_half;
        private decimal? _cash_hour;
        private decimal? _cash_kl;
        private decimal? _cash_medi;
        private decimal? _cash_meet;
        private decimal? _cash_member;
        private decimal? _cash_member_pay;
        private decimal? _cash_member_pay_others;
        private decimal? _cash_other;
        private decimal? _cash_paid;
        private decimal? _cash_phone;
        private decimal? _cash_room_sum;
        private decimal? _cash_securities;
        private decimal? _cash_shop;
        private decimal? _cash_shop_sum;
        private decimal? _cash_third_party;
        private decimal? _cash_unit;
        private decimal? _cash_wxinpay;
        private string _creator;
        private DateTime? _endtime;
        private decimal? _handin_ali;
        private decimal? _handin_bank;
        private decimal? _handin_cash;
        private decimal? _handin_wxin;
        private string _hotelcode;
        private int? _id;
        /// <summary>
        /// MemberpayAli and MemberpayWXin are plain decimal, while the other Memberpay members are
        /// decimal?.
        /// </summary>
        private decimal _memberpay_ali;
        private decimal? _memberpay_bank;
        private decimal? _memberpay_cash;
        private decimal? _memberpay_others;
        private decimal? _memberpay_present;
        /// <summary>
        /// Backed by _memberpay_w_xin, so field-based serialized names carry the extra underscore
        /// that the property lacks.
        /// </summary>
        private decimal _memberpay_w_xin;
        private string _no;
        private decimal? _pre_authorization;
        private decimal? _s_nextshift_bank;
        private decimal? _s_nextshift_cash;
        private decimal? _s_onshift_bank;
        private decimal? _s_onshift_cash;
        private decimal? _s_shift_bank;
        private decimal? _s_shift_cash;
        private decimal? _s_shift_deduction;
        private decimal? _s_shift_total;
        private DateTime? _starttime;
        /// <summary>
        /// These two fields start with a capital letter, unlike their siblings. Renaming them to
        /// match would change their field-based serialized names.
        /// </summary>
        private DateTime? _WhereBeginTime;
        private DateTime? _WhereEndTime;
        private int? _whether;
        private decimal? _y_nextshift_bank;
        private decimal? _y_nextshift_cash;
        private decimal? _y_onshift_bank;
        private decimal? _y_onshift_cash;
        private decimal? _y_shift_bank;
        private decimal? _y_shift_cash;
        private decimal? _y_shift_deduction;
        private decimal? _y_shift_total;

        public decimal? AccAliPay
        {
            get { return _acc_alipay; }
            set { _acc_alipay = value; }
        }

        public decimal AccBankColl
        {
            get { return _acc_bank_coll; }
            set { _acc_bank_coll = value; }
        }

        public decimal AccBankOut
        {
            get { return _acc_bank_out; }
            set { _acc_bank_out = value; }
        }

        public decimal? AccBankSum
        {
            get { return _acc_bank_sum; }
            set { _acc_bank_sum = value; }
        }

        public decimal? AccBed
        {
            get { return _acc_bed; }
            set { _acc_bed = value; }
        }

        public decimal AccCashColl
        {
            get { return _acc_cash_coll; }
            set { _acc_cash_coll = value; }
        }

        public decimal AccCashOut
        {
            get { return _acc_cash_out; }
            set { _acc_cash_out = value; }
        }

        public decimal? AccCashSum
        {
            get { return _acc_cash_sum; }
            set { _acc_cash_sum = value; }
        }

        public decimal? AccCheck
        {
            get { return _acc_check; }
            set { _acc_check = value; }
        }

        public decimal? AccCompensation
        {
            get { return _acc_compensation; }
            set { _acc_compensation = value; }
        }

        public decimal? AccConsumpOther
        {
            get { return _acc_consump_other; }
            set { _acc_consump_other = value; }
        }

        public decimal AccCy
        {
            get { return _acc_cy; }
            set { _acc_cy = value; }
        }

        public decimal AccDiscount
        {
            get { return _acc_discount; }
            set { _acc_discount = value; }
        }

        public decimal? AccFree
        {
            get { return _acc_free; }
            set { _acc_free = value; }
        }

        public decimal? AccFull
        {
            get { return _acc_full; }
            set { _acc_full = value; }
        }

        public decimal? AccGroup
        {
            get { return _acc_group; }
            set { _acc_group = value; }
        }

        public decimal? AccGuaSum
        {
            get { return _acc_gua_sum; }
            set { _acc_gua_sum = value; }
        }

        public decimal? AccHalf
        {
            get { return _acc_half; }
            set { _acc_half = value; }
        }

        public decimal? AccHour
        {
            get { return _acc_hour; }
            set { _acc_hour = value; }
        }

        public decimal? AccKl
        {
            get { return _acc_kl; }
            set { _acc_kl = value; }
        }

        public decimal? AccMedi
        {
            get { return _acc_medi; }
            set { _acc_medi = value; }
        }

        public decimal? AccMeet
        {
            get { return _acc_meet; }
            set { _acc_meet = value; }
        }

        public decimal? AccMember
        {
            get { return _acc_member; }
            set { _acc_member = value; }
        }

        public decimal? AccMemberPay
        {
            get { return _acc_member_pay; }
            set { _acc_member_pay = value; }
        }

        public decimal? AccOther
        {
            get { return _acc_other; }
            set { _acc_other = value; }
        }

        public decimal? AccPaid
        {
            get { return _acc_paid; }
            set { _acc_paid = value; }
        }

        public decimal? AccPhone
        {
            get { return _acc_phone; }
            set { _acc_phone = value; }
        }

        public decimal? AccRoomSum
        {
            get { return _acc_room_sum; }
            set { _acc_room_sum = value; }
        }

        public decimal? AccSecurities
        {
            get { return _acc_securities; }
            set { _acc_securities = value; }
        }

        public decimal? AccShop
        {
            get { return _acc_shop; }
            set { _acc_shop = value; }
        }

        public decimal? AccShopSum
        {
            get { return _acc_shop_sum; }
            set { _acc_shop_sum = value; }
        }

        public decimal AccThirdParty
        {
            get { return _acc_third_party; }
            set { _acc_third_party = value; }
        }

        public decimal? AccUnit
        {
            get { return _acc_unit; }
            set { _acc_unit = value; }
        }

        public decimal? AccWxinPay
        {
            get { return _acc_wxinpay; }
            set { _acc_wxinpay = value; }
        }

        public decimal? CashAliPay
        {
            get { return _cash_alipay; }
            set { _cash_alipay = value; }
        }

        public decimal? CashBankColl
        {
            get { return _cash_bank_coll; }
            set { _cash_bank_coll = value; }
        }

        public decimal? CashBankOut
        {
            get { return _cash_bank_out; }
            set { _cash_bank_out = value; }
        }

        public decimal? CashBankSum
        {
            get { return _cash_bank_sum; }
            set { _cash_bank_sum = value; }
        }

        public decimal? CashBed
        {
            get { return _cash_bed; }
            set { _cash_bed = value; }
        }

        public decimal CashCashColl
        {
            get { return _cash_cash_coll; }
            set { _cash_cash_coll = value; }
        }

        public decimal CashCashOut
        {
            get { return _cash_cash_out; }
            set { _cash_cash_out = value; }
        }

        public decimal? CashCashSum
        {
            get { return _cash_cash_sum; }
            set { _cash_cash_sum = value; }
        }

        public decimal? CashCheck
        {
            get { return _cash_check; }
            set { _cash_check = value; }
        }

        public decimal? CashCompensation
        {
            get { return _cash_compensation; }
            set { _cash_compensation = value; }
        }

        public decimal? CashConsumpOther
        {
            get { return _cash_consump_other; }
            set { _cash_consump_other = value; }
        }

        public decimal CashCy
        {
            get { return _cash_cy; }
            set { _cash_cy = value; }
        }

        public decimal CashDiscount
        {
            get { return _cash_discount; }
            set { _cash_discount = value; }
        }

        public decimal? CashFree
        {
            get { return _cash_free; }
            set { _cash_free = value; }
        }

        public decimal? CashFull
        {
            get { return _cash_full; }
            set { _cash_full = value; }
        }

        public decimal CashGroup
        {
            get { return _cash_group; }
            set { _cash_group = value; }
        }

        public decimal? CashGuaSum
        {
            get { return _cash_gua_sum; }
            set { _cash_gua_sum = value; }
        }

        public decimal? CashHalf
        {
            get { return _cash_half; }
            set { _cash_half = value; }
        }

        public decimal? CashHour
        {
            get { return _cash_hour; }
            set { _cash_hour = value; }
        }

        public decimal? CashKl
        {
            get { return _cash_kl; }
            set { _cash_kl = value; }
        }

        public decimal? CashMedi
        {
            get { return _cash_medi; }
            set { _cash_medi = value; }
        }

        public decimal? CashMeet
        {
            get { return _cash_meet; }
            set { _cash_meet = value; }
        }

        public decimal? CashMember
        {
            get { return _cash_member; }
            set { _cash_member = value; }
        }

        public decimal? CashMemberPay
        {
            get { return _cash_member_pay; }
            set { _cash_member_pay = value; }
        }

        public decimal? CashMemberPayOthers
        {
            get { return _cash_member_pay_others; }
            set { _cash_member_pay_others = value; }
        }

        public decimal? CashOther
        {
            get { return _cash_other; }
            set { _cash_other = value; }
        }

        public decimal? CashPaid
        {
            get { return _cash_paid; }
            set { _cash_paid = value; }
        }

        public decimal? CashPhone
        {
            get { return _cash_phone; }
            set { _cash_phone = value; }
        }

        public decimal? CashRoomSum
        {
            get { return _cash_room_sum; }
            set { _cash_room_sum = value; }
        }

        public decimal? CashSecurities
        {
            get { return _cash_securities; }
            set { _cash_securities = value; }
        }

        public decimal? CashShop
        {
            get { return _cash_shop; }
            set { _cash_shop = value; }
        }

        public decimal? CashShopSum
        {
            get { return _cash_shop_sum; }
            set { _cash_shop_sum = value; }
        }

        public decimal? CashThirdParty
        {
            get { return _cash_third_party; }
            set { _cash_third_party = value; }
        }

        public decimal? CashUnit
        {
            get { return _cash_unit; }
            set { _cash_unit = value; }
        }

        public decimal? CashWxinPay
        {
            get { return _cash_wxinpay; }
            set { _cash_wxinpay = value; }
        }

        public string Creator
        {
            get { return _creator; }
            set { _creator = value; }
        }

        public DateTime? Endtime
        {
            get { return _endtime; }
            set { _endtime = value; }
        }

        public decimal? HandinAli
        {
            get { return _handin_ali; }
            set { _handin_ali = value; }
        }

        public decimal? HandinBank
        {
            get { return _handin_bank; }
            set { _handin_bank = value; }
        }

        public decimal? HandinCash
        {
            get { return _handin_cash; }
            set { _handin_cash = value; }
        }

        public decimal? HandinWXin
        {
            get { return _handin_wxin; }
            set { _handin_wxin = value; }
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

        public decimal MemberpayAli
        {
            get { return _memberpay_ali; }
            set { _memberpay_ali = value; }
        }

        public decimal? MemberpayBank
        {
            get { return _memberpay_bank; }
            set { _memberpay_bank = value; }
        }

        public decimal? MemberpayCash
        {
            get { return _memberpay_cash; }
            set { _memberpay_cash = value; }
        }

        public decimal? MemberpayOthers
        {
            get { return _memberpay_others; }
            set { _memberpay_others = value; }
        }

        public decimal? MemberpayPresent
        {
            get { return _memberpay_present; }
            set { _memberpay_present = value; }
        }

        public decimal MemberpayWXin
        {
            get { return _memberpay_w_xin; }
            set { _memberpay_w_xin = value; }
        }

        public string No
        {
            get { return _no; }
            set { _no = value; }
        }

        public decimal? PreAuthorization
        {
            get { return _pre_authorization; }
            set { _pre_authorization = value; }
        }

        public decimal? SNextshiftBank
        {
            get { return _s_nextshift_bank; }
            set { _s_nextshift_bank = value; }
        }

        public decimal? SNextshiftCash
        {
            get { return _s_nextshift_cash; }
            set { _s_nextshift_cash = value; }
        }

        public decimal? SOnshiftBank
        {
            get { return _s_onshift_bank; }
            set { _s_onshift_bank = value; }
        }

        public decimal? SOnshiftCash
        {
            get { return _s_onshift_cash; }
            set { _s_onshift_cash = value; }
        }

        public decimal? SShiftBank
        {
            get { return _s_shift_bank; }
            set { _s_shift_bank = value; }
        }

        public decimal? SShiftCash
        {
            get { return _s_shift_cash; }
            set { _s_shift_cash = value; }
        }

        public decimal? SShiftDeduction
        {
            get { return _s_shift_deduction; }
            set { _s_shift_deduction = value; }
        }

        public decimal? SShiftTotal
        {
            get { return _s_shift_total; }
            set { _s_shift_total = value; }
        }

        public DateTime? Starttime
        {
            get { return _starttime; }
            set { _starttime = value; }
        }

        public DateTime? WhereBeginTime
        {
            get { return _WhereBeginTime; }
            set { _WhereBeginTime = value; }
        }

        public DateTime? WhereEndTime
        {
            get { return _WhereEndTime; }
            set { _WhereEndTime = value; }
        }

        public int? Whether
        {
            get { return _whether; }
            set { _whether = value; }
        }

        public decimal? YNextshiftBank
        {
            get { return _y_nextshift_bank; }
            set { _y_nextshift_bank = value; }
        }

        public decimal? YNextshiftCash
        {
            get { return _y_nextshift_cash; }
            set { _y_nextshift_cash = value; }
        }

        public decimal? YOnshiftBank
        {
            get { return _y_onshift_bank; }
            set { _y_onshift_bank = value; }
        }

        public decimal? YOnshiftCash
        {
            get { return _y_onshift_cash; }
            set { _y_onshift_cash = value; }
        }

        public decimal? YShiftBank
        {
            get { return _y_shift_bank; }
            set { _y_shift_bank = value; }
        }

        public decimal? YShiftCash
        {
            get { return _y_shift_cash; }
            set { _y_shift_cash = value; }
        }

        public decimal? YShiftDeduction
        {
            get { return _y_shift_deduction; }
            set { _y_shift_deduction = value; }
        }

        public decimal? YShiftTotal
        {
            get { return _y_shift_total; }
            set { _y_shift_total = value; }
        }
    }

    /// <summary>
    /// StartTime is an int?, while FullTime, OutTime and the two confirm times are DateTime?.
    /// DayFullTime, DayHalfTime and the Length members are int?. No unit for those ints is fixed
    /// here, and no ordering between the times is checked.
    /// </summary>
    [Serializable]
    public class THStandard
    {
        private string _charge_way;
        private string _creater;
        private int? _day_full_time;
        private int? _day_half_time;
        private int? _first_confirm_full_length;
        private string _first_confirm_full_mode;
        private DateTime? _first_confirm_full_time;
        private int? _full_length;
        private string _full_model;
        private DateTime? _full_time;
        private string _hotel_code;
        private int? _id;
        private int? _is_top_flag;
        private string _out_room_model;
        private DateTime? _out_time;
        private string _remark;
        private int? _second_confirm_full_length;
        private string _second_confirm_full_mode;
        private DateTime? _second_confirm_full_time;
        private string _standard_code;
        private string _standard_name;
        private int? _start_time;

        public string ChargeWay
        {
            get { return _charge_way; }
            set { _charge_way = value; }
        }

        public string Creater
        {
            get { return _creater; }
            set { _creater = value; }
        }

        public int? DayFullTime
        {
            get { return _day_full_time; }
            set { _day_full_time = value; }
        }

        public int? DayHalfTime
        {
            get { return _day_half_time; }
            set { _day_half_time = value; }
        }

        public int? FirstConfirmFullLength
        {
            get { return _first_confirm_full_length; }
            set { _first_confirm_full_length = value; }
        }

        public string FirstConfirmFullMode
        {
            get { return _first_confirm_full_mode; }
            set { _first_confirm_full_mode = value; }
        }

        public DateTime? FirstConfirmFullTime
        {
            get { return _first_confirm_full_time; }
            set { _first_confirm_full_time = value; }
        }

        public int? FullLength
        {
            get { return _full_length; }
            set { _full_length = value; }
        }

        public string FullModel
        {
            get { return _full_model; }
            set { _full_model = value; }
        }

        public DateTime? FullTime
        {
            get { return _full_time; }
            set { _full_time = value; }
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

        public int? IsTopFlag
        {
            get { return _is_top_flag; }
            set { _is_top_flag = value; }
        }

        public string OutRoomModel
        {
            get { return _out_room_model; }
            set { _out_room_model = value; }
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

        public int? SecondConfirmFullLength
        {
            get { return _second_confirm_full_length; }
            set { _second_confirm_full_length = value; }
        }

        public string SecondConfirmFullMode
        {
            get { return _second_confirm_full_mode; }
            set { _second_confirm_full_mode = value; }
        }

        public DateTime? SecondConfirmFullTime
        {
            get { return _second_confirm_full_time; }
            set { _second_confirm_full_time = value; }
        }

        public string StandardCode
        {
            get { return _standard_code; }
            set { _standard_code = value; }
        }

        public string StandardName
        {
            get { return _standard_name; }
            set { _standard_name = value; }
        }

        public int? StartTime
        {
            get { return _start_time; }
            set { _start_time = value; }
        }
    }

    /// <summary>
    /// Declares the same money members as THBusiness, all decimal?, without BusinessDate, the start
    /// and end times, HotelCode or Id. Copying from THBusiness is therefore member by member, with
    /// the extra members dropped.
    /// </summary>
    [Serializable]
    public class THSumBusiness
    {
        private decimal? _ali_pay;
        private decimal? _all_room_total;
        private decimal? _available_room_total;
        private decimal? _bathroom_fee;
        private decimal? _catering_fee;
        private decimal? _commission;
        private decimal? _damages_fee;
        private decimal? _discount_room_fee;
        private decimal? _extra_room_fee;
        private decimal? _full_room_fee;
        private decimal? _half_room_fee;
        private decimal? _hour_room_fee;
        private decimal? _meeting_fee;
        private decimal? _member_ali;
        private decimal? _member_card;
        private decimal? _member_cash;
        private decimal? _member_count;
        private decimal? _member_others;
        private decimal? _member_present;
        private decimal? _member_wxin;
        private decimal? _minbar_fee;
        private decimal? _others_fee;
        private decimal? _private_room_total;
        private decimal? _receivable_recovery_advance;
        private decimal? _receivable_recovery_ali_pay;
        private decimal? _receivable_recovery_card;
        private decimal? _receivable_recovery_cash;
        private decimal? _receivable_recovery_cheque;
        private decimal? _receivable_recovery_wechat_pay;
        private decimal? _receivable_recovery_zdy;
        private decimal? _repair_room_total;
        private decimal? _rich_fee;
        private decimal? _stage_card;
        private decimal? _stage_cash;
        private decimal? _stage_cheque;
        private decimal? _stage_free;
        private decimal? _stage_ledge;
        private decimal? _stage_member_card;
        private decimal? _stage_old_balance;
        private decimal? _stage_others;
        private decimal? _stage_voucher;
        private decimal? _team_room_total;
        private decimal? _tel_fee;
        private decimal? _third_consume;
        private decimal? _turn_receivables_medi;
        private decimal? _turn_receivables_unit;
        private decimal? _unit_medi_ali;
        private decimal? _unit_medi_card;
        private decimal? _unit_medi_cash;
        private decimal? _unit_medi_cheque;
        private decimal? _unit_medi_wxin;
        private decimal? _wechat_pay;

        public decimal? AliPay
        {
            get { return _ali_pay; }
            set { _ali_pay = value; }
        }

        public decimal? AllRoomTotal
        {
            get { return _all_room_total; }
            set { _all_room_total = value; }
        }

        public decimal? AvailableRoomTotal
        {
            get { return _available_room_total; }
            set { _available_room_total = value; }
        }

        public decimal? BathroomFee
        {
            get { return _bathroom_fee; }
            set { _bathroom_fee = value; }
        }

        public decimal? CateringFee
        {
            get { return _catering_fee; }
            set { _catering_fee = value; }
        }

        public decimal? Commission
        {
            get { return _commission; }
            set { _commission = value; }
        }

        public decimal? DamagesFee
        {
            get { return _damages_fee; }
            set { _damages_fee = value; }
        }

        public decimal? DiscountRoomFee
        {
            get { return _discount_room_fee; }
            set { _discount_room_fee = value; }
        }

        public decimal? ExtraRoomFee
        {
            get { return _extra_room_fee; }
            set { _extra_room_fee = value; }
        }

        public decimal? FullRoomFee
        {
            get { return _full_room_fee; }
            set { _full_room_fee = value; }
        }

        public decimal? HalfRoomFee
        {
            get { return _half_room_fee; }
            set { _half_room_fee = value; }
        }

        public decimal? HourRoomFee
        {
            get { return _hour_room_fee; }
            set { _hour_room_fee = value; }
        }

        public decimal? MeetingFee
        {
            get { return _meeting_fee; }
            set { _meeting_fee = value; }
        }

        public decimal? MemberAli
        {
            get { return _member_ali; }
            set { _member_ali = value; }
        }

        public decimal? MemberCard
        {
            get { return _member_card; }
            set { _member_card = value; }
        }

        public decimal? MemberCash
        {
            get { return _member_cash; }
            set { _member_cash = value; }
        }

        public decimal? MemberCount
        {
            get { return _member_count; }
            set { _member_count = value; }
        }

        public decimal? MemberOthers
        {
            get { return _member_others; }
            set { _member_others = value; }
        }

        public decimal? MemberPresent
        {
            get { return _member_present; }
            set { _member_present = value; }
        }

        public decimal? MemberWXin
        {
            get { return _member_wxin; }
            set { _member_wxin = value; }
        }

        public decimal? MinbarFee
        {
            get { return _minbar_fee; }
            set { _minbar_fee = value; }
        }

        public decimal? OthersFee
        {
            get { return _others_fee; }
            set { _others_fee = value; }
        }

        public decimal? PrivateRoomTotal
        {
            get { return _private_room_total; }
            set { _private_room_total = value; }
        }

        public decimal? ReceivableRecoveryAdvance
        {
            get { return _receivable_recovery_advance; }
            set { _receivable_recovery_advance = value; }
        }

        public decimal? ReceivableRecoveryAli
        {
            get { return _receivable_recovery_ali_pay; }
            set { _receivable_recovery_ali_pay = value; }
        }

        public decimal? ReceivableRecoveryCard
        {
            get { return _receivable_recovery_card; }
            set { _receivable_recovery_card = value; }
        }

        public decimal? ReceivableRecoveryCash
        {
            get { return _receivable_recovery_cash; }
            set { _receivable_recovery_cash = value; }
        }

        public decimal? ReceivableRecoveryCheque
        {
            get { return _receivable_recovery_cheque; }
            set { _receivable_recovery_cheque = value; }
        }

        public decimal? ReceivableRecoveryWeChat
        {
            get { return _receivable_recovery_wechat_pay; }
            set { _receivable_recovery_wechat_pay = value; }
        }

        /// <summary>
        /// Backed by _receivable_recovery_zdy, named the same way in THBusiness, so field-based
        /// forms of both classes agree for this value.
        /// </summary>
        public decimal? ReceivableRecoveryZDY
        {
            get { return _receivable_recovery_zdy; }
            set { _receivable_recovery_zdy = value; }
        }

        public decimal? RepairRoomTotal
        {
            get { return _repair_room_total; }
            set { _repair_room_total = value; }
        }

        public decimal? RichFee
        {
            get { return _rich_fee; }
            set { _rich_fee = value; }
        }

        public decimal? StageCard
        {
            get { return _stage_card; }
            set { _stage_card = value; }
        }

        public decimal? StageCash
        {
            get { return _stage_cash; }
            set { _stage_cash = value; }
        }

        public decimal? StageCheque
        {
            get { return _stage_cheque; }
            set { _stage_cheque = value; }
        }

        public decimal? StageFree
        {
            get { return _stage_free; }
            set { _stage_free = value; }
        }

        public decimal? StageLedge
        {
            get { return _stage_ledge; }
            set { _stage_ledge = value; }
        }

        public decimal? StageMemberCard
        {
            get { return _stage_member_card; }
            set { _stage_member_card = value; }
        }

        public decimal? StageOldBalance
        {
            get { return _stage_old_balance; }
            set { _stage_old_balance = value; }
        }

        public decimal? StageOthers
        {
            get { return _stage_others; }
            set { _stage_others = value; }
        }

        public decimal? StageVoucher
        {
            get { return _stage_voucher; }
            set { _stage_voucher = value; }
        }

        public decimal? TeamRoomTotal
        {
            get { return _team_room_total; }
            set { _team_room_total = value; }
        }

        public decimal? TelFee
        {
            get { return _tel_fee; }
            set { _tel_fee = value; }
        }

        public decimal? ThirdConsume
        {
            get { return _third_consume; }
            set { _third_consume = value; }
        }

        public decimal? TurnReceivablesMedi
        {
            get { return _turn_receivables_medi; }
            set { _turn_receivables_medi = value; }
        }

        public decimal? TurnReceivablesUnit
        {
            get { return _turn_receivables_unit; }
            set { _turn_receivables_unit = value; }
        }

        public decimal? UnitMediAli
        {
            get { return _unit_medi_ali; }
            set { _unit_medi_ali = value; }
        }

        public decimal? UnitMediCard
        {
            get { return _unit_medi_card; }
            set { _unit_medi_card = value; }
        }

        public decimal? UnitMediCash
        {
            get { return _unit_medi_cash; }
            set { _unit_medi_cash = value; }
        }

        public decimal? UnitMediCheque
        {
            get { return _unit_medi_cheque; }
            set { _unit_medi_cheque = value; }
        }

        public decimal? UnitMediWXin
        {
            get { return _unit_medi_wxin; }
            set { _unit_medi_wxin = value; }
        }

        public decimal? WeChatPay
        {
            get { return _wechat_pay; }
            set { _wechat_pay = value; }
        }
    }

    /// <summary>
    /// FirstValue and SecondValue are strings, so any number or flag they hold is parsed by the
    /// reader. CanMod, IsLink, ParentTab and Sort are int?, and Sort places no ordering on the type
    /// itself.
    /// </summary>
    [Serializable]
    public class THSysConstant
    {
        private int? _can_mod;
        private string _code;
        private string _control_type;
        private string _first_value;
        private string _hotel_code;
        private int? _isLink;
        private string _name;
        private int? _parent_tab;
        private string _remark;
        private string _second_value;
        private int? _sort;
        private string _type;

        public int? CanMod
        {
            get { return _can_mod; }
            set { _can_mod = value; }
        }

        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }

        public string ControlType
        {
            get { return _control_type; }
            set { _control_type = value; }
        }

        public string FirstValue
        {
            get { return _first_value; }
            set { _first_value = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public int? IsLink
        {
            get { return _isLink; }
            set { _isLink = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int? ParentTab
        {
            get { return _parent_tab; }
            set { _parent_tab = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public string SecondValue
        {
            get { return _second_value; }
            set { _second_value = value; }
        }

        public int? Sort
        {
            get { return _sort; }
            set { _sort = value; }
        }

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }
    }

    /// <summary>
    /// Carries a single Hotelcode string.
    /// </summary>
    [Serializable]
    public class THSysHz
    {
        private string _hotelcode;

        public string Hotelcode
        {
            get { return _hotelcode; }
            set { _hotelcode = value; }
        }
    }

    /// <summary>
    /// An entry with thirty-seven fields, all nullable or reference types. IsRef is worked out from
    /// _id rather than stored. Money and Value are separate decimal? fields, and neither is derived
    /// from the other.
    /// </summary>
    [Serializable]
    public class THUnitAccount
    {
        private string _acc_attr;
        private string _account_book_code;
        private int? _accounts_type;
        private string _business_detail;
        private string _business_type;
        private string _card_no;
        private int? _cash_code;
        private string _class_no;
        private string _creater;
        private string _custom_acc;
        private string _custom_name;
        private int? _custom_type;
        private string _flag;
        private string _hotel_code;
        private string _hotel_name;
        /// <summary>
        /// Id is the only input to IsRef. Setting it to any value, 0 included, turns IsRef to 0;
        /// setting it back to null turns IsRef to 1.
        /// </summary>
        private long? _id;
        private string _info;
        private string _is_ref;
        private int? _is_settle;
        private decimal? _money;
        private int? _money_type;
        private string _name;
        private string _order_no;
        private string _payment_type;
        private string _receivables_type;
        private int? _red;
        private string _remark;
        private long? _rich_id;
        private DateTime? _settle_time;
        private string _source;
        private string _third;
        private int? _transaction_mode;
        private DateTime? _time;
        private DateTime? _time_begin;
        private DateTime? _time_end;
        /// <summary>
        /// Named _value, so inside the setter below the field is written from the contextual
        /// keyword value.
        /// </summary>
        private decimal? _value;
        private string _voucher_no;

        public string AccAttr
        {
            get { return _acc_attr; }
            set { _acc_attr = value; }
        }

        public string AccountBookCode
        {
            get { return _account_book_code; }
            set { _account_book_code = value; }
        }

        public int? AccountsType
        {
            get { return _accounts_type; }
            set { _accounts_type = value; }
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

        public string CardNo
        {
            get { return _card_no; }
            set { _card_no = value; }
        }

        public int? CashCode
        {
            get { return _cash_code; }
            set { _cash_code = value; }
        }

        public string ClassNo
        {
            get { return _class_no; }
            set { _class_no = value; }
        }

        public string Creater
        {
            get { return _creater; }
            set { _creater = value; }
        }

        public string CustomAcc
        {
            get { return _custom_acc; }
            set { _custom_acc = value; }
        }

        public string CustomName
        {
            get { return _custom_name; }
            set { _custom_name = value; }
        }

        public int? CustomType
        {
            get { return _custom_type; }
            set { _custom_type = value; }
        }

        public string Flag
        {
            get { return _flag; }
            set { _flag = value; }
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

        public long? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Info
        {
            get { return _info; }
            set { _info = value; }
        }

        /// <summary>1 for an entry not stored yet (no id), which SaveUnitAccountSet records; a line its pay call stored comes with id 0.</summary>
        public int? IsRef
        {
            // Has no setter and no field, so it is recomputed from _id on every read and is not in
            // field-based serialized forms. Id null gives 1; Id 0 gives 0; Id 42 gives 0.
            get { return _id == null ? 1 : 0; }
        }

        public int? IsSettle
        {
            get { return _is_settle; }
            set { _is_settle = value; }
        }

        public decimal? Money
        {
            get { return _money; }
            set { _money = value; }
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

        public string PaymentType
        {
            get { return _payment_type; }
            set { _payment_type = value; }
        }

        public string ReceivablesType
        {
            get { return _receivables_type; }
            set { _receivables_type = value; }
        }

        public int? Red
        {
            get { return _red; }
            set { _red = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public long? RichId
        {
            get { return _rich_id; }
            set { _rich_id = value; }
        }

        public DateTime? SettleTime
        {
            get { return _settle_time; }
            set { _settle_time = value; }
        }

        public string Source
        {
            get { return _source; }
            set { _source = value; }
        }

        public string Third
        {
            get { return _third; }
            set { _third = value; }
        }

        public DateTime? Time
        {
            get { return _time; }
            set { _time = value; }
        }

        public DateTime? TimeBegin
        {
            get { return _time_begin; }
            set { _time_begin = value; }
        }

        public DateTime? TimeEnd
        {
            get { return _time_end; }
            set { _time_end = value; }
        }

        public decimal? Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public string VoucherNo
        {
            get { return _voucher_no; }
            set { _voucher_no = value; }
        }

        public int? MoneyType
        {
            get { return _money_type; }
            set { _money_type = value; }
        }

        public int? TransactionMode
        {
            get { return _transaction_mode; }
            set { _transaction_mode = value; }
        }
    }

    /// <summary>
    /// CanUpdate is an int? and UpdateMode a short?, so assigning an int to UpdateMode needs an
    /// explicit cast. CVersionNo and SVersionNo are strings and are not compared here.
    /// </summary>
    [Serializable]
    public class THUpdateLog
    {
        private int? _can_update;
        private string _c_version_no;
        private DateTime? _down_time;
        private string _file_name;
        private string _s_version_no;
        private short? _update_mode;
        private string _ver_sion_des_crip;

        public int? CanUpdate
        {
            get { return _can_update; }
            set { _can_update = value; }
        }

        public string CVersionNo
        {
            get { return _c_version_no; }
            set { _c_version_no = value; }
        }

        public DateTime? DownTime
        {
            get { return _down_time; }
            set { _down_time = value; }
        }

        public string FileName
        {
            get { return _file_name; }
            set { _file_name = value; }
        }

        public string SVersionNo
        {
            get { return _s_version_no; }
            set { _s_version_no = value; }
        }

        public short? UpdateMode
        {
            get { return _update_mode; }
            set { _update_mode = value; }
        }

        public string VerSionDesCrip
        {
            get { return _ver_sion_des_crip; }
            set { _ver_sion_des_crip = value; }
        }
    }

    /// <summary>
    /// The constructor fills HHotels. HLinks and RolePerms start null, so callers check them before
    /// iterating. DiscountLowerLimit is float? and SessionInvalidTime is long?. LoginTime and
    /// Birthday are strings, not dates.
    /// </summary>
    [Serializable]
    public class THUser
    {
        private short? _allow_manual_price;
        private string _birthday;
        private DateTime? _create_time;
        private string _dept_code;
        private float? _discount_lower_limit;
        private string _empl_no;
        private string _fingerprint;
        private int? _forbidden;
        private List<THHotel> _hHotels;
        private List<THLink> _hLinks;
        private string _hotel_code;
        private long? _id;
        private string _ip;
        private int? _isLink;
        private string _link_code;
        private string _loginTime;
        private string _mobile;
        private string _name;
        private string _password;
        private string _position_id;
        private string _qly_hotel_code;
        private string _qq;
        private string _remark;
        private string _result;
        private List<THRolePerm> _rolePerms;
        private int? _salesman;
        private long? _sessionInvalidTime;
        private short? _sex;
        private string _user_id;
        private string _weixin;

        /// <summary>
        /// Gives HHotels an empty list so callers can Add at once. Deserializers that skip
        /// constructors restore whatever list was stored instead, including null if null was
        /// serialized.
        /// </summary>
        public THUser()
        {
            _hHotels = new List<THHotel>();
        }

        public short? AllowManualPrice
        {
            get { return _allow_manual_price; }
            set { _allow_manual_price = value; }
        }

        public string Birthday
        {
            get { return _birthday; }
            set { _birthday = value; }
        }

        public DateTime? CreateTime
        {
            get { return _create_time; }
            set { _create_time = value; }
        }

        public string DeptCode
        {
            get { return _dept_code; }
            set { _dept_code = value; }
        }

        public float? DiscountLowerLimit
        {
            get { return _discount_lower_limit; }
            set { _discount_lower_limit = value; }
        }

        public string EmplNo
        {
            get { return _empl_no; }
            set { _empl_no = value; }
        }

        public string Fingerprint
        {
            get { return _fingerprint; }
            set { _fingerprint = value; }
        }

        public int? Forbidden
        {
            get { return _forbidden; }
            set { _forbidden = value; }
        }

        public List<THHotel> HHotels
        {
            get { return _hHotels; }
            set { _hHotels = value; }
        }

        public List<THLink> HLinks
        {
            get { return _hLinks; }
            set { _hLinks = value; }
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

        public string Ip
        {
            get { return _ip; }
            set { _ip = value; }
        }

        public int? IsLink
        {
            get { return _isLink; }
            set { _isLink = value; }
        }

        public string LinkCode
        {
            get { return _link_code; }
            set { _link_code = value; }
        }

        public string LoginTime
        {
            get { return _loginTime; }
            set { _loginTime = value; }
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

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        public string PositionId
        {
            get { return _position_id; }
            set { _position_id = value; }
        }

        public string QlyHotelCode
        {
            get { return _qly_hotel_code; }
            set { _qly_hotel_code = value; }
        }

        public string Qq
        {
            get { return _qq; }
            set { _qq = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public string Result
        {
            get { return _result; }
            set { _result = value; }
        }

        public List<THRolePerm> RolePerms
        {
            get { return _rolePerms; }
            set { _rolePerms = value; }
        }

        public int? Salesman
        {
            get { return _salesman; }
            set { _salesman = value; }
        }

        public long? SessionInvalidTime
        {
            get { return _sessionInvalidTime; }
            set { _sessionInvalidTime = value; }
        }

        public short? Sex
        {
            // A short?, like AllowManualPrice. An int value needs an explicit cast to be stored
            // here.
            get { return _sex; }
            set { _sex = value; }
        }

        public string UserId
        {
            get { return _user_id; }
            set { _user_id = value; }
        }

        public string Weixin
        {
            get { return _weixin; }
            set { _weixin = value; }
        }
    }

    /// <summary>
    /// Isdefault is an int?. Nothing here keeps a user to a single default hotel; any number of
    /// rows may carry the same value.
    /// </summary>
    [Serializable]
    public class THUserHotel
    {
        private string _hotel_code;
        private int? _id;
        private int? _isdefault;
        private string _user_id;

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

        public int? Isdefault
        {
            get { return _isdefault; }
            set { _isdefault = value; }
        }

        public string UserId
        {
            get { return _user_id; }
            set { _user_id = value; }
        }
    }

    /// <summary>
    /// IsLinkRole is short? here, unlike the int? in THRole. Creater and RoleCode are free strings.
    /// </summary>
    [Serializable]
    public class THUserRole
    {
        private string _creater;
        private string _hotel_code;
        private int? _id;
        private short? _is_link_role;
        private string _role_code;
        private string _user_id;

        public string Creater
        {
            get { return _creater; }
            set { _creater = value; }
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

        public short? IsLinkRole
        {
            get { return _is_link_role; }
            set { _is_link_role = value; }
        }

        public string RoleCode
        {
            get { return _role_code; }
            set { _role_code = value; }
        }

        public string UserId
        {
            get { return _user_id; }
            set { _user_id = value; }
        }
    }

    /// <summary>
    /// Thevnets is a list that stays null until assigned. Flag (int?) and Flags (string) are
    /// unrelated fields despite their names. SXml is a plain string that is not parsed here.
    /// </summary>
    [Serializable]
    public class THXmlUpdown
    {
        private int? _flag;
        private string _flags;
        private string _hotelcode;
        private int? _id;
        private int? _num;
        private string _qly_hotelcode;
        private string _s_xml;
        private List<THEventTarget> _thevnets;
        private string _yt;

        public int? Flag
        {
            get { return _flag; }
            set { _flag = value; }
        }

        public string Flags
        {
            get { return _flags; }
            set { _flags = value; }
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

        public int? Num
        {
            get { return _num; }
            set { _num = value; }
        }

        public string QlyHotelcode
        {
            get { return _qly_hotelcode; }
            set { _qly_hotelcode = value; }
        }

        public string SXml
        {
            get { return _s_xml; }
            set { _s_xml = value; }
        }

        public List<THEventTarget> Thevnets
        {
            get { return _thevnets; }
            set { _thevnets = value; }
        }

        public string Yt
        {
            get { return _yt; }
            set { _yt = value; }
        }
    }

    /// <summary>
    /// Declares no members, so an instance carries no data.
    /// </summary>
    [Serializable]
    public class THYserverClicent
    {
    }

    /// <summary>
    /// Needpoint and Deductpoint are independent int? values. Nothing here requires Deductpoint to
    /// be at most Needpoint, or either to be positive. Newtypecode and Oldtypecode are free
    /// strings.
    /// </summary>
    [Serializable]
    public class TMPromotionrule
    {
        private int? _deductpoint;
        private string _hotel_code;
        private int? _id;
        private int? _needpoint;
        private string _newtypecode;
        private string _oldtypecode;
        private string _operater;
        private string _remark;

        public int? Deductpoint
        {
            get { return _deductpoint; }
            set { _deductpoint = value; }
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

        public int? Needpoint
        {
            get { return _needpoint; }
            set { _needpoint = value; }
        }

        public string Newtypecode
        {
            get { return _newtypecode; }
            set { _newtypecode = value; }
        }

        public string Oldtypecode
        {
            get { return _oldtypecode; }
            set { _oldtypecode = value; }
        }

        public string Operater
        {
            get { return _operater; }
            set { _operater = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
    }

    /// <summary>
    /// Carries only HotelCode. Its name differs from TWSale and TWSaleTotal in case, and C# treats
    /// it as a separate type.
    /// </summary>
    [Serializable]
    public class TwSaleAccount
    {
        private string _hotel_code;

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }
    }

    /// <summary>
    /// CustomAccNo and CustomAcc are separate strings. OrderCount is int?, Money decimal? and
    /// RoomNights double?, so a per-night figure needs a cast and a check for zero nights.
    /// </summary>
    [Serializable]
    public class UnitBillSummary
    {
        private string _custom_acc_no;
        private string _custom_acc;
        private string _custom_name;
        private int? _order_count;
        private decimal? _money;
        private double? _room_nights;

        public string CustomAccNo
        {
            get { return _custom_acc_no; }
            set { _custom_acc_no = value; }
        }

        public string CustomAcc
        {
            get { return _custom_acc; }
            set { _custom_acc = value; }
        }

        public string CustomName
        {
            get { return _custom_name; }
            set { _custom_name = value; }
        }

        public int? OrderCount
        {
            get { return _order_count; }
            set { _order_count = value; }
        }

        public decimal? Money
        {
            get { return _money; }
            set { _money = value; }
        }

        public double? RoomNights
        {
            get { return _room_nights; }
            set { _room_nights = value; }
        }
    }

    /// <summary>
    /// Id is a string here. Balance is stored as given, not computed from Consume, Settle and
    /// Advance, so the four can disagree if set separately.
    /// </summary>
    [Serializable]
    public class UnitConsumeSummary
    {
        private string _id;
        private string _custom_acc;
        private string _custom_name;
        private decimal? _consume;
        private decimal? _settle;
        private decimal? _advance;
        private decimal? _balance;

        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string CustomAcc
        {
            get { return _custom_acc; }
            set { _custom_acc = value; }
        }

        public string CustomName
        {
            get { return _custom_name; }
            set { _custom_name = value; }
        }

        public decimal? Consume
        {
            get { return _consume; }
            set { _consume = value; }
        }

        public decimal? Settle
        {
            get { return _settle; }
            set { _settle = value; }
        }

        public decimal? Advance
        {
            get { return _advance; }
            set { _advance = value; }
        }

        public decimal? Balance
        {
            get { return _balance; }
            set { _balance = value; }
        }
    }

    /// <summary>
    /// Declares no members, so an instance carries no data.
    /// </summary>
    [Serializable]
    public class UnitInPara
    {
    }

    /// <summary>
    /// Id is a plain long, so a new instance reports 0 and cannot signal unset the way the nullable
    /// ids elsewhere can.
    /// </summary>
    [Serializable]
    public class UnitResultPara
    {
        private long _id;

        public long Id
        {
            get { return _id; }
            set { _id = value; }
        }
    }

    /// <summary>
    /// Property names are upper case while fields are lower case, so name-based and field-based
    /// serializers write different spellings. Times such as FLIVEINTIME and FLEAVETIME are strings
    /// that are not parsed here. FFLAG is the only int? besides Id.
    /// </summary>
    [Serializable]
    public class ZmGuest
    {
        private string _fbirthday;
        private string _fcantoncode;
        private string _fcode;
        private string _fcreditcardcode;
        private string _fcreditcardtype;
        private int? _fflag;
        private string _ffolk;
        private string _fguestaddress;
        private string _fleavetime;
        private string _fliveinroomcode;
        private string _fliveintime;
        private string _fname;
        private string _foptime;
        private string _fpapercode;
        private string _fpapertype;
        private string _fremark;
        private string _fsex;
        private int? _id;

        public string FBIRTHDAY
        {
            get { return _fbirthday; }
            set { _fbirthday = value; }
        }

        public string FCANTONCODE
        {
            get { return _fcantoncode; }
            set { _fcantoncode = value; }
        }

        public string FCODE
        {
            get { return _fcode; }
            set { _fcode = value; }
        }

        public string FCREDITCARDCODE
        {
            get { return _fcreditcardcode; }
            set { _fcreditcardcode = value; }
        }

        public string FCREDITCARDTYPE
        {
            get { return _fcreditcardtype; }
            set { _fcreditcardtype = value; }
        }

        public int? FFLAG
        {
            get { return _fflag; }
            set { _fflag = value; }
        }

        public string FFOLK
        {
            get { return _ffolk; }
            set { _ffolk = value; }
        }

        public string FGUESTADDRESS
        {
            get { return _fguestaddress; }
            set { _fguestaddress = value; }
        }

        public string FLEAVETIME
        {
            get { return _fleavetime; }
            set { _fleavetime = value; }
        }

        public string FLIVEINROOMCODE
        {
            get { return _fliveinroomcode; }
            set { _fliveinroomcode = value; }
        }

        public string FLIVEINTIME
        {
            get { return _fliveintime; }
            set { _fliveintime = value; }
        }

        public string FNAME
        {
            get { return _fname; }
            set { _fname = value; }
        }

        public string FOPTIME
        {
            get { return _foptime; }
            set { _foptime = value; }
        }

        public string FPAPERCODE
        {
            get { return _fpapercode; }
            set { _fpapercode = value; }
        }

        public string FPAPERTYPE
        {
            get { return _fpapertype; }
            set { _fpapertype = value; }
        }

        public string FREMARK
        {
            get { return _fremark; }
            set { _fremark = value; }
        }

        public string FSEX
        {
            get { return _fsex; }
            set { _fsex = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }
    }
}
