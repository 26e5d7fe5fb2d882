/*
 * Backs a customer picker that lists one of three kinds of source (members, protocol units or
 * intermediaries) as CheckInCustomer rows in CustomerObc. The constructor picks the kind from
 * GuestState.State. Setting one of the radio properties to true reloads the list for that kind and
 * clears the selection field. Changing SearchText reruns the search for whichever radio is on,
 * checking members first, then units, then intermediaries. The guest state's IsGz flag and hotel
 * code narrow the unit and intermediary searches, and isEnable is set to Visible for members and
 * to Hidden for the other two kinds.
 */
using System.Collections.ObjectModel;
using Common.Command;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using System.Linq;

namespace CheckIn.ViewModel
{
    ///  <summary>
    /// 选择客源计算单位ViewModel
    ///  </summary>
    public class SelectKyViewMode : Common.ViewModelBase.BaseViewModel
    {
        /// <summary>
        /// Kept from the constructor because GetUnit and GetMedi read its IsGz flag and hotel code
        /// on every search.
        /// </summary>
        private GuestState _guestState;
        #region Fields
        private bool _canSave;
        /// <summary>
        /// The field starts true before the constructor runs, and the constructor clears it through
        /// the setter only for states 2 and 3.
        /// </summary>
        private bool _memberRad = true;
        private bool _unitRad;
        private bool _mediRad;
        private DataPage<MemberAndGuest> _page;
        private bool _isVisible;
        private ObservableCollection<CheckInCustomer> _customerObc;
        private CheckInCustomer _selectCustomer;
        private string _searchText;
        private string _isEnable = "Visible";
        #endregion

        #region Constructors

        public SelectKyViewMode(GuestState guestState)
        {
            _guestState = guestState;
            // State 1 sets MemberRad through its setter, which loads the first member page. States
            // 2 and 3 set UnitRad or MediRad to true, which loads that list, and also clear the
            // other radios; a false value never triggers a load.
            if (guestState.State == 1)
            {
                MemberRad = true;
                UnitRad = false;
                MediRad = false;
                IsVisible = true;
            }
            else if (guestState.State == 2)
            {
                UnitRad = true;
                MemberRad = false;
                MediRad = false;
            }
            else if (guestState.State == 3)
            {
                UnitRad = false;
                MediRad = true;
                MemberRad = false;
            }
            else
            {
                // Any other state only shows the search box. _memberRad stays true from its
                // initializer, but no list is loaded, since only the setter loads.
                IsVisible = true;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// 获得会员客户
        /// </summary>
        public void GetMember(int pageinext, int pagesize)
        {
            // Replaces the list with one page of active members (_member_state 1) whose card
            // number matches SearchText, using the page index and size passed in.
            isEnable = "Visible";
            CustomerObc.Clear();
            //获取散客客户
            var pageuntil = new PageUtil();
            pageuntil._pageIndex = pageinext;
            pageuntil._pagesize = pagesize;
            // Page is reassigned through its setter, which raises a change; the rows below come
            // from Page.List.
            Page = UserConnect.QueryUMemberList(new TUMember() { _card_no = SearchText, _member_state = 1 }, pageuntil);

            var members = Page.List;
            // Member types are fetched once per call and matched to each member by type code.
            var memberTypes = UserConnect.SearchUMemberType(new TUMemberType());
            foreach (var memberClient in members)
            {
                var item = new CheckInCustomer();
                var memberTypesList = memberTypes.Where(x => x._type_code == memberClient.TuMember._member_type).ToList();
                string memberType = string.Empty;
                // Label example: type name VIP and card 1001 give "(VIP1001)", and a member with
                // no matching type gets "(1001)". The display name is then the member's name, a
                // slash and this label.
                if (memberTypesList.Any())
                {
                    memberType = "(" + memberTypesList[0]._type_name + memberClient.TuMember._card_no + ")";
                }
                else
                {
                    memberType = "(" + memberClient.TuMember._card_no + ")";
                }

                // Each row's CustomerType is a string code: "1" for members here, "2" in GetUnit
                // and "3" in GetMedi.
                item.CustomerType = "1"; //客户类型
                item.MemberType = memberClient.TuMember._member_type;
                item.CustomerCode = memberClient.TuMember._acc_no;
                item.CustormerName = memberClient.TuMember._name + "/" + memberType;
                item.CustormerOther = memberClient.TuMember._card_no;
                item.ArchivesNo = memberClient.TuMember._archives_no;
                CustomerObc.Add(item);
            }
        }

        /// <summary>
        /// 获得单位客户
        /// </summary>
        private void GetUnit()
        {
            // The unit search matches SearchText against _spell and asks for _is_disable 0. Unlike
            // the member search it uses no paging and leaves Page unchanged.
            isEnable = "Hidden";
            CustomerObc.Clear();
            var unit = new TUProtocolUnit();
            unit._spell = SearchText;
            unit._is_disable = 0;
            // With IsGz set, the query carries _attach_amount 0; a non-empty hotel code further
            // limits it to that hotel.
            if (_guestState.IsGz)
            {
                unit._attach_amount = 0;
            }
            if (!string.IsNullOrEmpty(_guestState.HotelCode))
            {
                unit._hotel_code = _guestState.HotelCode;
            }
            //客户类型查询
            //查询插入系统协议单位客户
            var unitList = UserConnect.SearchUProtocolUnit(unit);
            foreach (var unitClient in unitList)
            {
                var item = new CheckInCustomer();
                item.CustomerType = "2"; //客户类型
                // For units the customer code is the archive number, and the other column joins
                // the contact name and mobile number with a slash.
                item.CustomerCode = unitClient._archives_no;
                item.CustormerName = unitClient._name;
                item.CustormerOther = unitClient._link_man + "/" + unitClient._mobile;
                item.StandardCode = unitClient._standard;
                item.AttachAmount = unitClient._attach_amount;
                CustomerObc.Add(item);
            }
        }

        /// <summary>
        /// 获得中介客户
        /// </summary>
        private void GetMedi()
        {
            // Built the same way as GetUnit, but SearchText is matched against _medi_name, and
            // both the name column and the other column show the intermediary name.
            isEnable = "Hidden";
            CustomerObc.Clear();
            var unit = new TUMedi();
            unit._medi_name = SearchText;
            unit._is_disable = 0;
            if (_guestState.IsGz)
            {
                unit._attach_amount = 0;
            }
            if (!string.IsNullOrEmpty(_guestState.HotelCode))
            {
                unit._hotel_code = _guestState.HotelCode;
            }
            var unitList = UserConnect.SearchUMedi(unit);
            foreach (var unitClient in unitList)
            {
                var item = new CheckInCustomer();
                item.CustomerType = "3"; //客户类型
                item.CustomerCode = unitClient._medi_code;
                item.CustormerName = unitClient._medi_name;
                item.CustormerOther = unitClient._medi_name;
                item.StandardCode = unitClient._standard;
                item.AttachAmount = unitClient._attach_amount;
                CustomerObc.Add(item);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// 是否可以保存
        /// </summary>
        public bool CanSave
        {
            get { return _canSave; }
            set
            {
                _canSave = value;
                RaisePropertyChanged("CanSave");
            }
        }

        /// <summary>
        /// 散客
        /// </summary>
        public bool MemberRad
        {
            get { return _memberRad; }
            set
            {
                _memberRad = value;
                RaisePropertyChanged("MemberRad");
                // Only a true value loads the list; setting false leaves the current rows. The
                // selection field is cleared directly, so no SelectCustomer change is raised and
                // CanSave keeps its value.
                if (_memberRad)
                {
                    GetMember(Common.Constants.PageIndex, Common.Constants.Pagesize);
                    _selectCustomer = null;
                }
            }

        }

        public string isEnable
        {
            get
            {
                return _isEnable;
            }
            set
            {
                _isEnable = value;
                RaisePropertyChanged("isEnable");
            }
        }
        /// <summary>
        /// 单位
        /// </summary>
        public bool UnitRad
        {
            get { return _unitRad; }
            set
            {
                _unitRad = value;
                RaisePropertyChanged("UnitRad");
                if (UnitRad)
                {
                    GetUnit();
                    _selectCustomer = null;
                }
            }
        }

        /// <summary>
        /// 中介
        /// </summary>
        public bool MediRad
        {
            get { return _mediRad; }
            set
            {
                _mediRad = value;
                RaisePropertyChanged("MediRad");
                if (MediRad)
                {
                    GetMedi();
                    _selectCustomer = null;
                }
            }
        }

        public DataPage<MemberAndGuest> Page
        {
            // Lazily creates an empty page, so bindings never see null before the first member
            // search.
            get { if (_page == null) { _page = new DataPage<MemberAndGuest>(); } return _page; }
            set
            {
                _page = value;
                RaisePropertyChanged("Page");
            }
        }
        /// <summary>
        /// 搜索框是否显示
        /// </summary>
        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
                RaisePropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// 显示客户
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
        /// 选择客户
        /// </summary>
        public CheckInCustomer SelectCustomer
        {
            // Never returns null. When unset, an empty CheckInCustomer is created and stored
            // without raising a change.
            get { return _selectCustomer ?? (_selectCustomer = new CheckInCustomer()); }
            set
            {
                _selectCustomer = value;
                RaisePropertyChanged("SelectCustomer");
                // CanSave follows the selection: any non-null value allows saving, and null
                // disables it.
                CanSave = _selectCustomer != null;
            }
        }

        /// <summary>
        /// 搜索框文字
        /// </summary>
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                RaisePropertyChanged("SearchText");
                // Reruns the search on every change of text. Members reload from the first page
                // given by Common.Constants.PageIndex and Pagesize; units and intermediaries
                // reload in full.
                if (MemberRad)
                {
                    GetMember(Common.Constants.PageIndex, Common.Constants.Pagesize);
                }
                else if (UnitRad)
                {
                    GetUnit();
                }
                else if (MediRad)
                {
                    GetMedi();
                }
            }
        }

        #endregion
    }
}
