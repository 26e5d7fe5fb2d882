/*
 * Shows an order picker whose data context is an OrderRoomVM built from the order type; a
 * "CloseOrderSearch" string message closes the window, and the pager reloads the view model one
 * page at a time.
 */
using System;
using System.Windows;
using CheckIn.ViewModel;
using Common;
using Common.Control;
using GalaSoft.MvvmLight.Messaging;

namespace CheckIn.ChildWindow
{
    /// <summary>
    /// 订单选择: lists in-house ("3") or past ("4") orders; the chosen one is the view model's SelectedOrderItem.
    /// </summary>
    public partial class OrderRoom : Window
    {
        public OrderRoom(string orderType)
        {
            InitializeComponent();
            DataContext = new OrderRoomVM(orderType);
            Messenger.Default.Register<string>(this, msg => { if (msg == "CloseOrderSearch") Close(); });
            // Dropping the registration on close stops the messenger from sending later messages
            // to a closed window.
            Closed += (s, e) => Messenger.Default.Unregister(this);
        }

        /// <summary>
        /// Passes the new page index with the fixed page size; nothing happens if the data context
        /// is not an OrderRoomVM.
        /// </summary>
        private void OrderDataPager_PageChanged(object sender, PageChangedEventArgs e)
        {
            (DataContext as OrderRoomVM)?.Refresh(e.CurrentPageIndex, Constants.Pagesize);
        }
    }
}
