using System;
using System.Linq;
using Model.RoomService;
using Model.ServiceConnect;
using Xunit;
using PageUtil = Model.RoomModels.PageUtil;
using static MELREVIO.Client.Tests.ClientSession;

namespace MELREVIO.Client.Tests
{
    /// <summary>
    /// The room-management part (016): each job's server calls as its view model makes them, against a running server.
    /// </summary>
    public class ClientRoomManagerTests
    {
        /// <summary>The form AddRoomTypeViewModel.Save sends (every price is required there).</summary>
        internal static TRRoomType NewRoomType(string title)
        {
            return new TRRoomType
            {
                _room_type_title = title, _check_in_num = 2, _first_deposit = 100m, _market_price = 300m, _individual_price = 280m,
                _agreement_price = 260m, _members_price = 250m, _mediation_price = 240m, _hours_price = 120m, _over_reserve_num = 0, _reservation = 1
            };
        }

        /// <summary>AddRoomTypeViewModel.Save (new type): a serial code, then the type; a second room adds a room of it.</summary>
        private static TRRoom AddRoom()
        {
            string title = Unique("房型");
            var type = NewRoomType(title);
            type._room_type_code = Model.WareHouseConnect.GetSerialNo("RFX");
            Assert.False(string.IsNullOrEmpty(type._room_type_code));
            Assert.Equal(global::Common.Constants.SUCCESS, RoomConnect.UpdateorAddRRoomType(type));

            string roomNo = Unique("R").Substring(0, 8);
            RoomConnect.UpdateorAddRRoom(new TRRoom { _room_no = roomNo, _room_code = roomNo, _room_type_code = type._room_type_code, _room_state_code = "VC" });
            var room = RoomConnect.SearchRRoom(new TRRoom { _room_no = roomNo }).Single();
            Assert.Equal(type._room_type_code, room._room_type_code);
            return room;
        }

        [Fact]
        [Trait("Category", "Server")]
        public void AddedRoomTypeIsListed()
        {
            SignIn();
            string title = Unique("房型");
            var type = NewRoomType(title);
            type._room_type_code = Model.WareHouseConnect.GetSerialNo("RFX");

            Assert.Equal(global::Common.Constants.SUCCESS, RoomConnect.UpdateorAddRRoomType(type));

            var saved = RoomConnect.SearchRRoomType(new TRRoomType { _room_type_code = type._room_type_code });
            Assert.Equal(title, Assert.Single(saved)._room_type_title);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void RoomManagementListsRoomsAndMakesThemDirtyTogether()
        {
            SignIn();
            var room = AddRoom();

            // RoomManageViewModel.Search: the page of rooms by room number.
            var page = RoomConnect.QueryRoomManageInfoPage(new TRRoom { _room_no = room._room_no }, new PageUtil { _pageIndex = 1, _pagesize = 20 });
            var row = Assert.Single(page.List);
            Assert.Equal(room._room_code, row.RoomCode);
            Assert.Equal(room._id, row.RoomID);

            // ExecBatchMakeDirty: only the ids go.
            Assert.Equal(global::Common.Constants.SUCCESS, RoomConnect.UpdateRRoomByBath(new[] { new TRRoom { _id = row.RoomID } }));
            var dirty = RoomConnect.SearchRRoom(new TRRoom { _room_no = room._room_no }).Single();
            Assert.Equal("VD", dirty._room_state_code);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void RoomStateLogAndCleaningQueryPageByDate()
        {
            SignIn();

            // RoomLogViewModel / RoomCleanQueryViewModel: the logs changed today, one page.
            var query = new TRRoomStateLog { _change_time_begin = DateTime.Today, _change_time_end = DateTime.Today.AddDays(1) };
            var page = RoomConnect.SearchRRoomStateLogPage(query, new PageUtil { _pageIndex = 1, _pagesize = 20 });

            Assert.NotNull(page);
            Assert.True(page.List.Count <= 20);
            Assert.All(page.List, log => Assert.True(log._change_time >= DateTime.Today));
        }

        [Fact]
        [Trait("Category", "Server")]
        public void RepairRecordsPage()
        {
            SignIn();

            // RepairRecordViewModel: the first page of repair plans.
            var page = RoomConnect.QueryRepairRecordPage(new TRRepairPlan(), new PageUtil { _pageIndex = 1, _pagesize = 20 });

            Assert.NotNull(page);
            Assert.True(page.List.Count <= 20);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void InRoomManagementOfAnUnknownOrderFindsNoStay()
        {
            SignIn();

            // RoomManagerViewModel: the stays of the room's order.
            var stays = UserConnect.SearchAllOrderRela(new Model.UserService.TUOrder { _order_no = Unique("NONE") });

            Assert.Empty(stays);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void AccountRoomPickerListsTheHotelsRooms()
        {
            SignIn();
            var room = AddRoom();

            // SelectAccountRooomViewModel: every room, then the occupied ones are picked.
            var rooms = RoomConnect.SearchRRoom(new TRRoom());

            Assert.Contains(rooms, r => r._room_code == room._room_code);
        }
    }
}
