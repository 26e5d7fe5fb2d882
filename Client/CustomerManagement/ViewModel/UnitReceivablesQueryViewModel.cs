/*
 * Backs a unit receivables query screen. The user picks a consumption-date preset or explicit
 * dates, a receivables type and a payment type, and GetReceivablesModel turns those picks into a
 * THUnitAccount filter, fetches one page through HotelConnect and fills in each row's hotel name.
 * The selection commands and QueryCommand rerun the query from the first page, PageChangedCommand
 * reruns it for a chosen page, and picking or clearing a hotel resets every filter through Init.
 * The filter built by the last query stays in _thUnitAccout, and the export path reuses it without
 * paging to write all matching rows to an Excel file.
 */
using Common.Utils;
using Model.HotelService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Common.ViewModelBase;
using Common;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using Common.Event;
using Microsoft.Practices.Prism.Commands;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;

namespace CustomerManagement.ViewModel
{
    public class UnitReceivablesQueryViewModel : BaseViewModel
    {
        /// <summary>
        /// Filter built by the most recent GetReceivablesModel run. CreateExportDataSoure reuses it
        /// as it stands, so an export follows the filters of the last query rather than selections
        /// changed since then.
        /// </summary>
        THUnitAccount _thUnitAccout;
        private ObservableCollection<string> _costDateList = new ObservableCollection<string>();
        private string _selectedCostDate;
        private string _UnitName;
        private ObservableCollection<string> _receivablesTypeList = new ObservableCollection<string>();
        private string _selectedReceivablesType;
        private string _SelectedPaymentType;
        private ObservableCollection<string> _PaymentTypeList;
        private string _selectedPaymentType_Settlement;
        private ObservableCollection<string> _paymentType_SettlementList;
        private string _selectedPaymentType_BeforeHand;
        private ObservableCollection<string> _PaymentType_BeforeHand = new ObservableCollection<string>();
        /// <summary>
        /// Explicit date range. When either date is set, it overrides the SelectedCostDate preset
        /// in GetReceivablesModel. ExecSelectedCostDate clears both so a preset can take effect
        /// again.
        /// </summary>
        private DateTime? _beginDate = null;
        private DateTime? _endDate = null;
        private string _HotelCode;
        private string _HotelName;
        private ObservableCollection<TUProtocolUnit> _billUnitList = new ObservableCollection<TUProtocolUnit>();
        private TUProtocolUnit _billUnitCondition;
        private DataPage<THUnitAccount> _receivablesModel = new DataPage<THUnitAccount>();
        public UnitReceivablesQueryViewModel()
        {
            Init();
        }

        #region Mehods
        /// <summary>
        /// Resets the three selections to "全部" and loads the first page. Runs from the constructor
        /// and again from the HotelName setter, so any hotel change also discards the current
        /// filters.
        /// </summary>
        void Init()
        { 
            //消费日期
            CostDateList = new ObservableCollection<string>() { "全部", "今日", "昨天", "上周", "本周", "上月", "本月" };
            SelectedCostDate = "全部";
            //收款类型
            ReceivablesTypeList = new ObservableCollection<string>() { "全部", "结算", "预收款" };
            // Assigning this property also rebuilds PaymentTypeList and sets SelectedPaymentType
            // through its setter. The next two lines then set both again to the same full list and
            // "全部".
            SelectedReceivablesType = "全部";
            //支付方式
            PaymentTypeList = new ObservableCollection<string>() { "全部", "现金", "银行卡", "支票", "预收款", "会员卡", "支付宝", "微信", "自定义" };
            SelectedPaymentType = "全部";
            GetReceivablesModel(new PageUtil() { _pageIndex = Constants.PageIndex, _pagesize = Constants.Pagesize });
        }

        /// <summary>
        /// Only resets the selections and does not query. BeginDate, EndDate, UnitName and the
        /// hotel are left as they are, and the grid keeps its current page until a command runs a
        /// query.
        /// </summary>
        public void Refresh()
        {
            SelectedCostDate = "全部";
            SelectedReceivablesType = "全部";
            SelectedPaymentType = "全部";
        }
        /// <summary>
        /// 获取收款
        /// </summary>
        /// <param name="pageUtil"></param>
        private void GetReceivablesModel(PageUtil pageUtil)
        {

            // IsBusy is raised before the load starts. It is cleared only in the completion
            // callback passed as the second argument to LoadData.
            IsBusy = true;
            AsyncLoadData dataOpt = new AsyncLoadData();
            dataOpt.LoadData(() =>
            {
                _thUnitAccout = new THUnitAccount();
                _thUnitAccout._custom_type = (short)DEFINEACCOUNT.CUSTOM_RECEIVABLE;      //类型(5：收款  ；4:收款解佣)
                // An account with no hotel code of its own takes the code picked through
                // SelectHotelCommand, which is null when no hotel is chosen. An account bound to a
                // hotel always queries its own code and ignores the picker.
                if (string.IsNullOrEmpty(User.GetUser()._hotel_code))//酒店总管理账号
                {
                    _thUnitAccout._hotel_code = HotelCode;
                }else
                {
                    _thUnitAccout._hotel_code = User.GetUser()._hotel_code;
                }

                DateTime? begindate,enddate;
                begindate= this.BeginDate != null ? Convert.ToDateTime(BeginDate) : (DateTime?)null;
                // One day is added to the picked end date so the whole end day falls inside the
                // range. For example, picking the same day for both gives begin = that day and end
                // = the next day, which passes the check below.
                enddate= this.EndDate != null ? Convert.ToDateTime(EndDate).AddDays(1) : (DateTime?)null;
                // Rejects a range whose adjusted end is not after its begin, for instance an end
                // date earlier than the begin date. The method returns before any query, so
                // ReceivablesModel keeps its previous rows.
                if (begindate!=null&& enddate!=null&& enddate.Value.CompareTo(begindate) <= 0)
                {
                    CustomShowMessage.ShowMessage(this, new EventHandlerArgs() { Message = "消费结束时间不能小于开始时间" });                    
                    return;
                }
                // If only one date is set, the other bound is stored as null and the date preset
                // is ignored entirely.
                if(begindate!=null||enddate!=null)
                {
                    _thUnitAccout._time_begin = begindate;
                    _thUnitAccout._time_end = enddate;
                }else
                {
                    switch (SelectedCostDate)
                    {
                        case "全部":
                            break;
                        // Preset ranges run from a midnight begin to an end that the list below
                        // treats as the next boundary. Yesterday's range, for example, runs from
                        // yesterday 00:00 to today 00:00.
                        case "昨天":   //结束时间大于开始时间，
                            _thUnitAccout._time_begin = DateTime.Now.Date.AddDays(-1);
                            _thUnitAccout._time_end = DateTime.Now.Date;
                            break;
                        case "今日":    //结束时间大于开始时间，
                            _thUnitAccout._time_begin = DateTime.Now.Date;
                            _thUnitAccout._time_end = DateTime.Now.Date.AddDays(1);
                            break;
                        case "上周":    //结束时间大于开始时间，
                            // DayOfWeek counts Sunday as 0, so weeks here run Sunday to Sunday. On
                            // a Wednesday (3), begin is today minus 10 days (the previous week's
                            // Sunday) and end is today minus 3 days (this week's Sunday).
                            _thUnitAccout._time_begin = DateTime.Now.Date.AddDays(-7 - (int)DateTime.Now.DayOfWeek);
                            _thUnitAccout._time_end = DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek);
                            break;
                        case "本周":   //结束时间大于开始时间，
                            // On a Wednesday, begin is today minus 3 days (this Sunday) and end is
                            // today plus 4 days (next Sunday). On a Sunday, begin is today and end
                            // is seven days later.
                            _thUnitAccout._time_begin = DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek);
                            _thUnitAccout._time_end = DateTime.Now.Date.AddDays(7 - (int)DateTime.Now.DayOfWeek);
                            break;
                        case "上月":   //结束时间大于开始时间，
                            // Formatting a date as "yyyy-MM-01" and parsing it back gives midnight
                            // on the first of that month. If today is the 15th, the range runs
                            // from the 1st of the previous month to the 1st of this month.
                            _thUnitAccout._time_begin = Convert.ToDateTime(DateTime.Now.AddMonths(-1).ToString("yyyy-MM-01"));
                            _thUnitAccout._time_end = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-01"));
                            break;
                        case "本月":  //结束时间大于开始时间，
                            _thUnitAccout._time_begin = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-01"));
                            // Unlike the other presets, this month's range ends at tomorrow
                            // midnight, not at the first of next month.
                            _thUnitAccout._time_end = DateTime.Now.Date.AddDays(1);
                            break;
                    }
                }
               
                // Maps the two selections onto the filter's _receivables_type and _payment_type.
                // Any combination not listed leaves both fields as a new THUnitAccount has them.
                switch (SelectedReceivablesType)            //收款类型
                {
                    case "全部":
                        // Under "全部", cash, bank card and cheque set both fields to the same
                        // value. The other payment types set only _payment_type.
                        switch(SelectedPaymentType)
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
                            case "支票":
                                _thUnitAccout._receivables_type = "支票";
                                _thUnitAccout._payment_type = "支票";
                                break;
                            // From here on, _receivables_type is not assigned in this branch.
                            case "会员卡":
                                _thUnitAccout._payment_type = "会员卡";
                                break;
                            case "预收款":
                                _thUnitAccout._payment_type = "预收款";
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
                    case "结算":
                        // For settlement, "全部", cash, bank card and cheque are sent with a "结算"
                        // prefix, for example "结算现金". The remaining types are sent unprefixed and
                        // _receivables_type is not set.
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
                    case "预收款":
                        // For advance receipts, _payment_type is always "预收款全部" and the chosen
                        // payment method goes into _receivables_type instead. The setter limits
                        // the list to six entries here, so no other values reach this switch.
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
                _thUnitAccout._name = UnitName;
                // Fetches only the page described by pageUtil. ExecPageChanged passes the
                // requested page index, and every other caller passes Constants.PageIndex.
                ReceivablesModel = HotelConnect.SearchHUnitAccountByNamePage(_thUnitAccout, pageUtil);

                // Loads the full hotel list once per query to resolve names. The result rows are
                // then matched to it by hotel code.
                ObservableCollection<THHotel> list = HotelConnect.SearchHHotelList(new THHotel());
                foreach (var item in ReceivablesModel.List)
                {
                    // FirstOrDefault leaves _hotel_name null when a row's hotel code has no match
                    // in the list.
                    item._hotel_name = list.Where(X => X._hotel_code == item._hotel_code).Select(X => X._name).FirstOrDefault();
                }
            }, () =>
            {
                IsBusy = false;
            });
        }
        #endregion

        #region Accessors
        //消费日期列表
        public string SelectedCostDate
        {
            get
            {
                return _selectedCostDate;
            }
            set
            {
                _selectedCostDate = value;
                RaisePropertyChanged("SelectedCostDate");
            }
        }
        //单位名称
        public string UnitName
        {
            get
            {
                return _UnitName;
            }
            set
            {
                _UnitName = value;
                RaisePropertyChanged("UnitName");
            }
        }
        public ObservableCollection<string> CostDateList
        {
            get
            {
                return _costDateList;
            }
            set
            {
                _costDateList = value;
                RaisePropertyChanged("CostDateList");
            }
        }
        public string SelectedReceivablesType
        {
            get
            {
                return _selectedReceivablesType;
            }
            set
            {
                // Choosing a receivables type replaces PaymentTypeList and resets
                // SelectedPaymentType to "全部". This keeps the payment pick within the values that
                // GetReceivablesModel's inner switch handles for that type.
                switch(value)
                {
                    case "全部":
                        //支付方式
                        PaymentTypeList = new ObservableCollection<string>() { "全部", "现金", "银行卡", "支票", "预收款", "会员卡", "支付宝", "微信", "自定义" };
                        SelectedPaymentType = "全部";
                        break;
                    case "结算":
                        //支付方式
                        PaymentTypeList = new ObservableCollection<string>() { "全部", "现金", "银行卡", "支票", "预收款", "会员卡", "支付宝", "微信", "自定义" };
                        SelectedPaymentType = "全部";
                        break;
                    case "预收款":
                        //支付方式
                        PaymentTypeList = new ObservableCollection<string>() { "全部", "现金", "银行卡", "支票", "支付宝", "微信" };
                        SelectedPaymentType = "全部";
                        break;
                      
                }
                // A value outside the three known types is stored without touching PaymentTypeList
                // or SelectedPaymentType.
                _selectedReceivablesType = value;
                RaisePropertyChanged("SelectedReceivablesType");
            }
        }
        public ObservableCollection<string> ReceivablesTypeList
        {
            get
            {
                return _receivablesTypeList;
            }
            set
            {
                _receivablesTypeList = value;
                RaisePropertyChanged("ReceivablesTypeList");
            }
        }
        public string SelectedPaymentType
        {
            get
            {
                return _SelectedPaymentType;
            }
            set
            {
                _SelectedPaymentType = value;
                RaisePropertyChanged("SelectedPaymentType");
            }
        }
        public ObservableCollection<string> PaymentTypeList
        {
            get
            {
                return _PaymentTypeList;
            }
            set
            {
                _PaymentTypeList = value;
                RaisePropertyChanged("PaymentTypeList");
            }
        }
        public string SelectedPaymentType_Settlement
        {
            get
            {
                return _selectedPaymentType_Settlement;
            }
            set
            {
                _selectedPaymentType_Settlement = value;
                RaisePropertyChanged("SelectedPaymentType_Settlement");
            }
        }
        public ObservableCollection<string> PaymentType_SettlementList
        {
            get
            {
                return _paymentType_SettlementList;
            }
            set
            {
                _paymentType_SettlementList = value;
                RaisePropertyChanged("PaymentType_SettlementList");
            }
        }
        public string SelectedPaymentType_BeforeHand
        {
            get
            {
                return _selectedPaymentType_BeforeHand;
            }
            set
            {
                _selectedPaymentType_BeforeHand = value;
                RaisePropertyChanged("SelectedPaymentType_BeforeHand");
            }
        }
        public ObservableCollection<string> PaymentType_BeforeHandList
        {
            get
            {
                return _PaymentType_BeforeHand;
            }
            set
            {
                _PaymentType_BeforeHand = value;
                RaisePropertyChanged("PaymentType_BeforeHandList");
            }
        }
       
        public DateTime? BeginDate
        {
            get
            {

                return _beginDate;
            }
            set
            {
                _beginDate = value;
                RaisePropertyChanged("BeginDate");
            }
        }
        public DateTime? EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                _endDate = value;
                RaisePropertyChanged("EndDate");
            }
        }
        public string HotelCode
        {
            get
            {
                // Whenever HotelName is null, the getter wipes the stored code and returns null.
                // Clearing the name therefore clears the code seen by GetReceivablesModel.
                if (HotelName == null)
                {
                    _HotelCode = null;
                }
                return _HotelCode;
            }
            set
            {
                _HotelCode = value;
                RaisePropertyChanged("HotelCode");
            }
        }
        public string HotelName
        {
            get
            {
                return _HotelName;
            }
            set
            {
                _HotelName = value;
                RaisePropertyChanged("HotelName");
                // Setting the name re-runs Init, which resets all selections and queries again.
                // Callers must set HotelCode before HotelName so that the query uses the new code.
                Init();
            }
        }
        public ObservableCollection<TUProtocolUnit> BillUnitList
        {
            get
            {
                return _billUnitList;
            }
            set
            {
                _billUnitList = value;
                RaisePropertyChanged("BillIntermediaryList");
            }
        }
        public TUProtocolUnit BillUnitCondition
        {
            get
            {
                return _billUnitCondition;
            }
            set
            {
                _billUnitCondition = value;
                RaisePropertyChanged("BillIntermediaryCondition");
            }
        }
        public DataPage<THUnitAccount> ReceivablesModel
        {
            get
            {
                return _receivablesModel;
            }
            set
            {
                _receivablesModel = value;
                RaisePropertyChanged("ReceivablesModel");
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Every read of a command property builds a new command instance. This one is the Telerik
        /// DelegateCommand, while the others use the Prism type aliased at the top of the file.
        /// </summary>
        public Telerik.Windows.Controls.DelegateCommand HotelClearCommand
        {
            get
            {
                return new Telerik.Windows.Controls.DelegateCommand(ExecHotelClearCommand, CanExecHotelClearCommand);
            }
        }
        private bool CanExecHotelClearCommand(object obj)
        {
            return true;
        }
        private void ExecHotelClearCommand(object obj)
        {
            // Through the HotelName setter this triggers Init, and through the HotelCode getter it
            // nulls the code. The list reloads with no hotel filter.
            HotelName = null;
        }
        //消费日期   
        public DelegateCommand<object> SelectedCostDateCommand
        {
            get
            {
                return new DelegateCommand<object>(ExecSelectedCostDate, CanExecSelectedCostDate);
            }
        }
        private void ExecSelectedCostDate(object o)
        {
            // Explicit dates take priority over the preset in GetReceivablesModel. They are
            // cleared first so the newly selected preset actually applies.
            BeginDate = null;
            EndDate = null;
            GetReceivablesModel(new PageUtil() { _pageIndex = Constants.PageIndex, _pagesize = Constants.Pagesize });
        }
        private bool CanExecSelectedCostDate(object o)
        {
            return true;
        }
        //收款类型
        public DelegateCommand<object> SelectedReceivablesTypeCommand
        {
            get
            {
                return new DelegateCommand<object>(ExecSelectedReceivablesType, CanExecSelectedReceivablesType);
            }
        }
        private void ExecSelectedReceivablesType(object o)
        {
            // Re-queries from the first page. The payment type has already been reset to "全部" by
            // the SelectedReceivablesType setter.
            GetReceivablesModel(new PageUtil() { _pageIndex = Constants.PageIndex, _pagesize = Constants.Pagesize });
        }
        private bool CanExecSelectedReceivablesType(object o)
        {
            return true;
        }
        //支付方式结算
        public DelegateCommand<object> SelectedPaymentType_SettlementCommand
        {
            get
            {
                return new DelegateCommand<object>(ExecSelectedPaymentType_Settlement, CanExecSelectedPaymentType_Settlement);
            }
        }
        private void ExecSelectedPaymentType_Settlement(object o)
        {
            // Re-queries from the first page without reading SelectedPaymentType_Settlement.
            // GetReceivablesModel filters only on SelectedReceivablesType and SelectedPaymentType.
            GetReceivablesModel(new PageUtil() { _pageIndex = Constants.PageIndex, _pagesize = Constants.Pagesize });
        }
        private bool CanExecSelectedPaymentType_Settlement(object o)
        {
            return true;
        }
        //预收款
        public DelegateCommand<object> SelectedPaymentType_BeforeHandCommand
        {
            get
            {
                return new DelegateCommand<object>(ExecSelectedPaymentType_BeforeHand, CanExecSelectedPaymentType_BeforeHand);
            }
        }
        private void ExecSelectedPaymentType_BeforeHand(object o)
        {
            // Re-queries from the first page. As with the settlement command, the selected value
            // of SelectedPaymentType_BeforeHand plays no part in the filter.
            GetReceivablesModel(new PageUtil() { _pageIndex = Constants.PageIndex, _pagesize = Constants.Pagesize });
        }
        private bool CanExecSelectedPaymentType_BeforeHand(object o)
        {
            return true;
        }
        //支付方式
        public DelegateCommand<object> SelectedPaymentTypeCommand
        {
            get
            {
                return new DelegateCommand<object>(ExecSelectedPaymentType, CanExecSelectedPaymentType);
            }
        }
        private void ExecSelectedPaymentType(object o)
        {
            GetReceivablesModel(new PageUtil() { _pageIndex = Constants.PageIndex, _pagesize = Constants.Pagesize });
        }
        private bool CanExecSelectedPaymentType(object o)
        {
            return true;
        }
        //查询
        public DelegateCommand QueryCommand
        {
            get
            {
                return new DelegateCommand(ExecQuery, CanExecQuery);
            }
        }

        private void ExecQuery()
        {
            // Runs the query from the first page with whatever dates, unit name and selections are
            // currently bound.
            GetReceivablesModel(new PageUtil() { _pageIndex = Constants.PageIndex, _pagesize = Constants.Pagesize });
        }
        private bool CanExecQuery()
        {
            return true;
        }
        //换页
        public DelegateCommand<object> PageChangedCommand
        {
            get
            {
                return new DelegateCommand<object>(ExecPageChanged, CanExecPageChanged);
            }
        }
        private void ExecPageChanged(object o)
        {
            // The command parameter must be a boxed int holding the page index. Any other type
            // makes the unboxing cast throw InvalidCastException.
            int index = (int)o;
            GetReceivablesModel(new PageUtil() { _pageIndex = index, _pagesize = Constants.Pagesize });
        }
        private bool CanExecPageChanged(object o)
        {

            return true;
        }
        public DelegateCommand SelectHotelCommand
        {
            get
            {
                return new DelegateCommand(ExecSelectHotel, CanExecSelectHotel);
            }
        }
        private void ExecSelectHotel()
        {
            var view = new Common.CommonView.SelectHotel();
            // ShowDialog blocks until the hotel picker closes. Its view model is then read for the
            // chosen hotel.
            view.ShowDialog();
            if (null != view)
            {
                Common.CommonViewModel.SelectHotelVm vm = view.DataContext as Common.CommonViewModel.SelectHotelVm;
                // A picked hotel without a code changes nothing, so the current filters and rows
                // stay in place.
                if (null != vm && vm.SelectHotel._hotel_code != null)
                {
                    // The code is assigned first because the HotelName assignment on the next line
                    // immediately runs Init and queries with HotelCode.
                    HotelCode = vm.SelectHotel._hotel_code;
                    HotelName = vm.SelectHotel._name;
                }
            }
        }
        private bool CanExecSelectHotel()
        {
            return true;
        }
        //导出
        public DelegateCommand<object> ExportCommand
        {
            get
            {
                return new DelegateCommand<object>(ExecExport, CanExecExport);
            }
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
            ExportToExcelByNPOI<THUnitAccount, List<THUnitAccount>> export =
                    new ExportToExcelByNPOI<THUnitAccount, List<THUnitAccount>>();
            // Nothing is exported unless SetSavePath returns true. The string passed is the name
            // it is given for the export.
            bool ret = export.SetSavePath("单位收款查询");
            if (ret)
            {               
                // Rows come from an unpaged query on the last filter. Column headers come from
                // CreateDic, and each cell value passes through DataTransformFunc before it is
                // written.
                export.dataToExport = CreateExportDataSoure();
                export.customExportData = CreateDic();
                export.GenerateExcel(DataTransformFunc);
            }
        }
        /// <summary>
        /// Converts one cell by property name. The "_uMedRakeBack._is_settle" value is cast to
        /// short and mapped, with 1 becoming "已审核" and any other number becoming "未审核". Every other
        /// property is returned unchanged.
        /// </summary>
        private object DataTransformFunc(string name, object value)
        {
            object strVal = null;
            switch (name)
            {
                case "_uMedRakeBack._is_settle":
                    if ((short)value == 1)
                    {
                        strVal = "已审核";
                    }
                    else
                    {
                        strVal = "未审核";
                    }
                    break;
                default:
                    strVal = value;
                    break;
            }
            return strVal;
        }
        private Dictionary<string, string> CreateDic()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // The hotel column is added only for accounts with no hotel code of their own, since
            // only those can see rows from several hotels.
            if (string.IsNullOrWhiteSpace(User.GetUser()._hotel_code))//为空表示是总管理账号
            {
                dic.Add("_hotel_name", "消费酒店");
            }
            dic.Add("_time", "收款时间");
            dic.Add("_source", "单位名称");
            dic.Add("_business_detail", "收款类型");
            // Keys name THUnitAccount properties and values are the Excel column headers. This key
            // keeps its leading "@" so it stays distinct from the "_business_detail" key above,
            // because a Dictionary rejects duplicate keys.
            dic.Add("@_business_detail", "支付方式");
            dic.Add("_money", "金额");
            dic.Add("_remark", "备注");
            dic.Add("_creater", "操作员");
            return dic;
        }
        private List<THUnitAccount> CreateExportDataSoure()
        {
            // Passing null instead of a PageUtil asks for the filter's rows without a page. The
            // hotel names are then filled in the same way as in GetReceivablesModel.
            DataPage<THUnitAccount> queryResult = HotelConnect.SearchHUnitAccountByNamePage(_thUnitAccout, null);
            ObservableCollection<THHotel> list = HotelConnect.SearchHHotelList(new THHotel());
            // After the names are set, the rows are copied to a list and sorted by _id descending,
            // so the newest records come first in the export.
            foreach (var item in queryResult.List)
            {
                item._hotel_name = list.Where(X => X._hotel_code == item._hotel_code).Select(X => X._name).FirstOrDefault();
            }
            //查询序列按编号倒序
            return queryResult.List.ToList().OrderByDescending(x => x._id).ToList();
        }
        #endregion
    }
}
