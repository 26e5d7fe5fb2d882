/*
 * Shows the base folio window and closes it whenever the default messenger delivers a
 * NotificationMessage with this window's close text.
 */
using GalaSoft.MvvmLight.Messaging;
using Model;

namespace Reception.AccountsProcessView
{
    /// <summary>
    /// 预授权入住账务处理窗口: the folio window, closed by its own message.
    /// </summary>
    public class CreditInAccountsProcessWindow : AccountsProcessWindow
    {
        public CreditInAccountsProcessWindow(RoomMaxStateModel maxModel)
            : base(maxModel)
        {
            Messenger.Default.Register<NotificationMessage>(this, nm =>
            {
                // Matching is an exact, case-sensitive comparison, so the sender's text must equal
                // this string character for character.
                if (nm.Notification.Equals("关闭CreditInAccountsProcessWindow窗口"))
                    Close();
            });
        }
    }
}
