/*
 * Code-behind for a password check on an accounts order, backed by VerifyPasswordVm. OK closes the
 * window when the view model accepts the password or when its Num value equals 3; Cancel simply
 * closes.
 */
using System.Windows;
using System.Windows.Controls;
using Common;
using Model.UserModels;
using Reception.ViewModel;
namespace Reception.AccountsProcessView
{
    /// <summary>
    /// VerifyPasswordWindow.xaml 的交互逻辑
    /// </summary>
    public partial class VerifyPasswordWindow
    {
        private VerifyPasswordVm _vm;
        public VerifyPasswordWindow(AccountsOrder accountsorder)
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            _vm = new VerifyPasswordVm(accountsorder);
            DataContext = _vm;
        }

        /// <summary>
        /// 确定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // OkClick runs first, so Num is read after that call has taken effect; Num equal to 3
            // closes the dialog even when OkClick returned false.
            if (_vm.OkClick()||_vm.Num == 3)
            {
                Close();
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        
    }
}
