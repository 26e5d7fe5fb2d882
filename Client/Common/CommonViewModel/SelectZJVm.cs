/*
 * Queries travel agents one page at a time from the user service and maps each result into a
 * CheckInCustomer row tagged with customer type "3" for a picker dialog. The GuestState given to
 * the constructor is kept and shapes every query: it can limit results to agents with a zero
 * attached amount and to one hotel. Each row's agent type name comes from a cached list of MEDI
 * system constants. Search reruns the query from the default page. Confirm publishes the selected
 * rows and closes the dialog, and cancel only closes it.
 */
#region 引用

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common.Command;
using Common.ViewModelBase;
using Common.CommonView;
using GalaSoft.MvvmLight.Messaging;
using Model;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;

#endregion

namespace Common.CommonViewModel
{
    /// <summary>
    /// Paged travel agent picker. Only agents that are enabled and in contract are listed, narrowed
    /// further by guestState.
    /// </summary>
    public class SelectZJVm : BaseViewModel
    {
        #region 初始化
        /// <summary>
        /// guestState must not be null, since Refresh reads its IsGz and HotelCode without a check.
        /// </summary>
        public SelectZJVm(GuestState guestState)
        {
            _guestState=guestState;
            // _guestState is assigned before Refresh, because Refresh reads it.
            Refresh(Constants.PageIndex, Constants.Pagesize);
        }


        /// <summary>
        /// Public so that a caller can request another page; pageindex and pagesize are passed
        /// unchanged to the service in a PageUtil.
        /// </summary>
        public void Refresh(int pageindex, int pagesize)
        {
            CustomerObc.Clear();

            // The filter starts from the search text and a disabled flag of 0; SearchText is still
            // null on the first call from the constructor.
            var searchObj = new TUMedi {_medi_name = SearchText,_is_disable = 0};
            //未超过合同期限
            searchObj._contract_end = DateTime.Now;
            //是否优惠，付现房量为0
            if (_guestState.IsGz)
            {
                // For IsGz, only agents whose attached amount is 0 are listed.
                searchObj._attach_amount = 0;
            }
            //只查询当前门店的
            if(!string.IsNullOrEmpty(_guestState.HotelCode))
            {
                // With an empty hotel code the search is not limited to one hotel.
                searchObj._hotel_code = _guestState.HotelCode;
            }
            // The returned page replaces Page, which raises a change notification, and its List
            // supplies the rows built below.
            Page = UserConnect.SearchUMediPage(searchObj, new PageUtil { _pageIndex = pageindex, _pagesize = pagesize });
            foreach (var mitem in Page.List)
            {
                // MediType is null when no constant's code matches the agent's type code, because
                // of the null-conditional access. Building the first row also triggers the
                // one-time constant lookup in _MediTypeList; when the page is empty, no lookup
                // happens.
                var item = new CheckInCustomer
                {
                    MediType = _MediTypeList.FirstOrDefault(md => md._code == mitem._type_code)?._name,
                    CustomerType = "3",
                    CustomerCode = mitem._medi_code,
                    CustormerName = mitem._medi_name,
                    CustormerOther=mitem._medi_name,
                    StandardCode =mitem._standard,
                    AttachAmount=mitem._attach_amount,
                    LinkMan=mitem._link_man,
                    Mobile=mitem._mobile
                };

                CustomerObc.Add(item);
            }
        }
        #endregion

        #region 字段
        /// <summary>
        /// Set only in the constructor and read on every Refresh.
        /// </summary>
        GuestState _guestState;
        private RelayCommand _SearchCommand;         //搜索命令（查询条件）
        private RelayCommand _ConfirmCommand;         //确认命令
        private RelayCommand _CancleCommand;          //取消命令
        #endregion

        #region 属性绑定

        private ObservableCollection<CheckInCustomer> _customerObc;
        public ObservableCollection<CheckInCustomer> CustomerObc
        {
            get { return _customerObc ?? (_customerObc = new ObservableCollection<CheckInCustomer>()); }
            set
            {
                _customerObc = value;
                RaisePropertyChanged("CustomerObc");
            }
        }

        private ObservableCollection<CheckInCustomer> _selectCustomer;
        /// <summary>
        /// Not filled by this class; ConfirmCom sends its current contents to listeners.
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
        /// Changing the text does not search by itself; it takes effect on the next SearchCommand.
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

        /// <summary>
        /// 分页数据
        /// </summary>
        private DataPage<TUMedi> _page;
        /// <summary>
        /// A null value is replaced by an empty page on read, so readers of Page do not get null.
        /// </summary>
        public DataPage<TUMedi> Page
        {
            get { return _page ?? (_page = new DataPage<TUMedi>()); }
            set
            {
                _page = value;
                RaisePropertyChanged("Page");
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<Model.HotelService.THSysConstant> _meditypelist;
        public System.Collections.ObjectModel.ObservableCollection<Model.HotelService.THSysConstant> _MediTypeList
        {
            // The list is loaded once on first read, for the current user's hotel, and then
            // cached. The empty collection created first is immediately replaced by the service
            // result.
            get
            {
                if (_meditypelist == null)
                {
                    _meditypelist = new System.Collections.ObjectModel.ObservableCollection<Model.HotelService.THSysConstant>();
                    //查询中介类型
                    _meditypelist =
                        Model.ServiceConnect.HotelConnect.SearchHSysConstant(new Model.HotelService.THSysConstant
                        {
                            _type = "MEDI",
                            _hotel_code=   User.GetUser()._hotel_code
                        });
                }
                return _meditypelist;
            }
            set
            {
                _meditypelist = value;
                RaisePropertyChanged("_MediTypeList");
            }
        }
        #endregion

        #region 命令
        public ICommand SearchCommand
        {
            get
            {
                return _SearchCommand ?? (_SearchCommand = new RelayCommand((object param) =>
                {
                    SearchCom();
                }));
            }
        }

        /// <summary>
        /// Searching always restarts from Constants.PageIndex with Constants.Pagesize, so the
        /// current page position is lost on each new search.
        /// </summary>
        private void SearchCom()
        {
            Refresh(Constants.PageIndex, Constants.Pagesize);
        }

        public ICommand ConfirmCommand
        {
            get
            {
                return _ConfirmCommand ?? (_ConfirmCommand = new RelayCommand((object param) =>
                {
                    ConfirmCom();
                }));
            }
        }

        private void ConfirmCom()
        {
            // The selection is sent before close, the same as in the member type picker, and under
            // the same tokens, so a listener cannot tell which picker it came from.
            Messenger.Default.Send<object>(SelectCustomer, "SelectedCustomer");
            Messenger.Default.Send<string, SelectCustomer>("CloseSelectCustomer");
        }

        public ICommand CancleCommand
        {
            get
            {
                return _CancleCommand ?? (_CancleCommand = new RelayCommand((object param) =>
                {
                    CancleCom();
                }));
            }
        }

        private void CancleCom()
        {
            // Cancel publishes no selection; the close message reaches only recipients of the
            // SelectCustomer view type.
            Messenger.Default.Send<string, SelectCustomer>("CloseSelectCustomer");
        }
        #endregion

        
    }
}
