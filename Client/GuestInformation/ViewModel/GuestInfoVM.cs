/*
 * Lists guests in one of two modes chosen by the type string given to the constructor: "在住客人"
 * shows in-house orders, and any other value shows orders checked out in the last seven days.
 * SearchGuestInfo fetches orders through UserConnect, filters, sorts and pages them, then copies a
 * few fields into new TUOrder rows for GuestList and Page. Changing SearchText runs the search
 * again on page 1 with 20 rows. GuestList and SelectGuest switch CanSave off when nothing can be
 * saved.
 */
using Common.Event;
using Common.ViewModelBase;
using Microsoft.Practices.Prism.Commands;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace GuestInformation.ViewModel
{
    public class GuestInfoVM : BaseViewModel
    {
        string _type;
        PageUtil _pageUtil;
        public GuestInfoVM(string type, PageUtil pageutil)
        {

            _type = type;
            _pageUtil = pageutil;
            SearchGuestInfo(type, pageutil);
        }
        public void SearchGuestInfo(string type, PageUtil pageUtil)
        {
            GuestList.Clear();
            ObservableCollection<TUOrder> workcollect = new ObservableCollection<TUOrder>();
            TUOrderRela param = null;
            // The type string is compared literally, so any value other than "在住客人" selects the
            // checked-out mode.
            if (type == "在住客人")
            {
                param = new TUOrderRela { _in_state = "3" };
            }
            else
            {
                DateTime daytime = DateTime.Now.Date;
                // The checkout window runs from midnight seven days back to midnight today.
                param = new TUOrderRela { _in_state = "4", _where_outtime = daytime.AddDays(-7), _where_outtime2 = daytime };
            }
            // With a search text every row of the mode is fetched, so that the filter below and the
            // page taken after it cover all matching guests.
            var result = UserConnect.QueryUOrderRelaPage(param, string.IsNullOrEmpty(SearchText) ? pageUtil : null);
            var result1 = result.List.ToList();
            if (type == "在住客人")
            {
                // In-house mode drops rows whose _main_mark is "1".
                result1 = result.List.Where(x => x._main_mark != "1").ToList();
            }
            if (type != "在住客人")
            {
                // Checked-out mode lists the most recent departures first.
                result1 = result1.OrderByDescending(x => x.OutTime).ToList();
            }
            // Without a search text sorting runs only on rows already returned for this page; with
            // one, the matches are counted and the page is cut from them.
            if (SearchText != "" && SearchText != null)
            {
                // A row matches when its order number, room number or guest name contains the
                // text; Contains compares case-sensitively.
                result1 = result1.Where(x => x._order_no.Contains(SearchText) || x.UOrder._room_no.Contains(SearchText) || x.UOrder._name.Contains(SearchText)).ToList();
                result.PageUtil = new Model.RoomModels.PageUtil { _pageIndex = pageUtil._pageIndex, _pagesize = pageUtil._pagesize, _totalCount = result1.Count };
                // Example: page 2 with 20 rows and 45 matches skips 20 rows and takes rows 21 to
                // 40, while the total count stays 45.
                result1 = result1.Skip((pageUtil._pageIndex - 1) * pageUtil._pagesize).Take(pageUtil._pagesize).ToList();
            }
            foreach (var item in result1)
            {
                TUOrder or = new TUOrder();
                // The phone value is carried in _remark of the new row.
                or._remark = item.Tele;
                or._room_no = item.UOrder._room_no;
                or._name = item.UOrder._name;
                or._order_no = item._order_no;
                workcollect.Add(or);
            }
            GuestList = workcollect;
            // Clearing the selection after every search also turns CanSave off through the
            // SelectGuest setter.
            SelectGuest = null;
            CanSave = false;
            this.Page.PageUtil = result.PageUtil;
            this.Page.List = workcollect;
        }

        private string _searchText;
        public string SearchText
        {
            get { return this._searchText; }
            set
            {
                this._searchText = value;
                this.RaisePropertyChanged("SearchText");
                // Every change to the text searches again in the constructor's mode from page 1
                // with 20 rows, whatever page size the constructor was given.
                SearchGuestInfo(_type, new PageUtil { _pagesize = 20, _pageIndex = 1 });
            }
        }
        private ObservableCollection<TUOrder> _guestList;
        public ObservableCollection<TUOrder> GuestList
        {
            get { return _guestList ?? (_guestList = new ObservableCollection<TUOrder>()); }
            set
            {
                _guestList = value;
                this.RaisePropertyChanged("GuestList");
                // An empty list turns saving off; a list with rows leaves CanSave as it was.
                if (_guestList.Count == 0)
                {
                    CanSave = false;
                }
            }
        }

        private TUOrder _select_guest;
        public TUOrder SelectGuest
        {
            get { return _select_guest ?? (_select_guest = new TUOrder()); }
            set
            {
                _select_guest = value;
                this.RaisePropertyChanged("SelectGuest");
                // Any non-null selection turns saving on.
                CanSave = _select_guest == null ? false : true;
            }
        }

        /// <summary>
        /// 请求返回的分页数据
        /// </summary>
        private DataPage<TUOrder> _page;
        public DataPage<TUOrder> Page
        {
            get { return _page ?? (_page = new DataPage<TUOrder>()); }
            set { _page = value; this.RaisePropertyChanged("Page"); }
        }

        private bool _cansave;
        public bool CanSave
        {
            get { return _cansave; }
            set
            {
                _cansave = value;
                this.RaisePropertyChanged("CanSave");
            }
        }
    }
}
