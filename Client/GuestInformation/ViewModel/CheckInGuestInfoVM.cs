/*
 * Searches checked-in guests one page at a time and exports them to an Excel workbook. Each search
 * rebuilds a shared criteria dictionary from the Spell, Mobile and RoomNo inputs, asks UserConnect
 * for one page and copies that page's rows into the bound list. Export sends the same dictionary
 * to the service again with a null page, so it uses the criteria of the last search rather than
 * whatever the inputs hold now. The constructor and the search command both start from
 * Constants.PageIndex and Constants.Pagesize.
 */
using Common;
using Common.Command;
using Common.Event;
using Common.Utils;
using Common.ViewModelBase;
using Microsoft.Practices.Prism.Commands;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace GuestInformation.ViewModel
{
    public class CheckInGuestInfoVM : BaseViewModel
    {
        /// <summary>
        /// Criteria shared by search and export. It is rebuilt only inside CheckInGuestSearch, so
        /// edits to the inputs reach an export only after another search has run.
        /// </summary>
        private Dictionary<object, object> dic = new Dictionary<object, object>();
        public CheckInGuestInfoVM()
        {
            // Loads the first page as soon as the view model is built, while the three inputs are
            // still null.
            CheckInGuestSearch(Constants.PageIndex, Constants.Pagesize);
        }


        /// <summary>
        /// 查询
        /// </summary>
        public void CheckInGuestSearch(int p1, int p2)
        {
            // IsBusy stays true until the second delegate passed to LoadData resets it.
            IsBusy = true;
            AsyncLoadData loadata = new AsyncLoadData();
            loadata.LoadData(() =>
            {
                // The list and the dictionary are cleared first so rows and keys from an earlier
                // search never mix with this one; without dic.Clear the Add calls would throw on
                // keys that already exist.
                CheckInGuestList.Clear();
                dic.Clear();
                dic.Add("Spell", SearchText);
                dic.Add("Mobile", Mobile);
                dic.Add("RoomNo", Roomno);
                // p1 is the page index and p2 the page size; the returned DataPage is also kept in
                // Page, and only its List is copied into the bound collection.
                Page = UserConnect.SearchCheckInUGuestInfo(dic,
                      new PageUtil { _pageIndex = p1, _pagesize = p2 });
                foreach (var item in Page.List)
                {
                    CheckInGuestList.Add(item);
                }
            }, () =>
            {
                IsBusy = false;
            });
        }

        private ICommand _SearchCommand;
        /// <summary>
        /// 查询
        /// </summary>
        public ICommand SearchCommand
        {
            get
            {
                // The command is built on first read and reused after that; its parameter is
                // ignored.
                return _SearchCommand ?? (_SearchCommand = new RelayCommand(param =>
                _SearchCom()));
            }
        }
        private void _SearchCom()
        {
            // A new search always goes back to the default page and size, not the page currently
            // shown.
            CheckInGuestSearch(Constants.PageIndex, Constants.Pagesize);
        }
        public DelegateCommand<object> ExportCommand
        {
            // A new command is created on every read, and CanExecExport never disables it.
            get { return new DelegateCommand<object>(ExecExport, CanExecExport); }
        }

        private void ExecExport(object o)
        {
            ExportData();
        }
        private void ExportData()
        {
            ExportToExcelByNPOI<CheckInGuestModel, List<CheckInGuestModel>> export = new ExportToExcelByNPOI<CheckInGuestModel, List<CheckInGuestModel>>();
            // SetSavePath is given the default file name; when it returns false nothing is queried
            // or written.
            bool isExport = export.SetSavePath("在住客人列表");
            if (isExport)
            {
                // Rows are fetched only after the path is chosen, with the last search's criteria
                // and null in place of a page.
                export.dataToExport = CreateExportDataSoure();
                export.customExportData = CreateDic_Guest();
                // DataTransformFunc_Guest hands each value back unchanged, so cells receive the
                // raw model values.
                export.GenerateExcel(DataTransformFunc_Guest);
            }
        }
        private object DataTransformFunc_Guest(string name, object value)
        {
            object obj = null;
            obj = value;
            return obj;
        }
        private Dictionary<string, string> CreateDic_Guest()
        {
            // Each key selects a value of CheckInGuestModel and its value is the heading written
            // for it: room number, guest name, phone, ID number, address, check-in time, expected
            // departure, arrived-together flag and remark.
            Dictionary<string, string> d = new Dictionary<string, string>()
            {
                { "OrderObc._room_no", "房号" },
               { "TuGuest._name", "客人姓名" },
               { "TuGuest._mobile", "电话" },
              { "TuGuest._cert_no", "证件号" },
                { "TuGuest._address", "地址" },
               { "OrderObc._check_in_time", "入住时间" },
               { "OrderObc._due_check_out_time", "预离时间" },
               { "Flag", "同来标志" },
                { "TuGuest._remark", "备注" }

            };
            return d;

        }

        private List<CheckInGuestModel> CreateExportDataSoure()
        {
            return UserConnect.SearchCheckInUGuestInfo(dic, null).List.ToList<CheckInGuestModel>();
        }
        private bool CanExecExport(object o)
        {
            return true;
        }

        private string _searchText;
        /// <summary>
        /// 关键字
        /// </summary>
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                this.RaisePropertyChanged("SearchText");
            }
        }

        private string _Mobile;

        public string Mobile
        {
            get { return _Mobile; }
            set
            {
                _Mobile = value;
                this.RaisePropertyChanged("Mobile");
            }
        }

        private string _Roomno;

        public string Roomno
        {
            get { return _Roomno; }
            set
            {
                _Roomno = value;
                this.RaisePropertyChanged("Roomno");
            }
        }

        private ObservableCollection<CheckInGuestModel> _CheckInGuestList;

        /// <summary>
        /// 在住客人列表
        /// </summary>
        public ObservableCollection<CheckInGuestModel> CheckInGuestList
        {
            get
            {
                // Created on first read so the view and the search never see a null list.
                return _CheckInGuestList ?? (_CheckInGuestList = new ObservableCollection<CheckInGuestModel>());
            }
            set
            {
                _CheckInGuestList = value;
                this.RaisePropertyChanged("CheckInGuestList");
            }
        }

        private CheckInGuestModel _select_guest;
        /// <summary>
        /// 选中的客人
        /// </summary>
        public CheckInGuestModel SelectGuest
        {
            get
            {
                // Returns an empty model rather than null while no guest is chosen.
                return _select_guest ?? (_select_guest = new CheckInGuestModel());
            }
            set
            {
                _select_guest = value;
                this.RaisePropertyChanged("SelectGuest");
            }
        }


        private DataPage<CheckInGuestModel> _page;
        /// <summary>
        /// 请求返回的分页数据
        /// </summary>

        public DataPage<CheckInGuestModel> Page
        {
            // Likewise never null, so bindings to Page work before the first search returns.
            get { return _page ?? (_page = new DataPage<CheckInGuestModel>()); }
            set { _page = value; this.RaisePropertyChanged("Page"); }
        }
    }
}
