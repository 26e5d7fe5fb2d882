/*
 * Binds RoomStateFWViewModel and remembers the last room chosen in any room list. The dirty,
 * clean, lock and available buttons become view-model calls on that room. Every button does
 * nothing while no room is chosen.
 */
using System.Windows;
using System.Windows.Controls;
using Common;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using Model;
using RoomManager.ViewModel;

namespace RoomManager.View
{
    /// <summary>
    /// 房态盘 (second variant): the board by floor with its filters; changes the chosen room's state.
    /// </summary>
    public partial class RoomStateFWView : UserControl
    {
        private readonly RoomStateFWViewModel _vm;
        private RoomMinStateModel _room;

        public RoomStateFWView(IUnityContainer container, IRegionManager regionManager)
        {
            InitializeComponent();
            _vm = new RoomStateFWViewModel(container, regionManager);
            DataContext = _vm;
            // Loaded fires again whenever the control re-enters the visual tree, such as when its
            // tab is selected again, so the board reloads then too.
            Loaded += (s, e) => _vm.Refresh();
        }

        private void Rooms_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing a selection sets _room back to null. The field is not cleared after a state
            // change, so the next button acts on the same model object.
            _room = (sender as ListBox).SelectedItem as RoomMinStateModel;
        }

        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            _vm.Refresh();
        }

        private void Dirty_Click(object sender, RoutedEventArgs e)
        {
            if (_room != null)
            {
                // Only OC maps to OD. Every other current state, including OD itself, goes to VD.
                _vm.ChangedRoomState(_room, _room._room_state_code == Constants.OC ? Constants.OD : Constants.VD);
            }
        }

        private void Clean_Click(object sender, RoutedEventArgs e)
        {
            if (_room != null)
            {
                // The mirror of Dirty: only OD maps to OC, and anything else becomes VC.
                _vm.ChangedRoomState(_room, _room._room_state_code == Constants.OD ? Constants.OC : Constants.VC);
            }
        }

        private void Lock_Click(object sender, RoutedEventArgs e)
        {
            if (_room != null)
            {
                _vm.LockRoom(_room);
            }
        }

        private void Available_Click(object sender, RoutedEventArgs e)
        {
            if (_room != null)
            {
                _vm.AvailableRoom(_room);
            }
        }
    }
}
