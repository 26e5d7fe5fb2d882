/*
 * Backs a room management screen. It loads room types and filter options, queries a paged list of
 * rooms from the room service, and runs batch state changes (clean, dirty, repair), comment edits
 * and Excel export on the selected rows. Every refresh goes through IsBusyThis: a command first
 * sets _currentPageIndex, then sets IsBusyThis to true, which starts a BackgroundWorker that calls
 * GetRoomManageInfoPage and clears the flag when done. GetRoomManageInfoPage reads the filter
 * properties and page index, stores the filter it built in trRoom and replaces RoomManageInfoList.
 * Export reuses trRoom, so it exports rows for the filter of the last query.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using RoomManager.ChildWindow;

using Microsoft.Practices.Prism.Commands;
using Common.Event;
using Constants = Common.Constants;
using User = Common.User;

using Model;
using Model.RoomModels;
using Model.ServiceConnect;
using Model.RoomService;

using Common.ViewModelBase;
using Common.Utils;

namespace RoomManager.ViewModel
{
    public class RoomManageViewModel : BaseViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Construction calls Init, which calls the room service synchronously and then starts the
        /// first background query.
        /// </summary>
        public RoomManageViewModel()
        {
            Init();
        }

        /// <summary>
        /// Page index that the next background query will request. Every refresh command sets it
        /// before raising IsBusyThis, and GetRoomManageInfoPage reads it on the worker thread.
        /// </summary>
        private int _currentPageIndex;
        /// <summary>
        /// Filter object of the most recent query, kept so that export can repeat it without
        /// paging.
        /// </summary>
        TRRoom trRoom;
        #region  Property
        private DataPage<RoomManageInfoModel> _roomManageInfoList = new DataPage<RoomManageInfoModel>();
        public DataPage<RoomManageInfoModel> RoomManageInfoList
        {
            get
            {
                return _roomManageInfoList;
            }
            set
            {
                _roomManageInfoList = value;
                RaisePropertyChanged("RoomManageInfoList");
            }
        }

        bool _isChecked = false;
        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                _isChecked = value;
                RaisePropertyChanged("IsChecked");
            }
        }

        ObservableCollection<string> _roomStateList = new ObservableCollection<string>();
        public ObservableCollection<string> RoomStateList
        {
            get
            {
                return _roomStateList;
            }
            set
            {
                _roomStateList = value;
                RaisePropertyChanged("RoomStateList");
            }
        }

        private string _roomNoConditon;
        public string RoomNoConditon
        {
            get
            {
                return _roomNoConditon;
            }
            set
            {
                _roomNoConditon = value;
                RaisePropertyChanged("RoomNoConditon");
            }
        }

        /// <summary>
        /// A null _room_type_code in the selected item means no room-type filter. Init selects the
        /// synthetic all-types entry, which carries such a null code.
        /// </summary>
        private TRRoomType _roomTypeConditon = new TRRoomType();
        public TRRoomType RoomTypeConditon
        {
            get
            {
                return _roomTypeConditon;
            }
            set
            {
                _roomTypeConditon = value;
                RaisePropertyChanged("RoomTypeConditon");
            }
        }

        /// <summary>
        /// Holds one of the labels from RoomStateList. GetRoomManageInfoPage maps the label to a
        /// state code by exact text, so the labels in Init and in that switch must stay identical.
        /// </summary>
        private string _selectedRoomStateItem;
        public string SelectedRoomStateItem
        {
            get
            {
                return _selectedRoomStateItem;
            }
            set
            {
                _selectedRoomStateItem = value;
                RaisePropertyChanged("SelectedRoomStateItem");
            }
        }

        private ObservableCollection<TRRoomType> _roomTypeList = new ObservableCollection<TRRoomType>();
        /// <summary>
        /// 房型下拉列表
        /// </summary>
        public ObservableCollection<TRRoomType> RoomTypeList
        {
            get
            {
                return _roomTypeList;
            }
            set
            {
                _roomTypeList = value;
                RaisePropertyChanged("RoomTypeList");
            }
        }

        ObservableCollection<string> _cleanPersonList = new ObservableCollection<string>();
        /// <summary>
        /// 清扫员下拉列表
        /// </summary>
        public ObservableCollection<string> CleanPersonList
        {
            get
            {
                return _cleanPersonList;
            }
            set
            {
                _cleanPersonList = value;
                RaisePropertyChanged("CleanPersonList");
            }
        }

        private string _selectedCleanPerson;

        public string SelectedCleanPerson
        {
            get { return _selectedCleanPerson; }
            set
            {
                _selectedCleanPerson = value;
                RaisePropertyChanged("SelectedCleanPerson");
            }
        }

        /// <summary>
        /// Text for the busy indicator, starting as Constants.TOOLTIPSLEEP.
        /// </summary>
        private string _BusyContent = Constants.TOOLTIPSLEEP;
        public string BusyContentThis
        {
            get { return _BusyContent; }
            set
            {
                _BusyContent = value;
                RaisePropertyChanged("BusyContentThis");
            }
        }

        private bool _IsBusy;
        public bool IsBusyThis
        {
            get { return _IsBusy; }
            set
            {
                // Only a change from false to true starts a worker. Setting true while a query is
                // still running changes nothing, so a refresh requested during a query is not
                // queued, and the list shows whatever the running query returns.
                if (_IsBusy != value)
                {
                    _IsBusy = value;
                    RaisePropertyChanged("IsBusyThis");

                    if (_IsBusy)
                    {
                        BackgroundWorker backgroundWorker = new BackgroundWorker();
                        backgroundWorker.DoWork += new DoWorkEventHandler(OnBackgroundWorkerDoWork);
                        backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnBackgroundWorkerRunWorkerCompleted);
                        backgroundWorker.RunWorkerAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Runs when GetRoomManageInfoPage finishes or throws. It detaches both handlers from the
        /// finished worker and clears the busy flag before rethrowing any worker exception, so the
        /// indicator is reset even on failure.
        /// </summary>
        private void OnBackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker backgroundWorker = sender as BackgroundWorker;
            backgroundWorker.DoWork -= new DoWorkEventHandler(OnBackgroundWorkerDoWork);
            backgroundWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(OnBackgroundWorkerRunWorkerCompleted);
            IsBusyThis = false;
            if (e.Error != null)
            {
                throw e.Error;
            }
        }

        /// <summary>
        /// DoWork runs on a thread-pool thread, so the service query and the assignment of
        /// RoomManageInfoList happen off the UI thread.
        /// </summary>
        void OnBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            GetRoomManageInfoPage();
        }

        #endregion

        #region Event

        /// <summary>
        /// 置净
        /// </summary>
        public DelegateCommand<ObservableCollection<object>> BatchMakeCleanCommand
        {
            get
            {
                // Each get builds a new command. CanExecBatchMakeClean always allows execution, so
                // every check is made inside ExecBatchMakeClean.
                return new DelegateCommand<ObservableCollection<object>>(ExecBatchMakeClean, CanExecBatchMakeClean);
            }
        }
        /// <summary>
        /// Checks authority and a non-empty selection, then re-reads each selected row's state from
        /// the service before the cleaning dialog opens. Items are expected to be
        /// RoomManageInfoModel rows, and SearchRRoom must return at least one room per id, or First
        /// throws.
        /// </summary>
        private void ExecBatchMakeClean(ObservableCollection<object> oo)
        {
            if (!User.VerifyAuthority(RoomManagementFunction.TSQX0011))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "当前用户没有权限修改房态！" });
                return;
            }
            if (oo.Count < 1)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "请选择至少一条记录！" });
                return;
            }
            ObservableCollection<RoomManageInfoModel> roomManageInfoList = new ObservableCollection<RoomManageInfoModel>();
            List<object> ooList = oo.ToList();
            bool isReturn = false;
            // Unlike the repair command, this loop does not stop at the first invalid room. Each
            // clean (VC or OC) or maintenance (OO) room shows its own message, and every row is
            // still collected.
            ooList.ForEach(o =>
                {
                    // The fresh state is written onto the row object taken from the selection, so
                    // the row's RoomState changes even when the command is then rejected.
                    RoomManageInfoModel roomMgrInfo = o as RoomManageInfoModel;
                    //重新获取房态值
                    roomMgrInfo.RoomState = ServiceConnect.RoomConnect.SearchRRoom(new TRRoom
                    {
                        _id = roomMgrInfo.RoomID
                    }).First()._room_state_code;
                    if (roomMgrInfo.RoomState == RoomState.VC || roomMgrInfo.RoomState == RoomState.OC)
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "置净操作不能选择净房！" });
                        isReturn = true;
                    }
                    else if (roomMgrInfo.RoomState == RoomState.OO)
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "置净操作不能选择维修房！" });
                        isReturn = true;
                    }
                    roomManageInfoList.Add(roomMgrInfo);
                });
            // Any rejected room cancels the whole batch. ExecSelectRoomState then reloads the
            // current page so the user sees the refreshed states.
            if (isReturn)
            {
                ExecSelectRoomState();
                return;
            }
            BatchMakeClean makeClean = new BatchMakeClean(roomManageInfoList);
            makeClean.Owner = Application.Current.MainWindow;
            makeClean.ShowDialog();
            // A null PromptResult skips both the message and the refresh, so closing the dialog
            // without a result leaves the list as it was.
            if (makeClean.PromptResult != null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = makeClean.PromptResult });
                IsBusyThis = true;
            }
        }
        private bool CanExecBatchMakeClean(ObservableCollection<object> oo)
        {
            return true;
        }

        /// <summary>
        /// 置脏
        /// </summary>
        public DelegateCommand<ObservableCollection<object>> BatchMakeDirtyCommand
        {
            get
            {
                return new DelegateCommand<ObservableCollection<object>>(ExecBatchMakeDirty, CanExecBatchMakeDirty);
            }
        }
        /// <summary>
        /// Builds TRRoom objects that carry only the room id and sends them in one
        /// UpdateRRoomByBath call; no current-state check is made here. Only a result equal to
        /// Constants.SUCCESS shows the success message and triggers a refresh; any other result
        /// returns silently.
        /// </summary>
        private void ExecBatchMakeDirty(ObservableCollection<object> oo)
        {
            if (!User.VerifyAuthority(RoomManagementFunction.TSQX0011))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "当前用户没有权限修改房态！" });
                return;
            }
            if (oo.Count < 1)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "请选择至少一条记录！" });
                return;
            }
            List<TRRoom> roomList = new List<TRRoom>();
            foreach (object o in oo)
            {
                RoomManageInfoModel roomMgrInfo = o as RoomManageInfoModel;

                TRRoom room = new TRRoom
                {
                    _id = roomMgrInfo.RoomID
                };
                roomList.Add(room);
            }
            string result = ServiceConnect.RoomConnect.UpdateRRoomByBath(roomList.ToArray());
            if (result == Constants.SUCCESS)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "选中房间全部置脏成功！" });
                IsBusyThis = true;
            }
        }
        private bool CanExecBatchMakeDirty(ObservableCollection<object> oo)
        {
            return true;
        }

        /// <summary>
        /// 置维修
        /// </summary>
        public DelegateCommand<ObservableCollection<object>> BatchRepairCommand
        {
            get
            {
                return new DelegateCommand<ObservableCollection<object>>(ExecBatchRepair, CanExecBatchRepair);
            }
        }
        /// <summary>
        /// Uses the same authority and selection checks as the other batch commands, but validation
        /// stops at the first offending room. An occupied room (OC, OD) or a room already under
        /// maintenance (OO) aborts the batch and reloads the current page.
        /// </summary>
        private void ExecBatchRepair(ObservableCollection<object> oo)
        {
            if (!User.VerifyAuthority(RoomManagementFunction.TSQX0011))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "当前用户没有权限修改房态！" });
                return;
            }
            if (oo.Count < 1)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "请选择至少一条记录！" });
                return;
            }
            ObservableCollection<RoomManageInfoModel> roomManageInfoList = new ObservableCollection<RoomManageInfoModel>();
            foreach (object o in oo)
            {
                RoomManageInfoModel roomMgrInfo = o as RoomManageInfoModel;
                //获取状态
                roomMgrInfo.RoomState = ServiceConnect.RoomConnect.SearchRRoom(new TRRoom
                {
                    _id = roomMgrInfo.RoomID
                }).First()._room_state_code;
                if (roomMgrInfo.RoomState.Equals(RoomState.OC)||roomMgrInfo.RoomState.Equals(RoomState.OD))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "选中房间包含住人房间，住人房间不能置维修状态！" });
                    ExecSelectRoomState();//查询该房间状态
                    return;
                }
                if (roomMgrInfo.RoomState.Equals(RoomState.OO))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "选中房间包含维修房，已经是维修状态的房间不能置维修状态！" });
                    ExecSelectRoomState();//查询该房间状态
                    return;
                }
                roomManageInfoList.Add(roomMgrInfo);
            }
            // Only rooms that passed both state checks reach this dialog. The list is refreshed
            // after the dialog closes, whatever its outcome.
            BatchRepairRoomWnd BatchRepairRoom = new BatchRepairRoomWnd(roomManageInfoList);
            BatchRepairRoom.Owner = Application.Current.MainWindow;
            BatchRepairRoom.ShowDialog();
            //刷新页面
            IsBusyThis = true;
        }
        private bool CanExecBatchRepair(ObservableCollection<object> oo)
        {
            return true;
        }

        /// <summary>
        /// 查询
        /// </summary>
        public DelegateCommand QueryCommand
        {
            get
            {
                return new DelegateCommand(ExecQuery, CanExecQuery);
            }
        }

        private void ExecQuery()
        {
            // A new query resets to Constants.PageIndex rather than keeping the page currently
            // shown.
            _currentPageIndex = Constants.PageIndex;
            IsBusyThis = true;
        }

        private bool CanExecQuery()
        {
            return true;
        }

        /// <summary>
        /// 修改房间备注
        /// </summary>
        public DelegateCommand<object> ModRoomCommentCommand
        {
            get
            {
                return new DelegateCommand<object>(ExecModRoomComment, CanExecModRoomComment);
            }
        }
        private void ExecModRoomComment(object oo)
        {
            // The command parameter reaches RoomStateRemark as a string; a non-string parameter
            // becomes null through the as cast. The list is always refreshed after the dialog
            // closes.
            string roomManageInfo = oo as string;
            RoomStateRemark roomStateRemarkWnd = new RoomStateRemark(roomManageInfo);
            roomStateRemarkWnd.ShowDialog();
            //刷新页面
            IsBusyThis = true;
        }
        private bool CanExecModRoomComment(object oo)
        {
            return true;
        }

        /// <summary>
        /// 选择房态
        /// </summary>
        public DelegateCommand SelectRoomStateCommand
        {
            get
            {
                return new DelegateCommand(ExecSelectRoomStateNew, CanExecSelectRoomState);
            }
        }

        private void ExecSelectRoomStateNew()
        {
            // Bound through SelectRoomStateCommand: changing the state filter restarts at
            // Constants.PageIndex.
            _currentPageIndex = Constants.PageIndex;
            this.IsBusyThis = true;
        }
        private void ExecSelectRoomState()
        {
            // Refreshes without moving, reusing the page index that the last result reported in
            // PageUtilAcc. The batch commands call this to reload after rejecting a selection.
            _currentPageIndex = RoomManageInfoList.PageUtilAcc._pageIndex;
            IsBusyThis = true;
        }
        private bool CanExecSelectRoomState()
        {
            return true;
        }

        #region 翻页

        public DelegateCommand<object> PageChangedCommand
        {
            get
            {
                return new DelegateCommand<object>(ExecPageChanged, CanExecPageChanged);
            }
        }
        private void ExecPageChanged(object o)
        {
            // The parameter must be a boxed int page index; any other type makes this cast throw.
            _currentPageIndex = (int)o;
            IsBusyThis = true;
        }
        private bool CanExecPageChanged(object o)
        {
            return true;
        }
        #endregion

        #endregion

        #region method

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            //房型列表初始化
            RoomTypeList.Clear();
            // These labels are matched literally in GetRoomManageInfoPage, and the first one maps
            // to no state filter.
            RoomStateList = new ObservableCollection<string>() { "全部", "空净", "空脏", "住人净", "住人脏", "维修房" };
            SelectedRoomStateItem = RoomStateList.FirstOrDefault(x => x == "全部");
            RoomNoConditon = null;
            RoomTypeConditon = null;

            // An empty TRRoomType is sent as the search filter, and each returned type is appended
            // after the all-types entry.
            TRRoomType[] roomTypes = ServiceConnect.RoomConnect.SearchRRoomType(new TRRoomType());
            // This synthetic entry has a null code. Selecting it, as done just below, yields no
            // room-type filter in GetRoomManageInfoPage.
            RoomTypeList.Add(new TRRoomType()
            {
                _room_type_code = null,
                _room_type_title = "全部"
            });
            foreach (TRRoomType rt in roomTypes)
            {
                RoomTypeList.Add(rt);
            }
            RoomTypeConditon = RoomTypeList.First();
            _currentPageIndex = Constants.PageIndex;

            // Starts the first background query; the constructor returns before that query
            // completes.
            this.IsBusyThis = true;
        }

        /// <summary>
        /// 查询
        /// </summary>
        private void GetRoomManageInfoPage()
        {
            // Builds the query from the filter properties. Any field left unset in room means no
            // filter for that criterion.
            TRRoom room = new TRRoom();
            PageUtil p = new PageUtil();
            // A label outside this switch, including a null selection, leaves the state code
            // unset, which acts the same as the all-states case.
            switch (SelectedRoomStateItem)
            {
                case "全部":
                    break;
                case "空净":
                    room._room_state_code = RoomState.VC;
                    break;
                case "空脏":
                    room._room_state_code = RoomState.VD;
                    break;
                case "住人净":
                    room._room_state_code = RoomState.OC;
                    break;
                case "住人脏":
                    room._room_state_code = RoomState.OD;
                    break;
                case "维修房":
                    room._room_state_code = RoomState.OO;
                    break;
            }
            // Blank or whitespace input is sent as null. For example, "  " becomes no room-number
            // filter, while "101" is sent as typed.
            room._room_no = string.IsNullOrWhiteSpace(RoomNoConditon) ? null : RoomNoConditon;
            room._room_type_code = (RoomTypeConditon == null) ? null : RoomTypeConditon._room_type_code;
            
            p._pageIndex = _currentPageIndex;
            p._pagesize = Constants.Pagesize;

            // Saved before the service call so that export repeats exactly this filter.
            trRoom = room;

            // The returned page replaces the whole list and raises the RoomManageInfoList change
            // notification. The page size on the returned paging info is then set to
            // Constants.Pagesize.
            RoomManageInfoList = ServiceConnect.RoomConnect.QueryRoomManageInfoPage(room, p);
            RoomManageInfoList.PageUtilAcc._pagesize = Constants.Pagesize;

            // Rows whose BusinessAttrTitle differs from the name of BusinessAttr.No get a
            // background attribute and black text, which marks them in the grid.
            for (int i = 0; i < RoomManageInfoList.List.Count; i++)
            {
                var m = RoomManageInfoList.List[i];
                if (m.BusinessAttrTitle != BusinessAttr.No.ToString())
                {
                    m.AttrType = "背景";//状态背景
                    m.Colors = "Black";//字体
                }
            }
        }

        /// <summary>
        /// 房型编码查名称
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private string RoomType2Name(string p)
        {
            // Fetches every room type on each call. The code must match a returned type: with no
            // match, FirstOrDefault yields null and reading the title throws.
            string result = string.Empty;
            result = ServiceConnect.RoomConnect.SearchRRoomType(new TRRoomType()).FirstOrDefault(rt => rt._room_type_code.Equals(p))._room_type_title;
            return result;
        }

        /// <summary>
        /// 房间编码转名称
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private string StateCode2Name(string p)
        {
            // Any code not listed, including null, yields the empty string. For example, "OS" maps
            // to the lock label and "XX" maps to string.Empty.
            string result = string.Empty;
            switch (p)
            {
                case "VC":
                    result = "空净";
                    break;
                case "VD":
                    result = "空脏";
                    break;
                case "OC":
                    result = "住净";
                    break;
                case "OD":
                    result = "住脏";
                    break;
                case "OO":
                    result = "维修";
                    break;
                case "OS":
                    result = "锁房";
                    break;
            }
            return result;
        }
        #endregion

        #region 导出
        public DelegateCommand<object> ExportCommand
        {
            get
            {
                // Always enabled, because CanExecExport returns true.
                return new DelegateCommand<object>(ExecExport, CanExecExport);
            }
        }
        private void ExecExport(object o)
        {
           
            ExportData();
        }

        /// <summary>
        /// 导出方法
        /// </summary>
        private void ExportData()
        {
            // The export runs on the calling thread and proceeds only when SetSavePath returns
            // true.
            ExportToExcelByNPOI<RoomManageInfoModel, List<RoomManageInfoModel>> export_Rpt = new ExportToExcelByNPOI<RoomManageInfoModel, List<RoomManageInfoModel>>();
            bool f = export_Rpt.SetSavePath("房间管理查询");
            if (f)
            {
                // Rows, column headers and the per-value transform are all assigned first, and the
                // transform is then passed to GenerateExcel.
                export_Rpt.dataToExport = CreateExportDataSoure();
                export_Rpt.customExportData = CreateDic_Guest();
                export_Rpt.GenerateExcel(DataTransformFunc_Guest);
               
            }
        }


        /// <summary>
        /// Value transform handed to GenerateExcel. It returns each value unchanged, whatever the
        /// column name.
        /// </summary>
        private object DataTransformFunc_Guest(string name, object value)
        {


            object valueTmp = null;
            valueTmp = value;
            return valueTmp;

        }

        /// <summary>
        /// 生成要导出的列名
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, string> CreateDic_Guest()
        {
            // Keys are RoomManageInfoModel property names, and values are the header texts shown
            // for them.
            return new Dictionary<string, string>
            {
                { "RoomNo", "房号" },
                { "RoomTypeTitle", "房型"},   
                { "RoomStateTitle", "房态" }, 
                { "RoomComment", "房间备注" },
                { "RoomManageInfo", "房管信息" }
            };
        }

        /// <summary>
        /// 生成要导出的数据源
        /// </summary>
        /// <returns></returns>
        private List<RoomManageInfoModel> CreateExportDataSoure()
        {
            List<RoomManageInfoModel> roomManageInfoList = new List<RoomManageInfoModel>();
            // With a room-number or room-type filter set, all rows matching those filters are
            // exported across every page. Otherwise everything matching trRoom is exported, still filtered by room
            // state. RoomTypeConditon must not be null here, or this check throws.
            if(!string.IsNullOrEmpty(RoomNoConditon)|| !string.IsNullOrEmpty(RoomTypeConditon._room_type_code))
            {
                //输出查询内容
                DataPage<RoomManageInfoModel> dpFiltered = ServiceConnect.RoomConnect.QueryRoomManageInfoPage(trRoom, null);
                // Rows are appended in the order the service returned them.
                for (int i = 0; i < dpFiltered.List.Count(); i++)
                {
                    RoomManageInfoModel rm = new RoomManageInfoModel();
                    rm = dpFiltered.List[i];
                    roomManageInfoList.Add(rm);
                }
            }
            else//输出所有内容
            {
                DataPage<RoomManageInfoModel> dpAll = ServiceConnect.RoomConnect.QueryRoomManageInfoPage(trRoom, null);
                for (int i = 0; i < dpAll.List.Count(); i++)
                {
                    RoomManageInfoModel rm = new RoomManageInfoModel();
                    rm = dpAll.List[i];
                    roomManageInfoList.Add(rm);
                }
            }
            return roomManageInfoList;
        }

        private bool CanExecExport(object o)
        {
            return true;
        }



        #endregion
    }
}
