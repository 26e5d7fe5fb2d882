/*
 * Backs the member consumption search screen. Refresh fills the member-type and quick-date
 * pickers, and choosing a quick date sets BeginDate and EndDate and runs a search. A search builds
 * a TUMember filter from the inputs, asks MemberConnect for one page of TMemberCousume records,
 * and wraps each record in a MemberConsumer for display. The filter from the last background
 * search is kept in a field, so the Excel export repeats that query without paging and writes the
 * rows newest first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common;
using Common.Command;
using Common.Utils;
using Common.ViewModelBase;
using Microsoft.Practices.Prism.Commands;
using Model.Member;
using Model.MemberService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using TUMember = Model.MemberService.TUMember;

namespace MemberManagement.ViewModel
{
    public class MemberConsumeViewModel : BaseViewModel
    {
        #region 成员

        /// <summary>
        /// Result of the latest paged query; its List supplies the rows that get wrapped for
        /// display.
        /// </summary>
        private DataPage<TMemberCousume> _page;

        /// <summary>
        /// Display rows, one MemberConsumer per TMemberCousume in the current page.
        /// </summary>
        private ObservableCollection<MemberConsumer> _tMemberCousumeObc;

        private DateTime? _beginDate;


        private DateTime? _endDate;

        private string _name;

        private string _cardNo;

        private TUMemberType _tuMemberType;

        private ObservableCollection<TUMemberType> _tuMemberTypeObc;

        private ObservableCollection<OrderInquiryDate> orderdateList ;

        private OrderInquiryDate _selectOrderDate;

        private ICommand _searchCommand;

        /// <summary>
        /// Filter built by the last ExcuteSearchCommand run and reused by CreateExportDataSoure;
        /// SearchPage builds its own filter and does not touch this field.
        /// </summary>
        private TUMember tuMember;
        #endregion
        #region 构造函数

        public MemberConsumeViewModel()
        {
            DisPlayName = "会员消费查询";
            // Refresh ends by setting SelectOrderDate, whose setter runs a search, so the screen
            // loads its first results during construction.
            Refresh();
           
        }

        #endregion
        public void Refresh()
        {
            TuMemberTypeObc = UserConnect.SearchUMemberType(new TUMemberType());
            // Adds an entry with an empty type code at index 0 and selects it by default, ahead of
            // the types the service returns.
            TuMemberTypeObc.Insert(0, new TUMemberType() { _type_code = "", _type_name = Constants.Ordertype7 });
            if (TuMemberTypeObc.Any())
            {
                TuMemberType = TuMemberTypeObc[0];
            }
            // Clears the list first so that calling Refresh again does not add the seven
            // quick-date entries twice.
            _OrderDateList.Clear();
            _OrderDateList.Add(new OrderInquiryDate { OrderDate = Constants.Orderdate1 });
            _OrderDateList.Add(new OrderInquiryDate { OrderDate = Constants.Orderdate2 });
            _OrderDateList.Add(new OrderInquiryDate { OrderDate = Constants.Orderdate3 });
            _OrderDateList.Add(new OrderInquiryDate { OrderDate = Constants.Orderdate4 });
            _OrderDateList.Add(new OrderInquiryDate { OrderDate = Constants.Orderdate5 });
            _OrderDateList.Add(new OrderInquiryDate { OrderDate = Constants.Orderdate6 });
            _OrderDateList.Add(new OrderInquiryDate { OrderDate = Constants.Orderdate7 });
            // Must come after the list is filled; the setter turns the first entry into a date
            // range and starts a search.
            SelectOrderDate = _OrderDateList[0];
        }
        /// <summary>
        /// 获取消费账户
        /// </summary>
        /// <param name="memberConsumer"></param>
        public void GetAccounts(MemberConsumer memberConsumer)
        {
            // Loads the account entries whose number matches this consumption record's order
            // number and stores them on the row.
            memberConsumer.ThAccountsObc = HotelConnect.QueryHAccounts(new Model.HotelService.THAccounts()
                {
                    _no = memberConsumer.TuMemberCousume._order_no
                });
        }

        #region 公共属性
        /// <summary>
        /// Created on first read, so bindings never see null before the first search.
        /// </summary>
        public DataPage<TMemberCousume> Page
        {
            get
            {
                if (_page == null)
                {
                    _page = new DataPage<TMemberCousume>();
                }
                return _page;
            }
            set
            {
                _page = value;
                RaisePropertyChanged("Page");
            }
        }
        public ObservableCollection<MemberConsumer> TmemberCousumeObc
        {
            get { return _tMemberCousumeObc ?? (_tMemberCousumeObc = new ObservableCollection<MemberConsumer>()); }
            set { _tMemberCousumeObc = value; RaisePropertyChanged("TmemberCousumeObc"); }
        }
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime? BeginDate
        {
            get { return _beginDate; }
            set { _beginDate = value; RaisePropertyChanged("BeginDate"); }
        }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime? EndDate
        {
            get { return _endDate; }
            set { _endDate = value; RaisePropertyChanged("EndDate"); }
        }
        /// <summary>
        /// 姓名
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; RaisePropertyChanged("Name"); }
        }
        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo
        {
            get { return _cardNo; }
            set { _cardNo = value; RaisePropertyChanged("CardNo"); }
        }
        /// <summary>
        /// 会员类型
        /// </summary>
        public TUMemberType TuMemberType
        {
            // Never returns null, so the searches can read _type_code before any type has been
            // chosen.
            get
            {
                if (_tuMemberType == null)
                {
                    _tuMemberType = new TUMemberType();
                }
                return _tuMemberType;
            }
            set { _tuMemberType = value; RaisePropertyChanged("TuMemberType"); }
        }
        public ObservableCollection<TUMemberType> TuMemberTypeObc
        {
            get { return _tuMemberTypeObc ?? (_tuMemberTypeObc = new ObservableCollection<TUMemberType>()); }
            set { _tuMemberTypeObc = value; RaisePropertyChanged("TuMemberTypeObc"); }
        }

        /// <summary>
        /// 即时查询条件集合
        /// </summary>
        public ObservableCollection<OrderInquiryDate> _OrderDateList
        {
            get { if (orderdateList == null) { orderdateList = new ObservableCollection<OrderInquiryDate>(); } return orderdateList; }
            set { orderdateList = value; RaisePropertyChanged("_OrderDateList"); }
        }

        /// <summary>
        /// 即时查询条件
        /// </summary>
        public OrderInquiryDate SelectOrderDate
        {
            get { return _selectOrderDate ?? (_selectOrderDate = new OrderInquiryDate()); }
            set
            {
                _selectOrderDate = value;
                RaisePropertyChanged("SelectOrderDate");
                // Uses Date to drop the time of day, so every range below starts and ends at
                // midnight.
                var nowDate = DateTime.Now.Date;
                if (SelectOrderDate.OrderDate.Equals(Constants.Orderdate1))//今日
                {
                    BeginDate = nowDate;
                    EndDate = nowDate;
                }
                else if (SelectOrderDate.OrderDate.Equals(Constants.Orderdate2))//昨日
                {
                    BeginDate = nowDate.AddDays(-1);
                    EndDate = nowDate.AddDays(-1);
                }
                else if (SelectOrderDate.OrderDate.Equals(Constants.Orderdate3))//近期
                {
                    // Covers three days: the day before yesterday, yesterday and today.
                    BeginDate = nowDate.AddDays(-2);
                    EndDate = nowDate;
                }
                else if (SelectOrderDate.OrderDate.Equals(Constants.Orderdate4))//一周内
                {
                    // Covers seven days including today, for example the 9th through the 15th.
                    BeginDate = nowDate.AddDays(-6);
                    EndDate = nowDate;
                }
                else if (SelectOrderDate.OrderDate.Equals(Constants.Orderdate5))//本月
                {
                    // Goes back Day - 1 days to reach the 1st of this month; on the 15th,
                    // AddDays(-14) gives the 1st.
                    BeginDate = nowDate.AddDays(-nowDate.Day + 1);
                    EndDate = nowDate;
                }
                else if (SelectOrderDate.OrderDate.Equals(Constants.Orderdate6))//上月
                {
                      
                    // Starts from the 1st of this month and moves back one month. On the 15th,
                    // EndDate = AddDays(-15), which is the last day of the previous month.
                    BeginDate = nowDate.AddDays(-nowDate.Day + 1).AddMonths(-1);
                    EndDate = nowDate.AddDays(-nowDate.Day);
                }
                else if (SelectOrderDate.OrderDate.Equals(Constants.Orderdate7))//全部
                {
                    // Both bounds are null, so the search sends no date limits.
                    BeginDate = null;
                    EndDate = null;
                }
                // Each change of quick date runs a new search at once; the search button is not
                // needed for it.
                ExcuteSearchCommand();
            }
        }

        public ICommand SearchCommand
        {
            // The command is created once and cached; its can-execute check reads IsSearch.
            get { return _searchCommand ?? (_searchCommand = new RelayCommand(param => { ExcuteSearchCommand(); }, param =>IsSearch)); }
        }

        /// <summary>
        /// 暂时无用，控制搜索按钮用
        /// </summary>
        public bool IsSearch
        {
            get
            {
              
                return true;
            }

        }

        private void ExcuteSearchCommand()
        {
            #region 日期
            // Works on a copy, so the EndDate shown on screen keeps the day the user picked.
            var endDate = EndDate;
            if(endDate.HasValue)
            {
                // Moves the upper bound to midnight of the next day, so a range whose start and
                // end are the same day covers that whole day. For example, today..today becomes
                // today 00:00 to tomorrow 00:00.
                endDate = Convert.ToDateTime(endDate.Value.AddDays(1));
            }
            #endregion
            // IsBusy is set before the load starts and cleared only by the second delegate passed
            // to LoadData.
            IsBusy = true;
            var asy = new AsyncLoadData();
            asy.LoadData(
          () => {
              // Saved in the field, not a local, so a later export reuses exactly this filter.
              tuMember = new TUMember()
             {
                 _card_no = CardNo,
                 _member_type = TuMemberType._type_code,
                 _name = Name,
                 _where_begintime = BeginDate,
                 _where_endtime = endDate,
             };
              // The hotel filter is set only when the logged-in user has a hotel code; otherwise
              // it is left unset.
              if (!string.IsNullOrWhiteSpace(User.GetUser()._hotel_code))
              {
                  tuMember._hotel_code = User.GetUser()._hotel_code;
              }

              // Always asks for the page set by Constants.PageIndex and Constants.Pagesize;
              // SearchPage handles other pages.
              Page = MemberConnect.SearchMemberCousume(tuMember, new PageUtil() { _pageIndex = Constants.PageIndex, _pagesize = Constants.Pagesize });
              TmemberCousumeObc.Clear();
              // Builds the rows in a fresh collection and then assigns it through the property, so
              // the view gets one property-changed notification with the full list.
              var tmemberCousumeObc = new ObservableCollection<MemberConsumer>();
              foreach (TMemberCousume tMemberCousume in Page.List)
              {
                  var memberConsumer = new MemberConsumer();
                  memberConsumer.TuMemberCousume = tMemberCousume;
                  tmemberCousumeObc.Add(memberConsumer);

              }
              TmemberCousumeObc = tmemberCousumeObc;
          },
          () => { IsBusy = false; });
           
        }

        /// <summary>
        /// Same query as ExcuteSearchCommand, but it runs on the caller's thread, uses the caller's
        /// page index and size, and does not update tuMember.
        /// </summary>
        public void SearchPage(int pageIndex, int pageSize)
        {
            try
            {
              
                DateTime? endDate = EndDate;
                if (endDate.HasValue)
                {
                    endDate = Convert.ToDateTime(endDate.Value.AddDays(1));
                }

                TUMember member = new TUMember()
                {
                    _card_no = CardNo,
                    _member_type = TuMemberType._type_code,
                    _name = Name,
                    _where_begintime = BeginDate,
                    _where_endtime = endDate,
                };
                if (!string.IsNullOrWhiteSpace(User.GetUser()._hotel_code))
                {
                    member._hotel_code = User.GetUser()._hotel_code;
                }
                Page = MemberConnect.SearchMemberCousume(member, new PageUtil() { _pageIndex = pageIndex, _pagesize = pageSize });
                TmemberCousumeObc.Clear();
                var tmemberCousumeObc = new ObservableCollection<MemberConsumer>();
                foreach (TMemberCousume tMemberCousume in Page.List)
                {
                    var memberConsumer = new MemberConsumer();
                    memberConsumer.TuMemberCousume = tMemberCousume;
                    tmemberCousumeObc.Add(memberConsumer);

                }
                TmemberCousumeObc = tmemberCousumeObc;
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion

        #region 导出
        public DelegateCommand<object> ExportCommand
        {
            get
            {
                // Each read returns a new command that points to the same handlers.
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
            ExportToExcelByNPOI<MemberConsumer, List<MemberConsumer>> excel = new ExportToExcelByNPOI<MemberConsumer, List<MemberConsumer>>();
            // Export continues only if SetSavePath returns true; otherwise nothing is queried or
            // written.
            bool flag = excel.SetSavePath("会员消费查询");
            if (flag)
            {
                excel.dataToExport = CreateExportDataSoure();
                excel.customExportData = CreateDic();
                excel.GenerateExcel(DataTransformFunc);
            }


        }

        /// <summary>
        /// Passes every cell value through unchanged.
        /// </summary>
        private object DataTransformFunc(string name, object value)
        {
            return value;
        }

        /// <summary>
        /// 用来设置列标题
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, string> CreateDic()
        {
            // Keys are property paths into MemberConsumer's TuMemberCousume, and values are the
            // column headers. Only these paths are mapped to headers for the export.
            Dictionary<string, string> dic = new Dictionary<string, string>()
            {
               
                {"TuMemberCousume._consume_time","消费时间"},
                {"TuMemberCousume._card_no","会员卡号"},
                {"TuMemberCousume._memberType_code","会员类型"},
                {"TuMemberCousume._consume_name","客人姓名"},
                {"TuMemberCousume._room_no","房号"},
                {"TuMemberCousume._room_consume","房费"},
                {"TuMemberCousume._good_consume","商品"},
                {"TuMemberCousume._cash_account","现金"},
                {"TuMemberCousume._bankcard_account","银行卡"},
                {"TuMemberCousume._cards_account","储值卡"},
                {"TuMemberCousume._other_account","其他"},
                {"TuMemberCousume._remark","备注"},
            };
            return dic;
        }

        /// <summary>
        /// 创建导出的数据源
        /// </summary>
        /// <returns></returns>
        private List<MemberConsumer> CreateExportDataSoure()
        {
            // Uses the filter from the last ExcuteSearchCommand and passes no PageUtil. The export
            // follows that search's criteria, not the page currently on screen.
            var page = MemberConnect.SearchMemberCousume(tuMember, null);
            // Sorts by _consume_time, newest first, before the rows are wrapped.
            var newestFirst = page.List.OrderByDescending(x => x._consume_time);
            var obc = new ObservableCollection<MemberConsumer>();
            foreach (TMemberCousume tMemberCousume in newestFirst)
            {
                var memberConsumer = new MemberConsumer();
                memberConsumer.TuMemberCousume = tMemberCousume;
                obc.Add(memberConsumer);
            }
            return obc.ToList();
        }
        #endregion
    }
}
