/*
 * Manages the alliance of the room passed in, grouping occupied rooms by relation code. LoadRooms
 * lists the alliance's members in one grid and the other occupied rooms in another. Join, Quit and
 * Dismiss each call a service method and pass its result to Done. Done shows a failure message, or
 * refreshes the touched rooms' state, including this room, and reloads both grids. Dismiss also
 * closes the window on success.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common;
using Common.Event;
using Model;
using Model.RoomService;
using Model.ServiceConnect;

namespace RoomManager.ChildWindow
{
    /// <summary>
    /// 联房: joins in-house rooms to this room's alliance, takes rooms out of it, or dismisses it.
    /// </summary>
    public partial class AllianceRoomWindow : Window
    {
        /// <summary>
        /// The room the window opened for; its order number, relation code and room code drive
        /// every action.
        /// </summary>
        private readonly RoomMaxStateModel _maxModel;

        public AllianceRoomWindow(RoomMaxStateModel maxModel)
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            _maxModel = maxModel;
            Title = "联房 " + maxModel._room_no + " " + maxModel._name;
            LoadRooms();
        }

        /// <summary>Lists the occupied rooms: those sharing this room's relation code, and the others.</summary>
        private void LoadRooms()
        {
            // An empty TRRoom is the query filter, and only rooms with an order number, meaning
            // occupied ones, are kept.
            List<RoomMinStateModel> occupied = RoomConnect.QueryRoomOrder(new TRRoom())
                .Where(r => !string.IsNullOrEmpty(r._order_no)).ToList();
            // Rooms are grouped by plain string equality, so when this room's relation code is
            // null every room whose code is also null lands in the member grid.
            MemberGrid.ItemsSource = occupied.Where(r => r._rela_code == _maxModel._rela_code).ToList();
            OtherGrid.ItemsSource = occupied.Where(r => r._rela_code != _maxModel._rela_code).ToList();
        }

        private void Join_Click(object sender, RoutedEventArgs e)
        {
            List<RoomMinStateModel> rooms = OtherGrid.SelectedItems.Cast<RoomMinStateModel>().ToList();
            if (rooms.Count == 0)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "请选择要加入联房的房间" });
                return;
            }
            // The selected rooms' order numbers are joined to this room's order; nothing is sent
            // when no row is selected.
            Done(UserConnect.SaveAllianceRoom(_maxModel._order_no, rooms.Select(r => r._order_no).ToArray()), rooms);
        }

        private void Quit_Click(object sender, RoutedEventArgs e)
        {
            List<RoomMinStateModel> rooms = MemberGrid.SelectedItems.Cast<RoomMinStateModel>().ToList();
            if (rooms.Count == 0)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "请选择要退出联房的房间" });
                return;
            }
            // Only the selected members' orders leave the alliance; the rest stay together.
            Done(UserConnect.QuitAlliance(rooms.Select(r => r._order_no).ToArray()), rooms);
        }

        private void Dismiss_Click(object sender, RoutedEventArgs e)
        {
            // Every room in the member grid is refreshed after a dismissal, and the window closes
            // only when it succeeds.
            if (Done(UserConnect.DismissAlliance(_maxModel._rela_code), MemberGrid.Items.Cast<RoomMinStateModel>().ToList()))
            {
                Close();
            }
        }

        /// <summary>Shows a failure; on success refreshes the rooms touched, this one among them, and the lists.</summary>
        private bool Done(string result, List<RoomMinStateModel> rooms)
        {
            // Any result other than Constants.SUCCESS is taken as the error text and shown to the
            // user.
            if (!Constants.SUCCESS.Equals(result))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = result });
                return false;
            }
            // Union adds this room and drops duplicates: rooms 201 and 202 joined from 301 refresh
            // 201, 202 and 301, and 301 appears once even if it was selected.
            MessageEx.RefreshRoomStateEx(rooms.Select(r => r._room_code).Union(new[] { _maxModel._room_code }).ToList());
            // Reloading re-queries the rooms, so both grids show the alliance as it now stands.
            LoadRooms();
            return true;
        }
    }
}
