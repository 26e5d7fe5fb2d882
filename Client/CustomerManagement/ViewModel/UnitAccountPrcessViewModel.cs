/*
 * Drives the unit account processing screen: a paged list of unit accounts and, for one selected
 * unit, five detail lists of charges, settlements, advance receipts and account books. Refresh
 * loads the main list through an asynchronous loader. It filters by the unit name and by a hotel
 * code, which comes from the logged-in user or, when the user has none, from the hotel picked in a
 * dialog. RefreshItem records which unit and which detail list to load, then sets IsBusyThis,
 * whose setter starts a background worker that dispatches on SelectedItemID. Each detail loader
 * swaps user ids for user names before storing its list on the unit model, and the current main
 * list can be exported to an Excel file.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Common;
using Common.CommonViewModel;
using Common.Command;
using CustomerManagement.Bussiness;
using Common.ViewModelBase;
using Common.Utils;
using Model.HotelModels;
using Microsoft.Practices.Prism.Regions;
using Model;
using System.Collections.Generic;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserService;
using Model.WareHouseService;
using Model.UserModels;
using Microsoft.Practices.Prism.Commands;
using Model.FinanceModels;
using Common.CommonView;

using Microsoft.Practices.Prism;
using Microsoft.Practices.Unity;
using GalaSoft.MvvmLight.Messaging;
using Common.Message;

namespace CustomerManagement.ViewModel
{
    /// <summary>
    /// Two busy flags are kept apart: Refresh uses the base IsBusy flag for the main list, while
    /// detail loads use this class's own IsBusyThis flag, so one kind of loading does not clear the
    /// other.
    /// </summary>
    public class UnitAccountPrcessViewModel : BaseViewModel, INotifyPropertyChanged
    {
        private IUnityContainer _unity;
        private IRegionManager _region;

        /// <summary>
        /// Created on the first read of RefreshCommand and reused on every later read.
        /// </summary>
        private RelayCommand _refreshcommand;
        /// <summary>
        /// Page used by the settled and unsettled detail loaders; Refresh ignores these two fields
        /// and uses its own arguments instead.
        /// </summary>
        public int pageIndex = Constants.PageIndex;
        public int pageSize = Constants.Pagesize;

        /// <summary>
        /// Stores the injected container and region manager and loads the first page of unit
        /// accounts as soon as the view model is built, before any message can arrive.
        /// </summary>
        public UnitAccountPrcessViewModel(IUnityContainer unity, IRegionManager region)
        {
            base.DisPlayName = "协议单位账务处理";
            _unity = unity;
            _region = region;
            Refresh(Common.Constants.PageIndex, Common.Constants.Pagesize);
            // Registered under the "Gua" token; only a message whose text equals the account
            // refresh notification reloads, any other text on that token is ignored, and the
            // reload always goes back to the first page rather than the current one.
            Messenger.Default.Register<NotificationMessage>(this, "Gua", nm =>
            {
                if (nm.Notification == "刷新账务")
                {
                    Refresh(Common.Constants.PageIndex, Common.Constants.Pagesize);
                }
            });
        }

        /// <summary>
        /// Unit name filter copied into the query on each Refresh; changing it raises change
        /// notification but does not reload by itself.
        /// </summary>
        private string unit_name;
        public string _unit_name
        {
            get { return this.unit_name; }
            set
            {
                this.unit_name = value;
                this.RaisePropertyChanged("_unit_name");
            }
        }

        /// <summary>
        /// 列表总体记录数的封装
        /// </summary>
        private DataPage<AClearingModel> _settledmediaccountPage;
        /// <summary>
        /// Paging wrapper for the settled charge rows of the selected unit; the getter creates an
        /// empty page on first read so bindings never see null.
        /// </summary>
        public DataPage<AClearingModel> SettledMediAccountListPage
        {
            get
            {
                if (_settledmediaccountPage == null)
                {
                    _settledmediaccountPage = new DataPage<AClearingModel>();
                }
                return _settledmediaccountPage;

            }
            set
            {
                this._settledmediaccountPage = value;
                RaisePropertyChanged("SettledMediAccountListPage");
            }
        }

        private DataPage<AClearingModel> _unSettledmediaccountPage;
        /// <summary>
        /// Same lazy rule for the unsettled rows; RefreshUnSettled replaces it with the service
        /// result and then reads its List.
        /// </summary>
        public DataPage<AClearingModel> UnSettledMediAccountListPage
        {
            get
            {
                if (_unSettledmediaccountPage == null)
                {
                    _unSettledmediaccountPage = new DataPage<AClearingModel>();
                }
                return _unSettledmediaccountPage;

            }
            set
            {
                this._unSettledmediaccountPage = value;
                RaisePropertyChanged("UnSettledMediAccountListPage");
            }
        }

        private DataPage<UnitAccountModel> _unitAccountPage = null;
        /// <summary>
        /// Holds the last page returned by the unit account query; Refresh assigns it inside the
        /// loader delegate and then copies its List into _UnitAcccountList.
        /// </summary>
        public DataPage<UnitAccountModel> UnitAccountPage
        {
            get
            {
                return _unitAccountPage ?? (_unitAccountPage = new DataPage<UnitAccountModel>());
            }
            set
            {
                _unitAccountPage = value;
                this.RaisePropertyChanged("UnitAccountPage");
            }
        }

        private ObservableCollection<UnitAccountModel> unitaccountlist;
        /// <summary>
        /// The rows shown in the main grid and the source of the export. Refresh clears it at once
        /// and later replaces the whole collection, so bound views see an empty list while loading
        /// runs.
        /// </summary>
        public ObservableCollection<UnitAccountModel> _UnitAcccountList
        {
            get
            {
                if (unitaccountlist == null)
                {
                    unitaccountlist = new ObservableCollection<UnitAccountModel>();
                }

                return unitaccountlist;

            }
            set
            {
                this.unitaccountlist = value;
                this.RaisePropertyChanged("_UnitAcccountList");


            }

        }

        private UnitAccountModel unitaccountitem;
        public UnitAccountModel _UnitAccountItem
        {
            get
            {
                return this.unitaccountitem;
            }
            set
            {
                this.unitaccountitem = value;
                this.RaisePropertyChanged("_UnitAccountItem");

            }

        }

        private string _HotelCode;
        /// <summary>
        /// Reading this returns null whenever HotelName is null and also clears the stored code, so
        /// a code set without a name is lost on the next read.
        /// </summary>
        public string HotelCode
        {
            get
            {
                if (HotelName == null)
                {
                    this._HotelCode = null;
                }
                return this._HotelCode;
            }
            set
            {
                this._HotelCode = value;
                this.RaisePropertyChanged("HotelCode");
            }
        }

        private string _HotelName;

        /// <summary>
        /// Every assignment, even of the same name, reloads the first page of unit accounts, and
        /// that reload reads HotelCode; ExecSelectHotel therefore sets the code before the name.
        /// </summary>
        public string HotelName
        {
            get { return this._HotelName; }
            set
            {
                this._HotelName = value;
                this.RaisePropertyChanged("HotelName");
                Refresh(Common.Constants.PageIndex, Common.Constants.Pagesize);
            }
        }
        private bool _IsBusy;

        /// <summary>
        /// Only a change from false to true starts a worker. While one is running, setting true
        /// again does nothing, so a second RefreshItem in that time only overwrites the selection
        /// without starting a load.
        /// </summary>
        public bool IsBusyThis
        {
            get { return _IsBusy; }
            set
            {
                if (_IsBusy != value)
                {
                    _IsBusy = value;
                    this.RaisePropertyChanged("IsBusyThis");
                    if (_IsBusy)
                    {
                        // A new worker per load; its DoWork runs on a thread-pool thread and reads
                        // SelectedItemID and SelectedItemModel when it starts.
                        BackgroundWorker _Worker = new BackgroundWorker();
                        _Worker.DoWork += new DoWorkEventHandler(OnBackgroundWorkerDoWork);
                        _Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnBackgroundWorkerRunWorkerCompleted);
                        _Worker.RunWorkerAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Detaches both handlers from the finished worker and clears IsBusyThis, which lets the
        /// next RefreshItem start a new worker. An exception thrown inside a loader is rethrown
        /// here only after the flag is cleared, so the busy state does not stay on.
        /// </summary>
        void OnBackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker _Worker = sender as BackgroundWorker;
            _Worker.DoWork -= new DoWorkEventHandler(OnBackgroundWorkerDoWork);
            _Worker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(OnBackgroundWorkerRunWorkerCompleted);
            IsBusyThis = false;
            if (e.Error != null)
            {
                throw e.Error;
            }
        }

        /// <summary>
        /// Dispatches on SelectedItemID: 0 unsettled charges, 1 settled charges, 2 settlement
        /// receipts, 3 advance receipts, 4 account books; any other value loads nothing and the
        /// worker just completes.
        /// </summary>
        void OnBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            switch (SelectedItemID)
            {
                case 0:
                    this.RefreshUnSettled(SelectedItemModel);
                    break;
                case 1:
                    this.RefreshSettled(SelectedItemModel);
                    break;
                case 2:
                    this.RefreshGathering(SelectedItemModel);
                    break;
                case 3:
                    this.RefreshAdvance(SelectedItemModel);
                    break;
                case 4:
                    this.RefreshAccount(SelectedItemModel);
                    break;
                default:
                    break;
            }
        }

        private string _BusyContent = Constants.TOOLTIPSLEEP;
        /// <summary>
        /// 刷新时提示内容
        /// </summary>
        public string BusyContentThis
        {
            get { return _BusyContent; }
            set
            {
                _BusyContent = value;
                this.RaisePropertyChanged("BusyContentThis");
            }
        }

        /// <summary>
        /// Entry point for the detail tabs: p chooses the loader as in OnBackgroundWorkerDoWork, so
        /// RefreshItem(unit, 1) loads the unit's settled charges. The selection must be stored
        /// before IsBusyThis is set, because setting the flag starts the worker that reads it.
        /// </summary>
        public void RefreshItem(UnitAccountModel model, int p)
        {
            SelectedItemID = p;
            SelectedItemModel = model;
            IsBusyThis = true;
        }

        private int _SelectedItemID;
        public int SelectedItemID
        {
            get { return _SelectedItemID; }
            set
            {
                _SelectedItemID = value;
                this.RaisePropertyChanged("SelectedItemID");
            }
        }
        private UnitAccountModel _SelectedItemModel;
        public UnitAccountModel SelectedItemModel
        {
            get { return _SelectedItemModel; }
            set
            {
                _SelectedItemModel = value;
                this.RaisePropertyChanged("SelectedItemModel");
            }
        }

        /// <summary>
        /// Reloads the main list. The link-system flag and the current hotel code are read on the
        /// calling thread before loading starts; the query runs in the first delegate, and the
        /// second delegate clears base.IsBusy once loading ends.
        /// </summary>
        public void Refresh(int pageindex, int pagesize)
        {

            _UnitAcccountList.Clear();

            // When this flag is false, rows belonging to another hotel are marked as not
            // modifiable in the loop below.
            bool UnitGua = Model.ServiceConnect.HotelConnect.GetLinkSystemControl(Constants.U_Gua);
            string hotelcode = Common.User.GetHotel()._hotel_code;

            ObservableCollection<UnitAccountModel> UnitAccount = new ObservableCollection<UnitAccountModel>();
            base.IsBusy = true;
            AsyncLoadData loaddata = new AsyncLoadData();
            loaddata.LoadData(delegate
            {
                TUMedi condition = new TUMedi();
                condition._unit_name = this._unit_name;
                // Customer type 0 is passed for the unit list, while RefreshAccount queries
                // account books with type 1.
                condition._custom_type = 0;
                // Hotel filter: the user's own hotel code when it is not blank, otherwise the code
                // picked through SelectHotelCommand, which reads as null while no hotel name is
                // set.
                if (!string.IsNullOrWhiteSpace(Common.User.GetUser()._hotel_code))
                {
                    condition._hotel_code = Common.User.GetUser()._hotel_code;
                }
                else
                {
                    condition._hotel_code = this.HotelCode;
                }
                UnitAccountPage = UserConnect.QueryUnitAttcounPage(condition, new Model.UserService.PageUtil { _pageIndex = pageindex, _pagesize = pagesize });

                var list = UnitAccountPage.List;

                // Example: own hotel "H01", row hotel "H02" and flag false give IsPrcessModify
                // false. With the flag true, or for a row of "H01", the row stays as the service
                // returned it, since this loop never sets the flag to true.
                foreach (UnitAccountModel item in list)
                {
                    if (item._hotel_code != hotelcode && UnitGua == false)
                    {
                        item.IsPrcessModify = false;
                    }

                    UnitAccount.Add(item);
                }
                // The collection is replaced as a whole rather than filled in place, so the view
                // gets one change notification for the new list.
                _UnitAcccountList = UnitAccount;

            }, delegate
            {
                base.IsBusy = false;
            });
        }

        /// <summary>
        /// Always reloads the first page with the default page size, whatever page is currently
        /// shown.
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                if (_refreshcommand == null)
                {
                    _refreshcommand = new RelayCommand(param =>
                    {


                        Refresh(Common.Constants.PageIndex, Common.Constants.Pagesize);
                    });
                }

                return _refreshcommand;
            }
        }

        /// <summary>
        /// A new command object is built on each read, and it can always execute.
        /// </summary>
        public DelegateCommand SelectHotelCommand
        {
            get
            {
                return new DelegateCommand(ExecSelectHotel, CanExecSelectHotel);
            }
        }

        /// <summary>
        /// Opens the hotel picker modally and takes its choice only when the dialog's view model
        /// has a selected hotel with a code; otherwise the current filter is left unchanged.
        /// </summary>
        private void ExecSelectHotel()
        {
            SelectHotel win = new SelectHotel();
            win.ShowDialog();
            if (win != null)
            {
                SelectHotelVm vm = win.DataContext as SelectHotelVm;
                if (vm != null && vm.SelectHotel._hotel_code != null)
                {
                    // Code first, then name: the HotelName setter triggers Refresh, which reads
                    // HotelCode, so the reverse order would start a reload with the previous code.
                    this.HotelCode = vm.SelectHotel._hotel_code;
                    this.HotelName = vm.SelectHotel._name;
                 
                }
                
            }
        }

        private bool CanExecSelectHotel()
        {
            return true;
        }

        #region 取得锦成本的账
        /// <summary>
        /// 取得消费单位的锦成本
        /// </summary>
        public void RefreshUnSettled(UnitAccountModel unit)
        {
            // Runs on the worker thread. Builds the rows for one page of unsettled charges (settle
            // flag 0, unit charge business type), then totals over all matching rows.
            unit._UnSettledMediAccountList.Clear();
            ObservableCollection<AClearingModel> unSettledList = new ObservableCollection<AClearingModel>();

            THUnitAccount conditionUnSettled = new THUnitAccount()
            {
                _custom_acc = unit._archives_no,
                _is_settle = 0,
                _business_type = "YW-JS-GZ-DW"
            };
            // Same hotel rule as Refresh: the user's code when set, else the picked one.
            if (!string.IsNullOrEmpty(Common.User.GetUser()._hotel_code))
            {
                conditionUnSettled._hotel_code = Common.User.GetUser()._hotel_code;
            }
            else
            {
                conditionUnSettled._hotel_code = this.HotelCode;
            }
            // Only one page, at pageIndex and pageSize, is fetched and mapped into rows.
            this.UnSettledMediAccountListPage = HotelConnect.SelectUnitAccountPage(conditionUnSettled, new Model.RoomModels.PageUtil { _pageIndex = this.pageIndex, _pagesize = this.pageSize });
            foreach (var item in UnSettledMediAccountListPage.List)
            {
                AClearingModel model = new AClearingModel() { _UnitAccount = item._UnitAccount, _room_no = item._room_no, _name = item._name };
                // Rows with a source show the business detail followed by the order number in the
                // room column; detail "R" and order "0007" give "R0007".
                if (!string.IsNullOrEmpty(item._UnitAccount._source))
                {
                    model._room_no = item._UnitAccount._business_detail + item._UnitAccount._order_no;
                }
                unSettledList.Add(model);
            }

            // The totals come from an unpaged query with the same condition, so they cover every
            // matching row. With 25 unsettled rows and a page size of 20, the grid shows 20 rows
            // while UnSettleTotalNum is 25.
            var num = HotelConnect.SelectUnitAccount(conditionUnSettled);
            UnSettleTotalNum = num.Count;
            UnSettleTotalMoney = num.Sum(x => x._UnitAccount._money).ToString();
            // Replaces each creator id with that user's name, one user lookup per row. "System"
            // and null are skipped, and an id with no matching user is kept as it is through
            // DefaultIfEmpty.
            unSettledList
                .Where(x => x._UnitAccount._creater != "System" && x._UnitAccount._creater != null)
                .ToList().ForEach(x => x._UnitAccount._creater = WareHouseConnect.SearchHUser(new THUser() { _user_id = x._UnitAccount._creater }).Select(u => u._name).DefaultIfEmpty(x._UnitAccount._creater).First());

            // The finished list is assigned to the unit model in one step, after the old one was
            // cleared at the start.
            unit._UnSettledMediAccountList = unSettledList;
            // pageIndex is the page the tab's pager asked for; the view sets the first on each tab load.
            this.UnSettledMediAccountListPage.PageUtilAcc._pageIndex = this.pageIndex;
        }

        /// <summary>
        /// Mirror of RefreshUnSettled with settle flag 1; it fills the settled page, the settled
        /// totals and the unit's settled list with the same room-number and creator-name rules.
        /// </summary>
        public void RefreshSettled(UnitAccountModel unit)
        {
            unit._SettledMediAccountList.Clear();
            ObservableCollection<AClearingModel> settledList = new ObservableCollection<AClearingModel>();
            THUnitAccount conditionSettled = new THUnitAccount()
            {
                _custom_acc = unit._archives_no,
                _is_settle = 1,
                _business_type = "YW-JS-GZ-DW"
            };
            if (!string.IsNullOrEmpty(Common.User.GetUser()._hotel_code))
            {
                conditionSettled._hotel_code = Common.User.GetUser()._hotel_code;
            }
            else
            {
                conditionSettled._hotel_code = this.HotelCode;
            }
            this.SettledMediAccountListPage = HotelConnect.SelectUnitAccountPage(conditionSettled, new Model.RoomModels.PageUtil { _pageIndex = this.pageIndex, _pagesize = this.pageSize });
            foreach (var item in SettledMediAccountListPage.List)
            {
                AClearingModel model = new AClearingModel() { _UnitAccount = item._UnitAccount, _room_no = item._room_no, _name = item._name, };
                if (!string.IsNullOrEmpty(item._UnitAccount._source))
                {
                    model._room_no = item._UnitAccount._business_detail + item._UnitAccount._order_no;
                }                
                settledList.Add(model);
            }


            var num = HotelConnect.SelectUnitAccount(conditionSettled);
            SettleTotalNum = num.Count;
            SettleTotalMoney = num.Sum(x => x._UnitAccount._money).ToString();
            settledList
                .Where(x => x._UnitAccount._creater != "System" && x._UnitAccount._creater != null)
                .ToList().ForEach(x => x._UnitAccount._creater = WareHouseConnect.SearchHUser(new THUser() { _user_id = x._UnitAccount._creater }).Select(u => u._name).DefaultIfEmpty(x._UnitAccount._creater).First());

            unit._SettledMediAccountList = settledList;
            this.SettledMediAccountListPage.PageUtilAcc._pageIndex = this.pageIndex;
        }

        /// <summary>
        /// Loads settlement receipts for the unit. With a user hotel code it calls
        /// SearchHUnitAccount, otherwise LS_SearchHUnitAccount; neither call adds a hotel filter
        /// here, and the result is not paged.
        /// </summary>
        public void RefreshGathering(UnitAccountModel unit)
        {
            unit._GatheringAccountList.Clear();
            ObservableCollection<THUnitAccount> list = new ObservableCollection<THUnitAccount>();    //查询类
            ObservableCollection<AClearingModel> unitaccountlist = new ObservableCollection<AClearingModel>();   //返回对象
            if (!string.IsNullOrEmpty(Common.User.GetUser()._hotel_code))
            {
                list = HotelConnect.SearchHUnitAccount(new THUnitAccount() { _custom_acc = unit._archives_no });
            }
            else
            {
                list = HotelConnect.LS_SearchHUnitAccount(new THUnitAccount() { _custom_acc = unit._archives_no });
            }

            // All hotels are fetched once so each row's hotel name can be looked up locally; a row
            // whose hotel code matches none gets a null name.
            ObservableCollection<THHotel> hotelList = HotelConnect.SearchHHotelList(new THHotel());

            foreach (var item in list)
            {
                // Only the payment types used for settling unit charges pass, plus any type
                // containing the custom code; other rows for the unit, such as charges or advance
                // receipts, are dropped.
                if (item._business_type.Equals("YW-DWJS-SK-XJ") ||
                   item._business_type.Equals("YW-DWJS-SK-YHK") ||
                   item._business_type.Equals("YW-DWJS-YSK") ||
                   item._business_type.Equals("YW-DWJS-ZP") ||
                   item._business_type.Equals("YW-DWJS-MD") ||
                   item._business_type.Equals("YW-DWJS-HYK") ||
                   item._business_type.Equals("YW-DWJS-SK-AliPay") ||
                   item._business_type.Equals("YW-DWJS-SK-WeChatPay") ||
                   item._business_type.Contains("YW-JS-ZDY")
                   )
                {
                    AClearingModel model = new AClearingModel() { _UnitAccount = item };

                    // Fixed labels cover the six standard payment types, while WeChat, Alipay and
                    // custom types show the row's own business detail instead. The Contains test
                    // comes last, so exact matches are tried first.
                    if (item._business_type.Equals("YW-DWJS-SK-XJ"))
                        model._business_type = "单位结算-现金";
                    else if (item._business_type.Equals("YW-DWJS-SK-YHK"))
                        model._business_type = "单位结算-银行卡";
                    else if (item._business_type.Equals("YW-DWJS-YSK"))
                        model._business_type = "单位结算-预收款";
                    else if (item._business_type.Equals("YW-DWJS-ZP"))
                        model._business_type = "单位结算-支票";
                    else if (item._business_type.Equals("YW-DWJS-MD"))
                        model._business_type = "单位结算-免单";
                    else if (item._business_type.Equals("YW-DWJS-HYK"))
                        model._business_type = "单位结算-会员卡";
                    else if (item._business_type.Equals("YW-DWJS-SK-WeChatPay"))
                        model._business_type = item._business_detail;
                    else if (item._business_type.Equals("YW-DWJS-SK-AliPay"))
                        model._business_type = item._business_detail;
                    else if (item._business_type.Contains("YW-JS-ZDY"))
                        model._business_type = item._business_detail;


                    model._hotelname = hotelList.Where(X => X._hotel_code == item._hotel_code).Select(X => X._name).FirstOrDefault();

                    unitaccountlist.Add(model);
                }
            }

            // Same id-to-name swap as in the other loaders, one lookup per row.
            unitaccountlist
                .Where(x => x._UnitAccount._creater != "System" && x._UnitAccount._creater != null)               
                .ToList()
                .ForEach(x => x._UnitAccount._creater = WareHouseConnect.SearchHUser(new THUser() { _user_id = x._UnitAccount._creater }).Select(u => u._name).DefaultIfEmpty(x._UnitAccount._creater).First());

            unit._GatheringAccountList = unitaccountlist;
        }

        /// <summary>
        /// Same query path and hotel-name lookup as RefreshGathering, but keeps only the three
        /// advance-receipt types and labels them as cash, bank card or cheque advance receipts.
        /// </summary>
        public void RefreshAdvance(UnitAccountModel unit)
        {
            unit._AdvanceAccountList.Clear();
            ObservableCollection<THUnitAccount> list = new ObservableCollection<THUnitAccount>();    //查询类
            ObservableCollection<AClearingModel> unitaccountlist = new ObservableCollection<AClearingModel>();   //返回对象
            if (!string.IsNullOrEmpty(Common.User.GetUser()._hotel_code))
            {
                list = HotelConnect.SearchHUnitAccount(new THUnitAccount() { _custom_acc = unit._archives_no });
            }
            else
            {
                list = HotelConnect.LS_SearchHUnitAccount(new THUnitAccount() { _custom_acc = unit._archives_no });
            }

            ObservableCollection<THHotel> hotelList = HotelConnect.SearchHHotelList(new THHotel());

            foreach (var item in list)
            {
                if (item._business_type.Equals("YW-DWYSK-XJ") || item._business_type.Equals("YW-DWYSK-YHK") || item._business_type.Equals("YW-DWYSK-ZP"))
                {
                    AClearingModel model = new AClearingModel() { _UnitAccount = item };

                    if (item._business_type.Equals("YW-DWYSK-XJ"))
                        model._business_type = "预收款-现金";
                    else if (item._business_type.Equals("YW-DWYSK-YHK"))
                        model._business_type = "预收款-银行卡";
                    else if (item._business_type.Equals("YW-DWYSK-ZP"))
                        model._business_type = "预收款-支票";

                    model._hotelname = hotelList.Where(X => X._hotel_code == item._hotel_code).Select(X => X._name).FirstOrDefault();

                    unitaccountlist.Add(model);
                }
            }

            unitaccountlist
                .Where(x => x._UnitAccount._creater != "System" && x._UnitAccount._creater != null)
               .ToList()
               .ForEach(x => x._UnitAccount._creater = WareHouseConnect.SearchHUser(new THUser() { _user_id = x._UnitAccount._creater }).Select(u => u._name).DefaultIfEmpty(x._UnitAccount._creater).First());

            unit._AdvanceAccountList = unitaccountlist;
        }

        /// <summary>
        /// Loads the unit's account books with customer type 1 and stores them on AccSetManageList.
        /// Both the creator and the settling person are resolved from user ids to names, each with
        /// the same "System" and null exclusions. Exceptions are rethrown unchanged, so they
        /// surface as the worker's error in the completion handler.
        /// </summary>
        public void RefreshAccount(UnitAccountModel unit)
        {
            THAccountBook model = new THAccountBook();
            ObservableCollection<AClearingModel> unitAccountMainManager = new ObservableCollection<AClearingModel>();
            try
            {
                unit.AccSetManageList.Clear();
                ObservableCollection<THAccountBook> list = new ObservableCollection<THAccountBook>();
                // The hotel code here always comes from Common.User.GetHotel, not from the picked
                // HotelCode.
                model.HotelCode = Common.User.GetHotel()._hotel_code; model.ArchivesNo = unit._archives_no; model.CustomeType = 1;
                list = HotelConnect.SearchHAccountBook(model).List;
                foreach (var item in list)
                {
                    AClearingModel cmodel = new AClearingModel() { _AccountBook = item };
                    unitAccountMainManager.Add(cmodel);
                }
                unitAccountMainManager
                .Where(x => x._AccountBook.Creater != "System" && x._AccountBook.Creater != null)
               .ToList()
               .ForEach(x => x._AccountBook.Creater = WareHouseConnect.SearchHUser(new THUser() { _user_id = x._AccountBook.Creater }).Select(u => u._name).DefaultIfEmpty(x._AccountBook.Creater).First());
                unitAccountMainManager
               .Where(x => x._AccountBook.SettleMen != "System" && x._AccountBook.SettleMen != null)
              .ToList()
              .ForEach(x => x._AccountBook.SettleMen = WareHouseConnect.SearchHUser(new THUser() { _user_id = x._AccountBook.SettleMen }).Select(u => u._name).DefaultIfEmpty(x._AccountBook.SettleMen).First());

                unit.AccSetManageList = unitAccountMainManager;
            }
            catch (Exception)
            {

                throw;
            }

        }
        #endregion

        #region 控制属性
        /// <summary>
        /// Count of all unsettled rows of the last loaded unit; every unit shares this one value,
        /// and only RefreshUnSettled writes it.
        /// </summary>
        private int unSettleTotalNum;
        public int UnSettleTotalNum
        {
            get { return this.unSettleTotalNum; }
            set
            {
                this.unSettleTotalNum = value;
                this.RaisePropertyChanged("UnSettleTotalNum");
            }
        }

        /// <summary>
        /// Sum of the money field over the same rows, stored as the default string form of that
        /// sum.
        /// </summary>
        private string unSettleTotalMoney;
        /// <summary>
        /// 总消费额合计
        /// </summary>
        public string UnSettleTotalMoney
        {
            get { return this.unSettleTotalMoney; }
            set
            {
                this.unSettleTotalMoney = value;
                this.RaisePropertyChanged("UnSettleTotalMoney");
            }
        }

        /// <summary>
        /// Settled count; only RefreshSettled writes it, and SettleTotalMoney below is filled the
        /// same way.
        /// </summary>
        private int settleTotalNum;
        public int SettleTotalNum
        {
            get { return this.settleTotalNum; }
            set
            {
                this.settleTotalNum = value;
                this.RaisePropertyChanged("SettleTotalNum");
            }
        }

        private string settleTotalMoney;
        /// <summary>
        /// 总挂账额合计
        /// </summary>
        public string SettleTotalMoney
        {
            get { return this.settleTotalMoney; }
            set
            {
                this.settleTotalMoney = value;
                this.RaisePropertyChanged("SettleTotalMoney");
            }
        }

        #endregion

        #region 导出

        /// <summary>
        /// 导出命令
        /// </summary>
        public DelegateCommand<object> ExportCommand
        {
            // Like SelectHotelCommand, a fresh command on each read; the command parameter is
            // ignored.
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
        /// <summary>
        /// 导出
        /// </summary>
        private void ExportData()
        {
            // Asks for the save path first; when that step returns false, nothing is built or
            // written.
            ExportToExcelByNPOI<UnitAccountModel, List<UnitAccountModel>> myExport = new ExportToExcelByNPOI<UnitAccountModel, List<UnitAccountModel>>();
            //保存文件对话框先出
            bool saveResult = myExport.SetSavePath("单位账务处理");
            if (saveResult)
            {
                // The rows, the column dictionary and the value transform are all handed to the
                // exporter before GenerateExcel runs.
                myExport.dataToExport = CreateExportDataSoure();
                myExport.customExportData = CreateDic();
                myExport.GenerateExcel(DataTransformFunc);
            }
        }

        /// <summary>
        /// Passes every value through unchanged, so cells receive the property values as they are.
        /// </summary>
        private object DataTransformFunc(string name, object value)
        {
            return value;
        }
        /// <summary>
        /// 创建列格式字典
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, string> CreateDic()
        {
            // Keys are UnitAccountModel property names and values are the column headers written
            // to the sheet.
            Dictionary<string, string> fieldDic = new Dictionary<string, string>();
            fieldDic.Add("_unit_name", "名称");
            // The consuming-hotel column is added only when the user has no hotel code of their
            // own.
            if (string.IsNullOrWhiteSpace(Common.User.GetUser()._hotel_code))
            {
                fieldDic.Add("_hotel_name", "消费酒店");
            }
            fieldDic.Add("_dwgz", "已挂账总额");
            fieldDic.Add("_xj", "现金");
            fieldDic.Add("_yhk", "银行卡");
            fieldDic.Add("_hyk", "会员卡");
            fieldDic.Add("_zp", "支票");
            fieldDic.Add("_md", "免单");
            fieldDic.Add("_qt", "其他");
            fieldDic.Add("_jsysk", "预收款");
            fieldDic.Add("_dwwjsze", "未结算总额");
            fieldDic.Add("_yskye", "预收款余额");
            fieldDic.Add("_unit_attach_amount", "挂账额度");
            fieldDic.Add("_dwgzsyed", "挂账剩余额度");
            return fieldDic;
        }
        /// <summary>
        /// 创建导出数据源
        /// </summary>
        /// <returns></returns>
        private List<UnitAccountModel> CreateExportDataSoure()
        {
            // Copies the rows currently in the grid, so only the loaded page is exported, not
            // every unit that matches the filter.
            return _UnitAcccountList.ToList();
        }

        #endregion


    }
}
