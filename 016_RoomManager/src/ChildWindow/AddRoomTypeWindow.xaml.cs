using System.Windows;
using RoomManager.ViewModel;

namespace RoomManager.ChildWindow
{
    /// <summary>
    /// 房型: adds a room type, or edits the one the view model was filled with.
    /// </summary>
    public partial class AddRoomTypeWindow : Window
    {
        public AddRoomTypeWindow(AddRoomTypeViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;
            vm.NotfityViewEvent += (s, e) => Close();
        }
    }
}
