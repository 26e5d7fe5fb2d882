// Data types of Model.UserService as a service reference would generate them: the server types by data contract
// name and namespace with their fields as data members, and the client models, each with the members the parts use.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Model.UserService
{
    [DataContract(Name = "BreakFastDayReport", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class BreakFastDayReport
    {
        /// <summary>
        /// BreakFastDayReport members set no Name or Order. Each wire element is named exactly as
        /// its property, and a DataContractSerializer writes them in ordinal name order, not in the
        /// order declared here. Renaming a property renames its element, so it stops matching what
        /// the other side writes. The class-level Name and Namespace must equal the sender's
        /// contract for an incoming element to be read as this type.
        /// </summary>
        [DataMember]
        public string _breakfastno { get; set; }

        [DataMember]
        public string _orderno { get; set; }

        [DataMember]
        public string _roomno { get; set; }

        [DataMember]
        public string _state { get; set; }

        [DataMember]
        public string _standard_name { get; set; }

        [DataMember]
        public string _creater { get; set; }

        /// <summary>
        /// _num and _type are nullable, so an absent or nil element reads as null rather than 0.
        /// Arithmetic is lifted: _num 2 times _price 58.00 gives 116.00, but a null _num gives a
        /// null product, not 0.
        /// </summary>
        [DataMember]
        public int? _num { get; set; }

        [DataMember]
        public int? _type { get; set; }

        [DataMember]
        public decimal? _price { get; set; }

        /// <summary>
        /// Both dates are nullable, so a report without them reads as null instead of
        /// DateTime.MinValue. Callers must check HasValue before formatting or comparing them.
        /// </summary>
        [DataMember]
        public DateTime? _valid_date { get; set; }

        [DataMember]
        public DateTime? _createtime { get; set; }
    }

    [DataContract(Name = "CheckInOrderTotal", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel.Bussinesstype")]
    public partial class CheckInOrderTotal
    {
        /// <summary>
        /// CheckInOrderTotal has the same members as FJOrderModel and TodayYLOrder plus
        /// _group_mark. Its contract Name differs from theirs, so a serializer expecting one of
        /// those types will not accept this one's root element, even though the members line up.
        /// </summary>
        [DataMember]
        public string _order_no { get; set; }

        [DataMember]
        public string _rela_code { get; set; }

        /// <summary>
        /// Of the three order summaries, only this one carries _group_mark. Code copying between
        /// them has nowhere to put it in the other two.
        /// </summary>
        [DataMember]
        public string _group_mark { get; set; }

        [DataMember]
        public string _room_no { get; set; }

        [DataMember]
        public string _room_type_code { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public string _market_type { get; set; }

        [DataMember]
        public string _channel { get; set; }

        /// <summary>
        /// Check-in and due check-out times are nullable and nothing here orders them. A record may
        /// arrive with either missing, or with check-out before check-in.
        /// </summary>
        [DataMember]
        public DateTime? _check_in_time { get; set; }

        [DataMember]
        public DateTime? _due_check_out_time { get; set; }

        /// <summary>
        /// Nullable price: summing a list needs GetValueOrDefault or a null filter. With the lifted
        /// +, 100 + null gives null.
        /// </summary>
        [DataMember]
        public decimal? _price { get; set; }
    }

    public partial class CheckInRoomModel
    {
        /// <summary>
        /// CheckInRoomModel has no data contract attributes and only its own code fills it. Id is
        /// nullable, so a model not yet tied to a stored row can hold null.
        /// </summary>
        public int? Id { get; set; }

        public string RoomCode { get; set; }

        public string RoomNo { get; set; }

        public string RoomType { get; set; }

        public string RoomTypeCode { get; set; }
    }

    /// <summary>
    /// Because the EnumMember attributes set no Value, each value crosses the wire as its member
    /// name. Renaming a member changes the text sent and expected, and an incoming name not listed
    /// here cannot be read. The integer values run 0 to 4 in declaration order, so reordering
    /// changes any stored or cast numbers.
    /// </summary>
    [DataContract(Name = "CheckIntype", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public enum CheckIntype
    {
        [EnumMember]
        Standard,
        [EnumMember]
        Reserve_member,
        [EnumMember]
        TeamIn_group,
        [EnumMember]
        CtorIn_member,
        [EnumMember]
        ReTeamIn_group
    }

    public partial class DestineRoomModel
    {
        /// <summary>
        /// DestineRoomModel pairs one TUReserve with one TUReserveRoom. Neither property has an
        /// initializer, so both stay null until assigned, and code reading their members must set
        /// or check them first.
        /// </summary>
        public Model.UserService.TUReserve _Reserve { get; set; }

        public Model.UserService.TUReserveRoom _ReserveRoom { get; set; }
    }

    [DataContract(Name = "FJOrderModel", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel.Bussinesstype")]
    public partial class FJOrderModel
    {
        /// <summary>
        /// FJOrderModel has the same member set as CheckInOrderTotal without _group_mark. As a
        /// separate contract name it is deserialized separately and is not interchangeable on the
        /// wire.
        /// </summary>
        [DataMember]
        public string _order_no { get; set; }

        [DataMember]
        public string _rela_code { get; set; }

        [DataMember]
        public string _room_no { get; set; }

        [DataMember]
        public string _room_type_code { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public string _market_type { get; set; }

        [DataMember]
        public string _channel { get; set; }

        [DataMember]
        public DateTime? _check_in_time { get; set; }

        [DataMember]
        public DateTime? _due_check_out_time { get; set; }

        [DataMember]
        public decimal? _price { get; set; }
    }

    [DataContract(Name = "LevelInfo", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class LevelInfo
    {
        /// <summary>
        /// LevelInfo's wire names are the plain camelCase names 'name', 'parentCode' and
        /// 'typeCode', with no leading underscore. Matching the underscored style of other types
        /// would rename the elements. Nothing here checks that a parentCode refers to an existing
        /// typeCode.
        /// </summary>
        [DataMember]
        public string name { get; set; }

        [DataMember]
        public string parentCode { get; set; }

        [DataMember]
        public string typeCode { get; set; }
    }

    [DataContract(Name = "LivingGuest", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.User")]
    public partial class LivingGuest
    {
        /// <summary>
        /// Only _hotel_code is marked DataMember. In a type with [DataContract], unmarked
        /// properties are skipped by the serializer, so ArchivesNo, Name, OrderNo, RoomCode, RoomNo
        /// and TelNo never travel. On an instance that came from the service they are null until
        /// client code sets them.
        /// </summary>
        [DataMember]
        public string _hotel_code { get; set; }

        public string ArchivesNo { get; set; }

        public string Name { get; set; }

        public string OrderNo { get; set; }

        public string RoomCode { get; set; }

        public string RoomNo { get; set; }

        public string TelNo { get; set; }
    }

    [DataContract(Name = "MessBodyInfo", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class MessBodyInfo
    {
        /// <summary>
        /// MessBodyInfo uses two styles. The first four members go out under their own underscored
        /// names, while content through type keep camelCase C# names and map to underscored wire
        /// names through Name, for example content to '_content'.
        /// </summary>
        [DataMember]
        public string _code { get; set; }

        [DataMember]
        public string _create_time { get; set; }

        [DataMember]
        public string _phone { get; set; }

        [DataMember]
        public string _send_time { get; set; }

        /// <summary>
        /// The Name argument fixes the wire element, so renaming the C# property leaves '_content'
        /// unchanged, while editing the Name string changes what is sent and expected.
        /// </summary>
        [DataMember(Name = "_content")]
        public string content { get; set; }

        /// <summary>
        /// createTime has no DataMember and only forwards to _create_time, so it adds no element.
        /// Reading or writing either name reaches the same string, which is kept as text and never
        /// parsed as a date here.
        /// </summary>
        public string createTime
        {
            get { return _create_time; }
            set { _create_time = value; }
        }

        [DataMember(Name = "_hotel_code")]
        public string hotelCode { get; set; }

        [DataMember(Name = "_login_name")]
        public string loginName { get; set; }

        /// <summary>
        /// reserve, sendTotal, taskStatus and type are non-nullable ints. When the element is
        /// missing the value stays 0, so a real 0 and an absent value look the same to the client.
        /// </summary>
        [DataMember(Name = "_reserve")]
        public int reserve { get; set; }

        /// <summary>
        /// sendTime mirrors _send_time the same way createTime mirrors _create_time: one stored
        /// string and no extra element on the wire.
        /// </summary>
        public string sendTime
        {
            get { return _send_time; }
            set { _send_time = value; }
        }

        [DataMember(Name = "_send_total")]
        public int sendTotal { get; set; }

        [DataMember(Name = "_takes")]
        public string takes { get; set; }

        [DataMember(Name = "_task")]
        public string task { get; set; }

        [DataMember(Name = "_task_status")]
        public int taskStatus { get; set; }

        [DataMember(Name = "_template_code")]
        public string templateCode { get; set; }

        [DataMember(Name = "_type")]
        public int type { get; set; }
    }

    [DataContract(Name = "MyTemplate", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class MyTemplate
    {
        /// <summary>
        /// MyTemplate's wire names are its camelCase property names. auditingStatus is its only
        /// number and is nullable. id is a string here, unlike the int or long ids of several other
        /// types.
        /// </summary>
        [DataMember]
        public int? auditingStatus { get; set; }

        [DataMember]
        public string commonCode { get; set; }

        [DataMember]
        public string content { get; set; }

        [DataMember]
        public string firstType { get; set; }

        [DataMember]
        public string functionCode { get; set; }

        [DataMember]
        public string hotelCode { get; set; }

        [DataMember]
        public string id { get; set; }

        [DataMember]
        public string loginName { get; set; }

        [DataMember]
        public string secondType { get; set; }

        [DataMember]
        public string templateCode { get; set; }
    }

    [DataContract(Name = "PageUtil", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Utils")]
    public partial class PageUtil
    {
        /// <summary>
        /// PageUtil's three ints are non-nullable and default to 0. Nothing here checks their
        /// ranges, so a _pagesize of 0 or a negative _pageIndex goes out exactly as set.
        /// </summary>
        [DataMember]
        public int _pageIndex { get; set; }

        [DataMember]
        public int _pagesize { get; set; }

        [DataMember]
        public int _totalCount { get; set; }
    }

    [DataContract(Name = "ProliveOrder", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class ProliveOrder
    {
        /// <summary>
        /// The wire element is '__room'. In ordinal order '_' sorts below every lowercase letter,
        /// so it is written before all the single-underscore members. The _room property further
        /// down is an alias with no element of its own.
        /// </summary>
        [DataMember]
        public Model.RoomService.TRRoom __room { get; set; }

        [DataMember]
        public int? _account_to { get; set; }

        [DataMember]
        public string _activity_code { get; set; }

        [DataMember]
        public string _address { get; set; }

        [DataMember]
        public string _archives_no { get; set; }

        [DataMember]
        public string _breakfast { get; set; }

        [DataMember]
        public short? _call_level { get; set; }

        [DataMember]
        public string _channel { get; set; }

        [DataMember]
        public DateTime? _check_in_time { get; set; }

        [DataMember]
        public DateTime? _create_time { get; set; }

        [DataMember]
        public string _cred_type_code { get; set; }

        [DataMember]
        public DateTime? _due_check_out_time { get; set; }

        [DataMember]
        public string _email { get; set; }

        [DataMember]
        public int? _free_talk { get; set; }

        [DataMember]
        public string _guarantee_no { get; set; }

        [DataMember]
        public string _hotelcode { get; set; }

        [DataMember]
        public long? _id { get; set; }

        [DataMember]
        public string _in_class_no { get; set; }

        [DataMember]
        public string _in_creater { get; set; }

        [DataMember]
        public string _invoice_no { get; set; }

        [DataMember]
        public int? _is_handprice { get; set; }

        [DataMember]
        public string _market_type { get; set; }

        [DataMember]
        public string _medi_code { get; set; }

        [DataMember]
        public string _member_acc_no { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public int? _need_breakfast { get; set; }

        [DataMember]
        public string _order_no { get; set; }

        [DataMember]
        public string _others { get; set; }

        [DataMember]
        public string _park_no { get; set; }

        /// <summary>
        /// _plivedays is a decimal? and can hold fractional days such as 0.5, while _days below is
        /// an int?. Nothing here derives one from the other, so the two can disagree.
        /// </summary>
        [DataMember]
        public DateTime? _plivedate { get; set; }

        [DataMember]
        public decimal? _plivedays { get; set; }

        [DataMember]
        public decimal? _price { get; set; }

        [DataMember]
        public string _rela_code { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public string _room_manage_remark { get; set; }

        [DataMember]
        public string _room_manage_state { get; set; }

        [DataMember]
        public string _room_no { get; set; }

        [DataMember]
        public string _room_type_code { get; set; }

        [DataMember]
        public string _salesman { get; set; }

        [DataMember]
        public string _secrecy { get; set; }

        [DataMember]
        public string _spell { get; set; }

        [DataMember]
        public string _standard { get; set; }

        [DataMember]
        public int? _standard_type { get; set; }

        [DataMember]
        public string _unit_acc_no { get; set; }

        [DataMember]
        public string _cred_no { get; set; }

        [DataMember]
        public int? _days { get; set; }


        /// <summary>
        /// _room has no DataMember and gets and sets __room directly. Both names refer to the same
        /// TRRoom reference, so assigning through either replaces what the other returns.
        /// </summary>
        public Model.RoomService.TRRoom _room
        {
            get { return __room; }
            set { __room = value; }
        }

        /// <summary>
        /// _room_code is declared after the alias but, like every member, takes its wire position
        /// from ordinal name order, not from where it sits in the class.
        /// </summary>
        [DataMember]
        public string _room_code { get; set; }
    }

    [DataContract(Name = "ReportInPutPar", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class ReportInPutPar
    {
        /// <summary>
        /// Every underscored DataMember in ReportInPutPar has a PascalCase twin with no DataMember.
        /// Only the underscored names are serialized, the twins add nothing to the wire, and a
        /// setting made through either is visible through the other. Neither kind raises change
        /// notification.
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
        /// CreaterList returns the very array stored in _creater_list, not a copy. Editing an
        /// element through one name changes what the other returns, and a null array is sent as nil
        /// rather than as an empty list.
        /// </summary>
        [DataMember]
        public string[] _creater_list { get; set; }

        public string[] CreaterList
        {
            get { return _creater_list; }
            set { _creater_list = value; }
        }

        /// <summary>
        /// Both time bounds are nullable and nothing here checks that _start_time comes before
        /// _end_time. A null bound is sent as nil, with no default put in its place.
        /// </summary>
        [DataMember]
        public DateTime? _end_time { get; set; }

        public DateTime? EndTime
        {
            get { return _end_time; }
            set { _end_time = value; }
        }

        /// <summary>
        /// HotelCode wraps _hotel_code, the first member declared. It is placed with the other
        /// wrappers, but like them it only forwards to the stored value.
        /// </summary>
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

    public partial class ReserveCheckState
    {
        public string State { get; set; }
    }

    public partial class ReserveIntime
    {
        /// <summary>
        /// ReserveDate is a string, not a DateTime, so no parsing happens here. Its format is
        /// whatever the code that fills it writes.
        /// </summary>
        public string ReserveDate { get; set; }
    }

    public partial class ResserveRoomModel
    {
        /// <summary>
        /// The initializers run when the model is built with new. EventRoomPriceTypeList,
        /// HousePlanObc, _ReserveRoom and _SelectrRoomType therefore start as empty objects, while
        /// SelectActivitytype, _SelectStandard, _rRoomTypeList and the strings and dates start
        /// null.
        /// </summary>
        public List<Model.HotelService.EventRoomPriceType> EventRoomPriceTypeList { get; set; } = new List<Model.HotelService.EventRoomPriceType>();

        public List<string> HousePlanObc { get; set; } = new List<string>();

        public bool IsAmount { get; set; }

        public string RoomStateCode { get; set; }

        /// <summary>
        /// SelectActivitytype has no initializer, unlike the list it would be chosen from, so code
        /// must handle null until a selection is made.
        /// </summary>
        public Model.HotelService.EventRoomPriceType SelectActivitytype { get; set; }

        public Model.UserService.TUReserveRoom _ReserveRoom { get; set; } = new Model.UserService.TUReserveRoom();

        public string _RoomNumber { get; set; }

        public string _RoomTypeTitle { get; set; }

        public string _SelectHousePlan { get; set; }

        public Model.UserModels.CheckInStandard _SelectStandard { get; set; }

        /// <summary>
        /// _SelectrRoomType starts as a fresh empty TRRoomType rather than null, so reading its
        /// members before a choice gives default values instead of a NullReferenceException.
        /// </summary>
        public Model.RoomService.TRRoomType _SelectrRoomType { get; set; } = new Model.RoomService.TRRoomType();

        public DateTime? _in_time { get; set; }

        public DateTime? _out_time { get; set; }

        /// <summary>
        /// _rRoomTypeList starts null. It is a plain auto-property, so replacing the whole
        /// collection raises no notification; only changes inside an existing ObservableCollection
        /// are announced.
        /// </summary>
        public ObservableCollection<Model.RoomService.TRRoomType> _rRoomTypeList { get; set; }

        public string _rela_code { get; set; }
    }

    public partial class SelectRoomPar
    {
        /// <summary>
        /// BookTime and Days are nullable, but IsBook, SelectBoxType and StandardType are not, so
        /// those three always carry a value: false or 0 until set.
        /// </summary>
        public DateTime? BookTime { get; set; }

        public int? Days { get; set; }

        public string HotelCode { get; set; }

        public bool IsBook { get; set; }

        public string Roomtype_code { get; set; }

        public bool SelectBoxType { get; set; }

        public string SelectRoomType { get; set; }

        public int StandardType { get; set; }
    }

    public partial class SmsCheckState
    {
        /// <summary>
        /// Code is nullable, so "no code yet" (null) can be told apart from a code of 0. State is a
        /// free string.
        /// </summary>
        public int? Code { get; set; }

        public string State { get; set; }
    }

    [DataContract(Name = "THLink", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class THLink
    {
        [DataMember]
        public int? _hotel_num { get; set; }

        [DataMember]
        public int? _islink { get; set; }

        [DataMember]
        public string _link_code { get; set; }

        [DataMember]
        public string _link_name { get; set; }

        /// <summary>
        /// Both due times are nullable, and nothing here compares them with the current time or
        /// with each other.
        /// </summary>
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

        /// <summary>
        /// _id is an int?, so a link record not yet stored can carry null.
        /// </summary>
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

    [DataContract(Name = "THRolePerm", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class THRolePerm
    {
        /// <summary>
        /// THRolePerm keeps every member as a string, including _id. _parent_code and _perm_code
        /// are plain strings with no check that a parent exists.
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

    [DataContract(Name = "TMemberCousume", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Member")]
    public partial class TMemberCousume
    {
        /// <summary>
        /// All amounts are decimal?, and lifted addition returns null if any operand is null:
        /// _cash_account 100 plus a null _cards_account gives null. Totals need GetValueOrDefault,
        /// so that 100 + 0 = 100.
        /// </summary>
        [DataMember]
        public decimal? _bnkcard_account { get; set; }

        [DataMember]
        public string _card_no { get; set; }

        [DataMember]
        public decimal? _cards_account { get; set; }

        [DataMember]
        public decimal? _cash_account { get; set; }

        [DataMember]
        public string _consume_name { get; set; }

        [DataMember]
        public DateTime? _consume_time { get; set; }

        [DataMember]
        public decimal? _good_consume { get; set; }

        [DataMember]
        public string _hotel_name { get; set; }

        [DataMember]
        public string _member_type_code { get; set; }

        [DataMember]
        public string _order_no { get; set; }

        [DataMember]
        public decimal? _other_account { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public decimal? _room_consume { get; set; }

        [DataMember]
        public string _room_no { get; set; }
    }

    [DataContract(Name = "TRBuilding", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Room")]
    public partial class TRBuilding
    {
        /// <summary>
        /// TRBuilding refers to a parent only by the _parent_code string. Nothing here resolves it
        /// or stops a building from naming itself.
        /// </summary>
        [DataMember]
        public string _code { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public int? _id { get; set; }

        [DataMember]
        public string _parent_code { get; set; }

        [DataMember]
        public string _title { get; set; }
    }

    [DataContract(Name = "TUCheckInLog", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.User")]
    public partial class TUCheckInLog
    {
        /// <summary>
        /// _isChanged and _isDeleted are strings, not bools, so their accepted text is set by
        /// whoever fills them and no conversion happens here.
        /// </summary>
        [DataMember]
        public string _bigbusiness_type { get; set; }

        [DataMember]
        public string _business_detail { get; set; }

        [DataMember]
        public string _business_type { get; set; }

        [DataMember]
        public string _creater { get; set; }

        [DataMember]
        public DateTime? _create_time { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public int? _id { get; set; }

        [DataMember]
        public string _ip { get; set; }

        [DataMember]
        public string _isChanged { get; set; }

        [DataMember]
        public string _isDeleted { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public string _order_no { get; set; }

        [DataMember]
        public decimal? _price { get; set; }

        [DataMember]
        public string _room_no { get; set; }
    }

    [DataContract(Name = "TUGuest", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.User")]
    public partial class TUGuest
    {
        [DataMember]
        public string _address { get; set; }

        [DataMember]
        public string _archives_no { get; set; }

        [DataMember]
        public DateTime? _birthday { get; set; }

        [DataMember]
        public int? _black { get; set; }

        [DataMember]
        public string _black_creater { get; set; }

        [DataMember]
        public string _black_reason { get; set; }

        [DataMember]
        public DateTime? _black_time { get; set; }

        [DataMember]
        public string _car_no { get; set; }

        [DataMember]
        public string _cert_no { get; set; }

        [DataMember]
        public string _cert_type { get; set; }

        [DataMember]
        public string _company { get; set; }

        [DataMember]
        public string _creater { get; set; }

        [DataMember]
        public DateTime? _create_time { get; set; }

        [DataMember]
        public string _email { get; set; }

        [DataMember]
        public string _hobby { get; set; }

        [DataMember]
        public int? _id { get; set; }

        [DataMember]
        public string _mobile { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public string _nation { get; set; }

        [DataMember]
        public string _nationality { get; set; }

        [DataMember]
        public string _need { get; set; }

        /// <summary>
        /// A byte[] data member is written as base64 text, so the whole photo travels with every
        /// TUGuest, including one nested in TuGuestByRoom. Null is sent as nil.
        /// </summary>
        [DataMember]
        public byte[] _photo { get; set; }

        [DataMember]
        public string _qq { get; set; }

        [DataMember]
        public string _regions { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public int? _sex { get; set; }

        [DataMember]
        public string _spell { get; set; }

        [DataMember]
        public string _weixin { get; set; }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }

    [DataContract(Name = "TUGuestByPhone", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.User")]
    public partial class TUGuestByPhone
    {
        /// <summary>
        /// TUGuestByPhone's _id is a string, while TUGuest's _id is an int?, so copying between the
        /// two needs a conversion.
        /// </summary>
        [DataMember]
        public string _acc_no { get; set; }

        [DataMember]
        public string _archives_no { get; set; }

        [DataMember]
        public string _card_no { get; set; }

        [DataMember]
        public string _cert_no { get; set; }

        [DataMember]
        public DateTime? _create_time { get; set; }

        [DataMember]
        public string _id { get; set; }

        [DataMember]
        public string _member_type { get; set; }

        [DataMember]
        public string _mobile { get; set; }

        [DataMember]
        public string _name { get; set; }
    }

    [DataContract(Name = "TUGuestsGoodsManagement", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.User")]
    public partial class TUGuestsGoodsManagement
    {
        /// <summary>
        /// The date trio _storage_time, _storage_time_start and _storage_time_end are separate
        /// nullable members. Nothing here fills one from the others or orders them.
        /// </summary>
        [DataMember]
        public string _googs_name { get; set; }

        [DataMember]
        public string _googs_type { get; set; }

        [DataMember]
        public string _guest_name { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public string _room_no { get; set; }

        [DataMember]
        public DateTime? _storage_time { get; set; }

        [DataMember]
        public DateTime? _storage_time_end { get; set; }

        [DataMember]
        public DateTime? _storage_time_start { get; set; }
    }

    [DataContract(Name = "TUMaleModel", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.User")]
    public partial class TUMaleModel
    {
        [DataMember]
        public string _code { get; set; }

        [DataMember]
        public string _hotelcode { get; set; }

        [DataMember]
        public string _name { get; set; }
    }

    [DataContract(Name = "TUMedi", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.User")]
    public partial class TUMedi
    {
        /// <summary>
        /// TUMedi keeps _ratio and _standard_type as strings and _secrecy as an int?, while
        /// ProliveOrder's _secrecy is a string. Values moved between them need conversion.
        /// </summary>
        [DataMember]
        public int? _arch_mode { get; set; }

        [DataMember]
        public decimal? _attach_amount { get; set; }

        [DataMember]
        public decimal? _balance { get; set; }

        [DataMember]
        public string _bank_account { get; set; }

        [DataMember]
        public int? _breakfast_num { get; set; }

        [DataMember]
        public DateTime? _contract_begin { get; set; }

        [DataMember]
        public DateTime? _contract_end { get; set; }

        [DataMember]
        public string _contract_no { get; set; }

        [DataMember]
        public string _creater { get; set; }

        [DataMember]
        public DateTime? _create_time { get; set; }

        [DataMember]
        public int? _custom_type { get; set; }

        [DataMember]
        public string _email { get; set; }

        [DataMember]
        public string _fax { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public int? _id { get; set; }

        [DataMember]
        public int? _is_disable { get; set; }

        [DataMember]
        public string _link_man { get; set; }

        [DataMember]
        public string _medi_code { get; set; }

        [DataMember]
        public string _medi_identification { get; set; }

        [DataMember]
        public string _medi_name { get; set; }

        [DataMember]
        public string _mobile { get; set; }

        [DataMember]
        public string _ratio { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public int? _secrecy { get; set; }

        [DataMember]
        public string _source { get; set; }

        [DataMember]
        public string _standard { get; set; }

        [DataMember]
        public string _standard_type { get; set; }

        [DataMember]
        public string _tel { get; set; }

        [DataMember]
        public string _type_code { get; set; }

        [DataMember]
        public string _unit_name { get; set; }

        [DataMember]
        public string _user_id { get; set; }
    }

    [DataContract(Name = "TUMember", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.User")]
    public partial class TUMember : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// card_no holds the value behind _card_no. It has no DataMember, so it is not serialized
        /// on its own; the attribute on the _card_no property carries it, and deserialization goes
        /// through that property's setter.
        /// </summary>
        private string card_no;

        [DataMember]
        public string _acc_no { get; set; }

        [DataMember]
        public string _archives_no { get; set; }

        [DataMember]
        public decimal? _balance_s { get; set; }

        /// <summary>The card number; a change is announced to the screen (the card box, the add window's check).</summary>
        [DataMember]
        public string _card_no
        {
            get { return card_no; }
            set { card_no = value; OnPropertyChanged("_card_no"); }
        }

        /// <summary>
        /// In ordinal order the uppercase 'C' sorts below lowercase letters, so _CardNos is written
        /// before _acc_no and _card_no even though it is declared after them. It is stored
        /// separately from _card_no, and setting it raises no notification.
        /// </summary>
        [DataMember]
        public string _CardNos { get; set; }

        [DataMember]
        public string _card_serial_no { get; set; }

        [DataMember]
        public string _class_no { get; set; }

        [DataMember]
        public decimal? _consume_money { get; set; }

        [DataMember]
        public DateTime? _create_time { get; set; }

        [DataMember]
        public decimal? _freeze_money { get; set; }

        [DataMember]
        public DateTime? _grant_date { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public long? _id { get; set; }

        [DataMember]
        public string _intr_arch_no { get; set; }

        [DataMember]
        public DateTime? _invalid_date { get; set; }

        [DataMember]
        public int? _isgroup { get; set; }

        [DataMember]
        public int? _isissue { get; set; }

        [DataMember]
        public DateTime? _last_mod_time { get; set; }

        [DataMember]
        public int? _member_state { get; set; }

        [DataMember]
        public string _member_type { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public string _open_id { get; set; }

        [DataMember]
        public decimal? _overage { get; set; }

        [DataMember]
        public decimal? _overdraw_amount { get; set; }

        [DataMember]
        public string _password { get; set; }

        [DataMember]
        public decimal? _present { get; set; }

        [DataMember]
        public string _project_name { get; set; }

        [DataMember]
        public int? _remain_point { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public string _salesman { get; set; }

        [DataMember]
        public string _source { get; set; }

        [DataMember]
        public string _tel { get; set; }

        [DataMember]
        public decimal? _thirdmoney { get; set; }

        [DataMember]
        public string _thirdorder { get; set; }

        [DataMember]
        public int? _thirdscore { get; set; }

        [DataMember]
        public decimal? _total_consume { get; set; }

        [DataMember]
        public int? _total_exchange { get; set; }

        [DataMember]
        public decimal? _total_money { get; set; }

        [DataMember]
        public decimal? _total_recharge { get; set; }

        [DataMember]
        public int? _total_score { get; set; }

        [DataMember]
        public string _weixin { get; set; }

        [DataMember]
        public DateTime? _where_begintime { get; set; }

        [DataMember]
        public DateTime? _where_endtime { get; set; }

        /// <summary>
        /// PropertyChanged is not a data member. An instance built by deserialization starts with
        /// no subscribers, so the setter calls made while reading raise nothing.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// creater has no DataMember, so it never leaves the client, and an instance that came from
        /// the service has it null.
        /// </summary>
        public string creater { get; set; }

        /// <summary>
        /// OnPropertyChanged is called only by the _card_no setter. It raises the event on every
        /// set, even when the new value equals the old one.
        /// </summary>
        private void OnPropertyChanged(string name)
        {
            // Copying the delegate to a local first means a subscriber removed on another thread
            // between the null check and the call cannot make the call throw on null.
            var handler = PropertyChanged;
            if (handler != null)
            {
                // The name passed in is the literal "_card_no". If the property is renamed and the
                // string is not, bindings will no longer see the changes.
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }
    }

    [DataContract(Name = "TUMemberType", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.User")]
    public partial class TUMemberType
    {
        [DataMember]
        public string _accrule_code { get; set; }

        [DataMember]
        public decimal? _card_cost { get; set; }

        [DataMember]
        public string _checkin_standard { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public long? _id { get; set; }

        [DataMember]
        public string _integral { get; set; }

        [DataMember]
        public string _level { get; set; }

        [DataMember]
        public string _link_code { get; set; }

        /// <summary>
        /// _out_time and _reserve_time are nullable dates. Nothing here orders them or compares
        /// them with each other.
        /// </summary>
        [DataMember]
        public DateTime? _out_time { get; set; }

        [DataMember]
        public int? _overdraw { get; set; }

        [DataMember]
        public int? _recharge { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public DateTime? _reserve_time { get; set; }

        [DataMember]
        public string _system_default { get; set; }

        [DataMember]
        public string _type_code { get; set; }

        [DataMember]
        public string _type_name { get; set; }
    }

    [DataContract(Name = "TUOrder", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.User")]
    public partial class TUOrder
    {
        [DataMember]
        public int? _account_to { get; set; }

        [DataMember]
        public string _activity_code { get; set; }

        [DataMember]
        public string _address { get; set; }

        [DataMember]
        public string _archives_no { get; set; }

        [DataMember]
        public DateTime? _arrivedate { get; set; }

        [DataMember]
        public string _breakfast { get; set; }

        [DataMember]
        public short? _call_level { get; set; }

        [DataMember]
        public string _cancel_auto { get; set; }

        [DataMember]
        public string _channel { get; set; }

        [DataMember]
        public DateTime? _check_in_time { get; set; }

        [DataMember]
        public DateTime? _create_time { get; set; }

        /// <summary>
        /// _credit_limit is a plain decimal, while _room_credit_limit and _gift_flash_limit are
        /// nullable. A missing element leaves 0, and a nil one cannot be read into it. In ordinal
        /// order _cred_no ('_' below 'i') is written before _credit_limit.
        /// </summary>
        [DataMember]
        public decimal _credit_limit { get; set; }

        [DataMember]
        public string _cred_no { get; set; }

        [DataMember]
        public string _cred_type_code { get; set; }

        [DataMember]
        public int? _days { get; set; }

        [DataMember]
        public DateTime? _due_check_out_time { get; set; }

        [DataMember]
        public string _email { get; set; }

        [DataMember]
        public int? _free_talk { get; set; }

        [DataMember]
        public decimal? _gift_flash_limit { get; set; }

        [DataMember]
        public string _group_mark { get; set; }

        [DataMember]
        public string _guarantee_no { get; set; }

        [DataMember]
        public string _hotelcode { get; set; }

        [DataMember]
        public long? _id { get; set; }

        [DataMember]
        public string _in_class_no { get; set; }

        [DataMember]
        public string _in_creater { get; set; }

        [DataMember]
        public string _in_order_no { get; set; }

        /// <summary>
        /// _in_state1 and _in_state2 are independent strings. Nothing here keeps them consistent
        /// with each other or with _room_manage_state.
        /// </summary>
        [DataMember]
        public string _in_state1 { get; set; }

        [DataMember]
        public string _in_state2 { get; set; }

        [DataMember]
        public string _invoice_no { get; set; }

        [DataMember]
        public int? _is_handprice { get; set; }

        [DataMember]
        public DateTime? _leavedate { get; set; }

        [DataMember]
        public string _market_type { get; set; }

        [DataMember]
        public string _medi_code { get; set; }

        [DataMember]
        public string _member_acc_no { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public int? _need_breakfast { get; set; }

        [DataMember]
        public string _order_no { get; set; }

        [DataMember]
        public string _order_source { get; set; }

        [DataMember]
        public string _order_type { get; set; }

        [DataMember]
        public string _others { get; set; }

        [DataMember]
        public string _park_no { get; set; }

        [DataMember]
        public decimal? _price { get; set; }

        [DataMember]
        public string _receptionist { get; set; }

        [DataMember]
        public string _rela_code { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public string _room_code { get; set; }

        [DataMember]
        public decimal? _room_credit_limit { get; set; }

        [DataMember]
        public string _room_manage_remark { get; set; }

        [DataMember]
        public string _room_manage_state { get; set; }

        [DataMember]
        public string _room_no { get; set; }

        [DataMember]
        public string _room_type_code { get; set; }

        [DataMember]
        public string _salesman { get; set; }

        [DataMember]
        public string _secrecy { get; set; }

        [DataMember]
        public string _spell { get; set; }

        [DataMember]
        public string _standard { get; set; }

        [DataMember]
        public int? _standard_type { get; set; }

        [DataMember]
        public string _third_order_no { get; set; }

        [DataMember]
        public string _unit_acc_no { get; set; }
    }

    [DataContract(Name = "TUOrderRela", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.User")]
    public partial class TUOrderRela
    {
        [DataMember]
        public DateTime? _create_time { get; set; }

        [DataMember]
        public decimal? _ff { get; set; }

        [DataMember]
        public string _go_why { get; set; }

        [DataMember]
        public string _group_mark { get; set; }

        [DataMember]
        public string _guestsource { get; set; }

        [DataMember]
        public string _hotelcode { get; set; }

        [DataMember]
        public string _id { get; set; }

        [DataMember]
        public string _in_order_no { get; set; }

        [DataMember]
        public string _in_state { get; set; }

        [DataMember]
        public string _invoic_creater { get; set; }

        [DataMember]
        public string _invoic_shift { get; set; }

        [DataMember]
        public string _invoic_state { get; set; }

        [DataMember]
        public DateTime? _invoic_time { get; set; }

        [DataMember]
        public string _main_mark { get; set; }

        [DataMember]
        public string _markettype { get; set; }

        [DataMember]
        public string _name { get; set; }

        /// <summary>
        /// _nights is a float?, binary floating point, so a value such as 0.1 is not exact. Turning
        /// it into money with decimal prices needs an explicit conversion and rounding choice.
        /// </summary>
        [DataMember]
        public float? _nights { get; set; }

        [DataMember]
        public string _order_no { get; set; }

        [DataMember]
        public string _order_type { get; set; }

        [DataMember]
        public string _rela_code { get; set; }

        [DataMember]
        public string _related_order_no { get; set; }

        [DataMember]
        public string _roomn { get; set; }

        [DataMember]
        public string _standard { get; set; }

        [DataMember]
        public string _standard_type { get; set; }

        [DataMember]
        public string _third_order_no { get; set; }

        [DataMember]
        public DateTime? _where_begintime { get; set; }

        [DataMember]
        public DateTime? _where_checkIntime { get; set; }

        [DataMember]
        public DateTime? _where_checkIntime2 { get; set; }

        [DataMember]
        public string _where_condition { get; set; }

        [DataMember]
        public DateTime? _where_endtime { get; set; }

        [DataMember]
        public DateTime? _where_outtime { get; set; }

        [DataMember]
        public DateTime? _where_outtime2 { get; set; }

        [DataMember]
        public string _ledger { get; set; }

        [DataMember]
        public string _source { get; set; }
    }

    [DataContract(Name = "TUParkingManagement", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.User")]
    public partial class TUParkingManagement
    {
        [DataMember]
        public string _archivesNo { get; set; }

        [DataMember]
        public int? _autoEntryAccount { get; set; }

        [DataMember]
        public string _carNo { get; set; }

        [DataMember]
        public int? _guestType { get; set; }

        [DataMember]
        public string _hotelCode { get; set; }

        /// <summary>
        /// Name = "id" makes the wire element 'id' while the C# name is _id, so renaming the
        /// property leaves the wire unchanged. The unmarked id property below wraps it without
        /// adding a second element.
        /// </summary>
        [DataMember(Name = "id")]
        public long? _id { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public string _operator { get; set; }

        [DataMember]
        public string _orderNo { get; set; }

        [DataMember]
        public string _parkingLot { get; set; }

        [DataMember]
        public string _parkingNo { get; set; }

        [DataMember]
        public decimal? _parkingRate { get; set; }

        [DataMember]
        public int? _parkingType { get; set; }

        [DataMember]
        public DateTime? _pointTime { get; set; }

        [DataMember]
        public DateTime? _registerTime { get; set; }

        [DataMember]
        public string _roomCode { get; set; }

        [DataMember]
        public string _roomNo { get; set; }

        /// <summary>
        /// _shif_no and _shiftno are separate data members with separate elements. Setting one
        /// leaves the other as it was.
        /// </summary>
        [DataMember]
        public string _shif_no { get; set; }

        [DataMember]
        public string _shiftno { get; set; }

        [DataMember]
        public string _spacetitle { get; set; }

        [DataMember]
        public string _telNo { get; set; }

        [DataMember]
        public DateTime? _updateTime { get; set; }

        /// <summary>
        /// _validdate1 and _validdate2 are two independent nullable dates, with no check here that
        /// one precedes the other.
        /// </summary>
        [DataMember]
        public DateTime? _validdate1 { get; set; }

        [DataMember]
        public DateTime? _validdate2 { get; set; }

        /// <summary>
        /// id has no DataMember and only forwards to _id, so binding to id or _id reads and writes
        /// the same long?.
        /// </summary>
        public long? id
        {
            get { return _id; }
            set { _id = value; }
        }
    }

    [DataContract(Name = "TUProtocolUnit", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.User")]
    public partial class TUProtocolUnit
    {
        /// <summary>
        /// _spell and _spells are separate strings. Nothing here derives one from the other or from
        /// _name.
        /// </summary>
        [DataMember]
        public string _addr { get; set; }

        [DataMember]
        public string _archives_no { get; set; }

        [DataMember]
        public decimal? _attach_amount { get; set; }

        [DataMember]
        public decimal? _balance { get; set; }

        [DataMember]
        public string _bank_account { get; set; }

        [DataMember]
        public int? _breakfast_num { get; set; }

        [DataMember]
        public DateTime? _contract_begin { get; set; }

        [DataMember]
        public DateTime? _contract_end { get; set; }

        [DataMember]
        public string _contract_no { get; set; }

        [DataMember]
        public string _creater { get; set; }

        [DataMember]
        public DateTime? _create_time { get; set; }

        [DataMember]
        public string _current_code { get; set; }

        [DataMember]
        public string _email { get; set; }

        [DataMember]
        public string _fax { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public string _hotel_name { get; set; }

        [DataMember]
        public int? _id { get; set; }

        [DataMember]
        public int? _is_disable { get; set; }

        [DataMember]
        public string _link_man { get; set; }

        [DataMember]
        public string _mobile { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public int? _secrecy { get; set; }

        [DataMember]
        public string _source { get; set; }

        [DataMember]
        public string _spell { get; set; }

        [DataMember]
        public string _spells { get; set; }

        [DataMember]
        public string _standard { get; set; }

        [DataMember]
        public string _standard_type { get; set; }

        [DataMember]
        public string _tel { get; set; }

        [DataMember]
        public string _user_id { get; set; }
    }

    [DataContract(Name = "TUReserve", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.User")]
    public partial class TUReserve
    {
        [DataMember]
        public string _activity_code { get; set; }

        [DataMember]
        public string _batch_no { get; set; }

        [DataMember]
        public string _channel { get; set; }

        [DataMember]
        public string _creater { get; set; }

        [DataMember]
        public DateTime? _create_time { get; set; }

        /// <summary>
        /// _create_time1 and _create_time2 are strings, kept apart from the DateTime? _create_time.
        /// No conversion between them happens here, in the same way as for _in_time1 and _in_time2
        /// below.
        /// </summary>
        [DataMember]
        public string _create_time1 { get; set; }

        [DataMember]
        public string _create_time2 { get; set; }

        /// <summary>
        /// Here _credit_limit and _gift_flash_limit are non-nullable, while TUOrder's
        /// _gift_flash_limit is a decimal?. Copying a TUOrder value across needs null handling, for
        /// example GetValueOrDefault turning null into 0.
        /// </summary>
        [DataMember]
        public decimal _credit_limit { get; set; }

        [DataMember]
        public string _cred_no { get; set; }

        [DataMember]
        public int? _daynum { get; set; }

        [DataMember]
        public decimal _gift_flash_limit { get; set; }

        [DataMember]
        public string _groupname { get; set; }

        [DataMember]
        public decimal? _guarantee_amount { get; set; }

        [DataMember]
        public string _guarantee_tpye { get; set; }

        [DataMember]
        public string _hotelcode { get; set; }

        [DataMember]
        public int? _id { get; set; }

        [DataMember]
        public DateTime? _in_time { get; set; }

        [DataMember]
        public DateTime? _in_time1 { get; set; }

        [DataMember]
        public DateTime? _in_time2 { get; set; }

        [DataMember]
        public int? _isgroup { get; set; }

        [DataMember]
        public DateTime? _keep_time { get; set; }

        [DataMember]
        public DateTime? _last_arrival_datetime { get; set; }

        [DataMember]
        public string _market_type { get; set; }

        [DataMember]
        public string _medi_code { get; set; }

        [DataMember]
        public string _menber_no { get; set; }

        [DataMember]
        public string _mobile { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public string _order_no { get; set; }

        [DataMember]
        public string _order_source { get; set; }

        [DataMember]
        public string _order_type { get; set; }

        [DataMember]
        public DateTime? _out_time { get; set; }

        [DataMember]
        public string _receptionist { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public decimal? _room_credit_limit { get; set; }

        [DataMember]
        public string _salesman { get; set; }

        [DataMember]
        public string _standard { get; set; }

        [DataMember]
        public string _standard_type { get; set; }

        [DataMember]
        public string _state { get; set; }

        [DataMember]
        public string _third_order_no { get; set; }

        [DataMember]
        public string _unit_acc_no { get; set; }

        [DataMember]
        public string _displayorder { get; set; }

        /// <summary>
        /// _isenable is a bool?, so it has three states: true, false and null when the element is
        /// absent or nil.
        /// </summary>
        [DataMember]
        public bool? _isenable { get; set; }
    }

    [DataContract(Name = "TUReserveRoom", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.User")]
    public partial class TUReserveRoom
    {
        [DataMember]
        public string _activity_code { get; set; }

        /// <summary>
        /// _amount and _price are nullable, so a line total computed as _amount * _price is lifted:
        /// 3 rooms at 200.00 give 600.00, but a null on either side gives null.
        /// </summary>
        [DataMember]
        public int? _amount { get; set; }

        /// <summary>
        /// _break_fast is a long? number, whereas ProliveOrder's _breakfast is a string, so moving
        /// a value between them needs conversion.
        /// </summary>
        [DataMember]
        public long? _break_fast { get; set; }

        [DataMember]
        public DateTime? _create_time { get; set; }

        [DataMember]
        public string _event_type { get; set; }

        [DataMember]
        public string _hotelcode { get; set; }

        [DataMember]
        public long? _id { get; set; }

        [DataMember]
        public int? _is_handprice { get; set; }

        /// <summary>
        /// _main_order_no and _order_no are separate strings. Nothing here checks that the main
        /// order exists or differs from _order_no.
        /// </summary>
        [DataMember]
        public string _main_order_no { get; set; }

        [DataMember]
        public string _order_no { get; set; }

        [DataMember]
        public decimal? _price { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public string _room_code { get; set; }

        [DataMember]
        public string _roomtype_code { get; set; }

        [DataMember]
        public string _state { get; set; }

        [DataMember]
        public string _unit_acc_no { get; set; }

        [DataMember]
        public string _event_name { get; set; }
    }

    [DataContract(Name = "TUTeam", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.User")]
    public partial class TUTeam
    {
        /// <summary>
        /// TUTeam's members are strings, nullable dates and int? counters. _daynum is stored as
        /// given, not computed from _in_time and _out_time.
        /// </summary>
        [DataMember]
        public string _channel { get; set; }

        [DataMember]
        public string _cred_no { get; set; }

        [DataMember]
        public int? _daynum { get; set; }

        [DataMember]
        public string _hotelcode { get; set; }

        [DataMember]
        public string _in_state { get; set; }

        [DataMember]
        public DateTime? _in_time { get; set; }

        [DataMember]
        public int? _isgroup { get; set; }

        [DataMember]
        public string _male_code { get; set; }

        [DataMember]
        public string _market_type { get; set; }

        [DataMember]
        public string _menber_no { get; set; }

        [DataMember]
        public string _mobile { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public DateTime? _out_time { get; set; }

        [DataMember]
        public string _receptionist { get; set; }

        [DataMember]
        public string _rela_code { get; set; }

        [DataMember]
        public string _standard { get; set; }

        [DataMember]
        public string _standard_type { get; set; }

        [DataMember]
        public string _state { get; set; }

        [DataMember]
        public string _team_name { get; set; }

        [DataMember]
        public string _unit_acc_no { get; set; }
    }

    [DataContract(Name = "TUTogether", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.User")]
    public partial class TUTogether
    {
        [DataMember]
        public string _address { get; set; }

        [DataMember]
        public DateTime? _birthday { get; set; }

        [DataMember]
        public string _checkinno { get; set; }

        [DataMember]
        public DateTime? _create_time { get; set; }

        [DataMember]
        public string _cred_type_code { get; set; }

        [DataMember]
        public string _email { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public int? _id { get; set; }

        [DataMember]
        public string _idnumber { get; set; }

        [DataMember]
        public string _mobile { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public string _nation { get; set; }

        /// <summary>
        /// As in TUGuest, _photo is sent as base64 text inside every TUTogether record, and a null
        /// array is sent as nil.
        /// </summary>
        [DataMember]
        public byte[] _photo { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public string _roomCode { get; set; }

        [DataMember]
        public int? _sex { get; set; }
    }

    [DataContract(Name = "TWParkingLots", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.User")]
    public partial class TWParkingLots
    {
        /// <summary>
        /// TWParkingLots uses a different contract namespace from TUParkingManagement, so elements
        /// written for one are not read as the other.
        /// </summary>
        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public string _space_code { get; set; }

        [DataMember]
        public string _space_title { get; set; }
    }

    public partial class TeamInfo
    {
        /// <summary>
        /// TeamInfo has no data contract attributes. It is a client-only model whose six strings
        /// start null.
        /// </summary>
        public string Channel { get; set; }

        public string Customer { get; set; }

        public string CustomerSource { get; set; }

        public string MaleCode { get; set; }

        public string MalePayType { get; set; }

        public string TeamName { get; set; }
    }

    [DataContract(Name = "TempletFunInfo", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class TempletFunInfo
    {
        [DataMember]
        public string functionCode { get; set; }

        [DataMember]
        public string functionDesc { get; set; }
    }

    [DataContract(Name = "TodayYLOrder", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel.Bussinesstype")]
    public partial class TodayYLOrder
    {
        /// <summary>
        /// TodayYLOrder has the same member set as FJOrderModel under its own contract name, so
        /// each of the three order summaries must be deserialized as its own type.
        /// </summary>
        [DataMember]
        public string _order_no { get; set; }

        [DataMember]
        public string _rela_code { get; set; }

        [DataMember]
        public string _room_no { get; set; }

        [DataMember]
        public string _room_type_code { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public string _market_type { get; set; }

        [DataMember]
        public string _channel { get; set; }

        [DataMember]
        public DateTime? _check_in_time { get; set; }

        [DataMember]
        public DateTime? _due_check_out_time { get; set; }

        [DataMember]
        public decimal? _price { get; set; }
    }

    [DataContract(Name = "TuGuestByRoom", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.User")]
    public partial class TuGuestByRoom
    {
        [DataMember]
        public string _orderno { get; set; }

        [DataMember]
        public string _roomcode { get; set; }

        [DataMember]
        public string _room_num { get; set; }

        /// <summary>
        /// _tuguest nests a whole TUGuest, photo included, and is null when the element is missing.
        /// The contract name TuGuestByRoom differs in case from TUGuest, and contract names are
        /// matched case-sensitively.
        /// </summary>
        [DataMember]
        public TUGuest _tuguest { get; set; }
    }

    [DataContract(Name = "VerifyRoomTypeNum", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Hotel")]
    public partial class VerifyRoomTypeNum
    {
        /// <summary>
        /// VerifyRoomTypeNum carries only two strings, under the wire names roomTip and
        /// roomTypeTip, with no numeric fields of its own.
        /// </summary>
        [DataMember]
        public string roomTip { get; set; }

        [DataMember]
        public string roomTypeTip { get; set; }
    }
}
