/*
 * Lists orders one page at a time from UserConnect.SearchAllOrderPage, filtered by the search text
 * and the order type. Orders whose numbers are in the exclusion list are dropped. The constructor
 * loads the first page at once, and the Search command reloads from the first page. Confirm and
 * Cancel close the owning AllOrderInfo window through the default Messenger. Cancel also clears
 * the selection, so SelectedOrderItem then hands out a blank order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common;
using Common.Command;
using Common.ViewModelBase;
using GalaSoft.MvvmLight.Messaging;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using Reception.ChangeOrderView;

namespace Reception.ViewModel
{
    /// <summary>
    /// 选择订单: picks an in-house ("3") or past ("4") order; the caller reads SelectedOrderItem.
    /// </summary>
    public class AllOrderInfoVm : BaseViewModel
    {
        /// <summary>
        /// The order type, sent as the state filter on every query; only "3" and "4" also set a
        /// heading.
        /// </summary>
        private string Type;

        /// <summary>The caller's own orders, left out of the list.</summary>
        private IList<string> ExceptOrderNos;

        public AllOrderInfoVm(string orderType, IList<string> exceptOrderNos = null)
        {
            Type = orderType;
            // Null becomes an empty list, so Refresh can read Count without a null check.
            ExceptOrderNos = exceptOrderNos ?? new List<string>();
            // Any other type leaves OrderName null.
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

        public void Refresh(int pageindex, int pagesize)
        {
            TUOrder searchOrder = new TUOrder();
            // The search text is used as the room-number filter; a null text is sent as it is.
            searchOrder._room_no = SearchText;
            searchOrder._in_state1 = Type;
            OrderList.Clear();
            Page = UserConnect.SearchAllOrderPage(searchOrder, new PageUtil() { _pageIndex = pageindex, _pagesize = pagesize });
            // Exclusion works only on the page just fetched, so a page can show fewer rows than
            // pagesize: with pagesize 10 and two excluded orders on it, 8 rows remain. Rows with
            // no tUOrder are kept.
            OrderList = ExceptOrderNos.Count == 0
                ? Page.List
                : new ObservableCollection<OrderInfo>(Page.List.Where(x => x.tUOrder == null || !ExceptOrderNos.Contains(x.tUOrder._order_no)));
        }

        private RelayCommand _SearchCommand;
        /// <summary>
        /// Search always restarts at Constants.PageIndex, whatever page the pager was on.
        /// </summary>
        public ICommand SearchCommand { get { return _SearchCommand ?? (_SearchCommand = new RelayCommand(param => Refresh(Constants.PageIndex, Constants.Pagesize))); } }

        private RelayCommand _ConfirmCommand;
        /// <summary>
        /// The second type argument limits the message to recipients registered as AllOrderInfo.
        /// </summary>
        public ICommand ConfirmCommand { get { return _ConfirmCommand ?? (_ConfirmCommand = new RelayCommand(param => Messenger.Default.Send<string, AllOrderInfo>("CloseOrderSearch"))); } }

        private RelayCommand _CancleCommand;

        /// <summary>Drops the selection, so the caller sees a blank order.</summary>
        public ICommand CancleCommand
        {
            get
            {
                return _CancleCommand ?? (_CancleCommand = new RelayCommand(param =>
                {
                    // Clearing it makes the getter build a blank OrderInfo, so the caller gets an
                    // empty order and not null.
                    SelectedOrderItem = null;
                    Messenger.Default.Send<string, AllOrderInfo>("CloseOrderSearch");
                }));
            }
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
            // Created on first read, so bindings and Refresh's Clear never see null.
            get { return _orderInfo ?? (_orderInfo = new ObservableCollection<OrderInfo>()); }
            set { _orderInfo = value; RaisePropertyChanged("OrderList"); }
        }

        private OrderInfo _selectedOrderItem;

        /// <summary>
        /// Never null: a blank order (with an empty tUOrder) stands in until a row is selected.
        /// </summary>
        public OrderInfo SelectedOrderItem
        {
            get { return _selectedOrderItem ?? (_selectedOrderItem = new OrderInfo { tUOrder = new TUOrder() }); }
            set { _selectedOrderItem = value; RaisePropertyChanged("SelectedOrderItem"); }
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
            // Holds an empty page until the first query has returned one.
            get { return _page ?? (_page = new DataPage<OrderInfo>()); }
            set { _page = value; RaisePropertyChanged("Page"); }
        }
    }
}
