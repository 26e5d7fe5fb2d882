using System.Windows;
using System.Windows.Input;
using Model.RoomService;
using RoomManager.ViewModel;

namespace RoomManager.ChildWindow
{
    /// <summary>
    /// 选择入账房间: picks an occupied room (OC, or OD still published) to post an account to.
    /// </summary>
    public partial class SelectAccountRooom : Window
    {
        public SelectAccountRooom()
        {
            InitializeComponent();
            DataContext = new SelectAccountRooomViewModel();
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            Pick();
        }

        private void RoomGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Pick();
        }

        private void Pick()
        {
            if (RoomGrid.SelectedItem is TRRoom)
            {
                DialogResult = true;
            }
        }
    }
}
