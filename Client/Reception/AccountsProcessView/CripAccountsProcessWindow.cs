using GalaSoft.MvvmLight.Messaging;
using Model;

namespace Reception.AccountsProcessView
{
    /// <summary>
    /// 携程闪住账务处理窗口: the folio window, closed by its own message.
    /// </summary>
    public class CripAccountsProcessWindow : AccountsProcessWindow
    {
        public CripAccountsProcessWindow(RoomMaxStateModel maxModel)
            : base(maxModel)
        {
            Messenger.Default.Register<NotificationMessage>(this, nm =>
            {
                if (nm.Notification.Equals("关闭CripAccountsProcessWindow窗口"))
                    Close();
            });
        }
    }
}
