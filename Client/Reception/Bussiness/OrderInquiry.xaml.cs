/*
 * Code-behind for an order inquiry view that turns list-box selections, pager moves and row
 * buttons into queries and account actions on an OrderInquiryVm held as the DataContext. Each
 * handler first re-reads the view model from DataContext when the field is null. The row buttons
 * look up the clicked row's order relation by order number through
 * UserConnect.QueryUOrderRelaPage. They then open a modal window or call the view model, and
 * afterwards Refresh re-runs the list query with the current selections and page. The Query
 * button, the selection change and the pager differ only in which page index and inquiry flag they
 * pass.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;
using Common.Control;
using Common.Event;
using Model;
using Model.HotelModels;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using Reception.AccountsProcessView;
using Reception.ViewModel;
using Telerik.Windows.Controls;

namespace Reception.Bussiness
{
    /// <summary>
    ///     OrderInquiry.xaml 的交互逻辑
    /// </summary>
    public partial class OrderInquiry : UserControl
    {
        /// <summary>
        /// Set by the constructor; the handlers fall back to casting DataContext when it is null,
        /// and they skip the view-model call if that cast also fails.
        /// </summary>
        private OrderInquiryVm _vm;

        public OrderInquiry(Microsoft.Practices.Unity.IUnityContainer unity,
            Microsoft.Practices.Prism.Regions.IRegionManager region)
        {
            InitializeComponent();
            _vm = new OrderInquiryVm(unity, region);
            DataContext = _vm;
        }

        /// <summary>
        /// Filter change: every one of the three list boxes must have a selection. The pager is
        /// moved back to Constants.PageIndex before querying, so a narrower filter never asks for a
        /// page beyond its new result count.
        /// </summary>
        private void LBoxOrderType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_vm == null)
            {
                _vm = DataContext as OrderInquiryVm;
            }
           if (LBoxOrderType.SelectedItem == null || LBoxOrderDate.SelectedItem == null ||
                LBoxStandardType.SelectedItem == null)
                return;
            OrderInquiryType type = LBoxOrderType.SelectedItem as OrderInquiryType;
            OrderInquiryDate date = LBoxOrderDate.SelectedItem as OrderInquiryDate;
            OrderInquiryStandardType info = LBoxStandardType.SelectedItem as OrderInquiryStandardType;
            DataPager1.PageIndex = Constants.PageIndex;

            if (_vm != null)
                _vm.QueryBySelectOrderList(type, date, info, DataPager1.PageIndex, Constants.Pagesize, _vm.IsInquiry);
        }

        #region 反结账

        /// <summary>
        /// Reverse settlement requires authority TSQX0019. It is refused for order type "7" with
        /// either of the two listed media codes, refused while an earlier reverse-settled order is
        /// still unsettled, and refused unless the account balance is exactly zero. Only then does
        /// it open the checkout window for this order.
        /// </summary>
        private void BtnAntiSet_Click(object sender, RoutedEventArgs e)
        {
            if (!User.VerifyAuthority(Constants.TSQX0019))
            {
                return;
            }
            if (_vm == null)
            {
                _vm = DataContext as OrderInquiryVm;
            }
            var btn = sender as RadButton;
            var model = btn.DataContext as OrderQueryModel;
            if (model == null) return;
            //订单
            var OrderList = UserConnect.QueryUOrderRelaPage(new TUOrderRela {_order_no = model._order_no}).List;
            // Only the first relation returned for the order number is used; later steps read its
            // fields directly.
            var order = OrderList.FirstOrDefault();

            //判断订单预付方式
            if ((model.UOrder != null) && !string.IsNullOrEmpty(model.UOrder._medi_code))
            {
                var strOtaFrom = string.Empty;
                // Rejection needs both a matching media code and order type "7". A code match with
                // any other type falls through to the normal reverse-settlement checks.
                if ((order.UOrder._medi_code == "OTA-CTRIP-PRE" || order.UOrder._medi_code == "OTA-CTRIP-CASH") &&
                    order.UOrder._order_type == "7" && !string.IsNullOrEmpty(order.UOrder._order_type))
                {
                    strOtaFrom = "携程";
                    CustomShowMessage.ShowMessage(null,
                        new EventHandlerArgs {Message = strOtaFrom + "闪住订单不能反结账"});
                    return;
                }
            }
            var htlAcc = new THAccounts();
            BalanceMode<Accounts> resuObj = null;
            // The balance lookup depends on the group mark. Marks "1" and any value other than "2"
            // search by relation code with "#" as the second argument. Mark "2" searches by a
            // single number and passes the team's _male_code instead.
            if (order._group_mark == "1")
            {
                htlAcc._rela_code = order._rela_code;
                resuObj = HotelConnect.SearchHAccountsAndBalance(htlAcc, "#");
            }
            else if (order._group_mark == "2")
            {
                var uteam =
                    UserConnect.SearchUTeam(new TUTeam {_rela_code = order._rela_code}).FirstOrDefault();
                // With no room number, the relation code fills both _no and _related_order_no;
                // with a room number, the order's own number does.
                if (string.IsNullOrWhiteSpace(order.RoomNumber))
                {
                    htlAcc._no = order._rela_code;
                    htlAcc._related_order_no = order._rela_code;
                }
                else
                {
                    htlAcc._no = order._order_no;
                    htlAcc._related_order_no = order._order_no;
                }
                resuObj = HotelConnect.SearchHAccountsAndBalance(htlAcc, uteam._male_code);
            }
            else
            {
                htlAcc._rela_code = order._rela_code;
                resuObj = HotelConnect.SearchHAccountsAndBalance(htlAcc, "#");
            }

            //正结账单
            var rel = UserConnect.SearchUOrderRela(new TUOrderRela
            {
                _related_order_no = order._order_no,
                _in_state = "6",
                _invoic_state = "1"
            }).SingleOrDefault();
            // rel is an order related to this one with _in_state "6" and _invoic_state "1", the
            // same state the settle button treats as pending. SingleOrDefault throws if more than
            // one such order exists.
            if (rel != null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs {Message = "已存在反结未结订单,请先结账!"});
            }
            else
            {
                // Ye must be exactly 0. For example, Ye = 0 passes, while Ye = 50 or a null Ye
                // shows the unbalanced message and stops.
                if (resuObj.OrderAccount.Ye != 0 || resuObj.OrderAccount.Ye == null)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs {Message = "该订单账务不平,不能反结账!"});
                    return;
                }
                // The empty second argument differs from the "0" passed to the same window by the
                // settle button.
                var check = new FCheckOutWindow(order, "");
                check.ShowDialog();
                Refresh();
            }

        }

        #endregion

        #region 结账

        /// <summary>
        /// Settlement picks one dialog per row state. A row in state "6"/"1" settles its related
        /// order. A row with invoice state "0" or in-state "5" opens invoicing. Otherwise the order
        /// type and the version mode choose the accounts window. Refresh runs after every branch,
        /// including the case where no window opens.
        /// </summary>
        private void BtnSettle_Click(object sender, RoutedEventArgs e)
        {
            // The version mode comes from the first hotel of the current user and is read before
            // the row is checked, so it needs at least one hotel.
            var mode = User.VerifyByVersiontype(User.GetUser()._hHotels[0]._version_type);
            if (_vm == null)
            {
                _vm = DataContext as OrderInquiryVm;
            }
            var btn = sender as RadButton;
            var model = btn.DataContext as OrderQueryModel;
            if (model == null) return;
            if (("6".Equals(model._in_state) && "1".Equals(model._invoic_state)))
            {
                // The checkout window gets the related order looked up by _related_order_no, not
                // the clicked row's own order.
                var relaOrder = UserConnect.QueryUOrderRelaPage(new TUOrderRela {_order_no = model._related_order_no}).List.FirstOrDefault();
                var check = new FCheckOutWindow(relaOrder, "0");
                check.ShowDialog();
            }
            else
            {
                var orderRela = UserConnect.QueryUOrderRelaPage(new TUOrderRela {_order_no = model._order_no}).List.FirstOrDefault();
                // Invoice state "0" or in-state "5" takes priority over the order-type branches
                // below.
                if ("0".Equals(model._invoic_state) || "5".Equals(model._in_state))
                {
                    var win = new InvoicingWindow(orderRela, "");
                    win.ShowDialog();
                }
                else if (model.UOrder != null)
                {
                    //携程闪住
                    if (orderRela.UOrder._order_type == "7" && !string.IsNullOrEmpty(orderRela.UOrder._order_type))
                    {
                        // Order type "7" takes precedence over type "6" and over the version mode.
                        var cripAcc = new CripAccountsProcessWindow(new RoomMaxStateModel
                        {
                            _rela_code = orderRela._rela_code,
                            _order_no = orderRela._order_no
                        });
                        cripAcc.ShowDialog();
                    }
                    else if (orderRela.UOrder._order_type == "6") //预授权结账
                    {
                        var preAuthAcc = new CreditInAccountsProcessWindow(new RoomMaxStateModel
                        {
                            _rela_code = orderRela._rela_code,
                            _order_no = orderRela._order_no
                        });
                        preAuthAcc.ShowDialog();
                    }
                    else if (mode.ZwzqInterFace) //专网专清接口
                    {
                        // When the version mode enables ZwzqInterFace, orders of neither type "7"
                        // nor "6" use the advanced window with mode 1.
                        var accountWin = new AccountsProcessAdvancedWindow(new RoomMaxStateModel
                        {
                            _rela_code = orderRela._rela_code,
                            _order_no = orderRela._order_no
                        }, 1);
                        accountWin.ShowDialog();
                    }
                    else //普通订单结账
                    {
                        var accountWin = new AccountsProcessWindow(new RoomMaxStateModel
                        {
                            _rela_code = orderRela._rela_code,
                            _order_no = orderRela._order_no
                        }, 1);
                        accountWin.ShowDialog();
                    }

                }
                else
                {
                    // Without UOrder on the row, type "7" has no branch here. A type "6" order
                    // still opens the credit window, but any other type opens nothing when
                    // ZwzqInterFace is set.
                    if (orderRela.UOrder._order_type == "6") //预授权结账
                    {
                        var preAuthAcc = new CreditInAccountsProcessWindow(new RoomMaxStateModel
                        {
                            _rela_code = orderRela._rela_code,
                            _order_no = orderRela._order_no
                        });
                        preAuthAcc.ShowDialog();
                    }
                   else if (!mode.ZwzqInterFace) //不是专网专清接口
                    {
                        var accountWin = new AccountsProcessWindow(new RoomMaxStateModel
                        {
                            _rela_code = orderRela._rela_code,
                            _order_no = orderRela._order_no
                        }, 1);
                        accountWin.ShowDialog();
                    }
                }
            }
            Refresh();
        }

        #endregion

        /// <summary>
        /// Re-runs the current query after a dialog closes. Unlike the selection handler, it needs
        /// only type and date selections, so the standard type may be null. It keeps
        /// DataPager1.PageIndex, leaving the user on the same page.
        /// </summary>
        private void Refresh()
        {
            if (_vm == null)
            {
                _vm = DataContext as OrderInquiryVm;
            }
            if (LBoxOrderType.SelectedItem == null || LBoxOrderDate.SelectedItem == null)
                return;
            OrderInquiryType type = LBoxOrderType.SelectedItem as OrderInquiryType;
            OrderInquiryDate date = LBoxOrderDate.SelectedItem as OrderInquiryDate;
            OrderInquiryStandardType info = LBoxStandardType.SelectedItem as OrderInquiryStandardType;
            if (_vm != null)
                _vm.QueryBySelectOrderList(type, date, info, DataPager1.PageIndex, Constants.Pagesize, _vm.IsInquiry);
        }

        /// <summary>
        /// Toggles the expanded-criteria mode and its button label. Collapsing clears dates, name
        /// and room and resets channel, market type and check-in standard to index 0 of each
        /// collection, so those collections must not be empty.
        /// </summary>
        private void BtnHQuery_Click(object sender, RoutedEventArgs e)
        {
            if (_vm == null)
            {
                _vm = DataContext as OrderInquiryVm;
            }
            if (_vm != null)
                _vm.IsInquiry = !_vm.IsInquiry;
            if (_vm != null)
                _vm.IsRemark = _vm.IsInquiry ? "更多<<" : "更多>>";
            if (_vm != null && !_vm.IsInquiry)
            {
                _vm.BeginDateTime = null;
                _vm.EndDateTime = null;
                _vm.Name = null;
                _vm.Roomn = null;
                _vm.SelectChannel = _vm.Channel[0];
                _vm.SelectMarketType = _vm.MarketType[0];
                _vm.SelectCheckInStandard = _vm.CheckInStandardObc[0];
            }
        }

        /// <summary>
        /// Explicit query: the inquiry flag is always true here regardless of IsInquiry, and paging
        /// restarts at Constants.PageIndex.
        /// </summary>
        private void RbtQueryClick(object sender, RoutedEventArgs e)
        {
            if (_vm == null)
            {
                _vm = DataContext as OrderInquiryVm;
            }
            if (LBoxOrderType.SelectedItem == null || LBoxOrderDate.SelectedItem == null)
                return;
            OrderInquiryType type = LBoxOrderType.SelectedItem as OrderInquiryType;
            OrderInquiryDate date = LBoxOrderDate.SelectedItem as OrderInquiryDate;
            OrderInquiryStandardType info = LBoxStandardType.SelectedItem as OrderInquiryStandardType;
            DataPager1.PageIndex = Constants.PageIndex;

            if (_vm != null)
                _vm.QueryBySelectOrderList(type, date, info, Constants.PageIndex, Constants.Pagesize, true);
        }

        private void BtnQueryInfo_Click(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// SelectedIndex is -1 when no tab is selected, and nothing is loaded then. The grid's
        /// selected row may be null and is passed to QueryInfo as is.
        /// </summary>
        private void RadTabControl1_OnSelectionChanged(object sender, RadSelectionChangedEventArgs e)
        {
            if (_vm == null)
            {
                _vm = DataContext as OrderInquiryVm;
            }
            var tab = sender as RadTabControl;
            if (tab == null) return;
            int selectIndex = tab.SelectedIndex;
            if (selectIndex == -1) return;
            var model = RadGvOrder.SelectedItem as OrderQueryModel;
            if (_vm != null) _vm.QueryInfo(selectIndex, model);
        }

        /// <summary>
        /// Uses the page index from the event rather than reading DataPager1.PageIndex.
        /// </summary>
        private void dataPager1_PageChanged(object sender, PageChangedEventArgs e)
        {
            if (_vm == null)
            {
                _vm = DataContext as OrderInquiryVm;
            }
            if (LBoxOrderType.SelectedItem == null || LBoxOrderDate.SelectedItem == null)
                return;
            OrderInquiryType type = LBoxOrderType.SelectedItem as OrderInquiryType;
            OrderInquiryDate date = LBoxOrderDate.SelectedItem as OrderInquiryDate;
            OrderInquiryStandardType info = LBoxStandardType.SelectedItem as OrderInquiryStandardType;
            if (_vm != null)
                _vm.QueryBySelectOrderList(type, date, info, e.CurrentPageIndex, Constants.Pagesize, _vm.IsInquiry);
        }

        #region 离店回滚

        /// <summary>
        /// Rolling back a departure requires authority TSQX0033. The first relation found for the
        /// row's order number is handed to the view model, and the list is refreshed afterwards.
        /// </summary>
        private void BtnRoolback_Click(object sender, RoutedEventArgs e)
        {
            if (!User.VerifyAuthority(Constants.TSQX0033))
            {
                return;
            }
            if (_vm == null)
            {
                _vm = DataContext as OrderInquiryVm;
            }
            var btn = sender as RadButton;
            var model = btn.DataContext as OrderQueryModel;
            if (model == null) return;
            //订单
            var OrderList = UserConnect.QueryUOrderRelaPage(new TUOrderRela { _order_no = model._order_no }).List;
            var order = OrderList.FirstOrDefault();
            _vm.RoolBackCheckOut(order);
            Refresh();
        }

        #endregion


        #region 转只读型

        /// <summary>
        /// Opens the BeInvoiced dialog for the row's first order relation, then refreshes the list
        /// with the current page.
        /// </summary>
        private void BtnBeInvoiced_Click(object sender, RoutedEventArgs e)
        {
            if (_vm == null)
            {
                _vm = DataContext as OrderInquiryVm;
            }

            var btn = sender as RadButton;
            var model = btn.DataContext as OrderQueryModel;
            if (model == null) return;
            //订单
            var OrderList = UserConnect.QueryUOrderRelaPage(new TUOrderRela { _order_no = model._order_no }).List;
            var order = OrderList.FirstOrDefault();
            var beInvoice = new BeInvoiced(order);
            beInvoice.ShowDialog();
            Refresh();
        }

        #endregion
    }
}
