/*
 * Adjustment dialog for one account line: RichVM gets the order, the new entry, the line to adjust
 * and the account list, and SaveHandle with the flag decides whether the window closes.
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
    /// 冲调窗口
    /// </summary>
    public partial class RichWindow : RadWindow
    {
        private RichVM _vm;
        /// <summary>
        /// Passed unchanged to RichVM.SaveHandle; it defaults to an empty string.
        /// </summary>
        private string flag;

        public RichWindow(AccountsOrder accountsorder, THAccounts addHAccounts, Accounts accounts, ObservableCollection<Accounts> accountlist, string flag = "")
        {
            this.flag = flag;
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            _vm = new RichVM(accountsorder, addHAccounts, accounts, accountlist);
            DataContext = _vm;
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // A failed save keeps the dialog open with its input.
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
