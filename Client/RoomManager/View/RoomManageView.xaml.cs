/*
 * Binds RoomManageViewModel and forwards the grid's selection to its commands. Clean, dirty and
 * repair take every selected row, while the remark takes only the current row's room code.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Model.RoomModels;
using RoomManager.ViewModel;

namespace RoomManager.View
{
    /// <summary>
    /// 房间管理: rooms by state, number and type; batch clean, dirty, repair and room remarks.
    /// </summary>
    public partial class RoomManageView : UserControl
    {
        private readonly RoomManageViewModel _vm;

        public RoomManageView()
        {
            InitializeComponent();
            _vm = new RoomManageViewModel();
            DataContext = _vm;
        }

        private ObservableCollection<object> SelectedRooms()
        {
            // Copies the selection into a new collection, so the command gets a snapshot that
            // later selection changes don't alter. With nothing selected, the command gets an
            // empty collection.
            return new ObservableCollection<object>(RoomGrid.SelectedItems.Cast<object>());
        }

        private void RoomStateCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skips SelectionChanged raised during InitializeComponent, before _vm has been
            // assigned.
            if (IsLoaded)
            {
                _vm.SelectRoomStateCommand.Execute();
            }
        }

        private void MakeClean_Click(object sender, RoutedEventArgs e)
        {
            _vm.BatchMakeCleanCommand.Execute(SelectedRooms());
        }

        private void MakeDirty_Click(object sender, RoutedEventArgs e)
        {
            _vm.BatchMakeDirtyCommand.Execute(SelectedRooms());
        }

        private void Repair_Click(object sender, RoutedEventArgs e)
        {
            _vm.BatchRepairCommand.Execute(SelectedRooms());
        }

        private void Remark_Click(object sender, RoutedEventArgs e)
        {
            // With several rows selected, SelectedItem is the first one chosen. With none
            // selected, nothing happens.
            RoomManageInfoModel room = RoomGrid.SelectedItem as RoomManageInfoModel;
            if (room != null)
            {
                _vm.ModRoomCommentCommand.Execute(room.RoomCode);
            }
        }
    }
}
