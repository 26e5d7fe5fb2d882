/*
 * Runs the room-status board. It loads every room from the room service, groups the rooms into
 * building-and-floor sections, and gives each room tile its status tags, button states and
 * permission limits. It keeps a full copy of the board beside the copy that is shown, which may be
 * filtered. A full load goes through Refresh, which raises IsBusy so that a BackgroundWorker runs
 * Refresh_Implement. Partial updates arrive as string notifications carrying room codes, which
 * RefreshRoomList reloads under fwLockObj and writes into both copies. After either path,
 * InitializeCondition recounts the rooms on another thread and rebuilds the filter lists that
 * CheckConditionHandle and CheckRoomStateHandle read when they rebuild RoomStateList from
 * LatestAllRoomStateList.
 */
namespace RoomManager.ViewModel
{
    using Common;
    using Common.Control;
    using Common.Event;
    using Common.ViewModelBase;
    using GalaSoft.MvvmLight.Messaging;
    using log4net;
    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.Regions;
    using Microsoft.Practices.Unity;
    using Model;
    using Model.HotelModels;
    using Model.HotelService;
    using Model.RoomService;
    using Model.ServiceConnect;
    using Model.UserModels;
    using Model.UserService;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.IO;
    using System.Windows;
    using System.Windows.Threading;
    using System.Windows.Media.Imaging;
    using RoomManager.Bussiness;
    using System.Windows.Input;
    using RoomManager.ChildWindow;
    using TRRoom = Model.RoomService.TRRoom;

    /// <summary>
    /// Almost every settable property raises PropertyChanged with a name written as a literal
    /// string. If a property is renamed, its string must be renamed with it, or bindings stop
    /// seeing changes.
    /// </summary>
    public class RoomStateFWViewModel : BaseViewModel, INotifyPropertyChanged
    {
        #region 自定义全局变量
        private IUnityContainer _unity;
        private IRegionManager _region;
        /// <summary>
        /// 加载模态框
        /// </summary>
        private string _BusyContent = Common.Constants.TOOLTIPSLEEP;
        /// <summary>
        /// Backing flag for IsBusy. Raising it does more than show the busy overlay: the setter
        /// also starts the background load.
        /// </summary>
        private bool _IsBusy;
        private double _loadwidth = 0;
        private bool isoneload = true;
        /// <summary>
        /// Copied into the _ColumnCount of each floor section when a section is built. A new value
        /// only affects sections built after the change, not the ones already shown.
        /// </summary>
        private int _ColumnCountNow = 6;
        /// <summary>
        /// Holds the state constants of type "2". They serve two purposes: the first four entries,
        /// by position, label the quick state filters, and each room's state code is matched
        /// against their _second_value to pick the room's _first_value.
        /// </summary>
        private ObservableCollection<THSysConstant> hsysconstant = new ObservableCollection<THSysConstant>();
        private ObservableCollection<TUOrder> _checkinloglist = new ObservableCollection<TUOrder>();
        private ObservableCollection<BuildingCategory> _buildingcategorylist = new ObservableCollection<BuildingCategory>();
        /// <summary>
        /// The board that is shown. After a full load it holds the same floor sections as the full
        /// list. After a filter it is a rebuilt set of sections that hold only the chosen rooms.
        /// </summary>
        private ObservableCollection<RoomStateModel> _roomstatelist = new ObservableCollection<RoomStateModel>();
        /// <summary>
        /// The full, unfiltered board. Every filter starts from this list and never changes it.
        /// RefreshRoomList writes patched rooms into it so the next filter sees current data.
        /// </summary>
        private ObservableCollection<RoomStateModel> _LatestAllRoomStateList = new ObservableCollection<RoomStateModel>();//刷新前房态
        /// <summary>
        /// Plain public fields with no change notification. InitSmallRoomItemSize sets them, and
        /// every room tile gets them as its restored size when it is decorated or reset.
        /// </summary>
        public double SmallRoomItemWidth = 0;
        public double SmallRoomItemHeight = 0;
        private double _RoomStateGridWidth;
        /// <summary>
        /// Share of occupied rooms, from 0 to 1, written by InitializeCondition.
        /// </summary>
        private float _Rents;
        private RoomModel _room = null;
        private ObservableCollection<AccountsOrder> _accountsOrdersList = null;
        private AccountsOrder _accountsOrders = null;
        private ObservableCollection<Accounts> _thAccounts = null;

        /// <summary>
        /// The six filter dimensions and the summary list. InitializeCondition replaces each
        /// collection as a whole, and the filter handlers read the _IsChecked flags on its entries.
        /// </summary>
        private ObservableCollection<ConditionsModel> _roomstateconditions = null;
        private ObservableCollection<ConditionsModel> _roomtypeconditions = null;
        private ObservableCollection<ConditionsModel> _buildingconditions = null;
        private ObservableCollection<ConditionsModel> _floorconditions = null;
        private ObservableCollection<ConditionsModel> _standardconditions = null;
        private ObservableCollection<ConditionsModel> _guestSourceConditions = null;
        private ObservableCollection<ConditionsModel> _otherConditions = null;
        /// <summary>
        /// RefreshRoomList holds this lock for its whole patch, so two notifications arriving on
        /// separate threads patch one after the other. Refresh_Implement and the filter handlers do
        /// not take it.
        /// </summary>
        public object fwLockObj = new object();
        #endregion
        #region 自定义属性
        /// <summary>
        /// Setting this from false to true starts a new BackgroundWorker that runs
        /// Refresh_Implement, and the completion handler sets it back to false. Setting it to true
        /// while it is already true does nothing, so a second Refresh during a load does not start
        /// a second worker.
        /// </summary>
        public bool IsBusy
        {
            get { return _IsBusy; }
            set
            {
                if (_IsBusy != value)
                {
                    _IsBusy = value;
                    RaisePropertyChanged("IsBusy");
                    if (_IsBusy)
                    {
                        // A fresh worker is made for each load. Its handlers are detached again in
                        // OnBackgroundWorkerRunWorkerCompleted.
                        BackgroundWorker worker = new BackgroundWorker();
                        worker.DoWork += OnBackgroundWorkerDoWork;
                        worker.RunWorkerCompleted += OnBackgroundWorkerRunWorkerCompleted;
                        worker.RunWorkerAsync();
                    }
                }
            }
        }

        /// <summary>
        /// BackgroundWorker raises this on the context that called RunWorkerAsync, which is the
        /// dispatcher thread when IsBusy was set through Refresh. IsBusy is cleared before any
        /// error is rethrown, so a failed load still drops the overlay and a later Refresh can
        /// start a new load.
        /// </summary>
        private void OnBackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            worker.DoWork -= OnBackgroundWorkerDoWork;
            worker.RunWorkerCompleted -= OnBackgroundWorkerRunWorkerCompleted;
            IsBusy = false;
            if (e.Error != null)
            {
                // An exception from Refresh_Implement does not surface in DoWork. It arrives here
                // as e.Error and is thrown again on the completion thread.
                throw e.Error;
            }
        }

        private void OnBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            Refresh_Implement();
        }

        public string BusyContent
        {
            get { return _BusyContent; }
            set
            {
                _BusyContent = value;
                RaisePropertyChanged("BusyContent");
            }
        }

        public double _LoadWidth
        {
            get
            {
                return _loadwidth;
            }
            set
            {
                _loadwidth = value;
                RaisePropertyChanged("_LoadWidth");
            }
        }
        public bool _IsOneLoad
        {
            get
            {
                return isoneload;
            }
            set
            {
                isoneload = value;
                RaisePropertyChanged("_IsOneLoad");
            }
        }
        public int ColumnCountNow
        {
            get { return _ColumnCountNow; }
            set
            {
                _ColumnCountNow = value;
                RaisePropertyChanged("ColumnCountNow");
            }
        }

        public double RoomStateGridWidth
        {
            get { return _RoomStateGridWidth; }
            set
            {
                _RoomStateGridWidth = value;
                RaisePropertyChanged("RoomStateGridWidth");
            }
        }
        public float Rents
        {
            get { return _Rents; }
            set
            {
                _Rents = value;
                RaisePropertyChanged("Rents");
            }
        }
        public ObservableCollection<THSysConstant> _hSysConstant
        {
            get { return hsysconstant; }
            set
            {
                hsysconstant = value;
                RaisePropertyChanged("_hSysConstant");
            }
        }
        public ObservableCollection<TUOrder> _CheckInLogList
        {
            get { return _checkinloglist; }
            set
            {
                _checkinloglist = value;
                RaisePropertyChanged("_CheckInLogList");
            }
        }
        public ObservableCollection<BuildingCategory> BuildingCategoryList
        {
            get { return _buildingcategorylist; }
            set
            {
                _buildingcategorylist = value;
                RaisePropertyChanged("BuildingCategoryList");

            }
        }
        public ObservableCollection<RoomStateModel> RoomStateList
        {
            get { return _roomstatelist; }
            set
            {
                _roomstatelist = value;
                RaisePropertyChanged("RoomStateList");
            }
        }

        public ObservableCollection<RoomStateModel> LatestAllRoomStateList
        {
            get { return _LatestAllRoomStateList; }
            set
            {
                _LatestAllRoomStateList = value;
                RaisePropertyChanged("OldRoomStateList");
            }
        }

        /// <summary>
        /// Getter creates an empty RoomModel on first read, so bindings never see null. The account
        /// and condition properties below use the same lazy pattern; a null assigned through a
        /// setter is replaced by a new empty object on the next read, without a change
        /// notification.
        /// </summary>
        public RoomModel Room
        {
            get
            {
                if(_room == null)
                {
                    _room = new RoomModel();
                }
                return _room;
            }
            set
            {
                _room = value;
                RaisePropertyChanged("Room");
            }
        }

        /// <summary>
        /// QueryAccountOrder replaces this list with the orders found for one order number.
        /// </summary>
        public ObservableCollection<AccountsOrder> AccountsOrdersList
        {
            get
            {
                if(_accountsOrdersList == null)
                {
                    _accountsOrdersList = new ObservableCollection<AccountsOrder>();
                }
                return _accountsOrdersList;
            }
            set 
            {
                _accountsOrdersList = value;
                RaisePropertyChanged("AccountsOrdersList");
            }
        }

        /// <summary>
        /// The order chosen from AccountsOrdersList by QueryAccountOrder. It is null when no order
        /// in the list matches.
        /// </summary>
        public AccountsOrder AccountsOrders
        {
            get
            {
                if (_accountsOrders == null)
                {
                    _accountsOrders = new AccountsOrder();
                }
                return _accountsOrders;
            }
            set
            {
                _accountsOrders = value;
                RaisePropertyChanged("AccountsOrders");
            }
        }

        /// <summary>
        /// Balance rows from SelectHAccountsYuee. QueryAccountOrder copies the ExistDeposit of the
        /// first row onto the first order.
        /// </summary>
        public ObservableCollection<Accounts> ThAccountsList
        {
            get
            {
                if (_thAccounts == null)
                {
                    _thAccounts = new ObservableCollection<Accounts>();
                }
                return _thAccounts;
            }
            set
            {
                _thAccounts = value;
                RaisePropertyChanged("ThAccountsList");
            }
        }

        //<房间状态条件
        public ObservableCollection<ConditionsModel> _RoomStateConditions
        {
            get
            {
                if(_roomstateconditions == null)
                {
                    _roomstateconditions = new ObservableCollection<ConditionsModel>();
                }
                return _roomstateconditions;
            }
            // InitializeCondition assigns a new collection here from the UI thread after each load
            // or patch. This replaces any _IsChecked flags the user had set.
            set
            {
                _roomstateconditions = value;
                RaisePropertyChanged("_RoomStateConditions");
            }
        }

        //房间类型条件
        public ObservableCollection<ConditionsModel> _RoomTypeConditions
        {
            get
            {
                if(_roomtypeconditions == null)
                {
                    _roomtypeconditions = new ObservableCollection<ConditionsModel>();
                }
                return _roomtypeconditions;
            }
            set
            {
                _roomtypeconditions = value;
                RaisePropertyChanged("_RoomTypeConditions");
            }
        }

        //楼栋条件
        public ObservableCollection<ConditionsModel> _BuildingConditions
        {
            get 
            {
                if(_buildingconditions == null)
                {
                    _buildingconditions = new ObservableCollection<ConditionsModel>();
                }
                return _buildingconditions;
            }
            set 
            {
                _buildingconditions = value;
                RaisePropertyChanged("_BuildingConditions");
            }
        }

        //楼层条件
        public ObservableCollection<ConditionsModel> _FloorConditions
        {
            get 
            {
                if(_floorconditions == null)
                {
                    _floorconditions = new ObservableCollection<ConditionsModel>();
                }
                return _floorconditions;
            }
            set 
            {
                _floorconditions = value;
                RaisePropertyChanged("_FloorConditions");
            }
        }

        //标准类型条件
        public ObservableCollection<ConditionsModel> _StandardConditions
        {
            get
            {
                if(_standardconditions == null)
                {
                    _standardconditions = new ObservableCollection<ConditionsModel>();
                }
                return _standardconditions;
            }
            set
            {
                _standardconditions = value;
                RaisePropertyChanged("_StandardConditions");
            }
        }

        //宾客来源条件
        public ObservableCollection<ConditionsModel> _GuestSourceConditions
        {
            get
            {
                if(_guestSourceConditions == null)
                {
                    _guestSourceConditions = new ObservableCollection<ConditionsModel>();
                }
                return _guestSourceConditions;
            }
            set
            {
                _guestSourceConditions = value;
                RaisePropertyChanged("_GuestSourceConditions");
            }
        }

        //其他条件
        public ObservableCollection<ConditionsModel> _OtherConditions
        {
            get
            {
                if(_otherConditions == null)
                {
                    _otherConditions = new ObservableCollection<ConditionsModel>();
                }
                return _otherConditions;
            }
            set
            {
                _otherConditions = value;
                RaisePropertyChanged("_OtherConditions");
            }
        }

        /// <summary>
        /// Each read makes a new command with no CanExecute check, so it is always enabled. The
        /// command parameter is passed to CheckConditionHandle.
        /// </summary>
        public ICommand CheckConditionCommand
        {
            get
            {
                return new DelegateCommand<object>(CheckConditionHandle);
            }
        }

        /// <summary>
        /// The command parameter must be a THSysConstant. Its _second_value picks the quick state
        /// filter in CheckRoomStateHandle.
        /// </summary>
        public ICommand CheckRoomStateCommand
        {
            get
            {
                return new DelegateCommand<THSysConstant>(CheckRoomStateHandle);
            }
        }

        #endregion
        /// <summary>
        /// Tile sizes are set before anything else so the first load can copy them. The constructor
        /// does not load rooms; a load starts when Refresh is called or a refresh notification
        /// arrives.
        /// </summary>
        public RoomStateFWViewModel(IUnityContainer unity, IRegionManager region)
            : base()
        {
            InitSmallRoomItemSize();
            DisPlayName = "房态盘";
            _unity = unity;
            _region = region;
            // Registers this instance for string notifications. Only messages whose Notification
            // is "刷新房态" are handled, and their Content is the room-code string that
            // RefreshRoomList parses.
            Messenger.Default.Register<NotificationMessage<string>>(this, (nm) =>
            {
                if (nm.Notification == "刷新房态")
                {
                    // Each notification gets its own thread, so the service calls in
                    // RefreshRoomList do not hold up the sender. Notifications that overlap wait
                    // for one another on fwLockObj.
                    System.Threading.Thread thread = new System.Threading.Thread(() =>
                    {
                        RefreshRoomList(nm.Content);
                    });
                    thread.Start();
                }
            });
        }
        /// <summary>
        /// Small tiles are 150 by 50. RecoverRoomItem uses the same values to put a tile back to
        /// its small size after it has been enlarged.
        /// </summary>
        private void InitSmallRoomItemSize()
        {
            SmallRoomItemWidth = 150;
            SmallRoomItemHeight = 50;
        }

        /// <summary>
        /// Logger shared by the methods that log errors instead of rethrowing them:
        /// SetRoomMinStateModel, RefreshRoomList and the image thread in RefreshMax.
        /// </summary>
        private log4net.ILog log = log4net.LogManager.GetLogger(typeof(RoomStateFWViewModel));
        /// <summary>
        /// 显示最新10条入住记录
        /// </summary>
        public void RefreshCheckInLog()
        {
            RoomConnect.SearchRRoom(new TRRoom());

            #region
            // The list is cleared first. If the order search returns null, the list stays empty.
            _CheckInLogList.Clear();
            // The filter sends a check-in time fifteen days before now. The results are sorted
            // newest first and the first ten are kept, so fewer appear when the service returns
            // fewer than ten.
            var logs = UserConnect.SearchUOrder(new TUOrder { _check_in_time = System.DateTime.Now.AddDays(-15) });
            if (logs != null)
            {
                var logs1 = logs.OrderByDescending(o => o._check_in_time).Take(10);
                foreach (var log1 in logs1)
                {
                    _CheckInLogList.Add(log1);
                }
            }
            #endregion


        }

        /// <summary>
        /// Starts a full reload. Setting IsBusy through BeginInvoke only queues the change, so when
        /// Refresh is called on the dispatcher thread, the Clear below runs before the worker is
        /// started.
        /// </summary>
        public void Refresh()
        {
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
            {
                IsBusy = true;
            }));
            // The board is emptied at once. If Refresh_Implement returns early because there are
            // no rooms, it stays empty.
            RoomStateList.Clear();

        }

        /// <summary>
        /// Runs on the BackgroundWorker thread. It first fetches the state constants, all rooms and
        /// the building list, then builds one section per building and floor and decorates every
        /// room. It publishes the result to both lists, and only then starts the recount.
        /// </summary>
        public void Refresh_Implement()
        {
            try
            {
                var RoomStateList_Temp = new ObservableCollection<RoomStateModel>();

                // Must be loaded before any room is decorated, because SetRoomMinStateModel looks
                // up each room's _first_value in this list.
                _hSysConstant = Model.ServiceConnect.HotelConnect.SearchHSysConstant(new THSysConstant { _type = "2" });

                var roomList = RoomConnect.QueryRoomOrder(new TRRoom());

                // When the service returns no rooms, LatestAllRoomStateList and the filter lists
                // keep the values from the previous load, while the shown board stays cleared.
                if (roomList.Count == 0) return;

                // The building list is replaced before grouping, because the Single lookups below
                // search it. The replacement also feeds the filter rebuild in
                // CheckConditionHandle.
                BuildingCategoryList.Clear();
                BuildingCategoryList = RoomConnect.SearchRBuilding(new TRBuilding());

                // Rooms are sorted by room number before grouping, so each floor group lists its
                // rooms in room-number order; grouping keys on the building and floor codes.
                var building_floorItems = roomList.OrderBy(p => p._room_no).GroupBy(x => new { x._building, x._floor });
                foreach (var flooritem in building_floorItems)
                {
                    // Single throws unless exactly one floor entry under the building has this
                    // code, so every floor and building code on a room must appear in the
                    // building list.
                    var floor_Item = BuildingCategoryList.Single(x => x._code == flooritem.Key._floor && x._parent_code == flooritem.Key._building);
                    // The building of a floor group is taken from the group key, so rooms sharing
                    // a floor code in different buildings stay apart.
                    var building_Item = BuildingCategoryList.Single(x => x._code == flooritem.Key._building);

                    var roomStateModel = new RoomStateModel
                    {
                        BuildingTitle = building_Item._title,
                        FloorTitle = floor_Item._title,
                        _ColumnCount = ColumnCountNow,
                        BuildingCode = building_Item._code,
                        FloorCode = floor_Item._code,

                    };

                    foreach (var roomItem in flooritem)
                    {
                        // Decoration also writes the codes from the matched list entries back into
                        // the room's _building and _floor. These equal the group key, so the
                        // conditions built later line up with the sections.
                        SetRoomMinStateModel(building_Item, floor_Item, roomItem);
                        roomStateModel.RModelList.Add(roomItem);
                    }
                    RoomStateList_Temp.Add(roomStateModel);
                }

                var tempList = new ObservableCollection<RoomStateModel>();
                // Floors are ordered by Title and copied into a fresh collection; RoomStateList
                // gets its own copy so filtering the shown list leaves the full list intact.
                RoomStateList_Temp.OrderBy(x => x.Title).ToList().ForEach(x => tempList.Add(x));
                // The full list is assigned on this worker thread. The shown list is created on
                // the UI thread, and Invoke blocks until the UI thread has it. It is a new
                // collection over the same sections, so filtering or removing sections does not
                // touch LatestAllRoomStateList.
                LatestAllRoomStateList = tempList;//刷新前房态
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    RoomStateList = new ObservableCollection<RoomStateModel>(tempList);
                }));

                // The recount reads LatestAllRoomStateList, so it is started only after that list
                // has been assigned. It runs on its own thread, so the worker finishes without
                // waiting for the service calls it makes.
                System.Threading.Thread thread = new System.Threading.Thread(() =>
                {
                    InitializeCondition();
                });
                thread.Start();
            }
            catch (Exception ex)
            {
                // The exception goes back to the BackgroundWorker. It reaches
                // OnBackgroundWorkerRunWorkerCompleted as e.Error, after IsBusy has been cleared.
                throw ex;
            }
        }
        /// <summary>
        /// 设置房间具体状态信息
        /// </summary>
        /// <param name="bitem"></param>
        /// <param name="fitem"></param>
        /// <param name="ritem"></param>
        private void SetRoomMinStateModel(BuildingCategory bitem, BuildingCategory fitem, RoomMinStateModel ritem)
        {
            // The steps run in order: tags, codes and size, state value, check-in flags, service
            // buttons, then permissions. An exception in any step, such as no constant matching a
            // state, is logged and the remaining steps for that room are skipped. The caller still
            // adds the room to its section.
            try
            {
                bool isExistYY = false;

                ObservableCollection<ImageTemplateModel> imgList = new ObservableCollection<ImageTemplateModel>();

                #region 获取要显示图片
                // Tags are added in a fixed order, and any number of them can apply to one room.
                // For example, a room whose _yyd is "2", whose balance is YEZT3, whose _lock_room
                // is "1" and whose state is VD gets 预, 欠费, 锁房 and 打扫, in that order. Any _yyd
                // other than "0", including null, counts as a booking.
                if (ritem._yyd != "0")
                {
                    imgList.Add(new ImageTemplateModel { ImageSource = "预" });
                    isExistYY = true;
                }
                if (ritem._due_check_out_time == "1")
                {
                    imgList.Add(new ImageTemplateModel { ImageSource = "预离" });
                }


                if (ritem._Balance == Common.Constants.YEZT2)
                {
                    imgList.Add(new ImageTemplateModel { ImageSource = "警告" });
                }
                if (ritem._Balance == Common.Constants.YEZT3)
                {
                    imgList.Add(new ImageTemplateModel { ImageSource = "欠费" });
                }

                // _lease is numeric here; any positive value adds the lease tag.
                if (ritem._lease > 0)
                {
                    imgList.Add(new ImageTemplateModel { ImageSource = "租" });
                }

                if (ritem._lock_room == "1")
                {
                    imgList.Add(new ImageTemplateModel { ImageSource = "锁房" });
                }

                if (ritem._room_manage_state == "1")
                {
                    imgList.Add(new ImageTemplateModel { ImageSource = "房管" });
                }

                if (ritem._room_state_code == Common.Constants.OD || ritem._room_state_code == Common.Constants.VD)
                {
                    imgList.Add(new ImageTemplateModel { ImageSource = "打扫" });
                }
                #endregion

                // Every tile starts in its small state, with both the lived and not-lived detail
                // panels hidden, whatever state it had before.
                ritem._building = bitem._code;
                ritem._floor = fitem._code;
                ritem.RestoredWidth = SmallRoomItemWidth;
                ritem.RestoredHeight = SmallRoomItemHeight;
                ritem.Not_Lived_Visibility = false;
                ritem.Lived_Visibility = false;
                ritem.MinState_Visibility = true;
                ritem.ImageList = imgList;
                // OC and OD both take the "OC" constant, and OO takes "OO". Every other state,
                // including VC, VD and any code not listed here, takes the "VC" constant. If no
                // constant has the matching _second_value, FirstOrDefault gives null, the member
                // read throws, and the catch logs it.
                if (ritem._room_state_code == Common.Constants.OC || ritem._room_state_code == Common.Constants.OD)
                {
                    ritem._first_value = _hSysConstant.FirstOrDefault(sys => sys._second_value == "OC")._first_value;
                }
                else if (ritem._room_state_code == Common.Constants.OO)
                {
                    ritem._first_value = _hSysConstant.FirstOrDefault(sys => sys._second_value == "OO")._first_value;
                }
                else
                {
                    ritem._first_value = _hSysConstant.FirstOrDefault(sys => sys._second_value == "VC")._first_value;
                }
                // Check-in is only ever switched off in this method, by a booking, a lock or a
                // missing permission. Otherwise the value the room brought from the service stays
                // as it was.
                if (isExistYY)
                {
                    ritem.CheckInEnable = false;//存在预约不能入住
                }

                //锁房 不能入住能预约
                if (ritem._lock_room == "1")
                {
                    ritem.CheckInEnable = false;
                }

                // 卫生工单回报 使用 显示 / 完成 按钮 控制
                if (ritem._room_service_state_code == "ROOM_CHK_WAIT_STATE")
                {
                    ritem.IsChkOkBtnEnable = true;
                    ritem.IsChkRoomBtnEnable = false;
                }
                else if (ritem._room_service_state_code == "ROOM_CHKING_STATE")
                {
                    ritem.IsChkOkBtnEnable = true;
                    ritem.IsChkRoomBtnEnable = false;
                }
                else if (ritem._room_service_state_code == "ROOM_CHK_OK")
                {
                    ritem.IsChkOkBtnEnable = false;
                    ritem.IsChkRoomBtnEnable = false;
                }
                else
                {
                    ritem.IsChkOkBtnEnable = false;
                    ritem.IsChkRoomBtnEnable = true;
                }

                //权限判断
                if (!User.VerifyRolePerm(Common.Constants.TSQX0006)) ritem.CheckInEnable = false;//入住
                if (!User.VerifyRolePerm(Common.Constants.TSQX0011)) ritem.ChangeRoomStausEnable = false;//改房态
                if (!User.VerifyRolePerm(Common.Constants.TSQX0009)) ritem.LfEnable = false;//离店结账
                if (!User.VerifyRolePerm(Common.Constants.TSQX0007)) ritem.ContinueLiveEnable = false;//续住
                if (!User.VerifyRolePerm(Common.Constants.TSQX0008)) ritem.ChangRoomEnable = false;//换房
                if (!User.VerifyRolePerm(Common.Constants.TSQX0012)) ritem.SetRoomManagerEnable = false;//设为房管
            }
            catch (Exception ex)
            {
                log.Error(ex.Message, ex);
            }
        }
        /// <summary>
        /// 刷新界面
        /// </summary>
        /// <param name="roomCodeListStr"></param>
        public void RefreshRoomList(string roomCodeListStr)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(roomCodeListStr)) return;
                var roomList = new List<RoomMinStateModel>();
                var roomCodes = roomCodeListStr.Split(',');
                // A string with several codes is sent whole as _in_room_code, so it must already
                // be in the form the service expects. A single code has its single quotes removed
                // and goes in _room_code; for example "'R1'" becomes "R1".
                if (roomCodes.Count() > 1)
                {
                    roomList = RoomConnect.QueryRoomOrder(new TRRoom { _in_room_code = roomCodeListStr }).ToList();
                }
                else if (roomCodes.Count() == 1)
                {
                    var code = roomCodeListStr.Replace("'", "");
                    roomList = RoomConnect.QueryRoomOrder(new TRRoom { _room_code = code }).ToList();
                }
                else
                {
                    return;
                }
                // The building list is refreshed first, so a floor added since the last full load
                // can be found. A room whose building or floor code is still missing makes Single
                // throw. The outer catch then logs the error, and the remaining rooms and the
                // recount are skipped.
                lock (fwLockObj)
                {
                    BuildingCategoryList = RoomConnect.SearchRBuilding(new TRBuilding());
                    foreach (var roomNew in roomList)
                    {
                        // A null entry ends the loop, so rooms after it are not patched. The
                        // recount below still runs.
                        if (roomNew == null) break;
                        var floor = BuildingCategoryList.Single(x => x._code == roomNew._floor && x._parent_code == roomNew._building);
                        var building = BuildingCategoryList.Single(x => x._code == roomNew._building);
                        // The room is decorated before insertion, so the tile it replaces is
                        // swapped for one that already has its tags, size and button states.
                        SetRoomMinStateModel(building, floor, roomNew);
                        var temp = roomNew;

                        // Only the first floor entry with a matching building and floor code is
                        // searched; the room replaces its old entry in place, and a room not found
                        // on that floor is not added.
                        foreach (var _model in RoomStateList)
                        {
                            if (_model.FloorCode == temp._floor && _model.BuildingCode == temp._building)
                            {
                                for (int i = 0; i < _model.RModelList.Count; i++)
                                {
                                    if (_model.RModelList[i]._room_code == temp._room_code)
                                    {
                                        // Invoke waits for the UI thread to run the assignment, so
                                        // the captured loop index i still holds the matched
                                        // position when the lambda runs.
                                        Application.Current.Dispatcher.Invoke(new Action(() => {
                                            _model.RModelList[i] = temp;
                                        }));
                                        break;
                                    }
                                }
                                break;
                            }
                        }

                        // After a full load, both boards hold the same sections, so this second
                        // write repeats the first. After a filter, the shown sections are separate
                        // objects, and this loop is what keeps the full board current for the next
                        // filter.
                        foreach (var model in LatestAllRoomStateList)
                        {
                            if (model.FloorCode == temp._floor && model.BuildingCode == temp._building)
                            {
                                for (int i = 0; i < model.RModelList.Count; i++)
                                {
                                    if (model.RModelList[i]._room_code == temp._room_code)
                                    {
                                        Application.Current.Dispatcher.Invoke(new Action(() => {
                                            model.RModelList[i] = temp;
                                        }));
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                    // Counts and condition lists are rebuilt from the patched full board. The
                    // thread is started inside the lock but does not hold it while it runs.
                    System.Threading.Thread thread = new System.Threading.Thread(() =>
                    {
                        InitializeCondition();
                    });
                    thread.Start();
                }
            }
            catch (Exception ex)
            {
                log.Error("房态自动刷新错误：" + ex.Message, ex);
            }
        }
        /// <summary>
        /// Updates one tile in place from a fresh query instead of replacing it. Nothing changes
        /// unless the query returns exactly one room, so zero or several matches leave the tile as
        /// it was.
        /// </summary>
        public void RefreshMin(RoomMinStateModel _minstatemodel)//单个房间刷新
        {
            var roomList = RoomConnect.QueryRoomOrder(new TRRoom { _room_code = _minstatemodel._room_code });
            if (roomList.Count == 1)
            {
                _minstatemodel._room_state_code = roomList.First()._room_state_code;
                _minstatemodel._state = roomList.First()._state;
                _minstatemodel._name = roomList.First()._name;
                _minstatemodel._standard_type = roomList.First()._standard_type;
                _minstatemodel._market_type = roomList.First()._market_type;
                // VD, VC, OS and YD take the "VC" constant, OC and OD take "OC", and OO takes
                // "OO". Any other state keeps its previous _first_value.
                if (_minstatemodel._room_state_code.Equals(Common.Constants.VD) ||
                _minstatemodel._room_state_code.Equals(Common.Constants.VC) || _minstatemodel._room_state_code.Equals(Common.Constants.OS) || _minstatemodel._room_state_code.Equals(Common.Constants.YD))
                {
                    _minstatemodel._first_value = _hSysConstant.FirstOrDefault(sys => sys._second_value.Equals("VC"))._first_value;
                }
                else if (_minstatemodel._room_state_code.Equals(Common.Constants.OC) || _minstatemodel._room_state_code.Equals(Common.Constants.OD))
                {
                    _minstatemodel._first_value = _hSysConstant.FirstOrDefault(sys => sys._second_value.Equals("OC"))._first_value;
                }
                else if (_minstatemodel._room_state_code.Equals(Common.Constants.OO))
                {
                    _minstatemodel._first_value = _hSysConstant.FirstOrDefault(sys => sys._second_value.Equals("OO"))._first_value;
                }
                _minstatemodel._yyd = roomList.First()._yyd;
                _minstatemodel._due_check_out_time = roomList.First()._due_check_out_time;
                _minstatemodel._Balance = roomList.First()._Balance;
                _minstatemodel._lease = roomList.First()._lease;
                _minstatemodel._lock_room = roomList.First()._lock_room;
                _minstatemodel._room_manage_state = roomList.First()._room_manage_state;
                _minstatemodel._group_mark = roomList.First()._group_mark;
                _minstatemodel._name = roomList.First()._name;
                _minstatemodel._sex = roomList.First()._sex;
                // The tags are rebuilt in a new collection. Unlike in SetRoomMinStateModel, the
                // warning, arrears, lock and room-manager tags are one else-if chain, so at most
                // one of them appears. There is no lease tag here.
                _minstatemodel.ImageList = new ObservableCollection<ImageTemplateModel>();

                if (_minstatemodel._yyd != null && !_minstatemodel._yyd.Equals("0"))
                {
                    _minstatemodel.ImageList.Add(new ImageTemplateModel { ImageSource = "预" });
                }
                if (_minstatemodel._due_check_out_time != null && _minstatemodel._due_check_out_time.Equals("1"))
                {
                    _minstatemodel.ImageList.Add(new ImageTemplateModel { ImageSource = "预离" });
                }
                if (_minstatemodel._Balance != null && _minstatemodel._Balance.Equals(Common.Constants.YEZT2))
                {
                    _minstatemodel.ImageList.Add(new ImageTemplateModel { ImageSource = "警告" });
                }
                else if (_minstatemodel._Balance != null && _minstatemodel._Balance.Equals(Common.Constants.YEZT3))
                {
                    _minstatemodel.ImageList.Add(new ImageTemplateModel { ImageSource = "欠费" });
                }
                else if (_minstatemodel._lock_room != null && _minstatemodel._lock_room.Equals("1"))
                {
                    _minstatemodel.ImageList.Add(new ImageTemplateModel { ImageSource = "锁房" });
                }
                else if (_minstatemodel._room_manage_state != null && _minstatemodel._room_manage_state.Equals("1"))
                {
                    _minstatemodel.ImageList.Add(new ImageTemplateModel { ImageSource = "房管" });
                }
                if (_minstatemodel._room_state_code != null && _minstatemodel._room_state_code.Equals(Common.Constants.OD) || _minstatemodel._room_state_code.Equals(Common.Constants.VD))
                {
                    _minstatemodel.ImageList.Add(new ImageTemplateModel { ImageSource = "打扫" });
                }
                //权限判断
                if (!User.VerifyRolePerm(Common.Constants.TSQX0006)) _minstatemodel.CheckInEnable = false;//入住
                if (!User.VerifyRolePerm(Common.Constants.TSQX0011)) _minstatemodel.ChangeRoomStausEnable = false;//改房态
                if (!User.VerifyRolePerm(Common.Constants.TSQX0009)) _minstatemodel.LfEnable = false;//离店结账
                if (!User.VerifyRolePerm(Common.Constants.TSQX0007)) _minstatemodel.ContinueLiveEnable = false;//续住
                if (!User.VerifyRolePerm(Common.Constants.TSQX0008)) _minstatemodel.ChangRoomEnable = false;//换房
                if (!User.VerifyRolePerm(Common.Constants.TSQX0012)) _minstatemodel.SetRoomManagerEnable = false;//设为房管
            }
        }

        /// <summary>
        /// Fills the medium popup of a tile. It sets check-in off for OS, fetches reservation
        /// details, lists the room features, then sets the popup's buttons by the room state.
        /// </summary>
        public void RefreshMedium(RoomMinStateModel _minstatemodel)
        {
            if (_minstatemodel._room_state_code.Equals(Common.Constants.OS))
            {
                _minstatemodel.CheckInEnable = false;//停用状态，不能续住
            }
            RoomMediumStateModel mediumModel = RoomConnect.QueryRoomReserveInfo(new TRRoom { _room_code = _minstatemodel._room_code });
            // The reservation panel is shown when either the name or the mobile number is not
            // blank.
            if (!string.IsNullOrWhiteSpace(mediumModel._name) || !string.IsNullOrWhiteSpace(mediumModel._mobile))
            {
                mediumModel._yvisibility = true;
            }
            else
            {
                mediumModel._yvisibility = false;
            }
            // The orientation is always the first line, even when it is empty. Each of the four
            // flags then adds its line only when it equals "1".
            mediumModel.RoomInfoList.Add(new RoomInfoTemplateModel { RoomInfo = mediumModel._toward });
            if (mediumModel._road == "1")
                mediumModel.RoomInfoList.Add(new RoomInfoTemplateModel { RoomInfo = "靠马路" });
            if (mediumModel._window == "1")
                mediumModel.RoomInfoList.Add(new RoomInfoTemplateModel { RoomInfo = "有窗" });
            if (mediumModel._quiet == "1")
                mediumModel.RoomInfoList.Add(new RoomInfoTemplateModel { RoomInfo = "安静" });
            if (mediumModel._smokeless == "1")
                mediumModel.RoomInfoList.Add(new RoomInfoTemplateModel { RoomInfo = "无烟房" });
            // The model is attached before the button switch runs. The switch changes the same
            // object, so its changes still reach the tile.
            _minstatemodel.MediumStateModel = mediumModel;

            // Only VC, VD and OO set buttons. Any other state keeps the button values the service
            // returned.
            switch (_minstatemodel._room_state_code)
            {
                case "VC":
                    mediumModel.IsCheckinBtn = false;//散客入住
                    mediumModel.IsLockBtn = true;//锁房
                    mediumModel.IsNeatBtn = false;//整理
                    mediumModel.IsMaintainBtn = true;//维修
                    mediumModel.IsAvailableBtn = false;//可用
                    mediumModel.IsRemarkBtn = true;//备注
                    mediumModel.IsOtherBtn = false;//更多
                    mediumModel.IsDirtyBtn = true;//整理 脏
                    mediumModel.IsLockBtn_Other = false;//可用
                    mediumModel.IsReserveBtn = true;//预订
                    mediumModel.IsMakeCard = true;
                    mediumModel.IsMaintainBtn_Other = true;
                    mediumModel.IsRemarkBtn_Other = true;
                    mediumModel.IsDirtyBtn_Other = true;
                    mediumModel.IsAvailableBtn_Other = false;
                    // A locked VC room swaps the lock and repair buttons for the available button.
                    // It is the only VC case where the room can be made available.
                    if (_minstatemodel._lock_room == "1")//锁定之后只能对房态进行改变
                    {
                        mediumModel.IsLockBtn = false;//锁房
                        mediumModel.IsAvailableBtn = true;//可用
                        mediumModel.IsMaintainBtn = false;//维修
                        mediumModel.IsMaintainBtn_Other = false;
                    }
                    break;
                case "VD":
                    mediumModel.IsCheckinBtn = false;//续住
                    mediumModel.IsLockBtn = true;//锁房
                    mediumModel.IsNeatBtn = true;//维修
                    mediumModel.IsMaintainBtn = true;
                    mediumModel.IsAvailableBtn = false;
                    mediumModel.IsRemarkBtn = true;//备注
                    mediumModel.IsOtherBtn = false;//更多
                    mediumModel.IsLockBtn_Other = true;//锁房
                    mediumModel.IsReserveBtn = true;//预订
                    mediumModel.IsMakeCard = false;
                    mediumModel.IsMaintainBtn_Other = false;
                    mediumModel.IsRemarkBtn_Other = true;
                    mediumModel.IsDirtyBtn_Other = false;
                    mediumModel.IsAvailableBtn_Other = true;

                    // A locked VD room likewise hides the lock and repair buttons and shows
                    // available. The _Other flags are also set to match.
                    if (_minstatemodel._lock_room == "1")
                    {
                        mediumModel.IsLockBtn_Other = false;//可用
                        mediumModel.IsAvailableBtn_Other = true;//可用
                        mediumModel.IsMaintainBtn_Other = false;
                        mediumModel.IsMaintainBtn = false;
                        mediumModel.IsAvailableBtn = true;
                        mediumModel.IsLockBtn = false;//可用
                    }
                    break;
                // A room under repair has every action off except available and remark. The _Other
                // flags are not set in this case.
                case "OO":
                    mediumModel.IsCheckinBtn = false;
                    mediumModel.IsLockBtn = false;//锁房
                    mediumModel.IsNeatBtn = false;
                    mediumModel.IsMaintainBtn = false;
                    mediumModel.IsDirtyBtn = false;
                    mediumModel.IsAvailableBtn = true;
                    mediumModel.IsRemarkBtn = true;//备注
                    mediumModel.IsOtherBtn = false;//更多
                    break;
            }
        }
        /// <summary>
        /// Fills the detailed view of a tile from the room and order query: photo, source label,
        /// room features, housekeeping buttons, price-event text and cleaning buttons. The new
        /// model replaces MaxStateModel.
        /// </summary>
        public void RefreshMax(RoomMinStateModel _minstatemodel)
        {   
            RoomMaxStateModel max = RoomConnect.QueryRoomOrderInfo(new TRRoom { _room_code = _minstatemodel._room_code, _order_no = _minstatemodel._order_no });

            //如果还没加载任何图片，启用线程加载图片
            if (_minstatemodel.MaxStateModel.ImageSource == null)
            {
                System.Threading.Thread thread = new System.Threading.Thread(() =>
                {
                    try
                    {
                        ShowImage(_minstatemodel._order_no, max);
                    }
                    catch(Exception ex)
                    {
                        log.Error(ex.Message, ex);
                    }
                });
                thread.Start();
            }
            else//原来加载了图片就不用再加载来，直接复制过去就行，以提高效率
            {
                // Later opens reuse the photo already loaded, so the guest service is not queried
                // again.
                max.ImageSource = _minstatemodel.MaxStateModel.ImageSource;
            }

            #region 显示1
            // Each of the four market-type constants puts a different field in parentheses: member
            // account, unit name, agent name or guest name. For example, a type of X with _pu_name
            // Y shows as "X(Y)". Other types leave _display as the query returned it.
            if (!string.IsNullOrWhiteSpace(max._market_type))
            {
                if (max._market_type == Common.Constants.RZSCFL1)
                {
                    max._display = max._market_type + "(" + max._member_acc_no + ")";
                }
                else if (max._market_type == Common.Constants.RZSCFL2)
                {
                    max._display = max._market_type + "(" + max._pu_name + ")";
                }
                else if (max._market_type == Common.Constants.RZSCFL3)
                {
                    max._display = max._market_type + "(" + max._medi_name + ")";
                }
                else if (max._market_type == Common.Constants.RZSCFL4)
                {
                    max._display = max._market_type + "(" + max._name + ")";
                }
            }
            #endregion
            max.RoomInfoList.Add(new RoomInfoTemplateModel { RoomInfo = max._toward });
            // Unlike the medium view, this view adds the not-by-the-road line when _road is "0".
            // Window, quiet and smokeless still add lines on "1".
            if (max._road == "0")//0不临街 1临街
                max.RoomInfoList.Add(new RoomInfoTemplateModel { RoomInfo = "不靠马路" });
            if (max._window == "1")//0否 1有窗
                max.RoomInfoList.Add(new RoomInfoTemplateModel { RoomInfo = "有窗" });
            if (max._quiet == "1")
                max.RoomInfoList.Add(new RoomInfoTemplateModel { RoomInfo = "安静" });
            if (max._smokeless == "1")
                max.RoomInfoList.Add(new RoomInfoTemplateModel { RoomInfo = "无烟房" });
            // The housekeeping setting controls both inspection buttons together: both are shown
            // or both are collapsed.
            if (HousekeepSetControl.HousekeepingSet())
            {
                _minstatemodel.ChkOkBtnVisibility = Visibility.Visible;
                _minstatemodel.ChkRoomBtnVisibility = Visibility.Visible;
            }
            else
            {
                _minstatemodel.ChkOkBtnVisibility = Visibility.Collapsed;
                _minstatemodel.ChkRoomBtnVisibility = Visibility.Collapsed;
            }
            _minstatemodel.MaxStateModel = max;



            // When _is_handprice is "2", the first event found by activity_code adds the
            // price-event texts. For an event named E, the tip reads "房价活动【E】" and the info reads
            // "(E)". If no event is found, the texts stay as they were.
            if (max._is_handprice == "2")
            {
                THEventMain eventMain = HotelConnect.SearchTHEventMain(new THEventMain { _event_code = max.activity_code }).FirstOrDefault();
                if (eventMain != null)
                {
                    _minstatemodel.MaxStateModel.RoomPriceTip = string.Format("房价活动【{0}】", eventMain._event_name);
                    _minstatemodel.MaxStateModel.RoomPriceInfo = string.Format("({0})", eventMain._event_name);
                }
            }

            // OC offers the dirty button and OD offers the clean one. Other states keep the values
            // from the query.
            if (_minstatemodel._room_state_code.Equals(Common.Constants.OC))
            {
                _minstatemodel.MaxStateModel.IsDirtyBtn = true;//整理 脏
                _minstatemodel.MaxStateModel.IsNeatBtn = false;//整理
            }
            else if (_minstatemodel._room_state_code.Equals(Common.Constants.OD))
            {
                _minstatemodel.MaxStateModel.IsDirtyBtn = false;//整理 脏
                _minstatemodel.MaxStateModel.IsNeatBtn = true;//整理
            }
        }
        /// <summary>
        /// Asks for tiles to be refreshed through MessageEx. With isLianFang set and a group mark
        /// of "1", _rela_code is used as an order number to find every linked room, and all their
        /// codes are sent together. Otherwise only this room's code is sent.
        /// </summary>
        public void RefreshRoomState(RoomMinStateModel _minstatemodel, bool isLianFang = false)
        {
            if (isLianFang)
            {
                if (_minstatemodel._group_mark == "1")
                {
                    TRRoom room = new TRRoom();
                    room._order_no = _minstatemodel._rela_code;
                    var roomCodes = RoomConnect.QueryRoomOrder(room).Select(cc => cc._room_code).ToList();
                    MessageEx.RefreshRoomStateEx(roomCodes);//调用该房间对应房态界面刷新
                }
                else
                {
                    MessageEx.RefreshRoomStateEx(_minstatemodel._room_code);//调用该房间对应房态界面刷新
                }
            }
            else
            {
                MessageEx.RefreshRoomStateEx(_minstatemodel._room_code);//调用该房间对应房态界面刷新
            }

        }
        /// <summary>
        /// Runs on the thread started by RefreshMax. The guest is found by following the order
        /// number from maxItem to its archive number. It returns quietly when there is no order, no
        /// archive number, no guest or no stored photo. The photo comes from the first matching
        /// guest.
        /// </summary>
        private void ShowImage(string orderNo, RoomMaxStateModel maxItem)
        {
            var order = UserConnect.SearchUOrder(new TUOrder { _order_no = maxItem._order_no }).FirstOrDefault();
            if (order == null) return;
            //查看宾客的头像
            if (!string.IsNullOrWhiteSpace(order._archives_no))
            {
                var userObjes = UserConnect.SearchUGuest(new TUGuest { _archives_no = order._archives_no });
                if (userObjes.Count > 0)
                {
                    byte[] buffer = HotelConnect.SearchBlobFile("t_u_guest", userObjes.First()._id.Value, "宾客相片");
                    if (buffer != null)
                    {
                        MemoryStream memStream = new MemoryStream(buffer);
                        memStream.Seek(0, SeekOrigin.Begin);
                        // The BitmapImage is built on the UI thread because the image is shown
                        // there. Invoke waits, so the stream is closed only after the UI-thread
                        // block has run.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            BitmapImage bitmapImage = new BitmapImage();
                            bitmapImage.BeginInit();
                            bitmapImage.StreamSource = memStream.Copy();
                            bitmapImage.EndInit();
                            maxItem.ImageSource = bitmapImage;
                        }));
                        memStream.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Clears the medium view's forward-state rows, then fills them for the next fourteen days.
        /// A null result leaves the rows empty. The first row of the result is dropped, and each
        /// remaining row becomes one line of cells, one per Content item.
        /// </summary>
        public void RefreshMediumFWardRoomState(RoomMinStateModel _minstatemodel)
        {
            _minstatemodel.MediumStateModel._WardRoomStates.Clear();
            DateTime dt = System.DateTime.Now.AddDays(14);
            var fwardRoomStates = UserConnect.SelectFwardRoomStateByRoomCode(dt, new Model.RoomService.TRRoom { _room_code = _minstatemodel._room_code });
            if (fwardRoomStates == null) return;
            fwardRoomStates.RemoveAt(0);
            foreach (var frs in fwardRoomStates)
            {
                ForWardRoomsModel _FWardRoomsModel = new ForWardRoomsModel();
                foreach (var content in frs.Content)
                {
                    _FWardRoomsModel._FwrRooms.Add(new FWRoomModel { _Content = content });
                }
                _minstatemodel.MediumStateModel._WardRoomStates.Add(_FWardRoomsModel);
            }
        }

        /// <summary>
        /// Same steps as RefreshMediumFWardRoomState, but it fills the detailed view's rows instead
        /// of the medium view's.
        /// </summary>
        public void RefreshMaxFWardRoomState(RoomMinStateModel _minstatemodel)
        {
            _minstatemodel.MaxStateModel._WardRoomStates.Clear();
            DateTime dt = System.DateTime.Now.AddDays(14);
            var fwardRoomStates = UserConnect.SelectFwardRoomStateByRoomCode(dt, new Model.RoomService.TRRoom { _room_code = _minstatemodel._room_code });
            if (fwardRoomStates == null) return;
            fwardRoomStates.RemoveAt(0);
            foreach (var frs in fwardRoomStates)
            {
                ForWardRoomsModel _FWardRoomsModel = new ForWardRoomsModel();
                foreach (var content in frs.Content)
                {
                    _FWardRoomsModel._FwrRooms.Add(new FWRoomModel { _Content = content });
                }
                _minstatemodel.MaxStateModel._WardRoomStates.Add(_FWardRoomsModel);
            }
        }

        /// <summary>
        /// Loads the orders for the detailed view's order number. The first order is given its
        /// deposit flag from the balance rows, and AccountsOrders is set to the order whose number
        /// matches. Only the last assignment to AccountsOrdersList stays; the Clear and the empty
        /// collection before it are replaced at once.
        /// </summary>
        public void QueryAccountOrder(RoomMaxStateModel _maxmodel)
        {
            try
            {
                AccountsOrdersList.Clear();
                AccountsOrdersList = new ObservableCollection<AccountsOrder>();
                AccountsOrdersList = UserConnect.QueryUOrder(new TUOrder
                {
                    _order_no = _maxmodel._order_no,
                });

                if (AccountsOrdersList != null && AccountsOrdersList.Count > 0)
                {
                    try
                    {
                        // Balance lookup uses the order number of the first returned order. If no
                        // balance row comes back, its ExistDeposit stays as the query set it.
                        var conTemp = new THAccounts { _no = AccountsOrdersList[0]._order_no };
                        ThAccountsList = HotelConnect.SelectHAccountsYuee(conTemp);
                        if (ThAccountsList != null && ThAccountsList.Count > 0)
                        {
                            AccountsOrdersList[0].ExistDeposit = ThAccountsList[0].ExistDeposit;
                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
                AccountsOrders = AccountsOrdersList.FirstOrDefault(x => x._order_no == _maxmodel._order_no);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Keeps the ten most recent state-log rows for the room number, through _top_count, in the
        /// detailed view. QueryRoomLog_Medium does the same for the medium view.
        /// </summary>
        public void QueryRoomLog_Max(RoomMinStateModel _minstatemodel)
        {
            _minstatemodel.MaxStateModel.RoomLogList = RoomConnect.SearchRRoomStateLog(new TRRoomStateLog { _room_num = _minstatemodel._room_no, _top_count = 10 });
        }

        public void QueryRoomLog_Medium(RoomMinStateModel _minstatemodel)
        {
            _minstatemodel.MediumStateModel.RoomLogList = RoomConnect.SearchRRoomStateLog(new TRRoomStateLog { _room_num = _minstatemodel._room_no, _top_count = 10 });
        }

        /// <summary>
        /// Replaces the detailed view's order log with the check-in log entries for the room's
        /// current order number.
        /// </summary>
        public void QueryOrderLog(RoomMinStateModel _minstatemodel)
        {
            _minstatemodel.MaxStateModel.OrderLogList.Clear();
            _minstatemodel.MaxStateModel.OrderLogList = UserConnect.SearchUCheckInLog(new TUCheckInLog { _order_no = _minstatemodel._order_no }).List;
        }

        /// <summary>
        /// Sends only the id and the lock flag. The tile is refreshed only when the service answers
        /// with the SUCCESS constant, so a failed update leaves the tile as it is.
        /// </summary>
        public void LockRoom(RoomMinStateModel rm)
        {
            var res = RoomConnect.UpdateRRoom(new TRRoom { _id = rm._id, _lock_room = 1 });
            if (res.Equals(Common.Constants.SUCCESS))
            {
                MessageEx.RefreshRoomStateEx(rm._room_code);//调用该房间对应房态界面刷新
            }
        }

        /// <summary>
        /// A room under repair is made available by closing its open repair plan in a dialog. A
        /// locked room is unlocked instead. If the room is neither, nothing happens. The unlock
        /// branch neither checks the answer nor posts a refresh, so the tile changes only when
        /// something else refreshes it.
        /// </summary>
        public void AvailableRoom(RoomMinStateModel rm)
        {
            if (rm._room_state_code == Common.Constants.OO)
            {
                // Takes the first repair plan for the room returned with the _not_state filter. If
                // none is found, the method ends without a dialog. The plan's state, end operator
                // and end time are filled in before the dialog opens.
                var repairPlan = RoomConnect.SearchRRepairPlan(new TRRepairPlan { _room_code = rm._room_code, _not_state = 3 }).FirstOrDefault();
                if (repairPlan == null) return;
                repairPlan._state = 1;
                repairPlan._end_op = Common.User.GetUser()._user_id;
                repairPlan._end_time = System.DateTime.Now;
                // The dialog is modal and owned by the main window, so this branch must run on the
                // UI thread.
                RepairResultWnd repairResultWnd = new RepairResultWnd(repairPlan, false) { Owner = Application.Current.MainWindow };
                repairResultWnd.ShowDialog();
            }
            else if (rm._lock_room == "1")
            {
                RoomConnect.UpdateRRoom(new TRRoom { _id = rm._id, _lock_room = 0 });
            }

        }

        /// <summary>
        /// 状态设置：【清洁(VC)、脏房(VD)、维修(OO)】
        /// </summary>
        /// <param name="rm">房间实体</param>
        /// <param name="roomstate">状态类型:"VC、VD、OO"</param>
        public void ChangedRoomState(RoomMinStateModel rm, string roomstate)
        {
            // UpdateorAddRRoom receives the id, the new state code and the room code. The tile is
            // refreshed only when the result equals SUCCESS.
            TRRoom room = new TRRoom
            {
                _id = rm._id,
                _room_state_code = roomstate,
                _room_code = rm._room_code

            };
            var res = RoomConnect.UpdateorAddRRoom(room);
            if (res.Equals(Common.Constants.SUCCESS))
            {
                MessageEx.RefreshRoomStateEx(rm._room_code);//调用该房间对应房态界面刷新
            }
        }

        /// <summary>
        /// Takes the room's order out of its linked group. The first relation row of the order gets
        /// a new serial as its relation code, and its group mark is cleared. If the order has no
        /// relation row, nothing is changed.
        /// </summary>
        public void CancelAllianceRoom(RoomMinStateModel rm)
        {
            var list = UserConnect.SearchUOrderRela(new TUOrderRela { _order_no = rm._order_no });
            var uo = list != null && list.Count > 0 ? list.First() : null;
            if (uo == null) return;

            uo._rela_code = WareHouseConnect.GetSerialNo(Common.Constants.DDGX);
            uo._group_mark = null;
            UserConnect.UpdateUOrderRela(uo);

            // Only this tile is reloaded. The other rooms of the former group keep their old tags
            // until they are refreshed themselves.
            RefreshMin(rm);
        }

        /// <summary>
        /// Filters the board by the six checkable dimensions. Within one dimension, checked entries
        /// combine as OR. Across dimensions, the sets combine as AND. The summary entries in
        /// _OtherConditions are not read here. The result is always taken from the full board,
        /// never from the board already shown.
        /// </summary>
        public void CheckConditionHandle(object Condition)
        {
            ObservableCollection<RoomMinStateModel> allRoomList = new ObservableCollection<RoomMinStateModel>();
            // All rooms are flattened from the full board. Filtering the shown board would lose
            // the rooms an earlier filter hid.
            LatestAllRoomStateList.ToList().ForEach(x =>
            {
                x.RModelList.ToList().ForEach(y => { 
                    allRoomList.Add(y);  
                });
            });

            ObservableCollection<RoomMinStateModel> buildingRoomList = new ObservableCollection<RoomMinStateModel>();
            ObservableCollection<RoomMinStateModel> floorRoomList = new ObservableCollection<RoomMinStateModel>();
            ObservableCollection<RoomMinStateModel> stateRoomStaus = new ObservableCollection<RoomMinStateModel>();
            ObservableCollection<RoomMinStateModel> typeRoomStaus = new ObservableCollection<RoomMinStateModel>();
            ObservableCollection<RoomMinStateModel> standardRoomStaus = new ObservableCollection<RoomMinStateModel>();
            ObservableCollection<RoomMinStateModel> guestSourceRoomStaus = new ObservableCollection<RoomMinStateModel>();

            var selectedBuildingCons = _BuildingConditions.Where(x => x._IsChecked).ToList();
            var selectedFloorCons = _FloorConditions.Where(x => x._IsChecked).ToList();
            var selectedRoomStateCons = _RoomStateConditions.Where(x => x._IsChecked).ToList();
            var selectedRoomTypeCons = _RoomTypeConditions.Where(x => x._IsChecked).ToList();
            var selectedStandardCons = _StandardConditions.Where(x => x._IsChecked).ToList();
            var selectedGuestSourceCons = _GuestSourceConditions.Where(x => x._IsChecked).ToList();

            // Each call fills its own set. A dimension with nothing checked, or with everything
            // checked, yields every room, so it does not narrow the result.
            SetChooseRes("building", buildingRoomList, allRoomList, selectedBuildingCons, _BuildingConditions);
            SetChooseRes("floor", floorRoomList, allRoomList, selectedFloorCons, _FloorConditions);
            SetChooseRes("roomState", stateRoomStaus, allRoomList, selectedRoomStateCons, _RoomStateConditions);
            SetChooseRes("roomType", typeRoomStaus, allRoomList, selectedRoomTypeCons, _RoomTypeConditions);
            SetChooseRes("standard", standardRoomStaus, allRoomList, selectedStandardCons, _StandardConditions);
            SetChooseRes("guestSource", guestSourceRoomStaus, allRoomList, selectedGuestSourceCons, _GuestSourceConditions);

            //Show chooseRes
            ObservableCollection<RoomMinStateModel> chooseRoomList = new ObservableCollection<RoomMinStateModel>();
            // Intersect keeps the rooms found in every set. For example, with building A checked
            // and VC and VD checked under state, a VC room in A is kept, an OC room in A is
            // dropped, and a VC room in building B is dropped.
            buildingRoomList.Intersect(floorRoomList).Intersect(stateRoomStaus).Intersect(typeRoomStaus).Intersect(standardRoomStaus).Intersect(guestSourceRoomStaus).ToList().ForEach(x =>
            {
                chooseRoomList.Add(x);
            });

            ObservableCollection<RoomStateModel> RoomStateList_Temp = new ObservableCollection<RoomStateModel>();
            // Sections are rebuilt in building-list order: buildings are entries with parent "0",
            // and floors are entries whose parent is that building. This differs from the title
            // order used by Refresh_Implement. Floors with no chosen rooms are left out.
            var bitems = BuildingCategoryList.Where(b => b._parent_code == "0");
                foreach (var bitem in bitems)
                {
                    if (bitem != null)
                    {
                        var fitems = BuildingCategoryList.Where(f => f._parent_code == bitem._code);
                        if (fitems != null)
                        {
                            foreach (var fitem in fitems)
                            {
                                var roomStateModel = new RoomStateModel
                                {
                                    BuildingTitle = bitem._title,
                                    FloorTitle = fitem._title,
                                    _ColumnCount = ColumnCountNow,
                                    BuildingCode = bitem._code,
                                    FloorCode = fitem._code
                                };

                                var rm = chooseRoomList.Where(r => r._building.Equals(bitem._code) && r._floor.Equals(fitem._code)).ToList();
                                if (rm.Count() > 0)
                                {
                                    foreach (var roomItem in rm)
                                    {
                                        // Kept rooms are put back to their small tile, so a tile
                                        // that was enlarged when the filter ran does not stay open
                                        // in the new layout.
                                        RecoverRoomItem(roomItem);
                                        roomStateModel.RModelList.Add(roomItem);
                                    }
                                    RoomStateList_Temp.Add(roomStateModel);
                                }
                            }
                        }
                    }
                }

                // Only the shown board is replaced. The checked flags stay set, unlike after
                // CheckRoomStateHandle.
                RoomStateList = RoomStateList_Temp;
            }
        

        /// <summary>
        /// Puts a tile back to its small, closed state: small size, both detail panels hidden,
        /// small view shown, popup closed.
        /// </summary>
        private void RecoverRoomItem(RoomMinStateModel ritem)
        {
            var rdouble = SmallRoomItemWidth;
            var cdouble = SmallRoomItemHeight;
            ritem.RestoredWidth = rdouble;
            ritem.RestoredHeight = cdouble;
            ritem.Lived_Visibility = false;
            ritem.Not_Lived_Visibility = false;
            ritem.MinState_Visibility = true;
            ritem._IsOpen = false;
        }


        /// <summary>
        /// Adds to chooseRes every room that matches any selected condition of one dimension, and
        /// skips rooms already added. Because "everything checked" is treated as "nothing checked",
        /// a room matching none of the entries, such as one whose state has no entry, still shows
        /// when every box is ticked.
        /// </summary>
        private void SetChooseRes(string conditionType, ObservableCollection<RoomMinStateModel> chooseRes, 
            ObservableCollection<RoomMinStateModel> allRoomList, List<ConditionsModel> selectedConditions, ObservableCollection<ConditionsModel> allConditions)
        {
            if(selectedConditions.Count() == 0 || selectedConditions.Count() == allConditions.Count)//没有选定楼栋，或者全选了
            {
                allRoomList.ToList().ForEach(x => 
                {
                    if(!chooseRes.Contains(x)) chooseRes.Add(x);
                });
            }
            else
            {
                foreach(var condition in selectedConditions)
                {
                    var chooseCons = new List<RoomMinStateModel>();
                    switch(conditionType)
                    {
                        case "building":
                            chooseCons = allRoomList.Where(x => x._building == condition._ConditionCode).ToList();
                            break;
                        case "floor":
                            chooseCons = allRoomList.Where(x => x._floor == condition._ConditionCode).ToList();
                            break;
                        case "roomState":
                            // Three room-state codes are not state codes. YL selects rooms due to
                            // leave, and YEZT2 and YEZT3 select by balance status. Every other
                            // code is compared with _room_state_code.
                            if(condition._ConditionCode == "YL")
                            {
                                chooseCons = allRoomList.Where(x => x._due_check_out_time == "1").ToList();
                            }
                            else if(condition._ConditionCode == "YEZT2")
                            {
                                chooseCons = allRoomList.Where(x => x._Balance == Common.Constants.YEZT2).ToList();
                            }
                            else if(condition._ConditionCode == "YEZT3")
                            {
                                chooseCons = allRoomList.Where(x => x._Balance == Common.Constants.YEZT3).ToList();
                            }
                            else
                            {
                                chooseCons = allRoomList.Where(x => x._room_state_code == condition._ConditionCode).ToList();
                            }
                            break;
                        case "roomType":
                            chooseCons = allRoomList.Where(x => x._room_type_code == condition._ConditionCode).ToList();
                            break;
                        case "standard":
                            // Standard entries are matched by name, not by code: the code goes
                            // through Convert2StdTypeName and the result is compared with
                            // _standard_type. For example, code "3" selects rooms whose
                            // _standard_type is "钟点房".
                            chooseCons = allRoomList.Where(x => x._standard_type == this.Convert2StdTypeName(condition._ConditionCode)).ToList();
                            break;
                        case "guestSource":
                            // Guest-source entries are matched by the text of their title before
                            // the first '('. For example, the title "散客(3)" compares "散客" with
                            // _market_type. The label text must therefore equal the market-type
                            // value the rooms carry.
                            chooseCons = allRoomList.Where(x => x._market_type == condition._ConditionTitile.Split(new char[] { '(' })[0]).ToList();
                            break;
                        default:
                            break;
                    }
                    chooseCons.ForEach(x => 
                    {
                        if (!chooseRes.Contains(x)) chooseRes.Add(x);
                    });
                }
            }

        }
        /// <summary>
        /// Maps the standard-type codes used by the condition entries to the names stored in
        /// _standard_type. Code "4" maps to "4" itself, and any other code gives null.
        /// </summary>
        private string Convert2StdTypeName(string p)
        {
            switch (p)
            {
                case "1":
                    return "正常入住";
                case "2":
                    return "特殊入住";
                case "3":
                    return "钟点房";
                case "4":
                    return "4";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Quick filter for the four state buttons, based on _second_value. ALL keeps every room,
        /// VC keeps VC and VD, OC keeps OC and OD, and OO keeps OO. Any other value keeps no rooms,
        /// so the board is left empty. The sections are then rebuilt as in CheckConditionHandle.
        /// </summary>
        public void CheckRoomStateHandle(THSysConstant sys)
        {
            ObservableCollection<RoomMinStateModel> allRoomList = new ObservableCollection<RoomMinStateModel>();
            LatestAllRoomStateList.ToList().ForEach(x =>
            {
                x.RModelList.ToList().ForEach(y => {
                    allRoomList.Add(y);
                });
            });

            ObservableCollection<RoomMinStateModel> chooseRoomList = new ObservableCollection<RoomMinStateModel>();
            switch (sys._second_value)
            {
                case "ALL":
                    // With ALL, the flattened list itself is used; no copy is made.
                    chooseRoomList = allRoomList;
                    break;
                case "VC":
                    allRoomList.ToList().Where(x => x._room_state_code == Common.Constants.VC || x._room_state_code == Common.Constants.VD).ToList().ForEach(y => { chooseRoomList.Add(y); });
                    break;
                case "OC":
                    allRoomList.ToList().Where(x => x._room_state_code == Common.Constants.OC || x._room_state_code == Common.Constants.OD).ToList().ForEach(y => { chooseRoomList.Add(y); });
                    break;
                case "OO":
                    allRoomList.ToList().Where(x => x._room_state_code == Common.Constants.OO).ToList().ForEach(y => { chooseRoomList.Add(y); });
                    break;
                default:
                    break;
            }

            ObservableCollection<RoomStateModel> RoomStateList_Temp = new ObservableCollection<RoomStateModel>();
            var bitems = BuildingCategoryList.Where(b => b._parent_code == "0");
            foreach (var bitem in bitems)
            {
                if (bitem != null)
                {
                    var fitems = BuildingCategoryList.Where(f => f._parent_code == bitem._code);
                    if (fitems != null)
                    {
                        foreach (var fitem in fitems)
                        {
                            var roomStateModel = new RoomStateModel
                            {
                                BuildingTitle = bitem._title,
                                FloorTitle = fitem._title,
                                _ColumnCount = ColumnCountNow,
                                BuildingCode = bitem._code,
                                FloorCode = fitem._code
                            };

                            var rm = chooseRoomList.Where(r => r._building.Equals(bitem._code) && r._floor.Equals(fitem._code)).ToList();
                            if (rm.Count() > 0)
                            {
                                foreach (var roomItem in rm)
                                {
                                    RecoverRoomItem(roomItem);
                                    roomStateModel.RModelList.Add(roomItem);
                                }
                                RoomStateList_Temp.Add(roomStateModel);
                            }
                        }
                    }
                }
            }

            RoomStateList = RoomStateList_Temp;
            // Afterwards the state, type, building and floor checks are cleared, so the quick
            // filter and the condition panel do not appear to apply together. The standard and
            // guest-source checks are not cleared.
            RecoverConditionStaus();
        }

        /// <summary>
        /// Clears the checked flags of the room-state, room-type, building and floor entries only.
        /// </summary>
        private void RecoverConditionStaus()
        {
            foreach (var condition in _RoomStateConditions)
            {
                condition._IsChecked = false;
            }
            foreach (var condition in _RoomTypeConditions)
            {
                condition._IsChecked = false;
            }
            foreach (var condition in _BuildingConditions)
            {
                condition._IsChecked = false;
            }
            foreach (var condition in _FloorConditions)
            {
                condition._IsChecked = false;
            }
        }

        /// <summary>
        /// Removes from the shown board every section whose Title differs from the given one. It
        /// loops over a snapshot, so removing from the live list does not break the loop. The full
        /// board is untouched, so a later filter brings the other sections back.
        /// </summary>
        public void RefreshByBuilding(string title)
        {
            foreach (RoomStateModel room in RoomStateList.ToList())
            {
                if (room.Title != title)
                    RoomStateList.Remove(room);
            }
        }

        /// <summary>
        /// Runs on a thread of its own after a load or a patch. It counts rooms from the full board
        /// and queries the reservation services. Each result is handed to the UI thread with
        /// Invoke, so bound collections are replaced there. Every list of conditions is rebuilt
        /// with all its boxes unchecked.
        /// </summary>
        public void InitializeCondition()
        {
            #region 1.获取筛选条件

            //1.1 获取五种条件
            //1.1.1 【房间状态条件】
            var allRoomList = new ObservableCollection<RoomMinStateModel>();
            LatestAllRoomStateList.ToList().ForEach(x =>
            {
                x.RModelList.ToList().ForEach(y => { 
                    allRoomList.Add(y);  
                });
            });
            // Occupied means OC or OD. That count is used both for the occupied label and for the
            // occupancy ratio.
            int allCount = allRoomList.Count;
            int occupyCount = allRoomList.Where(x => x._room_state_code == Common.Constants.OC || x._room_state_code == Common.Constants.OD).Count();

            // The first four state constants are renamed by position: all, vacant, occupied and
            // repair. So the constants of type "2" must number at least four and come in that
            // order. Vacant counts VC and VD together.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                _hSysConstant[0]._name = "全部" + "(" + allCount + ")";
                _hSysConstant[1]._name = "空房" + "(" + allRoomList.Where(x => x._room_state_code == Common.Constants.VC || x._room_state_code == Common.Constants.VD).Count() + ")";
                _hSysConstant[2]._name = "住人" + "(" + occupyCount + ")";
                _hSysConstant[3]._name = "维修" + "(" + allRoomList.Where(x => x._room_state_code == Common.Constants.OO).Count() + ")";
            }));

            // Float division gives the occupancy ratio. For example, 30 occupied out of 120 gives
            // 0.25. With no rooms at all, 0/0 gives NaN rather than an exception.
            Rents = (float)occupyCount / (float)allCount;

            int vcRoomCount = 0, vdRoomCount = 0, ocRoomCount = 0, odRoomCount = 0, ooRoomCount = 0;
            int ylRoomCount = 0, cyRoomCount = 0, qkRoomCount = 0;
            vcRoomCount = allRoomList.Where(x => x._room_state_code == Common.Constants.VC).Count();
            vdRoomCount = allRoomList.Where(x => x._room_state_code == Common.Constants.VD).Count();
            ocRoomCount = allRoomList.Where(x => x._room_state_code == Common.Constants.OC).Count();
            odRoomCount = allRoomList.Where(x => x._room_state_code == Common.Constants.OD).Count();
            ooRoomCount = allRoomList.Where(x => x._room_state_code == Common.Constants.OO).Count();
            ylRoomCount = allRoomList.Where(x => x._due_check_out_time == "1").Count();
            cyRoomCount = allRoomList.Where(x => x._Balance == Common.Constants.YEZT2).Count();
            qkRoomCount = allRoomList.Where(x => x._Balance == Common.Constants.YEZT3).Count();
            var roomStateConds = new ObservableCollection<ConditionsModel>();
            // Each title pairs a label with its count, so "空净(4)" means four clean vacant rooms.
            // The room-state filter reads only _ConditionCode, never the title.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                roomStateConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "VC", _ConditionTitile = "空净" + "(" + vcRoomCount + ")" });
                roomStateConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "VD", _ConditionTitile = "空脏" + "(" + vdRoomCount + ")" });
                roomStateConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "OC", _ConditionTitile = "住人净" + "(" + ocRoomCount + ")" });
                roomStateConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "OD", _ConditionTitile = "住人脏" + "(" + odRoomCount + ")" });
                roomStateConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "OO", _ConditionTitile = "维修" + "(" + ooRoomCount + ")" });
                roomStateConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "YL", _ConditionTitile = "预离" + "(" + ylRoomCount + ")" });
                roomStateConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "YEZT2", _ConditionTitile = "催押" + "(" + cyRoomCount + ")" });
                roomStateConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "YEZT3", _ConditionTitile = "欠款" + "(" + qkRoomCount + ")" });
            }));
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                _RoomStateConditions = roomStateConds;
            }));

            //1.1.2 【房间类型条件】
            var roomTypes = RoomConnect.SearchRRoomType(new TRRoomType());
            var roomTypeConds = new ObservableCollection<ConditionsModel>();
            // Today's reservations are rows with "roomtype_code" and "amount" columns. The due-out
            // rooms are rows with a "room_type_code" column. Both are read per room type below.
            var reserves = UserConnect.GetTodayReserveRoomNum(User.GetHotel()._hotel_code);
            var yl_rooms = UserConnect.SelectYLRoom(new TUOrder { _hotelcode = User.GetHotel()._hotel_code }).ToList();
            foreach (var type in roomTypes)
            {
                int typeRoomCount = 0, utypeRoomCount = 0, reserveCount = 0, ylCount = 0;
                reserves.Where(res => res["roomtype_code"].ToString() == type._room_type_code)
                    .ToList().ForEach(x => reserveCount += Convert.ToInt32(x["amount"]));
                ylCount = yl_rooms.Where(cc => cc["room_type_code"].ToString() == type._room_type_code)
                    .ToList().Count;
                typeRoomCount = allRoomList.Where(x => x._room_type_code == type._room_type_code).Count();
                // The free figure for a type is its vacant rooms, minus the amounts reserved
                // today, plus the rooms due to leave. For example, 4 vacant, 3 reserved and 1 due
                // out give 2, shown as "Title(10/2)" for a type with 10 rooms. The result can go
                // below zero.
                utypeRoomCount = allRoomList.Where(x => x._room_type_code == type._room_type_code && 
                    (x._room_state_code == Common.Constants.VC || x._room_state_code == Common.Constants.VD)).Count() - reserveCount + ylCount;

                // Room types that have no rooms on the board get no entry.
                if (typeRoomCount > 0)
                {
                    roomTypeConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = type._room_type_code, _ConditionTitile = type._room_type_title + "(" + typeRoomCount + "/" + utypeRoomCount + ")" });
                }
            }
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                _RoomTypeConditions = roomTypeConds;
            }));

            //1.1.3 【楼栋条件】【楼层条件】
            var buildingConds = new ObservableCollection<ConditionsModel>();
            var floorConds = new ObservableCollection<ConditionsModel>();
            // Entries in the building list whose parent is "0" become building conditions, and all
            // others become floor conditions. Each title shows the total rooms, then the vacant VC
            // and VD rooms.
            foreach (var bc in BuildingCategoryList)
            {
                if (bc._parent_code.Equals("0"))//如果是building
                {
                    // Codes already present are skipped, so the first entry with a code wins.
                    // Floor conditions are keyed by the floor code alone, so a second building's
                    // floor with the same code gets no entry of its own. Filtering by a floor code
                    // matches rooms in every building that uses it.
                    bool exist = false;
                    foreach (var buildingCon in buildingConds)
                    {
                        if (buildingCon._ConditionCode.Equals(bc._code))
                        {
                            exist = true;
                        }
                    }
                    if (!exist)
                    {
                        int buildingRoomCount = 0, ubuildingRoomCount = 0;
                        buildingRoomCount = allRoomList.Where(x => x._building == bc._code).Count();
                        ubuildingRoomCount = allRoomList.Where(x => x._building == bc._code &&
                            (x._room_state_code == Common.Constants.VC || x._room_state_code == Common.Constants.VD)).Count();
                        buildingConds.Add(new ConditionsModel { _ConditionCode = bc._code, _ConditionTitile = bc._title + "(" + buildingRoomCount + "/" + ubuildingRoomCount + ")", _IsChecked = false });


                    }
                }
                else//if floor
                {
                    bool exist = false;
                    foreach (var floorCon in floorConds)
                    {
                        if (floorCon._ConditionCode.Equals(bc._code))
                        {
                            exist = true;
                        }
                    }
                    if (!exist)
                    {
                        // A floor's counts are limited to its parent building, and its title is
                        // that building's title followed by the floor's. For example, building B
                        // with floor F gives "BF(6/2)".
                        var building = BuildingCategoryList.Where(x => x._code == bc._parent_code).FirstOrDefault();
                        int floorRoomCount = 0;
                        int noOccupiedRoomCount = 0;
                        floorRoomCount = allRoomList.Where(x => x._floor == bc._code && x._building == building._code).Count();
                        noOccupiedRoomCount = allRoomList.Where(x => x._floor == bc._code && x._building == building._code &&
                            (x._room_state_code == Common.Constants.VC || x._room_state_code == Common.Constants.VD)).Count();
                        floorConds.Add(new ConditionsModel { _ConditionCode = bc._code, _ConditionTitile = building._title + bc._title + "(" + floorRoomCount + "/" + noOccupiedRoomCount + ")", _IsChecked = false });
                    }
                }
            }
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                _BuildingConditions = buildingConds;
                _FloorConditions = floorConds;
            }));

            //1.1.4 【标准类型条件】
            var yl_count = 0;
            var n_house_count = 0;
            var s_house_count = 0;
            var o_house_count = 0;

            // The counts use the same names that Convert2StdTypeName gives for codes 1 to 4, so
            // each entry counts exactly the rooms its filter would select.
            yl_count = allRoomList.Where(x => x._standard_type == "正常入住").Count();
            n_house_count = allRoomList.Where(x => x._standard_type == "特殊入住").Count();
            s_house_count = allRoomList.Where(x => x._standard_type == "钟点房").Count();
            o_house_count = allRoomList.Where(x => x._standard_type == "4").Count();
            var standardConds = new ObservableCollection<ConditionsModel>();
            standardConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "1", _ConditionTitile = "全天房" + "(" + yl_count + ")" });
            standardConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "2", _ConditionTitile = "特殊房" + "(" + n_house_count + ")" });
            standardConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "3", _ConditionTitile = "钟点房" + "(" + s_house_count + ")" });
            standardConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "4", _ConditionTitile = "免费房" + "(" + o_house_count + ")" });
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                _StandardConditions = standardConds;
            }));

            //1.1.5 【客人来源条件】
            int s_count = 0, h_count = 0, d_count = 0, only_count = 0;
            // The counts use the market-type constants, while the filter matches the label text
            // before '('. The two agree only when each constant equals its label.
            s_count = allRoomList.Where(x => x._market_type == Common.Constants.KYSK).Count();
            h_count = allRoomList.Where(x => x._market_type == Common.Constants.KYHY).Count();
            d_count = allRoomList.Where(x => x._market_type == Common.Constants.KYDW).Count();
            only_count = allRoomList.Where(x => x._market_type == Common.Constants.KYZJ).Count();
            var guestSourceConds = new ObservableCollection<ConditionsModel>();
            guestSourceConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "FIT", _ConditionTitile = "散客" + "(" + s_count + ")" });
            guestSourceConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "MEMBER", _ConditionTitile = "会员" + "(" + h_count + ")" });
            guestSourceConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "UNIT", _ConditionTitile = "单位" + "(" + d_count + ")" });
            guestSourceConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "AGENT", _ConditionTitile = "中介" + "(" + only_count + ")" });
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                _GuestSourceConditions = guestSourceConds;
            }));

            //1.a.6 【其它条件】
            int input_rooms = 0, yyin_rooms = 0, group_rooms = 0, lfcjf_rooms = 0;
            // Reservations come from the search with _in_time2 set to now, and only those whose
            // arrival date is today are kept. Each reserved room whose state is not "1" counts as
            // booked today. States "2" and "3" also count as booked and already checked in.
            Model.UserService.TUReserve reserve = new TUReserve { _in_time2 = DateTime.Now };
            var tureserves = UserConnect.SearchUReserve(reserve);
            var re = tureserves.ToList().Where(x => x._in_time.Value.Date == DateTime.Now.Date).ToList();
            foreach (var reserveList in re)
            {
                var rreserve = UserConnect.SearchUReserveRoom(new TUReserveRoom { _main_order_no = reserveList._order_no });
                foreach (var rv in rreserve)
                {
                    if (rv._ReserveRoom._state != "1")
                    {
                        input_rooms++;
                        if (rv._ReserveRoom._state == "2" || rv._ReserveRoom._state == "3")
                        {
                            yyin_rooms++;
                        }
                    }
                }
            }
            // Group mark "1" is counted under 在住联房 (code 7) and group mark "2" under 在住团队 (code
            // 6). None of these summary entries has a filter.
            group_rooms = allRoomList.Where(x => x._group_mark == "1").Count();
            lfcjf_rooms = allRoomList.Where(x => x._group_mark == "2").Count();
            var otherConds = new ObservableCollection<ConditionsModel>();
            otherConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "4", _ConditionTitile = "今日预订房数：" + input_rooms + "间" });
            otherConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "5", _ConditionTitile = "预订已入住：" + yyin_rooms + "间" });
            otherConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "6", _ConditionTitile = "在住团队：" + lfcjf_rooms + "间" });
            otherConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "7", _ConditionTitile = "在住联房：" + group_rooms + "间" });
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                _OtherConditions = otherConds;
            }));
            #endregion
        }
        public System.EventHandler<CustomEventArgs> NotfityStoreManagerEvent;

        protected virtual void OnNotfityStoreManagerEvent(CustomEventArgs args)
        {
            // The delegate is copied to a local first, so a handler removed by another thread
            // between the null check and the call cannot cause a null call.
            System.EventHandler<CustomEventArgs> handler = NotfityStoreManagerEvent;
            handler?.Invoke(this, args);
        }

        private void init()
        {

        }

        private void permissiong()
        {
        }
        #region FW弹出框
        private double _FwPopup_medi_Height;

        /// <summary>
        /// Height of the board's popup, exposed for binding. It has no other logic.
        /// </summary>
        public double FwPopup_medi_Height
        {
            get { return _FwPopup_medi_Height; }
            set
            {
                _FwPopup_medi_Height = value;
                RaisePropertyChanged("FwPopup_medi_Height");
            }
        }
        #endregion
    }

}
