// Data types of Model.HotelModels as a service reference would generate them: the server types by data contract
// name and namespace with their fields as data members, and the client models, each with the members the parts use.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Model.HotelModels
{
    public partial class Accounts : Model.HotelService.THAccounts
    {
        /// <summary>
        /// Accounts derives from Model.HotelService.THAccounts, so an instance can be passed
        /// wherever that type is expected. It carries the base members as well as the properties
        /// declared from here on, and each of these is a plain auto-property with no validation or
        /// change notification of its own.
        /// </summary>
        public string AccattrName { get; set; }

        /// <summary>
        /// Holds a whole number or null. Unlike decimal? amount properties such as WxPay and
        /// ZfbPay, it keeps no fractional part, so a value moved between them needs an explicit
        /// conversion.
        /// </summary>
        public int? AliPay { get; set; }

        public string BusinessName { get; set; }

        /// <summary>
        /// The decimal? members start as null, which stays distinct from 0. Code that totals them
        /// must decide how to treat null, because in C# adding null to a decimal? gives null rather
        /// than the other operand: 10m + null is null.
        /// </summary>
        public decimal? Cy { get; set; }

        public decimal? ExistDeposit { get; set; }

        public decimal? Ff { get; set; }

        public string GoodCode { get; set; }

        public string GoodTitle { get; set; }

        public string Grc { get; set; }

        public string Groupc { get; set; }

        public string Groupr { get; set; }

        public string Grr { get; set; }

        public string Hydb { get; set; }

        public string Hyk { get; set; }

        public string InvoicState { get; set; }

        /// <summary>
        /// IsCheck and IsChecked are two separate flags, both false for a new instance, and setting
        /// one never changes the other.
        /// </summary>
        public bool IsCheck { get; set; }

        public bool IsChecked { get; set; }

        public string IsMalePay { get; set; }

        public decimal? OtherReceivables { get; set; }

        public string PayName { get; set; }

        public string Qtsk { get; set; }

        public decimal? Sp { get; set; }

        public string Third { get; set; }

        public string UserName { get; set; }

        public int? WechatPay { get; set; }

        public decimal? WxPay { get; set; }

        public decimal? Xj { get; set; }

        public decimal? Ye { get; set; }

        public decimal? Yhk { get; set; }

        public string YsYt { get; set; }

        public string Ysq { get; set; }

        public decimal? ZfbPay { get; set; }

        public decimal? Zsk { get; set; }

        public decimal? Zxf { get; set; }

        /// <summary>
        /// _merge_state and _split_state are free strings with no set of allowed values enforced
        /// here, and both are null until assigned.
        /// </summary>
        public string _merge_state { get; set; }

        public string _split_state { get; set; }

        /// <summary>
        /// Starts false for a new instance, like every bool in this class.
        /// </summary>
        public bool isCanEnable { get; set; }

        public string IsAuto { get; set; }

    }

    public partial class HBusinessReports
    {
        /// <summary>
        /// AveragePrice and AverageRevenue are non-nullable and start at 0, so an unset average and
        /// a real zero look the same. The decimal? totals below can instead tell "not set" (null)
        /// from 0.
        /// </summary>
        public decimal AveragePrice { get; set; }

        public decimal AverageRevenue { get; set; }

        public decimal? FrontGathering { get; set; }

        public decimal? GuestAccount { get; set; }

        public decimal? GuestAccountCurr { get; set; }

        public decimal? GuestRoomBar { get; set; }

        public decimal? MemberPrepaidConsumption { get; set; }

        public decimal? MembershipValue { get; set; }

        /// <summary>
        /// The occupancy values are float, not decimal. Combining them with the decimal members
        /// needs an explicit cast, and a float keeps only about seven significant digits.
        /// </summary>
        public float OccupancyOfAvailable { get; set; }

        public float OccupancyOfSum { get; set; }

        public decimal? ReceivableRecovery { get; set; }

        public decimal? Revenues { get; set; }

        public decimal? RoomRevenue { get; set; }

        public float? RoomSalesNum { get; set; }

        /// <summary>
        /// HSumBusinessReports declares the same names and types as this class except for this
        /// member. Here the wrapped record is the service type THBusiness, while there it is
        /// THSumBusiness from this file.
        /// </summary>
        public Model.HotelService.THBusiness TuBusiness { get; set; }

        public decimal? TurnReceivable { get; set; }

        public decimal? UnitMediAdvances { get; set; }
    }

    public partial class HSumBusinessReports
    {
        public decimal AveragePrice { get; set; }

        public decimal AverageRevenue { get; set; }

        public decimal? FrontGathering { get; set; }

        public decimal? GuestAccount { get; set; }

        public decimal? GuestAccountCurr { get; set; }

        public decimal? GuestRoomBar { get; set; }

        public decimal? MemberPrepaidConsumption { get; set; }

        public decimal? MembershipValue { get; set; }

        public float OccupancyOfAvailable { get; set; }

        public float OccupancyOfSum { get; set; }

        public decimal? ReceivableRecovery { get; set; }

        public decimal? Revenues { get; set; }

        public decimal? RoomRevenue { get; set; }

        public float? RoomSalesNum { get; set; }

        /// <summary>
        /// Refers to the THSumBusiness data contract declared below. It is null until assigned, so
        /// reading its members needs a null check first.
        /// </summary>
        public Model.HotelModels.THSumBusiness ThSumBusiness { get; set; }

        public decimal? TurnReceivable { get; set; }

        public decimal? UnitMediAdvances { get; set; }
    }

    public partial class HotelModel
    {
        /// <summary>
        /// Raw bytes with no format recorded here. The property is null until set, and an empty
        /// array and null are different states.
        /// </summary>
        public byte[] Hotel_logoField { get; set; }

        public string address { get; set; }

        /// <summary>
        /// Nullable dates let a missing value stay null instead of falling back to
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? create_time { get; set; }

        public string fax { get; set; }

        public string hotel_code { get; set; }

        public string link_code { get; set; }

        public string linkman { get; set; }

        public string name { get; set; }

        public string qly_hotel_code { get; set; }

        public string regcode { get; set; }

        public string regestierState { get; set; }

        public string remark { get; set; }

        public string reserve_tel { get; set; }

        public DateTime? service_date { get; set; }

        public string tel { get; set; }

        public DateTime? use_date { get; set; }

        public string version { get; set; }

        public string version_type { get; set; }

        public string web_addr { get; set; }
    }

    public partial class MaleControlByVesersiontype
    {
        /// <summary>
        /// Every flag starts false. Names with and without a leading underscore, such as
        /// DwMenuItems and _DwMenuItems, are independent properties, and setting one never sets its
        /// counterpart.
        /// </summary>
        public bool BbMenuItems { get; set; }

        public bool DwMenuItems { get; set; }

        public bool HyMenuItems { get; set; }

        public bool LanleriaInterFace { get; set; }

        /// <summary>
        /// The only member here that is not a bool; it is null until assigned.
        /// </summary>
        public Model.Reports.Reports Reports { get; set; }

        public bool ZwzqInterFace { get; set; }

        public bool _BgMenuItems { get; set; }

        public bool _DhjfInterFace { get; set; }

        public bool _DwMenuItems { get; set; }

        public bool _GjyxInterFace { get; set; }

        public bool _HyMenuItems { get; set; }

        public bool _KcMenuItems { get; set; }

        public bool _KrMenuItems { get; set; }

        public bool _YxglzqInterFace { get; set; }

        public bool _Yxmale { get; set; }

        public bool _ZffsChildItems { get; set; }

        public bool _ZwMenuItems { get; set; }

        public bool _ZwzqInterFace { get; set; }
    }

    public partial class UnitAccountModel
    {
        /// <summary>
        /// Each list is created empty by its initializer, so a fresh UnitAccountModel never holds
        /// null lists. Adding or removing items raises CollectionChanged. Replacing a whole list
        /// through the setter raises no notification from the auto-property itself, so anything
        /// bound to the old instance keeps watching that old instance.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<CustomerManagement.Bussiness.AClearingModel> AccSetManageList { get; set; } = new System.Collections.ObjectModel.ObservableCollection<CustomerManagement.Bussiness.AClearingModel>();

        public bool IsPrcessModify { get; set; }

        public System.Collections.ObjectModel.ObservableCollection<CustomerManagement.Bussiness.AClearingModel> _AdvanceAccountList { get; set; } = new System.Collections.ObjectModel.ObservableCollection<CustomerManagement.Bussiness.AClearingModel>();

        public System.Collections.ObjectModel.ObservableCollection<CustomerManagement.Bussiness.AClearingModel> _GatheringAccountList { get; set; } = new System.Collections.ObjectModel.ObservableCollection<CustomerManagement.Bussiness.AClearingModel>();

        public System.Collections.ObjectModel.ObservableCollection<CustomerManagement.Bussiness.AClearingModel> _RakeBackAccountList { get; set; } = new System.Collections.ObjectModel.ObservableCollection<CustomerManagement.Bussiness.AClearingModel>();

        public System.Collections.ObjectModel.ObservableCollection<CustomerManagement.Bussiness.AClearingModel> _SettledMediAccountList { get; set; } = new System.Collections.ObjectModel.ObservableCollection<CustomerManagement.Bussiness.AClearingModel>();

        public System.Collections.ObjectModel.ObservableCollection<CustomerManagement.Bussiness.AClearingModel> _UnSettledMediAccountList { get; set; } = new System.Collections.ObjectModel.ObservableCollection<CustomerManagement.Bussiness.AClearingModel>();

        /// <summary>
        /// The string members start as null, not as empty strings.
        /// </summary>
        public string _archives_no { get; set; }

        /// <summary>
        /// Starts at 0; no range is checked here.
        /// </summary>
        public int _custom_type { get; set; }

        public string _hotel_code { get; set; }

        public string _medi_code { get; set; }

        public string _medi_name { get; set; }

        public string _order_no { get; set; }

        public string _unit_name { get; set; }

        /// <summary>
        /// Non-nullable, so it reads 0 until set.
        /// </summary>
        public decimal _yskye { get; set; }
    }

    [DataContract(Name = "THSumBusiness", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class THSumBusiness
    {
        /// <summary>
        /// [DataContract] with this Name and Namespace makes the serializer match data by that name
        /// and namespace, not by the C# class name, so changing either stops incoming data from
        /// binding. Each [DataMember] without a Name travels under the property's own name, so
        /// renaming a property also renames its wire element.
        /// </summary>
        [DataMember]
        public decimal? _ali_pay { get; set; }

        /// <summary>
        /// No Order is given, so the serializer writes the members in alphabetical order. Their
        /// position in the class, such as the two members listed after _wechat_pay, does not change
        /// the message layout.
        /// </summary>
        [DataMember]
        public decimal? _all_room_total { get; set; }

        [DataMember]
        public decimal? _available_room_total { get; set; }

        [DataMember]
        public decimal? _bathroom_fee { get; set; }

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
        public decimal? _hour_room_fee { get; set; }

        [DataMember]
        public decimal? _meeting_fee { get; set; }

        [DataMember]
        public decimal? _member_ali { get; set; }

        [DataMember]
        public decimal? _member_card { get; set; }

        [DataMember]
        public decimal? _member_cash { get; set; }

        /// <summary>
        /// A count held as decimal? like the money amounts around it, so it follows the same null
        /// rules: absent means null, not 0.
        /// </summary>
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

        /// <summary>
        /// IsRequired defaults to false. An element the server leaves out simply leaves its
        /// property null after deserialization rather than raising an error.
        /// </summary>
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

        /// <summary>
        /// A null value is still written, as an element marked nil, because EmitDefaultValue
        /// defaults to true.
        /// </summary>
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

        /// <summary>
        /// These two follow the same rules as the members above: the element name comes from the
        /// property, and the value is null when the element is absent.
        /// </summary>
        [DataMember]
        public decimal? _receivable_recovery_ali_pay { get; set; }

        [DataMember]
        public decimal? _receivable_recovery_wechat_pay { get; set; }

    }
}
