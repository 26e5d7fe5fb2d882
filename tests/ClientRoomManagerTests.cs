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
    /// The room-management module (RoomManager): each job's server calls as its view model makes them, against a running server.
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

        /// <summary>
        /// The hotel's building and floor (区域, 楼层): the client makes no room, building or floor, and its screens that list
        /// the hotel's rooms take each room's building and floor from the hotel's list (RoomStateFWViewModel.Refresh_Implement,
        /// RoomStatePrintViewModel). Made once through the server's building service, a floor under its building.
        /// </summary>
        private static readonly Lazy<string[]> buildingAndFloor = new Lazy<string[]>(() =>
        {
            string building = Unique("B"), floor = Unique("F");
            using (MELREVIO.Tests.ServerCall.Admin())
            {
                var service = new MELREVIO.Server.Service.Room.Impl.RoomService();
                Assert.Equal(global::Common.Constants.SUCCESS, service.UpdateorAddRBuilding(new MELREVIO.Server.Models.Room.TRBuilding { Code = building, Title = "楼" + building, ParentCode = "0" }));
                Assert.Equal(global::Common.Constants.SUCCESS, service.UpdateorAddRBuilding(new MELREVIO.Server.Models.Room.TRBuilding { Code = floor, Title = "层" + floor, ParentCode = building }));
            }
            return new[] { building, floor };
        });

        /// <summary>A vacant room of a type, open for sale, in the hotel's building and floor.</summary>
        internal static TRRoom NewRoom(string roomNo, string roomTypeCode)
        {
            return new TRRoom
            {
                _room_no = roomNo, _room_code = roomNo, _room_type_code = roomTypeCode, _room_state_code = "VC", _publish = 1,
                _building = buildingAndFloor.Value[0], _floor = buildingAndFloor.Value[1]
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

            string roomNo = Unique("R");
            RoomConnect.UpdateorAddRRoom(NewRoom(roomNo, type._room_type_code));
            var room = RoomConnect.SearchRRoom(new TRRoom { _room_no = roomNo }).Single();
            Assert.Equal(type._room_type_code, room._room_type_code);
            return room;
        }

        [Fact]
        [Trait("Category", "Server")]
        public void RoomTypeAddedFromTheMenuHasItsOwnCodeAndIsOfferedInCheckIn()
        {
            var user = SignIn();
            var messages = new System.Collections.Generic.List<string>();
            global::Common.Event.CustomShowMessage.ShowMessage = (s, e) => { lock (messages) messages.Add(e.Message); };
            string title = Unique("房型");

            // AddRoomTypeWindow (the menu's 新增房型) marks its view model as adding; Save draws the code.
            var vm = new RoomManager.ViewModel.AddRoomTypeViewModel(null)
            {
                IsAddFlag = true, _room_type_title = title, _check_in_num = 2, _first_deposit = 100m, _market_price = 300m, _individual_price = 280m,
                _agreement_price = 260m, _members_price = 250m, _mediation_price = 240m, _hours_price = 120m
            };
            vm.Save();

            Assert.Contains(global::Common.Constants.SUCCESS, messages);
            var type = Assert.Single(RoomConnect.SearchRRoomType(new TRRoomType()), t => t._room_type_title == title);
            Assert.False(string.IsNullOrEmpty(type._room_type_code));
            string roomNo = Unique("R");
            RoomConnect.UpdateorAddRRoom(NewRoom(roomNo, type._room_type_code));

            // CheckInNewVM.ExecSelectRoom: the room pick lists the type and its free room under its title.
            var pick = new CheckIn.ViewModel.SelectRoomViewModel(new Model.UserService.SelectRoomPar { SelectBoxType = true, SelectRoomType = "2", BookTime = DateTime.Now, Days = 1 });
            Assert.Contains(pick.RoomTypeList, t => t._room_type_code == type._room_type_code);
            var group = Assert.Single(pick.ShowRoomObc, g => g.RoomType == title);
            Assert.Contains(group.RoomList, r => r.Room._room_no == roomNo);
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
        public void StatePrintListsRoomsCheckedInFromTheClientByFloorAndState()
        {
            var user = SignIn();
            var rooms = ClientCheckInTests.VacantRooms(3);
            foreach (var room in rooms.Take(2))
            {
                var window = new ClientCheckInTests.CheckInWindow(user._hotel_code);
                window.AddRoom(new TRRoom { _room_code = room._room_code, _room_no = room._room_no, _room_type_code = room._room_type_code }, "房型");
                window.MainGuest._name = Unique("散客");
                window.MainGuest._cert_no = Unique("110");
                var response = window.CheckIn();
                Assert.True(response.IsSuccess, response.Result);
            }

            // RoomStatePrintView: its view model lists the published rooms, one row per building, floor and state.
            var vm = new RoomManager.ViewModel.RoomStatePrintViewModel();
            var occupied = Assert.Single(vm.RoomStateModelList, r => r.RoomNoList.Contains(rooms[0]._room_no));
            Assert.Equal(global::Common.Constants.OC, occupied.RoomState);
            Assert.Equal("住净", occupied.RoomStateTitle);
            Assert.Equal(rooms[0]._building, occupied.Building);
            Assert.Equal("楼" + rooms[0]._building, occupied.BuildingTitle);
            Assert.Equal("层" + rooms[0]._floor, occupied.FloorTitle);
            Assert.Contains(rooms[1]._room_no, occupied.RoomNoList);
            Assert.Equal(occupied.RoomNoList.Count, occupied.RoomCount);
            Assert.Contains(rooms[1]._room_no + "】", occupied.RoomStr);
            var vacant = Assert.Single(vm.RoomStateModelList, r => r.RoomNoList.Contains(rooms[2]._room_no));
            Assert.Equal(global::Common.Constants.VC, vacant.RoomState);
            Assert.Equal(occupied.Floor, vacant.Floor);
            Assert.Contains(vm.FloorList, f => f._ConditionTitile == occupied.FloorTitle);

            // 查询 with only 住净 checked: the occupied rows alone.
            vm.RoomStateList.Single(s => s._ConditionCode == global::Common.Constants.OC)._IsChecked = true;
            vm.QueryCommand.Execute();
            Assert.All(vm.RoomStateModelList, r => Assert.Equal(global::Common.Constants.OC, r.RoomState));
            Assert.Contains(vm.RoomStateModelList, r => r.RoomNoList.Contains(rooms[0]._room_no) && r.RoomNoList.Contains(rooms[1]._room_no));
            Assert.DoesNotContain(vm.RoomStateModelList, r => r.RoomNoList.Contains(rooms[2]._room_no));
        }

        /// <summary>RoomLogViewModel.GetRoomLog: a day range (half-open) and the room number.</summary>
        private static TRRoomStateLog[] StateLog(DateTime day, string roomNo)
        {
            var query = new TRRoomStateLog { _change_time_begin = day, _change_time_end = day.AddDays(1), _room_num = roomNo };
            return RoomConnect.SearchRRoomStateLogPage(query, new PageUtil { _pageIndex = 1, _pagesize = global::Common.Constants.Pagesize }).List.ToArray();
        }

        /// <summary>RoomCleanQueryViewModel: GetQueryModel's 今日 range and filters, with the clean-state sets GetRoomCleanModelListNew adds.</summary>
        private static TRRoomStateLog[] CleaningLog(string roomNo, string cleaner, string roomType = null)
        {
            var query = new TRRoomStateLog { _change_time_begin = DateTime.Now.Date, _change_time_end = DateTime.Now.Date.AddDays(1), _clean_person = cleaner, _room_num = roomNo, _room_type = roomType };
            query._new_state = global::Common.Constants.VC;
            query._new_state2 = global::Common.Constants.OC;
            query._old_state1 = global::Common.Constants.VD;
            query._old_state2 = global::Common.Constants.OD;
            return RoomConnect.SearchRRoomStateLogPage(query, new PageUtil { _pageIndex = 1, _pagesize = global::Common.Constants.Pagesize }).List.ToArray();
        }

        [Fact]
        [Trait("Category", "Server")]
        public void StateLogAndCleaningLogListTodaysCleaningAndDirtying()
        {
            SignIn();
            var rooms = ClientCheckInTests.VacantRooms(3);
            TRRoom a = rooms[0], b = rooms[1], c = rooms[2];
            string cleaner = Unique("保洁");

            // RoomManageViewModel.ExecBatchMakeDirty on all three, then BatchMakeClean on two of them.
            Assert.Equal(global::Common.Constants.SUCCESS, RoomConnect.UpdateRRoomByBath(new[] { new TRRoom { _id = a._id }, new TRRoom { _id = b._id }, new TRRoom { _id = c._id } }));
            Assert.Equal(global::Common.Constants.SUCCESS, RoomConnect.MakeCleanRoomByBath(new[] { new TRRoom { _id = a._id }, new TRRoom { _id = b._id } }, cleaner));

            var logA = StateLog(DateTime.Today, a._room_no);
            Assert.Equal(new[] { "VD>VC", "VC>VD" }, logA.Take(2).Select(l => l._old_state + ">" + l._new_state));
            Assert.Equal("VC>VD", StateLog(DateTime.Today, c._room_no).First()._old_state + ">" + StateLog(DateTime.Today, c._room_no).First()._new_state);
            Assert.Empty(StateLog(DateTime.Today.AddDays(-1), a._room_no));

            var cleaned = CleaningLog(null, cleaner);
            Assert.Equal(new[] { a._room_no, b._room_no }, cleaned.Select(l => l._room_num).OrderBy(n => n));
            Assert.All(cleaned, l => Assert.Equal("VD>VC", l._old_state + ">" + l._new_state));
            Assert.Empty(CleaningLog(c._room_no, null));
            // 房型 picked (RoomTypeConditon): both cleanings of the type, its column filled.
            var byType = CleaningLog(null, null, a._room_type_code);
            Assert.Equal(new[] { a._room_no, b._room_no }, byType.Select(l => l._room_num).OrderBy(n => n));
            Assert.All(byType, l => Assert.Equal(a._room_type_code, l._room_type));
        }

        [Fact]
        [Trait("Category", "Server")]
        public void OutOfOrderRoomIsMadeAvailableOnItsCurrentRepairAndTurnsClean()
        {
            var user = SignIn();
            var room = AddRoom();
            var plans = new System.Collections.Generic.List<TRRepairPlan>();
            foreach (string result in new[] { "修好", "又修好" })
            {
                // BatchRepairRoomWnd.Ok_Click: the room out of order and its plan from today.
                RoomConnect.UpdateorAddRRoom(new TRRoom { _id = room._id, _room_code = room._room_code, _room_state_code = global::Common.Constants.OO });
                Assert.Equal(global::Common.Constants.SUCCESS, RoomConnect.SaveRRepairPlan(new TRRepairPlan
                {
                    _room_code = room._room_code, _room_no = room._room_no, _start_time = DateTime.Now.Date, _end_time = DateTime.Now.Date.AddDays(1), _remark = result, _type = 1, _state = 0
                }));
                Assert.Equal("OO", RoomConnect.SearchRRoom(new TRRoom { _room_no = room._room_no }).Single()._room_state_code);

                // RoomStateFWViewModel.AvailableRoom (可用): the plan not in state 3, finished in RepairResultViewModel.ExecOk.
                var plan = RoomConnect.SearchRRepairPlan(new TRRepairPlan { _room_code = room._room_code, _not_state = 3 }).FirstOrDefault();
                Assert.Equal(result, plan._remark);
                plan._state = 1;
                plan._end_op = user._user_id;
                plan._end_time = DateTime.Now;
                plan._repair_result = result;
                Assert.Equal(global::Common.Constants.SUCCESS, RoomConnect.UpdateRRepairPlan(plan));
                Assert.Equal("VC", RoomConnect.SearchRRoom(new TRRoom { _room_no = room._room_no }).Single()._room_state_code);
                plans.Add(plan);
            }

            // Each repair finished on its own plan; the first keeps its result.
            Assert.Equal(new[] { "修好", "又修好" }, plans.Select(p => RoomConnect.SearchRRepairPlan(new TRRepairPlan { _id = p._id }).Single()._repair_result));
            Assert.All(plans, p => Assert.Equal(1, RoomConnect.SearchRRepairPlan(new TRRepairPlan { _id = p._id }).Single()._state));
        }

        /// <summary>
        /// A room put out of order (BatchRepairRoomWnd) is queued for head office (t_h_xml_updown, flag 0); the server's upload thread
        /// (XmlService.StartHearBeat_Qly) hands it to the cloud stand-in and marks it sent (flag 1).
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void RoomStateChangeIsUploadedToHeadOffice()
        {
            var user = SignIn();
            var room = AddRoom();
            RoomConnect.UpdateorAddRRoom(new TRRoom { _id = room._id, _room_code = room._room_code, _room_state_code = global::Common.Constants.OO });

            var queued = new MELREVIO.Server.Models.Hotel.THXmlUpdown { Hotelcode = user._hotel_code, Yt = ((int)MELREVIO.Server.Models.Hotel.Bussinesstype.BusinessType.RoomStateChange).ToString() };
            queued.Id = MELREVIO.Server.DataAccess.DataMapper.Search(queued).Last(x => x.SXml.Contains("<id>" + room._id + "</id>")).Id;
            queued.Yt = null;
            for (int i = 0; i < 60 && MELREVIO.Server.DataAccess.DataMapper.Search(queued).Single().Flag != 1; i++)
            {
                System.Threading.Thread.Sleep(1000);
            }
            Assert.Equal(1, MELREVIO.Server.DataAccess.DataMapper.Search(queued).Single().Flag);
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
    }
}
