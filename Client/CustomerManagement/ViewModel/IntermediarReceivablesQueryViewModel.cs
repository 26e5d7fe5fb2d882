/*
 * Backs a screen that queries, pages and exports intermediary receivable records. The filter
 * selections are bound properties: cost-date preset, explicit begin and end dates, document type,
 * payment method and intermediary. Every command except export funnels into GetReceivablesModel,
 * which builds a THUnitAccount of criteria inside the load action given to AsyncLoadData, sends it
 * with a PageUtil to HotelConnect.SearchMediAccountByMediNamePage, and publishes the page as
 * ReceivablesModel. The constructor fills the option lists, selects 全部 in each, loads the
 * intermediary list and issues a first query. Export reruns the search with the criteria kept in
 * _thUnitAccout and writes an Excel file through the NPOI exporter.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Common;
using Common.Event;
using Model;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using Microsoft.Practices.Prism.Commands;

#endregion

namespace CustomerManagement.ViewModel
{
    /// <summary>
    ///     中介收款查询
    /// </summary>
    public class IntermediarReceivablesQueryViewModel : Common.ViewModelBase.BaseViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the criteria built by the latest GetReceivablesModel run that got past the call
        /// counter. CreateExportDataSoure searches with this same object, so an export follows the
        /// last query rather than any selection changed since then. It stays null until a query
        /// passes the counter.
        /// </summary>
        private THUnitAccount _thUnitAccout;
        #region property

        /// <summary>
        /// Counts the calls GetReceivablesModel has skipped. The first three calls only increment
        /// it and return without searching. The constructor's initial query is one of those three.
        /// </summary>
        private int i;
        private ObservableCollection<string> _costDateList = new ObservableCollection<string>();

        /// <summary>
        ///     消费时间选择
        /// </summary>
        private string _selectedCostDate;

        /// <summary>
        ///     消费时间选中项
        /// </summary>
        public string SelectedCostDate
        {
            get { return _selectedCostDate; }
            set
            {
                _selectedCostDate = value;
                RaisePropertyChanged("SelectedCostDate");
            }
        }

        public ObservableCollection<string> CostDateList
        {
            get { return _costDateList; }
            set
            {
                _costDateList = value;
                RaisePropertyChanged("CostDateList");
            }
        }

        private ObservableCollection<string> _receivablesTypeList = new ObservableCollection<string>();

        /// <summary>
        ///     单据类型选中项
        /// </summary>
        private string _selectedReceivablesType;

        /// <summary>
        ///     单据类型选择改变
        /// </summary>
        public string SelectedReceivablesType
        {
            get { return _selectedReceivablesType; }
            // Replaces the payment method options for the chosen document type and resets the
            // selection to 全部 before storing the new type. This keeps a method missing from the
            // new list, such as 会员卡 after switching to 预收款, from staying selected. 全部 and 结算 get
            // the same ten options. Any other value keeps the current list and selection.
            set
            {
                switch (value)
                {
                    case "全部":
                        PaymentTypeList = new ObservableCollection<string>
                        {
                            "全部",
                            "现金",
                            "银行卡",
                            "会员卡",
                            "支票",
                            "预收款",
                            "佣金",
                            "支付宝",
                            "微信",
                            "自定义"
                        };
                        SelectedPaymentType = "全部";
                        break;
                    case "结算":
                        PaymentTypeList = new ObservableCollection<string>
                        {
                            "全部",
                            "现金",
                            "银行卡",
                            "会员卡",
                            "支票",
                            "预收款",
                            "佣金",
                            "支付宝",
                            "微信",
                            "自定义"
                        };
                        SelectedPaymentType = "全部";
                        break;
                    case "预收款":
                        PaymentTypeList = new ObservableCollection<string> { "全部", "现金", "银行卡", "支票", "支付宝", "微信" };
                        SelectedPaymentType = "全部";
                        break;
                }
                _selectedReceivablesType = value;
                RaisePropertyChanged("SelectedReceivablesType");
            }
        }

        /// <summary>
        ///     单据类型集合
        /// </summary>
        public ObservableCollection<string> ReceivablesTypeList
        {
            get { return _receivablesTypeList; }
            set
            {
                _receivablesTypeList = value;
                RaisePropertyChanged("ReceivablesTypeList");
            }
        }

        private string _SelectedPaymentType;

        /// <summary>
        ///     支付方式选中项
        /// </summary>
        public string SelectedPaymentType
        {
            get { return _SelectedPaymentType; }
            set
            {
                _SelectedPaymentType = value;
                RaisePropertyChanged("SelectedPaymentType");
            }
        }

        private ObservableCollection<string> _PaymentTypeList;

        /// <summary>
        ///     支付方式集合
        /// </summary>
        public ObservableCollection<string> PaymentTypeList
        {
            get { return _PaymentTypeList; }
            set
            {
                _PaymentTypeList = value;
                RaisePropertyChanged("PaymentTypeList");
            }
        }

        private string _selectedPaymentType_Settlement;

        /// <summary>
        ///     "结算"支付方式选中项
        /// </summary>
        public string SelectedPaymentType_Settlement
        {
            get { return _selectedPaymentType_Settlement; }
            set
            {
                _selectedPaymentType_Settlement = value;
                RaisePropertyChanged("SelectedPaymentType_Settlement");
            }
        }

        private ObservableCollection<string> _paymentType_SettlementList;

        /// <summary>
        ///    "结算"支付方式集合
        /// </summary>
        public ObservableCollection<string> PaymentType_SettlementList
        {
            get { return _paymentType_SettlementList; }
            set
            {
                _paymentType_SettlementList = value;
                RaisePropertyChanged("PaymentType_SettlementList");
            }
        }

        private string _selectedPaymentType_BeforeHand;
        /// <summary>
        ///     "预售款"支付方式选中项
        /// </summary>
        public string SelectedPaymentType_BeforeHand
        {
            get { return _selectedPaymentType_BeforeHand; }
            set { _selectedPaymentType_BeforeHand = value;
            RaisePropertyChanged("SelectedPaymentType_BeforeHand"); }
        }
        private ObservableCollection<string>  _PaymentType_BeforeHand = new ObservableCollection<string>();

        /// <summary>
        ///     "预售款"支付方式集合
        /// </summary>
        public ObservableCollection<string> PaymentType_BeforeHandList
        {
            get { return _PaymentType_BeforeHand; }
            set { _PaymentType_BeforeHand = value;
            RaisePropertyChanged("PaymentType_BeforeHandList"); }
        }

        /// <summary>
        /// When either date is non-null, GetReceivablesModel uses the explicit range and ignores
        /// SelectedCostDate.
        /// </summary>
        private DateTime? _beginDate = null;

        /// <summary>
        ///     开始时间
        /// </summary>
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
        /// Chosen as a calendar day. The query adds one day to it so that the whole end day is
        /// included.
        /// </summary>
        private DateTime? _endDate = null;

        /// <summary>
        ///     结束时间
        /// </summary>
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
        /// Filled once in Init by adding items to this same instance. CustomCode2Name resolves
        /// codes against it.
        /// </summary>
        private ObservableCollection<TUMedi> _billIntermediaryList = new ObservableCollection<TUMedi>();

        /// <summary>
        ///     账户--中介列表
        /// </summary>
        public ObservableCollection<TUMedi> BillIntermediaryList
        {
            get { return _billIntermediaryList; }
            set
            {
                _billIntermediaryList = value;
                RaisePropertyChanged("BillIntermediaryList");
            }
        }

        /// <summary>
        /// Null means no intermediary filter. GetReceivablesModel then sends a null _custom_acc.
        /// </summary>
        private TUMedi _billIntermediaryCondition;

        /// <summary>
        ///     账户中介选中项
        /// </summary>
        public TUMedi BillIntermediaryCondition
        {
            get { return _billIntermediaryCondition; }
            set
            {
                _billIntermediaryCondition = value;
                RaisePropertyChanged("BillIntermediaryCondition");
            }
        }

        /// <summary>
        /// Replaced wholesale by each query that reaches the search. The setter raises the change
        /// notification so the bound grid and pager refresh.
        /// </summary>
        private DataPage<THUnitAccount> _receivablesModel = new DataPage<THUnitAccount>();

        /// <summary>
        ///    收款情况Model
        /// </summary>
        public DataPage<THUnitAccount> ReceivablesModel
        {
            get { return _receivablesModel; }
            set
            {
                _receivablesModel = value;
                RaisePropertyChanged("ReceivablesModel");
            }
        }

        #endregion

        #region ctor

        public IntermediarReceivablesQueryViewModel()
        {
            Init();
        }

        #endregion

        #region func

        /// <summary>
        /// Order matters here. The SelectedReceivablesType setter already fills PaymentTypeList and
        /// sets SelectedPaymentType, and the explicit assignments that follow replace them with an
        /// identical ten-item list and the same 全部 selection.
        /// </summary>
        private void Init()
        {
            //消费时间
            CostDateList = new ObservableCollection<string>
            {
                "全部",
                "今日",
                "昨天",
                "上周",
                "本周",
                "上月",
                "本月"
            };
            SelectedCostDate = "全部";
            //单据类型集合
            ReceivablesTypeList = new ObservableCollection<string> { "全部", "结算", "预收款" };
            SelectedReceivablesType = "全部";
            //支付方式集合
            PaymentTypeList = new ObservableCollection<string>
            {
                "全部",
                "现金",
                "银行卡",
                "会员卡",
                "支票",
                "预收款",
                "佣金",
                "支付宝",
                "微信",
                "自定义"
            };
            SelectedPaymentType = "全部";
            //账户--中介绍集合
            UserConnect.SearchUMedi(new TUMedi()).Distinct().ToList().ForEach(item =>
            {
                // Adds items to the existing collection instead of assigning a new one, so
                // bindings keep the same instance. Items come from searching with an empty TUMedi,
                // and Distinct removes duplicates using TUMedi's own equality.
                BillIntermediaryList.Add(item);
            });
            //初始化查询账单消费记录
            GetReceivablesModel(new PageUtil { _pageIndex = Constants.PageIndex, _pagesize = Constants.Pagesize });
        }

        /// <summary>
        ///    查询中介收款情况
        /// </summary>
        private void GetReceivablesModel(PageUtil pageUtil)
        {
            // While fewer than three calls have been skipped, the call only counts itself and
            // returns. IsBusy is not touched and ReceivablesModel keeps its current page.
            if (i < 3)
            {
                i++;
                return;
            }

            // Set before the load starts. The second action passed to LoadData clears it again.
            IsBusy = true;
            var async = new AsyncLoadData();
            async.LoadData(() =>
            {
                // A fresh criteria object on each run keeps fields set by an earlier query, for
                // example _receivables_type, from leaking into this one.
                _thUnitAccout = new THUnitAccount();
                _thUnitAccout._custom_type = 1;//中介类型为1
                // The hotel code is copied only when the current user has a non-empty one;
                // otherwise that criterion is left unset.
                if (!string.IsNullOrEmpty(User.GetUser()._hotel_code))
                {
                    _thUnitAccout._hotel_code = User.GetUser()._hotel_code;
                }
                DateTime? beginTime, endTime;
                beginTime = BeginDate != null ? Convert.ToDateTime(BeginDate) : (DateTime?) null;
                // The end bound is pushed one day later and acts as an exclusive limit. An EndDate
                // at midnight of day D yields a limit at midnight of D+1, which covers all of D.
                endTime = EndDate != null ? Convert.ToDateTime(EndDate).AddDays(1) : (DateTime?) null;
                if (beginTime != null && endTime != null)
                {
                    // Equal bounds are rejected as well. Because endTime already has a day added,
                    // choosing the same day for both dates still passes: begin is D and end is
                    // D+1.
                    if (endTime.Value.CompareTo(beginTime) <= 0)
                    {
                        CustomShowMessage.ShowMessage(this, new EventHandlerArgs {Message = "消费结束时间不能小于开始时间"});
                        // Leaves the load action before the search, so ReceivablesModel keeps the
                        // previous page.
                        return;
                    }
                }

                // One date alone is enough to use the explicit range. The other bound is then sent
                // as null.
                if (beginTime!=null||endTime!=null)
                {
                    _thUnitAccout._time_begin = beginTime;
                    _thUnitAccout._time_end = endTime;
                }
                else
                {
                    //消费时间
                    switch (SelectedCostDate)
                    {
                        // 全部 sets no time bounds at all.
                        case "全部":
                            break;
                        // Runs from midnight yesterday to midnight today, with the end exclusive.
                        case "昨天":
                            _thUnitAccout._time_begin = DateTime.Now.Date.AddDays(-1);
                            _thUnitAccout._time_end = DateTime.Now.Date;
                            break;
                        case "今日":
                            _thUnitAccout._time_begin = DateTime.Now.Date;
                            _thUnitAccout._time_end = DateTime.Now.Date.AddDays(1);
                            break;
                        // Weeks start on Sunday, because DayOfWeek.Sunday is 0. On a Wednesday (3)
                        // the range runs from 10 days back to 3 days back, that is from last
                        // Sunday to this Sunday, with the end exclusive.
                        case "上周":
                            _thUnitAccout._time_begin = DateTime.Now.Date.AddDays(-7 - (int)DateTime.Now.DayOfWeek);
                            _thUnitAccout._time_end = DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek);
                            break;
                        // On a Wednesday (3) the range runs from 3 days back (Sunday) to 4 days
                        // ahead (next Sunday), so the remaining days of the week are included.
                        case "本周":
                            _thUnitAccout._time_begin = DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek);
                            _thUnitAccout._time_end = DateTime.Now.Date.AddDays(7 - (int)DateTime.Now.DayOfWeek);
                            break;
                        case "上月":
                            // Formatting with a literal day 01 and converting back gives midnight
                            // on the first of the month. The range runs from the first of last
                            // month to the first of this month.
                            _thUnitAccout._time_begin = Convert.ToDateTime((DateTime.Now).AddMonths(-1).ToString("yyyy-MM-01"));
                            _thUnitAccout._time_end = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-01"));
                            break;
                        case "本月":
                            // Runs from the first of this month up to the end of today, not to the
                            // end of the month.
                            _thUnitAccout._time_begin = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-01"));
                            _thUnitAccout._time_end = DateTime.Now.Date.AddDays(1);
                            break;
                    }
                }
                //单据类型、以及支持方式
                switch (SelectedReceivablesType)
                {
                    // Under 全部, cash, bank card and cheque set both _receivables_type and
                    // _payment_type. The other methods set only _payment_type and leave
                    // _receivables_type as the new object has it.
                    case "全部":
                        switch (SelectedPaymentType)
                        {
                            case "全部":
                                _thUnitAccout._receivables_type = "全部";
                                _thUnitAccout._payment_type = "全部";
                                break;
                            case "现金":
                                _thUnitAccout._receivables_type = "现金";
                                _thUnitAccout._payment_type = "现金";
                                break;
                            case "银行卡":
                                _thUnitAccout._receivables_type = "银行卡";
                                _thUnitAccout._payment_type = "银行卡";
                                break;
                            case "会员卡":
                                _thUnitAccout._payment_type = "会员卡";
                                break;
                            case "支票":
                                _thUnitAccout._receivables_type = "支票";
                                _thUnitAccout._payment_type = "支票";
                                break;
                            case "预收款":
                                _thUnitAccout._payment_type = "预收款";
                                break;
                            case "佣金":
                                _thUnitAccout._payment_type = "佣金";
                                break;
                            case "微信":
                                _thUnitAccout._payment_type = "微信";
                                break;
                            case "支付宝":
                                _thUnitAccout._payment_type = "支付宝";
                                break;
                            case "自定义":
                                _thUnitAccout._payment_type = "自定义";
                                break;
                        }
                        break;
                    // Under 结算, 全部, cash, bank card and cheque get a 结算 prefix. The other methods
                    // pass through unchanged, as in the 全部 branch, and _receivables_type is never
                    // set here.
                    case "结算":
                        switch (SelectedPaymentType)
                        {
                            case "全部":
                                _thUnitAccout._payment_type = "结算全部";
                                break;
                            case "现金":
                                _thUnitAccout._payment_type = "结算现金";
                                break;
                            case "银行卡":
                                _thUnitAccout._payment_type = "结算银行卡";
                                break;
                            case "支票":
                                _thUnitAccout._payment_type = "结算支票";
                                break;
                            case "会员卡":
                                _thUnitAccout._payment_type = "会员卡";
                                break;
                            case "预收款":
                                _thUnitAccout._payment_type = "预收款";
                                break;
                            case "佣金":
                                _thUnitAccout._payment_type = "佣金";
                                break;
                            case "微信":
                                _thUnitAccout._payment_type = "微信";
                                break;
                            case "支付宝":
                                _thUnitAccout._payment_type = "支付宝";
                                break;
                            case "自定义":
                                _thUnitAccout._payment_type = "自定义";
                                break;
                        }
                        break;
                    // Under 预收款, each listed option sends _payment_type 预收款全部 and puts the chosen
                    // method into _receivables_type instead. A value not listed here, such as 会员卡,
                    // leaves both fields unset.
                    case "预收款":
                        switch (SelectedPaymentType)
                        {
                            case "全部":
                                _thUnitAccout._receivables_type = "全部";
                                _thUnitAccout._payment_type = "预收款全部";
                                break;
                            case "现金":
                                _thUnitAccout._receivables_type = "现金";
                                _thUnitAccout._payment_type = "预收款全部";
                                break;
                            case "银行卡":
                                _thUnitAccout._receivables_type = "银行卡";
                                _thUnitAccout._payment_type = "预收款全部";
                                break;
                            case "支票":
                                _thUnitAccout._receivables_type = "支票";
                                _thUnitAccout._payment_type = "预收款全部";
                                break;
                            case "支付宝":
                                _thUnitAccout._receivables_type = "支付宝";
                                _thUnitAccout._payment_type = "预收款全部";
                                break;
                            case "微信":
                                _thUnitAccout._receivables_type = "微信";
                                _thUnitAccout._payment_type = "预收款全部";
                                break;
                        }
                        break;
                }
                //账户中介
                _thUnitAccout._custom_acc = BillIntermediaryCondition == null
                    ? null
                    : BillIntermediaryCondition._medi_code;
                // A synchronous call inside the load action. Its returned page replaces
                // ReceivablesModel. The previous two lines turn a null BillIntermediaryCondition
                // into a null _custom_acc, otherwise they send the selected _medi_code.
                ReceivablesModel = HotelConnect.SearchMediAccountByMediNamePage(_thUnitAccout, pageUtil);
            }, () => { IsBusy = false; });
        }

        /// <summary>
        ///    中介编码转名称
        /// </summary>
        private string CustomCode2Name(string code)
        {
            // Returns the name of the first intermediary whose code equals the given one by
            // ordinal string comparison. Returns an empty string when there is no match.
            var medi = BillIntermediaryList.FirstOrDefault(bi => bi._medi_code.Equals(code));
            if (medi != null)
            {
                return medi._medi_name;
            }
            return string.Empty;
        }

        #endregion

        #region command Handle

        #region 消费时间选择Command

        public DelegateCommand<object> SelectedCostDateCommand
        {
            // The getter builds a new DelegateCommand on every read. Its can-execute handler
            // always returns true, so the command is never disabled. The other command properties
            // below follow the same pattern.
            get { return new DelegateCommand<object>(ExecSelectedCostDate, CanExecSelectedCostDate); }
        }

        private void ExecSelectedCostDate(object o)
        {
            // Clearing both dates is what lets the chosen preset take effect, because any set date
            // overrides SelectedCostDate.
            BeginDate = null;
            EndDate = null;
            GetReceivablesModel(new PageUtil { _pageIndex = Constants.PageIndex, _pagesize = Constants.Pagesize });
        }

        private bool CanExecSelectedCostDate(object o)
        {
            return true;
        }

        #endregion

        #region 单据类型选择Command

        public DelegateCommand<object> SelectedReceivablesTypeCommand
        {
            get { return new DelegateCommand<object>(ExecSelectedReceivablesType, CanExecSelectedReceivablesType); }
        }

        private void ExecSelectedReceivablesType(object o)
        {
            // Requeries from Constants.PageIndex rather than from the current page.
            // SelectedReceivablesType has already replaced the payment list and reset its
            // selection by the time this runs.
            GetReceivablesModel(new PageUtil { _pageIndex = Constants.PageIndex, _pagesize = Constants.Pagesize });
        }

        private bool CanExecSelectedReceivablesType(object o)
        {
            return true;
        }

        #endregion

        #region "结算"支付方式选择Command

        public DelegateCommand<object> SelectedPaymentType_SettlementCommand
        {
            get { return new DelegateCommand<object>(ExecSelectedPaymentType_Settlement, CanExecSelectedPaymentType_Settlement); }
        }

        private void ExecSelectedPaymentType_Settlement(object o)
        {
            // The settlement and advance-payment selections are not read by GetReceivablesModel;
            // the requery uses SelectedReceivablesType and SelectedPaymentType.
            GetReceivablesModel(new PageUtil { _pageIndex = Constants.PageIndex, _pagesize = Constants.Pagesize });
        }

        private bool CanExecSelectedPaymentType_Settlement(object o)
        {
            return true;
        }

        #endregion

        #region "预售款"支付方式选择Command
        public DelegateCommand<object> SelectedPaymentType_BeforeHandCommand
        {
            get { return new DelegateCommand<object>(ExecSelectedPaymentType_BeforeHand, CanExecSelectedPaymentType_BeforeHand); }
        }

        private bool CanExecSelectedPaymentType_BeforeHand(object o)
        {
            return true;
        }

        private void ExecSelectedPaymentType_BeforeHand(object o)
        {
            GetReceivablesModel(new PageUtil { _pageIndex = Constants.PageIndex, _pagesize = Constants.Pagesize });
        }
        #endregion

        #region "支付方式"支付方式选择Command
       public DelegateCommand<object> SelectedPaymentTypeCommand
        {
            get { return new DelegateCommand<object>(ExecSelectedPaymentType, CanExecSelectedPaymentType); }
        }

        private void ExecSelectedPaymentType(object o)
        {
            // Requeries from Constants.PageIndex with the current filters.
            GetReceivablesModel(new PageUtil { _pageIndex = Constants.PageIndex, _pagesize = Constants.Pagesize });
        }

        private bool CanExecSelectedPaymentType(object o)
        {
            return true;
        }
        #endregion

        #region 查询Command

        public DelegateCommand QueryCommand
        {
            get { return new DelegateCommand(ExecQuery, CanExecQuery); }
        }

        private void ExecQuery()
        {
            // Uses whatever filters are currently set, including any explicit dates, which
            // override the preset.
            GetReceivablesModel(new PageUtil { _pageIndex = Constants.PageIndex, _pagesize = Constants.Pagesize });
        }

        private bool CanExecQuery()
        {
            return true;
        }

        #endregion

        #region 分页改变Command

        public DelegateCommand<object> PageChangedCommand
        {
            get { return new DelegateCommand<object>(ExecPageChanged, CanExecPageChanged); }
        }

        private void ExecPageChanged(object o)
        {
            // The parameter must be a boxed int. Any other type, or null, makes the unboxing cast
            // throw InvalidCastException.
            var index = (int) o;
            // Only the page index changes. The filters are rebuilt from the current selections, so
            // editing a filter and then paging applies the edited filter.
            GetReceivablesModel(new PageUtil { _pageIndex = index, _pagesize = Constants.Pagesize });
        }

        private bool CanExecPageChanged(object o)
        {
            return true;
        }

        #endregion

        #region 导出Command

        public DelegateCommand<object> ExportCommand
        {
            get { return new DelegateCommand<object>(ExecExport, CanExecExport); }
        }

        private bool CanExecExport(object o)
        {
            return true;
        }

        private void ExecExport(object o)
        {
            ExportData();
        }

        private void ExportData()
        {
            var export = new Common.Utils.ExportToExcelByNPOI<THUnitAccount, List<THUnitAccount>>();
            // When SetSavePath returns false, nothing is queried or written.
            bool flag = export.SetSavePath("中介收款查询");
            if (flag)
            {
                // The data source and the column map are both assigned before GenerateExcel, which
                // receives DataTransformFunc to format each cell value.
                export.dataToExport = CreateExportDataSoure();
                export.customExportData = CreateDic();
                export.GenerateExcel(DataTransformFunc);
            }
        }

        private object DataTransformFunc(string name,object value)
        {
            object objectValue = null;
            switch (name)
            {
                case "_uMedRakeBack._is_settle":
                    // Unboxing needs the value to be a boxed short; a boxed int would throw
                    // InvalidCastException. A value of 1 is shown as 已审核, and any other value as
                    // 未审核.
                    if (((short)value) == 1)
                    {
                        objectValue = "已审核";
                    }
                    else
                    {
                        objectValue = "未审核";
                    }
                    break;
                default:
                    // Every other column is exported as the raw value.
                    objectValue = value;
                    break;
            }
            return objectValue;
        }

        private Dictionary<string, string> CreateDic()
        {
            // Keys name the record fields to export and values are the column headers written to
            // the sheet.
            return new Dictionary<string, string>
                       {
                           {"_time", "收款时间"},
                           {"_source", "中介名称"},
                           {"_business_detail", "收款类型"},
                           {"@_business_detail", "支付方式"},
                           {"_money", "金额"},
                           {"_remark", "备注"},
                           {"_creater", "操作员"}
                       };
        }

        private List<THUnitAccount> CreateExportDataSoure()
        {
            // Reuses the criteria from the last query and passes no PageUtil. The result's List is
            // copied into a new List for the exporter.
            var model = HotelConnect.SearchMediAccountByMediNamePage(_thUnitAccout, null);
            return model.List.ToList();
        }
        #endregion
        #endregion
    }
}
