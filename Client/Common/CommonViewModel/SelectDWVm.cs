/*
 * Loads protocol units page by page from UserConnect, filtered by the search text and a hotel
 * code, and maps each one into a CheckInCustomer of type "2" in CustomerObc for the grid. The
 * constructor loads the first page, SearchCommand reloads from the first page, and the view's
 * pager calls Refresh directly. ConfirmCommand sends SelectCustomer through the default Messenger
 * under the "SelectedCustomer" token and then asks SelectCustomer windows to close. CancleCommand
 * only sends the close message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Common.Command;
using Common.Utils;
using Common.ViewModelBase;
using GalaSoft.MvvmLight.Messaging;
using Model.ServiceConnect;
using System.Windows.Input;
using Model.UserModels;
using Model.UserService;

namespace Common.CommonViewModel
{
    public class SelectDWVm : BaseViewModel, INotifyPropertyChanged
    {
        private GuestState _guestState;
        /// <summary>
        /// Starts true. Refresh clears it when islink is false and the user has a hotel code.
        /// Nothing in this class sets it back to true, so later searches and page changes keep the
        /// user's hotel filter.
        /// </summary>
        public bool _islink = true;
        public SelectDWVm(GuestState guestState, bool islink)
        {
            _guestState = guestState;
            Refresh(Constants.PageIndex, Constants.Pagesize, islink);
        }

        public void Refresh(int pageindex, int pagesize, bool islink)
        {
            // The existing collection is cleared and refilled in place, so bindings keep the same
            // instance and see each add.
            CustomerObc.Clear();
            // _spell carries SearchText unchanged, including when it is null or empty.
            TUProtocolUnit tuProtocolUnit = new TUProtocolUnit();
            tuProtocolUnit._spell = SearchText;
            tuProtocolUnit._is_disable = 0;
            tuProtocolUnit._create_time = DateTime.Now;
            // When the guest state's IsGz flag is set, the filter also carries _attach_amount = 0.
            if (_guestState.IsGz)
            {
                tuProtocolUnit._attach_amount = 0;
            }
            if (!string.IsNullOrEmpty(_guestState.HotelCode))
                tuProtocolUnit._hotel_code = _guestState.HotelCode;
            // The search is limited to the signed-in user's hotel only when islink is false and
            // that user has a hotel code. In every other case _hotel_code ends up null.
            if (islink == false && !(string.IsNullOrEmpty(User.GetUser()._hotel_code)))
            {
                tuProtocolUnit._hotel_code = User.GetUser()._hotel_code;
                _islink = false;
            }
            else
            {
                tuProtocolUnit._hotel_code = null;
            }

            // _current_code always carries the user's hotel code, whichever branch ran above.
            tuProtocolUnit._current_code = User.GetUser()._hotel_code;
            // Page is replaced by the service result, and the setter raises a Page change so
            // bindings on Page update.
            Page =
           UserConnect.SearchUProtocolUnitPageByguestsource(tuProtocolUnit,
                                                            new PageUtil
                                                            {
                                                                _pageIndex = pageindex,
                                                                _pagesize = pagesize
                                                            }, true);

            List<TUProtocolUnit> cpcList = Page.List.ToList();
            foreach (TUProtocolUnit company in cpcList)
            {
                CheckInCustomer customer = new CheckInCustomer();
                customer.CustomerType = "2";
                customer.CustomerCode = company._archives_no;
                customer.CustormerName = company._name;
                customer.LinkMan = company._link_man;
                customer.Mobile = company._mobile;
                // String concatenation treats null as empty. A link man "X" with mobile "123"
                // gives "X/123", and a null link man with mobile "123" gives "/123".
                customer.CustormerOther = company._link_man + "/" + company._mobile; //住客其他信息
                customer.StandardCode = company._standard;
                customer.AttachAmount = company._attach_amount;
                customer.HotelName = company._hotel_name;
                CustomerObc.Add(customer);
            }
        }

        private RelayCommand _SearchCommand;
        public ICommand SearchCommand
        {
            get
            {
                // Each command is created on first read and then reused.
                return _SearchCommand ?? (_SearchCommand = new RelayCommand(param => this.SearchCom()));
            }
        }

        private void SearchCom()
        {
            Refresh(Constants.PageIndex, Constants.Pagesize, _islink);
        }

        private RelayCommand _ConfirmCommand;
        public ICommand ConfirmCommand
        {
            get
            {
                return _ConfirmCommand ?? (_ConfirmCommand = new RelayCommand(param => this.ConfirmCom()));
            }
        }

        private void ConfirmCom()
        {
            // The selection is sent before the close message, so receivers of "SelectedCustomer"
            // get it while the window is still open. An empty SelectCustomer is still sent.
            Messenger.Default.Send<object>(SelectCustomer, "SelectedCustomer");
            Messenger.Default.Send<string, CommonView.SelectCustomer>("CloseSelectCustomer");
        }

        private RelayCommand _CancleCommand;
        public ICommand CancleCommand
        {
            get
            {
                return _CancleCommand ?? (_CancleCommand = new RelayCommand(param => this.CancleCom()));
            }
        }

        private void CancleCom()
        {
            Messenger.Default.Send<string, CommonView.SelectCustomer>("CloseSelectCustomer");
        }

        private ObservableCollection<CheckInCustomer> _customerObc;
        /// <summary>
        /// 客户信息
        /// </summary>
        public ObservableCollection<CheckInCustomer> CustomerObc
        {
            get { return _customerObc ?? (_customerObc = new ObservableCollection<CheckInCustomer>()); }
            set
            {
                _customerObc = value;
                RaisePropertyChanged("CustomerObc");
            }
        }

        /// <summary>
        /// Nothing in this class fills this collection. ConfirmCom sends it as it stands.
        /// </summary>
        private ObservableCollection<CheckInCustomer> _selectCustomer;
        /// <summary>
        /// 选中的客人
        /// </summary>
        public ObservableCollection<CheckInCustomer> SelectCustomer
        {
            get { return _selectCustomer ?? (_selectCustomer = new ObservableCollection<CheckInCustomer>()); }
            set
            {
                _selectCustomer = value;
                RaisePropertyChanged("SelectCustomer");
            }
        }

        private string _searchText;
        /// <summary>
        /// 搜索文本
        /// </summary>
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                RaisePropertyChanged("SearchText");
            }
        }

        private DataPage<TUProtocolUnit> _page;
        public DataPage<TUProtocolUnit> Page
        {
            // Returns an empty page until the first Refresh assigns one.
            get { return _page ?? (_page = new DataPage<TUProtocolUnit>()); }
            set
            {
                _page = value;
                RaisePropertyChanged("Page");

            }
        }
    }
}
