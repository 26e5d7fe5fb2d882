/*
 * Backs the protocol-unit screen, which lists contracted units with their credit limits and
 * contract dates, imports units from Excel, exports them to Excel and loads per-unit room prices.
 * Setting IsBusy to true starts a BackgroundWorker that fetches one page of units filtered by
 * _unit_name. The worker wraps each unit in a MediaryModel for display, and its completion handler
 * clears IsBusy so the next Refresh can start a new query. The credit limit uses one encoding
 * throughout: -1 shows as "无限制", 0 as "不允许挂账", and any other value as the number. Import, list
 * display and export all apply it.
 */
using Common;
using Common.Utils;
using CustomerManagement.Bussiness;
using Model;
using Model.HotelService;
using Model.RoomService;
using Model.UserModels;
using Model.UserService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;
using System.Windows.Threading;
using Telerik.Windows.Controls;
using Model.ServiceConnect;
using Telerik.Windows.Data;

using Microsoft.Practices.Unity;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Common.ViewModelBase;

namespace CustomerManagement.ViewModel
{
    /// <summary>
    /// Prism's region navigation calls the INavigationAware members. This view model always accepts
    /// reuse as the navigation target and does nothing on navigating to or from it.
    /// </summary>
    public class UnitMainViewModel : BaseViewModel, INavigationAware
    {
        #region initial
        IUnityContainer _unity;
        IRegionManager _region;

        /// <summary>
        /// These paging values go to every list query from the worker. Nothing in this class
        /// changes them, so the same page is fetched on each refresh.
        /// </summary>
        public int pageindex = Common.Constants.PageIndex;
        public int pagesize = Common.Constants.Pagesize;
        /// <summary>
        /// 单位页初始化
        /// </summary>
        /// <param name="unity"></param>
        /// <param name="region"></param>
        public UnitMainViewModel(IUnityContainer unity, IRegionManager region)
        {
            // The constructor ends by calling Refresh, so the first page of units starts loading
            // as soon as the view model is built.
            this.DisPlayName = "单位信息与价格";
            _unity = unity;
            _region = region;

            // The export permission is only queried when the current user has a non-blank hotel
            // code. Otherwise IsExport keeps its default of true.
            if (!string.IsNullOrWhiteSpace(User.GetUser()._hotel_code))
            {
                IsExport = HotelConnect.GetLinkSystemControl(Constants.U_Export);
            }

            Refresh();
        }
        /// <summary>
        /// IsBusy is set through a queued dispatcher call rather than directly. The setter only
        /// starts a query when the value changes, so a Refresh made while a query is still running
        /// (IsBusy already true) does nothing.
        /// </summary>
        public void Refresh()
        {
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => { IsBusy = true; }));
        }
        #endregion

        #region 导入协议单位

        /// <summary>
        /// Set by ImportExcelToUnit to report whether the import finished without an exception
        /// escaping the row loop.
        /// </summary>
        bool isImportOk;

        public bool IsImportOk
        {
            get { return isImportOk; }
            set
            {
                isImportOk = value;
                RaisePropertyChanged("IsImportOk");
            }
        }
        /// <summary>
        /// Starts collapsed. LoadUIbyLink sets it together with OpIsVisible from IsLink.
        /// </summary>
        private Visibility _LinkVisibility = Visibility.Collapsed;
        public Visibility LinkVisibility
        {
            get { return _LinkVisibility; }
            set { _LinkVisibility = value; RaisePropertyChanged("LinkVisibility"); }
        }

        /// <summary>
        /// 是否可以修改
        /// </summary>
        private bool _OpIsVisible;
        public bool OpIsVisible
        {
            get { return _OpIsVisible; }
            set { _OpIsVisible = value; RaisePropertyChanged("OpIsVisible"); }
        }
        private bool _IsLink = false;
        /// <summary>
        /// 连锁
        /// </summary>
        public bool IsLink
        {
            get { return _IsLink; }
            set { _IsLink = value; RaisePropertyChanged("IsLink"); }
        }
        /// <summary>
        /// A chain unit (IsLink true) hides the link-only elements and turns off editing. Any other
        /// unit shows them and allows editing. Callers must set IsLink before calling this method,
        /// because changing IsLink alone does not update either property.
        /// </summary>
        public void LoadUIbyLink()
        {
            if (IsLink)
            {
                LinkVisibility = Visibility.Collapsed;
                OpIsVisible = false;
            }
            else
            {
                LinkVisibility = Visibility.Visible;
                OpIsVisible = true;
            }
        }
        /// <summary>
        /// 失效/生效协议单位
        /// </summary>
        /// <param name="model">操作对象</param>
        public void DisableHandle(MediaryModel model)
        {
            // A null model is ignored. Otherwise the flag toggles: null or 0 becomes 1 and 1
            // becomes 0. Any other value is left as it is but is still sent to the service.
            if (model == null)
            {
                return;
            }

            if (model._uProtocolUnit._is_disable == null || model._uProtocolUnit._is_disable == 0)
            {
                model._uProtocolUnit._is_disable = 1;
            }
            else if (model._uProtocolUnit._is_disable == 1)
            {
                model._uProtocolUnit._is_disable = 0;
            }

            UserConnect.UpdateorAddUProtocolUnit(model._uProtocolUnit, null);
        }






        /// <summary>
        /// 导入Excel记录
        /// </summary>
        /// <param name="excelFilePath">Excel路径</param>
        public bool ImportExcelToUnit(string excelFilePath)
        {
            // The result is true unless an exception reaches the outer catch. Rows saved before
            // such an exception stay saved even though false is returned.
            bool flag = true;
            string FilePath = excelFilePath;
            System.Data.DataTable dt = Common.Utils.GetDataFromExcelToDataTableByCOM.
                ExcelToDateTable(FilePath);
            try
            {
                // Rows are only processed when the table has at least one row. An empty sheet
                // imports nothing but still reports success.
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Each spreadsheet row becomes one new unit, built field by field from the
                        // named columns and then saved on its own.
                        TUProtocolUnit unit = new TUProtocolUnit();
                        unit._name = dt.Rows[i]["单位名称"] == null ? "" : dt.Rows[i]["单位名称"].ToString();


                        // A name that already matches an existing unit skips the row, so running
                        // the same sheet twice does not duplicate those units. The skip only
                        // applies when the name is non-empty.
                        ObservableCollection<TUProtocolUnit> Iunit = UserConnect.SearchUProtocolUnit(new TUProtocolUnit { _name = dt.Rows[i]["单位名称"].ToString() });
                        if (Iunit.Count > 0 && !string.IsNullOrEmpty(unit._name))
                        {
                            continue;
                        }

                        // When the contact column is null, the unit name is used as the contact
                        // person.
                        unit._link_man = dt.Rows[i]["负责人"] == null ? dt.Rows[i]["单位名称"].ToString() : dt.Rows[i]["负责人"].ToString();

                        unit._mobile = dt.Rows[i]["电话"] == null ? "" : dt.Rows[i]["电话"].ToString();
                        unit._fax = dt.Rows[i]["传真"] == null ? "" : dt.Rows[i]["传真"].ToString();
                        dt.Rows[i]["挂账上限"].ToString();
                        // The limit column uses the same text encoding as the display: "不允许挂账"
                        // becomes 0 and "无限制" becomes -1. Anything else is parsed as a decimal,
                        // and text that does not parse throws into the outer catch, ending the
                        // import. A blank cell becomes 0. For example, "5000" gives 5000 and "无限制"
                        // gives -1.
                        if (dt.Rows[i]["挂账上限"] != null && !string.IsNullOrWhiteSpace(dt.Rows[i]["挂账上限"].ToString()))
                        {
                            if (dt.Rows[i]["挂账上限"].ToString() == "不允许挂账")
                            {
                                unit._attach_amount = Convert.ToDecimal(0);
                            }
                            else if (dt.Rows[i]["挂账上限"].ToString() == "无限制")
                            {
                                unit._attach_amount = Convert.ToDecimal(-1);
                            }
                            else
                            {
                                unit._attach_amount = Convert.ToDecimal(dt.Rows[i]["挂账上限"]);
                            }
                        }
                        else
                        {
                            unit._attach_amount = Convert.ToDecimal(0);
                        }
                        unit._contract_begin = DateTime.Now;
                        // The contract start is always the import time. The end date is only set
                        // when the cell is non-blank, and an unparseable date throws into the
                        // outer catch.
                        if (dt.Rows[i]["协议终止日期"] != null && !string.IsNullOrWhiteSpace(dt.Rows[i]["协议终止日期"].ToString())) unit._contract_end = Convert.ToDateTime(dt.Rows[i]["协议终止日期"]);
                        // The "是否有效" column holds 1 for a valid unit. It is inverted into the
                        // disable flag: a cell of "1" gives _is_disable 0 (active), while "0" or a
                        // blank cell gives 1 (disabled). Non-numeric text makes short.Parse throw
                        // into the outer catch.
                        short Glsxx = 0;
                        if (dt.Rows[i]["是否有效"] != null && !string.IsNullOrWhiteSpace(dt.Rows[i]["是否有效"].ToString())) Glsxx = short.Parse(dt.Rows[i]["是否有效"].ToString());
                        unit._is_disable = Glsxx == 0 ? (short)1 : (short)0;
                        // A new archive number is drawn from the serial generator for every
                        // imported row. GetDetailInfo later uses this number to look up the unit's
                        // prices.
                        unit._archives_no = WareHouseConnect.GetSerialNo(Constants.UNIT);
                        unit._creater = User.GetUser()._user_id;
                        // Save failures, whether a non-success result or an exception, are
                        // contained to this row, so the rest of the sheet is still imported.
                        try
                        {
                            string str = UserConnect.UpdateorAddUProtocolUnit(unit, null);
                            if (str != Constants.SUCCESS)
                            {
                                continue;
                            }
                        }
                        catch
                        {

                        }
                    }
                }
                // Reached after every row has been processed, including skipped or failed ones, so
                // true means only that no exception escaped the loop.
                IsImportOk = true;
            }
            catch (Exception)
            {
                IsImportOk = false;
                flag = false;
            }
            return flag;
        }




        #endregion

        #region 管理协议单位 成本

        /// <summary>
        /// The page of units from the last worker query. Its getter creates an empty page on first
        /// read, so export can read Page.List before any query has finished.
        /// </summary>
        private DataPage<TUProtocolUnit> _page;
        public DataPage<TUProtocolUnit> Page
        {
            get { if (_page == null) _page = new DataPage<TUProtocolUnit>(); return _page; }
            set { _page = value; RaisePropertyChanged("Page"); }
        }
        string unit_name;
        /// <summary>
        /// The search text typed by the user. The worker sends it as the spell filter, and export
        /// uses it to choose between the loaded page and a full fetch.
        /// </summary>
        public string _unit_name
        {
            get { return unit_name; }
            set { unit_name = value; RaisePropertyChanged("_unit_name"); }
        }
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
        }
        /// <summary>
        /// Holds the display wrappers built by the worker. Its getter creates an empty collection
        /// on first read so bindings never see null.
        /// </summary>
        ObservableCollection<MediaryModel> protocolunitlist;
        public ObservableCollection<MediaryModel> _ProtocolUnitList
        {
            get
            {
                if (protocolunitlist == null)
                {
                    protocolunitlist = new ObservableCollection<MediaryModel>();
                }
                return protocolunitlist;
            }
            set
            {
                protocolunitlist = value;
                RaisePropertyChanged("_ProtocolUnitList");
            }
        }
        MediaryModel protocolunititem;
        public MediaryModel _ProtocolUnitItem
        {
            get { return protocolunititem; }
            set { protocolunititem = value; RaisePropertyChanged("_ProtocolUnitItem"); }
        }

        /// <summary>
        /// The getter creates an empty collection on first read, like the protocol unit list.
        /// Nothing in this class fills it.
        /// </summary>
        ObservableCollection<MediaryModel> _umediarylist;
        public ObservableCollection<MediaryModel> _uMediaryList
        {
            get
            {
                if (_umediarylist == null)
                {
                    _umediarylist = new ObservableCollection<MediaryModel>();
                }
                return _umediarylist;
            }
            set
            {
                _umediarylist = value;
                RaisePropertyChanged("_uMediaryList");
            }
        }
        MediaryModel _umediaryitme;
        public MediaryModel _uMediaryItem
        {
            get { return _umediaryitme; }
            set { _umediaryitme = value; RaisePropertyChanged("_uMediaryItem"); }
        }


        #region 导出
        /// <summary>
        /// 导出
        /// </summary>
        bool _IsExport = true;
        /// <summary>
        /// Bound to enable export. The constructor may replace the default with the hotel's
        /// link-system setting.
        /// </summary>
        public bool IsExport
        {
            get { return _IsExport; }
            set { _IsExport = value; RaisePropertyChanged("IsExport"); }
        }
        /// <summary>
        /// The first read fetches every room type with an empty filter and caches the result.
        /// GetDetailInfo depends on this list for room type titles and default prices.
        /// </summary>
        ObservableCollection<TRRoomType> rroomtypelist;
        public ObservableCollection<TRRoomType> _rRoomTypeList
        {
            get
            {
                if (rroomtypelist == null)
                {
                    rroomtypelist = new ObservableCollection<TRRoomType>();
                    TRRoomType[] types = RoomConnect.SearchRRoomType(new TRRoomType());
                    foreach (TRRoomType type in types)
                    {
                        rroomtypelist.Add(type);
                    }
                }
                return rroomtypelist;
            }
            set
            {
                rroomtypelist = value;
                RaisePropertyChanged("_rRoomTypeList");
            }
        }
        /// <summary>
        /// The first read loads all hotel standards from the service. Later reads return the cached
        /// collection until it is replaced.
        /// </summary>
        ObservableCollection<THStandard> allStandardObc;
        public ObservableCollection<THStandard> AllStandardObc
        {
            get
            {
                if (allStandardObc == null)
                {
                    allStandardObc = new ObservableCollection<THStandard>();
                    allStandardObc = HotelConnect.SearchHStandard(new THStandard());
                }
                return allStandardObc;
            }
            set
            {
                allStandardObc = value;
                RaisePropertyChanged("AllStandardObc");
            }
        }
        #endregion

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="o"></param>
        private void ExecExport(object o)
        {
            ExportData();
        }
        /// <summary>
        /// 导出excel
        /// </summary>
        private void ExportData()
        {
            // Nothing is generated unless SetSavePath returns true. Only then are the rows, the
            // column headers and the value converter passed to the exporter.
            ExportToExcelByNPOI<MediaryModel, List<MediaryModel>> export = new ExportToExcelByNPOI<MediaryModel, List<MediaryModel>>();
            bool Isset = export.SetSavePath("单位信息");
            if (Isset)
            {
                export.dataToExport = CreateExportDataSoure();
                export.customExportData = CreateDic();
                export.GenerateExcel(DataTransformFunc);
            }
        }

        /// <summary>
        /// The exporter calls this for each exported property path and value. Only the credit limit
        /// is rewritten, using the same -1, 0 or number encoding as the list, so for example -1
        /// exports as "无限制". Every other value passes through unchanged.
        /// </summary>
        private object DataTransformFunc(string name, object value)
        {
            object datas = null;
            switch (name)
            {
                // The value is cast straight to decimal, so this branch expects the limit to be
                // present as a decimal.
                case "_uProtocolUnit._attach_amount":
                    if ((decimal)value == -1)
                    {
                        datas = "无限制";
                    }
                    else if ((decimal)value == 0)
                    {
                        datas = "不允许挂账";
                    }
                    else
                    {
                        datas = Convert.ToString(value);
                    }
                    break;
                default:
                    datas = value;
                    break;
            }
            return datas;
        }

        /// <summary>
        /// The keys are property paths on MediaryModel and the values are column headers.
        /// _contract_time is the only key that is not under _uProtocolUnit, because it is the
        /// combined date range built in CreateExportDataSoure.
        /// </summary>
        private Dictionary<string, string> CreateDic()
        {
            return new Dictionary<string, string>
                {
                    {"_uProtocolUnit._name","名称"},
                    {"_uProtocolUnit._link_man","联系人"},
                    {"_uProtocolUnit._tel","电话"},
                    {"_uProtocolUnit._mobile","手机号"},
                    {"_uProtocolUnit._attach_amount","挂账额度"},
                    {"_uProtocolUnit._contract_no","合同号"},
                    {"_contract_time","合同生效期"},
                    {"_uProtocolUnit._remark","备注"},
                    {"_uProtocolUnit._hotel_name","所属酒店"}
                };
        }

        /// <summary>
        /// The export rows need the same contract range text as the screen, so each unit is wrapped
        /// and given a "begin至end" string. A missing date prints as "***"; for example, a start
        /// date with no end gives "date至***".
        /// </summary>
        private List<MediaryModel> CreateExportDataSoure()
        {
            List<MediaryModel> list = new List<MediaryModel>();
            // With a search term entered, only the units already loaded in Page are exported,
            // which is the current filtered page. With no term, every unit is fetched again with
            // an empty filter and no paging object.
            if (!string.IsNullOrEmpty(_unit_name))
            {
                for (int i = 0; i < Page.List.Count(); i++)
                {
                    MediaryModel item = new MediaryModel()
                    {
                        _uProtocolUnit = Page.List[i]
                    };

                    string str = item._uProtocolUnit._contract_begin != null ? item._uProtocolUnit._contract_begin.Value.ToShortDateString() : "***";
                    string str2 = item._uProtocolUnit._contract_end != null ? item._uProtocolUnit._contract_end.Value.ToShortDateString() : "***";
                    item._contract_time = str + "至" + str2;
                    list.Add(item);
                }
            }
            else
            {

                TUProtocolUnit unit = new TUProtocolUnit();
                var pages = UserConnect.SearchUProtocolUnitPage(unit, null, false);
                foreach (var data in pages.List.ToList())
                {
                    MediaryModel item = new MediaryModel() { _uProtocolUnit = data };
                    string str = item._uProtocolUnit._contract_begin != null ? item._uProtocolUnit._contract_begin.Value.ToShortDateString() : "***";
                    string str2 = item._uProtocolUnit._contract_end != null ? item._uProtocolUnit._contract_end.Value.ToShortDateString() : "***";
                    item._contract_time = str + "至" + str2;
                    list.Add(item);
                }
            }
            return list;
        }


        private bool CanExecExport(object o)
        {
            return true;
        }
        #endregion

        /// <summary>
        /// A new command object is created on every read of this property. It can always execute
        /// and runs the export.
        /// </summary>
        public DelegateCommand<object> ExportCommand { get { return new DelegateCommand<object>(ExecExport, CanExecExport); } }
        #region Busy
        bool _IsBusy;
        /// <summary>
        /// The worker is only started on a change from false to true, so setting true again during
        /// a running query does nothing. The completion handler sets the value back to false, which
        /// allows the next Refresh to start a new query.
        /// </summary>
        public bool IsBusy
        {
            get { return _IsBusy; }

            set
            {
                if (_IsBusy != value)
                {
                    _IsBusy = value;
                    RaisePropertyChanged("IsBusy");
                    if (_IsBusy)
                    {
                        #region 查询协议单位

                        // A new worker is created for each query, and its handlers are detached
                        // again in OnBackgroundWorkerRunWorkerCompleted.
                        BackgroundWorker backgroundWorker = new BackgroundWorker(); //创建一个新的纯种对象

                        backgroundWorker.DoWork += new DoWorkEventHandler(OnBackgroundWorkerDoWork);

                        backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnBackgroundWorkerRunWorkerCompleted);
                        backgroundWorker.RunWorkerAsync();
                        #endregion
                    }
                }

            }
        }

        /// <summary>
        /// 查询协议单位列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            // The results are built in a local collection and assigned to _ProtocolUnitList in one
            // step at the end. The list is set to empty first, so the screen shows no rows while
            // the query runs.
            ObservableCollection<MediaryModel> list = new ObservableCollection<MediaryModel>();
            _ProtocolUnitList = new ObservableCollection<MediaryModel>();
            // The search term is matched against the unit's spell field, not its name. A null or
            // empty term is passed as it is.
            TUProtocolUnit getunit = new TUProtocolUnit() { _spell = _unit_name };
            // Page is replaced with the query result, which is what CreateExportDataSoure later
            // reads when a search term is set.
            Page = UserConnect.SearchUProtocolUnitPage(getunit,
                  new PageUtil()
                  {
                      _pageIndex = pageindex,
                      _pagesize = pagesize
                  }, true);

            foreach (TUProtocolUnit unit in Page.List)
            {
                {
                    MediaryModel umodel = new MediaryModel()
                    {
                        _uProtocolUnit = unit
                    };
                    string str = umodel._uProtocolUnit._contract_begin != null ? umodel._uProtocolUnit._contract_begin.Value.ToShortDateString() : "***";
                    string str2 = umodel._uProtocolUnit._contract_end != null ? umodel._uProtocolUnit._contract_end.Value.ToShortDateString() : "***";
                    umodel._contract_time = str + "至" + str2;
                    // The credit limit is turned into display text with the shared encoding: -1
                    // becomes "无限制", 0 becomes "不允许挂账", and anything else becomes the number as
                    // text.
                    if (unit._attach_amount == -1)
                    {
                        umodel._AttachItem = "无限制";
                    }
                    else if (unit._attach_amount == 0)
                    {
                        umodel._AttachItem = "不允许挂账";
                    }
                    else
                    {
                        umodel._AttachItem = Convert.ToString(unit._attach_amount);
                    }
                    // Exactly one of the two secrecy flags is set. A stored value of 1 sets
                    // _secrecy, and any other value, including null, sets _not_secrecy.
                    if (unit._secrecy == 1)
                        umodel._secrecy = true;
                    else
                        umodel._not_secrecy = true;
                    list.Add(umodel);
                    // Users without the TSQX0004 role permission get rows that cannot be edited.
                    // Users with it keep whatever edit state MediaryModel starts with.
                    if (!User.VerifyRolePerm(Common.Constants.TSQX0004))
                    {
                        umodel.EditEnable = false;
                    }
                }
            }
            _ProtocolUnitList = list;
        }
        /// <summary>
        /// 获取详细信息
        /// </summary>
        /// <param name="model"></param>
        public void GetDetailInfo(MediaryModel model)
        {

            // The detail view is filled into the model passed in. Callers should pass a model
            // whose _uProtocolUnit and _uProtocolPrice are already set.
            TUProtocolUnit item = model._uProtocolUnit;

            // The unit's standard is looked up by code. When no standard matches, _SelectStandard
            // becomes null.
            model._SelectStandard = HotelConnect.SearchHStandard(new Model.HotelService.THStandard()
            {
                _standard_code = item._standard
            }).FirstOrDefault();

            // Prices are rebuilt from scratch each time, so repeated calls do not pile up rows.
            model._uProtocolPrice.Clear();
            // A saved unit (non-null _id) loads its stored prices by archive number. A saved unit
            // with no stored prices, or an unsaved unit, gets one default price per room type
            // instead.
            if (model._uProtocolUnit._id != null)
            {
                var prices = UserConnect.SearchUProtocolPrice(new TUProtocolPrice() { _archives_no = model._uProtocolUnit._archives_no });
                if (prices.Count > 0)
                {
                    foreach (TUProtocolPrice price in prices)
                    {
                        // The room type title is matched by code against the cached room type
                        // list. A price whose code is not in that list gets no title.
                        uProtocolPriceModel uModel = new uProtocolPriceModel() { _room_type_tile = this._rRoomTypeList.Where(t => t._room_type_code.Equals(price._room_type_code)).Select(t => t._room_type_title).FirstOrDefault(), _uProtocolPrice = price };
                        model._uProtocolPrice.Add(uModel);
                    }
                }
                else
                {
                    // Each default takes the room type's agreement price and first deposit, so a
                    // new protocol starts from the standard agreement rates.
                    foreach (TRRoomType rRoomType in _rRoomTypeList)
                    {
                        TUProtocolPrice uprice = new TUProtocolPrice()
                        {
                            _room_type_code = rRoomType._room_type_code,
                            _price = rRoomType._agreement_price,
                            _first_deposit = rRoomType._first_deposit
                        };
                        uProtocolPriceModel uModel = new uProtocolPriceModel()
                        {
                            _room_type_tile = this._rRoomTypeList.FirstOrDefault(t => t._room_type_code.Equals(uprice._room_type_code))._room_type_title,
                            _uProtocolPrice = uprice
                        };
                        model._uProtocolPrice.Add(uModel);
                    }
                }
            }
            else
            {
                foreach (TRRoomType rRoomType in _rRoomTypeList)
                {
                    TUProtocolPrice uprice = new TUProtocolPrice()
                    {
                        _room_type_code = rRoomType._room_type_code,
                        _price = rRoomType._agreement_price,
                        _first_deposit = rRoomType._first_deposit
                    };
                    uProtocolPriceModel uModel = new uProtocolPriceModel()
                    {
                        _room_type_tile = this._rRoomTypeList.FirstOrDefault(t => t._room_type_code.Equals(uprice._room_type_code))._room_type_title,
                        _uProtocolPrice = uprice
                    };
                    model._uProtocolPrice.Add(uModel);
                }
            }
            // The salesman name comes from the first user found for _user_id. A blank id clears
            // the name. If the lookup finds no user, the previous value is kept.
            if (!string.IsNullOrWhiteSpace(model._uProtocolUnit._user_id))
            {
                THUser puser = new THUser()
                {
                    _user_id = model._uProtocolUnit._user_id
                };
                ObservableCollection<THUser> userd = WareHouseConnect.SearchHUser(puser);
                if (userd.Count > 0)
                {
                    model._salesMan = userd.First()._name;
                }
            }
            else
            {
                model._salesMan = null;
            }
        }
        /// <summary>
        /// 背景执行完后操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            // The handler runs when the query finishes, and this is where the busy state ends.
            BackgroundWorker backgroundWorker = sender as BackgroundWorker;
            //处理完后将Doworker事件清空，这样才能保证每次重新注册一个新的事件进来，如果不这样，导致事件不断的附加，造成占用大量的内存资源
            backgroundWorker.DoWork -= new DoWorkEventHandler(OnBackgroundWorkerDoWork);
            backgroundWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(OnBackgroundWorkerRunWorkerCompleted);

            // IsBusy is cleared before any error is checked, so a failed query still leaves the
            // screen ready for the next Refresh.
            this.IsBusy = false;
            // An exception from the query is rethrown here, on the thread that raised the
            // completion event, instead of being dropped.
            if (e.Error != null)
            {
                throw e.Error;
            }

        }
        /// <summary>
        /// The text shown while IsBusy is true. It starts from a shared constant and can be
        /// replaced at any time.
        /// </summary>
        private string _BusyContent = Constants.TOOLTIPSLEEP;
        public string BusyContent
        {
            get { return _BusyContent; }

            set
            {
                _BusyContent = value;
                RaisePropertyChanged("BusyContent");
            }
        }
        #endregion
    }
}
