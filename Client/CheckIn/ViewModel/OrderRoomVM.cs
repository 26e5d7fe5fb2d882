/*
 * Backs an order-search dialog. The constructor turns an order-type code into a title and loads
 * the first page. Refresh builds a TUOrder filter from the room number in SearchText and that type
 * code, then fetches one page of results through UserConnect. The confirm and cancel commands both
 * send the same close message to OrderRoom recipients.
 */
using System;
using System.Collections.Generic;
using Common.ViewModelBase;
using Common.Command;
using System.Windows.Input;
using Model.UserModels;
using Common;
using System.Collections.ObjectModel;
using Model.ServiceConnect;
using Model.UserService;
using GalaSoft.MvvmLight.Messaging;
using CheckIn.ChildWindow;
using System.Windows;

namespace CheckIn.ViewModel
{
    public class OrderRoomVM : BaseViewModel, System.ComponentModel.INotifyPropertyChanged
    {
        private string Type;

        /// <summary>
        /// "3" and "4" set a title, and any other code leaves OrderName null. The code is kept in
        /// Type and reused as the _in_state1 filter on every refresh. Because Refresh runs here,
        /// constructing the object already makes a service call.
        /// </summary>
        public OrderRoomVM(string OrderType)
        {
            Type = OrderType;
            if (Type == "3")
            {
                OrderName = "在住订单";
            }
            else if (Type == "4")
            {
                OrderName = "历史订单";
            }
            Refresh(Constants.PageIndex, Constants.Pagesize);
        }
        /// <summary>
        /// A null or empty SearchText is passed as _room_no unchanged. The current list is cleared
        /// first, then OrderList is replaced by Page.List, which raises notifications for both Page
        /// and OrderList.
        /// </summary>
        public void Refresh(int pageindex, int pagesize)
        {
            TUOrder searchOrder = new TUOrder();
            searchOrder._room_no = SearchText;
            searchOrder._in_state1 = Type;

            OrderList.Clear();
            Page = UserConnect.SearchAllOrderPage(searchOrder, new PageUtil() { _pageIndex = pageindex, _pagesize = pagesize });
            OrderList = Page.List;
        }
        #region 命令实现
        private RelayCommand _SearchCommand;
        /// <summary>
        /// Each command is created once on first access and reused afterwards.
        /// </summary>
        public ICommand SearchCommand { get { return _SearchCommand ?? (_SearchCommand = new RelayCommand(param => this.SearchCom())); } }
        private void SearchCom()
        {
            Refresh(Constants.PageIndex, Constants.Pagesize);
        }

        private RelayCommand _ConfirmCommand;
        public ICommand ConfirmCommand { get { return _ConfirmCommand ?? (_ConfirmCommand = new RelayCommand(param => this.ConfirmCom())); } }
        private void ConfirmCom()
        {
            // The OrderRoom type argument limits delivery to recipients of that type registered
            // for string messages.
            Messenger.Default.Send<string, OrderRoom>("CloseOrderSearch");
        }

        private RelayCommand _CancleCommand;
        public ICommand CancleCommand { get { return _CancleCommand ?? (_CancleCommand = new RelayCommand(param => this.CancleCom()));} }
        private void CancleCom()
        {
            Messenger.Default.Send<string, OrderRoom>("CloseOrderSearch");
        }

        private string _orderName;

        public string OrderName
        {
            get { return _orderName; }
            set { _orderName = value; RaisePropertyChanged("OrderName"); }
        }
        private ObservableCollection<OrderInfo> _orderInfo;
        public ObservableCollection<OrderInfo> OrderList
        {
            get { return _orderInfo ?? (_orderInfo = new ObservableCollection<OrderInfo>()); }
            set { _orderInfo = value; this.RaisePropertyChanged("OrderList"); }
        }
        private OrderInfo _selectedOrderItem;
        public OrderInfo SelectedOrderItem
        {
            // Returns a blank OrderInfo instead of null when nothing has been selected, so readers
            // need no null check.
            get { return _selectedOrderItem ?? (_selectedOrderItem = new OrderInfo()); }
            set
            {
                _selectedOrderItem = value;
                RaisePropertyChanged("SelectedOrderItem");
            }
        }
        private string _searchText;
        public string SearchText
        {
            get { return _searchText; }
            set { _searchText = value; RaisePropertyChanged("SearchText"); }
        }

        private DataPage<OrderInfo> _page;
        public DataPage<OrderInfo> Page
        {
            get { return _page ?? (_page = new DataPage<OrderInfo>()); }
            set
            {
                _page = value;
                RaisePropertyChanged("Page");
            }
        }
        #endregion
    }
}
