using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Model;
using RoomManager.ViewModel;

namespace RoomManager.ChildWindow
{
    /// <summary>
    /// 续住: extends the stays of the order's rooms by nights or to a date.
    /// </summary>
    public partial class ProlongLivedWindow : Window
    {
        public ProlongLivedWindow(RoomMaxStateModel maxModel)
        {
            InitializeComponent();
            DataContext = new ProlongLivedViewModel(maxModel);
            Messenger.Default.Register<string>(this, msg =>
            {
                if (msg == "Close")
                {
                    Close();
                }
            });
            Closed += (s, e) => Messenger.Default.Unregister(this);
        }
    }
}
