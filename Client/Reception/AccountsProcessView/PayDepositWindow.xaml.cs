/*
 * Deposit collection dialog over PayDepositVm. A member can be picked for the deposit, and a scan
 * button starts the scan payment in the view model. That flow can close the window by sending the
 * string "AliOrWXinClose" through the default Messenger. The registration is dropped when the
 * window closes.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common.CommonView;
using GalaSoft.MvvmLight.Messaging;
using Model.HotelModels;
using Model.UserModels;
using Reception.ViewModel;
using Telerik.Windows.Controls;

namespace Reception.AccountsProcessView
{
    /// <summary>
    /// 押金收款窗口
    /// </summary>
    public partial class PayDepositWindow : RadWindow
    {
        private PayDepositVm _vm;
        private string flag;

        /// <param name="flag">passed on to PayDepositVm.OkClick</param>
        /// <param name="prolong">1 when opened from a stay extension</param>
        public PayDepositWindow(AccountsOrder accountsorder, ObservableCollection<Accounts> accountslist, string flag = "", int prolong = 0)
        {
            this.flag = flag;
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            _vm = new PayDepositVm(accountsorder, accountslist, prolong);
            DataContext = _vm;
            // Registered for every string on the default Messenger, so the message text alone
            // decides whether to close.
            Messenger.Default.Register<string>(this, msg =>
            {
                if (msg == "AliOrWXinClose")
                    Close();
            });
            // Unregistering on close stops the messenger from holding and calling this closed
            // window.
            Closed += (s, e) => Messenger.Default.Unregister(this);
        }

        private void SelectMember_Click(object sender, RoutedEventArgs e)
        {
            // Single selection with state 4 as the only listed state.
            var guestState = new GuestState { State = 4, SelectionMode = SelectionMode.Single };
            guestState.StateList.Add(4);
            var selectCustomer = new SelectCustomer(guestState);
            selectCustomer.Owner = Application.Current.MainWindow;
            selectCustomer.ShowDialog();
            // Cancelling or picking nobody leaves the current customer; with several customers
            // only the first is used.
            if (selectCustomer._Customer != null && selectCustomer._Customer.Any())
            {
                _vm.SelectCustomer = selectCustomer._Customer.First();
                // Must follow the assignment, since ChangedCust works from the SelectCustomer just
                // set.
                _vm.ChangedCust();
            }
        }

        private void BtnScan_Click(object sender, RoutedEventArgs e)
        {
            _vm.AliOrWxinButton_Click();
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // Closes only when OkClick, given the flag, reports success.
            if (_vm.OkClick(flag))
                Close();
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
