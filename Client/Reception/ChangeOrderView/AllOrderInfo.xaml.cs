/*
 * Window for picking an order, over AllOrderInfoVm. Both public constructors lead to one private
 * constructor that builds the view model and registers for "CloseOrderSearch" on the default
 * Messenger. The pager reloads the view model a page at a time. The caller reads the choice from
 * the view model after the window closes.
 */
using System.Collections.Generic;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Model.UserService;
using Reception.ViewModel;
using Telerik.Windows.Controls;

namespace Reception.ChangeOrderView
{
    /// <summary>
    /// 选择订单窗口
    /// </summary>
    public partial class AllOrderInfo : RadWindow
    {
        /// <param name="orderType">"3" in-house orders, "4" past orders</param>
        public AllOrderInfo(string orderType)
            : this(orderType, null)
        {
        }

        /// <summary>Orders in the state of <paramref name="rela"/>, without the orders in <paramref name="changeOrderno"/>.</summary>
        public AllOrderInfo(TUOrderRela rela, List<string> changeOrderno)
            : this(rela._in_state, changeOrderno)
        {
        }

        /// <summary>
        /// The constructor taking only a type passes null, which the view model treats as an empty
        /// exclusion list.
        /// </summary>
        private AllOrderInfo(string orderType, IList<string> exceptOrderNos)
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            DataContext = new AllOrderInfoVm(orderType, exceptOrderNos);
            // The view model's Confirm and Cancel commands send this message to close the window.
            Messenger.Default.Register<string>(this, msg =>
            {
                if (msg == "CloseOrderSearch")
                    Close();
            });
            // Unregistering on close stops the messenger from calling this closed window.
            Closed += (s, e) => Messenger.Default.Unregister(this);
        }

        /// <summary>
        /// Reloads the page the pager moved to at the fixed page size; the search text in the view
        /// model stays as it was.
        /// </summary>
        private void DataPager_PageChanged(object sender, Common.Control.PageChangedEventArgs e)
        {
            ((AllOrderInfoVm)DataContext).Refresh(e.CurrentPageIndex, Common.Constants.Pagesize);
        }
    }
}
