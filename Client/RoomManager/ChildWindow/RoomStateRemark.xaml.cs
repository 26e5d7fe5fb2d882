/*
 * Edits the free-text remark of one room: the constructor looks the room up by code and shows its
 * remark. Save writes the edited text back, refreshes that room's state display and closes only
 * when the update reports success.
 */
using System;
using System.Windows;
using Model;
using Common;
using Model.ServiceConnect;
using Model.RoomService;
using Telerik.Windows.Controls;
using System.Linq;

namespace  RoomManager.ChildWindow
{
    public partial class RoomStateRemark : RadWindow
    {
        TRRoom _room;
        public RoomStateRemark(string roomcode)
        {
            InitializeComponent();

            this.Owner = Application.Current.MainWindow;
            // First throws when the search returns no room.
            _room = RoomConnect.SearchRRoom(new TRRoom()
            {
                _room_code = roomcode
            }).First();
            if (_room != null)
            {
                this.Tb_Remark.Text = _room._remark;
            }
        }

        private void Btn_Save_Click(object sender, RoutedEventArgs e)
        {
            _room._remark = this.Tb_Remark.Text;
            // On any other result the window stays open with the edit kept.
            if (RoomConnect.UpdateRRoom(_room).Equals(Constants.SUCCESS))
            {
                MessageEx.RefreshRoomStateEx(_room._room_code);
                this.Close();
            }
        }

        private void Btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

    }
}
