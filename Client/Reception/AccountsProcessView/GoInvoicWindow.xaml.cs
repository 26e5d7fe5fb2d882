/*
 * Check-out dialog that hands the order, the new account entry and the room-state model to
 * GoInvoicVM and closes once GoInvoicVM.SaveHandle succeeds.
 */
using System.Windows;
using Model;
using Model.HotelModels;
using Model.HotelService;
using Model.UserModels;
using Reception.ViewModel;
using Telerik.Windows.Controls;

namespace Reception.AccountsProcessView
{
    /// <summary>
    /// 走结退房窗口
    /// </summary>
    public partial class GoInvoicWindow : RadWindow
    {
        private GoInvoicVM _vm;

        public GoInvoicWindow(AccountsOrder accountsorder, THAccounts addHAccounts, RoomMaxStateModel maxmodel)
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            _vm = new GoInvoicVM(accountsorder, addHAccounts, maxmodel);
            DataContext = _vm;
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // A false result keeps the dialog open with its input.
            if (_vm.SaveHandle())
                Close();
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
