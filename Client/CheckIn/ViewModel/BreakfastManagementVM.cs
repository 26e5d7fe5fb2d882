/*
 * Backs the breakfast voucher management screen. It builds the state and date-range filter
 * options, queries pages of vouchers through UserConnect, and totals the issued, recycled and
 * discarded quantities on each returned page. Every search goes through BreakfastSearch, which
 * reads the selected state, date option, room number and optional custom dates, stores the built
 * query in tubreakfast, and replaces Page and BreakfastList. The constructor runs Refresh, which
 * fills the option lists, selects the defaults and starts the first search. Print, edit and export
 * act on those results: editing toggles a voucher's type and re-queries the current page, and
 * export re-sends the last stored query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.ViewModelBase;
using System.Windows.Input;
using Common.Command;
using Model.UserModels;
using System.Collections.ObjectModel;
using CheckIn.ChildWindow;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Prism.Commands;
using Model.UserService;
using Common.Event;
using System.Windows;
using Model;
using Model.HotelService;
using Common.Utils;
using Common;
using PrintDocument;
using Reception;
using Model.ServiceConnect;

namespace CheckIn.ViewModel
{
    public class BreakfastManagementVM : BaseViewModel
    {
        #region//查询参数

        /// <summary>
        /// Holds the state option used by the last BreakfastSearch. When _selectedBreakfastType is
        /// null, the SelectedBreakfastType getter falls back to this value.
        /// </summary>
        private BreakfastType breakfastType;
        /// <summary>
        /// Holds the date option used by the last BreakfastSearch. When _selectedTime is null, the
        /// SelectedTime getter falls back to this value.
        /// </summary>
        private BreakfastDate breakfastDate;
        /// <summary>
        /// Holds the query object built by the last BreakfastSearch. CreateExportDataSoure re-sends
        /// it, so an export uses the same filters as the grid.
        /// </summary>
        private TUBreakfastVoucher tubreakfast;
        #endregion

        #region//定义

        private Visibility _recycleVisibility = Visibility.Collapsed;
        private string _isremark = "更多>>";
        #endregion

        /// <summary>
        /// 构造方法
        /// </summary>
        public BreakfastManagementVM()
        {
            Refresh();
        }
        #region//命令

        /// <summary>
        /// 早餐类型
        /// </summary>
        private RelayCommand _BreakfastTypeCommand;
        public ICommand BreakfastTypeCommand
        {
            get
            {
                // The command is created on first read and cached, so every binding gets the same
                // instance.
                return _BreakfastTypeCommand
                    ?? (_BreakfastTypeCommand = new RelayCommand(param => this._BreakfastTypeCom()));
            }
        }
        private void _BreakfastTypeCom()
        {
            // A filter change searches with _searchType false, so BeginTime and EndTime are
            // ignored and only the selected date option sets the range. The argument writes the
            // backing field directly, so no _SearchType change notification is raised.
            BreakfastSearch(Constants.PageIndex, Constants.Pagesize, _searchType = false);
        }

        /// <summary>
        /// 时间查询
        /// </summary>
        private RelayCommand _SelectedTimeCommand;
        public ICommand SelectedTimeCommand
        {
            get
            {
                return _SelectedTimeCommand
                    ?? (_SelectedTimeCommand = new RelayCommand(param => this._SelectedTimeCom()));
            }
        }
        private void _SelectedTimeCom()
        {
            // This works like a state change: the date option alone decides the range.
            BreakfastSearch(Constants.PageIndex, Constants.Pagesize, _searchType = false);
        }


        /// <summary>
        /// 查询
        /// </summary>
        private RelayCommand _SearchCommand;
        public ICommand SearchCommand
        {
            get
            {
                return _SearchCommand
                    ?? (_SearchCommand = new RelayCommand(param => this._SearchCom()));
            }
        }
        private void _SearchCom()
        {
            // An explicit search passes true, which lets BeginTime and EndTime replace the
            // option's range when either of them is set.
            BreakfastSearch(Constants.PageIndex, Constants.Pagesize, _searchType = true);
        }

        /// <summary>
        /// 回收
        /// </summary>
        private RelayCommand _RecycleCommand;
        public ICommand RecycleCommand
        {
            get
            {
                return _RecycleCommand
                    ?? (_RecycleCommand = new RelayCommand(param => this._RecycleCom()));
            }
        }
        private void _RecycleCom()
        {
            // Listens for a NotificationMessage whose text is "刷新" and then re-runs the search
            // with _searchType false, so the grid reloads after the dialog reports a change.
            Messenger.Default.Register<NotificationMessage>(this, pm =>
            {
                if (pm.Notification == "刷新")
                {
                    BreakfastSearch(Constants.PageIndex, Constants.Pagesize, _searchType = false);
                }
            });
            BreakfastRecycle win = new BreakfastRecycle();
            // ShowDialog blocks until the recycle window closes.
            win.ShowDialog();
        }

        /// <summary>
        /// 补发
        /// </summary>
        private RelayCommand _MakeCommand;
        public ICommand MakeCommand
        {
            get
            {
                return _MakeCommand
                    ?? (_MakeCommand = new RelayCommand(param => this._MakeCom()));
            }
        }
        private void _MakeCom()
        {
            // Adds the same reload hook as recycling, this time for the reissue dialog.
            Messenger.Default.Register<NotificationMessage>(this, pm =>
            {
                if (pm.Notification == "刷新")
                {
                    BreakfastSearch(Constants.PageIndex, Constants.Pagesize, _searchType = false);
                }
            });
            ReissueBreakfast win = new ReissueBreakfast();
            win.ShowDialog();
        }
        /// <summary>
        /// 打印
        /// </summary>
        public DelegateCommand<object> PrintCommand
        {
            get
            {
                // Unlike the RelayCommands above, a new DelegateCommand is built on every read.
                // CanExecPrint always allows it.
                return new DelegateCommand<object>(ExecPrint, CanExecPrint);
            }
        }
        private void ExecPrint(object obj)
        {
            TUBreakfastVoucher tUBreakfastVoucher = obj as TUBreakfastVoucher;
            // Vouchers in the 回收 or 废弃 state are rejected here, before the type is checked.
            if (tUBreakfastVoucher._state == "回收" || tUBreakfastVoucher._state == "废弃")
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "只有发放状态早餐券才能打印！" });
                return;
            }
            // A _type of 1, which DataTransformFunc labels 电子券, is refused with a message. Every
            // other _type value goes on to printing.
            if (tUBreakfastVoucher._type == 1)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "纸质券才能打印！" });
            }
            else
            {
                BreakFastPrintMode bf = new BreakFastPrintMode();
                // Print data is fetched by the voucher's order number, voucher number and the
                // current hotel's code, then passed to CommonPrintNew.Print.
                bf = HotelConnect.GetBreakFastDataSource(tUBreakfastVoucher._orderNo, tUBreakfastVoucher._breakfastNo, Common.User.GetHotel()._hotel_code);
                CommonPrintNew.Print<BreakFastPrintMode>(bf);
            }
        }
        private bool CanExecPrint(object arg)
        {
            return true;
        }
        #endregion

        /// <summary>
        /// 修改打印状态
        /// </summary>
        public DelegateCommand<object> EditCommand
        {
            get
            {
                // This command is also rebuilt on each read, and CanExecEdit always returns true.
                return new DelegateCommand<object>(ExecEdit, CanExecEdit);
            }
        }
        private bool CanExecEdit(object arg)
        {
            return true;
        }
        private void ExecEdit(object obj)
        {
            TUBreakfastVoucher tUBreakfastVoucher = obj as TUBreakfastVoucher;
            // Toggles the type: 1 becomes 0, while 0 or any other value becomes 1.
            if (tUBreakfastVoucher._type == 1)
            {
                tUBreakfastVoucher._type = 0;
            }
            else
            {
                tUBreakfastVoucher._type = 1;
            }
            // The change is saved through UserConnect before re-querying, so the refreshed grid
            // shows the stored value.
            UserConnect.UpdateBreakfastVoucher(tUBreakfastVoucher);
            // Re-queries the page index held in the current Page result rather than the default
            // one. Passing type true keeps any custom dates in force.
            BreakfastSearch(Page.PageUtil._pageIndex, Constants.Pagesize, true);
        }
        #region//方法
        /// <summary>
        /// Builds a voucher query from the current filters and loads one page of results. pageindex
        /// and pagesize go into a PageUtil, and a type of true lets BeginTime and EndTime replace
        /// the computed range. IsBusy is set before loading and is cleared by the completion
        /// callback passed to LoadData.
        /// </summary>
        public void BreakfastSearch(int pageindex, int pagesize, bool type)
        {
            this.IsBusy = true;
            AsyncLoadData async = new AsyncLoadData();
            async.LoadData(()=>
            {
                 // Records the selections used, which the Selected* getters fall back to when
                 // their own fields are null.
                 breakfastType = SelectedBreakfastType;
                 breakfastDate = SelectedTime;
                DateTime _datetime = new DateTime();
                _datetime = DateTime.Now;
                DateTime? orderdate = new DateTime?();
                DateTime? Separatedate = new DateTime?();
                // The default range is today, from 00:00:00 through 23:59:59. A search run at any
                // hour covers that day's midnight up to one second before the next midnight.
                orderdate = _datetime.Date;
                Separatedate = orderdate.Value.AddHours(24).AddSeconds(-1);
                BreakfastList.Clear();
                // The Orderdate7 option clears both bounds, so the query carries no date limits.
                // Orderdate1, and any option not matched below, keeps today's range.
                if (SelectedTime.Date == Constants.Orderdate7)
                {
                    orderdate = new DateTime?();
                    Separatedate = new DateTime?();
                }
                else if (SelectedTime.Date == Constants.Orderdate2)
                {
                    // Orderdate2 shifts both bounds back one day, which gives the whole of the
                    // previous day.
                    orderdate = orderdate.Value.AddDays(-1);
                    Separatedate = Separatedate.Value.AddDays(-1);
                }
                else if (SelectedTime.Date == Constants.Orderdate13)
                {
                    // Moves the start back to this week's Monday, treating Sunday as day 7.
                    orderdate = GetThisWeekStartTime();
                    // The end is this week's Sunday at 23:59:59.
                    Separatedate = GetThisWeekStartTime().AddDays(7).AddSeconds(-1);
                }
                else if (SelectedTime.Date == Constants.Orderdate15)
                {
                    // Orderdate15 runs from last week's Monday at 00:00 to the Sunday before this
                    // week's Monday, also at 00:00. For example, on Wednesday the 10th this week's
                    // Monday is the 8th, so the range is Monday the 1st to Sunday the 7th.
                    orderdate = GetThisWeekStartTime().AddDays(-7);
                    Separatedate = GetThisWeekStartTime().AddDays(-1);
                }
                TUBreakfastVoucher tu = new TUBreakfastVoucher();
                tu._roomNo = Roomno;
                tu._valid_date1 = orderdate;
                tu._valid_date = Separatedate;
                // The QBU option leaves _state unset, so no state filter is sent. Any other option
                // filters by its BreakType.
                if (breakfastType.BreakType != Constants.QBU)
                {
                    tu._state = breakfastType.BreakType;
                }
                if (type)
                {
                    // If either custom date is set, both replace the computed range, so an empty
                    // one is sent as null. Otherwise the computed range is copied into BeginTime
                    // and EndTime, and the next explicit search then uses those values unless the
                    // user changes them.
                    if ((BeginTime != null) || (EndTime != null))
                    {
                        tu._valid_date1 = BeginTime;
                        tu._valid_date = EndTime;
                    }
                    else
                    {
                        BeginTime = orderdate;
                        EndTime = Separatedate;
                    }
                }
                tubreakfast = tu;
                // Page keeps the whole result, including the PageUtil that ExecEdit reads to stay
                // on the same page.
                Page = UserConnect.SearchBreakfastVoucherPage(tu, new PageUtil() { _pageIndex = pageindex, _pagesize = pagesize });
                BreakfastList = Page.List;
                int? grantCount = 0;
                int? recycleCount = 0;
                int? discardCount = 0;
                // The three totals sum _num over this returned page's rows only, grouped by the
                // FFANG, HSHOU and FEIQI states. For example, FFANG rows of 2 and 3 plus one HSHOU
                // row of 1 give GrantCount 5, RecycleCount 1 and DiscardCount 0.
                IEnumerable<TUBreakfastVoucher> granttp = BreakfastList.ToList().Where(p => p._state == Constants.FFANG);
                granttp.ToList().ForEach(x => grantCount = grantCount + x._num);
                GrantCount = (int)grantCount;
                IEnumerable<TUBreakfastVoucher> recycletp = BreakfastList.ToList().Where(p => p._state == Constants.HSHOU);
                recycletp.ToList().ForEach(x => recycleCount = recycleCount + x._num);
                RecycleCount = (int)recycleCount;

                IEnumerable<TUBreakfastVoucher> discardtp = BreakfastList.ToList().Where(p => p._state == Constants.FEIQI);
                discardtp.ToList().ForEach(cc => discardCount = discardCount + cc._num);
                DiscardCount = (int)discardCount;

            }, ()=> { this.IsBusy = false; });
        }
        /// <summary>
        /// Returns midnight on Monday of the current week. DayOfWeek runs from Sunday as 0 to
        /// Saturday as 6, and remapping Sunday to 7 makes it the week's last day. On a Sunday, 1 -
        /// 7 = -6 steps back to the Monday six days earlier; on a Wednesday, 1 - 3 = -2.
        /// </summary>
        private DateTime GetThisWeekStartTime()
        {
            DateTime dt = DateTime.Now.Date;
            int weeknow = Convert.ToInt32(dt.DayOfWeek);
            if (weeknow == 0)
            {
                weeknow = 7;
            }
            DateTime dt1 = dt.AddDays(1 - weeknow); //当周星期一 
            return dt1;
        }
        /// <summary>
        /// Resets both option lists and their selections to the defaults, reads the print switch,
        /// and then searches without custom dates. The constructor calls it, so it runs once when
        /// the view model is created.
        /// </summary>
        public void Refresh()
        {
            BreakfastTypeList.Clear();
            // QBU is added first and selected by default, and BreakfastSearch treats it as no
            // state filter.
            BreakfastTypeList.Add(new BreakfastType() { BreakType = Constants.QBU });
            BreakfastTypeList.Add(new BreakfastType() { BreakType = Constants.FFANG });
            BreakfastTypeList.Add(new BreakfastType() { BreakType = Constants.HSHOU });
            BreakfastTypeList.Add(new BreakfastType() { BreakType = Constants.FEIQI });
            SelectedBreakfastType = BreakfastTypeList.FirstOrDefault(x => x.BreakType == Constants.QBU);
            Time.Clear();
            Time.Add(new BreakfastDate() { Date = Constants.Orderdate7 });
            Time.Add(new BreakfastDate() { Date = Constants.Orderdate1 });
            Time.Add(new BreakfastDate() { Date = Constants.Orderdate2 });
            Time.Add(new BreakfastDate() { Date = Constants.Orderdate13 });
            Time.Add(new BreakfastDate() { Date = Constants.Orderdate15 });
            // Orderdate7 is the default date option, so the first search carries no date bounds.
            SelectedTime = Time.FirstOrDefault(x => x.Date == Constants.Orderdate7);
            // Looks up the hotel constant with code P-ZCJ for the logged-in user's hotel and takes
            // the first match.
            THSysConstant _con = (from p in HotelConnect.SearchHSysConstant(new THSysConstant() { _code = "P-ZCJ", _hotel_code = Common.User.GetUser()._hotel_code }) select p).FirstOrDefault();
            if (_con != null)
            {
                // IsCanPrint becomes true only when _first_value is "1". If no constant is found,
                // it keeps its current value, which is false unless set earlier.
                if (_con._first_value == "1")
                {
                    IsCanPrint = true;
                }
                else
                {
                    IsCanPrint = false;
                }
            }
            // The first search uses type false, so BeginTime and EndTime are neither applied nor
            // filled in.
            BreakfastSearch(Constants.PageIndex, Constants.Pagesize, false);
        }
        /// <summary>
        /// The getter recomputes the value from the local breakfast setting on every read: Visible
        /// only for "1", otherwise Collapsed. A value stored through the setter is replaced on the
        /// next read, so the setter's lasting effect is the change notification.
        /// </summary>
        public Visibility RecycleVisibility
        {
            get
            {
                string activedStr = Common.LocalConfigProperties.GetLocalSettingBreakfastIsActived();
                if (activedStr == "1")
                {
                    _recycleVisibility = Visibility.Visible;
                }
                else
                {
                    _recycleVisibility = Visibility.Collapsed;
                }
                return _recycleVisibility;
            }
            set
            {
                _recycleVisibility = value;
                RaisePropertyChanged("RecycleVisibility");
            }
        }
        #endregion

        #region//属性

        private BreakfastType _selectedBreakfastType;
        public BreakfastType SelectedBreakfastType
        {
            get
            {
                // When nothing is selected, this falls back to the state used by the last
                // BreakfastSearch, which is null before any search has run.
                if (_selectedBreakfastType == null)
                {
                    _selectedBreakfastType = breakfastType;
                }
                return _selectedBreakfastType;
            }
            set
            {
                _selectedBreakfastType = value;
                RaisePropertyChanged("SelectedBreakfastType");
            }
        }

        private ObservableCollection<BreakfastType> _breakfastTypeList;
        public ObservableCollection<BreakfastType> BreakfastTypeList
        {
            get
            {
                // Created lazily so Refresh can call Clear and Add without a null check. Time and
                // BreakfastList follow the same pattern.
                if (_breakfastTypeList == null)
                {
                    _breakfastTypeList = new ObservableCollection<BreakfastType>();
                }
                return _breakfastTypeList;
            }
            set
            {
                _breakfastTypeList = value;
                RaisePropertyChanged("BreakfastTypeList");
            }
        }

        private BreakfastDate _selectedTime;
        public BreakfastDate SelectedTime
        {
            get
            {
                if (_selectedTime == null)
                {
                    _selectedTime = breakfastDate;
                }
                return _selectedTime;
            }
            set
            {
                _selectedTime = value;
                RaisePropertyChanged("SelectedTime");
            }
        }

        private ObservableCollection<BreakfastDate> _time;
        public ObservableCollection<BreakfastDate> Time
        {
            get
            {
                if (_time == null)
                {
                    _time = new ObservableCollection<BreakfastDate>();
                }
                return _time;
            }
            set
            {
                _time = value;
                RaisePropertyChanged("Time");
            }
        }
        public string IsRemark
        {
            get
            {
                return _isremark;
            }
            set
            {
                _isremark = value;
                this.RaisePropertyChanged("IsRemark");
            }
        }

        private bool _isBreakfast = false;
        public bool IsBreakfast
        {
            get
            {
                return _isBreakfast;
            }
            set
            {
                _isBreakfast = value;
                this.RaisePropertyChanged("IsBreakfast");
            }
        }
        private DateTime? _beginTime;
        public DateTime? BeginTime
        {
            get
            {
                return _beginTime;
            }
            set
            {
                _beginTime = value;
                this.RaisePropertyChanged("BeginTime");
            }
        }
        private DateTime? _endTime;
        public DateTime? EndTime
        {
            get
            {
                return _endTime;
            }
            set
            {
                _endTime = value;
                this.RaisePropertyChanged("EndTime");
            }
        }
        private string _roomno;
        public string Roomno
        {
            get
            {
                return _roomno;
            }
            set
            {
                _roomno = value;
                this.RaisePropertyChanged("Roomno");
            }
        }

        private ObservableCollection<TUBreakfastVoucher> _breakfastList;
        public ObservableCollection<TUBreakfastVoucher> BreakfastList
        {
            get
            {
                // BreakfastSearch clears this collection and then replaces it with the returned
                // page's List, which raises the BreakfastList notification.
                if (_breakfastList == null)
                {
                    _breakfastList = new ObservableCollection<TUBreakfastVoucher>();

                }
                return _breakfastList;
            }
            set
            {
                _breakfastList = value;
                this.RaisePropertyChanged("BreakfastList");
            }
        }

        private int _grantCount;
        public int GrantCount
        {
            get
            {
                return _grantCount;
            }
            set
            {
                _grantCount = value;
                this.RaisePropertyChanged("GrantCount");
            }
        }

        private int _recycleCount;
        public int RecycleCount
        {
            get
            {
                return _recycleCount;
            }
            set
            {
                _recycleCount = value;
                this.RaisePropertyChanged("RecycleCount");
            }
        }

        private int _discardCount;
        public int DiscardCount
        {
            get
            {
                return _discardCount;
            }
            set
            {
                _discardCount = value;
                this.RaisePropertyChanged("DiscardCount");
            }
        }
        /// <summary>
        /// The search commands set this to record whether the last search honored custom dates.
        /// They write the field directly, not this property.
        /// </summary>
        private bool _searchType;
        public bool _SearchType
        {
            get
            {
                return _searchType;
            }
            set
            {
                _searchType = value;
                this.RaisePropertyChanged("_SearchType");
            }
        }
        private bool isCanPrint;
        public bool IsCanPrint
        {
            get { return isCanPrint; }
            set { isCanPrint = value; this.RaisePropertyChanged("IsCanPrint"); }
        }
        private DataPage<TUBreakfastVoucher> _page;
        public DataPage<TUBreakfastVoucher> Page
        {
            get
            {
                // The lazy default keeps Page non-null before the first search result arrives.
                if (_page == null)
                {
                    _page = new DataPage<TUBreakfastVoucher>();
                }
                return _page;
            }
            set
            {
                _page = value;
                this.RaisePropertyChanged("Page");
            }
        }
        #endregion

        #region 导出数据Excel

        /// <summary>
        /// 导出早餐券数据到Excel
        /// </summary>
        public DelegateCommand<object> ExportCommand
        {
            get
            {
                // Rebuilt on each read, like PrintCommand, and always enabled.
                return new DelegateCommand<object>(ExecExport, CanExecExport);
            }
        }
        private void ExecExport(object o)
        {
            ExportData();
        }
        /// <summary>
        /// 导出数据
        /// </summary>
        private void ExportData()
        {
            ExportToExcelByNPOI<TUBreakfastVoucher, List<TUBreakfastVoucher>> export = new ExportToExcelByNPOI<TUBreakfastVoucher, List<TUBreakfastVoucher>>();
            // SetSavePath receives the base name 早餐券查询. When it returns false, nothing is queried
            // or generated.
            bool savepath = export.SetSavePath("早餐券查询");
            if (savepath)
            {
                //设置要导出的数据
                export.dataToExport = CreateExportDataSoure();
                //设置一个字典用来把列名筛选显示出来，必须加上，除非列名特别怪异
                export.customExportData = CreateDic();
                // Each exported value passes through DataTransformFunc, keyed by its member name.
                export.GenerateExcel(DataTransformFunc);
            }

        }
        /// <summary>
        /// 该方法用于数据转换,自定义转换数据转换为想要显示的格式,name为键,value为属性值
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private object DataTransformFunc(string name, object value)
        {
            // Only the _type column is converted: 1 becomes the 电子券 label, 0 becomes the 纸质券
            // label, and any other number becomes its plain string. Every other column is written
            // unchanged.
            object obj = null;
            switch (name)
            {
                //转换格式
                case "_type":
                    if ((int)value == 1)
                    {
                        obj = "电子券";
                    }
                    else if ((int)value == 0)
                    {
                        obj = "纸质券";
                    }
                    else
                    {
                        obj = Convert.ToString(value);
                    }
                    break;

                default:
                    obj = value;
                    break;
            }
            return obj;
        }
        /// <summary>
        /// 设置一个字典用来把列名筛选显示出来，必须加上，除非列名特别怪异
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, string> CreateDic()
        {
            // Keys are TUBreakfastVoucher member names and values are the column headers. The
            // _type key must match the case in DataTransformFunc for its labels to apply.
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("_valid_date", "有效日期");
            dict.Add("_roomNo", "房号");
            dict.Add("_roomPrice", "房价");
            dict.Add("_standardName", "入住标准");
            dict.Add("_state", "状态");
            dict.Add("_type", "类型");
            dict.Add("_num", "数量");
            dict.Add("_price", "价格");
            dict.Add("_summoney", "金额");
            dict.Add("_createTime", "发放时间");
            dict.Add("_creater_name", "发放人");
            dict.Add("_remark", "备注");
            return dict;
        }
        /// <summary>
        /// 设置数据源List类型
        /// </summary>
        /// <returns></returns>
        private List<TUBreakfastVoucher> CreateExportDataSoure()
        {
            List<TUBreakfastVoucher> ht = new List<TUBreakfastVoucher>();
            // Re-sends the query from the last BreakfastSearch with null paging instead of the
            // grid's page settings.
            var page = UserConnect.SearchBreakfastVoucherPage(tubreakfast, null);
            // Copies each returned row into a new list, which becomes the data handed to the
            // exporter.
            for (int i = 0; i < page.List.Count(); i++)
            {
                TUBreakfastVoucher save1 = new TUBreakfastVoucher();
                save1 = page.List[i];
                ht.Add(save1);
            }
            return ht;
        }

        private bool CanExecExport(object o)
        {
            return true;
        }
        #endregion
    }
}
