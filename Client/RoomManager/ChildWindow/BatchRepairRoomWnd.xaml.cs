/*
 * Takes the rooms picked in room management and lets the user set one repair period and remark for
 * all of them. On OK it sends, for each room, a room-state update and a repair plan, then
 * refreshes that room's state. Rooms whose plan save fails are gathered and reported together, and
 * the window closes only when none failed.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Common;
using Common.Event;
using Model.RoomModels;
using Model.RoomService;
using Model.ServiceConnect;

namespace RoomManager.ChildWindow
{
    /// <summary>
    /// 维修房: puts the chosen rooms out of order with one repair plan each.
    /// </summary>
    public partial class BatchRepairRoomWnd : Window
    {
        private readonly ObservableCollection<RoomManageInfoModel> _rooms;

        /// <summary>
        /// The grid shows the same collection the OK loop later walks, so the rooms listed are
        /// exactly the ones repaired. The default period runs from today to tomorrow.
        /// </summary>
        public BatchRepairRoomWnd(ObservableCollection<RoomManageInfoModel> rooms)
        {
            InitializeComponent();
            _rooms = rooms;
            RoomGrid.ItemsSource = rooms;
            StartDate.SelectedDate = DateTime.Now.Date;
            EndDate.SelectedDate = DateTime.Now.Date.AddDays(1);
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // Equal start and end dates pass. Only a missing date, or an end before the start, is
            // rejected.
            if (StartDate.SelectedDate == null || EndDate.SelectedDate == null || EndDate.SelectedDate < StartDate.SelectedDate)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "请选择正确的维修时间！" });
                return;
            }
            string failed = string.Empty;
            foreach (RoomManageInfoModel room in _rooms)
            {
                // Each plan saved sets its room out of order, as the single-room repair plan does.
                RoomConnect.UpdateorAddRRoom(new TRRoom { _id = room.RoomID, _room_code = room.RoomCode, _room_state_code = Constants.OO });
                string result = RoomConnect.SaveRRepairPlan(new TRRepairPlan
                {
                    _room_code = room.RoomCode,
                    _room_no = room.RoomNo,
                    _start_time = StartDate.SelectedDate,
                    _end_time = EndDate.SelectedDate,
                    _remark = RemarkBox.Text,
                    _type = 1,
                    _state = 0
                });
                // Only the plan's result is checked, and the state update has already been sent
                // either way. Failed numbers build up as "101,102," and TrimEnd turns the message
                // into "房间101,102维修失败！".
                if (!Constants.SUCCESS.Equals(result))
                {
                    failed += room.RoomNo + ",";
                }
                MessageEx.RefreshRoomStateEx(room.RoomCode);
            }
            if (!string.IsNullOrEmpty(failed))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "房间" + failed.TrimEnd(',') + "维修失败！" });
                return;
            }
            Close();
        }
    }
}
