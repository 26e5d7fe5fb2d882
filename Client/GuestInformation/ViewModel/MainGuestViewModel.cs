/*
 * Guest archive view model. GetSearchGuest builds a TUGuest probe from the three filter texts, and
 * SearchPage sends it with paging to UserConnect.SearchUGuestPage. The result replaces Page, and
 * each guest is wrapped in a GuestModel for GuestList. The constructor loads the first page at
 * once. Single guests are reloaded in place after edits, stay history is paged on the client, and
 * export reuses the same probe without a page limit.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common;
using Common.Command;
using Common.Event;
using Common.Utils;
using Common.ViewModelBase;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;

namespace GuestInformation.ViewModel
{
    /// <summary>The guest archive: paged search by name/spelling, phone or certificate; blacklist; export.</summary>
    public class MainGuestViewModel : BaseViewModel
    {
        private string _searchText;
        private string _mobile;
        private string _certNo;
        private ObservableCollection<GuestModel> _guestList;
        private GuestModel _selectGuest;
        private DataPage<TUGuest> _page;
        private ICommand _searchCommand;

        public MainGuestViewModel()
        {
            DisPlayName = "客人档案";
            Refresh();
        }

        public string SearchText
        {
            get { return _searchText; }
            set { _searchText = value; RaisePropertyChanged("SearchText"); }
        }

        public string Mobile
        {
            get { return _mobile; }
            set { _mobile = value; RaisePropertyChanged("Mobile"); }
        }

        public string CertNo
        {
            get { return _certNo; }
            set { _certNo = value; RaisePropertyChanged("CertNo"); }
        }

        public ObservableCollection<GuestModel> GuestList
        {
            get { return _guestList ?? (_guestList = new ObservableCollection<GuestModel>()); }
            set { _guestList = value; RaisePropertyChanged("GuestList"); }
        }

        public GuestModel SelectGuest
        {
            get { return _selectGuest; }
            set { _selectGuest = value; RaisePropertyChanged("SelectGuest"); }
        }

        public DataPage<TUGuest> Page
        {
            get { return _page ?? (_page = new DataPage<TUGuest>()); }
            set { _page = value; RaisePropertyChanged("Page"); }
        }

        public ICommand SearchCommand
        {
            // The command is created on first use and cached; its parameter is ignored.
            get { return _searchCommand ?? (_searchCommand = new RelayCommand(param => ExcuteSearchCommand())); }
        }

        /// <summary>The search the filter boxes describe: spelling or name in part, phone in part, certificate exactly.</summary>
        public TUGuest GetSearchGuest()
        {
            var guest = new TUGuest();
            if (!string.IsNullOrWhiteSpace(SearchText))
            {
                string text = SearchText.Trim();
                // Text made only of ASCII characters is taken as a spelling, anything else as a
                // name. Example: "zhang" sets _spell, while a name in Chinese characters sets
                // _name.
                if (text.All(c => c < 128))
                    guest._spell = text;
                else
                    guest._name = text;
            }
            // Blank filters leave their field null, so the probe carries nothing for them.
            if (!string.IsNullOrWhiteSpace(Mobile))
                guest._mobile = Mobile.Trim();
            if (!string.IsNullOrWhiteSpace(CertNo))
                guest._cert_no = CertNo.Trim();
            return guest;
        }

        public void Refresh()
        {
            SearchPage(Constants.PageIndex, Constants.Pagesize);
        }

        public void ExcuteSearchCommand()
        {
            SearchPage(Constants.PageIndex, Constants.Pagesize);
        }

        public void SearchPage(int pageIndex, int pageSize)
        {
            // Each search replaces Page and builds a new GuestList, and the raised property
            // changes let bindings pick up both.
            Page = UserConnect.SearchUGuestPage(GetSearchGuest(), new PageUtil { _pageIndex = pageIndex, _pagesize = pageSize });
            GuestList = new ObservableCollection<GuestModel>(Page.List.Select(g => new GuestModel { TuGuest = g }));
        }

        /// <summary>Reloads one guest after it was edited or blacklisted, keeping the list's place.</summary>
        public void RefreshSpecifiyGuest(GuestModel model)
        {
            if (model == null || model.TuGuest == null)
                return;
            // The guest is looked up again by _id alone; if it is no longer found, nothing
            // changes.
            TUGuest guest = UserConnect.SearchUGuest(new TUGuest { _id = model.TuGuest._id }).FirstOrDefault();
            if (guest == null)
                return;
            // The same GuestModel object is kept and only its TuGuest is swapped, so its row and
            // the selection stay where they are. model.Refresh then updates its bound values.
            model.TuGuest = guest;
            model.Refresh();
        }

        /// <summary>Takes the guest off the blacklist.</summary>
        public bool UpdateGuestInfoB(TUGuest tuGuest)
        {
            // The passed guest is changed in place before the save, with an empty reason and no
            // order number sent.
            tuGuest._black = 0;
            tuGuest._black_reason = string.Empty;
            bool result = UserConnect.UpdateUGuest(tuGuest, null, true);
            CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = result ? Constants.SUCCESS : Constants.ERROR0 });
            return result;
        }

        /// <summary>One page of the guest's past stays, matched by certificate number (or name when it has none).</summary>
        public void GetRoomConsume(GuestModel model, int pageIndex)
        {
            if (model == null || model.TuGuest == null)
                return;
            var search = new TUHistoryOrder();
            // The certificate number is used when present; only a guest without one is matched by
            // name.
            if (!string.IsNullOrEmpty(model.TuGuest._cert_no))
                search._idnumber = model.TuGuest._cert_no;
            else
                search._name = model.TuGuest._name;
            // All matching stays are fetched and one page is cut out locally; a null result counts
            // as an empty list.
            List<TUHistoryOrder> stays = UserConnect.SearchUHistoryOrder(search) ?? new List<TUHistoryOrder>();
            int pageSize = Constants.Pagesize;
            // Page 3 at size 10 skips 20 and takes 10. Page 0 or below is treated as page 1 for
            // the slice, while _pageIndex keeps the value given and _totalCount is the full count.
            model.ConsumePage = new DataPage<TUHistoryOrder>
            {
                List = new ObservableCollection<TUHistoryOrder>(stays.Skip((Math.Max(pageIndex, 1) - 1) * pageSize).Take(pageSize)),
                PageUtil = new Model.RoomModels.PageUtil { _pageIndex = pageIndex, _pagesize = pageSize, _totalCount = stays.Count }
            };
        }

        /// <summary>Exports every guest the present search finds.</summary>
        public void ExportNPOI()
        {
            var export = new ExportToExcelByNPOI<TUGuest, List<TUGuest>>();
            // Nothing is exported unless a save path is set.
            if (!export.SetSavePath("客人档案"))
                return;
            // Page 1 with int.MaxValue rows fetches every guest the present filters match in one
            // call.
            export.dataToExport = UserConnect.SearchUGuestPage(GetSearchGuest(), new PageUtil { _pageIndex = 1, _pagesize = int.MaxValue }).List.ToList();
            // Only these fields are exported, each under the heading given beside it.
            export.customExportData = new Dictionary<string, string>
            {
                { "_archives_no", "档案号" },
                { "_name", "姓名" },
                { "_mobile", "电话" },
                { "_cert_no", "证件号" },
                { "_address", "地址" },
                { "_black_reason", "黑名单原因" },
                { "_remark", "备注" }
            };
            // The value selector returns each value unchanged.
            export.GenerateExcel((name, value) => value);
        }
    }
}
