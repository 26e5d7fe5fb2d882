using System.Windows.Controls;
using RoomManager.ViewModel;

namespace RoomManager.View
{
    /// <summary>
    /// 维修记录: repair plans by state, dates and room; completes or cancels a plan.
    /// </summary>
    public partial class RepairRecordView : UserControl
    {
        private readonly RepairRecordViewModel _vm;

        public RepairRecordView()
        {
            InitializeComponent();
            _vm = new RepairRecordViewModel();
            DataContext = _vm;
        }

        private void RepairStateCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsLoaded)
            {
                _vm.SelectRepairStateCommand.Execute();
            }
        }
    }
}
