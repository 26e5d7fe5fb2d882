/*
 * Backs a screen for maintaining intermediary records. It loads one page of them in the
 * background, filtered by name and type, and turns each raw record into a display model with its
 * type, contract period, credit limit text, rebate, salesman, discount standard and rake-back rows
 * per room type. A search starts when IsBusy turns true, which Refresh queues on the dispatcher;
 * the worker fills Page and then swaps in a new _uMediaryList, and its completion clears IsBusy so
 * a later Refresh can run again. Lookup lists for types, room types, standards and rebate modes
 * load lazily on first read and are shared by the search and the Excel export.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Common;
using Common.ViewModelBase;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using Model;
using Model.ServiceConnect;
using Model.HotelService;
using Model.UserModels;
using Model.UserService;
using Model.RoomService;
using Model.ReportService;
using CustomerManagement.Bussiness;



namespace CustomerManagement.ViewModel
{
    public class IntermediaryViewModel : BaseViewModel, INotifyPropertyChanged
    {
        IUnityContainer _unity;
        IRegionManager _region;
        #region 属性
        DataPage<TUMedi> _page;
        string _medinameField;
        ObservableCollection<THSysConstant> _meditypelist;
        THSysConstant _meditypeitem;
        ObservableCollection<MediaryModel> _umediarylist;
        MediaryModel _umediaryitme;
        ObservableCollection<THUnitAccount> _unitaccountcollection;
        ObservableCollection<TRRoomType> rroomtypelist;
        ObservableCollection<THStandard> AllStandard;
        #endregion

        #region 变量
        bool _IsBusy;
        /// <summary>
        /// Page index and size sent with every paged search; changing them alone does not reload, a
        /// Refresh is needed for the new values to take effect.
        /// </summary>
        public int pageindex = Constants.PageIndex;
        public int pagesize = Constants.Pagesize;
        /// <summary>
        /// Text shown while IsBusy is true, starting from the shared tooltip constant.
        /// </summary>
        private string _BusyContent = Constants.TOOLTIPSLEEP;
        #endregion

        #region 构造函数
        public IntermediaryViewModel(IUnityContainer unity, IRegionManager region)
        {
            base.DisPlayName = "中介信息维护";
            _unity = unity;
            _region = region;
            // The first search is queued here, so a newly built view model starts loading without
            // any command from the view.
            Refresh();
        }
        #endregion

        /// <summary>
        /// Queues IsBusy = true on the current thread's dispatcher rather than setting it directly,
        /// so the search starts after the current work (such as construction) has returned; the
        /// IsBusy setter is what actually launches the background search.
        /// </summary>
        public void Refresh()
        {
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => { IsBusy = true; }));
        }

        /// <summary>
        /// Toggles one record's disabled flag and saves it at once: 0 or null becomes 1, and 1
        /// becomes 0. Any other value is left as it is but still sent to UpdateorAddUMedi. A null
        /// model does nothing, and the list is not reloaded afterwards.
        /// </summary>
        public void DisableHandle(MediaryModel model)
        {
            if (model == null) return;
            if (model._uMedi._is_disable == 0 || model._uMedi._is_disable == null)
            {
                model._uMedi._is_disable = 1;
            }
            else if (model._uMedi._is_disable == 1)
            {
                model._uMedi._is_disable = 0;
            }
            UserConnect.UpdateorAddUMedi(model._uMedi, null);
        }

        #region 页码
        public DataPage<TUMedi> Page
        {
            get
            {
                // Never returns null: the first read creates an empty page, so code reading Page
                // before any search still gets an object.
                return _page ?? (_page = new DataPage<TUMedi>());
            }
            set
            {
                _page = value;
                RaisePropertyChanged("Page");
            }
        }
        #endregion

        #region meditype 中介类型
        /// <summary>
        /// Name filter for the search; the export also uses it to decide between the current page
        /// and all records.
        /// </summary>
        public string _medi_name
        {
            get { return _medinameField; }
            set
            {
                _medinameField = value;
                RaisePropertyChanged("_medi_name");
            }
        }
        public ObservableCollection<THSysConstant> _MediTypeList
        {
            get
            {
                if (_meditypelist == null)
                {
                    _meditypelist = new ObservableCollection<THSysConstant>();
                    // The empty collection made above is replaced straight away by the service
                    // result for constants of type "MEDI"; the search matches each record's
                    // _type_code against the _code values in this list.
                    _meditypelist = HotelConnect.SearchHSysConstant(new THSysConstant { _type = "MEDI" });
                }
                return _meditypelist;
            }
            set
            {
                _meditypelist = value;
                RaisePropertyChanged("_MediTypeList");
            }
        }
        /// <summary>
        /// Selected type filter; a code of "MEDI-ALL" is treated as no type filter when the search
        /// runs.
        /// </summary>
        public THSysConstant _MediTypeItem
        {
            get { return _meditypeitem; }
            set
            {
                _meditypeitem = value;
                RaisePropertyChanged("_MediTypeItem");
            }
        }
        #endregion

        #region Unit account 中介帐户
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
        public MediaryModel _uMediaryItem
        {
            get { return _umediaryitme; }
            set
            {
                _umediaryitme = value;
                RaisePropertyChanged("_uMediaryItem");
            }
        }
        #endregion

        #region 往来账户
        /// <summary>
        /// Created empty on first read; nothing else in this class fills it.
        /// </summary>
        public ObservableCollection<THUnitAccount> _UnitAccountCollection
        {
            get
            {
                if (_unitaccountcollection == null)
                {
                    _unitaccountcollection = new ObservableCollection<THUnitAccount>();
                }
                return _unitaccountcollection;
            }
            set
            {
                _unitaccountcollection = value;
                RaisePropertyChanged("_UnitAccountCollection");
            }
        }
        #endregion
        public ObservableCollection<TRRoomType> _rRoomTypeList
        {
            get
            {
                if (rroomtypelist == null)
                {
                    rroomtypelist = new ObservableCollection<TRRoomType>();
                    // Room types are copied one by one from the returned array into the
                    // collection, and only on first read; they supply titles and the default
                    // rake-back rows built by the search.
                    TRRoomType[] temp = RoomConnect.SearchRRoomType(new TRRoomType());
                    foreach (TRRoomType type in temp)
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
        public ObservableCollection<THStandard> AllStandardObc
        {
            get
            {
                if (AllStandard == null)
                {
                    AllStandard = new ObservableCollection<THStandard>();
                    // Discount standards are loaded once; the search picks each record's standard
                    // by matching _standard_code against the record's _standard.
                    AllStandard = HotelConnect.SearchHStandard(new THStandard());
                }
                return AllStandard;
            }
            set
            {
                AllStandard = value;
                RaisePropertyChanged("AllStandardObc");
            }
        }
        ObservableCollection<RebateModel> rebatelist;
        /// <summary>
        /// Fixed list of rebate modes coded "0" to "6". The search matches a record's _arch_mode,
        /// turned into a string, against these codes, and the code chosen decides how the stored
        /// ratio is split.
        /// </summary>
        public ObservableCollection<RebateModel> _RebateList
        {
            get
            {
                if (rebatelist == null)
                {
                    rebatelist = new ObservableCollection<RebateModel>();

                    rebatelist.Add(new RebateModel { _RebateCode = "0", _RebateTitle = "无" });
                    rebatelist.Add(new RebateModel { _RebateCode = "1", _RebateTitle = "按房费" });
                    rebatelist.Add(new RebateModel { _RebateCode = "2", _RebateTitle = "按间夜" });
                    rebatelist.Add(new RebateModel { _RebateCode = "3", _RebateTitle = "固定额" });
                    rebatelist.Add(new RebateModel { _RebateCode = "4", _RebateTitle = "协议方式" });
                    rebatelist.Add(new RebateModel { _RebateCode = "5", _RebateTitle = "按消费" });
                    rebatelist.Add(new RebateModel { _RebateCode = "6", _RebateTitle = "按挂帐额度" });
                }
                return rebatelist;
            }
            set
            {
                rebatelist = value;
                RaisePropertyChanged("_RebateList");
            }
        }

        #region 导出数据
        public DelegateCommand<object> ExportCommand
        {
            get
            {
                // A new command object is built on each read; CanExecExport always allows it.
                return new DelegateCommand<object>(ExecExport, CanExecExport);
            }
        }
        private void ExecExport(object o)
        {
            ExportData();
        }
        private void ExportData()
        {
            Common.Utils.ExportToExcelByNPOI<MediaryModel, List<MediaryModel>> export = new Common.Utils.ExportToExcelByNPOI<MediaryModel, List<MediaryModel>>();
            // Data is built and written only when SetSavePath returns true; otherwise nothing is
            // exported.
            if (export.SetSavePath("中介信息"))
            {
                export.dataToExport = CreateExportDataSoure();
                // Maps property paths on MediaryModel, including nested ones under _uMedi and
                // _MediTypeItem, to the column headers written to the sheet.
                export.customExportData = CreateDic();
                export.GenerateExcel(DataTransformFunc);
            }
        }
        /// <summary>
        /// Called by the exporter for each value. Only the credit limit column is rewritten: -1
        /// becomes the unlimited text, 0 the no-credit text, and any other amount its plain string,
        /// so 5000 is written as "5000". Other columns pass through unchanged. The value is unboxed
        /// as decimal, so it must arrive as a decimal.
        /// </summary>
        private object DataTransformFunc(string name, object value)
        {
            object o = null;
            switch (name)
            {
                case "_uMedi._attach_amount":
                    if ((decimal)value == -1)
                    {
                        o = "无限制";
                    }
                    else if ((decimal)value == 0)
                    {
                        o = "不允许挂账";
                    }
                    else
                    {
                        o = Convert.ToString(value);
                    }
                    break;
                default:
                    o = value;
                    break;
            }
            return o;
        }
        private Dictionary<string, string> CreateDic()
        {
            return new Dictionary<string, string>
            {
                {"_uMedi._medi_name","名称" },
                {"_MediTypeItem._name","类别" },
                {"_uMedi._link_man","联系人" },
                {"_uMedi._tel","电话"},
                {"_uMedi._mobile","手机号" },
                {"_uMedi._attach_amount","挂账额度" },
                {"_uMedi._contract_no","合同号" },
                {"_contract_time","合同生效期" },
                {"_uMedi._remark","备注" }
            };
        }
        private List<MediaryModel> CreateExportDataSoure()
        {
            List<MediaryModel> datasource = new List<MediaryModel>();

            // With a name or type filter set, only the rows of the current page are exported; with
            // no filter, every record is fetched again through SearchUMedi with an empty query, so
            // the export is not limited to one page.
            if (!string.IsNullOrEmpty(_medi_name) || _MediTypeItem != null)
            {
                for (int i = 0; i < Page.List.Count(); i++)
                {
                    MediaryModel item = new MediaryModel();
                    item._uMedi = Page.List[i];
                    item._MediTypeItem = _MediTypeList.FirstOrDefault(md => md._code == Page.List[i]._type_code);
                    // Contract period text puts "***" in place of a missing date; a record with
                    // only a start date gives its short start date followed by "至***".
                    item._contract_time = (Page.List[i]._contract_begin == null ? "***" : Page.List[i]._contract_begin.Value.ToShortDateString()) + "至" + (Page.List[i]._contract_end == null ? "***" : Page.List[i]._contract_end.Value.ToShortDateString());
                    datasource.Add(item);
                }
            }
            else
            {
                ObservableCollection<TUMedi> items = UserConnect.SearchUMedi(new TUMedi());
                foreach (TUMedi mitem in items.ToList())
                {
                    MediaryModel i = new MediaryModel();
                    i._uMedi = mitem;
                    i._MediTypeItem = _MediTypeList.FirstOrDefault(md => md._code == mitem._type_code);
                    i._contract_time = (mitem._contract_begin == null ? "***" : mitem._contract_begin.Value.ToShortDateString()) + "至" + (mitem._contract_end == null ? "***" : mitem._contract_end.Value.ToShortDateString());
                    // Export rows fill only the record, type and contract period; the credit limit
                    // column is handled by DataTransformFunc instead of _AttachItem.
                    datasource.Add(i);
                }
            }
            return datasource;
        }
        private bool CanExecExport(object o)
        {
            return true;
        }
        #endregion
        #region Tool Busy
        public bool IsBusy
        {
            get { return _IsBusy; }
            set
            {
                // A worker starts only when the value changes from false to true, so a Refresh
                // arriving while a search is still running does not start a second one.
                if (_IsBusy != value)
                {
                    _IsBusy = value;
                    RaisePropertyChanged("IsBusy");
                    if (_IsBusy)
                    {
                        BackgroundWorker m_Worker = new BackgroundWorker();
                        m_Worker.DoWork += OnBackgroundWorkerDoWork;
                        m_Worker.RunWorkerCompleted += OnBackgroundWorkerRunWorkerCompleted;
                        m_Worker.RunWorkerAsync();
                    }
                }
            }
        }
        /// <summary>
        /// Runs on the worker thread. It builds the filter, fetches one page, and builds a
        /// MediaryModel for each record in a local collection, which is assigned to _uMediaryList
        /// only after every row is complete.
        /// </summary>
        void OnBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {

            ObservableCollection<MediaryModel> temp = new ObservableCollection<MediaryModel>();
            // This replaces the collection the view is bound to with an empty one before the new
            // search runs, leaving the bound collection itself untouched.
            _uMediaryList = new ObservableCollection<MediaryModel>();
            TUMedi WhereModel = new TUMedi()
                {
                    _medi_name = _medi_name,
                    _type_code = _MediTypeItem != null ? _MediTypeItem._code : string.Empty
                };
            // This branch decides the final type code, so "MEDI-ALL" and no selection both send an
            // empty type code.
            if (_MediTypeItem != null)
            {
                WhereModel._type_code = _MediTypeItem._code != "MEDI-ALL" ? _MediTypeItem._code : string.Empty;
            }
            else
            {
                WhereModel._type_code = string.Empty;
            }
            // Page is replaced with the service result, and the rows below are built from its
            // List.
            Page = UserConnect.SearchUMediPage(WhereModel, new PageUtil { _pageIndex = pageindex, _pagesize = pagesize });
            foreach (TUMedi mitem in Page.List)
            {
                MediaryModel i = new MediaryModel();
                i._uMedi = mitem;
                i._MediTypeItem = _MediTypeList.FirstOrDefault(md => md._code == mitem._type_code);
                string a = mitem._contract_begin == null ? "***" : mitem._contract_begin.Value.ToShortDateString();
                string b = mitem._contract_end == null ? "***" : mitem._contract_end.Value.ToShortDateString();
                i._contract_time = a + "至" + b;
                // Same credit limit text as the export: -1 for unlimited, 0 for no credit,
                // otherwise the amount as text.
                if (mitem._attach_amount == -1)
                {
                    i._AttachItem = "无限制";
                }
                else if (mitem._attach_amount == 0)
                {
                    i._AttachItem = "不允许挂账";
                }
                else
                {
                    i._AttachItem = Convert.ToString(mitem._attach_amount);
                }
                // Records with no rebate mode keep no rebate item and leave both ratios at their
                // defaults.
                if (mitem._arch_mode != null)
                {
                    i._RebateItem = _RebateList.FirstOrDefault(r => r._RebateCode == Convert.ToString(mitem._arch_mode));
                    if (i._RebateItem._RebateCode.Equals("1") || i._RebateItem._RebateCode.Equals("2") || i._RebateItem._RebateCode.Equals("5") || i._RebateItem._RebateCode.Equals("6"))
                    {
                        // For modes 1, 2, 5 and 6 the stored ratio holds two values joined by '|',
                        // first the ratio and last the back ratio; "10|5" gives _ratio 10 and
                        // _back_ratio 5. A value without '|' yields the same number for both,
                        // since First and Last are the same element; an empty ratio gives 0.
                        string[] ratios = string.IsNullOrEmpty(mitem._ratio) ? new[] { "0" } : mitem._ratio.Split('|');
                        i._ratio = Convert.ToDecimal(ratios.First());
                        i._back_ratio = Convert.ToDecimal(ratios.Last());
                    }
                    else
                    {
                        // Other modes store a single number in _ratio, used only as the back
                        // ratio (0 when empty); _ratio stays at its default.
                        i._back_ratio = string.IsNullOrEmpty(mitem._ratio) ? 0 : Convert.ToDecimal(mitem._ratio);
                    }
                }
                // Exactly one of the two flags is set: _secrecy when the stored value is 1,
                // _not_secrecy for any other value, null included.
                if (mitem._secrecy == 1)
                {
                    i._secrecy = true;
                }
                else
                {
                    i._not_secrecy = true;
                }
                // The salesman name comes from the first user matching _user_id; when no user
                // matches, _salesMan keeps its default, and a blank id sets it to null.
                if (!string.IsNullOrWhiteSpace(i._uMedi._user_id))
                {
                    ObservableCollection<THUser> huser = WareHouseConnect.SearchHUser(new THUser { _user_id = i._uMedi._user_id });
                    if (huser.Count > 0)
                    {
                        i._salesMan = huser.First()._name;
                    }
                }
                else
                    i._salesMan = null;                
                #region 折扣标准处理
                // Null when no standard has a matching code.
                i._SelectStandard = AllStandardObc.FirstOrDefault(st => st._standard_code == mitem._standard);
                ObservableCollection<TUMedRakeBack> rakeBacks = UserConnect.SearchUMedRakeBack(new TUMedRakeBack { _medi_code = mitem._medi_code });//根据代码查询中介返佣列表
                #endregion
                // Saved rake-back rows are shown as they are, each given its room type title, or a
                // null title when the room type is not in _rRoomTypeList.
                if (rakeBacks.Count > 0)
                {
                    foreach (TUMedRakeBack med in rakeBacks)
                    {
                        uMedRakeBackModel rakeBackModel = new uMedRakeBackModel();
                        TRRoomType rtype = _rRoomTypeList.FirstOrDefault(t => t._room_type_code.Equals(med._room_type_code));
                        rakeBackModel._room_type_tile = rtype == null ? null : rtype._room_type_title;
                        rakeBackModel._uMedRakeBack = med;
                        i._uMedRakeBack.Add(rakeBackModel);
                    }
                }
                else
                {
                    // With no saved rows, one unsaved row per room type is built, filled with that
                    // room type's intermediary price and first deposit, so every intermediary
                    // shows a full grid of room types.
                    foreach (TRRoomType rp in _rRoomTypeList)
                    {
                        TUMedRakeBack rb = new TUMedRakeBack { _room_type_code = rp._room_type_code, _room_price = rp._mediation_price, _first_deposit = rp._first_deposit };
                        uMedRakeBackModel type = new uMedRakeBackModel { _room_type_tile = _rRoomTypeList.FirstOrDefault((t) => { return t._room_type_code.Equals(rb._room_type_code); })._room_type_title, _uMedRakeBack = rb };
                        i._uMedRakeBack.Add(type);
                    }
                }
                temp.Add(i);
            }
            // Assigning the finished collection raises the change notice once, after all rows are
            // built.
            _uMediaryList = temp;
        }
        /// <summary>
        /// Detaches both handlers from the finished worker and clears IsBusy, which lets the next
        /// Refresh start a new search. Any exception from the search is rethrown here, after the
        /// busy flag has been cleared.
        /// </summary>
        void OnBackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker m_Worker = sender as BackgroundWorker;
            m_Worker.DoWork -= OnBackgroundWorkerDoWork;
            m_Worker.RunWorkerCompleted -= OnBackgroundWorkerRunWorkerCompleted;
            IsBusy = false;
            if (e.Error != null)
            {
                throw e.Error;
            }
        }
        public string BusyContent
        {
            get
            {
                return _BusyContent;
            }
            set
            {
                _BusyContent = value;
                RaisePropertyChanged("BusyContent");
            }
        }
        #endregion
    }
}
