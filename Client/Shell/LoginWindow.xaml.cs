/*
 * On click, copies the typed name and password into LoginViewModel and signs in. It shows the
 * error SignIn returns, or closes with a true dialog result on success.
 */
using System.Windows;

namespace Shell
{
    /// <summary>The sign-in dialog over <see cref="LoginViewModel"/>.</summary>
    public partial class LoginWindow : Window
    {
        private readonly LoginViewModel _vm = new LoginViewModel();

        public LoginWindow()
        {
            InitializeComponent();
            // Focus is set on Loaded so the name box can take keyboard focus once the window is
            // shown.
            Loaded += (s, e) => LoginName.Focus();
        }

        private void Login_Click(object sender, RoutedEventArgs e)
        {
            _vm.LoginName = LoginName.Text;
            _vm.Password = Password.Password;
            string message = _vm.SignIn();
            // A non-null return is an error, so the dialog stays open with the text shown. A
            // warning is displayed but still lets sign-in go through.
            if (message != null)
            {
                Message.Text = message;
                return;
            }
            if (!string.IsNullOrEmpty(_vm.Warning))
            {
                MessageBox.Show(this, _vm.Warning, Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            DialogResult = true;
        }
    }
}
