/*
 * Queries member-card consumption records by card number, name, member type, project type and date
 * range, and exposes the current page of results for binding. Picking a project or a date preset
 * starts a new background query at once. Typing a name or card number, or editing a date, waits
 * for SearchCommand. Each query stores its criteria in tuMember, and the Excel export reuses them
 * without paging. The view model can also reprint a recharge receipt from the order's account
 * lines, or undo a recharge after checking that the member's balance covers it.
 */
using Common;
using Common.Command;
using Common.Event;
using Common.ShowWindow;
using Common.Utils;
using Common.ViewModelBase;
using Model;
using Model.HotelService;
using Model.Member;
using Model.MemberService;
using Model.UserModels;
using Model.UserService;
using Microsoft.Practices.Prism.Commands;
using PrintDocument;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace MemberManagement.ViewModel
{
    public class MemberCardConsumeVm : BaseViewModel
    {
        /// <summary>
        /// The constructor does not search directly; it only starts the asynchronous member-type
        /// load. The first query runs when the view first reads ProjectList, because its getter
        /// assigns SelectProject.
        /// </summary>
        public MemberCardConsumeVm()
        {
            this.DisPlayName = "会员卡消费查询";
            this.Refresh();
        }

        /// <summary>
        /// 历史项目名
        /// </summary>
        private ObservableCollection<ProjectModel> _projectList;
        /// <summary>
        /// 是否刷新
        /// </summary>
        private bool _isRef = false;

        /// <summary>
        /// 选中的项目下拉框
        /// </summary>
        private ProjectModel _selectProject;

        /// <summary>
        /// 查询历史的日期类型选择绑定数据source
        /// </summary>
        private ObservableCollection<OrderInquiryDate> orderdateList;

        /// <summary>
        /// 查询历史的日期类型选择绑定
        /// </summary>
        private OrderInquiryDate _selectOrderDate;

        /// <summary>
        /// 开始
        /// </summary>
        private DateTime? _beginDate;

        /// <summary>
        /// 结束
        /// </summary>
        private DateTime? _endDate;


        /// <summary>
        /// 姓名
        /// </summary>
        private string _name;

        /// <summary>
        /// 卡号
        /// </summary>
        private string _cardNo;

        

        /// <summary>
        /// 会员类型
        /// </summary>
        private TUMemberType _tuMemberType;

        /// <summary>
        /// 会员类型下拉列表
        /// </summary>
        private ObservableCollection<TUMemberType> _tuMemberTypeObc;

        /// <summary>
        /// Holds the last page returned by the member service; TMemberCardConsumes is set from its
        /// List after each query.
        /// </summary>
        private DataPage<TMemberCardConsume> _page;
        private ObservableCollection<TMemberCardConsume> _tMemberCardConsumeObc;
        private ICommand _searchCommand;

        /// <summary>
        ///  项目名下拉框绑定数据源
        /// </summary>
        public ObservableCollection<ProjectModel> ProjectList
        {
            get
            {
                // The list is built once, on first read. Its first entry has a null ProjectType,
                // so selecting it sends _project_name = null and applies no project filter.
                if (_projectList == null)
                {
                    _projectList = new ObservableCollection<ProjectModel>();
                    _projectList.Add(new ProjectModel() { ProjectName = Constants.Orderdate7, ProjectType = null });
                    _projectList.Add(new ProjectModel() { ProjectName = Constants.PROJECTKZF, ProjectType = Constants.YYXM_JS_SK_HYK});
                    _projectList.Add(new ProjectModel() { ProjectName = Constants.PROJECTHYCZ, ProjectType = Constants.CZCODE });
                    _projectList.Add(new ProjectModel() { ProjectName = Constants.PROJECTHYXJCZ, ProjectType = Constants.YWCZCODE });
                    _projectList.Add(new ProjectModel() { ProjectName = Constants.PROJECTHYYHKCZ, ProjectType = Constants.YWCZSRYHK });
                    _projectList.Add(new ProjectModel() { ProjectName = Constants.PROJECTHYAliCZ, ProjectType = Constants.YWCZSRAli });
                    _projectList.Add(new ProjectModel() { ProjectName = Constants.PROJECTHYWXinCZ, ProjectType = Constants.YWCZSRWXin });
                    _projectList.Add(new ProjectModel() { ProjectName = Constants.PROJECTHYZS, ProjectType = Constants.YWCZZSCODE });
                    // Going through the property setter rather than the field means this first
                    // read also runs a query.
                    this.SelectProject = _projectList[0];
                }
                return _projectList;
            }
            set
            {
                _projectList = value;
                this.RaisePropertyChanged("ProjectList");
            }
        }


        /// <summary>
        ///  选中的项目名下拉框
        /// </summary>
        public ProjectModel SelectProject
        {
            get
            {
                return _selectProject;
            }
            set
            {
                _selectProject = value;
                this.RaisePropertyChanged("SelectProject");
                // Every assignment starts a new query, even when the value is unchanged.
                this.ExcuteSearchCommand();
            }
        }

        /// <summary>
        ///  查询下单日期的输入日期类型列表数据源
        /// </summary>
        public ObservableCollection<OrderInquiryDate> _OrderDateList
        {
            get
            {
                // Seven presets are built once; they map to date ranges in the SelectOrderDate
                // setter.
                if (orderdateList == null)
                {
                    orderdateList = new ObservableCollection<OrderInquiryDate>();
                    orderdateList.Add(new OrderInquiryDate() { OrderDate = Constants.Orderdate1 });
                    orderdateList.Add(new OrderInquiryDate() { OrderDate = Constants.Orderdate2 });
                    orderdateList.Add(new OrderInquiryDate() { OrderDate = Constants.Orderdate3 });
                    orderdateList.Add(new OrderInquiryDate() { OrderDate = Constants.Orderdate4 });
                    orderdateList.Add(new OrderInquiryDate() { OrderDate = Constants.Orderdate5 });
                    orderdateList.Add(new OrderInquiryDate() { OrderDate = Constants.Orderdate6 });
                    orderdateList.Add(new OrderInquiryDate() { OrderDate = Constants.Orderdate7 });
                    // Index 6 is Orderdate7, which clears both dates, so the default range is
                    // unbounded.
                    this.SelectOrderDate = orderdateList[6];
                }
                return orderdateList;
            }
            set
            {
                orderdateList = value;
                this.RaisePropertyChanged("_OrderDateList");
            }
        }

        /// <summary>
        /// 查询下单日期的输入日期类型列表选中
        /// </summary>
        public OrderInquiryDate SelectOrderDate
        {
            get
            {
                // Never returns null: an empty OrderInquiryDate is created and kept when nothing
                // is selected.
                return _selectOrderDate ?? (_selectOrderDate = new OrderInquiryDate());
            }
            set
            {
                _selectOrderDate = value;
                this.RaisePropertyChanged("SelectOrderDate");
                // All presets work on midnight values. EndDate is an inclusive day, and the query
                // adds one day to it later.
                var today = DateTime.Now.Date;
                if (SelectOrderDate.OrderDate.Equals(Constants.Orderdate1))        // 今天
                {
                    this.BeginDate = today;
                    this.EndDate = today;
                }
                else if (SelectOrderDate.OrderDate.Equals(Constants.Orderdate2))   //昨天
                {
                    this.BeginDate = today.AddDays(-1);
                    this.EndDate = today.AddDays(-1);
                }
                else if (SelectOrderDate.OrderDate.Equals(Constants.Orderdate3))
                {
                    // This covers three calendar days including today, e.g. on the 15th it gives
                    // the 13th to the 15th.
                    this.BeginDate = today.AddDays(-2);
                    this.EndDate = today;
                }
                else if (SelectOrderDate.OrderDate.Equals(Constants.Orderdate4))   //最近一周
                {
                    // This covers seven days including today, e.g. on the 15th it gives the 9th to
                    // the 15th.
                    this.BeginDate = today.AddDays(-6);
                    this.EndDate = today;
                }
                else if (SelectOrderDate.OrderDate.Equals(Constants.Orderdate5))   //本月
                {
                    // On 15 March, today.Day is 15, so AddDays(-14) gives 1 March.
                    this.BeginDate = today.AddDays(-today.Day + 1); //获取本月的第一天;
                    this.EndDate = today;
                }
                else if (SelectOrderDate.OrderDate.Equals(Constants.Orderdate6))  //上月
                {

                    // On 15 March this gives 1 March, then AddMonths(-1) gives 1 February.
                    this.BeginDate = today.AddDays(-today.Day + 1).AddMonths(-1); //获取上月的第一天;
                    // On 15 March, AddDays(-15) gives the last day of February, whether it is the
                    // 28th or the 29th.
                    this.EndDate = today.AddDays(-today.Day);  //上个月的最后一天
                }
                else if (SelectOrderDate.OrderDate.Equals(Constants.Orderdate7))  //全部
                {
                    this.BeginDate = null;
                    this.EndDate = null;

                }
                // The search runs after both dates are set. The BeginDate and EndDate setters do
                // not search by themselves.
                this.ExcuteSearchCommand();
            }
        }

        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime? BeginDate
        {
            get
            {
                return _beginDate;
            }
            set
            {
                _beginDate = value;
                this.RaisePropertyChanged("BeginDate");
            }
        }

        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime? EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                _endDate = value;
                this.RaisePropertyChanged("EndDate");
            }
        }

        /// <summary>
        /// 姓名
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                this.RaisePropertyChanged("Name");
            }
        }
        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo
        {
            get
            {
                return _cardNo;
            }
            set
            {
                _cardNo = value;
                this.RaisePropertyChanged("CardNo");
            }
        }

        

        /// <summary>
        /// 会员类型
        /// </summary>
        public TUMemberType TuMemberType
        {
            get
            {
                // Never null. An empty type is created on demand so that the query can always read
                // _type_code.
                if (_tuMemberType == null)
                {
                    _tuMemberType = new TUMemberType();
                }
                return _tuMemberType;
            }

            set
            {
                _tuMemberType = value;
                this.RaisePropertyChanged("TuMemberType");
            }
        }

        /// <summary>
        /// 会员类型下拉列表
        /// </summary>
        public ObservableCollection<TUMemberType> TuMemberTypeObc
        {
            get
            {
                // Created empty on first read. Refresh replaces it with the service result.
                return _tuMemberTypeObc ?? (_tuMemberTypeObc = new ObservableCollection<TUMemberType>());
            }
            set
            {
                _tuMemberTypeObc = value;
                this.RaisePropertyChanged("TuMemberTypeObc");
            }

        }

        /// <summary>
        /// 返回一页数据
        /// </summary>
        public DataPage<TMemberCardConsume> Page
        {
            get
            {
                if (_page == null)
                {
                    _page = new DataPage<TMemberCardConsume>();
                }
                return _page;
            }
            set
            {
                _page = value;
                this.RaisePropertyChanged("Page");
            }
        }
        /// <summary>
        /// Rows of the current page; the whole collection is replaced after each query rather than
        /// updated in place.
        /// </summary>
        public ObservableCollection<TMemberCardConsume> TMemberCardConsumes
        {
            get
            {
                if (_tMemberCardConsumeObc == null)
                {
                    _tMemberCardConsumeObc = new ObservableCollection<TMemberCardConsume>();
                }
                return _tMemberCardConsumeObc;
            }
            set
            {
                _tMemberCardConsumeObc = value;
                this.RaisePropertyChanged("TMemberCardConsumes");
            }
        }

        public ICommand SearchCommand
        {
            get
            {
                if (_searchCommand == null)
                {
                    // Created once and cached. Its can-execute check reads IsSearch, which is
                    // always true, so the command is always enabled.
                    _searchCommand = new RelayCommand(param =>
                    {
                        ExcuteSearchCommand();
                    }, param => IsSearch);

                }
                return _searchCommand;
            }
        }



        public bool IsSearch
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// 刷新查询
        /// </summary>
        public void Refresh()
        {
            // IsBusy is cleared in the completion callback passed to LoadData.
            this.IsBusy = true;
            AsyncLoadData asm = new AsyncLoadData();
            asm.LoadData(() =>
            {
                // The service result replaces the whole list, so the property setter raises change
                // notification for the combo box.
                this.TuMemberTypeObc = ServiceConnect.UserConnect.SearchUMemberType(new TUMemberType());
                // An entry with an empty type code is put first, so selecting it sends "" as the
                // member-type criterion.
                this.TuMemberTypeObc.Insert(0, new TUMemberType { _type_code = "", _type_name = Constants.Ordertype7 });
                // After the insert the list holds at least one entry, so the first entry, the
                // empty-code one, becomes the selection.
                if (this.TuMemberTypeObc.Any())
                {
                    this.TuMemberType = TuMemberTypeObc[0];
                }
            }, () =>
           {
               this.IsBusy = false;
           });

        }

        /// <summary>
        /// Only records whose project name contains "充值" are reprinted. For any other record the
        /// method does nothing.
        /// </summary>
        public void RePrintRechargeList(TMemberCardConsume obj)
        {
            if (obj._project_name.Contains("充值"))
            {
                Model.HotelService.THUser user = Common.User.GetUser();
                Common.User.GetHotel();
                string orderNo = obj._order_no;
                List<long> relatedNoList = new List<long>();
                // Every account line that shares the record's order number is loaded; the paid
                // line and the gift line are picked from these.
                var unitAccountList = ServiceConnect.HotelConnect.SearchHUnitAccount(new THUnitAccount { _order_no = orderNo });
                // These defaults are what print when no matching lines exist.
                string money = "0";
                string giveMoney = "0";
                long Id = 0;
                long giveId = 0;
                string payMethod = null;
                if (unitAccountList.Count > 0)
                {
                    // The amount comes from the first paid line, whether cash, bank card, WeChat
                    // or Alipay. If there is no such line, the amount stays "0".
                    var paidLine = unitAccountList.Where(x => x._business_type == "YW-CZ-SR-XJ" || x._business_type == "YW-CZ-SR-YHK" || x._business_type == "YW-CZ-SR-WXin" ||
                        x._business_type == "YW-CZ-SR-Ali").FirstOrDefault();
                    money = paidLine != null ? paidLine._money.ToString() : "0";
                    // The gift amount is taken from the first YW-CZ-SR-ZS line, or "0" when there
                    // is none.
                    giveMoney = unitAccountList.Where(x => x._business_type == "YW-CZ-SR-ZS").ToList().Count() > 0 ? unitAccountList.Where(x => x._business_type == "YW-CZ-SR-ZS").FirstOrDefault()._money.ToString() : "0";
                    Id = paidLine != null ? paidLine._id.Value : 0;
                    // The IDs default differently: Id is 0 when no paid line exists, giveId is -1
                    // when no gift line exists. Both are always added to DataID.
                    giveId = unitAccountList.Where(x => x._business_type == "YW-CZ-SR-ZS").ToList().Count() > 0 ? unitAccountList.Where(x => x._business_type == "YW-CZ-SR-ZS").FirstOrDefault()._id.Value : -1;
                    relatedNoList.Add(Id);
                    relatedNoList.Add(giveId);
                    // The pay method is read from the first line of the list, not from paidLine.
                    // If that first line is a gift or any other type, payMethod stays null.
                    if (unitAccountList[0]._business_type == "YW-CZ-SR-XJ")
                    {
                        payMethod = "现金充值";
                    }
                    else if (unitAccountList[0]._business_type == "YW-CZ-SR-YHK")
                    {
                        payMethod = "银行卡充值";
                    }
                    else if (unitAccountList[0]._business_type == "YW-CZ-SR-WXin")
                    {
                        payMethod = "微信充值";
                    }
                    else if (unitAccountList[0]._business_type == "YW-CZ-SR-Ali")
                    {
                        payMethod = "支付宝充值";
                    }
                }

                PrintDataServiceClient client = new PrintDataServiceClient();
                // The print model is fetched by card number and hotel code, then its fields are
                // overwritten with this record's values.
                var printModel = client.GetVIPRechInDataSource(obj._card_no, user._hotel_code);
                printModel.Name = obj._member_name;
                printModel.DataID = relatedNoList.Select(x => x.ToString()).ToArray();
                printModel.PayName = payMethod;

                printModel.RechargeAmount = money;
                printModel.GiveAmount = giveMoney;

                printModel.TransactionId = obj._order_no;  //交易号
                printModel.RechargeTime = obj._consume_time.ToString();
                printModel.Cashier = user._name;

                // The transaction number is hidden only for cash and bank-card recharges. It is
                // shown for WeChat, Alipay and a null pay method.
                if (payMethod == "现金充值" || payMethod == "银行卡充值")
                {
                    printModel.TransactionVisibility = Visibility.Collapsed; //交易号
                }
                else
                {
                    printModel.TransactionVisibility = Visibility.Visible; //交易号
                }

                CommonPrintNew.Print(printModel, null);
                // The success message is shown right after the print call returns.
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.SUCCESS });
            }
        }


        /// <summary>
        /// 撤销该笔充值
        /// </summary>
        /// <param name="obj"></param>
        public void UndoCharge(TMemberCardConsume obj)
        {
            // The member is looked up by card number. When none is found the method returns with
            // no message.
            var members = ServiceConnect.UserConnect.SearchUMember(new Model.UserService.TUMember() { _card_no = obj._card_no });
            if (members.Count > 0)
            {
                decimal? money = members.First()._consume_money;                       //会员余额 
                decimal currentCharge = 0.00M;                                               //本次充值
                var rechargeLines = ServiceConnect.HotelConnect.SearchHUnitAccount(new THUnitAccount() { _order_no = obj._order_no }).ToList();
                if (rechargeLines.Count > 0)
                {
                    // Only positive amounts are summed, so a recharge and its gift are added
                    // together. For example, cash 500 plus gift 50 gives 550.
                    rechargeLines.ForEach(x => currentCharge += x._money > 0 ? x._money.HasValue ? x._money.Value : 0 : 0);
                }
                // With a balance of 520 and a total of 550 the undo is refused. A null balance
                // makes the lifted comparison false, so the undo continues.
                if (money < currentCharge)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "会员卡可用余额不足,不允许撤销操作" });
                    return;
                }
                var b = UMessageBox.Show(Constants.TOOLTIPTITLE, "本次充值及赠送合计:" + currentCharge.ToString() + ",确认要撤销吗?");
                // A null result (dialog closed) and a false result both cancel the undo.
                if (b == false || !b.HasValue)
                {
                    return;
                }
                string resultMessage = ServiceConnect.HotelConnect.SaveUndoCharge(obj._order_no);
                if (resultMessage != Common.Constants.SUCCESS)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "撤销充值失败" });
                }
                else
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "撤销充值成功" });
                }
                // The list is queried again whether the undo succeeded or failed.
                this.ExcuteSearchCommand();
            }
        }

        /// <summary>
        /// Holds the criteria of the most recent query; CreateExportDataSoure reuses it. It is null
        /// until the first query runs.
        /// </summary>
        private Model.MemberService.TUMember tuMember;

        private void ExcuteSearchCommand()
        {
            // One day is added to make the end date exclusive, so the whole end day is included.
            // For example, an EndDate of 10 March 00:00 is sent as 11 March 00:00.
            DateTime? endDate = this.EndDate;
            if (endDate != null)
            {
                endDate = Convert.ToDateTime(endDate.Value).AddDays(1);
            }
            // The catch rethrows unchanged. It only covers the code that runs before LoadData
            // returns, not the background delegate.
            try
            {
                this.IsBusy = true;
                AsyncLoadData adl = new AsyncLoadData();
                adl.LoadData(() =>
                {

                    // The criteria are read from the properties when the delegate runs, apart from
                    // endDate, which was computed before the load started.
                    tuMember = new Model.MemberService.TUMember()
                    {
                        _card_no = this.CardNo,
                        _member_type = this.TuMemberType._type_code,
                        _name = this.Name,
                        _where_begintime = this.BeginDate,
                        _where_endtime = endDate,
                        _project_name = this.SelectProject.ProjectType
                    };

                    // The hotel filter is added only when the current user has a non-blank hotel
                    // code; otherwise it is left unset.
                    if (!String.IsNullOrWhiteSpace(Common.User.GetUser()._hotel_code))
                    {
                        this.tuMember._hotel_code =Common.User.GetUser()._hotel_code;
                    }

                    // This always requests the configured first page, so any new filter restarts
                    // paging.
                    this.Page = ServiceConnect.MemberConnect.QueryTuMembeCardConsume(this.tuMember, new PageUtil() { _pageIndex = Constants.PageIndex, _pagesize = Constants.Pagesize });

                    this.TMemberCardConsumes = this.Page.List;
                    this._isRef = true;
                }, () =>
               {
                   this.IsBusy = false;
               });
            }
            catch (Exception)
            {

                throw;
            }
        }


        /// <summary>
        /// Same query as ExcuteSearchCommand, but it uses the caller's page index and size, so
        /// paging keeps the current filters.
        /// </summary>
        public void SearchPage(int pageIndex, int pageSize)
        {
            DateTime? endDate = this.EndDate;
            if (endDate != null)
            {
                endDate = Convert.ToDateTime(endDate.Value).AddDays(1);
            }
            try
            {
                this.IsBusy = true;
                AsyncLoadData adl = new AsyncLoadData();
                adl.LoadData(() =>
                {

                    tuMember = new Model.MemberService.TUMember()
                    {
                        _card_no = this.CardNo,
                        _member_type = this.TuMemberType._type_code,
                        _name = this.Name,
                        _where_begintime = this.BeginDate,
                        _where_endtime = endDate,
                        _project_name = this.SelectProject.ProjectType
                    };

                    if (!String.IsNullOrWhiteSpace(Common.User.GetUser()._hotel_code))
                    {
                        this.tuMember._hotel_code = Common.User.GetUser()._hotel_code;
                    }

                    this.Page = ServiceConnect.MemberConnect.QueryTuMembeCardConsume(this.tuMember, new PageUtil() { _pageIndex = pageIndex, _pagesize = pageSize });

                    this.TMemberCardConsumes = this.Page.List;
                    this._isRef = true;
                }, () =>
                {
                    this.IsBusy = false;
                });
            }
            catch (Exception)
            {

                throw;
            }
        }


        /// <summary>
        /// 项目名选择改变出发查询
        /// </summary>
        public void FifterProjectName()
        {
            this.ExcuteSearchCommand();
        }

        #region 导出电子表格

        /// <summary>
        /// A new DelegateCommand is created on every read of the property; its can-execute check
        /// always returns true.
        /// </summary>
        public DelegateCommand<object> ExportCommand
        {
            get
            {
                return new DelegateCommand<object>(this.ExecExport, this.CanExecExport);
            }
        }
        /// <summary>
        /// 判断是否可以导出
        /// </summary>
        /// <returns></returns>
        private bool CanExecExport(object o)
        {
            return true;
        }

        /// <summary>
        /// 执行导出
        /// </summary>
        /// <param name="o"></param>
        private void ExecExport(object o)
        {
            this.ExportData();
        }

        /// <summary>
        /// 导出电子表格
        /// </summary>
        private void ExportData()
        {
            ExportToExcelByNPOI<TMemberCardConsume, List<TMemberCardConsume>> export = new ExportToExcelByNPOI<TMemberCardConsume, List<TMemberCardConsume>>();
            // When SetSavePath returns false, nothing is queried or written.
            bool exportInfoBool = export.SetSavePath("会员卡消费");
            if (exportInfoBool)
            {
                // The export source is loaded before the column map and the transform are supplied
                // to GenerateExcel.
                export.dataToExport = CreateExportDataSoure();
                export.customExportData = CreateDic();
                export.GenerateExcel(DataTransformFunc);
            }
        }

        /// <summary>
        /// 数据转换方法
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private object DataTransformFunc(string name, object value)
        {
            // Each cell value passes through unchanged.
            return value;
        }

        /// <summary>
        /// 创建自定义表头
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, string> CreateDic()
        {
            // The keys are TMemberCardConsume property names and the values are their column
            // headers. Dictionary.Add throws if a key is repeated.
            Dictionary<string, string> dic = new Dictionary<string, string>();

            dic.Add("_consume_time", "消费时间");
            dic.Add("_card_no", "会员卡号");
            dic.Add("_memberType_code", "会员类型");
            dic.Add("_member_name", "会员姓名");
            dic.Add("_order_no", "订单号");
            dic.Add("_consume_name", "客人姓名");
            dic.Add("_project_name", "营业项目");
            dic.Add("_money", "金额");
            dic.Add("_creater", "操作员");
            return dic;
        }

        /// <summary>
        /// 创建导出的dataSource  
        /// </summary>
        /// <returns></returns>
        private List<TMemberCardConsume> CreateExportDataSoure()
        {
            // Passing null for paging fetches the rows without page limits, using the criteria of
            // the last query. Filter edits made since then that have not been searched do not
            // affect the export.
            return ServiceConnect.MemberConnect.QueryTuMembeCardConsume(this.tuMember, null).List.ToList();
        }

        #endregion


    }
}
