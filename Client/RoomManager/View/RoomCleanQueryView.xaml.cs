/*
 * Binds RoomCleanQueryViewModel and turns each choice in the date and way combos into a command
 * call that carries the chosen item.
 */
using System.Windows.Controls;
using RoomManager.ViewModel;

namespace RoomManager.View
{
    /// <summary>
    /// 房扫查询: cleaning records by date, way, room, room type and cleaner.
    /// </summary>
    public partial class RoomCleanQueryView : UserControl
    {
        private readonly RoomCleanQueryViewModel _vm;

        public RoomCleanQueryView()
        {
            InitializeComponent();
            _vm = new RoomCleanQueryViewModel();
            DataContext = _vm;
        }

        private void CleanDateCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected item itself is the command parameter, so the view model decides what
            // each item stands for.
            _vm.SelectCleanDateCommand.Execute(CleanDateCombo.SelectedItem);
        }

        private void CleanWayCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _vm.SelectCleanWayCommand.Execute(CleanWayCombo.SelectedItem);
        }
    }
}
