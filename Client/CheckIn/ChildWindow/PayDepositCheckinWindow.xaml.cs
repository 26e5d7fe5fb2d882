/*
 * Wraps PayDepositCheckinVm for taking a deposit on an order. The member button opens a customer
 * picker and hands the chosen customer to the view model. The Alipay/WeChat button defers to the
 * view model, which closes this window by sending "AliOrWXinClose". OK closes with DialogResult
 * true only when the view model's OkClick succeeds.
 */
using System.Collections.ObjectModel;
using System.Windows;
using CheckIn.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Model.HotelModels;
using Model.UserModels;

namespace CheckIn.ChildWindow
{
    /// <summary>
    /// 入住押金: takes a deposit on a checked-in order (cash, card, member card, pre-authorisation, Alipay or WeChat).
    /// </summary>
    public partial class PayDepositCheckinWindow : Window
    {
        public PayDepositCheckinWindow(AccountsOrder accountsOrder, ObservableCollection<Accounts> accountsList, int prolong = 0)
        {
            InitializeComponent();
            // prolong defaults to 0 and is passed through to the view model as is.
            DataContext = new PayDepositCheckinVm(accountsOrder, accountsList, prolong);
            // Only "AliOrWXinClose" closes the window. The registration is tied to this window and
            // removed on Closed.
            Messenger.Default.Register<string>(this, msg => { if (msg == "AliOrWXinClose") Close(); });
            Closed += (s, e) => Messenger.Default.Unregister(this);
        }

        private void BtnSelectMember_Click(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as PayDepositCheckinVm;
            // The picker is opened with a GuestState whose State is 1, and owned by this window.
            var picker = new SelectKY(new GuestState { State = 1 }) { Owner = this };
            picker.ShowDialog();
            var customer = (picker.DataContext as SelectKyViewMode)?.SelectCustomer;
            // IsSelected must be true; closing the picker without choosing leaves the view model
            // unchanged.
            if (vm == null || !picker.IsSelected || customer == null)
                return;
            vm.SelectCustomer = customer;
            // Runs after SelectCustomer is set so the view model works from the new customer.
            vm.ChangedCust();
        }

        /// <summary>
        /// A DataContext that is not a PayDepositCheckinVm makes this a no-op.
        /// </summary>
        private void BtnAliOrWxin_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as PayDepositCheckinVm)?.AliOrWxinButton_Click();
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as PayDepositCheckinVm;
            // OkClick receives the string "0". When it returns false the window stays open.
            if (vm != null && vm.OkClick("0"))
            {
                // Setting DialogResult on a window shown with ShowDialog closes it and returns
                // true to the caller.
                DialogResult = true;
            }
        }
    }
}
