using System.Windows;
using Model;
using RoomManager.ViewModel;

namespace RoomManager.View
{
    /// <summary>
    /// 变更标准: changes a stay's rate standard (all-day, special, hourly, free) and price.
    /// </summary>
    public partial class ChangedStandardView : Window
    {
        private readonly ChangedStandardViewModel _vm;

        public ChangedStandardView(RoomMaxStateModel maxModel)
        {
            InitializeComponent();
            _vm = new ChangedStandardViewModel(maxModel);
            DataContext = _vm;
            _vm.Init();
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
