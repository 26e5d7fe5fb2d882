/*
 * Hands all the work to ChangeRoomViewModel, which is bound as DataContext. The window only
 * forwards the room-number box losing focus and the save button, and closes when the save reports
 * success.
 */
using System.Windows;
using Model;
using RoomManager.ViewModel;

namespace RoomManager.ChildWindow
{
    /// <summary>
    /// 换房: moves a stay to another room with its price plan and reason.
    /// </summary>
    public partial class ChangeRoomWindow : Window
    {
        private readonly ChangeRoomViewModel _vm;

        public ChangeRoomWindow(RoomMaxStateModel maxModel, string orderType)
        {
            InitializeComponent();
            _vm = new ChangeRoomViewModel(maxModel);
            DataContext = _vm;
        }

        private void RoomNoBox_LostFocus(object sender, RoutedEventArgs e)
        {
            _vm.RefreshSelectRoom();
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // On false the window stays open with what was typed, so it can be corrected.
            if (_vm.SaveChangeRoom())
            {
                Close();
            }
        }
    }
}
