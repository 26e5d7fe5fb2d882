/*
 * Drives a parking-renewal form for a car. Both constructors run Init, which sets defaults and
 * loads the hotel's parking spaces; the second constructor then copies an existing parking record
 * into the bound properties. Save validates the input with DataVerify, resolves a parking-space
 * code, copies the form values into the shared ParkingManagement record, and chooses one of three
 * save paths from GuestType, AutoEntryAccount and ParkingType. After a successful save it reloads
 * the record by parking number to get its id and prints a ticket. When the result message is
 * non-empty it shows the message and sends the close message through Messenger.
 */
using System;
using System.Linq;
using System.Windows.Input;
using System.Collections.ObjectModel;
using Common;
using Model.UserModels;
using Model.UserService;
using THAccounts = Model.HotelService.THAccounts;
using Model.ServiceConnect;
using Common.Command;
using GalaSoft.MvvmLight.Messaging;
using CheckIn.ChildWindow;
using Common.Event;
using PrintDocument;
using System.Windows;
using Reception.AccountsProcessView;
using Model.HotelModels;
namespace CheckIn.ViewModel
{
    /// <summary>
    /// 车辆登记续费ViewModel
    /// </summary>
    public class CarRenewalVM : Common.ViewModelBase.BaseViewModel
    {
        #region 命令
        /// <summary>
        /// Created on first read of ConfirmCommand and reused on every later read, so the view
        /// always binds to the same instance.
        /// </summary>
        private RelayCommand _confirmCommand;
        /// <summary>
        /// 保存
        /// </summary>
        public ICommand ConfirmCommand
        {
            get
            {
                return _confirmCommand ?? (_confirmCommand = new RelayCommand(
                    _ =>
                    {
                        _ConfirmCom();
                    }));
            }
        }
        /// <summary>
        /// The command callback only runs Save; validation and all messages happen inside Save.
        /// </summary>
        private void _ConfirmCom()
        {
            Save();
        }
        private RelayCommand _cancelCommand;

        /// <summary>
        /// 取消录入
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand ?? (_cancelCommand = new RelayCommand(
                    _ =>
                    {
                        _CancelCom();
                    }));
            }
        }
        private void _CancelCom()
        {
            // Delivers the string only to recipients of type CarRenewal that registered for string
            // messages. Save sends the same token after showing a non-empty result.
            Messenger.Default.Send<string, CarRenewal>("CloseCarRenewal");
        }
        #endregion


        /// <summary>
        /// 停车信息
        /// </summary>
        public TUParkingManagement ParkingManagement
        {
            // This record starts as a new instance from the field initializer. Save overwrites its
            // fields from the form, and SaveNoneAutoInAccount and Exchange then read it.
            get { return _parkingManagement; }
            set 
            { 
                _parkingManagement = value;
                RaisePropertyChanged("ParkingManagement");
            }
        }



        /// <summary>
        /// 车牌号
        /// </summary>
        public string CarNo
        {
            get { return _CarNo; }
            set { _CarNo = value; RaisePropertyChanged("CarNo"); }
        }

        /// <summary>
        /// 停车场地列表
        /// </summary>
        public ObservableCollection<TWParkingLots> ParkingLotList
        {
            get 
            {
                // Created lazily so a binding never sees null before Init replaces the collection
                // with the lot search result.
                return _ParkingLotList??(_ParkingLotList = new ObservableCollection<TWParkingLots>()); 
            }
            set { _ParkingLotList = value; RaisePropertyChanged("ParkingLotList"); }
        }

        /// <summary>
        /// 房客类型
        /// </summary>
        public int? GuestType
        {
            // 0 is the room-guest case. Save copies RoomNo, RoomCode and ArchivesNo into the
            // record only when the value is 0, and the auto-entry path also requires 0.
            get { return _GuestType; }
            set { _GuestType = value; RaisePropertyChanged("GuestType"); }
        }

        /// <summary>
        /// 停车类型
        /// </summary>
        public int? ParkingType
        {
            get { return _ParkingType; }
            set { _ParkingType = value; RaisePropertyChanged("ParkingType"); }
        }

        /// <summary>
        /// 房间号
        /// </summary>
        public string RoomNo
        {
            get { return _RoomNo; }
            set { _RoomNo = value; RaisePropertyChanged("RoomNo"); }
        }

        /// <summary>
        /// 客户订单号
        /// </summary>
        public string OrderNo
        {
            get { return _OrderNo; }
            set { _OrderNo = value; RaisePropertyChanged("OrderNo"); }
        }
        /// <summary>
        /// 客户姓名
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; ;RaisePropertyChanged("Name"); }
        }

        /// <summary>
        /// 联系电话
        /// </summary>
        public string TelNo
        {
            get { return _TelNo; }
            set { _TelNo = value; RaisePropertyChanged("TelNo"); }
        }
        /// <summary>
        /// 到点时间
        /// </summary>
        public DateTime? PointTime
        {
            // Holds the previous point time taken from the record being renewed. Save does not
            // write it; it is only compared against RenewTime in DataVerify.
            get { return _PointTime; }
            set { _PointTime = value; RaisePropertyChanged("PointTime"); }
        }
        /// <summary>
        /// 停车费
        /// </summary>
        public decimal? ParkingRate
        {
            // DataVerify rejects null, and it rejects 0.00 only when ParkingType is 1.
            // SaveAutoInAccount and SaveNoneAutoInAccount both use this value as the charged
            // amount.
            get { return _ParkingRate; }
            set { _ParkingRate = value; RaisePropertyChanged("ParkingRate"); }
        }
        /// <summary>
        /// 房账是否入账
        /// 0不入账
        /// 1入账
        /// </summary>
        public int? AutoEntryAccount
        {
            // Save compares it with 1 to choose the automatic room-account path and with 0 to
            // choose the settlement window.
            get { return _AutoEntryAccount; }
            set { _AutoEntryAccount = value; RaisePropertyChanged("AutoEntryAccount"); }
        }

        /// <summary>
        /// 停车场车位
        /// </summary>
        public ObservableCollection<TUParkingManagement> ParkingList
        {
            get 
            { 
                if (_parkingList == null)
                {
                    _parkingList = new ObservableCollection<TUParkingManagement>();
                }
                return _parkingList; 
            }
            set { _parkingList = value; RaisePropertyChanged("ParkingList"); }
        }

        /// <summary>
        /// 续费时间
        /// </summary>
        public DateTime? RenewTime
        {
            // Saved as the record's new _pointTime. DataVerify requires it to be set and later
            // than PointTime, which lets SaveAutoInAccount read .Value.
            get { return _RenewTime; }
            set { _RenewTime = value; RaisePropertyChanged("RenewTime"); }
        }

        /// <summary>
        /// 选择的车位
        /// </summary>
        public TWParkingLots SelectSpace
        {
            // Null means no listed space matched. Save then looks up or creates a space by the
            // typed ParkingLot title.
            get { return _SelectSpace; }
            set { _SelectSpace = value; RaisePropertyChanged("SelectSpace"); }
        }

        /// <summary>
        /// 选择的客户信息
        /// </summary>
        public LivingGuest SelectGuest
        {
            get 
            {
                // Because the getter creates an empty LivingGuest when none is set, it never
                // returns null.
                return _selectGuest ?? (_selectGuest = new LivingGuest()); 
            }
            set { _selectGuest = value; RaisePropertyChanged("SelectGuest"); }
        }

        /// <summary>
        /// 停车场车位
        /// </summary>
        public string ParkingLot
        {
            get { return _ParkingLot; }
            set { _ParkingLot = value; RaisePropertyChanged("ParkingLot"); }
        }
        /// <summary>
        /// 档案号
        /// </summary>
        public string ArchivesNo
        {
            get { return _archivesNo; }
            set { _archivesNo = value; RaisePropertyChanged("ArchivesNo"); }
        }
        /// <summary>
        /// 当前时间
        /// </summary>
        public DateTime NowDateTime 
        {
            // Set once from DateTime.Now when the view model is constructed. The update time,
            // register time and accounting text in Save therefore reflect when the form was
            // opened, unless it is reassigned.
            get { return nowdatetime; }
            set { nowdatetime = value; RaisePropertyChanged("NowDateTime"); }
        }
        
        /// <summary>
        /// 房间code
        /// </summary>
        public string RoomCode
        {
            get { return _RoomCode; }
            set { _RoomCode = value; RaisePropertyChanged("RoomCode"); }
        }
        /// <summary>
        /// 停车版本Id
        /// </summary>
        public string ParkingNo
        {
            // After a successful save, this number is the key used to look the stored record back
            // up and obtain its id.
            get { return _ParkingNo; }
            set { _ParkingNo = value; RaisePropertyChanged("ParkingNo"); }
        }

        /// <summary>
        /// 停车记录Id
        /// </summary>
        public long? Id
        {
            // Filled from the reloaded record after a successful save, then copied into
            // ParkingManagement.id for printing.
            get { return _Id; }
            set { _Id = value; RaisePropertyChanged("Id"); }
        }

        #region Method
        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // Defaults to guest type 0, parking type 0 and automatic entry 1, then loads the
            // spaces filtered by the current user's hotel code. It must run before
            // InitParkingManagement, because that method searches ParkingLotList.
            string hotelcode = User.GetUser()._hotel_code;
            GuestType = 0;
            ParkingType = 0;
            AutoEntryAccount = 1;
            ParkingLotList = UserConnect.SearchTWParkingLots(new TWParkingLots { _hotel_code = hotelcode });
        }
        #endregion Method
        


        #region private
        private string _CarNo;
        private ObservableCollection<TWParkingLots> _ParkingLotList;
        private int? _GuestType;
        private string _RoomNo;
        private string _OrderNo;
        private string _Name;
        private string _TelNo;
        private DateTime? _PointTime;
        private decimal? _ParkingRate;
        private int? _AutoEntryAccount;
        private ObservableCollection<TUParkingManagement> _parkingList;
        private DateTime? _RenewTime;
        private TWParkingLots _SelectSpace;
        private LivingGuest _selectGuest;
        private string _ParkingLot;
        private string _archivesNo;
        private string _RoomCode;
        private string _ParkingNo;
        private int? _ParkingType;
        private long? _Id;
        private TUParkingManagement _parkingManagement = new TUParkingManagement();
        private log4net.ILog log = log4net.LogManager.GetLogger(typeof(CarRegistrationVM));
        private bool isSave = true;
        /// <summary>
        /// Captured at construction time, so all timestamps in one Save share a single value.
        /// </summary>
        private DateTime nowdatetime = DateTime.Now;
        #endregion private

        #region Constructor
        public CarRenewalVM()
        {
            Init();
        }

        /// <summary>
        /// 续费传进来的
        /// </summary>
        /// <param name="ParkingManagement"></param>
        public CarRenewalVM(CarParkingManagement ParkingManagement)
        {
            // Init has to come first so that the space lookup in InitParkingManagement searches a
            // loaded list and so the record's values overwrite the defaults.
            Init();
            InitParkingManagement(ParkingManagement);
        }
        #endregion Constructor
        
        /// <summary>
        /// 初始化车辆管理
        /// </summary>
        /// <param name="ParkingManagement"></param>
        private void InitParkingManagement(CarParkingManagement ParkingManagement)
        {
            CarNo = ParkingManagement.CarNo;
            // Matches the record's ParkingLot against each space's _space_code. If nothing
            // matches, SelectSpace stays null and Save falls back to the title lookup.
            SelectSpace = ParkingLotList.FirstOrDefault(x => x._space_code == ParkingManagement.ParkingLot);
            GuestType = ParkingManagement.GuestType;
            RoomNo = ParkingManagement.RoomNo;
            TelNo = ParkingManagement.TelNo;
            // PointTime receives the old expiry. RenewTime is left unset, so the user must enter
            // it before DataVerify passes.
            PointTime = ParkingManagement.PointTime;
            AutoEntryAccount = ParkingManagement.AutoEntryAccount;
            OrderNo = ParkingManagement.OrderNo;
            Name = ParkingManagement.Name;
            ParkingNo = ParkingManagement.ParkingNo;
            ParkingType = ParkingManagement.ParkingType;
            ArchivesNo = ParkingManagement.ArchivesNo;
            RoomCode = ParkingManagement.RoomCode;
        }

        /// <summary>
        /// 保存车辆登记信
        /// </summary>
        public void Save()
        {
            // DataVerify has already shown its own message when it returns false, so Save simply
            // stops here.
            bool data = DataVerify();
            if (data == false)
            {
                return;
            }
            //判断车位是否存在，没有则新增
            if (SelectSpace == null)
            {
                // The query object carries only the title typed into ParkingLot. An empty result
                // means a new space is created under that title.
                TWParkingLots twpark = new TWParkingLots();
                twpark._space_title = ParkingLot;
                ObservableCollection<TWParkingLots> list = UserConnect.SearchTWParkingLots(twpark);
                if (list.Count <= 0)
                {
                    // The new space code comes from the serial-number generator keyed by
                    // Common.Constants.TCC. The record takes this code only when SaveTWParkingLots
                    // reports success.
                    twpark._space_code = Model.WareHouseConnect.GetSerialNo(Common.Constants.TCC);
                    bool result = UserConnect.SaveTWParkingLots(twpark);
                    if (result)
                    {
                        ParkingManagement._parkingLot = twpark._space_code;
                    }
                    else
                    {
                        CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                        handler(null, new EventHandlerArgs { Message = "新停车场保存异常！" });
                        return;
                    }
                }
                else
                {
                    // When several spaces share the title, the first one returned is used.
                    TWParkingLots item = list.FirstOrDefault();
                    ParkingManagement._parkingLot = item._space_code;
                }
            }
            else
            {
                ParkingManagement._parkingLot = SelectSpace._space_code;
            }
            string hotelcode = User.GetUser()._hotel_code;
            ParkingManagement._hotelCode = hotelcode;
            ParkingManagement._operator = User.GetUser()._user_id;
            // The update time and register time are both set to the form's NowDateTime, so they
            // are equal on each save.
            ParkingManagement._updateTime = NowDateTime;
            ParkingManagement._parkingRate = ParkingRate;
            ParkingManagement._parkingNo = ParkingNo;
            ParkingManagement._name = Name;
            ParkingManagement._registerTime = NowDateTime;
            ParkingManagement._guestType = GuestType;
            ParkingManagement._parkingType = ParkingType;
            ParkingManagement._autoEntryAccount = AutoEntryAccount;
            ParkingManagement._carNo = CarNo;
            ParkingManagement._telNo = TelNo;
            // RenewTime, not PointTime, becomes the record's point time; this is where the renewal
            // extends the expiry.
            ParkingManagement._pointTime = RenewTime;
            ParkingManagement._orderNo = OrderNo;
            // For any other guest type the room fields are not written here and keep whatever
            // ParkingManagement already held.
            if (GuestType == 0)
            {
                ParkingManagement._roomNo = RoomNo;
                ParkingManagement._roomCode = RoomCode;
                ParkingManagement._archivesNo = ArchivesNo;
            }
            {
                string desc = string.Empty;
                try
                {
                    bool IsSuccess = false;
                    bool operation = false;
                    // Example: GuestType 0, AutoEntryAccount 1 and ParkingType 1 take this path.
                    // The order is looked up by OrderNo and hotel code, and only a found order
                    // leads to the combined save of the parking record and the account entry.
                    if (GuestType == 0 && AutoEntryAccount == 1 && ParkingType == 1)
                    {
                        //如果入住类型是房客，并且需要自动入账，并且停车类型为包月
                        ObservableCollection<TUOrder> orderList = UserConnect.SearchUOrder(new TUOrder()
                            {
                                _order_no = OrderNo,
                                _hotelcode = hotelcode
                            }
                        );
                        if (orderList.Count <= 0)
                        {
                            // An empty order search saves nothing. The message is still shown and
                            // the window is closed.
                            desc = "房间已经退房";
                        }
                        else
                        {
                            // SaveAutoInAccount builds the account entry from the current
                            // properties. Both objects go to one service call, whose single
                            // boolean decides success.
                            bool result = UserConnect.SaveParkingManagementByAutoInAccount(ParkingManagement,SaveAutoInAccount());
                            if(result)
                            {
                                desc = "续费成功";
                                IsSuccess = true;
                            }
                            else{
                                desc = "添加续费账务失败";
                            }
                        }
                    }
                    else if (GuestType == 0 && AutoEntryAccount == 0 && ParkingType == 1 || GuestType == 1 && ParkingType == 1)
                    {
                        // operation is set from the settlement window's result. It stays false if
                        // that window reports no operation.
                        SaveNoneAutoInAccount(ParkingManagement, ref operation);
                        if (operation)
                        {
                            desc = "续费成功";
                            IsSuccess = true;
                        }
                        else
                        {
                            // An empty desc suppresses both the message and the close, so the form
                            // stays open for another attempt.
                            desc = "";
                        }
                    }
                    else
                    {
                        bool result = UserConnect.SaveParkingManagement(ParkingManagement);
                        if (result)
                        {
                            desc = "续费成功";
                            IsSuccess = true;
                        }
                        else
                        {
                            desc = "";
                        }
                    }
                     
                    if (IsSuccess)
                    { 
                        // The record is reloaded by parking number to obtain its stored id. When
                        // several records match, the first one returned is used.
                        var pm = UserConnect.SearchParkingManagement(new TUParkingManagement { _parkingNo = ParkingManagement._parkingNo }).FirstOrDefault();
                        this.Id = pm.id;
                        ParkingManagement.id = this.Id;
                        if (this.Id != null)
                        { 
                            // The print data is requested with the id as a string, the hotel code,
                            // the order number and the argument 1, and is then sent straight to
                            // CommonPrintNew.Print.
                            Model.HotelService.ParkingTicketPrintModelS Print = HotelConnect.GetParkingTicketDataSource(ParkingManagement.id.Value.ToString(), User.GetUser()._hotel_code, ParkingManagement._orderNo, 1);
                            CommonPrintNew.Print(Print);
                        }
                       
                    }
                    // Failure texts with content, such as the checked-out and account-failure
                    // messages, also close the window. Only empty results keep it open.
                    if (!string.IsNullOrEmpty(desc))
                    {
                        CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                        handler(null, new EventHandlerArgs { Message = desc });
                        Messenger.Default.Send<string, CarRenewal>("CloseCarRenewal");
                    }
                }
                catch (Exception e)
                {
                    // Any exception thrown anywhere in the save paths is logged with its stack and
                    // reported with one generic message, and the window stays open.
                    log.Error(e.Message, e);
                    CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                    handler(null, new EventHandlerArgs { Message = "续费异常" });
                }
            }
        }

        /// <summary>
        /// 检查数据
        /// </summary>
        /// <returns></returns>
        private bool DataVerify()
        {
            // The checks run in order and only the first failure shows a message. Example:
            // RenewTime is set, ParkingRate is 0.00 and ParkingType is 1, so the first three
            // checks pass and the monthly check reports that the fee cannot be zero.
            bool result = true;
           
            if (RenewTime == null)
            {
                CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                handler(null, new EventHandlerArgs { Message = "续费时间不能为空" });
                result = false;
            }
            else if (ParkingRate == null)
            {
                CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                handler(null, new EventHandlerArgs { Message = "停车费不能为空" });
                result = false;
            }
            else if (RenewTime <= PointTime)
            {
                CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                handler(null, new EventHandlerArgs { Message = "续费时间不能小于等于上一次到点时间" });
                result = false;
            }
            else
            {
                // A zero fee is accepted when ParkingType is not 1.
                if (ParkingType == 1)
                {
                    if (ParkingRate.Value == 0.00m)
                    {
                        CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                        handler(null, new EventHandlerArgs { Message = "停车费不能为0" });
                        result = false;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 选择客户后初始化数据
        /// </summary>
        public void ChangedGuest()
        {
            // Copies the chosen guest's room, contact, order and archive fields into the bound
            // properties. Save later writes them into the record only for guest type 0.
            if (SelectGuest != null)
            {
                RoomNo = SelectGuest.RoomNo;
                TelNo = SelectGuest.TelNo;
                OrderNo = SelectGuest.OrderNo;
                Name = SelectGuest.Name;
                ArchivesNo = SelectGuest.ArchivesNo;
                RoomCode = SelectGuest.RoomCode;
            }
        }

        /// <summary>
        /// 生成入账实体
        /// </summary>
        /// <returns></returns>
        public THAccounts SaveAutoInAccount()
        {
            // The current shift number is fetched on each call and stored as the entry's class
            // number.
            string shiftno=  HotelConnect.SearchHShiftNo();
            THAccounts _account = new THAccounts()
            {
                _no = OrderNo,
                _room_code = this.RoomCode,
                _room_no = this.RoomNo,
                _money = ParkingRate,
                _class_no = shiftno,
                _archives_no = this.ArchivesNo,
                _creater = User.GetUser()._user_id,
                _business_detail = NowDateTime.ToString("yy/MM/dd HH:mm:ss") + "-" + RenewTime.Value.ToString("yy/MM/dd HH:mm:ss") + "停车费(续费)",
                _business_type = Common.Constants.YYXM_SR_XF_QT,
                _consume_time=NowDateTime,
                _create_time=NowDateTime, 
                _num=1,
            };
            return _account;
        }
       
        /// <summary>
        /// 第一次打开结算界面用于添加停车费信息
        /// </summary>
        /// <returns></returns>
        public string  SaveNoneAutoInAccount(TUParkingManagement pm, ref bool operation)
        {
            // Builds a single parking-fee line, opens the settlement window modally, reports its
            // result through operation, and returns the order number from the order object the
            // window received by ref.
            string shiftno = HotelConnect.SearchHShiftNo();
            ObservableCollection<Accounts> list = new ObservableCollection<Accounts>();
            string hc = User.GetUser()._hotel_code;
           
            // The goods, payment and warehouse codes are all formed by appending fixed suffixes to
            // the current hotel code.
            list.Insert(0, new Accounts()
            {
                Price = pm._parkingRate,
                _num = 1,
                _no = pm._orderNo,
                GoodCode = hc + "000002",
                GoodTitle = "停车费",
                _business_detail = "停车费(续费)",
                _business_type = Common.Constants.YYXM_SR_XF_QT,
                _class_no = shiftno,
                _money = Math.Round((pm._parkingRate * 1)??0,2),
                _payment_method = hc + "000002",
                _creater = User.GetUser()._user_id,
                BusinessName = "其他商品消费",
                PayName = "停车费",
                UserName = User.GetUser()._name,
                _warehousecode = hc + "000001"
            });
            var accm = new AccountsOrder();
            // The new totals object gets zero defaults so that the balance arithmetic below does
            // not propagate null.
            if (accm.Zsk == null)
            { accm.Zsk = 0m; }
            if (accm.Zxf == null)
            { accm.Zxf = 0m; }
            accm.Zxf =list[0]._money;
            // Balance is received minus consumed minus Totalys, with null read as 0. When received
            // and Totalys start empty, a fee of 80 gives a balance of -80.00.
            accm.Ye = Math.Round(((accm.Zsk??0m) - (accm.Zxf??0m)-(accm.Totalys??0m)),2);
            OrderRelaModel order = new OrderRelaModel();
            // Exchange converts the record into the hotel-service type the window expects, while
            // order is passed by ref so the window can fill or replace it.
            Reception.AccountsProcessView.TemporaryWindow win = new Reception.AccountsProcessView.TemporaryWindow(ref order, list, accm, Exchange(pm));
            win.ShowDialog();
            // Must be read after ShowDialog returns, because the window sets its result while it
            // is open.
            operation = win.operation;
            return order._order_no;
        }

        /// <summary>
        /// model's Exchange
        /// </summary>
        /// <param name="pm"></param>
        /// <returns></returns>
        static public Model.HotelService.TUParkingManagement Exchange(Model.UserService.TUParkingManagement pm)
        {
            // Builds a new hotel-service record and copies each listed field by name from the
            // user-service record passed in.
            return new Model.HotelService.TUParkingManagement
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
