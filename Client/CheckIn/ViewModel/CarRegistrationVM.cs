/*
 * Backs a vehicle parking registration form that either creates a new parking record or edits an
 * existing one. Both constructors load the hotel's parking lots through Init; the editing
 * constructor then copies a CarParkingManagement into the bound properties and locks the form. The
 * confirm command runs Save, which validates the form, resolves or creates the parking lot and
 * copies the form into the shared ParkingManagement object. Save then picks one of three service
 * paths from GuestType, AutoEntryAccount and ParkingType, prints a parking ticket on success, and
 * closes the parent window through the MvvmLight messenger.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using System.Windows.Input;
using Common.Command;
using Common.ViewModelBase;
using PrintDocument;
using HotelService = Model.HotelService;
using HotelModel = Model.HotelModels;
using System.Text.RegularExpressions;
using Model.HotelModels;
using Reception;
using Reception.AccountsProcessView;
using UserModels = Model.UserModels;
using UserService = Model.UserService;
using Common;
using Common.Event;
using CheckIn.ChildWindow;
using log4net;

namespace CheckIn.ViewModel
{
    /// <summary>
    /// Most properties raise PropertyChanged on every set, even when the value is unchanged, so
    /// bound controls refresh on each assignment.
    /// </summary>
    public class CarRegistrationVM : BaseViewModel
    {
        /// <summary>
        /// Created lazily on first read of ConfirmCommand, so every later read returns the same
        /// RelayCommand instance.
        /// </summary>
        RelayCommand _confirmCommand;
        /// <summary>
        /// 确定命令
        /// </summary>
        public ICommand ConfirmCommand
        {
            get
            {
                // The command parameter is ignored, and the command has no can-execute check, so
                // the button stays enabled and validation happens inside Save.
                return _confirmCommand ?? (_confirmCommand = new RelayCommand((param) =>
                {
                    _ConfirmCom();

                }));
            }
        }
        /// <summary>
        /// Kept as a separate method so the command lambda stays a one-liner; all of the work is in
        /// Save.
        /// </summary>
        private void _ConfirmCom()
        {
            Save();
        }
        RelayCommand _cancelCommand;
        /// <summary>
        /// 取消命令
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // Built once, like the confirm command; cancelling saves nothing and only asks the
                // parent window to close.
                return _cancelCommand ?? (_cancelCommand = new RelayCommand((param) =>
                {
                    _CancelCom();

                }));
            }
        }
        private void _CancelCom()
        {
            // The second type argument limits delivery to recipients registered for the
            // CarRegistration type, which handle the "CloseCarRegistration" string by closing the
            // window.
            Messenger.Default.Send<string, CarRegistration>("CloseCarRegistration");//父窗口关闭 
        }
        /// <summary>
        /// The record that Save fills and sends to the service. It is backed by _parkingManagement,
        /// which starts as a new empty object, so Save can write its fields without a null check.
        /// </summary>
        public UserService.TUParkingManagement ParkingManagement
        {
            get
            {
                return _parkingManagement;
            }
            set
            {
                _parkingManagement = value;
                this.RaisePropertyChanged("ParkingManagement");
            }
        }
        private string _CarNo;
        /// <summary>
        /// 车牌号
        /// </summary>
        public string CarNo
        {
            get { return _CarNo; }
            set
            {
                _CarNo = value;
                this.RaisePropertyChanged("CarNo");
            }
        }
        /// <summary>
        /// Filled by Init with the current hotel's lots; InitParkingManagement and the lot lookup
        /// in Save both read from it.
        /// </summary>
        private ObservableCollection<UserService.TWParkingLots> _ParkingLotList;
        /// <summary>
        /// 停车场列表
        /// </summary>
        public ObservableCollection<UserService.TWParkingLots> ParkingLotList
        {
            get
            {
                return _ParkingLotList ?? (_ParkingLotList = new ObservableCollection<UserService.TWParkingLots>());
            }
            set
            {
                _ParkingLotList = value;
                this.RaisePropertyChanged("ParkingLotList");
            }
        }

        private int? _GuestType;
        /// <summary>
        /// 客人类型（0 住客，1临客）
        /// </summary>
        public int? GuestType
        {
            get
            {
                return _GuestType;
            }
            set
            {
                _GuestType = value;
                this.RaisePropertyChanged("GuestType");
            }
        }

        private string _RoomNo;
        /// <summary>
        /// 房间号
        /// </summary>
        public string RoomNo
        {
            get { return _RoomNo; }
            set
            {
                _RoomNo = value;
                this.RaisePropertyChanged("RoomNo");
            }
        }
        private string _RoomCode;
        /// <summary>
        /// 房间编码
        /// </summary>
        public string RoomCode
        {
            get { return _RoomCode; }
            set
            {
                _RoomCode = value;
                this.RaisePropertyChanged("RoomCode");
            }
        }
        private string _OrderNo;
        /// <summary>
        /// 订单号
        /// </summary>
        public string OrderNo
        {
            get { return _OrderNo; }
            set
            {
                _OrderNo = value;
                this.RaisePropertyChanged("OrderNo");
            }
        }

        private string _Name;
        /// <summary>
        /// 客人姓名/业务单位
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                this.RaisePropertyChanged("Name");
            }
        }

        private string _TelNo;
        /// <summary>
        /// 电话号码
        /// </summary>
        public string TelNo
        {
            get { return _TelNo; }
            set
            {
                _TelNo = value;
                this.RaisePropertyChanged("TelNo");
            }
        }
        /// <summary>
        /// Save treats 1 as long-term parking and any other value, including null, as temporary
        /// parking.
        /// </summary>
        private int? _ParkingType;
        /// <summary>
        /// 停车类型
        /// </summary>
        public int? ParkingType
        {
            get
            {
                return _ParkingType;
            }
            set
            {
                _ParkingType = value;
                this.RaisePropertyChanged("ParkingType");
            }
        }

        /// <summary>
        /// Required by DataVerify; ValidateCarExsit compares the current time against this field on
        /// stored records to decide whether a car is still parked.
        /// </summary>
        private DateTime? _PointTime;
        /// <summary>
        /// 到点时间
        /// </summary>
        public DateTime? PointTime
        {
            get
            {
                return _PointTime;
            }
            set
            {
                _PointTime = value;
                this.RaisePropertyChanged("PointTime");
            }
        }

        private string _archivesNo;
        /// <summary>
        /// 档案号
        /// </summary>
        public string ArchivesNo
        {
            get { return _archivesNo; }
            set
            {
                _archivesNo = value;
                this.RaisePropertyChanged("ArchivesNo");
            }
        }

        /// <summary>
        /// Only checked for null and zero when ParkingType is 1; it becomes the charge in both
        /// accounting paths.
        /// </summary>
        private decimal? _ParkingRate;
        /// <summary>
        /// 停车费
        /// </summary>
        public decimal? ParkingRate
        {
            get
            {
                return _ParkingRate;
            }
            set
            {
                _ParkingRate = value;
                this.RaisePropertyChanged("ParkingRate");
            }
        }

        /// <summary>
        /// 1 sends the long-term charge straight to the guest's account through SaveAutoInAccount;
        /// 0 opens the accounts window through SaveNoneAutoInAccount instead.
        /// </summary>
        private int? _AutoEntryAccount;
        /// <summary>
        /// 自动录入账务
        /// </summary>
        public int? AutoEntryAccount
        {
            get
            {
                return _AutoEntryAccount;
            }
            set
            {
                _AutoEntryAccount = value;
                this.RaisePropertyChanged("AutoEntryAccount");
            }
        }

        private ObservableCollection<UserService.TUParkingManagement> _parkingList;
        /// <summary>
        /// 停车登记中的车辆列表
        /// </summary>
        public ObservableCollection<UserService.TUParkingManagement> ParkingList
        {
            get
            {
                if (_parkingList == null)
                {
                    _parkingList = new ObservableCollection<UserService.TUParkingManagement>();
                }
                return _parkingList;
            }
            set
            {
                _parkingList = value;
                this.RaisePropertyChanged("ParkingList");
            }
        }

        /// <summary>
        /// When null at save time, Save falls back to the typed ParkingLot title and looks up or
        /// creates a lot by that title.
        /// </summary>
        private UserService.TWParkingLots _SelectSpace;
        /// <summary>
        /// 当前选中的停车位
        /// </summary>
        public UserService.TWParkingLots SelectSpace
        {
            get
            {
                return _SelectSpace;
            }
            set
            {
                _SelectSpace = value;
                this.RaisePropertyChanged("SelectSpace");
            }
        }

        /// <summary>
        /// Backing field for ParkingManagement; one instance lives for the lifetime of the view
        /// model and is reused by each Save call.
        /// </summary>
        UserService.TUParkingManagement _parkingManagement = new UserService.TUParkingManagement();
        private UserService.LivingGuest _selectGuest;
        /// <summary>
        /// 当前选中的住客信息
        /// </summary>
        public UserService.LivingGuest SelectGuest
        {
            // Never returns null: a missing value is replaced with an empty LivingGuest, so
            // bindings to its members do not fail.
            get
            {
                if (_selectGuest == null)
                {
                    _selectGuest = new UserService.LivingGuest();
                }
                return _selectGuest;
            }
            set
            {
                _selectGuest = value;
                this.RaisePropertyChanged("SelectGuest");
            }
        }

        /// <summary>
        /// Free-text lot title; DataVerify requires it, and Save uses it only when no SelectSpace
        /// is chosen.
        /// </summary>
        private string _ParkingLot;
        /// <summary>
        /// 停车场
        /// </summary>
        public string ParkingLot
        {
            get { return _ParkingLot; }
            set
            {
                _ParkingLot = value;
                this.RaisePropertyChanged("ParkingLot");
            }
        }
        /// <summary>
        /// Captured once when the view model is created, so register, update and accounting times
        /// record when the form was opened, unless the view sets a new value.
        /// </summary>
        private DateTime nowdatetime = DateTime.Now;
        /// <summary>
        /// 系统时间
        /// </summary>
        public DateTime NowDateTime
        {
            get { return nowdatetime; }
            set
            {
                nowdatetime = value;
                this.RaisePropertyChanged("NowDateTime");
            }
        }

        private string _ParkingNo;
        /// <summary>
        /// 停车单号
        /// </summary>
        public string ParkingNo
        {
            get { return _ParkingNo; }
            set
            {
                _ParkingNo = value;
                this.RaisePropertyChanged("ParkingNo");
            }
        }

        /// <summary>
        /// True for a new registration and false when editing, so the view can lock fields that
        /// must not change on an existing record.
        /// </summary>
        private bool _IsEnable;
        /// <summary>
        /// 控制控件是否可编辑
        /// </summary>
        public bool IsEnable
        {
            get { return _IsEnable; }
            set
            {
                _IsEnable = value;
                this.RaisePropertyChanged("IsEnable");
            }
        }

        /// <summary>
        /// Holds the plate the record had when editing began; ValidateCarExsit skips the duplicate
        /// check while CarNo still equals it. It stays null for new registrations.
        /// </summary>
        private string _CarNoForEdit;
        /// <summary>
        /// 编辑是记录原始车牌号
        /// </summary>
        public string CarNoForEdit
        {
            get
            {
                return _CarNoForEdit;
            }
            set
            {
                _CarNoForEdit = value;
                this.RaisePropertyChanged("CarNoForEdit");
            }
        }
        /// <summary>
        /// Set from the record in edit mode; for a new record Save sets it after the insert by
        /// looking the record up by its parking number.
        /// </summary>
        private long? _Id;

        public long? Id
        {
            get { return _Id; }
            set
            {
                _Id = value;
                this.RaisePropertyChanged("Id");
            }
        }
        /// <summary>
        /// Sets new-record defaults (in-house guest, temporary parking, automatic accounting) and
        /// loads every parking lot whose hotel code matches the logged-in user's hotel. Both
        /// constructors call it first, so the lot list exists before InitParkingManagement looks up
        /// the selected lot.
        /// </summary>
        private void Init()
        {
            HotelService.THUser user = Common.User.GetUser();
            string hotelCode = user._hotel_code;
            GuestType = 0;
            ParkingType = 0;
            AutoEntryAccount = 1;
            ParkingLotList = Model.ServiceConnect.UserConnect.SearchTWParkingLots(new UserService.TWParkingLots() { _hotel_code = hotelCode });
        }

        /// <summary>
        /// Chooses between update and insert in Save, relaxes the past-PointTime check in
        /// DataVerify and labels the error message in the catch block.
        /// </summary>
        public bool isEdit;
        /// <summary>
        /// Used only in Save's catch block to record the exception before the user sees a generic
        /// failure message.
        /// </summary>
        private ILog log = LogManager.GetLogger(typeof(CarRegistrationVM));

        /// <summary>
        /// 构造函数
        ///  初始化Combox,
        /// </summary>
        public CarRegistrationVM()
        {
            // Init must run before the flags are set because it assigns the default GuestType,
            // ParkingType and AutoEntryAccount that the form shows first.
            Init();
            isEdit = false;
            IsEnable = true;
        }

        /// <summary>
        /// 编辑时构造函数
        ///  初始化界面显示的数据
        /// </summary>
        /// <param name="ParkingManagement"></param>
        public CarRegistrationVM(UserModels.CarParkingManagement ParkingManagement)
        {
            // Init runs first so ParkingLotList is loaded before InitParkingManagement searches
            // it; the record's values then overwrite Init's defaults.
            Init();
            isEdit = true;
            IsEnable = false;
            InitParkingManagement(ParkingManagement);
        }

        /// <summary>
        /// 初始化界面显示的停车管理信息
        /// </summary>
        /// <param name="ParkingManagement"></param>
        private void InitParkingManagement(UserModels.CarParkingManagement ParkingManagement)
        {
            CarNo = ParkingManagement.CarNo;
            CarNoForEdit = ParkingManagement.CarNo;//记录原始车牌号，编辑时使用
            // The record stores a lot code, so the matching lot object is found by _space_code; if
            // no lot matches, SelectSpace stays null and Save falls back to the ParkingLot title.
            SelectSpace = ParkingLotList.FirstOrDefault(x => x._space_code == ParkingManagement.ParkingLot);
            GuestType = ParkingManagement.GuestType;
            RoomNo = ParkingManagement.RoomNo;
            TelNo = ParkingManagement.TelNo;
            ParkingType = ParkingManagement.ParkingType;
            PointTime = ParkingManagement.PointTime;
            ParkingRate = ParkingManagement.ParkingRate;
            AutoEntryAccount = ParkingManagement.AutoEntryAccount;
            OrderNo = ParkingManagement.OrderNo;
            Name = ParkingManagement.Name;
            ParkingNo = ParkingManagement.ParkingNo;
            Id = ParkingManagement.Id;
        }


        /// <summary>
        /// Starts true; when it is true, a Save that produces a message or hits an exception also
        /// closes the parent window.
        /// </summary>
        bool isSave = true;//防止重复点击
        /// <summary>
        /// 保存信息
        /// </summary>
        public void Save()
        {

            //数据校验
            bool result = DataVerify();
            // DataVerify has already shown its own message, so Save just stops and leaves the
            // window open for correction.
            if (!result)
            {
                return;
            }
            bool op;

            // Read again here rather than cached, so the record is stamped with whichever user is
            // logged in when Save runs.
            string hotelCode = User.GetUser()._hotel_code;//酒店编码
            //保存停车场
            if (SelectSpace == null)
            {
                // Searches for a lot with this title in this hotel first, so typing an existing
                // lot's name reuses that lot instead of creating a duplicate.
                UserService.TWParkingLots spt = new UserService.TWParkingLots() { _space_title = ParkingLot, _hotel_code = hotelCode };
                ObservableCollection<UserService.TWParkingLots> splist = Model.ServiceConnect.UserConnect.SearchTWParkingLots(spt);//检验
                // A zero count means the title is new: the lot gets a code from the serial-number
                // service, is saved, and that code is written into the parking record.
                if (splist.Count <= 0)
                {
                    spt._space_code = ServiceConnect.SerialNoConnect.GetSerialNo(Common.Constants.TCC);
                    bool x = Model.ServiceConnect.UserConnect.SaveTWParkingLots(spt);
                    if (x)
                    {
                        //更正车位编号
                        ParkingManagement._parkingLot = spt._space_code;
                    }
                    else
                    {
                        // The parking record is not written when the new lot cannot be saved. This
                        // return happens outside the try block, so the window stays open.
                        Common.Event.CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "新停车场保存异常！" });
                        return;
                    }
                }
                else
                {
                    // When several lots share the title, the first one returned is used.
                    UserService.TWParkingLots ws = splist.FirstOrDefault();
                    ParkingManagement._parkingLot = ws._space_code;
                }
            }
            else
            {
                ParkingManagement._parkingLot = SelectSpace._space_code;
            }

            // These fields are written for both insert and update; the guest, parking-type and
            // room fields below are written only for inserts.
            ParkingManagement._hotelCode = hotelCode;
            ParkingManagement._name = Name;
            ParkingManagement._telNo = TelNo;
            ParkingManagement._operator = User.GetUser()._user_id;
            ParkingManagement._updateTime = NowDateTime;
            ParkingManagement._pointTime = PointTime;
            ParkingManagement._parkingRate = ParkingRate;
            ParkingManagement._carNo = CarNo;
            //保存停车信息
            if (!isEdit) //添加
            {
                //获取停车单号

                ParkingManagement._registerTime = NowDateTime;
                // The parking number comes from the serial-number service; after a successful
                // insert it is also the key used to fetch the new record's id.
                ParkingManagement._parkingNo = Model.ServiceConnect.SerialNoConnect.GetSerialNo(Constants.TCQ);
                ParkingManagement._guestType = GuestType;




                ParkingManagement._parkingType = ParkingType;
                ParkingManagement._autoEntryAccount = AutoEntryAccount;
                // Room, order, room code and archive number are copied only for in-house guests;
                // for walk-in guests (GuestType 1) they stay unset.
                if (GuestType == 0)
                {
                    ParkingManagement._roomNo = RoomNo;
                    ParkingManagement._orderNo = OrderNo;
                    ParkingManagement._roomCode = RoomCode;
                    ParkingManagement._archivesNo = ArchivesNo;
                }
            }
            else
            {
                // In edit mode the id tells UpdateParkingManagement which stored record to change.
                ParkingManagement.id = Id;
            }
            string msg = "";
            try
            {
                bool b = false;//操作是否成功标识
                bool operation = false;
                // Three save paths. In-house guests with automatic accounting on long-term parking
                // take the first; long-term parking without automatic accounting, or any walk-in
                // guest on long-term parking, takes the second; everything else, such as
                // ParkingType 0, takes the third. Example: GuestType 1, ParkingType 1 goes to the
                // second path. In edit mode every path calls UpdateParkingManagement.
                if (GuestType == 0 && AutoEntryAccount == 1 && ParkingType == 1)//保存自动录入账务的长期车记录
                {
                    if (isEdit)
                    {
                        op = Model.ServiceConnect.UserConnect.UpdateParkingManagement(ParkingManagement);
                        if (op)
                        {
                            msg = "修改成功";
                            b = true;
                        }
                        else
                        {
                            msg = "修改失败";
                        }
                    }
                    else
                    {
                        // The record and the account entry from SaveAutoInAccount go to the
                        // service together in one call.
                        op = Model.ServiceConnect.UserConnect.SaveParkingManagementByAutoInAccount(ParkingManagement, SaveAutoInAccount());
                        if (op)
                        {
                            msg = "保存成功";
                            b = true;
                        }
                        else
                        {
                            msg = "保存失败";
                        }
                    }
                }
                else if ((GuestType == 0 && AutoEntryAccount == 0 && ParkingType == 1) || (GuestType == 1 && ParkingType == 1))//保存不自动录入账务的长期车记录
                {
                    if (isEdit)
                    {
                        op = Model.ServiceConnect.UserConnect.UpdateParkingManagement(ParkingManagement);
                        if (op)
                        {
                            msg = "修改成功";
                            b = true;
                        }
                        else
                        {
                            msg = "修改失败";
                        }
                    }
                    else
                    {
                        // Opens a modal accounts window; the call does not return until the user
                        // closes it, and operation reports whether the window finished its work.
                        SaveNoneAutoInAccount(ParkingManagement, ref operation);
                        if (operation)
                        {
                            msg = "保存成功";
                            b = true;
                        }
                        else
                        {
                            // Left empty on failure so that no message is shown and the window is
                            // not closed after the user backs out of the accounts window.
                            msg = "";
                        }
                    }
                }
                else//保存临时车记录
                {
                    if (isEdit)
                    {
                        op = Model.ServiceConnect.UserConnect.UpdateParkingManagement(ParkingManagement);
                        if (op)
                        {
                            msg = "修改成功";
                            b = true;
                        }
                        else
                        {
                            msg = "修改失败";
                        }
                    }
                    else
                    {
                        op = Model.ServiceConnect.UserConnect.SaveParkingManagement(ParkingManagement);
                        if (op)
                        {
                            msg = "保存成功";
                            b = true;
                        }
                        else
                        {
                            msg = "保存失败";
                        }
                    }
                }
                // Only a successful insert or update reaches the id lookup and ticket printing.
                if (b)
                {
                    //判断是不是添加
                    if (!isEdit)
                    {
                        //获得最新插入保存成功的表的id
                        Id = Model.ServiceConnect.UserConnect.SearchParkingManagement(new UserService.TUParkingManagement() { _parkingNo = ParkingManagement._parkingNo }).FirstOrDefault().id;
                        // Copied into the record because the print query below reads
                        // ParkingManagement.id, not Id.
                        ParkingManagement.id = Id;
                    }
                    //保存成功弹出单据
                    if (Id.HasValue)
                    {
                        // The ticket data is fetched by record id, hotel code and order number;
                        // the final argument 1 is passed through unchanged to the print service.
                        HotelService.ParkingTicketPrintModelS printmodel = Model.ServiceConnect.HotelConnect.GetParkingTicketDataSource(ParkingManagement.id.Value.ToString(), User.GetUser()._hotel_code, ParkingManagement._orderNo, 1);
                        CommonPrintNew.Print(printmodel, null);
                    }
                }
                // An empty msg, which only the cancelled accounts window produces, skips both the
                // notice and the window close.
                if (!string.IsNullOrEmpty(msg))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = msg });
                    if (isSave)
                        Messenger.Default.Send<string, CarRegistration>("CloseCarRegistration");//父窗口关闭 
                }
            }
            catch (Exception ex)
            {
                // Catches failures from any service call, the id lookup or printing; the message
                // shown tells the user only whether an edit or a save failed.
                log.Error(ex.Message, ex);
                if (isEdit)
                {
                    msg = "修改异常";
                }
                else
                {
                    msg = "保存异常";
                }
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = msg });
                if (isSave)
                    Messenger.Default.Send<string, CarRegistration>("CloseCarRegistration");//父窗口关闭 
            }
        }



        /// <summary>
        /// 保存数据验证
        /// </summary>
        /// <returns></returns>
        private bool DataVerify()
        {

            // Checks run in a fixed order and stop at the first failure, showing one message at a
            // time. The plate must be non-empty before ValidateCarNo and ValidateCarExsit use it.
            bool op = true;
            if (string.IsNullOrWhiteSpace(CarNo))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "车牌号不能为空" });
                op = false;
            }
            else if (!ValidateCarNo(CarNo))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "车牌号格式不正确" });
                op = false;
            }
            else if (ValidateCarExsit())
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "当前停车场已存在该车牌车辆" });
                op = false;
            }
            else if (string.IsNullOrWhiteSpace(ParkingLot))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "停车场不能为空" });
                op = false;
            }
            else if (GuestType == 0 && string.IsNullOrWhiteSpace(RoomNo))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "房间号不能为空" });
                op = false;
            }
            else if (GuestType == 0 && string.IsNullOrWhiteSpace(OrderNo))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "订单号不能为空" });
                op = false;
            }
            else if (string.IsNullOrWhiteSpace(Name))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "客人姓名不能为空" });
                op = false;
            }
            else if (string.IsNullOrWhiteSpace(TelNo))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "电话号码不能为空" });
                op = false;
            }
            else if (!ValidateTelNo(TelNo))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "电话号码格式不正确" });
                op = false;
            }

            else if (PointTime == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "到点时间不能为空" });
                op = false;
            }
            else if (DateTime.Now > PointTime)
            {
                if (!isEdit)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "到点时间不能小于当前时间" });
                    op = false;
                }
            }
            else if (ParkingType == 1)
            {
                if (PointTime == null)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "到点时间不能为空" });
                    op = false;
                }
                else if (ParkingRate == null)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "停车费不能为空" });
                    op = false;
                }
                else if (ParkingRate.Value == 0.00M)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "停车费不能为0" });
                    op = false;
                }

            }
            return op;
        }


        /// <summary>
        /// 保存自动录入账务
        /// </summary>
        public HotelService.THAccounts SaveAutoInAccount()
        {
            // Builds one account line charging ParkingRate to the guest's order and room, with the
            // current shift number and the user's id. PointTime.Value is safe here only because
            // DataVerify has already rejected a null PointTime.
            HotelService.THAccounts AccountsModel = new HotelService.THAccounts()
            {
                _no = OrderNo,
                _room_code = RoomCode,
                _room_no = RoomNo,
                _money = ParkingRate,
                _class_no = Model.ServiceConnect.HotelConnect.SearchHShiftNo(),//班次
                _archives_no = ArchivesNo,
                _creater = User.GetUser()._user_id,
                _business_detail = NowDateTime.ToString("yy/MM/dd HH:mm:ss") + "-" + PointTime.Value.ToString("yy/MM/dd HH:mm:ss") + "停车费",
                _business_type = Constants.YYXM_SR_XF_QT,
                _consume_time = NowDateTime,
                _num = 1,
                _create_time = NowDateTime,
                _remark = "停车费",
            };
            // Save passes this model, with the parking record, to
            // SaveParkingManagementByAutoInAccount; this method itself writes nothing.
            return AccountsModel;
        }

        /// <summary>
        /// 保存非自动录入账务
        /// </summary>
        public string SaveNoneAutoInAccount(UserService.TUParkingManagement pm, ref bool operation)
        {
            // Read once so the account line and the accounts window use the same shift number.
            string classno = Model.ServiceConnect.HotelConnect.SearchHShiftNo();//班次 
            ObservableCollection<Accounts> AccountList = new ObservableCollection<Accounts>();//专账账务list

            string hotelCode = User.GetUser()._hotel_code;
            // A single line describing the parking fee. Codes are built by appending fixed
            // suffixes to the hotel code; for a hotel code of "H01", GoodCode becomes "H01000002".
            // The ?? operator binds more loosely than *, so the money is the rate, or 0 when the
            // rate is null. Math.Round on a decimal rounds half to even, so 12.345 becomes 12.34.
            AccountList.Insert(0, new Accounts()
            {
                _num = 1,
                _no = pm._orderNo,
                GoodCode = hotelCode + "000002", //服务代码停车费
                GoodTitle = "停车费",
                _business_detail = "停车费",
                _business_type = Constants.YYXM_SR_XF_QT,
                _class_no = classno,
                _money = Math.Round((0 + (pm._parkingRate ?? 0 * 1)), 2),
                _payment_method = hotelCode + "000002", //付款方式停车费
                _creater = User.GetUser()._user_id,
                BusinessName = "其他商品消费",//账务类型为其他消费时显示名称
                PayName = "停车费",//账务类型为切换专账时显示名称
                UserName = User.GetUser()._name,
                _warehousecode = hotelCode + "000001" //库存代码

            });
            // A fresh order with nothing received; the null checks make Zsk and Zxf start at 0
            // before Zxf is overwritten with the fee.
            UserModels.AccountsOrder order = new UserModels.AccountsOrder();//账务
            if (order.Zsk == null)
            {
                order.Zsk = 0;
            }

            if (order.Zxf == null)
            {
                order.Zxf = 0;
            }
            order.Zxf = AccountList[0]._money;
            // Balance is received minus consumed minus Totalys, each null treated as 0. With Zsk
            // 0, a fee of 20 and a null Totalys, Ye is -20.
            order.Ye = Math.Round((order.Zsk ?? 0) - (order.Zxf ?? 0) - (order.Totalys ?? 0), 2);
            order._room_no = pm._roomNo;
            order._name = pm._name;
            UserModels.OrderRelaModel orderRelaModel = new UserModels.OrderRelaModel();
            // The window receives orderRelaModel by reference, so the order number it fills in is
            // visible after ShowDialog returns. The record is converted with Exchange because the
            // window takes the HotelService model.
            TemporaryWindow accountsProcessTW = new TemporaryWindow(ref orderRelaModel, AccountList, order, Exchange(pm));//弹出账务窗口
            accountsProcessTW.ShowDialog();
            // Copied out only after the dialog has closed, so it reflects how the user finished
            // the accounts window.
            operation = accountsProcessTW.operation;
            return orderRelaModel._order_no;
        }

        /// <summary>
        /// 检验车牌号是否正存在——当未离开，并且新的登记时间早于离开时间
        /// </summary>
        /// <returns></returns>
        public bool ValidateCarExsit()
        {
            // An edit that keeps the original plate skips the check. For new records CarNoForEdit
            // is null, and DataVerify has already rejected an empty CarNo, so the check always
            // runs.
            if (CarNo == CarNoForEdit)//如果是编辑则不验证
            {
                return false;
            }
            bool Exsit = false;
            // Searches by hotel and plate and inspects only the first matching record. The car
            // counts as still parked when that record's PointTime has not yet passed.
            UserService.TUParkingManagement park = Model.ServiceConnect.UserConnect.SearchParkingManagement(new UserService.TUParkingManagement() { _hotelCode = User.GetUser()._hotel_code, _carNo = CarNo }).FirstOrDefault();
            if (park != null)
            {
                if (DateTime.Now <= park._pointTime.Value)
                {
                    Exsit = true;
                }
            }
            return Exsit;
        }

        /// <summary>
        /// 车牌号正则验证
        /// </summary>
        /// <returns></returns>
        public bool ValidateCarNo(string carno)
        {
            // Lengths other than 7 or 8 characters fail without running a regex. For example, a
            // 6-character plate returns false.
            bool result = false;
            // A 7-character plate: the first character is a region character or a letter, the
            // second is a letter, the next four are letters or digits, and the last is a letter, a
            // digit or one of the listed suffix characters. An 8-character new-energy plate has the
            // same two leading characters, then five digits and D or F, or D or F, a letter or
            // digit and four digits.
            if (carno.Length == 7)
            {
                string regexCarNo = @"^[京津沪渝冀豫云辽黑湘皖鲁新苏浙赣鄂桂甘晋蒙陕吉闽贵粤青藏川宁琼使领A-Z]{1}[A-Z]{1}[A-Z0-9]{4}[A-Z0-9挂学警港澳]{1}$";
                result = Regex.IsMatch(carno, regexCarNo);
            }
            else if (carno.Length == 8)
            {
                string regexCarNo = @"^[京津沪渝冀豫云辽黑湘皖鲁新苏浙赣鄂桂甘晋蒙陕吉闽贵粤青藏川宁琼使领A-Z]{1}[A-Z]{1}(([0-9]{5}[DF])|([DF][A-HJ-NP-Z0-9][0-9]{4}))$";
                result = Regex.IsMatch(carno, regexCarNo);
            }
            return result;
        }

        /// <summary>
        /// 电话号正则验证
        /// </summary>
        /// <param name="telno"></param>
        /// <returns></returns>
        public bool ValidateTelNo(string telno)
        {
            // Accepts exactly 11 digits starting with 1 followed by 3, 4, 5, 7 or 8. For example,
            // 13800000000 passes, while a number starting 16, a number with a leading 0 or a
            // landline number fails.
            string regexTelNo = @"^1[34578]\d{9}$";
            return Regex.IsMatch(telno, regexTelNo);
        }
        /// <summary>
        /// 当住客选择列表时，更改信息
        /// </summary>
        public void ChangedGuest()
        {
            // Copies the chosen guest's details over the form. RoomCode and ArchivesNo have no
            // input of their own and are set only here, then saved for in-house guests.
            if (SelectGuest != null)
            {
                RoomNo = SelectGuest.RoomNo;
                TelNo = SelectGuest.TelNo;
                OrderNo = SelectGuest.OrderNo;
                Name = SelectGuest.Name;
                RoomCode = SelectGuest.RoomCode;
                ArchivesNo = SelectGuest.ArchivesNo;
            }
        }
        /// <summary>
        /// UserService 停车模型转 HotelService 停车模型
        /// </summary>
        /// <param name="pm"></param>
        /// <returns></returns>
        public static HotelService.TUParkingManagement Exchange(UserService.TUParkingManagement pm)
        {
            // A field-by-field copy, needed because the accounts window takes the HotelService
            // type while this view model works with the UserService type. Fields not listed here
            // are not carried across.
            return new HotelService.TUParkingManagement()
            {
                _archivesNo = pm._archivesNo,
                _autoEntryAccount = pm._autoEntryAccount,
                _carNo = pm._carNo,
                _guestType = pm._guestType,
                _hotelCode = pm._hotelCode,
                _name = pm._name,
                _operator = pm._operator,
                _orderNo = pm._orderNo,
                _parkingLot = pm._parkingLot,
                _parkingNo = pm._parkingNo,
                _parkingRate = pm._parkingRate,
                _parkingType = pm._parkingType,
                _pointTime = pm._pointTime,
                _registerTime = pm._registerTime,
                _roomCode = pm._roomCode,
                _roomNo = pm._roomNo,
                _shiftno = pm._shiftno,
                _spacetitle = pm._spacetitle,
                _telNo = pm._telNo,
                _updateTime = pm._updateTime,
                _validdate1 = pm._validdate1,
                _validdate2 = pm._validdate2,
                id = pm.id
            };
        }
    }

}
