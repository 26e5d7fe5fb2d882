/*
 * Sends the typed password to VerifyPasswordCheckinVm on each OK. It closes the window once the
 * check passes or the view model's Num reaches 3, and otherwise stays open for another try.
 */
using System.Windows;
using CheckIn.ViewModel;
using Model.UserModels;

namespace CheckIn.ChildWindow
{
    /// <summary>
    /// 会员密码验证: sets AccountsOrder.IsVerifyPassword; three wrong tries close it unverified.
    /// </summary>
    public partial class VerifyPasswordCheckinWindow : Window
    {
        public VerifyPasswordCheckinWindow(AccountsOrder accountsOrder)
        {
            InitializeComponent();
            DataContext = new VerifyPasswordCheckinVm(accountsOrder);
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as VerifyPasswordCheckinVm;
            if (vm == null)
                return;
            // The password is read straight from the PasswordBox at click time rather than through
            // a binding.
            vm.Password = PbPassword.Password;
            // OkClick runs first, so Num is read after this attempt. The window closes on success
            // or once Num is 3 or more.
            if (vm.OkClick() || vm.Num >= 3)
            {
                Close();
            }
        }
    }
}
