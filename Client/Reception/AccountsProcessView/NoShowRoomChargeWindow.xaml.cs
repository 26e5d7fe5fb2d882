/*
 * Code-behind for a dialog that wraps a NoShowRoomChargeVM built from an accounts order and a list
 * of accounts. The flag string given to the constructor is kept and passed to the view model's
 * OkClick, and the window closes only when that call returns true; Cancel closes without calling
 * the view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Common.Event;
using Model.HotelModels;
using Model.UserModels;
using Reception.ViewModel;

namespace Reception.AccountsProcessView
{
    public partial class NoShowRoomChargeWindow
    {
        private NoShowRoomChargeVM _vm;

        private string flag = "";

        public NoShowRoomChargeWindow(AccountsOrder accountsorder, System.Collections.ObjectModel.ObservableCollection<Accounts> accountslist,string Flag)
        {
            flag = Flag;
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            _vm = new NoShowRoomChargeVM(accountsorder, accountslist);
            DataContext = _vm;
        }

        /// <summary>
        /// 确认建账事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // A false result leaves the dialog open with the user's input in place, so it can be
            // corrected and confirmed again.
            if (_vm.OkClick(flag))
            {
                Close();
            }
        }

        /// <summary>
        /// 取消建账单事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
