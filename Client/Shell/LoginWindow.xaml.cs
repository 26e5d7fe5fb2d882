using System;
using System.Windows;
using Common;
using Model.ServiceConnect;

namespace Shell
{
    /// <summary>Signs the operator in: the server checks the login and opens the session; the user is kept in Common.User.</summary>
    public partial class LoginWindow : Window
    {
        public LoginWindow()
        {
            InitializeComponent();
            Loaded += (s, e) => LoginName.Focus();
        }

        private void Login_Click(object sender, RoutedEventArgs e)
        {
            string loginName = LoginName.Text.Trim();
            if (loginName.Length == 0 || Password.Password.Length == 0)
            {
                Message.Text = "请输入工号和密码";
                return;
            }
            try
            {
                // The server takes the session id as a number.
                var user = UserConnect.VerifySuccess(DateTime.Now.Ticks.ToString(), loginName, Password.Password);
                if (user == null)
                {
                    Message.Text = "工号或密码错误";
                    return;
                }
                User.SetUser(User.ConverthUser(user));
            }
            catch (Exception ex)
            {
                Message.Text = ex.Message;
                return;
            }
            DialogResult = true;
        }
    }
}
