/*
 * Queries room reservations and lets the user export the results. It fills dropdowns for
 * arrival-date range, reservation state and room type, loading room types from RoomConnect, then
 * runs a paged search in the background through UserConnect.SelectDestineRoomInfo. Each search
 * path (the constructor's Refresh, both dropdown commands, the search button and the export) first
 * calls GetQueryCondition, which turns the current filter properties into the DIC dictionary the
 * service call reads. The two dropdown-change commands share one counter and ignore the first two
 * firings between them. The export rebuilds the same conditions, fetches without a PageUtil, and
 * writes the rows to Excel with fixed headers and state codes turned into text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Command;
using Microsoft.Practices.Prism.Commands;
using Common.ViewModelBase;
using System.Collections.ObjectModel;
using Model.UserModels;
using System.ComponentModel;
using Model.ServiceConnect;
using Common;
using Microsoft.Win32;
using System.Windows.Input;
using Common.Utils;
using Model.UserService;
using Model.RoomService;

namespace DestineManagement.ViewModel
{
    /// <summary>
    /// Bound as a view model; every settable property raises PropertyChanged under its own name, so
    /// the view refreshes when a command or search changes it.
    /// </summary>
    public class DestineRoomVM : BaseViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Snapshot of the arrival-range selection taken at the start of each search;
        /// SelectedReserveIntime's getter falls back to it while its own field is null.
        /// </summary>
        private ReserveIntime reserveIntime;
        /// <summary>
        /// Snapshot of the state selection, used by SelectedCheckState's getter as a fallback in
        /// the same way.
        /// </summary>
        private ReserveCheckState reserveCheckState;
        /// <summary>
        /// Query conditions sent to the service; GetQueryCondition replaces the whole dictionary
        /// rather than editing it, so keys from an earlier search never linger.
        /// </summary>
        public Dictionary<Object, Object> DIC = new Dictionary<Object, Object>();
        /// <summary>
        /// Shared by both dropdown commands: the first two firings, from either one, only increment
        /// it; from then on it stays at 2 and every firing searches.
        /// </summary>
        private int searchTimes = 0;
        /// <summary>
        /// Reset to today's date at the top of each GetQueryCondition, so a long-open window still
        /// computes ranges from the current day.
        /// </summary>
        DateTime nowDate = System.DateTime.Now.Date;
        string _isremark = "更多>>";

        private ObservableCollection<ReserveIntime> _reserveIntime;
        private ReserveIntime _selectedReserveIntime;
        private ObservableCollection<ReserveCheckState> _checkState;
        private ReserveCheckState _selectedCheckState;
        private bool _isDestineRoom;
        private DateTime? _intime;
        private DateTime? _inEndTime;
        private string _destinePerson;
        private string _mobile;
        private string _roomno;
        private string _groupName;
        private string _batchNo;
        private ObservableCollection<DestineRoomModel> _reserveRoomList;
        private DataPage<DestineRoomModel> _page;
        private bool _searchType;

        /// <summary>
        /// Refresh fills the dropdowns and runs the first search, so building this object already
        /// needs both services to answer.
        /// </summary>
        public DestineRoomVM()
        {
            Refresh();
        }

        #region 清除所有搜索条件
        private RelayCommand _EmptyCommand;
        public ICommand EmptyCommand
        {
            get { return _EmptyCommand ?? (_EmptyCommand = new RelayCommand(param => EmptyCom())); }
        }
        /// <summary>
        /// Clears only the free-text and date filters; the dropdown selections and room type stay,
        /// and no search is run until one is triggered.
        /// </summary>
        private void EmptyCom()
        {
            InTime = null;
            InEndTime = null;
            DestinePerson = null;
            Mobile = null;
            Roomno = null;
            GroupName = null;
            BatchNo = null;
        }
        #endregion

        #region 预抵日期下拉框事件
        private RelayCommand _SelectReserveIntimeCommand;
        public ICommand SelectReserveIntimeCommand
        {
            get { return _SelectReserveIntimeCommand ?? (_SelectReserveIntimeCommand = new RelayCommand(param => SelectReserveIntimeCom())); }
        }
        /// <summary>
        /// Clearing the explicit dates makes GetQueryCondition fall back to the range chosen in
        /// this dropdown.
        /// </summary>
        private void SelectReserveIntimeCom()
        {
            if (searchTimes < 2)
            {
                searchTimes++;
                return;
            }
            InTime = null;
            InEndTime = null;
            ReserveRoomSearch(Constants.PageIndex, Constants.Pagesize);
        }
        #endregion

        #region 预订状态下拉框事件
        private RelayCommand _SelectedCheckStateCommand;
        public ICommand SelectedCheckStateCommand
        {
            get { return _SelectedCheckStateCommand ?? (_SelectedCheckStateCommand = new RelayCommand(param => SelectedCheckStateCom())); }
        }
        /// <summary>
        /// Keeps any explicit dates, so only the state filter changes between searches.
        /// </summary>
        private void SelectedCheckStateCom()
        {
            if (searchTimes < 2)
            {
                searchTimes++;
                return;
            }
            ReserveRoomSearch(Constants.PageIndex, Constants.Pagesize);
        }
        #endregion

        #region 搜索按钮事件
        private RelayCommand _SearchCommand;
        public ICommand SearchCommand
        {
            get { return _SearchCommand ?? (_SearchCommand = new RelayCommand(param => _SearchCom())); }
        }
        private void _SearchCom()
        {
            ReserveRoomSearch(Constants.PageIndex, Constants.Pagesize);
        }
        #endregion

        #region 排房信息列表

        /// <summary>
        /// The first delegate does the query inside AsyncLoadData and the second clears IsBusy once
        /// loading ends, so the busy indicator covers the whole call.
        /// </summary>
        public void ReserveRoomSearch(int pageindex, int pagesize)
        {
            IsBusy = true;
            AsyncLoadData ald = new AsyncLoadData();
                ald.LoadData(() =>
                {
                    // Selections are copied before the query so the Selected* getters have a
                    // fallback if the bound fields are set to null.
                    reserveIntime = this.SelectedReserveIntime;
                    reserveCheckState = this.SelectedCheckState;
                    // Empties the collection currently bound to the view before it is replaced by
                    // the service result.
                    ReserveRoomList.Clear();
                    GetQueryCondition();
                    // Page replaces the previous page; ReserveRoomList then points at its List, so
                    // both show the same rows.
                    Page = UserConnect.SelectDestineRoomInfo(DIC, new PageUtil { _pageIndex = pageindex, _pagesize = pagesize });
                    ReserveRoomList = Page.List;
                }, () => { IsBusy = false; });
        }

        /// <summary>
        /// Builds the date bounds as a half-open range [InTime1, InTime2). With no explicit dates
        /// the dropdown picks today to tomorrow, this week, or next week, and a value matching none
        /// of the three keeps today to tomorrow. If either date is set, the dropdown is ignored: a
        /// missing start becomes a fixed early date, a missing end becomes ten years ahead, and a
        /// given end gets one day added. For example, an end date of the 5th gives a bound of the
        /// 6th at midnight, which keeps the whole 5th.
        /// </summary>
        private void GetQueryCondition()
        {
            nowDate = System.DateTime.Now.Date;
            DateTime inDate = nowDate;
            DateTime inEndDate = nowDate.AddDays(1);
            Dictionary<Object, Object> dictionary = new Dictionary<Object, Object>();
            if (InTime == null && InEndTime == null)
            {
                if (SelectedReserveIntime.ReserveDate == Constants.Orderdate1)
                {
                    inDate = nowDate;
                    inEndDate = nowDate.AddDays(1);
                }
                else if (SelectedReserveIntime.ReserveDate == Constants.Orderdate13)
                {
                    // Monday of the current week: DayOfWeek is 0 for Sunday, so on a Wednesday (3)
                    // this goes back 2 days, and on a Sunday it goes back 6 days to that week's
                    // Monday. The end is that Monday plus 7, an exclusive bound covering Monday
                    // through Sunday.
                    inDate = nowDate.AddDays(-((Convert.ToInt32(nowDate.DayOfWeek) + 6) % 7));
                    inEndDate = (nowDate.AddDays(-((Convert.ToInt32(nowDate.DayOfWeek) + 6) % 7))).AddDays(7);
                }
                else if (SelectedReserveIntime.ReserveDate == Constants.Orderdate14)
                {
                    // Next week: the same Monday formula plus 7 days. On Wednesday the 10th this
                    // gives Monday the 15th through the 22nd, exclusive.
                    inDate = nowDate.AddDays(-((Convert.ToInt32(nowDate.DayOfWeek) + 6) % 7) + 7);
                    inEndDate = (nowDate.AddDays(-((Convert.ToInt32(nowDate.DayOfWeek) + 6) % 7) + 7)).AddDays(7);
                }
            }
            else
            {
                if (InTime != null)
                {
                    inDate = (DateTime)InTime;
                }
                else
                {
                    inDate = Convert.ToDateTime("2003-01-01 00:00:00");
                }
                if (InEndTime != null)
                {
                    inEndDate = Convert.ToDateTime(InEndTime).AddDays(1);
                }
                else
                {
                    inEndDate = DateTime.Now.Date.AddYears(10);
                }
            }
            dictionary.Add("InTime1", inDate);
            dictionary.Add("InTime2", inEndDate);
            // Maps each state label to the code the service expects, and DataTransformFunc turns
            // the same codes back into text. The all-states entry from Refresh matches no branch,
            // so no State key is added and the state is not filtered.
            if (SelectedCheckState.State == Constants.YDWRZ)
            {
                dictionary.Add("State", "0");
            }
            else if (SelectedCheckState.State == Constants.YDYQX)
            {
                dictionary.Add("State", "1");
            }
            else if (SelectedCheckState.State == Constants.YDYRZ)
            {
                dictionary.Add("State", "2");
            }
            else if (SelectedCheckState.State == Constants.YDYTF)
            {
                dictionary.Add("State", "3");
            }
            else if (SelectedCheckState.State == Constants.ZSXN6)
            {
                dictionary.Add("State", "4");
            }
            // Only null is skipped: an empty string passes and is sent as a condition. EmptyCom
            // sets null, so a cleared field adds no key.
            if (DestinePerson != null)
            {
                dictionary.Add("Name", DestinePerson);
            }
            if (Mobile != null)
            {
                dictionary.Add("Mobile", Mobile);
            }
            if (Roomno != null)
            {
                dictionary.Add("RoomNo", Roomno);
            }
            if (GroupName != null)
            {
                dictionary.Add("Groupname", GroupName);
            }
            if (BatchNo != null)
            {
                dictionary.Add("BatchNo", BatchNo);
            }
            // The all-types entry added in Refresh has a null code, so selecting it adds no
            // room-type condition.
            if (!string.IsNullOrEmpty(RoomTypeConditon._room_type_code))
            {
                dictionary.Add("RoomTypeCode", RoomTypeConditon._room_type_code);
            }
            DIC = dictionary;
        }


        /// <summary>
        /// Rebuilds both fixed dropdown lists, selects their defaults, appends room types from the
        /// service behind an all-types entry, then runs the first page of the search.
        /// </summary>
        public void Refresh()
        {            
            ReserveIntime.Clear();            
            ReserveIntime.Add(new ReserveIntime { ReserveDate = Constants.Orderdate1 });
            ReserveIntime.Add(new ReserveIntime { ReserveDate = Constants.Orderdate13 });
            ReserveIntime.Add(new ReserveIntime { ReserveDate = Constants.Orderdate14 });
            // Sets the default range to the first option; the values match because the list was
            // just filled from the same constants.
            SelectedReserveIntime = ReserveIntime.FirstOrDefault(x => x.ReserveDate == Constants.Orderdate1);
            CheckState.Clear();
            // This first entry acts as the all-states choice, since GetQueryCondition maps no code
            // for it.
            CheckState.Add(new ReserveCheckState { State = Constants.Orderdate7 });
            CheckState.Add(new ReserveCheckState { State = Constants.YDWRZ });
            CheckState.Add(new ReserveCheckState { State = Constants.YDYRZ });
            CheckState.Add(new ReserveCheckState { State = Constants.YDYTF });
            CheckState.Add(new ReserveCheckState { State = Constants.YDYQX });
            CheckState.Add(new ReserveCheckState { State = Constants.ZSXN6 });
            SelectedCheckState = CheckState.FirstOrDefault(x => x.State == Constants.Orderdate7);
            //房型
            var arry = RoomConnect.SearchRRoomType(new TRRoomType());
            RoomTypeList.Add(new TRRoomType { _room_type_code = null, _room_type_title = "全部" });
            foreach (var list in arry)
            {
                RoomTypeList.Add(list);
            }
            RoomTypeConditon = RoomTypeList.First();
            ReserveRoomSearch(Constants.PageIndex, Constants.Pagesize);
        }
        //预抵
        public ObservableCollection<ReserveIntime> ReserveIntime
        {
            get { return _reserveIntime ?? (_reserveIntime = new ObservableCollection<ReserveIntime>()); }
            set { _reserveIntime = value; RaisePropertyChanged("ReserveIntime"); }
        }
        public ReserveIntime SelectedReserveIntime
        {
            // Falls back to the snapshot field only while nothing has been assigned; any set,
            // including null, replaces it.
            get { return _selectedReserveIntime ?? (_selectedReserveIntime = reserveIntime); }
            set { _selectedReserveIntime = value; RaisePropertyChanged("SelectedReserveIntime"); }
        }

        //状态
        public ObservableCollection<ReserveCheckState> CheckState
        {
            get { return _checkState ?? (_checkState = new ObservableCollection<ReserveCheckState>()); }
            set { _checkState = value; RaisePropertyChanged("CheckState"); }
        }
        public ReserveCheckState SelectedCheckState
        {
            // Same fallback as SelectedReserveIntime, using the state snapshot.
            get { return _selectedCheckState ?? (_selectedCheckState = reserveCheckState); }
            set { _selectedCheckState = value; RaisePropertyChanged("SelectedCheckState"); }
        }
        //更多
        public string IsRemark
        {
            get { return _isremark; }
            set { _isremark = value; RaisePropertyChanged("IsRemark"); }
        }
        public bool IsDestineRoom
        {
            get { return _isDestineRoom; }
            set { _isDestineRoom = value; RaisePropertyChanged("IsDestineRoom"); }
        }
        public DateTime? InTime
        {
            get { return _intime; }
            set { _intime = value; RaisePropertyChanged("InTime"); }
        }
        public DateTime? InEndTime
        {
            get { return _inEndTime; }
            set { _inEndTime = value; RaisePropertyChanged("InEndTime"); }
        }
        public string DestinePerson
        {
            get { return _destinePerson; }
            set { _destinePerson = value; RaisePropertyChanged("DestinePerson"); }
        }
        public string Mobile
        {
            get { return _mobile; }
            set { _mobile = value; RaisePropertyChanged("Mobile"); }
        }
        public string Roomno
        {
            get { return _roomno; }
            set { _roomno = value; RaisePropertyChanged("Roomno"); }
        }
        public string GroupName
        {
            get { return _groupName; }
            set { _groupName = value; RaisePropertyChanged("GroupName"); }
        }
        public string BatchNo
        {
            get { return _batchNo; }
            set { _batchNo = value; RaisePropertyChanged("BatchNo"); }
        }
        //房型
        ObservableCollection<TRRoomType> _roomTypeList = new ObservableCollection<TRRoomType>();
        public ObservableCollection<TRRoomType> RoomTypeList
        {
            get { return _roomTypeList; }
            set { _roomTypeList = value; RaisePropertyChanged("RoomTypeList"); }
        }
        TRRoomType _roomTypeConditon = new TRRoomType();
        public TRRoomType RoomTypeConditon
        {
            get { return _roomTypeConditon; }
            set { _roomTypeConditon = value; RaisePropertyChanged("RoomTypeConditon"); }
        }
        
        /// <summary>
        /// Created on first read, so the Clear in ReserveRoomSearch always has a collection to act
        /// on.
        /// </summary>
        public ObservableCollection<DestineRoomModel> ReserveRoomList
        {
            get
            {
                if (_reserveRoomList == null)
                {
                    _reserveRoomList = new ObservableCollection<DestineRoomModel>();
                }

                return _reserveRoomList;
            }
            set { _reserveRoomList = value; RaisePropertyChanged("ReserveRoomList"); }
        }


        public DataPage<DestineRoomModel> Page
        {
            // Returns an empty page until the first search finishes, so bindings on Page never see
            // null.
            get { return _page ?? (_page = new DataPage<DestineRoomModel>()); }
            set { _page = value; RaisePropertyChanged("Page"); }
        }
        #endregion

        public bool _SearchType
        {
            get { return _searchType; }
            set { _searchType = value; RaisePropertyChanged("_SearchType"); }
        }

        #region 订单列表导出
        /// <summary>
        /// A new DelegateCommand is built on every read; CanExecExport returns true, so export is
        /// always enabled.
        /// </summary>
        public DelegateCommand<object> ExportCommand
        {
            get
            {
                return new DelegateCommand<object>(ExecExport, CanExecExport);
            }
        }

        private void ExecExport(object o)
        {
            ExportData();
        }

        private void ExportData()
        {
            // The type arguments give the row type and the list type passed in as dataToExport.
            var export = new ExportToExcelByNPOI<DestineRoomModel, List<DestineRoomModel>>();
            // Runs the query and writes the file only when this returns true; otherwise the export
            // does nothing.
            bool selected = export.SetSavePath("排房查询");
            if (selected)
            {
                export.dataToExport = CreateExportDataSoure();
                export.customExportData = CreateDic();
                // DataTransformFunc is called per property name and value, letting single columns
                // be rewritten before they are written.
                export.GenerateExcel(DataTransformFunc);
            }
        }

        /// <summary>
        /// 自定义函数，用于转换对象输出类型
        /// </summary>
        /// <param name="name">属性名称</param>
        /// <param name="value">属性值</param>
        /// <returns>转换好的类型</returns>
        private Object DataTransformFunc(string name, Object value)
        {
            // Only the state column is rewritten: codes 0 to 4 become their labels, the reverse of
            // GetQueryCondition's mapping. Any other code gives null, and every other column
            // passes its value through unchanged.
            object result = null;
            switch (name)
            {
                case "_ReserveRoom._state":
                    // The value is cast to string here, so the state column is expected to hold
                    // text codes.
                    if ((string)value == "0")
                    {
                        result = "未入住";
                    }
                    else if ((string)value == "1")
                    {
                        result = "已取消";
                    }
                    else if ((string)value == "2")
                    {
                        result = "已入住";
                    }
                    else if ((string)value == "3")
                    {
                        result = "已退房";
                    }
                    else if ((string)value == "4")
                    {
                        result = "NoShow";
                    }
                    break;
                default:
                    result = value;
                    break;
            }
            return result;
        }

        // 自定义排列要导出的字段名称
        private Dictionary<string, string> CreateDic()
        {
            // Keys are property paths on DestineRoomModel and values are the header texts;
            // "_ReserveRoom._state" must match the case in DataTransformFunc for its labels to
            // apply.
            return new Dictionary<string, string>() {
                { "_ReserveRoom._order_no", "预订单号"},
                { "_Reserve._batch_no", "批次号"},
                { "_Reserve._name", "预订人"},
                { "_ReserveType", "预订方式"},
                { "_Reserve._mobile", "手机号码"},
                { "_Reserve._in_time", "预抵时间"},
                { "_Reserve._out_time", "预离时间"},
                { "_Reserve._daynum", "天数"},
                { "_Room_type_title", "房型"},
                { "_RoomNo", "房号"},
                { "_ReserveRoom._state", "状态"},
                {"_Reserve._cred_no","证件号" },
                {"_Reserve._groupname","团队" }
            };
        }

        // 导出数据绑定
        private List<DestineRoomModel> CreateExportDataSoure()
        {
            // Rebuilds DIC from the current filter values, not from the last search, so edits made
            // after searching affect the export.
            GetQueryCondition();
            List<DestineRoomModel> tempList = new List<DestineRoomModel>();
            // Passes null instead of a PageUtil, unlike ReserveRoomSearch, which always sends a
            // page index and size.
            var pageEX = UserConnect.SelectDestineRoomInfo(DIC, null);
            // Copies each returned item into a plain List, the list type the exporter was created
            // with.
            for (int i = 0; i < pageEX.List.Count(); i++)
            {
                DestineRoomModel reserveStateModel = new DestineRoomModel();
                reserveStateModel = pageEX.List[i];
                tempList.Add(reserveStateModel);
            }
            return tempList;
        }
        private Boolean CanExecExport(object o)
        {
            return true;
        }
        #endregion
    }
}
