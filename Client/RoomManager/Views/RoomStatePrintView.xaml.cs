using System.Windows.Controls;
using RoomManager.ViewModel;

namespace RoomManager.Views
{
    /// <summary>
    /// 房态打印: rooms by building, floor and state, printed as a list.
    /// </summary>
    public partial class RoomStatePrintView : UserControl
    {
        public RoomStatePrintView()
        {
            InitializeComponent();
            DataContext = new RoomStatePrintViewModel();
        }
    }
}
