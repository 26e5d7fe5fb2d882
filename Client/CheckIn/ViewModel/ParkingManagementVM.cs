/*
 * Backs a parking-management screen with a quick-date choice, range, room and plate filters, and a
 * paged list of parking records fetched through UserConnect. The constructor calls Refresh, which
 * rebuilds the three quick-date options, selects the Orderdate7 one and runs CarParkingSearch; the
 * commands rerun that search in quick-date mode or filter mode, or open a registration dialog and
 * then refresh. CarParkingSearch hands its query to AsyncLoadData.LoadData, stores the page in
 * ParkingList and converts it with Transfer into PList, whose items QueryInfo later fills with
 * renewal rows. The print methods fetch ticket data from HotelConnect and pass it to
 * CommonPrintNew.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common;
using Common.Command;
using Common.ViewModelBase;
using Model;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using TUParkingManagement = Model.UserService.TUParkingManagement;
using PrintDocument;
using CheckIn.ChildWindow;

namespace CheckIn.ViewModel
{
    public class ParkingManagementVM : BaseViewModel
    {
        private bool _searchType = false;
        /// <summary>
        /// True when the last search used the filter fields, false when it used only the quick-date
        /// choice; the command handlers assign the backing field directly, so those writes raise no
        /// change notification.
        /// </summary>
        public bool _SearchType
        {
            get
            {
                return _searchType;
            }

            set
            {
                _searchType = value;
                RaisePropertyChanged("_SearchType");
            }
        }
        /// <summary>
        /// 所有订单
        /// </summary>
         private ObservableCollection<TUParkingManagement> _parkingList;
        /// <summary>
        /// Created on first read, so bindings never see null; the setter swaps the whole
        /// collection, which CarParkingSearch does with each result page.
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
            set
            {
                _parkingList = value;
                RaisePropertyChanged("ParkingList");
            }
        }
        /// <summary>
        /// 续费记录
        /// </summary>
        private ObservableCollection<TUParkingManagement> _RenewList;
        /// <summary>
        /// Holds the renewal rows from the last QueryInfo call, which replaces this collection on
        /// every call.
        /// </summary>
        public ObservableCollection<TUParkingManagement> RenewList
        {
            get
            {
                if (_RenewList == null)
                {
                    _RenewList = new ObservableCollection<TUParkingManagement>();
                }
                return _RenewList;
            }
            set
            {
                _RenewList = value;
                RaisePropertyChanged("RenewList");
            }
        }
        /// <summary>
        ///  PList
        /// </summary>
        private ObservableCollection<CarParkingManagement> _pList;
        /// <summary>
        /// Rows from ParkingList converted by Transfer; QueryInfo changes the RenewList of these
        /// items in place rather than replacing them.
        /// </summary>
        public ObservableCollection<CarParkingManagement> PList
        {
            get
            {
                if (_pList == null)
                {
                    _pList = new ObservableCollection<CarParkingManagement>();
                }
                return _pList;
            }
            set
            {
                _pList = value;
                RaisePropertyChanged("PList");
            }
        }
        /// <summary>
        /// 记录选择时间
        /// </summary>
        private CarParkingDate carParkingDate;
        /// <summary>
        /// 复制查询
        /// </summary>
        private TUParkingManagement tuparkingmanagement;
        private CarParkingDate _selectedRegisteredTime;
        /// <summary>
        /// 返回选择日期,如果为Null,取上次查询的日期
        /// </summary>
        public CarParkingDate SelectedRegisteredTime
        {
            // carParkingDate is set at the start of every search, so a null selection falls back
            // to the option used by the last query.
            get
            {
                if (_selectedRegisteredTime == null)
                {
                    _selectedRegisteredTime = carParkingDate;
                }
                return _selectedRegisteredTime;
            }
            set
            {
                this._selectedRegisteredTime = value;
                this.RaisePropertyChanged("SelectedRegisteredTime");
            }
        }
        ICommand _RegisteredTimeCommand;
        ICommand _SearchCommand;
        ICommand _CarRegistrationCommand;
        /// <summary>
        /// Initial text exposed through IsRemark; nothing in this class changes it except the
        /// property setter.
        /// </summary>
        private string _isremark = "更多>>";
        public ParkingManagementVM()
        {
            // Loads the default list as soon as the view model is created.
            Refresh();
        }
        #region 查询/开卡

        public ICommand RegisteredTimeCommand
        {
            get
            {
                if (_RegisteredTimeCommand == null)
                    _RegisteredTimeCommand = new RelayCommand(param => __RegisteredTimeCom());
                return _RegisteredTimeCommand;
            }
        }

        private void __RegisteredTimeCom()
        {
            // The assignment inside the argument stores false in _searchType and passes that same
            // value, so this is a quick-date search that also clears BeginTime and EndTime.
            CarParkingSearch(Constants.PageIndex, Constants.Pagesize,_searchType=false);
        }

        public ICommand SearchCommand
        {
            get
            {
                if (_SearchCommand == null)
                    _SearchCommand = new RelayCommand(param => _SearchCom());
                return _SearchCommand;
            }
        }

        private void _SearchCom()
        {
            // Filter-mode search: stores true and passes it, so the date range, room number and
            // plate number are all sent.
            CarParkingSearch(Constants.PageIndex, Constants.Pagesize, _searchType = true);
        }

        public ICommand CarRegistrationCommand
        {
            get
            {
                if (_CarRegistrationCommand == null)
                    _CarRegistrationCommand = new RelayCommand(param => _CarRegistrationCom());
                return _CarRegistrationCommand;
            }
        }

        private void _CarRegistrationCom()
        {
            CarRegistration window = new CarRegistration();
            // ShowDialog blocks until the dialog closes, so Refresh runs only after registration
            // has finished; it also resets the quick-date choice to Orderdate7.
            window.ShowDialog();
            Refresh();

        }
        #endregion

        #region 今日/昨日/上周


        private ObservableCollection<CarParkingDate> _time;
        /// <summary>
        /// 默认集合
        /// </summary>
        public ObservableCollection<CarParkingDate> Time
        {
            // Filled by Refresh with the three quick-date options that SelectedRegisteredTime
            // picks from.
            get { return _time ?? (_time = new ObservableCollection<CarParkingDate>()); }
            set
            {
                _time = value;
                RaisePropertyChanged("Time");
            }
        }

        public string IsRemark
        {
            get { return _isremark; }
            set { _isremark = value; RaisePropertyChanged("IsRemark"); }
        }

        #endregion

        #region IsVisible
        private bool _isVisible;
        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; RaisePropertyChanged("IsVisible"); }
        }
        #endregion

        #region 查询字段

        private DateTime? _beginTime;
        private DateTime? _endTime;
        private string _roomno;
        private string _carno;
        /// <summary>
        /// Used only in filter mode; a quick-date search sets both ends back to null.
        /// </summary>
        public DateTime? BeginTime
        {
            get { return _beginTime; }
            set { _beginTime = value; RaisePropertyChanged("BeginTime"); }
        }
        public DateTime? EndTime
        {
            get { return _endTime; }
            set { _endTime = value; RaisePropertyChanged("EndTime"); }
        }
        public string Roomno
        {
            get { return _roomno; }
            set { _roomno = value; RaisePropertyChanged("Roomno"); }
        }

        /// <summary>
        /// 车牌号
        /// </summary>
        public string Carno
        {
            get { return _carno; }
            set { _carno = value; RaisePropertyChanged("Carno"); }
        }

        #endregion

        #region 分页
        /// <summary>
        /// 翻页
        /// </summary>
        private DataPage<TUParkingManagement> _page;
        /// <summary>
        /// Last page returned by the service; its List becomes ParkingList.
        /// </summary>
        public DataPage<TUParkingManagement> Page
        {
            get { return _page ?? (_page = new DataPage<TUParkingManagement>()); }
            set { _page = value; RaisePropertyChanged("Page"); }
        }

        #endregion

        /// <summary>
        /// 刷新页面
        /// </summary>
        public void Refresh()
        {
            // Clearing first stops repeated Refresh calls from stacking duplicate options.
            Time.Clear();
            Time.Add(new CarParkingDate() { Date = Constants.Orderdate7 });
            Time.Add(new CarParkingDate() { Date = Constants.Orderdate1 });
            Time.Add(new CarParkingDate() { Date = Constants.Orderdate2 });
            // Orderdate7 is the option CarParkingSearch maps to an open date range, so the first
            // load applies no date bounds.
            SelectedRegisteredTime = Time.FirstOrDefault(x => x.Date == Constants.Orderdate7);
            // First page with the configured page size, in quick-date mode.
            CarParkingSearch(Constants.PageIndex, Constants.Pagesize, false);
        }

        public void CarParkingSearch(int pageindex,int pagesize,bool type)
        { 
            // Stays true until the completion callback passed to LoadData runs.
            IsBusy = true;
            AsyncLoadData load = new AsyncLoadData();
            load.LoadData(() =>
            {
                // Saves the choice so the SelectedRegisteredTime getter can fall back to it.
                carParkingDate = SelectedRegisteredTime;
                DateTime today = DateTime.Now.Date;
                // Default range is the whole current day: today 00:00:00 plus 24 hours minus one
                // second gives 23:59:59.
                DateTime? begintime = today, endtime = today.AddHours(24).AddSeconds(-1);
                ParkingList.Clear();
                // Clearing the bound range fields here means any dates shown in the filter are
                // replaced on every quick-date search.
                if (!type)
                {
                    BeginTime = null;
                    EndTime = null;
                }
                // The Orderdate7 option sends no date bounds at all.
                if (SelectedRegisteredTime.Date == Constants.Orderdate7)
                {
                    begintime = null;
                    endtime = null;
                }
                else if (SelectedRegisteredTime.Date == Constants.Orderdate2)
                {
                    // Orderdate2 moves both ends back one day, giving yesterday 00:00:00 to
                    // 23:59:59; any other option, such as Orderdate1, keeps today's range.
                    begintime = begintime.Value.AddDays(-1);
                    endtime = endtime.Value.AddDays(-1);
                }
                // In quick-date mode this item carries only the range and no room or plate filter.
                TUParkingManagement item = new TUParkingManagement {_validdate1= begintime,_validdate2=endtime};
                if (type)
                {
                    // When no dates were entered, search mode takes its date range from the
                    // quick-date choice, then adds the room and plate filters.
                    if (BeginTime == null && EndTime==null){
                        // Only when both ends are empty; if just one was entered, both are kept as
                        // typed, so the other bound stays null.
                        BeginTime = begintime;
                        EndTime = endtime;
                    }
                    item._validdate1 = BeginTime;
                    item._validdate2 = EndTime;
                    item._roomNo = Roomno;
                    item._carNo = Carno;
                }
                // Keeps the criteria of the most recent query.
                tuparkingmanagement = item;
                // The page index and size are passed through unchanged to the paged service call.
                Page = UserConnect.SearchParkingManagementPage(item,new PageUtil { _pageIndex=pageindex,_pagesize=pagesize});
                ParkingList = Page.List;
                // PList is rebuilt from the new page, so renewal rows attached earlier by
                // QueryInfo are dropped.
                PList = Transfer(ParkingList);
            }, () =>
            {
                // Completion callback; clears the busy flag set before the load.
                IsBusy = false;
            });
        }

        /// <summary>
        /// 快捷停车打印
        /// </summary>
        /// <param name="tm"></param>
        public void ParkingTicketPrint(CarParkingManagement tm)
        {
            //获取打印车牌所需要数据
            ParkingTicketPrintModelS ppm = HotelConnect.GetParkingTicketDataSource(tm.Id.Value.ToString(), tm.HotelCode, tm.OrderNo, 1);

            // Ticket data is looked up from the record's Id, hotel code and order number, with a
            // fixed final argument of 1, and printed as returned.
            CommonPrintNew.Print(ppm);
        }
        /// <summary>
        /// 快捷停车打印
        /// </summary>
        /// <param name="tm"></param>
        public void ParkingTicketPrint(TUParkingManagement tm)
        {
            //获取打印车牌所需要数据
            ParkingTicketPrintModelS ppm = HotelConnect.GetParkingTicketDataSource(tm.id.Value.ToString(), tm._hotelCode, tm._orderNo, 1);

            // Same lookup for raw service records, read from their underscore fields, so a row of
            // either list type can be printed.
            CommonPrintNew.Print(ppm);
        }

        /// <summary>
        ///  查询续费情况
        /// </summary>
        /// <param name="index"></param>
        /// <param name="itemtm"></param>
        public void QueryInfo(int index,CarParkingManagement itemtm)
        {
            // Empties the old collection before it is replaced by the service result.
            RenewList.Clear();
            // Renewals are requested by the selected row's parking number and PointTime only.
            RenewList = UserConnect.SearchParkingManagementRenewInfo(new TUParkingManagement { _parkingNo = itemtm.ParkingNo},itemtm.PointTime);
            // Each PList item is scanned; only items with the selected ParkingNo are cleared, and
            // every item whose ParkingNo matches a returned row receives that row.
            foreach (CarParkingManagement item in PList)
            {
                if (item.ParkingNo == itemtm.ParkingNo)
                {
                    item.RenewList.Clear();
                }
                foreach (TUParkingManagement itemtum in RenewList)
                {
                    if (item.ParkingNo == itemtum._parkingNo)
                    {
                        // Rows replace what the item held from an earlier query.
                        item.RenewList.Add(itemtum);
                    }
                }
            }
        }

        /// <summary>
        ///  转换tuparkingmanament to carparkingmanagemnet
        /// </summary>
        /// <param name="tum"></param>
        /// <returns></returns>
        public ObservableCollection<CarParkingManagement> Transfer(ObservableCollection<TUParkingManagement> tum )
        {
            // Builds a new collection with one copy per input row, in the same order, so an empty
            // input gives an empty list; the local name hides the PList property.
            ObservableCollection<CarParkingManagement> PList = new ObservableCollection<CarParkingManagement>();
            CarParkingManagement itempm;
            foreach (TUParkingManagement item in tum)
            {
                itempm = new CarParkingManagement();
                itempm.ArchivesNo = item._archivesNo;
                itempm.AutoEntryAccount = item._autoEntryAccount;
                itempm.CarNo = item._carNo;
                itempm.GuestType = item._guestType;
                itempm.HotelCode = item._hotelCode;
                itempm.Id = item.id;
                itempm.Name = item._name;
                itempm.Operator = item._operator;
                itempm.OrderNo = item._orderNo;
                itempm.ParkingLot = item._parkingLot;
                itempm.ParkingNo = item._parkingNo;
                itempm.ParkingRate = item._parkingRate;
                itempm.ParkingType = item._parkingType;
                itempm.PointTime = item._pointTime;
                itempm.RegisterTime = item._registerTime;
                itempm.RoomCode = item._roomCode;
                itempm.RoomNo = item._roomNo;
                itempm.ShifNo = item._shiftno;
                itempm.SpaceTitle = item._spacetitle;
                itempm.TelNo = item._telNo;
                itempm.UpdateTime = item._updateTime;
                PList.Add(itempm);
            }
            return PList;
        }

        public CarParkingManagement TransferRenew(TUParkingManagement tum)
        {
            // Same field-by-field mapping as Transfer for a single record; when
            // CarParkingManagement gains a field, both mappings need it.
            CarParkingManagement  itempm = new CarParkingManagement();
                itempm.ArchivesNo = tum._archivesNo;
                itempm.AutoEntryAccount = tum._autoEntryAccount;
                itempm.CarNo = tum._carNo;
                itempm.GuestType = tum._guestType;
                itempm.HotelCode = tum._hotelCode;
                itempm.Id = tum.id;
                itempm.Name = tum._name;
                itempm.Operator = tum._operator;
                itempm.OrderNo = tum._orderNo;
                itempm.ParkingLot = tum._parkingLot;
                itempm.ParkingNo = tum._parkingNo;
                itempm.ParkingRate = tum._parkingRate;
                itempm.ParkingType = tum._parkingType;
                itempm.PointTime = tum._pointTime;
                itempm.RegisterTime = tum._registerTime;
                itempm.RoomNo = tum._roomNo;
                itempm.RoomCode = tum._roomCode;
                itempm.ShifNo = tum._shiftno;
                itempm.SpaceTitle = tum._spacetitle;
                itempm.TelNo = tum._telNo;
                itempm.UpdateTime = tum._updateTime;
            return itempm;
        }


    }
}
