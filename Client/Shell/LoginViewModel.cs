using System;
using Common;
using Model.ServiceConnect;

namespace Shell
{
    /// <summary>Signs the operator in: the server checks the login and opens the session; the user is kept in Common.User.</summary>
    public class LoginViewModel
    {
        public string LoginName { get; set; }

        public string Password { get; set; }

        /// <summary>Signs in; returns null when signed in, else the message to show.</summary>
        public string SignIn()
        {
            string loginName = (LoginName ?? string.Empty).Trim();
            if (loginName.Length == 0 || string.IsNullOrEmpty(Password))
                return "请输入工号和密码";
            try
            {
                // The server takes the session id as a number.
                var user = UserConnect.VerifySuccess(DateTime.Now.Ticks.ToString(), loginName, Password);
                if (user == null)
                    return "工号或密码错误";
                User.SetUser(User.ConverthUser(user));
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            return null;
        }
    }
}
