using System.Windows;
using RoomManager.ViewModel;

namespace RoomManager.ChildWindow
{
    /// <summary>
    /// 房型: adds a room type (the menu's 新增房型).
    /// </summary>
    public partial class AddRoomTypeWindow : Window
    {
        public AddRoomTypeWindow(AddRoomTypeViewModel vm)
        {
            InitializeComponent();
            vm.IsAddFlag = true;
            DataContext = vm;
            vm.NotfityViewEvent += (s, e) => Close();
        }
    }
}
