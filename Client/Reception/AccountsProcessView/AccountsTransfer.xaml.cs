/*
 * Hosts the transfer dialog over the main window and hands the work to an AccountsTransferVM,
 * which becomes its data context. The view model is built either from a relation code or from an
 * account list and its order. Only the list-based constructor subscribes to the
 * "CloseAccountsTransfer" message, so that is the path on which the view model can close the
 * window after a transfer is saved.
 */
using GalaSoft.MvvmLight.Messaging;
using Reception.ViewModel;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Model.HotelModels;
using Model.UserModels;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Navigation;

namespace Reception.AccountsProcessView
{
    /// <summary>
    /// AccountsTransfer.xaml 的交互逻辑
    /// </summary>
    public partial class AccountsTransfer : RadWindow
    {
        AccountsTransferVM _vm;

        public AccountsTransfer()
        {
            InitializeComponent();
        }
        public AccountsTransfer(string relacode)
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;
            _vm = new AccountsTransferVM(relacode);
            DataContext = _vm;
        }

        //操作账务界面构造转账界面
        public AccountsTransfer(ObservableCollection<Accounts> accountsList, AccountsOrder Accountsorder)
        {
            InitializeComponent();

            this.Owner = Application.Current.MainWindow;

            _vm = new AccountsTransferVM(accountsList, Accountsorder);

            DataContext = _vm;

            Messenger.Default.Register<string>(this, (msg) =>
            {
                if (msg == "CloseAccountsTransfer")
                {
                    this.Close();
                }
            });
        }
        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // With the parameterless constructor _vm stays null, so confirming does nothing there.
            if (_vm != null)
            {
                _vm.SaveTransfer();
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
