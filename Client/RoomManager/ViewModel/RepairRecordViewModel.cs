/*
 * Drives the repair record search screen. It filters by repair state, date range and room number,
 * pages through the results, opens the complete or cancel dialog for one record, and exports all
 * matches to Excel. The constructor fills the state list and loads the first page on the calling
 * thread. Later searches go through IsBusy: a command first sets _currentPageIndex and then sets
 * IsBusy to true. The IsBusy setter starts a BackgroundWorker that builds the condition into
 * trRepair and replaces RepairRecordList, and the completion handler clears IsBusy so the next
 * request can start. GetQueryCondition is shared by paging and export, so both use the current
 * filter values.
 */
using System.Collections.ObjectModel;
using Common.ViewModelBase;
using Common.Utils.Log.LogInfoService;
using Model.ServiceConnect;
using System.ComponentModel;
using System.Linq;
using System;
using Common;
using Microsoft.Practices.Prism.Commands;
using System.Collections.Generic;
using Model.RoomService;
using RoomManager.ChildWindow;
using Medi.Logic;
using Common.Event;
using Model.RoomModels;
using Common.PublicAPI;
using Microsoft.Practices.ServiceLocation;
using Common.Utils;

namespace RoomManager.ViewModel
{
    /// <summary>
    /// 维修记录查询
    /// </summary>
    public class RepairRecordViewModel : BaseViewModel, INotifyPropertyChanged
    {

        public RepairRecordViewModel()
            : base()
        { 
        
            // 初始化相关数据
            Init();
        }

        /// <summary>
        /// 初始化相关数据
        /// </summary>
        public void Init()
        {
            // The display strings are the RepairState enum names, and GetQueryCondition matches
            // these same strings in its switch. A renamed enum member would fall to the default
            // case there and drop the state filter.
            RepairStateList = new ObservableCollection<string>( 
                new string[] { RepairState.全部.ToString(), 
                               RepairState.未开始.ToString(), 
                               RepairState.已取消.ToString(), 
                               RepairState.已完成.ToString(), 
                               RepairState.正在进行.ToString() });
            // Starts on 全部, which GetQueryCondition maps to -1, meaning no state filter.
            SelectedRepairState = RepairStateList.FirstOrDefault(x => x == RepairState.全部.ToString());

            TRRepairPlan record = new TRRepairPlan()
            {
                _type = 1
            };
            // The initial load sets only _type 1 and the default page index and size. The date,
            // room and state filters are not applied here.
            RepairRecordList = RoomConnect.QueryRepairRecordPage(record,
                                        new PageUtil()
                                                    {
                                                        _pageIndex = Constants.PageIndex,
                                                        _pagesize = Constants.Pagesize
                                                    });
        }

        /// <summary>
        /// Page index read by GetRepairRecord on the worker thread. Each command sets it before
        /// setting IsBusy, so the worker sees the new value.
        /// </summary>
        private int _currentPageIndex;
        /// <summary>
        /// 维修状态列表
        /// </summary>
        private ObservableCollection<string> _repairStateList = new ObservableCollection<string>();
        public ObservableCollection<string> RepairStateList
        {
            get { return _repairStateList; }
            set
            {
                _repairStateList = value;
                RaisePropertyChanged("RepairStateList");
            }
        }

        /// <summary>
        /// 维修开始日期
        /// </summary>
        private DateTime? _beginDate = null;
        public DateTime? BeginDate
        {
            get { return _beginDate; }
            set
            {
                _beginDate = value;
                RaisePropertyChanged("BeginDate");
            }
        }

        /// <summary>
        /// 维修结束日期
        /// </summary>
        private DateTime? _endDate = null;
        public DateTime? EndDate
        {
            get { return _endDate; }
            set
            {
                _endDate = value;
                RaisePropertyChanged("EndDate");
            }
        }

        /// <summary>
        /// 房间号查询条件
        /// </summary>
        private string _RoomNoContion;
        public string RoomNoContion
        {
            get { return _RoomNoContion; }
            set
            {
                _RoomNoContion = value;
                RaisePropertyChanged("RoomNoContion");
            }
        }

        /// <summary>
        /// 维修记录列表
        /// </summary>
        private DataPage<TRRepairPlan> _repairRecordList = new DataPage<TRRepairPlan>();
        public DataPage<TRRepairPlan> RepairRecordList
        {
            get { return _repairRecordList; }
            set
            {
                _repairRecordList = value;
                RaisePropertyChanged("RepairRecordList");
            }
        }

        /// <summary>
        /// 遮罩文本
        /// </summary>
        private string _BusyContent = Constants.TOOLTIPSLEEP;
        public string BusyContent
        {
            get
            {
                return _BusyContent;
            }
            set
            {
                _BusyContent = value;
                RaisePropertyChanged("BusyContent");
            }
        }

        /// <summary>
        /// 当前选择项
        /// </summary>
        private string _SelectedRepairState;
        public string SelectedRepairState
        {
            get
            {
                return _SelectedRepairState;
            }
            set
            {
                _SelectedRepairState = value;
                RaisePropertyChanged("SelectedRepairState");
            }
        }

        /// <summary>
        /// 是否正在查询数据
        /// </summary>
        private bool _IsBusy;
        /// <summary>
        /// Also the trigger for loading: only a change from false to true starts a worker. Setting
        /// true while a load is running is ignored rather than queued.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return _IsBusy;
            }
            set
            {
                if (_IsBusy != value)
                {
                    _IsBusy = value;
                    RaisePropertyChanged("IsBusy");

                    #region   维修记录加载与刷新
                    if (_IsBusy)
                    {
                        // A new worker is created for each load, and its handlers are detached
                        // again in the completion handler.
                        BackgroundWorker backgroundWorker = new BackgroundWorker();
                        backgroundWorker.DoWork += OnBackgroundWorkerDoWork;
                        backgroundWorker.RunWorkerCompleted += OnBackgroundWorkerRunWorkerCompleted;
                        backgroundWorker.RunWorkerAsync();
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// 后台工作完成，更新界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Handlers are removed before IsBusy is cleared, and clearing it lets the next true
            // start a fresh worker. An error from the load is rethrown only after the flag has
            // been reset.
            var worker = sender as BackgroundWorker;
            worker.DoWork -= OnBackgroundWorkerDoWork;
            worker.RunWorkerCompleted -= OnBackgroundWorkerRunWorkerCompleted;
            IsBusy = false;
            if (e.Error != null)
            {
                throw e.Error;
            }
        }
        /// <summary>
        /// 加载维修记录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            GetRepairRecord();
        }

        /// <summary>
        /// 获取维修记录
        /// </summary>
        private void GetRepairRecord()
        {
            // Rebuilds trRepair from the current bound values before every page request, so paging
            // after a filter change already uses the new filter.
            GetQueryCondition();
            PageUtil pageUtil = new PageUtil();
            pageUtil._pagesize = Constants.Pagesize;
            pageUtil._pageIndex = _currentPageIndex;
            RepairRecordList = RoomConnect.QueryRepairRecordPage(trRepair, pageUtil);
        }

        /// <summary>
        /// 查询开始前构建查询条件
        /// </summary>
        private TRRepairPlan trRepair;
        /// <summary>
        /// Builds the filter into the shared trRepair field instead of returning it.
        /// GetRepairRecord and CreateExportDataSoure both read that field right after calling this.
        /// </summary>
        private void GetQueryCondition()
        {
            TRRepairPlan record = new TRRepairPlan();
            record._type = 1;
            int? repairState = -1;
            // Maps the selected label to a state number: 全部 -1, 未开始 0, 已完成 1, 已取消 2, 正在进行 3. A
            // null or unknown selection keeps -1.
            switch (SelectedRepairState)
            {
                case "全部":
                    repairState = -1;
                    break;
                case "未开始":
                    repairState = 0;
                    break;
                case "已完成":
                    repairState = 1;
                    break;
                case "已取消":
                    repairState = 2;
                    break;
                case "正在进行":
                    repairState = 3;
                    break;
                default:
                    break;
            }
            //维修状态条件
            if (repairState >= 0)
            {
                // Only a non-negative state is set, so -1 leaves _state unset and the query is not
                // filtered by state; for example, 已取消 sets 2.
                record._state = repairState;
            }
            // Dates are cut to midnight, so a begin date at 3 pm filters from the start of that
            // day. A cleared date stays null.
            record._start_time = BeginDate == null ? (DateTime?)null : BeginDate.Value.Date;
            record._end_time = EndDate == null ? (DateTime?)null : EndDate.Value.Date;
            record._room_no = RoomNoContion;
            trRepair = record;
        }

        /// <summary>
        /// 查询事件
        /// </summary>
        public DelegateCommand QueryCommand
        {
            get
            {
                return new DelegateCommand(
                    ExecQuery, CanExecQuery);
            }
        }
        /// <summary>
        /// 执行查询方法
        /// </summary>
        private void ExecQuery()
        {
            // A new search restarts at the first page before the load is triggered.
            _currentPageIndex = Constants.PageIndex;
            IsBusy = true;
        }
        /// <summary>
        /// 查询方法是否可用
        /// </summary>
        /// <returns></returns>
        private bool CanExecQuery()
        {
            return true;
        }

        /// <summary>
        /// 完成维修弹出框事件
        /// </summary>
        public DelegateCommand<object> CompleteRepairCommand
        {
            get
            {
                return new DelegateCommand<object>(
                    ExecCompleteRepair, CanExecCompleteRepair);
            }
        }
        /// <summary>
        /// 执行完成维修方法
        /// </summary>
        private void ExecCompleteRepair(object o)
        {
            try
            {
                // The command parameter must be a boxed long record id. The plan is looked up in
                // the current page only, so an id not on this page gives null.
                long id = (long)o;
                TRRepairPlan repairPlan = RepairRecordList.List.FirstOrDefault(x => x._id == id);
                // false opens the dialog in complete mode. ShowDialog blocks until the window
                // closes, and then PromptResult decides which message is shown.
                RepairResultWnd repairResultWnd = new RepairResultWnd(repairPlan, false)
                {
                    Owner = System.Windows.Application.Current.MainWindow
                };
                repairResultWnd.ShowDialog();
                // Results other than SUCCESS and ERROR0 show no message and do not reload the
                // list.
                if (repairResultWnd.PromptResult == Constants.SUCCESS)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "完成维修成功！" });
                    // Setting IsBusy reloads the current page with the current filter so the new
                    // state shows. A room state refresh is then requested for the repaired room.
                    IsBusy = true;
                    MessageEx.RefreshRoomStateEx(repairPlan._room_code);
                }
                else if (repairResultWnd.PromptResult == Constants.ERROR0)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "完成维修失败！" });
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        /// <summary>
        /// 完成维修方法是否可用
        /// </summary>
        /// <returns></returns>
        private bool CanExecCompleteRepair(object o)
        {
            return true;
        }

        /// <summary>
        /// 取消维修弹出框事件
        /// </summary>
        public DelegateCommand<object> CancelRepairCommand
        {
            get
            {
                return new DelegateCommand<object>(
                    ExecCancelRepair, CanExecCancelRepair);
            }
        }
        /// <summary>
        /// 执行取消维修方法
        /// </summary>
        private void ExecCancelRepair(object o)
        {
            try
            {
                long id = (long)o;
                TRRepairPlan repairPlan = RepairRecordList.List.FirstOrDefault(x => x._id == id);
                // true opens the same dialog in cancel mode. On success only the list is reloaded;
                // no room state refresh is requested from this method.
                RepairResultWnd repairResultWnd = new RepairResultWnd(repairPlan, true)
                {
                    Owner = System.Windows.Application.Current.MainWindow
                };
                repairResultWnd.ShowDialog();
                if (repairResultWnd.PromptResult == Constants.SUCCESS)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "取消维修成功！" });
                    IsBusy = true;
                }
                else if (repairResultWnd.PromptResult == Constants.ERROR0)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "取消维修失败！" });
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        /// <summary>
        /// 取消维修方法是否可用
        /// </summary>
        /// <returns></returns>
        private bool CanExecCancelRepair(object o)
        {
            return true;
        }

        /// <summary>
        /// 选择维修状态
        /// </summary>
        public DelegateCommand SelectRepairStateCommand
        {
            get
            {
                return new DelegateCommand(
                    ExecSelectRepairState, CanExecSelectRepairState);
            }
        }
        /// <summary>
        /// 执行查询方法
        /// </summary>
        private void ExecSelectRepairState()
        {
            // Changing the state selection reruns the search from the first page, like
            // QueryCommand.
            _currentPageIndex = Constants.PageIndex;
            IsBusy = true;
        }
        /// <summary>
        /// 查询方法是否可用
        /// </summary>
        /// <returns></returns>
        private bool CanExecSelectRepairState()
        {
            return true;
        }

        /// <summary>
        /// 分页控件页码改变事件
        /// </summary>
        public DelegateCommand<object> PageChangedCommand
        {
            get
            {
                return new DelegateCommand<object>(ExecPageChanged
                                                    , CanExecPageChanged);
            }
        }
        /// <summary>
        /// 执行页码改变的方法
        /// </summary>
        private void ExecPageChanged(object o)
        {
            // The parameter must be a boxed int page index from the paging control. The filters
            // are rebuilt by GetQueryCondition on load, so a changed filter applies to the new
            // page.
            _currentPageIndex = (int)o;
            IsBusy = true;
        }
        /// <summary>
        /// 页码改变方法是否可用
        /// </summary>
        /// <returns></returns>
        private bool CanExecPageChanged(object o)
        {
            return true;
        }

        /// <summary>
        /// 导出事件
        /// </summary>
        public DelegateCommand<object> ExportCommand
        {
            get
            {
                return new DelegateCommand<object>(
                    ExecExport, CanExecExport);
            }
        }
        /// <summary>
        /// 执行导出方法
        /// </summary>
        private void ExecExport(object o)
        {
            ExportData();
        }
        /// <summary>
        /// 导出数据到Excel
        /// </summary>
        private void ExportData()
        {
            // Export proceeds only when SetSavePath returns true. The rows, the column headers and
            // the value converter are then handed to GenerateExcel.
            var exporttoexcel = new ExportToExcelByNPOI<TRRepairPlan, List<TRRepairPlan>>();

            var issuccessed = exporttoexcel.SetSavePath("维修计划查询");
            if (issuccessed)
            {
                exporttoexcel.dataToExport = CreateExportDataSoure();
                exporttoexcel.customExportData = CreateDic_Guest();
                exporttoexcel.GenerateExcel(DataTransformFunc_Guest);
            }
        }

        /// <summary>
        /// Converts exported cell values. Only _state is translated to its label, e.g. 2 becomes
        /// 已取消, and a state outside -1 to 3 gives null. Every other field passes through unchanged.
        /// </summary>
        private object DataTransformFunc_Guest(string name, object value)
        {
            object returnValue = null;
            switch (name)
            {
                case "_state":
                    if ((int)value == 3)
                    {
                        returnValue = "正在进行";
                    }
                    else if ((int)value == 1)
                    {
                        returnValue = "已完成";
                    }
                    else if ((int)value == 0)
                    {
                        returnValue = "未开始";
                    }
                    else if ((int)value == 2)
                    {
                        returnValue = "已取消";
                    }
                    else if ((int)value == -1)
                    {
                        returnValue = "全部";
                    }
                    break;
                default:
                    returnValue = value;
                    break;
            }
            return returnValue;
        }
        /// <summary>
        /// Maps TRRepairPlan field names to the seven Excel column headers; only these fields
        /// appear in the export.
        /// </summary>
        private Dictionary<string, string> CreateDic_Guest()
        {
            Dictionary<string, string> customExportData = new Dictionary<string, string>

            {
                {"_room_no", "房间号"},
                {"_start_time", "开始时间"},
                {"_end_time", "结束时间"},
		        {"_state", "维修状态"},
                {"_content","维修原因"},
                { "_repair_result", "维修结果" },
                { "_remark", "备注" }

            };

            return customExportData;
        }
        /// <summary>
        /// Uses the current filters but passes null instead of a PageUtil, unlike the paged search.
        /// The returned items are then copied by reference into a new list.
        /// </summary>
        private List<TRRepairPlan> CreateExportDataSoure()
        {
            var trRepairResult = new List<TRRepairPlan>();
            GetQueryCondition();
            var result = RoomConnect.QueryRepairRecordPage(trRepair, null);
            for (int i = 0; i < result.List.Count(); i++)
            {
                TRRepairPlan item = new TRRepairPlan();
                item = result.List[i];
                trRepairResult.Add(item);
            }
            return trRepairResult;
        }
        /// <summary>
        /// 导出方法是否可用
        /// </summary>
        /// <returns></returns>
        private bool CanExecExport(object o)
        {
            return true;
        }
    }
}
