/*
 * Builds the report center's catalogue of reports for the current user, splits it into per-group
 * collections for the view, and lets the user search it, pick a hotel and open a report. The
 * constructor runs Init, which settles the hotel code and then calls LoadReportList.
 * LoadReportList relies on GetDataSource, which adds only the report groups the user's role
 * permits. InitPermission then collapses the group panels whose permission check fails. ExecQuery
 * filters DataSource into SearchResultList and recolours the hits. Clicking a report finds the
 * checked navigation module in the Unity container and broadcasts the report name through the MVVM
 * Light messenger with a module-specific notification string.
 */
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using Model;
using Model.HotelModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
namespace Reception.ViewModel
{
    using Common;
    using Common.CommonView;
    using Common.CommonViewModel;
    using Common.Utils;
    using Common.ViewModelBase;
    using Model.HotelService;
    using Model.ServiceConnect;

    /// <summary>
    /// 报表中心视图模型，
    /// 如果存在权限控制则维护权限控制逻辑
    /// </summary>

    public class ReportCenterVM : BaseViewModel
    {
        /// <summary>
        /// Used by OpenReport to resolve the named navigation header collection, so it must be set
        /// before any report click is handled.
        /// </summary>
        private IUnityContainer _container;
        private IRegionManager _regionManager;
        /// <summary>
        /// WPF path markup that GetDataSource assigns as PathData to every report entry, so all
        /// entries carry the same geometry.
        /// </summary>
        private string data = "M40,17.895C40,19.058,39.132,20,38.062,20H1.938C0.868,20,0,19.058,0,17.895V2.105C0,0.942,0.868,0,1.938,0" +
        " h36.123C39.132,0,40,0.942,40,2.105V17.895z";

        /// <summary>
        /// Full, permission-filtered catalogue built by GetDataSource and searched by ExecQuery.
        /// The setter raises no change notification, so it acts as the search pool rather than a
        /// bound list. Its items are the same ReportModel instances that the group lists below
        /// hold.
        /// </summary>
        private List<ReportModel> _DataSource = new List<ReportModel>();
        /// <summary>
        /// 报表数据源
        /// </summary>
        public List<ReportModel> DataSource
        {
            get { return _DataSource; }
            set { _DataSource = value; }
        }

        private ObservableCollection<ReportModel> _SearchResultList = new ObservableCollection<ReportModel>();
        /// <summary>
        /// 查询结果
        /// </summary>
        public ObservableCollection<ReportModel> SearchResultList
        {
            get { return _SearchResultList; }
            set
            {
                _SearchResultList = value;
                RaisePropertyChanged("SearchResultList");
            }
        }

        /// <summary>
        /// 通用报表列表
        /// </summary>
        private ObservableCollection<ReportModel> _CommonRptList = new ObservableCollection<ReportModel>();
        /// <summary>
        /// Holds the Common and Group category entries whatever their RptType, so it overlaps the
        /// type lists. With every permission granted it gets the six A, four B, six C011 to C016
        /// and two D entries, 18 in all.
        /// </summary>
        public ObservableCollection<ReportModel> CommonRptList
        {
            get { return _CommonRptList; }
            set
            {
                _CommonRptList = value;
                RaisePropertyChanged("CommonRptList");
            }
        }
        /// <summary>
        /// 营业报表列表
        /// </summary>
        private ObservableCollection<ReportModel> _BusinessRptList = new ObservableCollection<ReportModel>();
        /// <summary>
        /// Receives RptType.Business entries, which GetDataSource adds only under BBQX00cy, while
        /// BusinessVisibility is governed by BBQX00yy.
        /// </summary>
        public ObservableCollection<ReportModel> BusinessRptList
        {
            get { return _BusinessRptList; }
            set
            {
                _BusinessRptList = value;
                RaisePropertyChanged("BusinessRptList");
            }
        }
        /// <summary>
        /// 交班报表列表
        /// </summary>
        private ObservableCollection<ReportModel> _ShiftRptList = new ObservableCollection<ReportModel>();
        /// <summary>
        /// RptType.Shift entries: the four B codes, present only when BBQX00jb is granted.
        /// </summary>
        public ObservableCollection<ReportModel> ShiftRptList
        {
            get { return _ShiftRptList; }
            set
            {
                _ShiftRptList = value;
                RaisePropertyChanged("ShiftRptList");
            }
        }
        /// <summary>
        /// 业绩报表列表
        /// </summary>
        private ObservableCollection<ReportModel> _AnalysisRptList = new ObservableCollection<ReportModel>();
        /// <summary>
        /// RptType.Analysis entries: the twenty C codes under BBQX00yj, of both Hotel and Common
        /// category.
        /// </summary>
        public ObservableCollection<ReportModel> AnalysisRptList
        {
            get { return _AnalysisRptList; }
            set
            {
                _AnalysisRptList = value;
                RaisePropertyChanged("AnalysisRptList");
            }
        }

        /// <summary>
        /// 封账报表列表
        /// </summary>
        private ObservableCollection<ReportModel> _SealRptList = new ObservableCollection<ReportModel>();
        /// <summary>
        /// RptType.Seal entries: the two D codes under BBQX00fl.
        /// </summary>
        public ObservableCollection<ReportModel> SealRptList
        {
            get { return _SealRptList; }
            set
            {
                _SealRptList = value;
                RaisePropertyChanged("SealRptList");
            }
        }

        /// <summary>
        /// 消费、结账报表列表
        /// </summary>
        private ObservableCollection<ReportModel> _AccountRptList = new ObservableCollection<ReportModel>();
        /// <summary>
        /// RptType.Account entries: the six E codes under BBQX00kz.
        /// </summary>
        public ObservableCollection<ReportModel> AccountRptList
        {
            get { return _AccountRptList; }
            set
            {
                _AccountRptList = value;
                RaisePropertyChanged("AccountRptList");
            }
        }

        /// <summary>
        /// 会员报表列表
        /// </summary>
        private ObservableCollection<ReportModel> _MemberRptList = new ObservableCollection<ReportModel>();
        /// <summary>
        /// RptType.Member entries: the four F codes under BBQX00hy.
        /// </summary>
        public ObservableCollection<ReportModel> MemberRptList
        {
            get { return _MemberRptList; }
            set
            {
                _MemberRptList = value;
                RaisePropertyChanged("MemberRptList");
            }
        }
        /// <summary>
        /// 中介单位报表列表
        /// </summary>
        private ObservableCollection<ReportModel> _MediRptListt = new ObservableCollection<ReportModel>();
        /// <summary>
        /// Backed by _MediRptListt but notifies as MediRptList; holds the three G codes added under
        /// BBQX00zj.
        /// </summary>
        public ObservableCollection<ReportModel> MediRptList
        {
            get { return _MediRptListt; }
            set
            {
                _MediRptListt = value;
                RaisePropertyChanged("MediRptList");
            }
        }
        /// <summary>
        /// 协议单位报表列表
        /// </summary>
        private ObservableCollection<ReportModel> _UnitRptList = new ObservableCollection<ReportModel>();
        /// <summary>
        /// RptType.Uint entries: the three H codes under BBQX00dw.
        /// </summary>
        public ObservableCollection<ReportModel> UnitRptList
        {
            get { return _UnitRptList; }
            set
            {
                _UnitRptList = value;
                RaisePropertyChanged("UnitRptList");
            }
        }

        /// <summary>
        /// 商品报表列表
        /// </summary>
        private ObservableCollection<ReportModel> _GoodsRptList = new ObservableCollection<ReportModel>();
        public ObservableCollection<ReportModel> GoodsRptList
        {
            get { return _GoodsRptList; }
            set
            {
                _GoodsRptList = value;
                RaisePropertyChanged("GoodsRptList");
            }
        }

        /// <summary>
        /// 订单报表列表
        /// </summary>
        private ObservableCollection<ReportModel> _OrderRptList = new ObservableCollection<ReportModel>();
        /// <summary>
        /// RptType.Order entries: the seven J codes under BBQX00dd.
        /// </summary>
        public ObservableCollection<ReportModel> OrderRptList
        {
            get { return _OrderRptList; }
            set
            {
                _OrderRptList = value;
                RaisePropertyChanged("OrderRptList");
            }
        }
        #region 视图层属性
        /// <summary>
        /// 报表名称查询条件
        /// </summary>
        private string _ReportNameCondition;
        /// <summary>
        /// Search text. ExecQuery trims and upper-cases it before matching, and treats null or
        /// whitespace as no search at all.
        /// </summary>
        public string ReportNameCondition
        {
            get { return _ReportNameCondition; }
            set
            {
                _ReportNameCondition = value;
                RaisePropertyChanged("ReportNameCondition");
            }
        }
        /// <summary>
        /// 酒店编号
        /// </summary>
        private string _HotelCode;
        public string HotelCode
        {
            get { return _HotelCode; }
            set
            {
                _HotelCode = value;
                RaisePropertyChanged("HotelCode");
                // Every assignment, including null, is mirrored into the static
                // CommonEnums.ReportHotelCode, so other code reading that value sees the latest
                // hotel set here.
                CommonEnums.ReportHotelCode = _HotelCode;
            }
        }
        /// <summary>
        /// 酒店名称
        /// </summary>
        private string _HotelName;
        public string HotelName
        {
            get { return _HotelName; }
            set
            {
                _HotelName = value;
                RaisePropertyChanged("HotelName");
            }
        }
        /// <summary>
        /// 选择酒店可见性属性
        /// </summary>
        private Visibility _IsLinkVisibility = Visibility.Collapsed;
        /// <summary>
        /// Made Visible by Init only when the logged-in user has no hotel code of their own, which
        /// is the case where a hotel may be chosen.
        /// </summary>
        public Visibility IsLinkVisibility
        {
            get { return _IsLinkVisibility; }
            set
            {
                _IsLinkVisibility = value;
                RaisePropertyChanged("IsLinkVisibility");
            }
        }

        /// <summary>
        /// 选择报表
        /// </summary>
        private ReportModel _SelectedReportItem;
        public ReportModel SelectedReportItem
        {
            get { return _SelectedReportItem; }
            set
            {
                _SelectedReportItem = value;
                RaisePropertyChanged("SelectedReportItem");
            }
        }

        /// <summary>
        /// 结果面板可见性
        /// </summary>
        private Visibility _ResultVisibility = Visibility.Collapsed;
        /// <summary>
        /// ExecQuery sets this and NoResultVisibility as a pair, so after a search with text
        /// exactly one of them is Visible; a blank search leaves both as they were.
        /// </summary>
        public Visibility ResultVisibility
        {
            get { return _ResultVisibility; }
            set
            {
                _ResultVisibility = value;
                RaisePropertyChanged("ResultVisibility");
            }
        }
        private Visibility _NoResultVisibility = Visibility.Collapsed;
        public Visibility NoResultVisibility
        {
            get { return _NoResultVisibility; }
            set
            {
                _NoResultVisibility = value;
                RaisePropertyChanged("NoResultVisibility");
            }
        }
        private Visibility _ResultPanelVisibility = Visibility.Collapsed;
        /// <summary>
        /// Outer panel for search output: ExecQuery shows it for any non-blank condition and
        /// collapses it for a blank one.
        /// </summary>
        public Visibility ResultPanelVisibility
        {
            get { return _ResultPanelVisibility; }
            set
            {
                _ResultPanelVisibility = value;
                RaisePropertyChanged("ResultPanelVisibility");
            }
        }

        /// <summary>
        /// The eleven group visibilities below start as default(Visibility), which is Visible.
        /// InitPermission only ever collapses them, so a group stays shown unless its permission
        /// check fails.
        /// </summary>
        private Visibility _CommonVisibility;
        /// <summary>
        /// 通用报表组可见性
        /// </summary>
        public Visibility CommonVisibility
        {
            get { return _CommonVisibility; }
            set
            {
                _CommonVisibility = value;
                RaisePropertyChanged("CommonVisibility");
            }
        }

        private Visibility _BusinessVisibility;
        /// <summary>
        /// 营业报表组可见性
        /// </summary>
        public Visibility BusinessVisibility
        {
            get { return _BusinessVisibility; }
            set
            {
                _BusinessVisibility = value;
                RaisePropertyChanged("BusinessVisibility");
            }
        }

        private Visibility _ShiftVisibility;
        /// <summary>
        /// 交班报表组可见性
        /// </summary>
        public Visibility ShiftVisibility
        {
            get { return _ShiftVisibility; }
            set
            {
                _ShiftVisibility = value;
                RaisePropertyChanged("ShiftVisibility");
            }
        }

        private Visibility _AchievementVisibility;
        /// <summary>
        /// 业绩报表组可见性
        /// </summary>
        public Visibility AchievementVisibility
        {
            get { return _AchievementVisibility; }
            set
            {
                _AchievementVisibility = value;
                RaisePropertyChanged("AchievementVisibility");
            }
        }

        private Visibility _ProotfVisibility;
        /// <summary>
        /// 封账报表组可见性
        /// </summary>
        public Visibility ProotfVisibility
        {
            get { return _ProotfVisibility; }
            set
            {
                _ProotfVisibility = value;
                RaisePropertyChanged("ProotfVisibility");
            }
        }

        private Visibility _GuestbookVisibility;
        /// <summary>
        /// 客帐报表组可见性
        /// </summary>
        public Visibility GuestbookVisibility
        {
            get { return _GuestbookVisibility; }
            set
            {
                _GuestbookVisibility = value;
                RaisePropertyChanged("GuestbookVisibility");
            }
        }

        private Visibility _MemberVisibility;
        /// <summary>
        /// 会员报表组可见性
        /// </summary>
        public Visibility MemberVisibility
        {
            get { return _MemberVisibility; }
            set
            {
                _MemberVisibility = value;
                RaisePropertyChanged("MemberVisibility");
            }
        }

        private Visibility _MediVisibility;
        /// <summary>
        /// 单位中介报表组可见性
        /// </summary>
        public Visibility MediVisibility
        {
            get { return _MediVisibility; }
            set
            {
                _MediVisibility = value;
                RaisePropertyChanged("MediVisibility");
            }
        }

        private Visibility _ProtocolVisibility;
        /// <summary>
        /// 协议单位报表组可见性
        /// </summary>
        public Visibility ProtocolVisibility
        {
            get { return _ProtocolVisibility; }
            set
            {
                _ProtocolVisibility = value;
                RaisePropertyChanged("ProtocolVisibility");
            }
        }

        private Visibility _ShopVisibility;
        /// <summary>
        /// 商品报表组可见性
        /// </summary>
        public Visibility ShopVisibility
        {
            get { return _ShopVisibility; }
            set
            {
                _ShopVisibility = value;
                RaisePropertyChanged("ShopVisibility");
            }
        }

        private Visibility _OrderVisibility;
        /// <summary>
        /// 订单报表组可见性
        /// </summary>
        public Visibility OrderVisibility
        {
            get { return _OrderVisibility; }
            set
            {
                _OrderVisibility = value;
                RaisePropertyChanged("OrderVisibility");
            }
        }
        #endregion

        #region Command
        /// <summary>
        /// 选择酒店
        /// </summary>
        public DelegateCommand SelectHotelCommand
        {
            get
            {
                // Each read of the property creates a new command instance, and its CanExecute
                // always returns true.
                return new DelegateCommand(ExecSelectHotel, CanExecSelectHotel);
            }
        }
        /// <summary>
        /// Shows the hotel picker modally and, after it closes, reads the choice from the dialog's
        /// view model. If the DataContext is not a SelectHotelVm or no hotel code was chosen, the
        /// current hotel is kept.
        /// </summary>
        private void ExecSelectHotel()
        {
            SelectHotel window = new SelectHotel();
            window.ShowDialog();
            if (window != null)
            {
                SelectHotelVm vm = window.DataContext as SelectHotelVm;
                if (vm != null && vm.SelectHotel._hotel_code != null)
                {
                    // Going through the HotelCode property also updates
                    // CommonEnums.ReportHotelCode.
                    HotelCode = vm.SelectHotel._hotel_code;
                    HotelName = vm.SelectHotel._name;
                }
            }
        }
        private bool CanExecSelectHotel()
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
            // Restores the #006EB4 brush on the previous hits before the collection is cleared.
            // These are the same instances held by the group lists, so without this step old
            // matches would keep the green brush there as well.
            this.SearchResultList.ToList().ForEach(x => { x.PathFillBrush = (SolidColorBrush)(new BrushConverter().ConvertFromString("#006EB4")); });
            SearchResultList.Clear();
            // The panel is shown before the blank check so that any real search reveals it. The
            // blank case collapses it again and returns early, leaving the previous hits already
            // reset to the default brush.
            ResultPanelVisibility = Visibility.Visible;
            //条件为空
            if (string.IsNullOrWhiteSpace(ReportNameCondition))
            {
                ResultPanelVisibility = Visibility.Collapsed;
                return;
            }
            // Uses case-sensitive Contains on both name and code against the trimmed, upper-cased
            // text, so lower-case code input still matches. For example, " c01 " becomes "C01",
            // which hits C010 through C019 but not C001 when the analysis group is loaded. Chinese
            // names are unchanged by ToUpper.
            var list = DataSource.Where(x => x.RptName.Contains(ReportNameCondition.Trim().ToUpper()) || x.RptCode.Contains(ReportNameCondition.Trim().ToUpper())).ToList();
            // Hit highlight is set on the shared instances, so it persists in every list until the
            // next query resets it.
            list.ForEach(x => { x.PathFillBrush = new SolidColorBrush(Colors.Green); });
            // Assigning a new collection, rather than adding to the cleared one, fires the
            // SearchResultList change notification; matches keep catalogue order.
            SearchResultList = list.ToObservableCollection();
            if (SearchResultList == null || SearchResultList.Count == 0)
            {
                ResultVisibility = Visibility.Collapsed;
                NoResultVisibility = Visibility.Visible;
            }
            else
            {
                ResultVisibility = Visibility.Visible;
                NoResultVisibility = Visibility.Collapsed;
            }
        }
        private bool CanExecQuery()
        {
            return true;
        }

        /// <summary>
        /// 报表项点击事件
        /// </summary>
        public DelegateCommand<object> ClickReportItemCommand
        {
            get
            {
                // Each read creates a new command, and its CanExecute always returns true.
                return new DelegateCommand<object>(ExecClickReportItem, CanExecClickReportItem);
            }
        }

        /// <summary>
        /// The click parameter is expected to be a ReportModel. Only its RptName is passed on, so
        /// receivers identify the report by its display name, not by RptCode.
        /// </summary>
        private void ExecClickReportItem(object o)
        {
            ReportModel report = o as ReportModel;
            OpenReport(report.RptName);
        }
        private void OpenReport(string reportName)
        {
            // Resolves the collection of navigation headers registered in Unity under the name
            // Constants.CURRENT_MODULE, then takes the first header whose IsCheck is true.
            ObservableCollection<NavigtionHeaderModel> modules = _container.Resolve<ObservableCollection<NavigtionHeaderModel>>(Constants.CURRENT_MODULE);
            NavigtionHeaderModel header = modules.FirstOrDefault(x => x.IsCheck == true);
            // Chooses the notification string from the checked header's ModelName. The four module
            // constants and the literal report-center name each map to their own string, and any
            // other name sends nothing.
            if (Constants.QTYY.Equals(header.ModelName))
            {
                OpenTabItem(reportName, "AddTabItemHandleQT");
            }
            else if (Constants.CWGL.Equals(header.ModelName))
            {
                OpenTabItem(reportName, "AddTabItemHandleFinance");
            }
            else if (Constants.YXGL.Equals(header.ModelName))
            {
                OpenTabItem(reportName, "AddTabItemHandleMarket");
            }
            else if (Constants.FWGL.Equals(header.ModelName))
            {
                OpenTabItem(reportName, "AddTabItemHandleRooms");
            }
            else if ("报表中心".Equals(header.ModelName))
            {
                OpenTabItem(reportName, "AddTabItemHandleReport");
            }
        }
        private void OpenTabItem(string reportName, string cmdString)
        {
            // Sends, through the default MVVM Light messenger, a NotificationMessage whose content
            // is the report name and whose Notification is the module string. A receiver must
            // register for NotificationMessage<string> and compare that string to know it should
            // open the tab.
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessage<string>(reportName, cmdString));
        }
        private bool CanExecClickReportItem(object o)
        {
            return true;
        }
        #endregion

        /// <summary>
        /// Order matters: Init settles the hotel and loads the permission-filtered catalogue, then
        /// InitPermission hides groups. Init dereferences User.GetUser(), so a current user must
        /// exist before construction.
        /// </summary>
        public ReportCenterVM(IUnityContainer container, IRegionManager regionManager)
        {
            _container = container;
            _regionManager = regionManager;
            Init();
            InitPermission();
        }

        private void Init()
        {
            // A user without their own hotel code gets the hotel-selection link. The first hotel
            // returned for an empty THHotel search object becomes the default.
            if (string.IsNullOrEmpty(User.GetUser()._hotel_code))
            {
                IsLinkVisibility = Visibility.Visible;
                THHotel search = new THHotel();
                THHotel obj = HotelConnect.SearchHHotelList(search).FirstOrDefault();
                // HotelCode is still null during construction, so this check only stops an
                // existing choice from being overwritten. An empty search result leaves HotelCode
                // and HotelName null.
                if (obj != null && HotelCode == null)
                {
                    HotelCode = obj._hotel_code;
                    HotelName = obj._name;
                }
            }
            else
            {
                IsLinkVisibility = Visibility.Collapsed;
                // A user bound to a hotel has that code written straight to
                // CommonEnums.ReportHotelCode; HotelCode and HotelName stay null in this branch.
                CommonEnums.ReportHotelCode = User.GetUser()._hotel_code;
            }

            // Runs in both branches, because the catalogue depends on role permissions, not on
            // which hotel is chosen.
            LoadReportList();
        }
        /// <summary>
        /// Only collapses: a granted permission leaves that group's value untouched. BBQX00yy is
        /// checked only here, since GetDataSource has no block for it, while the other ten
        /// constants also gate the entries themselves.
        /// </summary>
        private void InitPermission()
        {
            if (!User.VerifyRolePerm(Constants.BBQX00cy))
            {
                CommonVisibility = Visibility.Collapsed;
            }
            if (!User.VerifyRolePerm(Constants.BBQX00yy))
            {
                BusinessVisibility = Visibility.Collapsed;
            }
            if (!User.VerifyRolePerm(Constants.BBQX00jb))
            {
                ShiftVisibility = Visibility.Collapsed;
            }
            if (!User.VerifyRolePerm(Constants.BBQX00yj))
            {
                AchievementVisibility = Visibility.Collapsed;
            }
            if (!User.VerifyRolePerm(Constants.BBQX00fl))
            {
                ProotfVisibility = Visibility.Collapsed;
            }
            if (!User.VerifyRolePerm(Constants.BBQX00kz))
            {
                GuestbookVisibility = Visibility.Collapsed;
            }
            if (!User.VerifyRolePerm(Constants.BBQX00hy))
            {
                MemberVisibility = Visibility.Collapsed;
            }
            if (!User.VerifyRolePerm(Constants.BBQX00zj))
            {
                MediVisibility = Visibility.Collapsed;
            }
            if (!User.VerifyRolePerm(Constants.BBQX00dw))
            {
                ProtocolVisibility = Visibility.Collapsed;
            }
            if (!User.VerifyRolePerm(Constants.BBQX00sp))
            {
                ShopVisibility = Visibility.Collapsed;
            }
            if (!User.VerifyRolePerm(Constants.BBQX00dd))
            {
                OrderVisibility = Visibility.Collapsed;
            }
        }


        /// <summary>
        /// Builds the catalogue once and hands the same list to every splitter, so each group list
        /// holds references to DataSource's items. Each assignment raises its own property-change
        /// notification.
        /// </summary>
        private void LoadReportList()
        {
            var dataSource = GetDataSource();
            DataSource = dataSource;
            CommonRptList = GetCommonRptList(dataSource);
            BusinessRptList = GetBusinessRptList(dataSource);
            ShiftRptList = GetShiftRptList(dataSource);
            AnalysisRptList = GetAnalysisRptList(dataSource);
            SealRptList = GetSealRptList(dataSource);
            AccountRptList = GetAccountRptList(dataSource);
            MemberRptList = GetMemberRptList(dataSource);
            MediRptList = GetMediRptList(dataSource);
            UnitRptList = GetUnitRptList(dataSource);
            GoodsRptList = GetGoodsRptList(dataSource);
            OrderRptList = GetOrderRptList(dataSource);
        }

        /// <summary>
        /// Each type splitter keeps the entries of one RptType in catalogue order; only
        /// CommonRptList filters by RptCategory instead.
        /// </summary>
        private ObservableCollection<ReportModel> GetGoodsRptList(List<ReportModel> source)
        {
            return source.Where(x => x.RptType == RptType.Goods).ToObservableCollection();
        }

        private ObservableCollection<ReportModel> GetOrderRptList(List<ReportModel> source)
        {
            return source.Where(x => x.RptType == RptType.Order).ToObservableCollection();
        }

        private ObservableCollection<ReportModel> GetUnitRptList(List<ReportModel> source)
        {
            return source.Where(x => x.RptType == RptType.Uint).ToObservableCollection();
        }

        private ObservableCollection<ReportModel> GetMediRptList(List<ReportModel> source)
        {
            return source.Where(x => x.RptType == RptType.Medi).ToObservableCollection();
        }

        private ObservableCollection<ReportModel> GetMemberRptList(List<ReportModel> source)
        {
            return source.Where(x => x.RptType == RptType.Member).ToObservableCollection();
        }

        private ObservableCollection<ReportModel> GetAccountRptList(List<ReportModel> source)
        {
            return source.Where(x => x.RptType == RptType.Account).ToObservableCollection();
        }

        private ObservableCollection<ReportModel> GetSealRptList(List<ReportModel> source)
        {
            return source.Where(x => x.RptType == RptType.Seal).ToObservableCollection();
        }

        private ObservableCollection<ReportModel> GetAnalysisRptList(List<ReportModel> source)
        {
            return source.Where(x => x.RptType == RptType.Analysis).ToObservableCollection();
        }

        private ObservableCollection<ReportModel> GetShiftRptList(List<ReportModel> source)
        {
            return source.Where(x => x.RptType == RptType.Shift).ToObservableCollection();
        }

        private ObservableCollection<ReportModel> GetBusinessRptList(List<ReportModel> source)
        {
            return source.Where(x => x.RptType == RptType.Business).ToObservableCollection();
        }

        private ObservableCollection<ReportModel> GetCommonRptList(List<ReportModel> source)
        {
            // Filters by category, so an entry can appear here and in its type list too. For
            // example, A001 is Common and Business, so it shows in both CommonRptList and
            // BusinessRptList.
            return source.Where(x => x.RptCategory == RptCategory.Common || x.RptCategory == RptCategory.Group).ToObservableCollection();
        }

        /// <summary>
        /// 报表源数据
        /// </summary>
        /// <returns></returns>
        private List<ReportModel> GetDataSource()
        {
            List<ReportModel> list = new List<ReportModel>();

            // The A block is RptType.Business but RptCategory.Common, so it feeds both
            // BusinessRptList and CommonRptList.
            if (User.VerifyRolePerm(Constants.BBQX00cy))
            {
                //通用报表
                list.Add(new ReportModel { RptCategory = RptCategory.Common, RptType = RptType.Business, RdlxName = null, RptDesc = null, RptCode = "A001", RptName = "营业日报", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Common, RptType = RptType.Business, RdlxName = null, RptDesc = null, RptCode = "A002", RptName = "营业月报", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Common, RptType = RptType.Business, RdlxName = null, RptDesc = null, RptCode = "A003", RptName = "营业时间段报表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Common, RptType = RptType.Business, RdlxName = null, RptDesc = null, RptCode = "A004", RptName = "经理日报", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Common, RptType = RptType.Business, RdlxName = null, RptDesc = null, RptCode = "A005", RptName = "现金流明细表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Common, RptType = RptType.Business, RdlxName = null, RptDesc = null, RptCode = "A006", RptName = "营业年报", PathData = data });
            }

            // Shift entries are Common category as well, so all four B codes also reach
            // CommonRptList.
            if (User.VerifyRolePerm(Constants.BBQX00jb))
            {
                //交班报表
                list.Add(new ReportModel { RptCategory = RptCategory.Common, RptType = RptType.Shift, RdlxName = null, RptDesc = null, RptCode = "B001", RptName = "交班明细表(已结-按项目)", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Common, RptType = RptType.Shift, RdlxName = null, RptDesc = null, RptCode = "B002", RptName = "交班明细表(已结-按订单)", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Common, RptType = RptType.Shift, RdlxName = null, RptDesc = null, RptCode = "B003", RptName = "交班明细表(发生-按项目)", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Common, RptType = RptType.Shift, RdlxName = null, RptDesc = null, RptCode = "B004", RptName = "交班明细表(发生-按订单)", PathData = data });
            }

            // This block mixes categories: C011 to C016 are Common and also reach CommonRptList,
            // while the other fourteen are Hotel category.
            if (User.VerifyRolePerm(Constants.BBQX00yj))
            {
                //业绩报表
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Analysis, RdlxName = null, RptDesc = null, RptCode = "C001", RptName = "房扫业绩明细表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Analysis, RdlxName = null, RptDesc = null, RptCode = "C002", RptName = "房扫业绩汇总表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Analysis, RdlxName = null, RptDesc = null, RptCode = "C003", RptName = "销售员-会员业绩明细表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Analysis, RptCode = "C004", RptName = "销售员-会员业绩汇总表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Analysis, RdlxName = null, RptDesc = null, RptCode = "C005", RptName = "销售员-单位业绩明细表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Analysis, RdlxName = null, RptDesc = null, RptCode = "C006", RptName = "销售员-单位业绩汇总表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Analysis, RdlxName = null, RptDesc = null, RptCode = "C007", RptName = "销售员-中介业绩明细表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Analysis, RdlxName = null, RptDesc = null, RptCode = "C008", RptName = "销售员-中介业绩汇总表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Analysis, RdlxName = null, RptDesc = null, RptCode = "C009", RptName = "前台业绩明细表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Analysis, RdlxName = null, RptDesc = null, RptCode = "C010", RptName = "前台业绩汇总表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Common, RptType = RptType.Analysis, RdlxName = null, RptDesc = null, RptCode = "C011", RptName = "入住分析表(按客源)", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Common, RptType = RptType.Analysis, RdlxName = null, RptDesc = null, RptCode = "C012", RptName = "入住分析表(按房型)", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Common, RptType = RptType.Analysis, RdlxName = null, RptDesc = null, RptCode = "C013", RptName = "入住分析表(按入住标准)", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Common, RptType = RptType.Analysis, RdlxName = null, RptDesc = null, RptCode = "C014", RptName = "会员入住分析表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Common, RptType = RptType.Analysis, RdlxName = null, RptDesc = null, RptCode = "C015", RptName = "单位入住分析表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Common, RptType = RptType.Analysis, RdlxName = null, RptDesc = null, RptCode = "C016", RptName = "中介入住分析表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Analysis, RdlxName = null, RptDesc = null, RptCode = "C017", RptName = "销售员业绩汇总表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Analysis, RdlxName = null, RptDesc = null, RptCode = "C018", RptName = "入住分析表-按渠道", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Analysis, RdlxName = null, RptDesc = null, RptCode = "C019", RptName = "接单员业绩汇总表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Analysis, RdlxName = null, RptDesc = null, RptCode = "C020", RptName = "接单员业绩明细表", PathData = data });
            }

            // Both D entries are Common category, so they also appear in CommonRptList.
            if (User.VerifyRolePerm(Constants.BBQX00fl))
            {
                //封账报表
                list.Add(new ReportModel { RptCategory = RptCategory.Common, RptType = RptType.Seal, RdlxName = null, RptDesc = null, RptCode = "D001", RptName = "异动报表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Common, RptType = RptType.Seal, RdlxName = null, RptDesc = null, RptCode = "D002", RptName = "冲调报表", PathData = data });

            }
            // From this block on every entry is Hotel category, so these groups reach only their
            // own type lists.
            if (User.VerifyRolePerm(Constants.BBQX00kz))
            {
                //结账、消费报表
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Account, RdlxName = null, RptDesc = null, RptCode = "E001", RptName = "结账汇总表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Account, RdlxName = null, RptDesc = null, RptCode = "E002", RptName = "结账汇总表-自定义类明细", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Account, RdlxName = null, RptDesc = null, RptCode = "E003", RptName = "结账明细表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Account, RdlxName = null, RptDesc = null, RptCode = "E004", RptName = "应收日报", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Account, RdlxName = null, RptDesc = null, RptCode = "E005", RptName = "前台结算明细表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Account, RdlxName = null, RptDesc = null, RptCode = "E006", RptName = "第三方应收明细表", PathData = data });
            }

            if (User.VerifyRolePerm(Constants.BBQX00hy))
            {
                //会员报表报表
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Member, RdlxName = null, RptDesc = null, RptCode = "F001", RptName = "会员消费排行表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Member, RdlxName = null, RptDesc = null, RptCode = "F002", RptName = "会员卡消费明细表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Member, RdlxName = null, RptDesc = null, RptCode = "F003", RptName = "会员卡充值明细表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Member, RdlxName = null, RptDesc = null, RptCode = "F004", RptName = "会员卡销售明细表", PathData = data });
            }

            if (User.VerifyRolePerm(Constants.BBQX00zj))
            {
                //中介挂账报表
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Medi, RdlxName = null, RptDesc = null, RptCode = "G001", RptName = "中介消费汇总表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Medi, RdlxName = null, RptDesc = null, RptCode = "G002", RptName = "中介挂账汇总表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Medi, RdlxName = null, RptDesc = null, RptCode = "G003", RptName = "中介挂账明细表", PathData = data });
            }

            // Tagged RptType.Uint, the value GetUnitRptList filters on.
            if (User.VerifyRolePerm(Constants.BBQX00dw))
            {
                //单位挂账报表
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Uint, RdlxName = null, RptDesc = null, RptCode = "H001", RptName = "单位消费汇总表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Uint, RdlxName = null, RptDesc = null, RptCode = "H002", RptName = "单位挂账汇总表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Uint, RdlxName = null, RptDesc = null, RptCode = "H003", RptName = "单位挂账明细表", PathData = data });
            }

            if (User.VerifyRolePerm(Constants.BBQX00sp))
            {
                //商品报表
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Goods, RdlxName = null, RptDesc = null, RptCode = "I001", RptName = "商品销售汇总", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Goods, RdlxName = null, RptDesc = null, RptCode = "I002", RptName = "商品销售明细", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Goods, RdlxName = null, RptDesc = null, RptCode = "I003", RptName = "早餐券发放日报", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Goods, RdlxName = null, RptDesc = null, RptCode = "I004", RptName = "早餐券发放明细表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Goods, RdlxName = null, RptDesc = null, RptCode = "I005", RptName = "早餐券回收明细表", PathData = data });
            }

            if (User.VerifyRolePerm(Constants.BBQX00dd))
            {
                //订单类报表
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Order, RdlxName = null, RptDesc = null, RptCode = "J001", RptName = "全天房订单明细表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Order, RdlxName = null, RptDesc = null, RptCode = "J002", RptName = "特殊房订单明细表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Order, RdlxName = null, RptDesc = null, RptCode = "J003", RptName = "钟点房订单明细表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Order, RdlxName = null, RptDesc = null, RptCode = "J004", RptName = "免费房订单明细表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Order, RdlxName = null, RptDesc = null, RptCode = "J005", RptName = "今日预离订单明细表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Order, RdlxName = null, RptDesc = null, RptCode = "J006", RptName = "反结订单明细表", PathData = data });
                list.Add(new ReportModel { RptCategory = RptCategory.Hotel, RptType = RptType.Order, RdlxName = null, RptDesc = null, RptCode = "J007", RptName = "入住订单汇总表", PathData = data });
            }
            // Returned in permission-block order, which every group list and search result
            // inherits.
            return list;
        }
    }
}
