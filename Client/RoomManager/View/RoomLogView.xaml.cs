/*
 * Binds RoomLogViewModel and reruns its date selection whenever the date combo changes.
 */
using System.Windows.Controls;
using RoomManager.ViewModel;

namespace RoomManager.View
{
    /// <summary>
    /// 房态日志: room-state changes by date range and room number.
    /// </summary>
    public partial class RoomLogView : UserControl
    {
        private readonly RoomLogViewModel _vm;

        public RoomLogView()
        {
            InitializeComponent();
            _vm = new RoomLogViewModel();
            DataContext = _vm;
        }

        private void ChangeDateCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged can fire while InitializeComponent applies the XAML selection,
            // before _vm is assigned. The guard keeps that call from reaching a null view model.
            if (IsLoaded)
            {
                _vm.SelectChangeDateCommand.Execute();
            }
        }
    }
}
