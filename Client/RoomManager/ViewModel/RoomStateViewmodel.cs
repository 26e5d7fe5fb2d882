/*
 * Backs the room status board: it loads every room with its order state from the room service,
 * groups the tiles by building and floor into RoomStateList, and keeps the unfiltered result in
 * LatestAllRoomStateList as the source for every filter, search and team choice. Refresh sets
 * IsBusy through the dispatcher, and that setter starts a BackgroundWorker running
 * Refresh_Implement. Once the board is assigned, the load starts InitializeCondition on its own
 * thread to rebuild the filter lists and their counts, and each bound collection is handed over
 * through the WPF dispatcher. Single-room updates arrive as "刷新房态" messenger notifications and go
 * through RefreshRoomList under lockObj, which swaps the changed tiles in both lists and rebuilds
 * the counts again. RefreshMin, RefreshMedium, RefreshMax and the query methods fill the detail
 * models of one tile on demand, and the room actions call MessageEx.RefreshRoomStateEx after a
 * successful service update.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Model;
using Model.RoomService;
using Model.Common;
using Model.ServiceConnect;
using Model.UserModels;
using Model.HotelModels;
using System.Windows.Input;
using System.Windows.Controls;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Prism.Regions;
using Model.UserService;
using Microsoft.Practices.Prism.Commands;
using Common;
using Common.ViewModelBase;
using Model.HotelService;
using System.ServiceModel;
using System.Windows.Media;
using System.Windows;
using System.Windows.Media.Imaging;
using System.IO;
using RoomManager.Bussiness;
using System.ComponentModel.DataAnnotations;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;
using Common.Event;
using Common.Control;
using Model.Message;
using System.ComponentModel.DataAnnotations.Schema;
using RoomManager.ChildWindow;
using log4net;
using TRRoom = Model.RoomService.TRRoom;
using UserTRRoom = Model.RoomService.TRRoom;

namespace RoomManager.ViewModel
{
    /// <summary>
    /// View model for the room status board. It holds every room grouped by building and floor, the
    /// filter lists with live counts, the tile size, and the detail loaders for the medium and max
    /// tile views.
    /// </summary>
    public class RoomStateViewModel : BaseViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// log4net logger for the catch blocks in this class, including the ones that run on the
        /// message thread, the photo thread and the condition rebuild thread, where an escaping
        /// exception would have no caller to reach.
        /// </summary>
        private ILog log = LogManager.GetLogger(typeof(RoomStateViewModel));
        private IUnityContainer _unity;
        private IRegionManager _region;

        /// <summary>
        /// Taken by RefreshRoomList so that room updates pushed from several message threads
        /// replace tiles one batch at a time.
        /// </summary>
        public object lockObj = new object();

        /// <summary>
        /// Busy indicator text. It starts as Constants.TOOLTIPSLEEP and changes only through the
        /// BusyContent setter.
        /// </summary>
        private string _BusyContent = Constants.TOOLTIPSLEEP;
        /// <summary>
        /// Backing flag for IsBusy. Assign through the property and not this field, because the
        /// property setter is what starts the background load.
        /// </summary>
        private bool _IsBusy;

        #region 自定义大小
        /// <summary>
        /// Backing value for the _LoadWidth binding.
        /// </summary>
        private double _loadwidth;
        /// <summary>
        /// Backing value for _IsOneLoad. It starts true.
        /// </summary>
        private bool isoneload = true;

        /// <summary>
        /// 列数
        /// </summary>
        private int _ColumnCountNow = 6;
        /// <summary>
        /// Starting board width. With 150-wide tiles, 964 / 150 truncates to 6 columns, which
        /// matches the initial ColumnCountNow.
        /// </summary>
        private double _RoomStateGridWidth = 964;

        /// <summary>
        /// 列数
        /// </summary>
        public int ColumnCountNow
        {
            get { return _ColumnCountNow; }
            set
            {
                _ColumnCountNow = value;
                RaisePropertyChanged("ColumnCountNow");
            }
        }

        /// <summary>
        /// 房态盘宽度
        /// </summary>
        public double RoomStateGridWidth
        {
            get { return _RoomStateGridWidth; }
            set
            {
                _RoomStateGridWidth = value;
                RaisePropertyChanged("RoomStateGridWidth");
            }
        }

        /// <summary>
        /// Display labels for the tile sizes. SetRoomItemSize switches on these exact strings, so a
        /// label that is renamed here without changing that switch falls to its default large size.
        /// </summary>
        private ObservableCollection<string> _RoomItemSizeList = new ObservableCollection<string>() { "大", "中", "小" };
        /// <summary>
        /// 房态盘尺寸列表
        /// </summary>
        public ObservableCollection<string> RoomItemSizeList
        {
            get { return _RoomItemSizeList; }
            set
            {
                _RoomItemSizeList = value;
                RaisePropertyChanged("RoomItemSizeList");
            }
        }
        /// <summary>
        /// Starts at "大". The constructor replaces it through InitRoomStateItemSize with the cached
        /// choice before any tile exists.
        /// </summary>
        private string _SelectedRoomItemSize = "大";

        /// <summary>
        /// Restores the tile size from the cache, or seeds the cache with "大" for 480 on first use.
        /// ExecSelectedRoomItemSize writes the cache entry again on each choice.
        /// </summary>
        private void InitRoomStateItemSize()
        {
            string size = "大";
            if (!CacheHelper.IsContains(casheEnum.RoomStateItemSize))
            {
                CacheHelper.Add(casheEnum.RoomStateItemSize, "大", 480);
                size = "大";
            }
            else
            {
                // A cached value that is none of the three labels is still assigned to
                // SelectedRoomItemSize as is, while SetRoomItemSize sizes the tiles as large for
                // it.
                size = CacheHelper.Get<string>(casheEnum.RoomStateItemSize);
            }
            // Only the picker value and the width and height fields change here. Existing tiles
            // are not touched because, at construction, RoomStateList is still the empty
            // collection from its field initializer.
            SelectedRoomItemSize = size;
            SetRoomItemSize(size);
        }

        /// <summary>
        /// 选择的房态大小
        /// </summary>
        public string SelectedRoomItemSize
        {
            get { return _SelectedRoomItemSize; }
            set
            {
                _SelectedRoomItemSize = value;
                RaisePropertyChanged("SelectedRoomItemSize");
            }
        }

        /// <summary>
        /// 选择房态大小指令
        /// </summary>
        public DelegateCommand SelectedRoomItemSizeCommand
        {
            get
            {
                // A new DelegateCommand is built on every get, so each binding holds the instance
                // it read. The can-execute check returns true, so the size picker command is never
                // disabled.
                return new DelegateCommand(ExecSelectedRoomItemSize, CanExecSelectedRoomItemSize);
            }
        }

        /// <summary>
        /// Applies the chosen tile size to every tile on the board and stores the choice in the
        /// cache, replacing any existing entry.
        /// </summary>
        private void ExecSelectedRoomItemSize()
        {
            string size = SelectedRoomItemSize;
            if (CacheHelper.IsContains(casheEnum.RoomStateItemSize))
            {
                CacheHelper.Remove(casheEnum.RoomStateItemSize);
            }
            CacheHelper.Add(casheEnum.RoomStateItemSize, SelectedRoomItemSize, 480);
            SetRoomItemSize(size);
            // Integer division truncates. For example, 964 / 150 gives 6 columns and 964 / 75
            // gives 12.
            ColumnCountNow = (int)(RoomStateGridWidth / SmallRoomItemWidth);
            // Only the shown board is resized here. Tiles in floor groups that a filter has hidden
            // pick up the new size later, when a filter, search or team choice rebuilds the board
            // and RecoverRoomItem sets them from the current SmallRoomItemWidth and
            // SmallRoomItemHeight.
            for (int i = 0; i < RoomStateList.Count; i++)
            {
                // Each floor group receives the same column count computed above, so every shown
                // floor uses one column count for the current width.
                this.RoomStateList[i]._ColumnCount = ColumnCountNow;

                ObservableCollection<RoomMinStateModel> models = this.RoomStateList[i].RModelList;
                for (int j = 0; j < models.Count; j++)
                {
                    RoomMinStateModel temp = models[j];
                    // This collapses the tile to the same state that RecoverRoomItem produces,
                    // except that _IsOpen is left unchanged here.
                    temp.Lived_Visibility = false;
                    temp.Not_Lived_Visibility = false;
                    temp.MinState_Visibility = true;
                    temp.RestoredWidth = this.SmallRoomItemWidth;
                    temp.RestoredHeight = this.SmallRoomItemHeight;
                    // Removing the tile and inserting it back at the same index raises
                    // collection-change notifications. This makes the tile redraw at its new width
                    // and height while keeping its position.
                    models.Remove(temp);
                    models.Insert(j, temp);
                }
            }
        }

        /// <summary>
        /// 设置房态盘大小
        /// </summary>
        /// <param name="size"></param>
        private void SetRoomItemSize(string size)
        {
            // Unknown size strings are shown at the large size, so the cached value never leaves
            // the tiles unsized.
            switch (size)
            {
                // Large and medium differ only in height (100 against 50), so both give the same
                // column count. Small halves the width to 75, which doubles the columns, for
                // example from 6 to 12 at width 964.
                case "大":
                    SmallRoomItemWidth = 150d;
                    SmallRoomItemHeight = 100d;
                    break;
                case "中":
                    SmallRoomItemWidth = 150d;
                    SmallRoomItemHeight = 50d;
                    break;
                case "小":
                    SmallRoomItemWidth = 75d;
                    SmallRoomItemHeight = 50d;
                    break;
                default:
                    SmallRoomItemWidth = 150d;
                    SmallRoomItemHeight = 100d;
                    break;
            }
        }
        /// <summary>
        /// Returns true unconditionally, so SelectedRoomItemSizeCommand can run at any time.
        /// </summary>
        private bool CanExecSelectedRoomItemSize()
        {
            return true;
        }

        /// <summary>
        /// 默认宽度
        /// </summary>
        public double SmallRoomItemWidth = 150d;

        /// <summary>
        ///  默认高度
        /// </summary>
        public double SmallRoomItemHeight = 100d;

        #endregion

        /// <summary>
        /// 出租率
        /// </summary>
        private float _Rents = 0f;
        /// <summary>
        /// 出租率
        /// </summary>
        public float Rents
        {
            get { return _Rents; }
            set
            {
                // Set from InitializeCondition on a worker thread as occupied rooms (OC plus OD)
                // divided by all rooms. For example, 30 occupied out of 120 gives 0.25.
                _Rents = value;
                this.RaisePropertyChanged("Rents");
            }
        }

        /// <summary>
        /// 系统全局变量
        /// </summary>
        private ObservableCollection<THSysConstant> hsysconstant = new ObservableCollection<THSysConstant>();
        /// <summary>
        /// Room state colour constants of type "2". InitializeCondition overwrites the names of
        /// entries 0 to 3 with live counts, so at least four entries are expected in that order.
        /// </summary>
        public ObservableCollection<THSysConstant> _hSysConstant
        {
            get
            {
                return hsysconstant;
            }
            set
            {
                // Refresh_Implement assigns a fresh service result here on each load, and
                // InitializeCondition renames entries 0 to 3 of it. Bindings therefore depend on
                // this notification and on the entries' own names.
                hsysconstant = value;
                this.RaisePropertyChanged("_hSysConstant");
            }
        }

        /// <summary>
        /// 最近10条操作日志
        /// </summary>
        private ObservableCollection<TUOrder> _checkinloglist = new ObservableCollection<TUOrder>();
        /// <summary>
        /// 最近10条操作日志
        /// </summary>
        public ObservableCollection<TUOrder> _CheckInLogList
        {
            get
            {
                return _checkinloglist;
            }
            set
            {
                // RefreshCheckInLog clears and refills the current instance rather than assigning
                // a new one, so the view keeps the same collection.
                _checkinloglist = value;
                this.RaisePropertyChanged("_CheckInLogList");
            }
        }

        /// <summary>
        /// 楼设置集合
        /// </summary>
        private ObservableCollection<BuildingCategory> _buildingcategorylist = new ObservableCollection<BuildingCategory>();
        /// <summary>
        /// 楼设置集合
        /// </summary>
        public ObservableCollection<BuildingCategory> BuildingCategoryList
        {
            get
            {
                return _buildingcategorylist;
            }
            set
            {
                // Replaced with a fresh service result by Refresh_Implement and RefreshRoomList.
                // Entries whose parent code is "0" are buildings, and the other entries are floors
                // whose parent code names their building. Every board rebuild and
                // InitializeCondition walk the list on that rule.
                _buildingcategorylist = value;
                this.RaisePropertyChanged("BuildingCategoryList");
            }
        }

        /// <summary>
        /// 房态集合
        /// </summary>
        private ObservableCollection<RoomStateModel> _roomstatelist = new ObservableCollection<RoomStateModel>();
        /// <summary>
        /// 房态集合
        /// </summary>
        public ObservableCollection<RoomStateModel> RoomStateList
        {
            get
            {
                return _roomstatelist;
            }
            set
            {
                // A full load and each filter, search or team choice assign a new collection here.
                // RefreshByBuilding removes floor groups from the current collection in place, and
                // RefreshRoomList replaces single tiles inside its floor groups.
                _roomstatelist = value;
                this.RaisePropertyChanged("RoomStateList");
            }
        }

        /// <summary>
        /// Full, unfiltered board from the last complete load. Every filter and search rebuilds
        /// RoomStateList from this list, never from the currently shown one.
        /// </summary>
        private ObservableCollection<RoomStateModel> _LatestAllRoomStateList = new ObservableCollection<RoomStateModel>();

        /// <summary>
        /// Set from the background load thread. Between full loads, RefreshRoomList replaces
        /// updated tiles inside its floor groups on the UI thread, so later filters see the new
        /// tile instances.
        /// </summary>
        public ObservableCollection<RoomStateModel> LatestAllRoomStateList
        {
            get { return _LatestAllRoomStateList; }
            set
            {
                _LatestAllRoomStateList = value;
                this.RaisePropertyChanged("LatestAllRoomStateList");
            }
        }

        private RoomModel _room;
        /// <summary>
        /// 房间单集合
        /// </summary>
        public RoomModel Room
        {
            get
            {
                // Created on first read, so a binding never reads null here even after null has
                // been assigned. The account and condition list getters below use the same lazy
                // pattern.
                if (_room == null)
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

        private ObservableCollection<AccountsOrder> _accountsOrdersList = null;
        /// <summary>
        /// 账目结果集集合
        /// </summary>
        public ObservableCollection<AccountsOrder> AccountsOrdersList
        {
            get
            {
                if (_accountsOrdersList == null)
                {
                    _accountsOrdersList = new ObservableCollection<AccountsOrder>();
                }
                return _accountsOrdersList;
            }
            set
            {
                // QueryAccountOrder assigns the service result here directly. If that result is
                // null, the next read of the property creates and keeps an empty list.
                _accountsOrdersList = value;
                RaisePropertyChanged("AccountsOrdersList");
            }
        }

        private AccountsOrder _accountsOrders;
        /// <summary>
        /// 账目结果集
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
                // QueryAccountOrder sets this to the row matching the max view's order number, or
                // to null when no row matches. The getter then turns null into a new empty
                // AccountsOrder.
                _accountsOrders = value;
                RaisePropertyChanged("AccountsOrders");
            }
        }

        /// <summary>
        /// 账目列表
        /// </summary>
        private ObservableCollection<Accounts> _thAccounts = null;
        /// <summary>
        /// 账目列表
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
                // Set from SelectHAccountsYuee in QueryAccountOrder, where only the first row is
                // read.
                _thAccounts = value;
                RaisePropertyChanged("ThAccountsList");
            }
        }

        #region 筛选条件

        /// <summary>
        /// 房间状态条件
        /// </summary>
        private ObservableCollection<ConditionsModel> _roomstateconditions = null;
        /// <summary>
        /// 房间状态条件
        /// </summary>
        public ObservableCollection<ConditionsModel> _RoomStateConditions
        {
            // Like the other condition lists, the getter creates an empty list on first read, so
            // CheckConditionHandle can run before InitializeCondition has filled anything. An
            // empty list counts as nothing checked and does not narrow the board.
            get
            {
                if (_roomstateconditions == null)
                {
                    _roomstateconditions = new ObservableCollection<ConditionsModel>();
                }
                return _roomstateconditions;
            }
            set
            {
                // InitializeCondition replaces this list through the dispatcher with new
                // ConditionsModel objects, all unchecked. Any check marks from before a rebuild
                // are dropped, even though the board may still show the filtered result they
                // produced.
                _roomstateconditions = value;
                RaisePropertyChanged("_RoomStateConditions");
            }
        }

        /// <summary>
        /// 房间类型条件
        /// </summary>
        private ObservableCollection<ConditionsModel> _roomtypeconditions = null;
        /// <summary>
        /// 房间类型条件
        /// </summary>
        public ObservableCollection<ConditionsModel> _RoomTypeConditions
        {
            get
            {
                if (_roomtypeconditions == null)
                {
                    _roomtypeconditions = new ObservableCollection<ConditionsModel>();
                }
                return _roomtypeconditions;
            }
            set
            {
                // InitializeCondition adds entries only for room types that have at least one room
                // on the board. Each title reads as "name(total/free)".
                _roomtypeconditions = value;
                RaisePropertyChanged("_RoomTypeConditions");
            }
        }

        /// <summary>
        /// 楼设置条件
        /// </summary>
        private ObservableCollection<ConditionsModel> _buildingconditions = null;
        /// <summary>
        /// 楼设置条件
        /// </summary>
        public ObservableCollection<ConditionsModel> _BuildingConditions
        {
            get
            {
                if (_buildingconditions == null)
                {
                    _buildingconditions = new ObservableCollection<ConditionsModel>();
                }
                return _buildingconditions;
            }
            set
            {
                // Holds only category entries whose parent code is "0". Each title reads as
                // "title(total/vacant)".
                _buildingconditions = value;
                RaisePropertyChanged("_BuildingConditions");
            }
        }

        /// <summary>
        ///  楼层设置条件
        /// </summary>
        private ObservableCollection<ConditionsModel> _floorconditions = null;
        /// <summary>
        /// 楼层设置条件
        /// </summary>
        public ObservableCollection<ConditionsModel> _FloorConditions
        {
            get
            {
                if (_floorconditions == null)
                {
                    _floorconditions = new ObservableCollection<ConditionsModel>();
                }
                return _floorconditions;
            }
            set
            {
                // Entries are keyed by floor code alone. A floor whose code is already listed
                // under another building is skipped, and the floor filter matches that code in
                // every building.
                _floorconditions = value;
                RaisePropertyChanged("_FloorConditions");
            }
        }

        /// <summary>
        /// 标准集类
        /// </summary>
        private ObservableCollection<ConditionsModel> _standardconditions;
        /// <summary>
        /// 标准集类
        /// </summary>
        public ObservableCollection<ConditionsModel> _StandardConditions
        {
            get
            {
                if (_standardconditions == null)
                {
                    _standardconditions = new ObservableCollection<ConditionsModel>();
                }
                return _standardconditions;
            }
            set
            {
                // Four fixed entries with codes "1" to "4". Convert2StdTypeName turns each code
                // back into the stored standard type name for matching.
                _standardconditions = value;
                RaisePropertyChanged("_StandardConditions");
            }
        }

        /// <summary>
        /// 客人来源
        /// </summary>
        private ObservableCollection<ConditionsModel> _guestSourceConditions = null;
        /// <summary>
        /// 客人来源
        /// </summary>
        public ObservableCollection<ConditionsModel> _GuestSourceConditions
        {
            get
            {
                if (_guestSourceConditions == null)
                {
                    _guestSourceConditions = new ObservableCollection<ConditionsModel>();
                }
                return _guestSourceConditions;
            }
            set
            {
                // Four fixed entries. SetChooseRes matches rooms on the title text before "(", not
                // on _ConditionCode.
                _guestSourceConditions = value;
                RaisePropertyChanged("_GuestSourceConditions");
            }
        }

        /// <summary>
        /// 渠道
        /// </summary>
        private ObservableCollection<ConditionsModel> _channelConditions = null;
        /// <summary>
        /// 渠道
        /// </summary>
        public ObservableCollection<ConditionsModel> _ChannelConditions
        {
            get
            {
                if (_channelConditions == null)
                {
                    _channelConditions = new ObservableCollection<ConditionsModel>();
                }
                return _channelConditions;
            }
            set
            {
                // Six fixed entries. Rooms are matched by a substring of their order type against
                // the title text before "(", so the codes play no part in filtering.
                _channelConditions = value;
                RaisePropertyChanged("_ChannelConditions");
            }
        }

        /// <summary>
        /// 团队房
        /// </summary>
        private ObservableCollection<ConditionsModel> _teamObc;
        /// <summary>
        /// As built by InitializeCondition, entry 0 is the "全部" item with an empty code.
        /// SetTeamOrUnoinRes and the selection reset both rely on that position.
        /// </summary>
        public ObservableCollection<ConditionsModel> _TeamObc
        {
            get
            {
                if (_teamObc == null)
                {
                    _teamObc = new ObservableCollection<ConditionsModel>();
                }
                return _teamObc;
            }
            set
            {
                _teamObc = value;
                RaisePropertyChanged("_TeamObc");
            }
        }

        /// <summary>
        /// 选择团队房
        /// </summary>
        private ConditionsModel _selectTeam;
        /// <summary>
        /// Read by CheckConditionHandle and reset to entry 0 of _TeamObc by each
        /// InitializeCondition run.
        /// </summary>
        public ConditionsModel _SelectTeam
        {
            get
            {
                if (_selectTeam == null)
                {
                    _selectTeam = new ConditionsModel();
                }
                return _selectTeam;
            }
            set
            {
                _selectTeam = value;
                RaisePropertyChanged("_SelectTeam");
            }
        }

        /// <summary>
        /// 联房集合
        /// </summary>
        private ObservableCollection<ConditionsModel> _unionObc;
        /// <summary>
        /// Union entries, one for each distinct relation code among rooms with group mark "1",
        /// placed after the "全部" item.
        /// </summary>
        public ObservableCollection<ConditionsModel> _UnionObc
        {
            get
            {
                if (_unionObc == null)
                {
                    _unionObc = new ObservableCollection<ConditionsModel>();
                }
                return _unionObc;
            }
            set
            {
                _unionObc = value;
                RaisePropertyChanged("_UnionObc");
            }
        }
        /// <summary>
        /// 选择联房
        /// </summary>
        private ConditionsModel _selectUnion;
        public ConditionsModel _SelectUnion
        {
            get
            {
                if (_selectUnion == null)
                {
                    _selectUnion = new ConditionsModel();
                }
                return _selectUnion;
            }
            set
            {
                _selectUnion = value;
                RaisePropertyChanged("_SelectUnion");
            }
        }
        /// <summary>
        /// 其它
        /// </summary>
        private ObservableCollection<ConditionsModel> _otherConditions;
        /// <summary>
        /// This setter raises the notification under the name "_TodayReserveConditions", not under
        /// the property's own name.
        /// </summary>
        public ObservableCollection<ConditionsModel> _OtherConditions
        {
            get
            {
                if (_otherConditions == null)
                {
                    _otherConditions = new ObservableCollection<ConditionsModel>();
                }
                return _otherConditions;
            }
            set
            {
                _otherConditions = value;
                RaisePropertyChanged("_TodayReserveConditions");
            }
        }

        #endregion

        /// <summary>
        /// 定义委托
        /// </summary>
        public EventHandler<CustomEventArgs> NotfityStoreManagerEvent;

        /// <summary>
        /// The delegate is copied into a local before the null check. A handler removed on another
        /// thread between the check and the call then cannot cause a call on null.
        /// </summary>
        protected virtual void OnNotfityStoreManagerEvent(CustomEventArgs args)
        {

            EventHandler<CustomEventArgs> handler = this.NotfityStoreManagerEvent;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// 团队选择事件
        /// </summary>
        public void SelectTeamHandle(ConditionsModel m)
        {
            // Keeps only rooms whose relation code equals the chosen team's code. An empty code
            // (the "全部" entry) shows all rooms.
            ObservableCollection<RoomMinStateModel> allRoomList = new ObservableCollection<RoomMinStateModel>();
            // The team choice reads from the full list, so it ignores any side filter or search
            // the board was showing.
            LatestAllRoomStateList.ToList().ForEach(x =>
            {
                x.RModelList.ToList().ForEach(y =>
                {
                    allRoomList.Add(y);
                });
            });

            ObservableCollection<RoomMinStateModel> chooseRoomList = new ObservableCollection<RoomMinStateModel>();

            if (!string.IsNullOrWhiteSpace(m._ConditionCode))
            {
                allRoomList.Where(cc => cc._rela_code == m._ConditionCode).ToList().ForEach(x =>
                {
                    chooseRoomList.Add(x);
                });
            }
            else
            {
                chooseRoomList = allRoomList;
            }

            ObservableCollection<RoomStateModel> temprooomstatelist = new ObservableCollection<RoomStateModel>();
            // Buildings are entries whose parent code is "0"; floors are entries whose parent is a
            // building code. Floors left with no matching room are dropped from the board.
            IEnumerable<BuildingCategory> builditems = BuildingCategoryList.Where(b => b._parent_code == "0");
            // A rebuilt board follows BuildingCategoryList order, with buildings in list order and
            // their floors under each. A full load in Refresh_Implement orders floor groups by
            // Title instead.
            foreach (BuildingCategory bitem in builditems)
            {
                if (bitem != null)
                {
                    IEnumerable<BuildingCategory> flooritem = BuildingCategoryList.Where(f => f._parent_code == bitem._code);
                    if (flooritem != null)
                    {
                        foreach (var fitem in flooritem)
                        {
                            RoomStateModel rtemp = new RoomStateModel()
                            {
                                BuildingTitle = bitem._title,
                                FloorTitle = fitem._title,
                                _ColumnCount = ColumnCountNow,
                                BuildingCode = bitem._code,
                                FloorCode = fitem._code
                            };
                            // SetRoomMinStateModel copied the category codes into each tile's
                            // _building and _floor, so these comparisons use the same codes as the
                            // categories.
                            List<RoomMinStateModel> removelist = chooseRoomList.Where(r => r._building.Equals(bitem._code) && r._floor.Equals(fitem._code)).ToList();
                            if (removelist.Count() > 0)
                            {
                                foreach (RoomMinStateModel rmodel in removelist)
                                {
                                    // The tile is collapsed before it joins the new group. The
                                    // same instance stays in LatestAllRoomStateList, so the full
                                    // list sees the collapsed state too.
                                    RecoverRoomItem(rmodel);
                                    rtemp.RModelList.Add(rmodel);
                                }
                                temprooomstatelist.Add(rtemp);
                            }
                        }
                    }
                }

            }
            // A single assignment replaces the board, so bindings get one change instead of one
            // for each floor.
            RoomStateList = temprooomstatelist;


        }

        /// <summary>
        /// 刷新最近几条操作日志
        /// </summary>
        public void RefreshCheckInLog()
        {
            // Shows the 10 most recent check-ins from the last 15 days, newest first.
            RoomConnect.SearchRRoom(new TRRoom());
            // The list is cleared before the query, so it stays empty when the service returns
            // null.
            _CheckInLogList.Clear();
            ObservableCollection<TUOrder> tuorderlist = UserConnect.SearchUOrder(new TUOrder() { _check_in_time = System.DateTime.Now.AddDays(-15) });
            if (tuorderlist != null)
            {
                // Sorting happens on the client, so the result does not depend on the service's
                // row order. With fewer than 10 rows, all of them are shown.
                IEnumerable<TUOrder> tut = tuorderlist.OrderByDescending(o => o._check_in_time).Take(10);
                foreach (TUOrder item in tut)
                {
                    _CheckInLogList.Add(item);
                }
            }

        }

        /// <summary>
        /// 实例化房态视图模型
        /// </summary>
        /// <param name="unity"></param>
        /// <param name="region"></param>
        public RoomStateViewModel(IUnityContainer unity, IRegionManager region)
        {
            // The tile size is restored first, so the width and height fields already hold the
            // cached size when the first load builds tiles.
            InitRoomStateItemSize();
            this.DisPlayName = "房态盘";
            _unity = unity;
            _region = region;

            // A "刷新房态" message carries a comma-separated list of room codes. The refresh runs on a
            // new thread so the sender is not blocked by the service calls.
            Messenger.Default.Register<GalaSoft.MvvmLight.Messaging.NotificationMessage<string>>(
                this,
                nm => 
                {
                    // Other notifications of the same message type are ignored. Each matching
                    // message gets its own thread, and RefreshRoomList serialises the tile
                    // replacement between those threads with lockObj.
                    if (nm.Notification == "刷新房态")
                    {
                        // A thread created with new Thread is a foreground thread by default. A
                        // refresh that is running can therefore keep the process alive until it
                        // finishes.
                        System.Threading.Thread th = new System.Threading.Thread(delegate ()
                        {
                            try
                            {
                                // The cast to GenericMessage<string> assumes the sender posted
                                // that subtype. Any other type throws here, and the exception is
                                // only logged.
                                RefreshRoomList(nm.Content);
                            }
                            catch (System.Exception e)
                            {
                                log.Error(e.Message, e);
                            }
                        });
                        th.Start();
                    }
                });
        }

        /// <summary>
        /// 静态属性绑定
        /// </summary>
        public bool IsBusy
        {
            get { return _IsBusy; }
            set
            {
                // Setting IsBusy to true starts one background reload. The early return stops a
                // second reload from starting while one is already running.
                if (_IsBusy == value) return;

                _IsBusy = value;
                RaisePropertyChanged("IsBusy");

                if (_IsBusy == true)
                {
                    // A new worker is created for each load. The completion handler detaches both
                    // handlers, so a finished worker holds no delegate back to this view model.
                    BackgroundWorker workers = new BackgroundWorker();
                    workers.DoWork += OnBackgroundWorkerDoWork;
                    workers.RunWorkerCompleted += OnBackgroundWorkerRunWorkerCompleted;
                    // RunWorkerAsync runs Refresh_Implement on a thread-pool thread.
                    // RunWorkerCompleted is raised through the synchronization context captured at
                    // this call.
                    workers.RunWorkerAsync();
                }
            }
        }

        void OnBackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker workers = sender as BackgroundWorker;
            workers.DoWork -= OnBackgroundWorkerDoWork;
            workers.RunWorkerCompleted -= OnBackgroundWorkerRunWorkerCompleted;

            // IsBusy is cleared before a worker error is rethrown, so a failed load still removes
            // the busy indicator.
            IsBusy = false;
            // Because the error is rethrown inside the completion handler, a load failure surfaces
            // on the thread that raises RunWorkerCompleted, not on the worker.
            if (e.Error != null)
                throw e.Error;
        }

        void OnBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread. Refresh_Implement sends its own UI-bound assignments
            // through Application.Current.Dispatcher.
            Refresh_Implement();
        }

        /// <summary>
        /// 绑定提示INFO
        /// </summary>
        public string BusyContent
        {
            get { return _BusyContent; }
            set
            {
                _BusyContent = value;
                RaisePropertyChanged("BusyContent");
            }
        }

        /// <summary>
        /// 绑定load图片大小
        /// </summary>
        public double _LoadWidth
        {
            get { return _loadwidth; }
            set
            {
                _loadwidth = value;
                RaisePropertyChanged("_LoadWidth");
            }
        }

        public bool _IsOneLoad
        {
            get { return isoneload; }
            set
            {
                isoneload = value;
                RaisePropertyChanged("_IsOneLoad");
            }
        }

        /// <summary>
        /// IsBusy is set through the dispatcher, which starts Refresh_Implement on a worker. The
        /// visible board is emptied at once, while the full list is kept until the new data
        /// replaces it.
        /// </summary>
        public void Refresh()
        {
            // BeginInvoke queues the IsBusy change instead of running it now, so Refresh returns
            // before the worker has started.
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => { IsBusy = true; }));
            
            RoomStateList.Clear();
        }

        public void Refresh_Implement()
        {
            try
            {
                ObservableCollection<RoomStateModel> RoomStateListtemp = new ObservableCollection<RoomStateModel>();

                // The colour constants are fetched first because SetRoomMinStateModel looks up
                // each tile's colour in them, and InitializeCondition later renames their first
                // four entries.
                _hSysConstant = HotelConnect.SearchHSysConstant(new THSysConstant() { _type = "2" });
                // When the service returns no rooms, the method returns and leaves the building
                // list and the board untouched.
                ObservableCollection<RoomMinStateModel> RModelList = RoomConnect.QueryRoomOrder(new TRRoom());
                if (RModelList.Count == 0)
                {
                    return;
                }

                BuildingCategoryList.Clear();
                // The category list is replaced before grouping because every floor group takes
                // its building and floor titles from it.
                BuildingCategoryList = RoomConnect.SearchRBuilding(new TRBuilding());

                // Rooms are ordered by room number before grouping, and each floor group keeps
                // that order. Groups are keyed on the building and floor codes.
                var floorgroup = RModelList.OrderBy(p => p._room_no).GroupBy(x => new { x._building, x._floor });

                // For example, rooms 301 and 302 on floor F3 of building B1 form one group keyed
                // {B1, F3}, holding 301 before 302.
                foreach (var flooritem in floorgroup)
                {
                    // Single throws unless exactly one building entry has the code. Such an
                    // exception reaches the worker's completion handler and is rethrown there.
                    BuildingCategory floor = BuildingCategoryList.Single(x => x._code == flooritem.Key._floor && x._parent_code == flooritem.Key._building);
                    // The building is looked up by its code alone, so that code must be unique
                    // across the whole category list, floors included.
                    BuildingCategory bitem = BuildingCategoryList.Single(x => x._code == flooritem.Key._building);
                    // The column count is copied from ColumnCountNow when the group is built.
                    // ExecSelectedRoomItemSize updates it later on the groups that are shown.
                    RoomStateModel temp = new RoomStateModel()
                    {
                        BuildingTitle = bitem._title,
                        FloorTitle = floor._title,
                        _ColumnCount = ColumnCountNow,
                        BuildingCode = bitem._code,
                        FloorCode = floor._code
                    };

                    foreach (RoomMinStateModel ritem in flooritem)
                    {
                        // With isAutoRefresh left at false, every tile starts collapsed at the
                        // current tile size.
                        SetRoomMinStateModel(bitem, floor, ritem);
                        temp.RModelList.Add(ritem);
                    }
                    RoomStateListtemp.Add(temp);
                }

                ObservableCollection<RoomStateModel> roomStateListTemp = new ObservableCollection<RoomStateModel>();

                // Floors are sorted by Title, so the board order does not depend on the order the
                // service returns them in.
                RoomStateListtemp.OrderBy(x => x.Title).ToList().ForEach(x =>
                {
                    roomStateListTemp.Add(x);
                });

                // The full list is set off the UI thread, and the same instance is then shown on
                // the UI thread. Until a filter builds a new list, the board and the full list
                // share their RoomStateModel objects.
                LatestAllRoomStateList = roomStateListTemp;

                // Invoke is synchronous, so the worker waits here until the UI thread has assigned
                // the board.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    RoomStateList = roomStateListTemp;
                }));

                // Filter counts are rebuilt on another thread after the board is set, so they
                // always count the new data.
                System.Threading.Thread th = new System.Threading.Thread(delegate ()
                {
                    // InitializeCondition reads LatestAllRoomStateList, which already holds the
                    // new list at this point.
                    InitializeCondition();
                });
                th.Start();
            }
            catch (System.Exception e)
            {
                // The exception goes to the BackgroundWorker, which passes it to
                // OnBackgroundWorkerRunWorkerCompleted as e.Error.
                throw e;
            }
        }

        /// <summary>
        /// Fills one room tile: its badges, colour key, button states and permission gates. With
        /// isAutoRefresh true, the tile keeps its current size and expanded state.
        /// </summary>
        private void SetRoomMinStateModel(BuildingCategory bitem, BuildingCategory fitem, RoomMinStateModel ritem,bool isAutoRefresh=false)
        {
            try
            {
                bool ydflag = false;
                // A new badge list is built on every call and assigned whole, so badges from an
                // earlier state do not carry over.
                ObservableCollection<ImageTemplateModel> iList = new ObservableCollection<ImageTemplateModel>();
                // Any value other than "0" counts as reserved. A reserved room gets the "预" badge
                // and later loses normal check-in but keeps hourly check-in.
                if (ritem._yyd != "0")
                {
                    iList.Add(new ImageTemplateModel() { ImageSource = "预" });
                    ydflag = true;
                }
                // 预离
                if (ritem._due_check_out_time == "1")
                {
                    iList.Add(new ImageTemplateModel() { ImageSource = "预离" });
                }
                // 余额状态
                if (ritem._Balance == Constants.YEZT2)
                {
                    // The two balance checks are exclusive, so at most one balance badge is added.
                    iList.Add(new ImageTemplateModel() { ImageSource = "警告" });
                }
                else if (ritem._Balance == Constants.YEZT3)
                {
                    iList.Add(new ImageTemplateModel() { ImageSource = "欠费" });
                }
                // 租
                if (ritem._lease > 0)
                {
                    // _lease is numeric here, and any positive value shows the badge.
                    iList.Add(new ImageTemplateModel() { ImageSource = "租" });
                }
                // 锁房
                if (ritem._lock_room == "1")
                {
                    iList.Add(new ImageTemplateModel() { ImageSource = "锁房" });
                }
                // 房管
                if (ritem._room_manage_state == "1")
                {
                    iList.Add(new ImageTemplateModel() { ImageSource = "房管" });
                }
                // 打扫
                if (ritem._room_state_code == Constants.OD || ritem._room_state_code == Constants.VD)
                {
                    iList.Add(new ImageTemplateModel() { ImageSource = "打扫" });
                }
                // The tile's building and floor codes are overwritten with the codes of the
                // categories it was grouped under. The filters and RefreshRoomList match on these
                // fields.
                ritem._building = bitem._code;
                ritem._floor = fitem._code;
                if (!isAutoRefresh)
                {
                    ritem.RestoredWidth = SmallRoomItemWidth;
                    ritem.RestoredHeight = SmallRoomItemHeight;
                    ritem.Not_Lived_Visibility = false;
                    ritem.Lived_Visibility = false;
                    ritem.MinState_Visibility = true;
                }
                ritem.ImageList = iList;
                #region 房间状态对应颜色取值
                // The colour groups: occupied clean and occupied dirty share the "OC" colour, "OO"
                // has its own, and every other state uses the vacant "VC" colour.
                if (ritem._room_state_code == Constants.OC || ritem._room_state_code == Constants.OD)//住人净||住人脏
                {
                    // FirstOrDefault returns null when no constant has the matching second value,
                    // and reading _first_value then throws. The catch at the end logs it, and the
                    // tile keeps the badges and codes set so far but skips the gates below.
                    ritem._first_value = _hSysConstant.FirstOrDefault(sys => sys._second_value == "OC")._first_value;
                }
                else if (ritem._room_state_code == Constants.OO)//维修（住人）
                {
                    ritem._first_value = _hSysConstant.FirstOrDefault(sys => sys._second_value == "OO")._first_value;
                }
                else //空房间-->空脏，空净，维修
                {
                    ritem._first_value = _hSysConstant.FirstOrDefault(sys => sys._second_value == "VC")._first_value;
                }
                #endregion
                #region 房态房间权限
                if (ydflag)
                {
                    // A reserved room loses normal check-in on both the tile and its medium model,
                    // and hourly check-in is turned on.
                    ritem.CheckInEnable = false;
                    ritem.CheckInHourEnable = true;
                    ritem.MediumStateModel.IsCheckinBtn = false;
                }
                // 锁房，则不能排房
                if (ritem._lock_room == "1")
                {
                    // The lock only turns check-in off and turns nothing on. A room that is both
                    // reserved and locked therefore keeps hourly check-in.
                    ritem.CheckInEnable = false;
                }
                // 客房服务状态
                if (ritem._room_service_state_code == "ROOM_CHK_WAIT_STATE")
                {
                    // A waiting or an in-progress inspection enables the confirm button and
                    // disables starting an inspection. A finished inspection disables both
                    // buttons, and any other service state allows starting one.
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

                #region 角色权限



                // Role checks run last and can only turn actions off. They never re-enable what
                // the room state has disabled.
                if (!User.VerifyRolePerm(Constants.TSQX0006))
                {
                    ritem.CheckInEnable = false;
                }
                if (!User.VerifyRolePerm(Constants.TSQX0011))
                {
                    ritem.ChangeRoomStausEnable = false;
                }
                if (!User.VerifyRolePerm(Constants.TSQX0009))
                {
                    ritem.LfEnable = false;
                }
                if (!User.VerifyRolePerm(Constants.TSQX0007))
                {
                    ritem.ContinueLiveEnable = false;
                }
                if (!User.VerifyRolePerm(Constants.TSQX0008))
                {
                    ritem.ChangRoomEnable = false;
                }
                if (!User.VerifyRolePerm(Constants.TSQX0012))
                {
                    ritem.SetRoomManagerEnable = false;
                }


                #endregion
                #endregion
            }catch(Exception e)
            {
                // The exception is logged and not rethrown, so the caller still adds the partly
                // prepared tile to its floor group.
                log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// 房态盘条件筛选
        /// </summary>
        /// <param name="Condition"></param>
        public void CheckConditionHandle(object Condition)
        {
            // Within one category, the checked conditions are joined as OR. Across categories, the
            // results are intersected, so they act as AND.
            ObservableCollection<RoomMinStateModel> allRoomList = new ObservableCollection<RoomMinStateModel>();
            // Filtering starts from the full list, so clearing a check mark brings back rooms that
            // an earlier filter had hidden.
            LatestAllRoomStateList.ToList().ForEach(x =>
            {
                x.RModelList.ToList().ForEach(y =>
                {
                    allRoomList.Add(y);
                });
            });
            ObservableCollection<RoomMinStateModel> floorslist = new ObservableCollection<RoomMinStateModel>();
            ObservableCollection<RoomMinStateModel> buildlist = new ObservableCollection<RoomMinStateModel>();
            ObservableCollection<RoomMinStateModel> statelist = new ObservableCollection<RoomMinStateModel>();
            ObservableCollection<RoomMinStateModel> roomtypelist = new ObservableCollection<RoomMinStateModel>();
            ObservableCollection<RoomMinStateModel> standardlist = new ObservableCollection<RoomMinStateModel>();
            ObservableCollection<RoomMinStateModel> guestlist = new ObservableCollection<RoomMinStateModel>();
            ObservableCollection<RoomMinStateModel> channellist = new ObservableCollection<RoomMinStateModel>();
            ObservableCollection<RoomMinStateModel> teamRomlist = new ObservableCollection<RoomMinStateModel>();
            ObservableCollection<RoomMinStateModel> unionlist = new ObservableCollection<RoomMinStateModel>();

            // _IsChecked is read from the bound models as they stand now, so the command has to
            // run after the checkbox has written its state to the model.
            List<ConditionsModel> buildtemp = _BuildingConditions.Where(x => x._IsChecked == true).ToList();
            List<ConditionsModel> floortemp = _FloorConditions.Where(x => x._IsChecked == true).ToList();
            List<ConditionsModel> statetemp = _RoomStateConditions.Where(x => x._IsChecked == true).ToList();
            List<ConditionsModel> roomtypetemp = _RoomTypeConditions.Where(x => x._IsChecked == true).ToList();
            List<ConditionsModel> standardtemp = _StandardConditions.Where(x => x._IsChecked == true).ToList();
            List<ConditionsModel> guesttemp = _GuestSourceConditions.Where(x => x._IsChecked == true).ToList();
            List<ConditionsModel> channeltemp = _ChannelConditions.Where(x => x._IsChecked == true).ToList();

            // Each call fills its own list, and the Contains checks inside SetChooseRes keep a
            // room from appearing twice in one list.
            SetChooseRes("building", buildlist, allRoomList, buildtemp, _BuildingConditions);
            SetChooseRes("floor", floorslist, allRoomList, floortemp, _FloorConditions);
            SetChooseRes("roomState", statelist, allRoomList, statetemp, _RoomStateConditions);
            SetChooseRes("roomType", roomtypelist, allRoomList, roomtypetemp, _RoomTypeConditions);
            SetChooseRes("standard", standardlist, allRoomList, standardtemp, _StandardConditions);
            SetChooseRes("guestSource", guestlist, allRoomList, guesttemp, _GuestSourceConditions);
            SetChooseRes("channel", channellist, allRoomList, channeltemp, _ChannelConditions);
            // Team and union allow a single selection each, unlike the checkbox categories above
            // them.
            SetTeamOrUnoinRes(teamRomlist, allRoomList, _SelectTeam, _TeamObc);
            SetTeamOrUnoinRes(unionlist, allRoomList, _SelectUnion, _UnionObc);

            ObservableCollection<RoomMinStateModel> chooseRoomList = new ObservableCollection<RoomMinStateModel>();
            // Each list holds instances taken from allRoomList, and a category with no filter
            // contributes every room. So a category with no checks does not narrow the result.
            floorslist.Intersect(buildlist)
                .Intersect(statelist)
                .Intersect(roomtypelist)
                .Intersect(standardlist)
                .Intersect(guestlist)
                .Intersect(channellist)
                .Intersect(teamRomlist)
                .Intersect(unionlist).ToList().ForEach(x =>
                {
                    // Intersect keeps the order of the first list and drops duplicates. The
                    // regrouping below then places the rooms by floor anyway.
                    chooseRoomList.Add(x);
                });

            ObservableCollection<RoomStateModel> roomStateListTemp = new ObservableCollection<RoomStateModel>();
            // The same regrouping as in SelectTeamHandle follows: floors with no matching room are
            // left out of the board.
            IEnumerable<BuildingCategory> builditems = BuildingCategoryList.Where(b => b._parent_code == "0");
            foreach (BuildingCategory bitem in builditems)
            {
                if (bitem != null)
                {
                    IEnumerable<BuildingCategory> flooritem = BuildingCategoryList.Where(f => f._parent_code == bitem._code);
                    if (flooritem != null)
                    {
                        foreach (var fitem in flooritem)
                        {
                            RoomStateModel temp = new RoomStateModel()
                            {
                                BuildingTitle = bitem._title,
                                FloorTitle = fitem._title,
                                _ColumnCount = ColumnCountNow,
                                BuildingCode = bitem._code,
                                FloorCode = fitem._code
                            };

                            List<RoomMinStateModel> removelist = chooseRoomList.Where(r => r._building.Equals(bitem._code) && r._floor.Equals(fitem._code)).ToList();
                            if (removelist.Count() > 0)
                            {
                                foreach (RoomMinStateModel rmodel in removelist)
                                {
                                    RecoverRoomItem(rmodel);
                                    temp.RModelList.Add(rmodel);
                                }
                                roomStateListTemp.Add(temp);
                            }
                        }
                    }
                }

            }
            // The check marks are left as they are here. Only CheckRoomStateHandle clears them.
            RoomStateList = roomStateListTemp;
        }

        /// <summary>
        /// Collapses a tile back to its small form at the current tile size and closes its popup.
        /// Filters call this so that no expanded tile survives a rebuild.
        /// </summary>
        private void RecoverRoomItem(RoomMinStateModel ritem)
        {
            double SmallRoomItemWidthTemp = this.SmallRoomItemWidth;
            double SmallRoomItemHeightTemp = this.SmallRoomItemHeight;

            ritem.RestoredWidth = SmallRoomItemWidthTemp;
            ritem.RestoredHeight = SmallRoomItemHeightTemp;
            ritem.Lived_Visibility = false;
            ritem.Not_Lived_Visibility = false;
            ritem.MinState_Visibility = true;
            ritem._IsOpen = false;
        }

        /// <summary>
        /// 团队/联房条件筛选
        /// </summary>
        /// <param name="selectRes"></param>
        /// <param name="allRoomList"></param>
        /// <param name="selectCondition"></param>
        /// <param name="allConditions"></param>
        private void SetTeamOrUnoinRes(ObservableCollection<RoomMinStateModel> selectRes, ObservableCollection<RoomMinStateModel> allRoomList, ConditionsModel selectCondition, ObservableCollection<ConditionsModel> allConditions)
        {
            // Entry 0 of the team and union lists is the "全部" item built in InitializeCondition,
            // and selecting it means no filter.
            if (selectCondition == null|| selectCondition.Equals(allConditions[0]))
            {
                // Without a real selection every room passes, so this category does not narrow the
                // intersection.
                allRoomList.ToList().ForEach(x =>
                {
                    if (!selectRes.Contains(x))
                    {
                        selectRes.Add(x);
                    }
                });
            }
            else
            {
                List<RoomMinStateModel> rooms = new List<RoomMinStateModel>();
                // The entry's _ConditionCode holds a relation code, which InitializeCondition took
                // from the team record or from the first linked room.
                rooms = allRoomList.Where(x => x._rela_code == selectCondition._ConditionCode).ToList();
                rooms.ForEach(x =>
                {
                    if (!selectRes.Contains(x))
                    {
                        selectRes.Add(x);
                    }
                });
            }
        }

        private void SetChooseRes(string conditionType, ObservableCollection<RoomMinStateModel> chooseRes,
            ObservableCollection<RoomMinStateModel> allRoomList, List<ConditionsModel> selectedConditions, ObservableCollection<ConditionsModel> allConditions)
        {

            // Checking nothing and checking everything both mean no filter. For example, ticking
            // all 4 standard types shows every room, including rooms whose type matches none of
            // them.
            if (selectedConditions.Count() == 0 || selectedConditions.Count() == allConditions.Count)
            {
                allRoomList.ToList().ForEach(x =>
                {
                    if (!chooseRes.Contains(x))
                    {
                        chooseRes.Add(x);
                    }
                });
            }
            else
            {
                // Each checked entry adds its matching rooms, and Contains keeps a room matched by
                // two entries from being added twice. For example, checking "VC" and "YL" adds the
                // rooms with state VC, then the due-out rooms that are not already present.
                foreach (ConditionsModel m in selectedConditions)
                {
                    List<RoomMinStateModel> rooms = new List<RoomMinStateModel>();
                    // A conditionType outside these cases adds nothing, so with some entries
                    // checked that category's list stays empty and empties the intersection.
                    switch (conditionType)
                    {
                        case "building":
                            rooms = allRoomList.Where(x => x._building == m._ConditionCode).ToList(); break;
                        case "floor":
                            rooms = allRoomList.Where(x => x._floor == m._ConditionCode).ToList(); break;
                        case "roomState":
                            // The room-state list mixes real state codes with pseudo codes: "YL"
                            // is due out, "YEZT2" and "YEZT3" are balance states, and "YEZT4" is
                            // reserved.
                            if (m._ConditionCode == "YL")
                            {
                                rooms = allRoomList.Where(x => x._due_check_out_time == "1").ToList();
                            }
                            else if (m._ConditionCode == "YEZT2")
                            {
                                rooms = allRoomList.Where(x => x._Balance == Constants.YEZT2).ToList();

                            }
                            else if (m._ConditionCode == "YEZT3")
                            {
                                rooms = allRoomList.Where(x => x._Balance == Constants.YEZT3).ToList();

                            }
                            else if (m._ConditionCode == "YEZT4")
                            {
                                // The reserved pseudo code matches only the value "1", while
                                // SetRoomMinStateModel shows the reserved badge for any value
                                // other than "0".
                                rooms = allRoomList.Where(x => x._yyd == "1").ToList();
                            }
                            else
                            {
                                rooms = allRoomList.Where(x => x._room_state_code == m._ConditionCode).ToList();
                            }
                            break;
                        case "roomType":
                            rooms = allRoomList.Where(x => x._room_type_code == m._ConditionCode).ToList(); break;
                        case "standard":
                            rooms = allRoomList.Where(x => x._standard_type == Convert2StdTypeName(m._ConditionCode)).ToList(); break;
                        case "guestSource":
                            // The titles carry a count suffix, so the part before "(" is matched.
                            // For example, "散客(3)" is matched as "散客".
                            rooms = allRoomList.Where(x => x._market_type == m._ConditionTitile.Split('(')[0]).ToList(); break;
                        case "channel":
                            // Channel matches by substring of the order type. This is why "携程"
                            // also counts rooms whose order type contains "携程闪住".
                            rooms = allRoomList.Where(x => x._order_type.Contains(m._ConditionTitile.Split('(')[0])).ToList(); break;
                        default: break;
                    }
                    rooms.ForEach(x =>
                    {
                        if (!chooseRes.Contains(x))
                        {
                            chooseRes.Add(x);
                        }

                    });
                }
            }
        }

        /// <summary>
        /// Maps the standard filter codes to the stored standard type names. Code "4" is stored as
        /// "4", and an unknown code returns null, which matches no room.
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
        /// 房态选择事件
        /// </summary>
        public ICommand CheckRoomStateCommand
        {
            get
            {
                // A new command is built on each get. Its parameter is the colour constant of the
                // clicked top-bar button, and that constant's _second_value picks the filter.
                return new DelegateCommand<THSysConstant>(CheckRoomStateHandle);
            }
        }

        /// <summary>
        /// 排序顶部过滤
        /// </summary>
        /// <param name="sys"></param>
        public void CheckRoomStateHandle(THSysConstant sys)
        {
            ObservableCollection<RoomMinStateModel> allRoomList = new ObservableCollection<RoomMinStateModel>();
            LatestAllRoomStateList.ToList().ForEach(x =>
            {
                x.RModelList.ToList().ForEach(y =>
                {
                    allRoomList.Add(y);
                });
            });
            ObservableCollection<RoomMinStateModel> chooseRoomList = new ObservableCollection<RoomMinStateModel>();
            // The top-bar "VC" and "OC" buttons each cover both the clean and the dirty variant.
            // An unknown value leaves the list empty, so the board goes blank.
            switch (sys._second_value)
            {
                case "ALL":
                    chooseRoomList = allRoomList;
                    break;
                case "VC":
                    allRoomList.ToList().Where(x => x._room_state_code == Constants.VC || x._room_state_code == Constants.VD).ToList().ForEach(y =>
                    {
                        chooseRoomList.Add(y);
                    });
                    break;
                case "OC":
                    allRoomList.ToList().Where(x => x._room_state_code == Constants.OC || x._room_state_code == Constants.OD).ToList().ForEach(y =>
                    {
                        chooseRoomList.Add(y);
                    });
                    break;
                case "OO":
                    // Only state OO is shown here, the same code that the 维修 label counts in
                    // InitializeCondition.
                    allRoomList.ToList().Where(x => x._room_state_code == Constants.OO).ToList().ForEach(y =>
                    {
                        chooseRoomList.Add(y);
                    });
                    break;
                default:
                    break;
            }
            ObservableCollection<RoomStateModel> roomStateListTemp = new ObservableCollection<RoomStateModel>();
            IEnumerable<BuildingCategory> builditems = BuildingCategoryList.Where(b => b._parent_code == "0");
            foreach (BuildingCategory bitem in builditems)
            {
                if (bitem != null)
                {
                    IEnumerable<BuildingCategory> flooritem = BuildingCategoryList.Where(f => f._parent_code == bitem._code);
                    if (flooritem != null)
                    {
                        foreach (var fitem in flooritem)
                        {
                            RoomStateModel temp = new RoomStateModel()
                            {
                                BuildingTitle = bitem._title,
                                FloorTitle = fitem._title,
                                _ColumnCount = ColumnCountNow,
                                BuildingCode = bitem._code,
                                FloorCode = fitem._code
                            };

                            List<RoomMinStateModel> removelist = chooseRoomList.Where(r => r._building.Equals(bitem._code) && r._floor.Equals(fitem._code)).ToList();
                            if (removelist.Count() > 0)
                            {
                                foreach (RoomMinStateModel rmodel in removelist)
                                {
                                    RecoverRoomItem(rmodel);
                                    temp.RModelList.Add(rmodel);
                                }
                                roomStateListTemp.Add(temp);
                            }
                        }
                    }
                }

            }
            RoomStateList = roomStateListTemp;
            // The top-bar filter replaces the side filters, so every checkbox is cleared to stop
            // the two from disagreeing.
            RecoverConditionStaus();
        }

        private void RecoverConditionStaus()
        {
            // Only the seven checkbox lists are reset. The team and union selections stay as
            // chosen after a top-bar filter.
            foreach (ConditionsModel m in _RoomStateConditions)
            {
                m._IsChecked = false;
            }
            foreach (ConditionsModel m in _RoomTypeConditions)
            {
                m._IsChecked = false;
            }
            foreach (ConditionsModel m in _BuildingConditions)
            {
                m._IsChecked = false;
            }
            foreach (ConditionsModel m in _FloorConditions)
            {
                m._IsChecked = false;
            }
            foreach (ConditionsModel m in _GuestSourceConditions)
            {
                m._IsChecked = false;
            }
            foreach (ConditionsModel m in _StandardConditions)
            {
                m._IsChecked = false;
            }
            foreach (ConditionsModel m in _ChannelConditions)
            {
                m._IsChecked = false;
            }
        }

        /// <summary>
        /// 排序房态
        /// </summary>
        /// <param name="title"></param>
        public void RefreshByBuilding(string title)
        {

            // Keeps only the floor groups whose Title equals the argument. This filters the
            // current board, not the full list.
            foreach (RoomStateModel r in RoomStateList.ToList())
            {
                // Because this removes from the current board, a second call with another title
                // leaves the board empty. A filter, search or reload is needed to bring floors
                // back.
                if (r.Title != title)
                {
                    // The ToList in the foreach takes a copy, so removing from RoomStateList
                    // inside the loop does not break the enumeration.
                    RoomStateList.Remove(r);
                }

            }
        }

        /// <summary>
        /// 初始化筛选条件
        /// </summary>
        public void InitializeCondition()
        {
            // Rebuilds every filter list with counts from the full list. It runs off the UI thread
            // and assigns the collections through the dispatcher. Any failure is logged, and the
            // previous filters stay in place.
            try
            {
                ObservableCollection<RoomMinStateModel> allRoomList = new ObservableCollection<RoomMinStateModel>();
                LatestAllRoomStateList.ToList().ForEach(x =>
                {
                    x.RModelList.ToList().ForEach(y =>
                    {
                        allRoomList.Add(y);
                    });
                });
                int allCount = allRoomList.Count;
                // Occupied means OC or OD. This count feeds both the 住人 label and Rents. With no
                // rooms at all, Rents is computed as 0/0 in float, which gives NaN instead of
                // throwing.
                int occupyCount = allRoomList.Where(x => x._room_state_code == Constants.OC || x._room_state_code == Constants.OD).Count();

                //加载全局变量
                if (_hSysConstant.Count == 0)
                {
                    // The constants are reloaded only when the list is empty. After
                    // Refresh_Implement they are already loaded and are reused as they are.
                    _hSysConstant = HotelConnect.SearchHSysConstant(new THSysConstant() { _type = "2" });
                }
                // The names are changed on the UI thread because the top bar binds to these same
                // objects.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // The indexes assume the constants come back in the order all, vacant,
                    // occupied, repair.
                    _hSysConstant[0]._name = $"全部({allCount})";
                    _hSysConstant[1]._name = $"空房({allRoomList.Where(x => x._room_state_code == Constants.VC || x._room_state_code == Constants.VD).Count()})";
                    _hSysConstant[2]._name = $"住人({occupyCount})";
                    _hSysConstant[3]._name = $"维修({allRoomList.Where(x => x._room_state_code == Constants.OO).Count()})";
                }));
                //出租率
                Rents = ((float)occupyCount) / ((float)allCount);

                int vcRoomCount = 0;
                int vdRoomCount = 0;
                int ocRoomCount = 0;
                int odRoomCount = 0;
                int ooRoomCount = 0;

                int ylRoomCount = 0;
                int cyRoomCount = 0;
                int qkRoomCount = 0;
                int ydCount = 0;
                // All counts come from the full list, not from the filtered board, so the labels
                // stay the same when a filter is applied.
                vcRoomCount = allRoomList.Where(x => x._room_state_code == Constants.VC).Count();
                vdRoomCount = allRoomList.Where(x => x._room_state_code == Constants.VD).Count();
                ocRoomCount = allRoomList.Where(x => x._room_state_code == Constants.OC).Count();
                odRoomCount = allRoomList.Where(x => x._room_state_code == Constants.OD).Count();
                ooRoomCount = allRoomList.Where(x => x._room_state_code == Constants.OO).Count();

                // These four pseudo-state counts overlap the real state counts, so the room-state
                // labels together can add up to more than the total.
                ylRoomCount = allRoomList.Where(x => x._due_check_out_time == "1").Count();
                cyRoomCount = allRoomList.Where(x => x._Balance == Constants.YEZT2).Count();
                qkRoomCount = allRoomList.Where(x => x._Balance == Constants.YEZT3).Count();
                ydCount = allRoomList.Where(x => x._yyd == "1").Count();
                ObservableCollection<ConditionsModel> roomStateConds = new ObservableCollection<ConditionsModel>();

                // These entries are created inside the dispatcher call. The other condition lists
                // are built on the worker thread and only assigned through the dispatcher.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    roomStateConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "VC", _ConditionTitile = $"空净({vcRoomCount})" });
                    roomStateConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "VD", _ConditionTitile = $"空脏({vdRoomCount})" });
                    roomStateConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "OC", _ConditionTitile = $"住人净({ocRoomCount})" });
                    roomStateConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "OD", _ConditionTitile = $"住人脏({odRoomCount})" });
                    roomStateConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "OO", _ConditionTitile = $"维修({ooRoomCount})" });

                    roomStateConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "YL", _ConditionTitile = $"预离({ylRoomCount})" });
                    roomStateConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "YEZT2", _ConditionTitile = $"催押({cyRoomCount})" });
                    roomStateConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "YEZT3", _ConditionTitile = $"欠款({qkRoomCount})" });
                    roomStateConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "YEZT4", _ConditionTitile = $"预订({ydCount})" });

                }));
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    _RoomStateConditions = roomStateConds;
                }));
                // Each rebuild makes one service call for room types and two for reservation data.
                // RefreshRoomList starts a rebuild after every update, so each single-room change
                // repeats these calls.
                IEnumerable<TRRoomType> roomTypeObc = RoomConnect.SearchRRoomType(new TRRoomType());
                ObservableCollection<ConditionsModel> roomTypeConds = new ObservableCollection<ConditionsModel>();

                // Each row is read by the keys "roomtype_code" and "amount". A row missing either
                // key throws, and that ends the whole rebuild in the outer catch.
                Dictionary<object, object>[] ytdbooksta = UserConnect.GetTodayReserveRoomNum(User.GetHotel()._hotel_code);
                // Each returned row for a room type counts as one room, read by its
                // "room_type_code" key.
                List<Dictionary<object, object>> occres = UserConnect.SelectYLRoom(new TUOrder()
                { _hotelcode = User.GetHotel()._hotel_code}).ToList();
                foreach (TRRoomType type in roomTypeObc)
                {
                    int zongjian = 0, huoren = 0, reserveCount = 0;

                    // Several rows for one type are summed. For example, amounts of 1 and 2 give a
                    // reserveCount of 3.
                    var reserveRes = ytdbooksta.Where(res => res["roomtype_code"].ToString() == type._room_type_code).ToList();
                    reserveRes.ForEach(x =>
                    {
                        reserveCount += System.Convert.ToInt32(x["amount"]);
                    });
                    // zongjian counts every room of the type on the board, in any state.
                    zongjian = allRoomList.Where(x => x._room_type_code == type._room_type_code).Count();
                    // Free count for each room type = due-out order rows − rooms reserved today +
                    // vacant clean and dirty rooms. For example, 3 − 2 + 4 = 5, shown as
                    // "标准间(20/5)".
                    huoren = occres.Where(res => res["room_type_code"].ToString() == type._room_type_code).ToList().Count - reserveCount
                        + allRoomList.Where(x => x._room_type_code == type._room_type_code
                      && (x._room_state_code == Constants.VC || x._room_state_code == Constants.VD)).Count() ;
                    
                    // Room types with no room on the board get no filter entry.
                    if (zongjian > 0)
                    {
                        roomTypeConds.Add(new ConditionsModel
                        {
                            _IsChecked = false,
                            _ConditionCode = type._room_type_code,
                            _ConditionTitile = type._room_type_title + "(" + zongjian + "/" + huoren + ")"
                        });
                    }
                }
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {

                    _RoomTypeConditions = roomTypeConds;
                }));

                ObservableCollection<ConditionsModel> buildingConds = new ObservableCollection<ConditionsModel>();
                ObservableCollection<ConditionsModel> floorConds = new ObservableCollection<ConditionsModel>();
                // Buildings and floors are read from the same flat category list in one pass. The
                // flag loops skip a code that is already in the list being built.
                foreach (var bc in BuildingCategoryList)
                {
                    if (bc._parent_code.Equals("0"))
                    {
                        bool flag = false;
                        foreach (var bitem in buildingConds)
                        {
                            if (bitem._ConditionCode.Equals(bc._code))
                            {
                                flag = true;
                            }
                        }
                        if (!flag)
                        {
                            int count = 0;
                            int covercount = 0;
                            // Building title shows total rooms / vacant rooms, for example
                            // "A楼(40/12)".
                            count = allRoomList.Where(x => x._building == bc._code).Count();
                            covercount = allRoomList.Where(x => x._building == bc._code && (x._room_state_code == Constants.VC || x._room_state_code == Constants.VD)).Count();
                            buildingConds.Add(new ConditionsModel() { _ConditionCode = bc._code, _ConditionTitile = bc._title + "(" + count + "/" + covercount + ")", _IsChecked = false });
                        }
                    }
                    else
                    {
                        bool flag = false;
                        foreach (var bitem in floorConds)
                        {
                            if (bitem._ConditionCode.Equals(bc._code))
                            {
                                flag = true;
                            }
                        }
                        if (!flag)
                        {
                            // FirstOrDefault returns null when a floor's parent building is
                            // missing from the list, and the next line then throws. That ends the
                            // whole rebuild in the outer catch.
                            var build = BuildingCategoryList.FirstOrDefault(x => x._code == bc._parent_code);
                            int count = 0;
                            int covercount = 0;
                            // Floor counts match on both the floor and the building code, unlike
                            // the floor filter, which matches the floor code alone.
                            count = allRoomList.Where(x => x._floor == bc._code && x._building == build._code).Count();
                            covercount = allRoomList.Where(x => x._floor == bc._code && x._building == build._code && (x._room_state_code == Constants.VC || x._room_state_code == Constants.VD)).Count();

                            // The title joins the building title and the floor title. For example,
                            // "A楼" and "3层" with 10 rooms, 4 of them vacant, give "A楼3层(10/4)".
                            floorConds.Add(new ConditionsModel() { _ConditionCode = bc._code, _ConditionTitile = build._title + bc._title + "(" + count + "/" + covercount + ")", _IsChecked = false });
                        }
                        // The floor list is re-sorted by title after every floor entry. Only the
                        // final order is used.
                        var floorTemp = new ObservableCollection<ConditionsModel>();
                        floorConds.OrderBy(x => x._ConditionTitile).ToList().ForEach(x =>
                        {
                            floorTemp.Add(x);
                        });
                        floorConds = floorTemp;
                    }
                }
                // Buildings stay in category-list order. Floors are sorted by their whole title as
                // strings, so "A楼10层" sorts before "A楼2层".
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    _BuildingConditions = buildingConds;
                    _FloorConditions = floorConds;
                }));

                // 按标准选择，需要进一步处理
                int roomstae0 = 0;
                int roomstae1 = 0;
                int roomstae2 = 0;
                int roomstae3 = 0;
                // Each count compares the same stored name that Convert2StdTypeName returns for
                // the entry's code, so each label matches what its filter shows.
                roomstae0 = allRoomList.Where(x => x._standard_type == "正常入住").Count();
                roomstae1 = allRoomList.Where(x => x._standard_type == "特殊入住").Count();
                roomstae2 = allRoomList.Where(x => x._standard_type == "钟点房").Count();
                roomstae3 = allRoomList.Where(x => x._standard_type == "4").Count();
                ObservableCollection<ConditionsModel> standardConds = new ObservableCollection<ConditionsModel>();
                standardConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "1", _ConditionTitile = $"全天房({ roomstae0 })" });
                standardConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "2", _ConditionTitile = $"特殊房({ roomstae1 })" });
                standardConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "3", _ConditionTitile = $"钟点房({ roomstae2 })" });
                standardConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "4", _ConditionTitile = $"免费房({ roomstae3 })" });

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    _StandardConditions = standardConds;
                }));

                int marketType0 = 0;
                int marketType1 = 0;
                int marketType2 = 0;
                int marketType3 = 0;
                // These counts compare against Constants values, while the filter compares against
                // the title text before "(". The label and the filter agree only when each
                // constant equals that title text.
                marketType0 = allRoomList.Where(x => x._market_type == Constants.KYSK).Count();
                marketType1 = allRoomList.Where(x => x._market_type == Constants.KYHY).Count();
                marketType2 = allRoomList.Where(x => x._market_type == Constants.KYDW).Count();
                marketType3 = allRoomList.Where(x => x._market_type == Constants.KYZJ).Count();

                ObservableCollection<ConditionsModel> guestSourceConds = new ObservableCollection<ConditionsModel>();
                guestSourceConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "FIT", _ConditionTitile = $"散客({marketType0})" });
                guestSourceConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "MEMBER", _ConditionTitile = $"会员({marketType1})" });
                guestSourceConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "UNIT", _ConditionTitile = $"单位({marketType2})" });
                guestSourceConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "AGENT", _ConditionTitile = $"中介({marketType3})" });

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    _GuestSourceConditions = guestSourceConds;
                }));


                int orderType0 = 0;
                int orderType1 = 0;
                int orderType2 = 0;
                int orderType3 = 0;
                int orderType4 = 0;
                int orderType5 = 0;
                // The counts use the same Contains test as the channel filter, so each label
                // agrees with what checking that entry shows.
                orderType0 = allRoomList.Where(x => x._order_type.Contains("信用住")).Count();
                orderType1 = allRoomList.Where(x => x._order_type.Contains("去哪儿")).Count();
                orderType2 = allRoomList.Where(x => x._order_type.Contains("美团")).Count();
                orderType3 = allRoomList.Where(x => x._order_type.Contains("携程")).Count();
                orderType4 = allRoomList.Where(x => x._order_type.Contains("携程闪住")).Count();
                orderType5 = allRoomList.Where(x => x._order_type.Contains("艺龙")).Count();
                ObservableCollection<ConditionsModel> channelConds = new ObservableCollection<ConditionsModel>();
                channelConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "XYZ", _ConditionTitile = $"信用住({orderType0})" });
                channelConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "QNR", _ConditionTitile = $"去哪儿({orderType1})" });
                channelConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "MT", _ConditionTitile = $"美团({orderType2})" });
                channelConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "Cript", _ConditionTitile = $"携程({orderType3})" });
                channelConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "Elong", _ConditionTitile = $"艺龙({orderType5})" });
                channelConds.Add(new ConditionsModel { _IsChecked = false, _ConditionCode = "CriptSz", _ConditionTitile = $"闪住({orderType4})" });

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    _ChannelConditions = channelConds;
                }));


                int tuanTeam = 0;
                // Group mark "2" marks team rooms and "1" marks linked rooms. The counts are of
                // distinct relation codes, not of rooms.
                List<RoomMinStateModel> teamList = allRoomList.Where(x => x._group_mark == "2").ToList();
                // Distinct relation codes are counted, so three team rooms sharing one code count
                // as one team.
                List<string> tuanRelaCodes = teamList.Select(y => y._rela_code).Distinct().ToList();
                tuanTeam = tuanRelaCodes.Count;
                ObservableCollection<ConditionsModel> teamObc = new ObservableCollection<ConditionsModel>();
                // The "全部" entry has an empty code, which SelectTeamHandle treats as showing every
                // room.
                teamObc.Add(new ConditionsModel() { _ConditionCode = "", _ConditionTitile = "全部(" + tuanTeam + "个)" });
                foreach (var str in tuanRelaCodes)
                {
                    try
                    {
                        // First throws when no team matches the code. That is logged, and the team
                        // is left out of the list.
                        TUTeam team = UserConnect.SearchUTeam(new TUTeam() { _rela_code = str }).First();
                        if (team != null)
                        {
                            // The room count for each team comes from the board data, not from the
                            // team record.
                            teamObc.Add(new ConditionsModel() { _ConditionCode = team._rela_code, _ConditionTitile = team._team_name + "(" + allRoomList.Where(cc => cc._rela_code == str).Count() + "间)" });
                        }
                    }
                    catch (Exception e)
                    {
                        log.Info("团队：" + e.Message, e);
                    }
                }

                //联房
                int allianceCount = 0;
                List<RoomMinStateModel> allianceList = allRoomList.Where(x => x._group_mark == "1").ToList();
                List<string> uniRelaCodes = allianceList.Select(y => y._rela_code).Distinct().ToList();
                allianceCount = uniRelaCodes.Count;
                ObservableCollection<ConditionsModel> unionObc = new ObservableCollection<ConditionsModel>();
                unionObc.Add(new ConditionsModel() { _ConditionCode = "", _ConditionTitile = "全部(" + allianceCount + "个)" });
                foreach (var lf in uniRelaCodes)
                {
                    try
                    {
                        // The entry title is the first linked room's guest name, a space, its room
                        // number and the room count, for example the name followed by " 301(3间)".
                        var room = allianceList.First(x => x._rela_code == lf);
                        if (room != null)
                        {
                            unionObc.Add(new ConditionsModel() { _ConditionCode = room._rela_code, _ConditionTitile = room._name + " " + room._room_no + "(" + allRoomList.Where(cc => cc._rela_code == lf).Count() + "间)" });
                        }
                    }
                    catch (Exception e)
                    {
                        log.Info("联房" + e.Message, e);
                    }
                }
                // The team and union lists and their selections are set in one dispatcher call, so
                // each selection points into the list that was just assigned.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    _TeamObc = teamObc;
                    // The selection resets to the "全部" entry, and every rebuild clears any team or
                    // union filter.
                    _SelectTeam = _TeamObc[0];
                    _UnionObc = unionObc;
                    _SelectUnion = _UnionObc[0];
                }));

            }
            catch (Exception e)
            {
                // Failures are logged at Info level. Lists already assigned through the dispatcher
                // before the failure keep their new contents, and the later ones keep their
                // earlier contents.
                log.Info(e.Message, e);
            }

        }

        /// <summary>
        /// 搜索房态框回调
        /// </summary>
        /// <param name="searchStr"></param>
        public ObservableCollection<RoomStateModel> SearchRoomResult(string searchStr)
        {
            ObservableCollection<RoomMinStateModel> allRoomList = new ObservableCollection<RoomMinStateModel>();
            // The search starts from the full list, so it drops any side filter the board was
            // showing.
            LatestAllRoomStateList.ToList().ForEach(x =>
            {
                x.RModelList.ToList().ForEach(y =>
                {
                    allRoomList.Add(y);
                });
            });
            ObservableCollection<RoomMinStateModel> chooseRoomList = new ObservableCollection<RoomMinStateModel>();

            if (!string.IsNullOrWhiteSpace(searchStr))
            {
                // Prefix match on guest name or room number. A blank search shows all rooms.
                allRoomList.Where(x => x._name.StartsWith(searchStr) || x._room_no.StartsWith(searchStr)).ToList().ForEach(c =>
                {
                    chooseRoomList.Add(c);
                });
            }
            else
            {
                chooseRoomList = allRoomList;
            }

            ObservableCollection<RoomStateModel> roomStateListTemp = new ObservableCollection<RoomStateModel>();
            IEnumerable<BuildingCategory> builditems = BuildingCategoryList.Where(b => b._parent_code == "0");
            foreach (BuildingCategory bitem in builditems)
            {
                if (bitem != null)
                {
                    IEnumerable<BuildingCategory> flooritem = BuildingCategoryList.Where(f => f._parent_code == bitem._code);
                    if (flooritem != null)
                    {
                        foreach (var fitem in flooritem)
                        {
                            RoomStateModel temp = new RoomStateModel()
                            {
                                BuildingTitle = bitem._title,
                                FloorTitle = fitem._title,
                                _ColumnCount = ColumnCountNow,
                                BuildingCode = bitem._code,
                                FloorCode = fitem._code
                            };

                            List<RoomMinStateModel> removelist = chooseRoomList.Where(r => r._building.Equals(bitem._code) && r._floor.Equals(fitem._code)).ToList();
                            if (removelist.Count() > 0)
                            {
                                foreach (RoomMinStateModel rmodel in removelist)
                                {
                                    RecoverRoomItem(rmodel);
                                    temp.RModelList.Add(rmodel);
                                }
                                roomStateListTemp.Add(temp);
                            }
                        }
                    }
                }

            }
            // The board is set here, and the same collection is returned for the caller's own use.
            RoomStateList = roomStateListTemp;
            return roomStateListTemp;
        }


        /// <summary>
        /// 改变房间状态
        /// </summary>
        /// <param name="roomCodeListStr"></param>
        public void RefreshRoomList(string roomCodeListStr)
        {
            try
            {
                // A blank string returns before any service call, and the filter counts are not
                // rebuilt.
                if (string.IsNullOrWhiteSpace(roomCodeListStr))
                {
                    return;
                }
                List<RoomMinStateModel> RModelList = new List<RoomMinStateModel>();
                // Several codes go to the service as one in-list. A single code has its quotes
                // stripped first, so the codes are expected to arrive quoted.
                string[] roomArray = roomCodeListStr.Split(',');
                // For example, "'R1','R2'" splits into two parts and is sent whole as
                // _in_room_code, while "'R1'" becomes R1 and is sent as _room_code.
                if (roomArray.Count() > 1)
                {
                    RModelList = RoomConnect.QueryRoomOrder(new TRRoom()
                    { _in_room_code = roomCodeListStr }).ToList();
                }
                else if (roomArray.Count() == 1)
                {
                    string roomCode = roomCodeListStr.Replace("'", "");
                    RModelList = RoomConnect.QueryRoomOrder(new TRRoom()
                    { _room_code = roomCode }).ToList();
                }
                else
                {
                    return;
                }

                // The service queries above run outside the lock. Only the category reload, the
                // tile replacement and the start of the count rebuild are serialised between
                // concurrent messages.
                lock (lockObj)
                {
                    // The building list is reloaded before lookup, so rooms on a building or floor
                    // added since the last load still resolve.
                    this.BuildingCategoryList = RoomConnect.SearchRBuilding(new TRBuilding());
                    if (RModelList != null)
                    {
                        foreach (RoomMinStateModel roomNew in RModelList)
                        {
                            if (roomNew != null)
                            {
                                // Single throws when the room's floor or building is missing from
                                // the reloaded list. The outer catch logs it, the rest of the
                                // batch is skipped, and the counts are not rebuilt.
                                var floor = BuildingCategoryList.Single(x => x._code == roomNew._floor && x._parent_code == roomNew._building);
                                var bitem = BuildingCategoryList.Single(x => x._code == roomNew._building);
                                // With isAutoRefresh left at false, the new instance is collapsed
                                // to the current small size.
                                SetRoomMinStateModel(bitem, floor, roomNew);

                                RoomMinStateModel temp = roomNew;

                                // Each updated room replaces the old instance at its index, both
                                // in the shown board and in the full list. The replacement happens
                                // on the UI thread because both collections are bound.
                                var _room = (from RoomStateModel _model in RoomStateList
                                             where _model.FloorCode == temp._floor
                                             select _model).ToList();
                                // Floor groups are found by floor code only. The room code inside
                                // each group then picks the tile to replace.
                                _room.ForEach(update =>
                                {
                                    RoomMinStateModel _room2 = update.RModelList.Where(x => x._room_code == temp._room_code).FirstOrDefault();
                                    if (_room2 != null)
                                    {
                                        var t = update.RModelList.Where(a => a._room_code == _room2._room_code).FirstOrDefault();
                                        Application.Current.Dispatcher.Invoke(new Action(() => {
                                            // IndexOf on a copy gives the position of the old
                                            // instance. Assigning at that index raises a replace
                                            // change, so the bound tile is swapped in place.
                                            int ind = update.RModelList.ToList().IndexOf(t);
                                            update.RModelList[ind] = temp;
                                           
                                        }));
                                    }
                                });
                                // The full list is updated too, so a later filter or search does
                                // not bring back the old instance.
                                var _latestroom = (from RoomStateModel _model in LatestAllRoomStateList
                                                   where _model.FloorCode == temp._floor
                                                   select _model).ToList();
                                _latestroom.ForEach(update =>
                                {
                                    RoomMinStateModel _room2 = update.RModelList.Where(x => x._room_code == temp._room_code).FirstOrDefault();
                                    if (_room2 != null)
                                    {
                                        var t = update.RModelList.Where(a => a._room_code == _room2._room_code).FirstOrDefault();
                                        Application.Current.Dispatcher.Invoke(new Action(() =>
                                        {
                                            int ind = update.RModelList.ToList().IndexOf(t);
                                            update.RModelList[ind] = temp;
                                           
                                        }));
                                    }
                                });
                            }
                            else
                            {
                                // A null entry stops processing for the rest of the list.
                                break;
                            }
                        }
                    }
                    // The counts are rebuilt after every update, because a single room change can
                    // move several filter totals.
                    System.Threading.Thread th = new System.Threading.Thread(delegate ()
                    {
                        // The count rebuild runs on its own thread. The lock is released once that
                        // thread has started, not when it finishes.
                        InitializeCondition();
                    });
                    th.Start();
                }
            }
            catch (Exception e)
            {
                log.Error("房态自动刷新错误：" + e.Message, e);
            }

        }

        /// <summary>
        /// 刷新最简房态
        /// </summary>
        /// <param name="_minstatemodel"></param>
        public void RefreshMin(RoomMinStateModel _minstatemodel)
        {
            // Re-reads one room and updates the existing tile in place. Nothing changes unless
            // exactly one row comes back.
            ObservableCollection<RoomMinStateModel> RoomModel = RoomConnect.QueryRoomOrder(new TRRoom()
            { _room_code = _minstatemodel._room_code });

            if (RoomModel.Count == 1)
            {
                // Only selected fields are copied. The tile's room code, building, floor and order
                // number stay as they were.
                _minstatemodel._room_state_code = RoomModel.First()._room_state_code;
                _minstatemodel._state = RoomModel.First()._state;
                _minstatemodel._name = RoomModel.First()._name;
                _minstatemodel._standard_type = RoomModel.First()._standard_type;
                _minstatemodel._market_type = RoomModel.First()._market_type;
                // 房间状态对应颜色取值
                if (_minstatemodel._room_state_code.Equals(Constants.VD) || _minstatemodel._room_state_code.Equals(Constants.VC) || _minstatemodel._room_state_code.Equals(Constants.OS) || _minstatemodel._room_state_code.Equals(Constants.YD))//空房
                {
                    // This colour mapping groups OS and YD with the vacant colour, unlike
                    // SetRoomMinStateModel. A state outside these three groups keeps its previous
                    // colour.
                    _minstatemodel._first_value = _hSysConstant.FirstOrDefault(sys => sys._second_value.Equals("VC"))._first_value;
                }
                else if (_minstatemodel._room_state_code.Equals(Constants.OC) || _minstatemodel._room_state_code.Equals(Constants.OD))//住人净||住人脏
                {
                    _minstatemodel._first_value = _hSysConstant.FirstOrDefault(sys => sys._second_value.Equals("OC"))._first_value;
                }
                else if (_minstatemodel._room_state_code.Equals(Constants.OO))
                {
                    _minstatemodel._first_value = _hSysConstant.FirstOrDefault(sys => sys._second_value.Equals("OO"))._first_value;
                }

                _minstatemodel._yyd = RoomModel.First()._yyd;
                _minstatemodel._due_check_out_time = RoomModel.First()._due_check_out_time;
                _minstatemodel._Balance = RoomModel.First()._Balance;
                _minstatemodel._lease = RoomModel.First()._lease;
                _minstatemodel._lock_room = RoomModel.First()._lock_room;
                _minstatemodel._room_manage_state = RoomModel.First()._room_manage_state;
                _minstatemodel._group_mark = RoomModel.First()._group_mark;
                _minstatemodel._name = RoomModel.First()._name;
                _minstatemodel._sex = RoomModel.First()._sex;
                // The badge list is replaced with a new collection instead of being cleared.
                // Unlike SetRoomMinStateModel, no lease badge is added here, even though _lease is
                // copied.
                _minstatemodel.ImageList = new ObservableCollection<ImageTemplateModel>();
                if (_minstatemodel._yyd != null && !_minstatemodel._yyd.Equals("0"))
                {
                    _minstatemodel.ImageList.Add(new ImageTemplateModel() { ImageSource = "预" });
                }

                if (_minstatemodel._due_check_out_time != null && _minstatemodel._due_check_out_time.Equals("1"))
                {
                    _minstatemodel.ImageList.Add(new ImageTemplateModel() { ImageSource = "预离" });
                }
                if (_minstatemodel._Balance != null && _minstatemodel._Balance.Equals(Constants.YEZT2))
                {
                    _minstatemodel.ImageList.Add(new ImageTemplateModel() { ImageSource = "警告" });
                }
                else if (_minstatemodel._Balance != null && _minstatemodel._Balance.Equals(Constants.YEZT3))
                {
                    _minstatemodel.ImageList.Add(new ImageTemplateModel() { ImageSource = "欠费" });
                }
                if (_minstatemodel._lock_room != null && _minstatemodel._lock_room.Equals("1"))
                {
                    _minstatemodel.ImageList.Add(new ImageTemplateModel() { ImageSource = "锁房" });
                }
                if (_minstatemodel._room_manage_state != null && _minstatemodel._room_manage_state.Equals("1"))
                {
                    _minstatemodel.ImageList.Add(new ImageTemplateModel() { ImageSource = "房管" });
                }
                // The && binds tighter than ||, so the null check guards only the first
                // comparison.
                if (_minstatemodel._room_state_code != null && _minstatemodel._room_state_code.Equals(Constants.OD) || _minstatemodel._room_state_code.Equals(Constants.VD))
                {
                    _minstatemodel.ImageList.Add(new ImageTemplateModel() { ImageSource = "打扫" });
                }

                // Only the role gates are applied here. The reservation, lock and inspection rules
                // from SetRoomMinStateModel are not run again.
                if (!User.VerifyRolePerm(Constants.TSQX0006))
                {
                    _minstatemodel.CheckInEnable = false;
                }
                if (!User.VerifyRolePerm(Constants.TSQX0011))
                {
                    _minstatemodel.ChangeRoomStausEnable = false;
                }
                if (!User.VerifyRolePerm(Constants.TSQX0009))
                {
                    _minstatemodel.LfEnable = false;
                }
                if (!User.VerifyRolePerm(Constants.TSQX0007))
                {
                    _minstatemodel.ContinueLiveEnable = false;
                }
                if (!User.VerifyRolePerm(Constants.TSQX0008))
                {
                    _minstatemodel.ChangRoomEnable = false;
                }
                if (!User.VerifyRolePerm(Constants.TSQX0012))
                {
                    _minstatemodel.SetRoomManagerEnable = false;
                }
            }
        }

        /// <summary>
        /// 刷新中等房态
        /// </summary>
        /// <param name="_minstatemodel"></param>
        public void RefreshMedium(RoomMinStateModel _minstatemodel)
        {

            // Equals is called on the state code, so the tile must have a non-null state code
            // before this method runs.
            if (_minstatemodel._room_state_code.Equals(Constants.OS))
            {
                _minstatemodel.CheckInEnable = false;
            }

            // Loads the medium tile's reservation details. The reservation block is shown when
            // either the name or the mobile number is present.
            RoomMediumStateModel _mediumstatemodel = RoomConnect.QueryRoomReserveInfo(new TRRoom()
            { _room_code = _minstatemodel._room_code });
            if (!string.IsNullOrWhiteSpace(_mediumstatemodel._name) || !string.IsNullOrWhiteSpace(_mediumstatemodel._mobile))
            {
                _mediumstatemodel._yvisibility = true;
            }
            else
            {
                _mediumstatemodel._yvisibility = false;
            }
            // The orientation text is added first, without a check on its value.
            _mediumstatemodel.RoomInfoList.Add(new RoomInfoTemplateModel() { RoomInfo = _mediumstatemodel._toward });
            // The medium view shows "靠马路" when _road is "1", while RefreshMax shows "不靠马路" when it
            // is "0".
            if (_mediumstatemodel._road == "1")
            {
                _mediumstatemodel.RoomInfoList.Add(new RoomInfoTemplateModel() { RoomInfo = "靠马路" });
            }
            if (_mediumstatemodel._window == "1")
            {
                _mediumstatemodel.RoomInfoList.Add(new RoomInfoTemplateModel() { RoomInfo = "有窗" });
            }
            if (_mediumstatemodel._quiet == "1")
            {
                _mediumstatemodel.RoomInfoList.Add(new RoomInfoTemplateModel() { RoomInfo = "安静" });
            }
            if (_mediumstatemodel._smokeless == "1")
            {
                _mediumstatemodel.RoomInfoList.Add(new RoomInfoTemplateModel() { RoomInfo = "无烟房" });
            }

            // The freshly loaded model replaces the old one, so the button flags below start from
            // the values that the service model holds.
            _minstatemodel.MediumStateModel = _mediumstatemodel;

            RoomMediumStateModel _statemodel = _minstatemodel.MediumStateModel;
            // Enables the buttons by room state. A locked room turns off lock, reserve and
            // maintenance, and turns on make-available. States other than VC, VD and OO keep the
            // flags of the freshly loaded model.
            switch (_minstatemodel._room_state_code)
            {
                case "VC":
                    // For VC, check-in depends on the reservation flag: any value other than "0"
                    // turns it off, the same rule that decides the tile's reserved badge.
                    if (_minstatemodel._yyd != "0")
                    {
                        _statemodel.IsCheckinBtn = false;
                    }
                    else
                    {
                        _statemodel.IsCheckinBtn = true;
                    }
                    _statemodel.IsLockBtn = true;
                    _statemodel.IsNeatBtn = false;
                    _statemodel.IsMaintainBtn = false;
                    _statemodel.IsAvailableBtn = false;
                    _statemodel.IsRemarkBtn = false;
                    _statemodel.IsOtherBtn = true;
                    _statemodel.IsLockBtn_Other = false;
                    _statemodel.IsReserveBtn = true;
                    _statemodel.IsMakeCard = true;
                    _statemodel.IsMaintainBtn_Other = true;
                    _statemodel.IsRemarkBtn_Other = true;
                    _statemodel.IsDirtyBtn_Other = true;
                    _statemodel.IsAvailableBtn_Other = false;
                    if (_minstatemodel._lock_room == "1")
                    {
                        _statemodel.IsLockBtn = false;
                        _statemodel.IsAvailableBtn = true;
                        _statemodel.IsMaintainBtn_Other = false;
                        _statemodel.IsReserveBtn = false;
                        _statemodel.IsCheckinBtn = false;
                    }
                    break;
                case "VD":
                    _statemodel.IsCheckinBtn = false;
                    _statemodel.IsLockBtn = false;
                    _statemodel.IsNeatBtn = true;
                    _statemodel.IsMaintainBtn = true;
                    _statemodel.IsAvailableBtn = false;
                    _statemodel.IsRemarkBtn = false;
                    _statemodel.IsOtherBtn = true;
                    _statemodel.IsLockBtn_Other = true;
                    _statemodel.IsReserveBtn = true;
                    _statemodel.IsMakeCard = false;
                    _statemodel.IsMaintainBtn_Other = false;
                    _statemodel.IsRemarkBtn_Other = true;
                    _statemodel.IsDirtyBtn_Other = false;
                    _statemodel.IsAvailableBtn_Other = true;
                    if (_minstatemodel._lock_room == "1")
                    {
                        _statemodel.IsLockBtn_Other = false;
                        _statemodel.IsAvailableBtn_Other = true;
                        _statemodel.IsMaintainBtn_Other = false;
                        _statemodel.IsMaintainBtn = false;
                        _statemodel.IsReserveBtn = false;
                    }
                    break;
                // A room in repair offers make-available and remark among the main buttons. The
                // _Other flags are left as loaded.
                case "OO":
                    _statemodel.IsCheckinBtn = false;
                    _statemodel.IsLockBtn = false;
                    _statemodel.IsNeatBtn = false;
                    _statemodel.IsMaintainBtn = false;
                    _statemodel.IsAvailableBtn = true;
                    _statemodel.IsRemarkBtn = true;
                    _statemodel.IsOtherBtn = false;
                    break;
                default: break;
            }
        }

        /// <summary>
        /// 刷新最大房态
        /// </summary>
        /// <param name="_minstatemodel"></param>
        public void RefreshMax(RoomMinStateModel _minstatemodel)
        {
            // A new max model is built on each call. Values set on the previous model are not
            // carried over, except the photo.
            RoomMaxStateModel _maxmodel = RoomConnect.QueryRoomOrderInfo(new TRRoom()
            { _room_code = _minstatemodel._room_code, _order_no = _minstatemodel._order_no });
            // The guest photo is fetched on a worker only once. After that, the cached image is
            // carried over to each new max model.
            if (_minstatemodel.MaxStateModel.ImageSource == null)
            {
                // The photo thread writes ImageSource on the new _maxmodel through the dispatcher,
                // usually after this method has already attached that model to the tile.
                System.Threading.Thread th = new System.Threading.Thread(delegate ()
                {
                    try
                    {
                        ShowImage(_minstatemodel._order_no, _maxmodel);
                    }
                    catch (System.Exception e)
                    {
                        log.Error(e.Message, e);
                    }

                });
                th.Start();

            }
            else
            {
                _maxmodel.ImageSource = _minstatemodel.MaxStateModel.ImageSource;
            }

            if (!string.IsNullOrWhiteSpace(_maxmodel._market_type))
            {
                // The market type decides the text shown in brackets: member account, unit name,
                // agent name, or guest name.
                if (_maxmodel._market_type == Constants.RZSCFL1)
                {
                    _maxmodel._display = _maxmodel._market_type + "(" + _maxmodel._member_acc_no + ")";
                }
                else if (_maxmodel._market_type == Constants.RZSCFL2)
                {
                    _maxmodel._display = _maxmodel._market_type + "(" + _maxmodel._pu_name + ")";
                }
                else if (_maxmodel._market_type == Constants.RZSCFL3)
                {
                    _maxmodel._display = _maxmodel._market_type + "(" + _maxmodel._medi_name + ")";
                }
                else if (_maxmodel._market_type == Constants.RZSCFL4)
                {
                    _maxmodel._display = _maxmodel._market_type + "(" + _maxmodel._name + ")";
                }
            }
            _maxmodel.RoomInfoList.Add(new RoomInfoTemplateModel() { RoomInfo = _maxmodel._toward });
            if (_maxmodel._road == "0")
            {
                _maxmodel.RoomInfoList.Add(new RoomInfoTemplateModel() { RoomInfo = "不靠马路" });
            }
            if (_maxmodel._window == "1")
            {
                _maxmodel.RoomInfoList.Add(new RoomInfoTemplateModel() { RoomInfo = "有窗" });
            }
            if (_maxmodel._quiet == "1")
            {
                _maxmodel.RoomInfoList.Add(new RoomInfoTemplateModel() { RoomInfo = "安静" });
            }
            if (_maxmodel._smokeless == "1")
            {
                _maxmodel.RoomInfoList.Add(new RoomInfoTemplateModel() { RoomInfo = "无烟房" });
            }
            // The inspection buttons are shown only when the housekeeping setting is on. The
            // enable states below are set either way.
            if (HousekeepSetControl.HousekeepingSet())
            {
                // ChkOkBtnVisibility is set on the tile and ChkRoomBtnVisibility on the max model,
                // so both views follow the same housekeeping setting.
                _minstatemodel.ChkOkBtnVisibility = System.Windows.Visibility.Visible;
                _maxmodel.ChkRoomBtnVisibility = System.Windows.Visibility.Visible;
            }
            else
            {
                _minstatemodel.ChkOkBtnVisibility = System.Windows.Visibility.Collapsed;
                _maxmodel.ChkRoomBtnVisibility = System.Windows.Visibility.Collapsed;
            }
            // 客房服务状态
            if (_minstatemodel._room_service_state_code == "ROOM_CHK_WAIT_STATE")
            {
                // The inspection rules are the same as in SetRoomMinStateModel, but the
                // start-inspection flag is set on the max model instead of the tile.
                _minstatemodel.IsChkOkBtnEnable = true;
                _maxmodel.IsChkRoomBtnEnable = false;
            }
            else if (_minstatemodel._room_service_state_code == "ROOM_CHKING_STATE")
            {
                _minstatemodel.IsChkOkBtnEnable = true;
                _maxmodel.IsChkRoomBtnEnable = false;
            }
            else if (_minstatemodel._room_service_state_code == "ROOM_CHK_OK")
            {

                _minstatemodel.IsChkOkBtnEnable = false;
                _maxmodel.IsChkRoomBtnEnable = false;
            }
            else
            {
                _minstatemodel.IsChkOkBtnEnable = false;
                _maxmodel.IsChkRoomBtnEnable = true;
            }

            _minstatemodel.MaxStateModel = _maxmodel;

            // Price mode "2" means the price comes from an event, and the event name is shown both
            // as a tooltip and inline.
            if (_maxmodel._is_handprice == "2")
            {
                // Other price modes leave RoomPriceTip and RoomPriceInfo as the service loaded
                // them.
                _minstatemodel.MaxStateModel.RoomPriceTip = $"房价活动【{_maxmodel.event_name}】";
                _minstatemodel.MaxStateModel.RoomPriceInfo = $"({_maxmodel.event_name})";
            }
        }


        /// <summary>
        /// 刷新最大房态图片
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="maxItem"></param>
        private void ShowImage(string orderNo, RoomMaxStateModel maxItem)
        {
            // Runs on the worker thread started by RefreshMax. The order is looked up by
            // maxItem._order_no, and the method returns without an image when no order matches.
            TUOrder Uorder = UserConnect.SearchUOrder(new TUOrder() { _order_no = maxItem._order_no })
                .FirstOrDefault();
            if(Uorder==null)
            {
                  return;
            }
            // An order without an archive number has no guest record to look up, so no photo is
            // set.
            if (!string.IsNullOrWhiteSpace(Uorder._archives_no))
            {
                ObservableCollection<TUGuest> tuguest = UserConnect.SearchUGuest(new TUGuest()
                { _archives_no = Uorder._archives_no });

                if (tuguest.Count > 0)
                {
                    // Only the first matching guest's photo is read. A null byte array leaves the
                    // image unset.
                    byte[] bt = HotelConnect.SearchBlobFile("t_u_guest",
                        tuguest.First()._id.Value, "宾客相片");
                    if (bt != null)
                    {
                        // The stream is copied before the bitmap reads it on the UI thread, so
                        // closing memStream afterwards does not affect the image.
                        MemoryStream memStream = new MemoryStream(bt);
                        memStream.Seek(0, System.IO.SeekOrigin.Begin);
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            var bitmap = new BitmapImage();
                            bitmap.BeginInit();
                            bitmap.StreamSource = memStream.Copy();
                            bitmap.EndInit();
                            maxItem.ImageSource = bitmap;
                        }));
                        memStream.Close();
                    }
                }
            }

        }

        /// <summary>
        /// 刷新住房客户特征
        /// </summary>
        /// <param name="_minstatemodel"></param>
        public void RefreshMediumFWardRoomState(RoomMinStateModel _minstatemodel)
        {
            // The existing collection is cleared and refilled, so the medium view stays bound to
            // the same instance.
            _minstatemodel.MediumStateModel._WardRoomStates.Clear();
            // Asks for the forward room states up to 14 days ahead. The first row is removed
            // before the rest are shown.
            DateTime nowtime = System.DateTime.Now.AddDays(14);
            ObservableCollection<FWardRoomState> warlist = UserConnect.SelectFwardRoomStateByRoomCode(nowtime,
                new UserTRRoom() { _room_code = _minstatemodel._room_code });

            if (warlist != null)
            {
                // Only a null result is skipped. RemoveAt(0) on an empty result throws
                // ArgumentOutOfRangeException.
                warlist.RemoveAt(0);
            }
            ForWardRoomsModel TempWardRoomsModel;
            // Each state row becomes one ForWardRoomsModel that holds one FWRoomModel for each of
            // its content strings.
            foreach (FWardRoomState item in warlist ?? new ObservableCollection<FWardRoomState>())
            {
                TempWardRoomsModel = new ForWardRoomsModel();
                foreach (string inritem in item.Content)
                {
                    TempWardRoomsModel._FwrRooms.Add(new FWRoomModel { _Content = inritem });
                }
                _minstatemodel.MediumStateModel._WardRoomStates.Add(TempWardRoomsModel);
            }
        }

        /// <summary>
        /// 刷新住房客户特征
        /// </summary>
        /// <param name="_minstatemodel"></param>
        public void RefreshMaxFWardRoomState(RoomMinStateModel _minstatemodel)
        {
            // The same steps as RefreshMediumFWardRoomState, writing into the max model instead of
            // the medium one.
            _minstatemodel.MaxStateModel._WardRoomStates.Clear();
            DateTime nowtime = System.DateTime.Now.AddDays(14);
            ObservableCollection<FWardRoomState> warlist = UserConnect.SelectFwardRoomStateByRoomCode(nowtime,
                new UserTRRoom() { _room_code = _minstatemodel._room_code });

            if (warlist != null)
            {
                warlist.RemoveAt(0);
            }

            ForWardRoomsModel TempWardRoomsModel;
            foreach (FWardRoomState item in warlist ?? new ObservableCollection<FWardRoomState>())
            {
                TempWardRoomsModel = new ForWardRoomsModel();
                foreach (string inritem in item.Content)
                {
                    TempWardRoomsModel._FwrRooms.Add(new FWRoomModel { _Content = inritem });
                }
                _minstatemodel.MaxStateModel._WardRoomStates.Add(TempWardRoomsModel);
            }
        }

        /// <summary>
        /// 查询订单账目
        /// </summary>
        /// <param name="_maxmodel"></param>
        public void QueryAccountOrder(RoomMaxStateModel _maxmodel)
        {
            try
            {
                AccountsOrdersList.Clear();
                AccountsOrdersList = new ObservableCollection<AccountsOrder>();
                // The first order row also receives the deposit already paid, taken from the first
                // balance row.
                AccountsOrdersList = UserConnect.QueryUOrder(new TUOrder() { _order_no = _maxmodel._order_no });
                //加载显示已缴账目信息
                if (AccountsOrdersList != null && AccountsOrdersList.Count > 0)
                {
                    try
                    {
                        // The first order row's number is used for the balance query, and only
                        // that row's ExistDeposit is updated.
                        THAccounts thA = new THAccounts() { _no = AccountsOrdersList[0]._order_no };
                        ThAccountsList = HotelConnect.SelectHAccountsYuee(thA);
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
                // If the service returned null, the getter hands back a new empty list here,
                // FirstOrDefault yields null, and AccountsOrders then reads as a new empty
                // AccountsOrder.
                AccountsOrders = AccountsOrdersList
                .FirstOrDefault(x => x._order_no == _maxmodel._order_no);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public void QueryRoomLog_Max(RoomMinStateModel _minstatemodel)
        {
            // Asks for the last 10 state log rows by room number. QueryRoomLog_Medium stores the
            // same query result in the medium model instead.
            _minstatemodel.MaxStateModel.RoomLogList = RoomConnect.SearchRRoomStateLog(new TRRoomStateLog()
            { _room_num = _minstatemodel._room_no, _top_count = 10 });
        }

        public void QueryRoomLog_Medium(RoomMinStateModel _minstatemodel)
        {
            _minstatemodel.MediumStateModel.RoomLogList = RoomConnect.SearchRRoomStateLog(new TRRoomStateLog()
            { _room_num = _minstatemodel._room_no, _top_count = 10 });
        }

        public void QueryOrderLog(RoomMinStateModel _minstatemodel)
        {
            // The old list is cleared and then replaced by the service list, whose business type
            // codes are rewritten in place to display names.
            _minstatemodel.MaxStateModel.OrderLogList.Clear();
            _minstatemodel.MaxStateModel.OrderLogList = UserConnect.SearchUCheckInLog(
                new TUCheckInLog() { _order_no = _minstatemodel._order_no }, null).List;
            // ToList copies the list for the iteration. Each item is changed in place, and no item
            // is added or removed.
            _minstatemodel.MaxStateModel.OrderLogList.ToList().ForEach(cc =>
            {
                cc._business_type = GetBusinesstypeByChinesse(cc._business_type);
            });
        }

        /// <summary>
        /// 操作日志类型转中文
        /// </summary>
        /// <param name="smallbusinesstype"></param>
        /// <returns></returns>
        public string GetBusinesstypeByChinesse(string smallbusinesstype)
        {
            string result = string.Empty;
            // Each code maps to an enum member whose name is the display text, through ToString.
            // For example, "Y2-1" returns "续住办理".
            switch (smallbusinesstype)
            {
                case "Y1-1":
                    result = Constants.YdddLog.预订单.ToString(); break;
                case "Y1-2":
                    result = Constants.YdddLog.订单修改.ToString(); break;
                case "Y1-3":
                    result = Constants.YdddLog.入住办理.ToString(); break;
                case "Y1-4":
                    result = Constants.YdddLog.排定房间.ToString(); break;
                case "Y1-5":
                    result = Constants.YdddLog.取消订单.ToString(); break;
                case "Y1-6":
                    result = Constants.YdddLog.预计到离.ToString(); break;
                case "Y1-7":
                    result = Constants.YdddLog.调整房价.ToString(); break;
                case "Y2-0":
                    result = Constants.Rzddlog.入住办理.ToString(); break;
                case "Y2-1":
                    result = Constants.Rzddlog.续住办理.ToString(); break;
                case "Y2-2":
                    result = Constants.Rzddlog.换房办理.ToString(); break;
                case "Y2-4":
                    result = Constants.Rzddlog.换联房.ToString(); break;
                case "Y2-5":
                    result = Constants.Rzddlog.调价.ToString(); break;
                case "Y2-6":
                    result = Constants.Rzddlog.房取消.ToString(); break;
                case "Y2-7":
                    result = Constants.Rzddlog.搜索查询.ToString(); break;
                case "Y3-0":
                    // default(...) is the enum value 0, so this returns the name of the member
                    // whose value is 0, or "0" if there is no such member.
                    result = default(Constants.OrderYdLog).ToString(); break;
                case "Y3-1":
                    result = Constants.OrderYdLog.预订单.ToString(); break;
                case "Y3-2":
                    result = Constants.OrderYdLog.入住办理.ToString(); break;
                case "Y3-3":
                    result = Constants.OrderYdLog.排定房间.ToString(); break;
                case "Y3-4":
                    result = Constants.OrderYdLog.用订操作.ToString(); break;
                case "Y3-5":
                    result = Constants.OrderYdLog.订单修改.ToString(); break;
                case "Y3-6":
                    result = Constants.OrderYdLog.取消订单.ToString(); break;
                case "Y3-7":
                    result = Constants.OrderYdLog.预计到离.ToString(); break;
                case "Y3-8":
                    result = Constants.OrderYdLog.订金操作.ToString(); break;
                case "Y3-9":
                    result = Constants.OrderYdLog.房价重定义.ToString(); break;
                case "Y3-10":
                    result = Constants.OrderYdLog.订单重取房价.ToString(); break;
                case "Y3-11":
                    result = Constants.OrderYdLog.订单确认人.ToString(); break;
                case "Y3-12":
                    result = Constants.OrderYdLog.填写宾客档案.ToString(); break;
                case "Y3-13":
                    result = Constants.OrderYdLog.预定抵达确认.ToString(); break;
                case "Y4-0":
                    result = Constants.ZwLog.强制退房.ToString(); break;
                case "Y4-1":
                    result = Constants.ZwLog.正常退房.ToString(); break;
                case "Y5-0":
                    result = Constants.TfLog.无条件换房.ToString(); break;
                case "Y5-1":
                    result = Constants.TfLog.有条件换房.ToString(); break;
                case "Y5-2":
                    result = Constants.TfLog.升级定房.ToString(); break;
                case "Y5-3":
                    result = Constants.TfLog.用户定房.ToString(); break;
                case "Y5-4":
                    result = Constants.TfLog.房费重取.ToString(); break;
                case "Y6-0":
                    result = Constants.Other.临时定房.ToString(); break;
                case "Y6-1":
                    result = Constants.Other.用户排房.ToString(); break;
                case "Y6-2":
                    result = Constants.Other.升级定房.ToString(); break;
                case "Y6-3":
                    result = Constants.Other.试锁房间.ToString(); break;
                case "Y6-4":
                    result = Constants.Other.注册会员.ToString(); break;
                case "Y7-0":
                    result = Constants.MemberLog.编辑会员档案.ToString(); break;
                case "Y7-1":
                    result = Constants.MemberLog.账户存取.ToString(); break;
                case "Y7-2":
                    result = Constants.MemberLog.积分累积.ToString(); break;
                case "Y8-0":
                    result = Constants.LdLog.入住计量.ToString(); break;
                case "Y8-1":
                    result = Constants.LdLog.续住计量.ToString(); break;
                case "Y8-2":
                    result = Constants.LdLog.取消计量.ToString(); break;
                case "Y9-0":
                    result = Constants.LockLog.房间解锁试退房间.ToString(); break;
                case "Y9-1":
                    result = Constants.LockLog.房间上锁试住房间.ToString(); break;
                case "Y9-2":
                    result = Constants.LockLog.卡房.ToString(); break;
                case "Y9-3":
                    result = Constants.LockLog.二次确认.ToString(); break;
                default:
                    // Unknown codes, including null, fall back to the name of YdddLog's zero value
                    // in the same way.
                    result = default(Constants.YdddLog).ToString(); break;
            }
            return result;
        }

        /// <summary>
        /// 查询预订信息
        /// </summary>
        /// <param name="_minstatemodel"></param>
        public void QueryReserveInfo(RoomMinStateModel _minstatemodel)
        {
            ObservableCollection<DestineRoomModel> res = UserConnect.QueryReserveRoomInfo(new TUReserveRoom()
            { _hotelcode = User.GetHotel()._hotel_code, _room_code = _minstatemodel._room_code });
            // When no reservation has a room entry with state "0", CurrentReserve and
            // CurrentReserveRoom keep whatever the max model held before.
            if (res.Count > 0)
            {
                // Shows the reservation whose room entry has state "0". Nothing is shown if
                // reservations exist but none has that state.
                var DestCurrentCheckInRoom = res.ToList().Where((cc => cc._ReserveRoom._state == "0")).FirstOrDefault();
                if (DestCurrentCheckInRoom != null)
                {
                    _minstatemodel.MaxStateModel.CurrentReserve = DestCurrentCheckInRoom._Reserve;
                    _minstatemodel.MaxStateModel.CurrentReserveRoom = DestCurrentCheckInRoom._ReserveRoom;
                }
            }
        }

        /// <summary>
        /// 锁房
        /// </summary>
        /// <param name="rm"></param>
        public void LockRoom(RoomMinStateModel rm)
        {
            // _lock_room is sent as the number 1 on the service model, while the tiles compare
            // their own _lock_room against the string "1".
            string msg = RoomConnect.UpdateRRoom(new TRRoom()
            {
                _id = rm._id,
                _lock_room = 1
            });
            if (msg.Equals(Constants.SUCCESS))
            {
                // The refresh message is sent only on success. The board then updates through the
                // "刷新房态" handler.
                MessageEx.RefreshRoomStateEx(rm._room_code);
            }
        }

        /// <summary>
        /// 解锁房，将维修房改为空房
        /// </summary>
        /// <param name="rm"></param>
        public void AvailableRoom(RoomMinStateModel rm)
        {
            // 如果是“维修”房，点击“可用”时，打开修复单处理窗口
            if (rm._room_state_code == Constants.OO)
            {
                // Takes the first repair plan for the room, queried with _not_state 3. When none
                // is found, the method returns without changing anything.
                TRRepairPlan repair = RoomConnect.SearchRRepairPlan(new TRRepairPlan()
                {
                    _room_code = rm._room_code,
                    _not_state = 3
                }).FirstOrDefault();
                if (repair == null)
                {
                    return;
                }

                repair._state = 1;//处理中
                repair._end_op = User.GetUser()._user_id;
                repair._end_time = DateTime.Now;

                // ShowDialog blocks until the repair window closes. This method then returns
                // without updating the room or sending a refresh message.
                RepairResultWnd rrwnd = new RepairResultWnd(repair, false);
                rrwnd.Owner = Application.Current.MainWindow;
                rrwnd.ShowDialog();
                return;

            }
            // 将“锁房”的房间改为“可用”
            if (rm._lock_room == "1")
            {
                // Unlocking does not check the service result and sends no refresh message.
                RoomConnect.UpdateRRoom(new TRRoom()
                {
                    _id = rm._id,
                    _lock_room = 0
                });
            }
        }

        /// <summary>
        /// 修改房间状态
        /// </summary>
        /// <param name="rm"></param>
        public void ChangedRoomState(RoomMinStateModel rm, string roomstate)
        {
            string roomstatecode = rm._room_state_code;

            // Only the id, the new state code and the room code are set on the request object.
            TRRoom r = new TRRoom()
            {
                _id = rm._id,
                _room_state_code = roomstate,
                _room_code= rm._room_code
            };

            string result = RoomConnect.UpdateorAddRRoom(r);

            if (result.Equals(Constants.SUCCESS))
            {
                MessageEx.RefreshRoomStateEx(rm._room_code);
            }
        }

        /// <summary>
        /// 取消联房
        /// </summary>
        /// <param name="rm"></param>
        public void CancelAllianceRoom(RoomMinStateModel rm)
        {
            ObservableCollection<TUOrderRela> orderrelylist = UserConnect.SearchUOrderRela(new TUOrderRela()
            {
                _order_no = rm._order_no
            });
            TUOrderRela orderrela = null;
            // Only the first relation row of the order is changed.
            if (orderrelylist != null && orderrelylist.Count > 0)
            {
                orderrela = orderrelylist.First();
            }

            if (orderrela == null)
            {
                return;
            }
            // The order is detached from its link by giving it a fresh relation code and clearing
            // the group mark. Only this room's tile is then re-read.
            orderrela._rela_code = WareHouseConnect.GetSerialNo(Constants.DDGX);
            orderrela._group_mark = null;
            UserConnect.UpdateUOrderRela(orderrela);

            // RefreshMin re-reads this room and copies its _group_mark, so the tile drops its
            // union mark. Other rooms of the same union and the filter lists are not refreshed
            // here.
            RefreshMin(rm);
        }

        public ICommand CheckConditionCommand
        {
            get
            {
                return new DelegateCommand<object>(CheckConditionHandle);
            }
        }

        private double _FwPopup_medi_Height;

        public double FwPopup_medi_Height
        {
            get { return _FwPopup_medi_Height; }
            set
            {
                _FwPopup_medi_Height = value;
                RaisePropertyChanged("FwPopup_medi_Height");
            }
        }

    }
}
