/*
 * Dialog in which another user approves an action the current user may not perform. The
 * constructor builds the whole form in code. OK, or Enter through IsDefault, runs Verify. Verify
 * logs the entered user in on a throwaway session, drops that session, and checks the user's role
 * permission for the authority code. On success it stores the user and closes. Cancel, or Esc
 * through IsCancel, closes with IsSuccess still false, so callers show the window modally and then
 * read IsSuccess and Huser.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Common.Event;
using Model.ServiceConnect;

namespace Common.VerifyWindow
{
    /// <summary>
    /// 授权窗口：当前用户没有某项权限时，由有此权限的用户输入工号和密码授权。
    /// 授权成功后 IsSuccess 为 true，Huser 为授权用户。
    /// </summary>
    public class VerifyWindow : Window
    {
        /// <summary>
        /// Permission code that is checked against the approving user, not against the logged-in
        /// one.
        /// </summary>
        private readonly string _authority;
        private readonly TextBox _userId = new TextBox { Width = 160, Margin = new Thickness(4) };
        private readonly PasswordBox _password = new PasswordBox { Width = 160, Margin = new Thickness(4) };

        /// <summary>
        /// 是否授权成功
        /// </summary>
        public bool IsSuccess { get; private set; }

        /// <summary>
        /// 授权用户
        /// </summary>
        public Model.HUser Huser { get; private set; }

        /// <param name="authority">需要的权限代码</param>
        public VerifyWindow(string authority)
        {
            _authority = authority;
            Title = "权限验证";
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            Grid form = new Grid { Margin = new Thickness(12) };
            form.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            form.ColumnDefinitions.Add(new ColumnDefinition());
            // Four auto-height rows, used in order for the message, the user ID, the password and
            // the buttons.
            for (int i = 0; i < 4; i++)
            {
                form.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            AddCell(form, new TextBlock { Text = "当前用户没有此权限，请由有权限的用户授权。", Margin = new Thickness(4) }, 0, 0, 2);
            AddCell(form, new TextBlock { Text = "工号", VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(4) }, 1, 0, 1);
            AddCell(form, _userId, 1, 1, 1);
            AddCell(form, new TextBlock { Text = "密码", VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(4) }, 2, 0, 1);
            AddCell(form, _password, 2, 1, 1);

            Button ok = new Button { Content = "确定", MinWidth = 70, Margin = new Thickness(4), IsDefault = true };
            ok.Click += (s, e) => Verify();
            Button cancel = new Button { Content = "取消", MinWidth = 70, Margin = new Thickness(4), IsCancel = true };
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            AddCell(form, buttons, 3, 0, 2);
            Content = form;
            // Focus waits for Loaded because the text box cannot take focus before the window is
            // shown.
            Loaded += (s, e) => _userId.Focus();
        }

        private static void AddCell(Grid grid, UIElement element, int row, int column, int columnSpan)
        {
            Grid.SetRow(element, row);
            Grid.SetColumn(element, column);
            Grid.SetColumnSpan(element, columnSpan);
            grid.Children.Add(element);
        }

        /// <summary>
        /// 以临时会话验证授权用户，验证后即注销该会话
        /// </summary>
        private void Verify()
        {
            // Only the user ID is trimmed; the password is sent exactly as typed, and empty fields
            // are refused before any server call.
            string userId = _userId.Text.Trim();
            if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(_password.Password))
            {
                ShowMessage("请输入工号和密码");
                return;
            }
            // The current time's tick count is the key of the temporary session that exists only
            // for this check.
            string sessionId = DateTime.Now.Ticks.ToString();
            Model.HUser user;
            try
            {
                var thUser = UserConnect.VerifySuccess(sessionId, userId, _password.Password);
                user = thUser == null ? null : User.ConverthUser(thUser);
                // The session is removed right after the check so the approving user is not left
                // logged in. If VerifySuccess or ConverthUser throws, this line is skipped and the
                // exception text is shown.
                UserConnect.MoveSessionId(sessionId);
            }
            catch (Exception ex)
            {
                ShowMessage(ex.Message);
                return;
            }
            if (user == null)
            {
                ShowMessage("工号或密码错误");
                return;
            }
            // Any result other than Constants.SUCCESS counts as missing permission, and the window
            // stays open for another try.
            if (User.VerifyRolePerm(user, _authority) != Constants.SUCCESS)
            {
                ShowMessage("该用户没有此权限");
                return;
            }
            Huser = user;
            IsSuccess = true;
            // Close without setting DialogResult makes ShowDialog return false even on success, so
            // IsSuccess is the only success signal.
            Close();
        }

        private static void ShowMessage(string message)
        {
            CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = message });
        }
    }
}
