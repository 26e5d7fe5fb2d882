// Data types of Model.UserModels as a service reference would generate them: the server types by data contract
// name and namespace with their fields as data members, and the client models, each with the members the parts use.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Model.UserModels
{
    [DataContract(Name = "AccountStatistics", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Utils")]
    public partial class AccountStatistics
    {
        /// <summary>
        /// Each [DataMember] without a Name travels under its own property name, so _cy and its
        /// siblings must keep the server's exact spelling. The serializer orders members
        /// alphabetically by wire name, so their order in this source does not matter. An element
        /// the reply leaves out leaves its property null rather than 0.
        /// </summary>
        [DataMember]
        public decimal? _cy { get; set; }

        [DataMember]
        public decimal? _djq { get; set; }

        [DataMember]
        public decimal? _exist_deposit { get; set; }

        [DataMember]
        public decimal? _ff { get; set; }

        [DataMember]
        public decimal? _grc { get; set; }

        [DataMember]
        public decimal? _groupc { get; set; }

        [DataMember]
        public decimal? _groupr { get; set; }

        [DataMember]
        public decimal? _grr { get; set; }

        [DataMember]
        public decimal? _hydb { get; set; }

        [DataMember]
        public decimal? _hyk { get; set; }

        [DataMember]
        public decimal? _md { get; set; }

        [DataMember]
        public decimal? _medi { get; set; }

        [DataMember]
        public decimal? _qtsk { get; set; }

        [DataMember]
        public decimal? _sp { get; set; }

        [DataMember]
        public decimal? _third { get; set; }

        [DataMember]
        public decimal? _unit { get; set; }

        [DataMember]
        public decimal? _wx_pay { get; set; }

        [DataMember]
        public decimal? _xj { get; set; }

        [DataMember]
        public decimal? _yhk { get; set; }

        [DataMember]
        public decimal? _ysq { get; set; }

        [DataMember]
        public decimal? _zdy { get; set; }

        [DataMember]
        public decimal? _zfb_pay { get; set; }

        [DataMember]
        public decimal? _zp { get; set; }

        /// <summary>
        /// Cy and the other PascalCase wrappers over underscore members carry no [DataMember] and
        /// store nothing of their own. They read and write the matching member, so setting Cy to
        /// 12.5 makes _cy 12.5, and that is what gets serialized; client code may use either name
        /// for the same value.
        /// </summary>
        public decimal? Cy
        {
            get { return _cy; }
            set { _cy = value; }
        }

        /// <summary>
        /// DisYe has no underscore twin: the same property is the client name and, through Name,
        /// the wire member _dis_ye. Renaming the property keeps the contract, while changing the
        /// Name string breaks it.
        /// </summary>
        [DataMember(Name = "_dis_ye")]
        public decimal? DisYe { get; set; }

        public decimal? Djq
        {
            get { return _djq; }
            set { _djq = value; }
        }

        public decimal? ExistDeposit
        {
            get { return _exist_deposit; }
            set { _exist_deposit = value; }
        }

        public decimal? Ff
        {
            get { return _ff; }
            set { _ff = value; }
        }

        /// <summary>
        /// GFE has no [DataMember], so the serializer skips it: it is never sent and is null on
        /// every deserialized instance until client code sets it.
        /// </summary>
        public decimal? GFE { get; set; }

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

        /// <summary>
        /// OtherReceivables, WxZfbPay, Ye, YsYt, Zsk and Zxf follow the DisYe pattern. Their place
        /// in the alphabetical wire order comes from the Name value, so _other_receivables sorts
        /// among the underscore names, not under O.
        /// </summary>
        [DataMember(Name = "_other_receivables")]
        public decimal? OtherReceivables { get; set; }

        public decimal? Qtsk
        {
            get { return _qtsk; }
            set { _qtsk = value; }
        }

        /// <summary>
        /// Settle, like GFE, is not a data member and exists only on the client side of the
        /// contract.
        /// </summary>
        public decimal? Settle { get; set; }

        public decimal? Sp
        {
            get { return _sp; }
            set { _sp = value; }
        }

        public decimal? Third
        {
            get { return _third; }
            set { _third = value; }
        }

        public decimal? Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }

        /// <summary>
        /// WxPay wraps _wx_pay and is a different value from WxZfbPay, which is its own wire member
        /// _wx_zfb_pay.
        /// </summary>
        public decimal? WxPay
        {
            get { return _wx_pay; }
            set { _wx_pay = value; }
        }

        [DataMember(Name = "_wx_zfb_pay")]
        public decimal? WxZfbPay { get; set; }

        public decimal? Xj
        {
            get { return _xj; }
            set { _xj = value; }
        }

        [DataMember(Name = "_ye")]
        public decimal? Ye { get; set; }

        public decimal? Yhk
        {
            get { return _yhk; }
            set { _yhk = value; }
        }

        /// <summary>
        /// YsYt is the string member among these decimal totals; its text is kept as received, with
        /// no parsing to a number in this class.
        /// </summary>
        [DataMember(Name = "_ys_yt")]
        public string YsYt { get; set; }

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
            get { return _zfb_pay; }
            set { _zfb_pay = value; }
        }

        public decimal? Zp
        {
            get { return _zp; }
            set { _zp = value; }
        }

        /// <summary>
        /// Zsk and Zxf, like Ye, are independent data members. Nothing in this class derives them
        /// from the payment fields above, so they hold whatever the server sends.
        /// </summary>
        [DataMember(Name = "_zsk")]
        public decimal? Zsk { get; set; }

        [DataMember(Name = "_zxf")]
        public decimal? Zxf { get; set; }
    }

    public partial class AccountsOrder : ModelsBase
    {
        /// <summary>
        /// These are the backing fields of the three notifying properties below. Writing a field
        /// directly, rather than through its property, changes the value without any notification.
        /// </summary>
        private string member_acc_no;
        private string unit_acc_no;
        private string card_no;

        /// <summary>The picked member's card number; a change is announced to the deposit windows' card box.</summary>
        public string CardNo
        {
            get { return card_no; }
            // RaisePropertyChanged runs on every assignment, an equal value included. Its string
            // must stay identical to the property name, or controls bound to CardNo will not
            // refresh.
            set { card_no = value; RaisePropertyChanged("CardNo"); }
        }

        /// <summary>
        /// Auto-properties like this one raise no change notification, so a control bound to them
        /// shows a new value only when the binding is read again or the object is rebound. The
        /// money members are nullable, and C# lifted arithmetic returns null if any operand is
        /// null: Xj 100 plus Yhk null gives null, not 100.
        /// </summary>
        public decimal? ConsumeMoney { get; set; }

        public decimal? CreditLimit_Mine { get; set; }

        public string CustomAccNo { get; set; }

        public decimal? Cy { get; set; }

        public int? DayNight { get; set; }

        public string Depositmemo { get; set; }

        public decimal? DisYe { get; set; }

        public decimal? Djq { get; set; }

        public decimal? ExOtherFee { get; set; }

        public decimal? ExRoomPrice { get; set; }

        public decimal? ExistDeposit { get; set; }

        public string FCheckOutOrderNo { get; set; }

        public decimal? FaceMoney { get; set; }

        public decimal? Ff { get; set; }

        public decimal? GFE { get; set; }

        public decimal? GiftPrice { get; set; }

        public decimal? Grc { get; set; }

        public string GroupMark { get; set; }

        public string GroupName { get; set; }

        public decimal? Groupc { get; set; }

        public decimal? Groupr { get; set; }

        public decimal? Grr { get; set; }

        public decimal? Guarantee { get; set; }

        public decimal? Hydb { get; set; }

        public decimal? Hyk { get; set; }

        public bool IsOut { get; set; }

        public bool IsVerifyPassword { get; set; }

        public string MainMark { get; set; }

        public string MaleCode { get; set; }

        public string ManualBillno { get; set; }

        public decimal? Md { get; set; }

        public decimal? Medi { get; set; }

        public string MediName { get; set; }

        public string Name { get; set; }

        public string NoforTeam { get; set; }

        public decimal? OrderAllRoomPrice { get; set; }

        public string Password { get; set; }

        public decimal? PayDeposit { get; set; }

        public decimal? Qtsk { get; set; }

        public string RelaCode { get; set; }

        /// <summary>
        /// RemainPoint is a non-nullable float, so unset it reads 0, the same as a real zero
        /// balance. Float also rounds decimal fractions; for example, 0.1f is held as about
        /// 0.100000001.
        /// </summary>
        public float RemainPoint { get; set; }

        public decimal? RoomPrice { get; set; }

        public string RoomServiceStateCode { get; set; }

        public string RoomTypeTitle { get; set; }

        public decimal? SelectedAccountsBlance { get; set; }

        public decimal? Settle { get; set; }

        public decimal? Sp { get; set; }

        public string StandardName { get; set; }

        public decimal? Thirdxf { get; set; }

        public decimal? Totalys { get; set; }

        public string Uname { get; set; }

        public decimal? Unit { get; set; }

        public decimal? Unsettle { get; set; }

        public decimal? WxPAY { get; set; }

        public decimal? WxZfbPay { get; set; }

        public decimal? Xj { get; set; }

        public decimal? Ye { get; set; }

        public decimal? Yhk { get; set; }

        public string YsYt { get; set; }

        public decimal? Ysq { get; set; }

        public decimal? Zdy { get; set; }

        public decimal? ZfbPay { get; set; }

        public decimal? Zp { get; set; }

        public decimal? Zsk { get; set; }

        public decimal? Zxf { get; set; }

        /// <summary>
        /// _account_to is a non-nullable short and reads 0 until assigned, so 0 cannot signal that
        /// no value was chosen.
        /// </summary>
        public short _account_to { get; set; }

        public string _activity_code { get; set; }

        public string _address { get; set; }

        public string _archives_no { get; set; }

        public string _breakfast { get; set; }

        public short? _call_level { get; set; }

        public string _cancel_auto { get; set; }

        public string _channel { get; set; }

        public DateTime? _check_in_time { get; set; }

        /// <summary>
        /// _create_time is a non-nullable DateTime and reads DateTime.MinValue on an order that
        /// never had it set, whereas the nullable _check_in_time and _due_check_out_time read null.
        /// </summary>
        public DateTime _create_time { get; set; }

        public string _cred_no { get; set; }

        public string _cred_type_code { get; set; }

        /// <summary>
        /// _days, like _free_talk and _is_handprice, is a plain int that reads 0 until set.
        /// </summary>
        public int _days { get; set; }

        public DateTime? _due_check_out_time { get; set; }

        public string _email { get; set; }

        public int _free_talk { get; set; }

        public string _guarantee_no { get; set; }

        public string _hotelcode { get; set; }

        /// <summary>
        /// _id is nullable and reads null until a value is assigned.
        /// </summary>
        public long? _id { get; set; }

        public string _in_class_no { get; set; }

        public string _in_creater { get; set; }

        public string _invoice_no { get; set; }

        public int _is_handprice { get; set; }

        public string _isboot { get; set; }

        public string _market_type { get; set; }

        public string _medi_code { get; set; }

        /// <summary>The member's account; a change is announced to the windows that load the member.</summary>
        public string _member_acc_no
        {
            get { return member_acc_no; }
            // This follows the same pattern as CardNo: the change is raised under the literal name
            // _member_acc_no, which has to be changed along with the property if it is renamed.
            set { member_acc_no = value; RaisePropertyChanged("_member_acc_no"); }
        }

        public string _name { get; set; }

        public short _need_breakfast { get; set; }

        public string _order_no { get; set; }

        public string _order_source { get; set; }

        public string _order_type { get; set; }

        public string _others { get; set; }

        public string _park_no { get; set; }

        public decimal? _price { get; set; }

        public string _receptionist { get; set; }

        public string _rela_code { get; set; }

        public string _remark { get; set; }

        public string _room_code { get; set; }

        public string _room_manage_remark { get; set; }

        public string _room_manage_state { get; set; }

        public string _room_no { get; set; }

        public string _room_type_code { get; set; }

        public string _salesman { get; set; }

        public string _secrecy { get; set; }

        public string _spell { get; set; }

        public string _standard { get; set; }

        public int? _standard_type { get; set; }

        public string _third_order_no { get; set; }

        /// <summary>The unit's account; a change is announced to the window that charges to it.</summary>
        public string _unit_acc_no
        {
            get { return unit_acc_no; }
            // _unit_acc_no notifies the same way, while neighbouring order fields such as _room_no
            // and _order_no are auto-properties that do not.
            set { unit_acc_no = value; RaisePropertyChanged("_unit_acc_no"); }
        }
    }

    public partial class CarParkingManagement
    {
        /// <summary>
        /// The class is declared without a base type or data contract attributes, so every member
        /// is a plain auto-property that raises no change notification, and each nullable member
        /// starts null.
        /// </summary>
        public string ArchivesNo { get; set; }

        public int? AutoEntryAccount { get; set; }

        public string CarNo { get; set; }

        public int? GuestType { get; set; }

        public string HotelCode { get; set; }

        public long? Id { get; set; }

        public string Name { get; set; }

        public string Operator { get; set; }

        public string OrderNo { get; set; }

        public string ParkingLot { get; set; }

        public string ParkingNo { get; set; }

        public decimal? ParkingRate { get; set; }

        public int? ParkingType { get; set; }

        public DateTime? PointTime { get; set; }

        public DateTime? RegisterTime { get; set; }

        /// <summary>
        /// RenewList has no initializer and is null on a new instance, so it has to be created
        /// before items are added. Its element type is object, so items need a cast when read back.
        /// </summary>
        public List<object> RenewList { get; set; }

        public string RoomCode { get; set; }

        public string RoomNo { get; set; }

        public string ShifNo { get; set; }

        public string SpaceTitle { get; set; }

        public string TelNo { get; set; }

        public DateTime? UpdateTime { get; set; }
    }

    public partial class CheckInCustomer : ModelsBase
    {
        /// <summary>
        /// Backing field of CustormerName, whose setter raises change notification, unlike the
        /// auto-properties around it.
        /// </summary>
        private string custormerName;

        public string ArchivesNo { get; set; }

        public decimal? AttachAmount { get; set; }

        public string CardType { get; set; }

        public string CustomerCode { get; set; }

        public string CustomerType { get; set; }

        /// <summary>The customer's name; a change is announced to the window that goes back to walk-in when it is cleared.</summary>
        public string CustormerName
        {
            get { return custormerName; }
            // The notification uses the property's own spelling, CustormerName; a different string
            // would leave bindings to this property showing the old value.
            set { custormerName = value; RaisePropertyChanged("CustormerName"); }
        }

        public string CustormerOther { get; set; }

        public string HotelName { get; set; }

        public string Level { get; set; }

        public string LinkMan { get; set; }

        public string MediType { get; set; }

        public string MemberType { get; set; }

        public string Mobile { get; set; }

        public string Remark { get; set; }

        public string StandardCode { get; set; }
    }

    public partial class CheckOutRoomModel
    {
        /// <summary>
        /// AccOrder holds a reference, so a change made through it is seen by every other holder of
        /// the same AccountsOrder instance. It is null until set.
        /// </summary>
        public Model.UserModels.AccountsOrder AccOrder { get; set; }

        public string BalanceNum { get; set; }

        public bool CanSelected { get; set; }

        public string Name { get; set; }

        public string RoomManageInfo { get; set; }

        public string RoomNo { get; set; }

        public string RoomServiceStateCode { get; set; }
    }

    public partial class DestineManagementBusModel
    {
        /// <summary>
        /// CheckInStandardObc, _SelectCustomer and _SelectStandard are created with the model and
        /// can be used without a null check on a fresh instance. _Reserve, _CheckInLogList and
        /// _ReserveRoomList start null until assigned.
        /// </summary>
        public List<object> CheckInStandardObc { get; set; } = new List<object>();

        public bool HourStandard { get; set; }

        public bool IsAlter { get; set; }

        public bool IsCancel { get; set; }

        public bool IsCancelRecoverBtn { get; set; }

        public bool IsConfirm { get; set; }

        public bool IsDJ { get; set; }

        public bool IsNoShow { get; set; }

        public bool NormalStandard { get; set; }

        public bool PreferentialStandard { get; set; }

        public decimal? Reservation { get; set; }

        public ObservableCollection<Model.UserService.TUCheckInLog> _CheckInLogList { get; set; }

        /// <summary>
        /// _DestineRoomCount and _StrDestineRoomCount are independent auto-properties; setting one
        /// does not update the other.
        /// </summary>
        public int? _DestineRoomCount { get; set; }

        public string _IsTownHouse { get; set; }

        public Model.UserService.TUReserve _Reserve { get; set; }

        public ObservableCollection<Model.UserService.ResserveRoomModel> _ReserveRoomList { get; set; }

        public string _RoomokCount { get; set; }

        public Model.HotelService.SelectReserveRoom _SelectCustomer { get; set; } = new Model.HotelService.SelectReserveRoom();

        public Model.UserModels.CheckInStandard _SelectStandard { get; set; } = new Model.UserModels.CheckInStandard();

        public string _StrDestineRoomCount { get; set; }
    }

    public partial class GuestState
    {
        public string HotelCode { get; set; }

        public bool IsGz { get; set; }

        /// <summary>
        /// SelectionMode is the WPF list selection enum from System.Windows.Controls, so this model
        /// depends on the WPF assemblies. Unset, it holds Single, the enum's zero value.
        /// </summary>
        public System.Windows.Controls.SelectionMode SelectionMode { get; set; }

        public int State { get; set; }

        /// <summary>
        /// StateList starts empty, never null, on a new instance. State is a separate int, and
        /// nothing here keeps the two in step.
        /// </summary>
        public List<int> StateList { get; set; } = new List<int>();
    }

    public partial class MemberAndGuest
    {
        /// <summary>
        /// The collection and list members have no initializer and are null until assigned. ThUser,
        /// TuGuest, TuMember and TuMemberType, by contrast, are created with the model, so their
        /// properties can be set at once.
        /// </summary>
        public ObservableCollection<Model.HotelService.TMemberCardConsume> CardConsumeDetailObc { get; set; }

        public bool CardEnable { get; set; }

        public bool ChangPwdEnable { get; set; }

        public bool EditEnable { get; set; }

        public bool ExchangeEnable { get; set; }

        public string HotelName { get; set; }

        public bool LoseButtonEnBle { get; set; }

        public ObservableCollection<Model.UserService.TUMemberType> MemberTypeObc { get; set; }

        public ObservableCollection<Model.HotelService.THEventPointExchRoomLog> PointExchRoomDetailObc { get; set; }

        public bool RechargeEnable { get; set; }

        public bool RemoveEnable { get; set; }

        public string SaleMan { get; set; }

        public List<Model.HotelService.SexModel> SexList { get; set; }

        public Model.HotelService.SexModel SexModel { get; set; }

        public ObservableCollection<Model.HotelService.THUnitAccount> ThUnitAccountObc { get; set; }

        public Model.HotelService.THUser ThUser { get; set; } = new Model.HotelService.THUser();

        public ObservableCollection<Model.HotelService.THUser> ThUserObc { get; set; }

        public List<Model.HotelService.TMChangeCardLog> TmChangeCardLogObc { get; set; }

        public List<Model.HotelService.TMPointExchangeLog> TmPointExchangeLogObc { get; set; }

        public List<Model.HotelService.TMPointLog> TmPointLogObc { get; set; }

        public List<Model.HotelService.TMPromotionLog> TmPromotionLogObc { get; set; }

        public Model.UserService.TUGuest TuGuest { get; set; } = new Model.UserService.TUGuest();

        public List<Model.UserModels.TUHistoryOrder> TuHistoryOrderObc { get; set; }

        public Model.UserService.TUMember TuMember { get; set; } = new Model.UserService.TUMember();

        public Model.UserService.TUMemberType TuMemberType { get; set; } = new Model.UserService.TUMemberType();
    }

    public partial class MemberClient : Model.MemberService.TUMember
    {
    }

    public partial class OrderInfo
    {
        public string CustomerType { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// tUOrder is null on a new OrderInfo; CustomerType and Name are separate strings, not read
        /// from it.
        /// </summary>
        public Model.UserService.TUOrder tUOrder { get; set; }
    }

    public partial class OrderQueryModel : ModelsBase
    {
        /// <summary>
        /// Both backing collections start empty, so RelaOrdersList and ThAccountsList are non-null
        /// unless null is assigned. RelaOrdersList holds OrderQueryModel items, so related orders
        /// nest as instances of this same type, each with its own lists.
        /// </summary>
        private ObservableCollection<Model.UserModels.OrderQueryModel> relaOrdersList = new ObservableCollection<Model.UserModels.OrderQueryModel>();
        private ObservableCollection<Model.HotelModels.Accounts> thAccountsList = new ObservableCollection<Model.HotelModels.Accounts>();

        public string GroupMarkName { get; set; }

        public System.Collections.ObjectModel.ObservableCollection<Model.UserModels.OrderQueryModel> RelaOrdersList
        {
            get { return relaOrdersList; }
            // Assigning a new collection raises RelaOrdersList so bindings switch to it. Adding or
            // removing items on the current collection reaches bindings through
            // ObservableCollection's own collection-changed event, without this setter.
            set { relaOrdersList = value; RaisePropertyChanged("RelaOrdersList"); }
        }

        public string RoomNumber { get; set; }

        public Model.UserModels.OrderQueryModel SelectRelaOrders { get; set; }

        public ObservableCollection<Model.HotelModels.Accounts> ThAccountsList
        {
            get { return thAccountsList; }
            // ThAccountsList behaves the same way: replacing it notifies through this setter, and
            // editing it notifies through the collection.
            set { thAccountsList = value; RaisePropertyChanged("ThAccountsList"); }
        }

        /// <summary>
        /// TuCheckInLogList starts as an empty List of object. Because it is a List rather than an
        /// ObservableCollection, items added to it are not reported to bindings.
        /// </summary>
        public List<object> TuCheckInLogList { get; set; } = new List<object>();

        public Model.UserModels.AccountsOrder UOrder { get; set; }

        public string _group_mark { get; set; }

        public string _in_state { get; set; }

        public string _invoic_state { get; set; }

        /// <summary>
        /// _invoic_time is a non-nullable DateTime and reads DateTime.MinValue when no invoice time
        /// was set.
        /// </summary>
        public DateTime _invoic_time { get; set; }

        public string _main_mark { get; set; }

        public string _name { get; set; }

        public string _order_no { get; set; }

        public string _rela_code { get; set; }

        public string _related_order_no { get; set; }

        public string _room_no { get; set; }
    }

    public partial class OrderRelaModel
    {
        public string OutTime { get; set; }

        public string Outorder { get; set; }

        public string RoomNumber { get; set; }

        public string Tele { get; set; }

        /// <summary>
        /// Unlike in OrderQueryModel, ThAccountsList and TuCheckInLogList here have no initializer
        /// and are null on a new instance. No setter in this class raises change notification, so
        /// replacing a list goes unseen by bindings.
        /// </summary>
        public ObservableCollection<Model.HotelModels.Accounts> ThAccountsList { get; set; }

        public List<object> TuCheckInLogList { get; set; }

        public Model.UserModels.AccountsOrder UOrder { get; set; }

        public string _group_mark { get; set; }

        public string _hotelcode { get; set; }

        public string _in_state { get; set; }

        public string _main_mark { get; set; }

        public string _order_no { get; set; }

        public string _rela_code { get; set; }

        /// <summary>
        /// HousePlanObc starts empty. SelectHousePlan is a separate string, and nothing here checks
        /// that it is one of the list's entries.
        /// </summary>
        public ObservableCollection<string> HousePlanObc { get; set; } = new ObservableCollection<string>();

        public string SelectHousePlan { get; set; }

        public string RoomTypeTitle { get; set; }

        public string _invoic_state { get; set; }

    }

    public partial class SendDetailModel
    {
    }

    [DataContract(Name = "TUHistoryOrder", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.User")]
    public partial class TUHistoryOrder
    {
        /// <summary>
        /// Each [DataMember] without a Name travels under its property name, so _account_into and
        /// the rest must keep the server's spelling. Every member is a string or a nullable value,
        /// so any element the reply leaves out arrives as null.
        /// </summary>
        [DataMember]
        public int? _account_into { get; set; }

        [DataMember]
        public string _activity_code { get; set; }

        [DataMember]
        public string _address { get; set; }

        /// <summary>
        /// _breakfast is an int? on this contract, while AccountsOrder holds _breakfast as a
        /// string, so moving a value between them needs a conversion.
        /// </summary>
        [DataMember]
        public int? _breakfast { get; set; }

        [DataMember]
        public int? _call_free { get; set; }

        /// <summary>
        /// _call_level is a string here but a short? on AccountsOrder, and parsing it across can
        /// fail on text that is not a number.
        /// </summary>
        [DataMember]
        public string _call_level { get; set; }

        [DataMember]
        public string _channel { get; set; }

        [DataMember]
        public string _checkinno { get; set; }

        [DataMember]
        public DateTime? _checkintime { get; set; }

        [DataMember]
        public DateTime? _create_time { get; set; }

        [DataMember]
        public decimal? _credit_limit { get; set; }

        [DataMember]
        public int? _days { get; set; }

        [DataMember]
        public DateTime? _duecheckouttime { get; set; }

        [DataMember]
        public string _email { get; set; }

        [DataMember]
        public decimal? _gift_flash_limit { get; set; }

        [DataMember]
        public string _hotelcode { get; set; }

        /// <summary>
        /// _id is a string on this contract and a long? on AccountsOrder. Copying it across needs a
        /// parse, and long.Parse throws on non-numeric text.
        /// </summary>
        [DataMember]
        public string _id { get; set; }

        [DataMember]
        public string _idnumber { get; set; }

        [DataMember]
        public string _info_secret { get; set; }

        [DataMember]
        public string _inoperator { get; set; }

        [DataMember]
        public string _inorder { get; set; }

        [DataMember]
        public string _invoic_class_no { get; set; }

        [DataMember]
        public string _invoice_no { get; set; }

        [DataMember]
        public string _invoic_operator { get; set; }

        [DataMember]
        public DateTime? _invoic_time { get; set; }

        [DataMember]
        public int? _is_hand_price { get; set; }

        [DataMember]
        public string _market_type { get; set; }

        [DataMember]
        public string _medi_code { get; set; }

        [DataMember]
        public string _member_acc_no { get; set; }

        [DataMember]
        public string _member_code { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public int? _need_breakfast { get; set; }

        [DataMember]
        public string _order_source { get; set; }

        [DataMember]
        public string _order_type { get; set; }

        [DataMember]
        public decimal? _other { get; set; }

        [DataMember]
        public string _other_info { get; set; }

        [DataMember]
        public string _outoperator { get; set; }

        [DataMember]
        public string _outorder { get; set; }

        [DataMember]
        public DateTime? _out_time { get; set; }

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
        public decimal? _roomcharge { get; set; }

        [DataMember]
        public string _room_code { get; set; }

        [DataMember]
        public decimal? _room_credit_limit { get; set; }

        [DataMember]
        public string _room_manage_remark { get; set; }

        [DataMember]
        public string _room_manage_state { get; set; }

        [DataMember]
        public string _roomno { get; set; }

        [DataMember]
        public string _roomtypecode { get; set; }

        [DataMember]
        public string _salesman { get; set; }

        [DataMember]
        public string _spell { get; set; }

        [DataMember]
        public string _standard { get; set; }

        /// <summary>
        /// _standard_type is likewise a string here and an int? on AccountsOrder.
        /// </summary>
        [DataMember]
        public string _standard_type { get; set; }

        [DataMember]
        public string _third_order_no { get; set; }

        [DataMember]
        public string _type { get; set; }

        /// <summary>
        /// _unit_acc_no and _member_acc_no here are plain data members with no change notification,
        /// unlike the same-named properties on AccountsOrder.
        /// </summary>
        [DataMember]
        public string _unit_acc_no { get; set; }
    }
}
