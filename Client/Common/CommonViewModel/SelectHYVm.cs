/*
 * Loads members page by page from UserConnect, filtered by the search text as card number and
 * _member_state 1. Each member becomes a CheckInCustomer of type "1" with its member type name and
 * hotel name. Refresh builds the list in a separate collection and swaps it into CustomerObc at
 * the end. The constructor loads the first page, SearchCommand reloads from the first page,
 * ConfirmCommand sends SelectCustomer under the "SelectedCustomer" token and then closes
 * SelectCustomer windows, and CancleCommand only sends the close message.
 */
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
    public class SelectHYVm : BaseViewModel,INotifyPropertyChanged
    {
        private GuestState _guestState;
        public SelectHYVm(GuestState guestState)
        {
            _guestState = guestState;
            Refresh(Constants.PageIndex, Constants.Pagesize);
        }

        public void Refresh(int pageindex, int pagesize)
        {
            // The shown list is emptied first. The rebuilt list is assigned at the end of the
            // method.
            CustomerObc.Clear();

            TUMember tumember = new TUMember
                {
                    _card_no = SearchText,
                    _member_state = 1
                };

            // Page is assigned from the service result, and its List supplies the members to map.
            Page = UserConnect.QueryUMemberList(tumember, new PageUtil { _pageIndex = pageindex, _pagesize = pagesize });

            ObservableCollection<MemberAndGuest> mandlist = Page.List;

            // Member types are read once per refresh using an empty TUMemberType filter, then
            // matched by type code inside the loop.
            ObservableCollection<TUMemberType> memberType = UserConnect.SearchUMemberType(new TUMemberType());

            ObservableCollection<CheckInCustomer> customerObcTemp = new ObservableCollection<CheckInCustomer>();

            foreach (var memberClient in mandlist)
            {
                // A member whose _isgroup equals 1 shows the link's own name as its hotel name.
                // Any other member gets the name of the link hotel whose hotel_code matches its
                // own.
                if (memberClient.TuMember._isgroup == 1 && memberClient.TuMember._isgroup != null)
                {
                    memberClient.HotelName = LinkUtils.SearchLinkInfo()._link_name;
                }
                else
                {
                    // The hotel name is left empty when no hotel in the link info has the member's
                    // hotel code.
                    memberClient.HotelName = LinkUtils.SearchLinkInfo().Hotels.Where(x => x.hotel_code == memberClient.TuMember._hotel_code).Select(x => x.name).FirstOrDefault() ?? string.Empty;
                }

                CheckInCustomer customer = new CheckInCustomer();

                // Only the first matching type's name is used, and with no match CardType stays
                // empty. For example, if two entries share the member's type code, the first
                // entry's _type_name is taken.
                List<TUMemberType> thisMembertypeList = memberType.Where(x => x._type_code == memberClient.TuMember._member_type).ToList();
                string typename = string.Empty;
                if (thisMembertypeList.Any())
                {
                    typename = thisMembertypeList[0]._type_name;
                }

                customer.CustomerType = "1";
                customer.MemberType = memberClient.TuMember._member_type;
                customer.CustomerCode = memberClient.TuMember._acc_no;
                customer.CardType = typename;
                customer.HotelName = memberClient.HotelName;
                customer.CustormerName = memberClient.TuMember._name;
                // Here CustormerOther holds the card number, whereas SelectDWVm stores link man
                // and mobile in it.
                customer.CustormerOther = memberClient.TuMember._card_no;

                customer.ArchivesNo = memberClient.TuMember._archives_no;
                customer.Mobile = memberClient.TuMember._tel;
                customerObcTemp.Add(customer);
            }

            // A single assignment raises one CustomerObc change, so the grid rebinds to the
            // complete new list rather than seeing each add.
            CustomerObc = customerObcTemp;
        }
        private RelayCommand _SearchCommand;
        public ICommand SearchCommand
        {
            get
            {
                return _SearchCommand ?? (_SearchCommand = new RelayCommand(param => this.SearchCom()));
            }
        }

        private void SearchCom()
        {
            Refresh(Constants.PageIndex, Constants.Pagesize);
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
            // The selection is sent before the close message, so receivers get it while the window
            // is still open. An empty collection is sent as well.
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
            // Created on first read, so Refresh can call Clear before any list has been assigned.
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

        private DataPage<MemberAndGuest> _page;
        public DataPage<MemberAndGuest> Page
        {
            // Returns an empty page until the first Refresh assigns one.
            get { return _page ?? (_page = new DataPage<MemberAndGuest>()); }
            set
            {
                _page = value;
                RaisePropertyChanged("Page");

            }
        }

    }
}
