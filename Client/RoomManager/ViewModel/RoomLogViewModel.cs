/*
 * Loads a page of room state log entries on a BackgroundWorker, filtered by a preset date range
 * and a room number, and exposes it as RoomLogList. Setting IsBusyThis to true is what starts a
 * load: the setter creates a worker whose DoWork runs GetRoomLog, and the completion handler sets
 * the flag back to false. The commands only reset or set _currentPageIndex and then request a
 * load. GetRoomLog reads the selection, the room number and the page index at the moment it runs.
 */
using System;
using System.Linq;
using Microsoft.Practices.Prism.Commands;
using Model.RoomService;
using Model.RoomModels;
using System.Collections.ObjectModel;

namespace RoomManager.ViewModel
{
    public class RoomLogViewModel : Common.ViewModelBase.BaseViewModel
    {
        #region 字段与属性
        /// <summary>
        /// Page requested by the next load; Init, the query command and date selection reset it to
        /// 1, and the paging command sets it.
        /// </summary>
        private int _currentPageIndex = 1;
        /// <summary>
        /// Entries must match GetRoomLog's case labels; an unmatched or null selection loads with
        /// no date range.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<System.String> _ChangeDateList = new System.Collections.ObjectModel.ObservableCollection<System.String>() { "全部", "昨日", "今日", "上周", "本周", "上月", "本月" };
        private string _SelectedChangeDateItem;
        private DataPage<TRRoomStateLog> _roomLogList;
        private string _roomNoCondition;
        private string _BusyContent = Common.Constants.TOOLTIPSLEEP;
        private bool _IsBusy;

        public System.Collections.ObjectModel.ObservableCollection<System.String> ChangeDateList
        {
            get { return _ChangeDateList; }
            set
            {
                _ChangeDateList = value;
                RaisePropertyChanged("ChangeDateList");
            }
        }

        public string SelectedChangeDateItem
        {
            get { return _SelectedChangeDateItem; }
            set { _SelectedChangeDateItem = value;
            RaisePropertyChanged("SelectedChangeDateItem");
            }
        }

        public DataPage<TRRoomStateLog> RoomLogList
        {
            get { return _roomLogList; }
            set { _roomLogList = value;
            RaisePropertyChanged("RoomLogList");
            }
        }

        public string RoomNoCondition
        {
            get { return _roomNoCondition; }
            set { _roomNoCondition = value;
            RaisePropertyChanged("RoomNoCondition");
            }
        }

        public string BusyContentThis
        {
            get { return _BusyContent; }
            set { _BusyContent = value;
            RaisePropertyChanged("BusyContentThis");
            }
        }

        /// <summary>
        /// The setter acts only on a change, so asking for a load while one is still running does
        /// nothing: the flag is already true and no second worker starts.
        /// </summary>
        public bool IsBusyThis
        {
            get { return _IsBusy; }
            set
            {
                if (_IsBusy != value)
                {
                    _IsBusy = value;
                    RaisePropertyChanged("IsBusyThis");
                    if (_IsBusy)
                    {
                        var worker = new System.ComponentModel.BackgroundWorker();
                        worker.DoWork += new System.ComponentModel.DoWorkEventHandler(OnBackgroundWorkerDoWork);
                        worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(OnBackgroundWorkerRunWorkerCompleted);
                        // RunWorkerAsync returns at once; GetRoomLog then runs on a thread-pool
                        // thread, and RoomLogList is assigned from there.
                        worker.RunWorkerAsync();
                    }
                }
            }
        }
        #endregion

        #region 构造函数
        public RoomLogViewModel()
        {
            Init();
        }
        #endregion

        #region 初始化函数
        public void Init()
        {
            // Defaults the range to today and the page to one, then starts the first load.
            SelectedChangeDateItem = ChangeDateList.FirstOrDefault(x => x == "今日");
            _currentPageIndex = 1;
            AsyncLoadData();
        }

        private void AsyncLoadData()
        {
            this.IsBusyThis = true;
        }
        #endregion

        #region 异步加载房态数据
        /// <summary>
        /// Builds the query from the selected preset and RoomNoCondition. No state-transition
        /// fields are set, so the query is not limited to particular state changes.
        /// </summary>
        private void GetRoomLog()
        {
            PageUtil pUtil = new PageUtil() { _pageIndex = _currentPageIndex, _pagesize = Common.Constants.Pagesize };

            TRRoomStateLog query = new TRRoomStateLog();
            DateTime? startTime = null;
            DateTime? endTime = null;
            switch (SelectedChangeDateItem)
            {
                case "全部":
                    break;
                case "昨日":
                    startTime = DateTime.Now.Date.AddDays(-1);
                    endTime = DateTime.Now.Date;
                    break;
                case "今日":
                    startTime = DateTime.Now.Date;
                    endTime = DateTime.Now.Date.AddDays(1);
                    break;
                case "上周":
                    // DayOfWeek counts Sunday as 0. On a Thursday (4), last week is today-11 to
                    // today-4 and this week is today-4 to today+3.
                    startTime = DateTime.Now.Date.AddDays(-7 - (int)DateTime.Now.DayOfWeek);
                    endTime = DateTime.Now.Date.AddDays(0 - (int)DateTime.Now.DayOfWeek);
                    break;
                case "本周":
                    startTime = DateTime.Now.Date.AddDays(0 - (int)DateTime.Now.DayOfWeek);
                    endTime = DateTime.Now.Date.AddDays(7 - (int)DateTime.Now.DayOfWeek);
                    break;
                case "上月":
                    // Builds the first of the month as text with a midnight time and parses it
                    // back into a DateTime.
                    startTime = Convert.ToDateTime(DateTime.Today.AddMonths(-1).ToString("yyyy-MM-01") + " 0:00:00");
                    endTime = Convert.ToDateTime(DateTime.Today.ToString("yyyy-MM-01") + " 0:00:00");
                    break;
                case "本月":
                    startTime = Convert.ToDateTime(DateTime.Today.ToString("yyyy-MM-01") + " 0:00:00");
                    endTime = DateTime.Now.Date.AddDays(1);
                    break;
            }

            // Both bounds are cut to midnight with Date; every preset already produces midnight
            // values, so this leaves them unchanged.
            query._change_time_begin = startTime == null ? null : Convert.ToDateTime((startTime as DateTime?).Value.Date) as DateTime?;
            query._change_time_end = endTime == null ? null : Convert.ToDateTime((endTime as DateTime?).Value.Date) as DateTime?;
            query._room_num = RoomNoCondition == null ? null : RoomNoCondition;
            RoomLogList = Model.ServiceConnect.RoomConnect.SearchRRoomStateLogPage(query, pUtil);
        }

        /// <summary>
        /// Runs after DoWork finishes. It removes the handlers and clears the busy flag before
        /// rethrowing any exception from GetRoomLog, so a failed load does not block the next one.
        /// </summary>
        private void OnBackgroundWorkerRunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            System.ComponentModel.BackgroundWorker worker = sender as System.ComponentModel.BackgroundWorker;
            worker.DoWork -= new System.ComponentModel.DoWorkEventHandler(OnBackgroundWorkerDoWork);
            worker.RunWorkerCompleted -= new System.ComponentModel.RunWorkerCompletedEventHandler(OnBackgroundWorkerRunWorkerCompleted);
            IsBusyThis = false;
            if (e.Error != null)
            {
                throw e.Error;
            }
        }

        private void OnBackgroundWorkerDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            GetRoomLog();
        }
        #endregion

        #region 查询过滤条件选择事件
        public DelegateCommand QueryCommand
        {
            get { return new DelegateCommand(ExecQuery, CanExecQuery); }
        }

        private void ExecQuery()
        {
            _currentPageIndex = 1;
            AsyncLoadData();
        }

        private bool CanExecQuery()
        {
            return true;
        }

        public DelegateCommand SelectChangeDateCommand
        {
            get { return new DelegateCommand(ExecSelectChangeDate, CanExecSelectChangeDate); }
        }

        /// <summary>
        /// Takes no parameter: the choice arrives through the bound SelectedChangeDateItem, which
        /// must already hold the new value when this runs.
        /// </summary>
        private void ExecSelectChangeDate()
        {
            _currentPageIndex = 1;
            AsyncLoadData();
        }

        private bool CanExecSelectChangeDate()
        {
            return true;
        }
        #endregion

        #region 历史分页事件
        public DelegateCommand<object> PageChangedCommand
        {
            get { return new DelegateCommand<object>(ExecPageChanged, CanExecPageChanged); }
        }

        /// <summary>
        /// The parameter must be a boxed int; it is stored here and read by GetRoomLog when the
        /// worker runs.
        /// </summary>
        private void ExecPageChanged(object o)
        {
            _currentPageIndex = (int)o;
            AsyncLoadData();
        }

        private bool CanExecPageChanged(object o)
        {
            return true;
        }
        #endregion
    }
}
