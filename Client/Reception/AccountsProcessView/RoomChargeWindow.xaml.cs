/*
 * Room-charge posting dialog: RoomChargeVm gets the order and its account list, and OkClick with
 * the flag decides whether the window closes.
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
    /// 房费入账窗口
    /// </summary>
    public partial class RoomChargeWindow : RadWindow
    {
        private RoomChargeVm _vm;
        /// <summary>
        /// Passed unchanged to RoomChargeVm.OkClick; it defaults to an empty string.
        /// </summary>
        private string flag;

        public RoomChargeWindow(AccountsOrder accountsorder, ObservableCollection<Accounts> accountslist, string flag = "")
        {
            this.flag = flag;
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            _vm = new RoomChargeVm(accountsorder, accountslist);
            DataContext = _vm;
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // A false result keeps the dialog open so the charge can be changed.
            if (_vm.OkClick(flag))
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
