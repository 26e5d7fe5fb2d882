/*
 * Searches room state log entries in which a room moved from Common.Constants.VD or OD to VC or
 * OC, and shows them one page at a time in RoomCleanModelList. Filters come from bound properties
 * (room number, room type, clean person, BeginDate/EndDate) and from two hidden fields set by the
 * selection commands: a preset date range and a continue-live flag. The query, paging and
 * selection commands each rebuild the query through GetQueryModel and pass it to
 * GetRoomCleanModelListNew. That method stamps the state filters, calls
 * RoomConnect.SearchRRoomStateLogPage and publishes the page. Export runs the same query with no
 * paging settings and writes the rows to an Excel file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Practices.Prism.Commands;
using Model.RoomModels;
using Model.RoomService;

namespace RoomManager.ViewModel
{
    /// <summary>
    /// Constructing an instance runs two service queries through Init: first the room types, then
    /// the first page of results.
    /// </summary>
    public class RoomCleanQueryViewModel : Common.ViewModelBase.BaseViewModel,System.ComponentModel.INotifyPropertyChanged
    {
        #region 字段与属性
        private string _roomNoContion;
        private TRRoomType _roomTypeConditon;
        private System.String _CleanPerson;
        /// <summary>
        /// Entries must match the case labels in ExecSelectCleanDate exactly; a string with no
        /// matching case leaves the previous preset range in place.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<System.String> _cleanDateList = new System.Collections.ObjectModel.ObservableCollection<String>();

        public System.Collections.ObjectModel.ObservableCollection<System.String> CleanDateList
        {
            get { return _cleanDateList; }
            set
            {
                _cleanDateList = value;
                RaisePropertyChanged("CleanDateList");
            }
        }
        /// <summary>
        /// Entries must match the case labels in ExecSelectCleanWay, which turns them into the flag
        /// values "1", "0" or null.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<System.String> _cleanWayList = new System.Collections.ObjectModel.ObservableCollection<String>();

        public System.Collections.ObjectModel.ObservableCollection<System.String> CleanWayList
        {
            get { return _cleanWayList; }
            set { _cleanWayList = value;
            RaisePropertyChanged("CleanWayList");
            }
        }
        /// <summary>
        /// Explicit start chosen by the user; when it is set, GetQueryModel uses it in place of the
        /// preset beginDate.
        /// </summary>
        private DateTime? _beginDate = null;

        public DateTime? BeginDate
        {
            get { return _beginDate; }
            set { _beginDate = value;
            RaisePropertyChanged("BeginDate");
            }
        }
        /// <summary>
        /// Explicit end date; GetQueryModel adds one day to it so the whole chosen day is covered.
        /// The preset endDate is used as it is, because it already points at midnight after the
        /// range.
        /// </summary>
        private DateTime? _endDate = null;

        public DateTime? EndDate
        {
            get { return _endDate; }
            set { _endDate = value;
            RaisePropertyChanged("EndDate");
            }
        }
        public string RoomNoContion
        {
            get { return _roomNoContion; }
            set { _roomNoContion = value; 
            RaisePropertyChanged("RoomNoContion");
            }
        }

        private ObservableCollection<TRRoomType> _roomTypeList = new ObservableCollection<TRRoomType>();

        public ObservableCollection<TRRoomType> RoomTypeList
        {
            get { return _roomTypeList; }
            set { _roomTypeList = value;
            RaisePropertyChanged("RoomTypeList");
            }
        }

        public TRRoomType RoomTypeConditon
        {
            get { return _roomTypeConditon; }
            set { _roomTypeConditon = value; 
            RaisePropertyChanged("RoomTypeConditon");
            }
        }
        /// <summary>
        /// Holds the current page of results; GetRoomCleanModelListNew replaces it as a whole, so
        /// bindings see one change notification per query.
        /// </summary>
        private DataPage<TRRoomStateLog> _roomCleanModelList = new DataPage<TRRoomStateLog>();

        public DataPage<TRRoomStateLog> RoomCleanModelList
        {
            get { return _roomCleanModelList; }
            set { _roomCleanModelList = value;
            RaisePropertyChanged("RoomCleanModelList");
            }
        }

        //定义 begindate 和 enddate是为了解决查询时间的bug24202
        DateTime? beginDate = null;
        /// <summary>
        /// Preset range filled by ExecSelectCleanDate. The upper bound is midnight at the start of
        /// the day after the range, e.g. tomorrow's midnight for "今日".
        /// </summary>
        DateTime? endDate = null;
        /// <summary>
        /// Continue-live filter set by ExecSelectCleanWay: "1", "0", or null/empty for no filter.
        /// </summary>
        string isContinueLive = string.Empty;

        public string CleanPerson
        {
            get { return _CleanPerson; }
            set { _CleanPerson = value;
            RaisePropertyChanged("CleanPerson");
            }
        }
        #endregion

        #region 构造函数
        public RoomCleanQueryViewModel()
        {
            Init();
        }
        #endregion

        #region 初始化
        /// <summary>
        /// Resets the option lists, reloads room types from the service and fetches the first page
        /// with an empty filter, so only the fixed state-transition fields restrict that load.
        /// </summary>
        public void Init()
        {
            CleanDateList = new ObservableCollection<string>() { "全部", "昨天", "今日", "上周", "本周", "上月", "本月" };
            CleanWayList = new ObservableCollection<string>() { "全部", "续住房扫", "退房房扫" };
            // Cleared before refilling so that repeated Init calls don't duplicate room types.
            this.RoomTypeList.Clear();
            //init RoomTypeList
            foreach (var rt in Model.ServiceConnect.RoomConnect.SearchRRoomType(new Model.RoomService.TRRoomType()))
            {
                this.RoomTypeList.Add(rt);
            }
            // Uses a fresh TRRoomStateLog rather than GetQueryModel, so conditions already set on
            // the view model are not applied to this load.
            GetRoomCleanModelListNew(new TRRoomStateLog(), new PageUtil() { _pageIndex = Common.Constants.PageIndex, _pagesize = Common.Constants.Pagesize });
        }
        #endregion

        #region 查询获取数据
        /// <summary>
        /// Returns the page instead of assigning RoomCleanModelList; export relies on this. It
        /// writes the fixed state fields onto the passed object, so the caller's instance is
        /// modified.
        /// </summary>
        private DataPage<TRRoomStateLog> GetRoomCleanModelList(TRRoomStateLog rRoomStateLog, PageUtil pageUtil)
        {
            rRoomStateLog._new_state = Common.Constants.VC;
            rRoomStateLog._new_state2 = Common.Constants.OC;
            rRoomStateLog._old_state1 = Common.Constants.VD;
            rRoomStateLog._old_state2 = Common.Constants.OD;
            DataPage<TRRoomStateLog> pagelist = new DataPage<TRRoomStateLog>();
            pagelist = Model.ServiceConnect.RoomConnect.SearchRRoomStateLogPage(rRoomStateLog, pageUtil);
                return pagelist;   
        }
        /// <summary>
        /// Applies the same state filters as GetRoomCleanModelList, but stores the result in
        /// RoomCleanModelList, whose setter raises the change notification the grid listens to.
        /// </summary>
        private void GetRoomCleanModelListNew(TRRoomStateLog rRoomStateLog, PageUtil pageUtil)
        {
            rRoomStateLog._new_state = Common.Constants.VC;
            rRoomStateLog._new_state2 = Common.Constants.OC;
            rRoomStateLog._old_state1 = Common.Constants.VD;
            rRoomStateLog._old_state2 = Common.Constants.OD;
            DataPage<TRRoomStateLog> pagelist = new DataPage<TRRoomStateLog>();
            //分页查询
            pagelist = Model.ServiceConnect.RoomConnect.SearchRRoomStateLogPage(rRoomStateLog, pageUtil);
            RoomCleanModelList = pagelist;
        }
        #endregion

        /// <summary>
        /// Maps a room type code to its title using the loaded RoomTypeList; a null code returns
        /// null. The code is expected to be in RoomTypeList, because the title of the match is read
        /// directly.
        /// </summary>
        private string RoomType2Name(string p)
        {
            string roomTypeName = string.Empty;
            if (p == null)
            {
                return null;
            }
            roomTypeName = (RoomTypeList.FirstOrDefault(rt => rt._room_type_code.Equals(p)))._room_type_title;
            return roomTypeName;
        }

        #region 查询条件选项事件
        /// <summary>
        /// A new command object is built on every get; its CanExecute check always returns true, so
        /// paging is always enabled.
        /// </summary>
        public DelegateCommand<object> PageChangedCommand
        {
            get { return new DelegateCommand<object>(ExecPageChanged, CanExecPageChanged); }
        }

        private void ExecPageChanged(object o)
        {
            // The parameter must be a boxed int page index; any other type makes the cast throw.
            int index = (int)o;
            // Rebuilds the query from the current conditions, so the requested page uses the
            // filters as they stand at the moment of paging.
            var roomlogModel = GetQueryModel();
            GetRoomCleanModelListNew(roomlogModel, new PageUtil() { _pageIndex = index, _pagesize = Common.Constants.Pagesize });
        }

        private bool CanExecPageChanged(object o)
        {
            return true;
        }

        public DelegateCommand QueryCommand
        {
            get { return new DelegateCommand(ExecQuery, CanExecQuery); }
        }

        private void ExecQuery()
        {
            // Restarts at Common.Constants.PageIndex, because new filters can change how many
            // pages there are.
            GetRoomCleanModelListNew(GetQueryModel(),new PageUtil() { _pageIndex = Common.Constants.PageIndex, _pagesize = Common.Constants.Pagesize }); 
        }

        /// <summary>
        /// Builds a query from the bound conditions only: explicit BeginDate/EndDate with no extra
        /// day, no preset range and no continue-live flag. It returns the page without publishing
        /// it.
        /// </summary>
        private DataPage<TRRoomStateLog> GetRoomCleanList(PageUtil pUtil)
        {
            string roomNo = string.IsNullOrEmpty(RoomNoContion) ? null : RoomNoContion;
            string roomTypeCode = RoomTypeConditon == null ? null : RoomTypeConditon._room_type_code;
            DateTime? begindate = BeginDate == null ? null : BeginDate;
            DateTime? enddate = EndDate == null ? null : EndDate;
          return  GetRoomCleanModelList(new TRRoomStateLog()
            {
                _room_num = roomNo,
                _room_type = roomTypeCode,
                _change_time_begin = begindate,
                _change_time_end = enddate,
                _clean_person = CleanPerson
            }, pUtil);
        }

        /// <summary>
        /// Like GetRoomCleanList, but falls back to the preset range when the explicit dates are
        /// null and publishes the page. Unlike GetQueryModel, it adds no day to EndDate and passes
        /// no continue-live flag.
        /// </summary>
        private void GetRoomCleanListNew(PageUtil pUtil)
        {
            string roomNo = string.IsNullOrEmpty(RoomNoContion) ? null : RoomNoContion;
            string roomTypeCode = RoomTypeConditon == null ? null : RoomTypeConditon._room_type_code;
            DateTime? begindate = BeginDate == null ? beginDate : BeginDate;
            DateTime? enddate = EndDate == null ? endDate : EndDate;
            GetRoomCleanModelListNew(new TRRoomStateLog()
            {
                _room_num = roomNo,
                _room_type = roomTypeCode,
                _change_time_begin = begindate,
                _change_time_end = enddate,
                _clean_person = CleanPerson
            }, pUtil);
        }

        private bool CanExecQuery()
        {
            return true;
        }

        public DelegateCommand<object> SelectCleanDateCommand
        {
            get { return new DelegateCommand<object>(ExecSelectCleanDate, CanExecSelectCleanDate); }
        }

        /// <summary>
        /// Sets the preset range in beginDate/endDate, clears the explicit dates and reloads from
        /// the first page.
        /// </summary>
        private void ExecSelectCleanDate(object o)
        {
            var item = o as string;
            switch (item)
            {
                case "全部":
                    this.beginDate = null;
                    this.endDate = null;
                    break;
                case "昨天":
                    this.beginDate = DateTime.Now.Date.AddDays(-1);
                    this.endDate = DateTime.Now.Date;
                    break;
                case "今日":
                    this.beginDate = DateTime.Now.Date;
                    this.endDate = DateTime.Now.Date.AddDays(1);
                    break;
                case "上周":
                    // DayOfWeek counts Sunday as 0, so weeks run Sunday to Sunday. On a Wednesday
                    // (3), last week is today-10 to today-3 and this week is today-3 to today+4.
                    this.beginDate = DateTime.Now.Date.AddDays(-7 - (int)DateTime.Now.DayOfWeek);
                    this.endDate = DateTime.Now.Date.AddDays(0 - (int)DateTime.Now.DayOfWeek);
                    break;
                case "本周":
                    this.beginDate = DateTime.Now.Date.AddDays(0 - (int)DateTime.Now.DayOfWeek);
                    this.endDate = DateTime.Now.Date.AddDays(7 - (int)DateTime.Now.DayOfWeek);
                    break;
                case "上月":
                    // Formats the first of the previous month as text and parses it back, giving
                    // midnight on that day; the end is midnight on the first of the current month.
                    this.beginDate = Convert.ToDateTime(DateTime.Now.AddMonths(-1).ToString("yyyy-MM-01"));
                    this.endDate = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-01"));
                    break;
                case "本月":
                    this.beginDate = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-01"));
                    // This month ends at midnight after today, not at the end of the month.
                    this.endDate = DateTime.Now.Date.AddDays(1);
                    break;
            }
            // Clearing the explicit dates is what lets the preset take effect, because
            // GetQueryModel prefers BeginDate/EndDate whenever they are set.
            this.BeginDate = null;
            this.EndDate = null;
            GetRoomCleanModelListNew(GetQueryModel(),new PageUtil() { _pageIndex = Common.Constants.PageIndex, _pagesize = Common.Constants.Pagesize }); 
        }

        private bool CanExecSelectCleanDate(object o)
        {
            return true;
        }

        public DelegateCommand<object> SelectCleanWayCommand
        {
            get { return new DelegateCommand<object>(ExecSelectCleanWay, CanExecSelectCleanWay); }
        }

        /// <summary>
        /// Combines explicit and preset conditions, with explicit dates taking priority. The
        /// explicit end gets one extra day: an end at midnight on the 10th becomes midnight on the
        /// 11th, so entries made during the 10th are included. An empty flag becomes null, but the
        /// room number is passed unchanged.
        /// </summary>
        private TRRoomStateLog GetQueryModel()
        {
            return new TRRoomStateLog()
            {
                _is_continue_live = string.IsNullOrEmpty(isContinueLive) ? null : isContinueLive,
                _change_time_begin = BeginDate == null ? beginDate : BeginDate,
                _change_time_end = EndDate == null ? endDate : Convert.ToDateTime(EndDate).AddDays(1),
                _clean_person = CleanPerson,
                _room_num = RoomNoContion,
                _room_type = RoomTypeConditon == null ? null : RoomTypeConditon._room_type_code
            };
        }

        /// <summary>
        /// Sets the continue-live flag and reloads from the first page; an unrecognised string
        /// leaves the flag as it was.
        /// </summary>
        private void ExecSelectCleanWay(object o)
        {
            var item = o as string;
            switch (item)
            {
                case "全部":
                    this.isContinueLive = null;
                    break;
                case "续住房扫":
                    this.isContinueLive = "1";
                    break;
                case "退房房扫":
                    this.isContinueLive = "0";
                    break;
            }
            GetRoomCleanModelListNew(GetQueryModel(),new PageUtil() { _pageIndex = Common.Constants.PageIndex, _pagesize = Common.Constants.Pagesize });
        }

        private bool CanExecSelectCleanWay(object o)
        {
            return true;
        }

        public DelegateCommand<object> ExportCommand
        {
            get { return new DelegateCommand<object>(ExecExport, CanExecExport); }
        }

        private void ExecExport(object o)
        {
            this.ExportData();
        }

        /// <summary>
        /// Export happens only when SetSavePath returns true. The rows, the column headings and the
        /// value transform are all set on the helper before GenerateExcel runs.
        /// </summary>
        private void ExportData()
        {
            var exportHelper = new Common.Utils.ExportToExcelByNPOI<Model.RoomService.TRRoomStateLog, List<Model.RoomService.TRRoomStateLog>>();
            if (exportHelper.SetSavePath("房扫查询")) {
                exportHelper.dataToExport = this.CreateExportDataSoure();
                exportHelper.customExportData = CreateDic();
                exportHelper.GenerateExcel(this.DataTransformFunc);
            }
        }

        /// <summary>
        /// Called for each value during export. The continue-live column shows "是" for "1" and "否"
        /// for anything else, including null; other columns pass through unchanged. The cast
        /// requires the value to be a string or null.
        /// </summary>
        private object DataTransformFunc(string name, object value)
        {
            object dataResult = null;
            switch (name)
            {
                case "_is_continue_live":
                    if ((string)value == "1")
                    {
                        dataResult = "是";
                    }
                    else
                    { dataResult = "否"; }
                    break;
                default:
                    dataResult = value;
                    break;
            }
            return dataResult;
        }

        /// <summary>
        /// Reuses GetQueryModel so the export follows the current filters, but passes a null
        /// PageUtil, which leaves paging to how the service handles a missing page setting.
        /// </summary>
        private List<TRRoomStateLog> CreateExportDataSoure()
        {
            var roomlogModel = GetQueryModel();
            DataPage<TRRoomStateLog> pagelist = new DataPage<TRRoomStateLog>();
            pagelist = GetRoomCleanModelList(roomlogModel, null);
            return pagelist.List.ToList();
        }

        /// <summary>
        /// Keys are TRRoomStateLog member names; values are the Excel column headings.
        /// </summary>
        private Dictionary<string, string> CreateDic()
        {
            var resultDic = new Dictionary<string, string> {
            {"_change_time","房扫时间"},
            {"_clean_person","房扫人员"},
            {"_room_num","房号"},
            {"_room_type_title","房型"},
            {"_is_continue_live","是否续住"},
            {"_creater","操作员"}
            };
            return resultDic;
        }

        private bool CanExecExport(object o)
        {
            return true;
        }
        #endregion
    }
}
