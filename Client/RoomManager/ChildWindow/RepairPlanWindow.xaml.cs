using System.Windows;
using Model;
using RoomManager.ViewModel;

namespace RoomManager.ChildWindow
{
    /// <summary>
    /// 维修计划: schedules the repairs of one room; saving puts the room out of order.
    /// </summary>
    public partial class RepairPlanWindow : Window
    {
        private readonly RepairPlanViewModel _vm;

        public RepairPlanWindow(RoomMinStateModel minModel)
        {
            InitializeComponent();
            _vm = new RepairPlanViewModel(minModel);
            DataContext = _vm;
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            if (_vm.Save())
            {
                Close();
            }
        }
    }
}
