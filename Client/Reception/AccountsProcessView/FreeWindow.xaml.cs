/*
 * Waiver dialog over an order's accounts: FreeVM holds the order, the new account entry and the
 * account list, and SaveHandle does the saving.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Model.HotelModels;
using Model.HotelService;
using Model.UserModels;
using Reception.ViewModel;
using Telerik.Windows.Controls;

namespace Reception.AccountsProcessView
{
    /// <summary>
    /// 免单窗口
    /// </summary>
    public partial class FreeWindow : RadWindow
    {
        private FreeVM _vm;
        /// <summary>
        /// Passed unchanged to FreeVM.SaveHandle; it defaults to an empty string.
        /// </summary>
        private string flag;

        public FreeWindow(AccountsOrder accountsorder, THAccounts addHAccounts, ObservableCollection<Accounts> accountlist, string flag = "")
        {
            this.flag = flag;
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            _vm = new FreeVM(accountsorder, addHAccounts, accountlist);
            DataContext = _vm;
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // The window closes only when SaveHandle reports success, so a failed save leaves the
            // input in place.
            if (_vm.SaveHandle(flag))
            {
                Close();
            }
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
