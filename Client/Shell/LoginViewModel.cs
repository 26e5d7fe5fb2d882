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

        /// <summary>After signing in: the trial's end date or the registration's reminder, to show before the main window.</summary>
        public string Warning { get; private set; }

        /// <summary>
        /// Signs in; returns null when signed in, else the message to show. The server's licence check decides:
        /// only a registered installation or the trial still running signs in; any other result (trial ended,
        /// registration expired or wrong, too many stations) is shown and the session dropped.
        /// </summary>
        public string SignIn()
        {
            Warning = null;
            string loginName = (LoginName ?? string.Empty).Trim();
            if (loginName.Length == 0 || string.IsNullOrEmpty(Password))
                return "请输入工号和密码";
            try
            {
                // The server takes the session id as a number.
                string sessionId = DateTime.Now.Ticks.ToString();
                var user = UserConnect.VerifySuccess(sessionId, loginName, Password);
                if (user == null)
                    return "工号或密码错误";
                bool trial = user._result != null && user._result.StartsWith(Constants.ERROR13);
                if (user._result != Constants.SUCCESS && !trial)
                {
                    UserConnect.MoveSessionId(sessionId);
                    return user._result ?? string.Empty;
                }
                Warning = trial ? user._result : user._remark;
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
