/*
 * Loads a paged list of intermediary customer accounts filtered by name and type and, for one
 * selected customer, fills one of six account lists on a background worker. Refresh builds a
 * TUMedi query from _medi_name and _MediTypeItem and replaces _UnitAcccountList with a server
 * page; it runs at construction, from RefreshCommand and on a messenger notification. RefreshItem
 * stores a tab index and customer, then sets IsBusy2, whose setter starts a BackgroundWorker that
 * dispatches on SelectedItemID to one Refresh* method, and the completion handler clears IsBusy2
 * again. Each detail method wraps records in AClearingModel, swaps user ids for names and assigns
 * the result to the customer's list. ExportCommand writes the loaded customer rows to Excel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.ViewModelBase;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using Model;
using Model.HotelModels;
using Model.HotelService;
using Model.UserModels;
using Model.UserService;
using System.ComponentModel;
using System.Collections.ObjectModel;
using Common;
using Model.ServiceConnect;
using Common.Command;
using CustomerManagement.Bussiness;
using System.Data;
using Model.WareHouseStruct;

namespace CustomerManagement.ViewModel
{
    public class IntermediarAccountProcessViewModel : BaseViewModel, INotifyPropertyChanged
    {
        private IUnityContainer _unity;
        private IRegionManager _region;

        public IntermediarAccountProcessViewModel(IUnityContainer unity, IRegionManager region)
        {
            this.DisPlayName = "中介账务处理";
            this._unity = unity;
            this._region = region;
            #region 消息处理
            //收到刷新消息后刷新数据源
            Messenger.Default.Register<GalaSoft.MvvmLight.Messaging.NotificationMessage>(this, "Gua", (nm) =>
            {
                // Only messages sent with the token "Gua" reach this handler, and of those only
                // the one whose notification text matches reloads the list. The reload always
                // starts from Constants.PageIndex, not from the page the user is on.
                if (nm.Notification == "刷新账务")
                {
                    Refresh(Constants.PageIndex, Constants.Pagesize);
                }
            });
            #endregion
            // Initial load, run after the registration so the screen has data as soon as it is
            // built.
            Refresh(Constants.PageIndex, Constants.Pagesize);
        }

        /// <summary>
        /// Rebuilds the query criteria in the medi field and replaces the customer list with one
        /// server page. The hotel code is added only when a type item is selected, and the
        /// "MEDI-ALL" item turns into an empty type filter. With no type item, the type filter is
        /// empty and the hotel code keeps TUMedi's default. _MediTypeItem becomes non-null as soon
        /// as _MediTypeList is read.
        /// </summary>
        public void Refresh(int pageindex, int pagesize)
        {
            // Empties the collection currently exposed before the query runs. The assignment below
            // then replaces it with a new collection and raises the change.
            this._UnitAcccountList.Clear();
            medi = new TUMedi();
            medi._medi_name = _medi_name;
            if (_MediTypeItem!=null)
            {

                medi._hotel_code = User.GetUser()._hotel_code;
                medi._type_code = _MediTypeItem._code != "MEDI-ALL" ? _MediTypeItem._code : string.Empty;
            }
            else
            {
                medi._type_code = string.Empty;
            }

            // The page object carries the paging data for the view, and the list taken from it on
            // the next line is its List, so both refer to the same rows.
            this.UnitAccountPage = UserConnect.QuerUMediAccountPage(medi, new Model.UserService.PageUtil() { _pageIndex = pageindex, _pagesize = pagesize });
            _UnitAcccountList = this.UnitAccountPage.List;
        }

        /// <summary>
        /// Fills the customer's unsettled list (_is_settle 0) with one page of records of a single
        /// fixed business type. It also sets the unsettled count and money total from a second,
        /// unpaged query with the same criteria. The hotel code is added only when the current user
        /// has one. The parameter named medi hides the field of the same name.
        /// </summary>
        public void RefreshUnSettled(UnitAccountModel medi, int pageindex, int pagesize)
        {
            medi._UnSettledMediAccountList.Clear();
            ObservableCollection<AClearingModel> list1 = new ObservableCollection<AClearingModel>();
            // The business type in the query is fixed, so this tab shows records of that one type
            // only. Between customers only _custom_acc changes.
            THUnitAccount _model = new THUnitAccount() { _custom_acc = medi._medi_code, _is_settle = 0, _business_type = "YW-JS-GZ-ZJ" };
            if (!string.IsNullOrEmpty(Common.User.GetUser()._hotel_code))
            {
                _model._hotel_code = Common.User.GetUser()._hotel_code;
            }

            // The paged query and the full query below use the same _model, so the totals cover
            // every matching record, not just this page.
            UnSettledMediAccountListPage = HotelConnect.SelectUnitAccountPage(_model, new Model.RoomModels.PageUtil() { _pageIndex = pageindex, _pagesize = pagesize });
            foreach (var item in UnSettledMediAccountListPage.List)
            {
                // Only the account, room number and name are carried over into the wrapper.
                AClearingModel model1 = new AClearingModel()
                {
                    _UnitAccount = item._UnitAccount,

                    _room_no = item._room_no,
               
                    _name=item._name

                };

                list1.Add(model1);
            }

            ObservableCollection<AClearingModel> list2 = HotelConnect.SelectUnitAccount(_model);
          
                // Example: three matching records of 100, 50.5 and 0 give UnSettleTotalNum 3 and
                // UnSettleTotalMoney "150.5". The total is kept as text made by the default
                // ToString.
                UnSettleTotalNum = list2.Count;
                UnSettleTotalMoney = list2.Sum(x => x._UnitAccount._money).ToString();

                // Replaces creator user ids with display names, leaving "System" and null as they
                // are. An id that matches no user is left as it is. Only the current page is resolved,
                // one lookup per record.
                list1.Where(x => x._UnitAccount._creater != "System"   && x._UnitAccount._creater != null).ToList().ForEach(x =>
                {
                    x._UnitAccount._creater = WareHouseConnect.SearchHUser(new THUser() { _user_id = x._UnitAccount._creater }).Select(u => u._name).DefaultIfEmpty(x._UnitAccount._creater).First();
                });

                // Assigning the new collection replaces the one cleared at the top, so the
                // customer's list is only filled once this line runs.
                medi._UnSettledMediAccountList = list1;
            
        }

        /// <summary>
        /// Same steps as RefreshUnSettled but with _is_settle 1, filling the settled list and the
        /// SettleTotalNum/SettleTotalMoney pair.
        /// </summary>
        public void RefreshSettled(UnitAccountModel medi, int pageindex, int pagesize)
        {
            medi._SettledMediAccountList.Clear();
            ObservableCollection<AClearingModel> list1 = new ObservableCollection<AClearingModel>();
            THUnitAccount _model = new THUnitAccount() { _custom_acc = medi._medi_code, _is_settle = 1, _business_type = "YW-JS-GZ-ZJ" };
            if (!string.IsNullOrEmpty(Common.User.GetUser()._hotel_code))
            {
                _model._hotel_code = Common.User.GetUser()._hotel_code;
            }

            SettledMediAccountListPage = HotelConnect.SelectUnitAccountPage(_model, new Model.RoomModels.PageUtil() { _pageIndex = pageindex, _pagesize = pagesize });
            foreach (var item in SettledMediAccountListPage.List)
            {
                AClearingModel model1 = new AClearingModel()
                {
                    _UnitAccount = item._UnitAccount,

                    _room_no = item._room_no,
                    _name = item._name

                };

                list1.Add(model1);
            }
            // Unpaged query with the same criteria. Its count and money sum give the settled
            // totals whatever the page size.
            ObservableCollection<AClearingModel> list2 = HotelConnect.SelectUnitAccount(_model);
           
            SettleTotalNum = list2.Count;
                SettleTotalMoney = list2.Sum(x => x._UnitAccount._money).ToString();

                // Same creator lookup as in RefreshUnSettled: one user search per record, with
                // unmatched ids kept.
                list1.Where(x => x._UnitAccount._creater != "System" && x._UnitAccount._creater != null).ToList().ForEach(x =>
                    {
                        x._UnitAccount._creater = WareHouseConnect.SearchHUser(new THUser() { _user_id = x._UnitAccount._creater }).Select(u => u._name).DefaultIfEmpty(x._UnitAccount._creater).First();
                    });


                medi._SettledMediAccountList = list1;
            
        }

        /// <summary>
        /// Lists the customer's settlement-payment records. The server query filters only by
        /// customer code, so every record type comes back and the filtering is done in the loop.
        /// </summary>
        public void RefreshGathering(UnitAccountModel medi)
        {
            medi._GatheringAccountList.Clear();
            ObservableCollection<AClearingModel> list1 = new ObservableCollection<AClearingModel>();
            ObservableCollection<THUnitAccount> model = HotelConnect.SearchHUnitAccount(new THUnitAccount() { _custom_acc = medi._medi_code });
            foreach( var item in  model)
            {
               
               // Keeps records whose code equals one of the nine exact codes, plus any code that
               // contains the custom code string anywhere. string.Equals and Contains compare
               // ordinally and case-sensitively, so a code that differs only in case is dropped.
               if (item._business_type.Equals("YW-DWJS-SK-XJ") || item._business_type.Equals("YW-DWJS-SK-YHK") || item._business_type.Equals("YW-DWJS-YSK") || item._business_type.Equals("YW-DWJS-ZP") || item._business_type.Equals("YW-DWJS-MD") || item._business_type.Equals("YW-DWJS-HYK") || item._business_type.Equals("YW-DWJS-ZFYJ") || item._business_type.Equals("YW-DWJS-SK-AliPay") || item._business_type.Equals("YW-DWJS-SK-WeChatPay") || item._business_type.Contains("YW-JS-ZDY"))
               {


                   // Seven codes get a fixed label. The two payment-app codes and the custom codes
                   // show the record's own _business_detail instead. The Contains branch comes
                   // last, so it only catches codes that no exact match took.
                   AClearingModel _models = new AClearingModel() { _UnitAccount = item };
                   if (item._business_type.Equals("YW-DWJS-SK-XJ"))
                   {
                       _models._business_type = "单位结算-现金";
                   }
                   else if (item._business_type.Equals("YW-DWJS-SK-YHK"))
                   {
                       _models._business_type = "单位结算-银行卡";
                   }
                   else if (item._business_type.Equals("YW-DWJS-YSK"))
                   {
                       _models._business_type = "单位结算-预收款";
                   }
                   else if (item._business_type.Equals("YW-DWJS-ZFYJ"))
                   {
                       _models._business_type = "单位结算-佣金";
                   }
                   else if (item._business_type.Equals("YW-DWJS-ZP"))
                   {
                       _models._business_type = "单位结算-支票";
                   }
                   else if (item._business_type.Equals("YW-DWJS-MD"))
                   {
                       _models._business_type = "单位结算-免单";
                   }
                   else if (item._business_type.Equals("YW-DWJS-HYK"))
                   {
                       _models._business_type = "单位结算-会员卡";
                   }
                   else if (item._business_type.Equals("YW-DWJS-SK-WeChatPay"))
                   {
                       _models._business_type = item._business_detail;
                   }
                   else if (item._business_type.Equals("YW-DWJS-SK-AliPay"))
                   {
                       _models._business_type = item._business_detail;
                   }
                   else if (item._business_type.Contains("YW-JS-ZDY"))
                   {
                       _models._business_type = item._business_detail;
                   }
                   list1.Add(_models);
               }
              
                
            }

            // Runs after filtering, so only the records kept cost a user search each.
            list1.Where(x => x._UnitAccount._creater != "System" && x._UnitAccount._creater != null).ToList().ForEach(x =>
            {
                x._UnitAccount._creater = WareHouseConnect.SearchHUser(new THUser() { _user_id = x._UnitAccount._creater }).Select(u => u._name).DefaultIfEmpty(x._UnitAccount._creater).First();
            });
            medi._GatheringAccountList = list1;
        }

        /// <summary>
        /// Lists the customer's advance-payment receipts. Every record of the customer is fetched,
        /// and only the three advance codes are kept, each with a fixed label; any other type is
        /// ignored.
        /// </summary>
        public void RefreshAdvance(UnitAccountModel medi)
        {
            medi._AdvanceAccountList.Clear();
            ObservableCollection<AClearingModel> list1 = new ObservableCollection<AClearingModel>();
            // No type or settle filter is sent here, so the whole account history of the customer
            // is loaded on each call.
            ObservableCollection<THUnitAccount> model = HotelConnect.SearchHUnitAccount(new THUnitAccount() { _custom_acc = medi._medi_code });
            foreach (var item in model)
            {
                if (item._business_type.Equals("YW-DWYSK-XJ") || item._business_type.Equals("YW-DWYSK-YHK")|| item._business_type.Equals("YW-DWYSK-ZP"))
                {


                    AClearingModel _models = new AClearingModel() { _UnitAccount = item };
                    if (item._business_type.Equals("YW-DWYSK-XJ") )
                    {
                        _models._business_type = "预收款-现金";
                    }
                    else if (item._business_type.Equals("YW-DWYSK-YHK"))
                    {
                        _models._business_type = "预收款-银行卡";
                    }
                    else if (item._business_type.Equals("YW-DWYSK-ZP"))
                    {
                        _models._business_type = "预收款-支票";
                    }
                    list1.Add(_models);
                }
            }
            list1.Where(x => x._UnitAccount._creater != "System" && x._UnitAccount._creater != null).ToList().ForEach(x =>
            {
                x._UnitAccount._creater = WareHouseConnect.SearchHUser(new THUser() { _user_id = x._UnitAccount._creater }).Select(u => u._name).DefaultIfEmpty(x._UnitAccount._creater).First();
            });
            medi._AdvanceAccountList = list1;
        }

        /// <summary>
        /// Lists settled records of one rake-back business type. Unlike the gathering and advance
        /// tabs, the type and settle flag are filtered by the server query.
        /// </summary>
        public void RefreshRakeBack(UnitAccountModel medi)
        {
            medi._RakeBackAccountList.Clear();
            ObservableCollection<AClearingModel> list1 = new ObservableCollection<AClearingModel>();
            ObservableCollection<THUnitAccount> model = HotelConnect.SearchHUnitAccount(new THUnitAccount() { _custom_acc = medi._medi_code, _business_type = "YW-DWJS-FY", _is_settle = 1 });
            foreach (var item in model)
            {
                // A fresh wrapper is built, and only the money and time are copied into its
                // _UnitAccount. Every other field, including the creator read by the lookup below,
                // keeps whatever AClearingModel sets it to.
                AClearingModel _models = new AClearingModel();
                _models._UnitAccount._money = item._money;
                // Convert.ToDateTime turns a null value into DateTime.MinValue.
                _models._UnitAccount._time = Convert.ToDateTime(item._time);
                list1.Add(_models);

            }
            list1.Where(x => x._UnitAccount._creater != "System" && x._UnitAccount._creater != null).ToList().ForEach(x =>
            {
                x._UnitAccount._creater = WareHouseConnect.SearchHUser(new THUser() { _user_id = x._UnitAccount._creater }).Select(u => u._name).DefaultIfEmpty(x._UnitAccount._creater).First();
            });
            medi._RakeBackAccountList = list1;
        }

        /// <summary>
        /// Loads the customer's account-book entries for the current hotel with customer type 0,
        /// then resolves both the creator and the settling user to names. Here the hotel code comes
        /// from User.GetHotel(), and the list is cleared inside the try.
        /// </summary>
        public void RefreshAccount(UnitAccountModel medi)
        {
            THAccountBook model = new THAccountBook();
            ObservableCollection<AClearingModel> list1 = new ObservableCollection<AClearingModel>();
            try
            {
                medi.AccSetManageList.Clear();
                ObservableCollection<Model.HotelService.THAccountBook> list = new ObservableCollection<Model.HotelService.THAccountBook>();
                model.HotelCode = Common.User.GetHotel()._hotel_code;
                model.ArchivesNo = medi._medi_code;
                model.CustomeType = 0;
                list = HotelConnect.SearchHAccountBook(model).List;
                foreach (var item in list)
                {
                    AClearingModel _model = new AClearingModel() { _AccountBook = item };
                    list1.Add(_model);
                }
                // Same creator lookup as the other tabs, applied to Creater of the account-book
                // entry.
                list1.Where(x => x._AccountBook.Creater != "System" && x._AccountBook.Creater != null).ToList().ForEach(x =>
                {
                    x._AccountBook.Creater = WareHouseConnect.SearchHUser(new THUser() { _user_id = x._AccountBook.Creater }).Select(u => u._name).DefaultIfEmpty(x._AccountBook.Creater).First();
                });

                // The settling user is resolved separately from the creator, with the same
                // "System"/null exemption, and an id that matches no user is left as it is.
                list1.Where(x => x._AccountBook.SettleMen != "System" && x._AccountBook.SettleMen != null).ToList().ForEach(x =>
                {
                    x._AccountBook.SettleMen = WareHouseConnect.SearchHUser(new THUser() { _user_id = x._AccountBook.SettleMen }).Select(u => u._name).DefaultIfEmpty(x._AccountBook.SettleMen).First();
                });

                medi.AccSetManageList = list1;

            }
            catch (Exception)
            {

                // throw; rethrows the same exception with its stack trace. When this runs inside
                // the background worker, the exception reaches RunWorkerCompleted as e.Error.
                throw;
            }
        }


        #region 客户类型查询条件

        /// <summary>
        /// Query criteria rebuilt by every Refresh call. The per-customer methods do not use it,
        /// because their parameter, also named medi, hides it.
        /// </summary>
        private TUMedi medi;
        #endregion
        #region 获取查询结果集
        RelayCommand _refreshcommand;
        public System.Windows.Input.ICommand RefreshCommand
        {

            get
            {
                // Created on first read and reused afterwards, so every binding gets the same
                // command instance.
                if (_refreshcommand == null)
                {
                    _refreshcommand = new RelayCommand(param =>
                    {
                        this.Refresh(Constants.PageIndex, Constants.Pagesize);
                    });
                }
                return _refreshcommand;
            }
        }
        #endregion

        #region 中介客户信息集合
        private ObservableCollection<UnitAccountModel> unitaccountlist;

        public ObservableCollection<UnitAccountModel> _UnitAcccountList
        {
            // Creates an empty collection on first read, so bindings never see null before the
            // first Refresh.
            get { if (unitaccountlist == null) unitaccountlist = new ObservableCollection<UnitAccountModel>(); return unitaccountlist; }
            set { unitaccountlist = value; RaisePropertyChanged("_UnitAcccountList"); }
        }
        #endregion

        #region 中介客户分页集合
        private DataPage<UnitAccountModel> _unitAccountPage;


        public DataPage<UnitAccountModel> UnitAccountPage
        {
            // Same lazy empty default as the customer list, so the view has a page object before
            // any query runs.
            get { return this._unitAccountPage ?? (this._unitAccountPage = new DataPage<UnitAccountModel>()); }
            set { _unitAccountPage = value; RaisePropertyChanged("UnitAccountPage"); }

        }
        #endregion

        #region 选中中介客户值
        UnitAccountModel unitaccountitem;
        public UnitAccountModel _UnitAccountItem
        {
            get { return unitaccountitem; }
            set { unitaccountitem = value; RaisePropertyChanged("_UnitAccountItem"); }
        }
        #endregion

        #region 中介名称查询值
        private string _medinameField;

        public string _medi_name
        {
            get { return this._medinameField; }
            set { this._medinameField = value; RaisePropertyChanged("_medi_name"); }
        }
        #endregion

        #region 中介类型集合
        private ObservableCollection<THSysConstant> _meditypelist;


        public ObservableCollection<THSysConstant> _MediTypeList
        {
            get
            {
                // The constants are fetched from the server once, on the first read. The empty
                // collection created just before is replaced by the query result.
                if (_meditypelist == null)
                {
                    _meditypelist = new ObservableCollection<THSysConstant>();
                    _meditypelist = HotelConnect.SearchHSysConstant(new THSysConstant() { _type = "MEDI" });
                }

                // Every read of this property, not only the first, also sets _MediTypeItem to the
                // first constant, which Refresh then uses as its type filter.
                _MediTypeItem = _meditypelist[0];
                return _meditypelist;
            }
            set { _meditypelist = value; RaisePropertyChanged("_MediTypeList"); }

        }
        #endregion


        #region 中介类型查询值

        private THSysConstant _meditypeitem;

        public THSysConstant _MediTypeItem
        {
            get { return this._meditypeitem; }
            set { this._meditypeitem = value; RaisePropertyChanged("_MediTypeItem"); }
        }

        #endregion





        #region 未结算客户账务分页集合

        private DataPage<AClearingModel> _unSettledmediaccountPage;


        public DataPage<AClearingModel> UnSettledMediAccountListPage
        {
            get
            {
                // Created on first read, so the view has an empty page before any unsettled query
                // runs.
                if (this._unSettledmediaccountPage == null)
                {
                    this._unSettledmediaccountPage = new DataPage<AClearingModel>();
                }
                return this._unSettledmediaccountPage;
            }
            set { this._unSettledmediaccountPage = value; RaisePropertyChanged("UnSettledMediAccountListPage"); }

        }

        #endregion

        #region 已结算客户账务分页集合

        private DataPage<AClearingModel> _settledmediaccountPage;


        public DataPage<AClearingModel> SettledMediAccountListPage
        {
            get
            {
                // Same lazy default for the settled page.
                if (this._settledmediaccountPage == null)
                {
                    this._settledmediaccountPage = new DataPage<AClearingModel>();
                }
                return this._settledmediaccountPage;
            }
            set { this._settledmediaccountPage = value; RaisePropertyChanged("SettledMediAccountListPage"); }

        }

        private bool _IsBusy2;
        /// <summary>
        /// Setting it to true starts a BackgroundWorker running OnBackgroundWorkerDoWork. Setting
        /// it to the value it already holds does nothing, so no second worker starts while one is
        /// running. The completion handler sets it back to false.
        /// </summary>
        public bool IsBusy2
        {
            get
            {
                return this._IsBusy2;
            }
            set
            {
                if (this._IsBusy2 != value)
                {
                    this._IsBusy2 = value;
                    RaisePropertyChanged("IsBusy2");

                    if (this._IsBusy2)
                    {
                        //当IsBusy为true是，新起一个线程一处赖耗时操作
                        BackgroundWorker _BackgroundWorker = new BackgroundWorker();
                        _BackgroundWorker.DoWork += new DoWorkEventHandler(this.OnBackgroundWorkerDoWork);
                        _BackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.OnBackgroundWorkerRunWorkerCompleted);
                        _BackgroundWorker.RunWorkerAsync();
                    }
                }
            }
        }

        /// <summary>
        /// RunWorkerCompleted is raised on the synchronization context captured when RunWorkerAsync
        /// was called. The handler detaches both handlers and clears the busy flag before any
        /// rethrow, so the busy state ends even when the work failed.
        /// </summary>
        private void OnBackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker _BackgroundWorker = sender as BackgroundWorker;
            _BackgroundWorker.DoWork -= new DoWorkEventHandler(this.OnBackgroundWorkerDoWork);
            _BackgroundWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(this.OnBackgroundWorkerRunWorkerCompleted);
            this.IsBusy2 = false;

            if (e.Error != null)
            {
                //重新抛出异常
                throw e.Error;
            }
        }

        /// <summary>
        /// 通过选项决定刷新的数据数据源
        /// 0为未结账账务 1为已结账账务 2为挂账账务 3为预收款账务 4为佣金账务 5为账务明细
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            // Reads SelectedItemID and SelectedItemModel, which RefreshItem stores before IsBusy2
            // starts the worker. An index outside 0–5 does nothing, and the worker completes
            // normally.
            switch (this.SelectedItemID)
            {
                case 0:
                    // Only the unsettled and settled tabs are paged, and they always load
                    // Constants.PageIndex with Constants.Pagesize.
                    this.RefreshUnSettled(this.SelectedItemModel, Common.Constants.PageIndex, Common.Constants.Pagesize);
                    break;
                case 1:
                    this.RefreshSettled(this.SelectedItemModel, Common.Constants.PageIndex, Common.Constants.Pagesize);
                    break;
                case 2:
                    this.RefreshGathering(this.SelectedItemModel);
                    break;
                case 3:
                    this.RefreshAdvance(this.SelectedItemModel);
                    break;
                case 4:
                    this.RefreshRakeBack(this.SelectedItemModel);
                    break;
                case 5:
                    this.RefreshAccount(this.SelectedItemModel);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 到账记账订意标选中TAB项
        /// </summary>
        private int _SelectedItemID;

        /// <summary>
        /// 到账记账订意标选中TAB项
        /// </summary>
        public int SelectedItemID
        {
            get
            {
                return this._SelectedItemID;
            }
            set
            {
                this._SelectedItemID = value;
                RaisePropertyChanged("SelectedItemID");
            }
        }

        private UnitAccountModel _SelectedItemModel;

        /// <summary>
        /// The customer whose lists the background worker fills. RefreshItem sets it.
        /// </summary>
        public UnitAccountModel SelectedItemModel
        {
            get { return _SelectedItemModel; }
            set { _SelectedItemModel = value; RaisePropertyChanged("SelectedItemModel"); }
        }

        /// <summary>
        /// Starts with the text from Constants.TOOLTIPSLEEP.
        /// </summary>
        private string _BusyContent = Constants.TOOLTIPSLEEP;
        public string BusyContent
        {
            get
            {
                return this._BusyContent;
            }
            set
            {
                this._BusyContent = value;
                RaisePropertyChanged("BusyContent");
            }
        }

        /// <summary>
        /// 财务明细的销售统计信息 
        /// </summary>
        private int unSettleTotalNum;
        /// <summary>
        /// Set by RefreshUnSettled from the unpaged query count.
        /// </summary>
        public int UnSettleTotalNum
        {
            get { return unSettleTotalNum; }
            set
            {
                unSettleTotalNum = value;
                RaisePropertyChanged("UnSettleTotalNum");
            }
        }

        private string unSettleTotalMoney;
        /// <summary>
        /// Money total kept as a string, set by RefreshUnSettled.
        /// </summary>
        public string UnSettleTotalMoney
        {
            get { return unSettleTotalMoney; }
            set
            {
                unSettleTotalMoney = value;
                RaisePropertyChanged("UnSettleTotalMoney");
            }
        }

        private int settleTotalNum;
        /// <summary>
        /// Set by RefreshSettled from the unpaged settled query count.
        /// </summary>
        public int SettleTotalNum
        {
            get { return settleTotalNum; }
            set
            {
                settleTotalNum = value;
                RaisePropertyChanged("SettleTotalNum");
            }
        }

        private string settleTotalMoney;
        /// <summary>
        /// Money total kept as a string, set by RefreshSettled.
        /// </summary>
        public string SettleTotalMoney
        {
            get { return settleTotalMoney; }
            set
            {
                settleTotalMoney = value;
                RaisePropertyChanged("SettleTotalMoney");
            }
        }

        /// <summary>
        /// 根据下拉框所选中的tab，刷新该tab的信息
        /// </summary>
        /// <param name="model">选中的单位客户</param>
        /// <param name="p">选项卡的序号，未结账，已结账等</param>
        internal void RefreshItem(UnitAccountModel model,int p)
        {
            // Both assignments must come before IsBusy2, because the worker its setter starts
            // reads them. If a worker is still running, IsBusy2 is already true, so no new worker
            // starts and the new tab and customer are only stored.
            this.SelectedItemID = p;
            this.SelectedItemModel = model;
            this.IsBusy2 = true;
        }


        #endregion

        #region 导出信息方法

        public Microsoft.Practices.Prism.Commands.DelegateCommand<object> ExportCommand
        {
            // A new DelegateCommand is created on every read. CanExecExport always returns true,
            // so the command is always enabled.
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
            Common.Utils.ExportToExcelByNPOI<Model.HotelModels.UnitAccountModel, List<Model.HotelModels.UnitAccountModel>> _export = new Common.Utils.ExportToExcelByNPOI<Model.HotelModels.UnitAccountModel, List<Model.HotelModels.UnitAccountModel>>();
            bool _success = _export.SetSavePath("中介账务处理");
            // When SetSavePath reports failure, no data is set and no file is generated.
            if (_success == true)
            {
                // Exports only the customers now in _UnitAcccountList, which is the page last
                // fetched by Refresh. The rows are copied into a new List, the collection type the
                // exporter's generic argument asks for.
                _export.dataToExport = CreateExportDataSoure();
                // Pairs property names of UnitAccountModel with the column header text used for
                // them.
                _export.customExportData = CreateDic();
                _export.GenerateExcel(new Func<string, object, object>(this.DataTransformFunc));
            }
        }

        private object DataTransformFunc(string name, object value)
        {
            // Identity transform: each value is passed on unchanged, whatever the column name.
            return value;
        }

        private Dictionary<string, string> CreateDic()
        {
            return new Dictionary<string, string>() {
                {"_medi_name","名称"},
                {"_zjgz","已挂账总额"},
                    {"_xj","现金"},
                    {"_yhk","银行卡"},
                    {"_hyk","会员卡"},
                    {"_zp","支票"},
                    {"_md","免单"},
                    {"_qt","其他"},
                    {"_jsysk","预收款"},
                    {"_wjsze","未结算总额"},
                    {"_yskye","预收款余额"},

                    {"_medi_attach_amount","挂账额度"},
                    {"_gzsyed","挂账剩余额度"},
                    {"_zjfy","未审核佣金"},
                    {"_zjfy_settle","已审核佣金"},};
        }

        private List<Model.HotelModels.UnitAccountModel> CreateExportDataSoure()
        {
            // The new list holds the same UnitAccountModel references, so only the collection is
            // separate from the one shown.
            return new List<Model.HotelModels.UnitAccountModel>(_UnitAcccountList);

        }


        #endregion
    }

}
