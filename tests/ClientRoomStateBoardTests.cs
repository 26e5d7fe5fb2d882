/*
 * Drives the service calls that the room-status board and the windows it opens make, against a
 * running server, and checks the rows they leave behind. Each test builds its rooms, orders,
 * relations, teams and bookings in one of two ways: with raw SQL inserts whose keys start with a
 * random per-instance tag, or with the shared check-in helpers. It then calls the UserConnect,
 * RoomConnect and HotelConnect wrappers in the order the windows use, and reads the results back
 * through searches, the board query and the room panel query. The constructor logs in and fixes
 * the hotel code and the tag pattern. Dispose uses that pattern to delete every tag-prefixed row
 * from ten tables. xUnit builds a fresh instance for each test, so every test gets its own tag and
 * its own cleanup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.DataAccess;
using Model.ServiceConnect;
using Model.UserService;
using Xunit;
using TRAnomaly = Model.HotelService.TRAnomaly;
using TRRoom = Model.RoomService.TRRoom;
using THSysConstant = Model.HotelService.THSysConstant;
using CheckInRoomPara = Model.HotelService.CheckInRoomPara;

namespace MELREVIO.Client.Tests
{
    /// <summary>
    /// The windows the room-status board (RoomManager RoomStateView) opens on an occupied room, each through the
    /// Model.ServiceConnect calls it makes, in its order, against a running server (WPF windows do not load here).
    /// </summary>
    public class ClientRoomStateBoardTests : IDisposable
    {
        /// <summary>
        /// Per-instance prefix: "RB" plus a random number from 100000 to 999999. Every row that
        /// Stay and the raw inserts create starts with it, which lets Dispose's LIKE patterns find
        /// those rows. Rows made through the check-in window or Stays.CheckIn carry the server's
        /// own numbers, not this prefix.
        /// </summary>
        private readonly string _tag = "RB" + new Random().Next(100000, 999999);
        private readonly string _hotel;
        /// <summary>
        /// The logged-in user. Its hotel code and user id fill the hotel and creator columns of the
        /// orders and account postings the tests write.
        /// </summary>
        private readonly Model.HotelService.THUser _user;
        private readonly Dictionary<string, object> _like;

        public ClientRoomStateBoardTests()
        {
            // Logs in as admin/admin, with a random six-digit number as the first argument. If the
            // result is null, the assert below fails construction, and with it every test in the
            // class.
            _user = UserConnect.VerifySuccess(new Random().Next(100000, 999999).ToString(), "admin", "admin");
            Assert.NotNull(_user);
            _hotel = _user._hotel_code;
            // For a tag such as "RB123456" the pattern is "RB123456%", which matches every key
            // Stay builds from it, such as "RB123456A".
            _like = new Dictionary<string, object> { { "@t", _tag + "%" } };
        }

        public void Dispose()
        {
            // xUnit calls Dispose after each test whether it passed or failed. Each delete matches
            // the column that the inserts filled with the tag: order numbers for logs, relations,
            // orders and bookings; roomcode for anomalies; archives_no for guests; rela_code for
            // teams; code for male models; main_order_no for booked rooms.
            DataMapper.Execute("delete from t_u_check_in_log where order_no like @t", _like);
            DataMapper.Execute("delete from t_r_anomaly where roomcode like @t", _like);
            DataMapper.Execute("delete from t_u_order_rela where order_no like @t", _like);
            DataMapper.Execute("delete from t_u_order where order_no like @t", _like);
            DataMapper.Execute("delete from t_u_guest where archives_no like @t", _like);
            DataMapper.Execute("delete from t_r_room where room_code like @t", _like);
            DataMapper.Execute("delete from t_u_team where rela_code like @t", _like);
            DataMapper.Execute("delete from t_u_male_model where code like @t", _like);
            DataMapper.Execute("delete from t_u_reserve_room where main_order_no like @t", _like);
            DataMapper.Execute("delete from t_u_reserve where order_no like @t", _like);
        }

        /// <summary>An occupied room: the room, its in-house order (its own relation) and the main guest; returns the order number.</summary>
        private string Stay(string suffix)
        {
            // The one key for the whole stay: the same value becomes the room code, room number,
            // room type code, order number and archives number. A test must therefore pass a
            // different suffix to each call, or the inserts would repeat keys.
            string no = _tag + suffix;
            var args = new Dictionary<string, object> { { "@n", no }, { "@h", _hotel } };
            // Room state 'OC' makes the room count as occupied for the board and the alliance and
            // team calls.
            DataMapper.Execute("insert into t_r_room (room_code, room_no, hotel_code, room_state_code) values (@n, @n, @h, 'OC')", args);
            // Price 198 with no hand price, checked in now and due out one day later. The rates
            // test compares against this 198 after changing only one order.
            DataMapper.Execute("insert into t_u_order (order_no, hotelcode, room_code, room_no, room_type_code, name, archives_no, price, standard_type, is_handprice,"
                + " check_in_time, due_check_out_time) values (@n, @h, @n, @n, @n, 'guest', @n, 198, 1, 0, now(), date_add(now(), interval 1 day))", args);
            // The order starts as its own relation: rela_code equals the order number, in_state
            // '3' and main_mark '1'. The alliance tests detect joining and leaving by this
            // rela_code changing.
            DataMapper.Execute("insert into t_u_order_rela (order_no, rela_code, hotelcode, in_state, main_mark) values (@n, @n, @h, '3', '1')", args);
            // The guest's archives_no equals the order's archives_no, so a SearchUGuest by the
            // order's archives_no finds exactly this guest.
            DataMapper.Execute("insert into t_u_guest (archives_no, name, cert_no) values (@n, 'guest', '110101199001011234')", args);
            return no;
        }

        private static TUOrderRela Rela(string orderNo)
        {
            // Single() throws when the search finds no relation row or more than one, so every
            // caller relies on one relation row per order number.
            return UserConnect.SearchUOrderRela(new TUOrderRela { _order_no = orderNo }).Single();
        }

        [Fact]
        [Trait("Category", "Server")]
        public void AllianceWindowJoinsRoomsAndLetsOneQuit()
        {
            // Three separate occupied rooms, each in its own relation until they are joined.
            string a = Stay("A"), b = Stay("B"), c = Stay("C");

            // Joins b and c to a's alliance. Afterwards all three relation rows carry a as their
            // relation code, and a joined room has group mark "1".
            Assert.Equal(global::Common.Constants.SUCCESS, UserConnect.SaveAllianceRoom(a, new[] { b, c }));
            Assert.All(new[] { Rela(a), Rela(b), Rela(c) }, r => Assert.Equal(a, r._rela_code));
            Assert.Equal("1", Rela(b)._group_mark);

            // Only c quits. Its relation code moves away from a and its group mark is cleared,
            // while b stays in a's alliance, so quitting one room leaves the others joined.
            Assert.Equal(global::Common.Constants.SUCCESS, UserConnect.QuitAlliance(new[] { c }));
            var quit = Rela(c);
            Assert.NotEqual(a, quit._rela_code);
            Assert.Null(quit._group_mark);
            Assert.Equal(a, Rela(b)._rela_code);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void AllianceWindowDismissesTheAlliance()
        {
            // Two stays joined under a, then the whole alliance is dismissed through its main
            // order number.
            string a = Stay("A"), b = Stay("B");
            Assert.Equal(global::Common.Constants.SUCCESS, UserConnect.SaveAllianceRoom(a, new[] { b }));

            Assert.Equal(global::Common.Constants.SUCCESS, UserConnect.DismissAlliance(a));

            // After dismissal neither row has a group mark, and the two rows no longer share a
            // relation code.
            var relas = new[] { Rela(a), Rela(b) };
            Assert.All(relas, r => Assert.Null(r._group_mark));
            Assert.NotEqual(relas[0]._rela_code, relas[1]._rela_code);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void OrderRemarkIsShownAndSaved()
        {
            string a = Stay("A");
            // The search supplies the order's _id, which the partial update below needs alongside
            // the order number.
            var order = UserConnect.SearchUOrder(new TUOrder { _order_no = a }).Single();

            // The update carries only the id, the order number and the remark. The price check
            // afterwards asserts that fields left unset here keep their saved values (198).
            Assert.Equal(global::Common.Constants.SUCCESS, UserConnect.UpdateUOrder(new TUOrder { _id = order._id, _order_no = order._order_no, _remark = "晚到" }));

            var saved = UserConnect.SearchUOrder(new TUOrder { _order_no = a }).Single();
            Assert.Equal("晚到", saved._remark);
            Assert.Equal(order._price, saved._price);
        }

        /// <summary>TeamManagerViewModel.Refresh with the state (全部/未结账/已结账) and check-in day picked; the teams' relation codes.</summary>
        private static List<string> TeamManagement(string state, DateTime? checkIn)
        {
            // The view model is built with null arguments and given the state and check-in day the
            // view's pickers would set, before Refresh asks for page 1 at the standard page size.
            var vm = new RoomManager.ViewModel.TeamManagerViewModel(null, null) { _TeamStateItem = state, _StratTime = checkIn };
            vm.Refresh(1, global::Common.Constants.Pagesize);
            // Refresh works in the background while IsBusy is true. The loop polls every 100 ms up
            // to 300 times, about 30 seconds, and then reads the list whether or not the work has
            // finished.
            for (int i = 0; i < 300 && vm.IsBusy; i++) System.Threading.Thread.Sleep(100);
            // The relation code of each listed team; other tests' teams may be in the list too, so
            // callers check membership, not equality.
            return vm._TeamList.Select(t => t._uTeam._rela_code).ToList();
        }

        [Fact]
        [Trait("Category", "Server")]
        public void TeamsAreListedInHouseOrLeftByCheckInDayAndARoomJoinsOneInHouse()
        {
            // Three teams of one room each. Single() requires each team check-in to return exactly
            // one stay.
            var teams = Enumerable.Range(0, 3).Select(i => Stays.CheckIn(_user, 1, team: true).Single()).ToList();
            // AccountsProcessVm: the third team's room checked out (OutTeam), its bill paid in cash (PayDepositVm), then the team itself (退团).
            var left = teams[2];
            // The order used to close the team itself carries only its relation code and group
            // mark.
            var close = new List<Model.AutoChargingService.TUOrder> { new Model.AutoChargingService.TUOrder { _rela_code = left.RelaCode, _group_mark = left.GroupMark } };
            // The first OutTeam, with false, checks out the third team's room order through the
            // checkout order built by ClientReceptionStayTests.
            Assert.Equal(Model.HotelService.ResultCodeEnum.ResultSuccess, HotelConnect.OutTeam(new[] { ClientReceptionStayTests.CheckOutOrder(left) }.ToList(), false, _hotel).ResultCode);
            // The team's _male_code, which the balance search below takes as its second argument.
            string male = UserConnect.SearchUTeam(new TUTeam { _rela_code = left.RelaCode }).Single()._male_code;
            // The team account's balance Ye after checkout; it is a nullable decimal.
            decimal? owed = HotelConnect.SearchHAccountsAndBalance(new Model.HotelService.THAccounts { _no = left.RelaCode, _rela_code = left.RelaCode }, male).OrderAccount.Ye;
            // Books the negated balance as a cash deposit on the team's relation code. A balance
            // of x gives _money of -x, so the two sum to zero before the team is closed.
            Assert.Equal(global::Common.Constants.SUCCESS, HotelConnect.SaveYjAccounts(new Model.HotelService.THAccounts
            {
                _no = left.RelaCode, _money = -owed, _class_no = HotelConnect.SearchHShiftNo(), _creater = _user._user_id, _num = 1, _hotel_code = _hotel,
                _business_type = global::Common.Constants.YYXM_JS_YJ_XJ, _payment_method = "ZFFS-XJ"
            }));
            // The second OutTeam, with true, closes the team; its remark must read "退团成功".
            Assert.Equal("退团成功", HotelConnect.OutTeam(close, true, _hotel).ResultRemark);
            // The two teams still in house, which every later list check refers to.
            string[] inHouse = { teams[0].RelaCode, teams[1].RelaCode };

            // TeamManagerView: 未结账 and 已结账, then 入住时间 today and yesterday.
            var unsettled = TeamManagement(global::Common.Constants.TEAM1, null);
            // xUnit's Subset checks that the second set lies within the first: both in-house teams
            // must be in the unsettled list, which may hold other teams as well.
            Assert.Subset(new HashSet<string>(unsettled), new HashSet<string>(inHouse));
            Assert.DoesNotContain(left.RelaCode, unsettled);
            // The closed team must appear under TEAM2 and neither in-house team may appear there.
            var settled = TeamManagement(global::Common.Constants.TEAM2, null);
            Assert.Contains(left.RelaCode, settled);
            Assert.Empty(settled.Intersect(inHouse));
            // Narrowed to today's check-in day, TEAM1 still lists both in-house teams.
            Assert.Subset(new HashSet<string>(TeamManagement(global::Common.Constants.TEAM1, DateTime.Today)), new HashSet<string>(inHouse));
            // For yesterday's check-in day under TEAM, none of the three teams made here may
            // appear.
            Assert.Empty(TeamManagement(global::Common.Constants.TEAM, DateTime.Today.AddDays(-1)).Intersect(teams.Select(t => t.RelaCode)));

            // TeamWindow (加入团队 on the board): the teams in house ("3") are offered; 加入 puts the room's order into the chosen one.
            string a = Stay("A");
            // The team picker's query: teams whose state is "3". The first team must be offered
            // and the closed one must not.
            var offered = UserConnect.SearchUTeam(new TUTeam { _in_state = "3" });
            Assert.Contains(offered, t => t._rela_code == teams[0].RelaCode);
            Assert.DoesNotContain(offered, t => t._rela_code == left.RelaCode);
            // Joins a fresh occupied room to the first team by the team's relation code and the
            // room's order number.
            Assert.Equal(global::Common.Constants.SUCCESS, UserConnect.JoinTeam(new TUTeam { _rela_code = teams[0].RelaCode }, new[] { a }));

            // The joined order's relation row takes the team's relation code and group mark "2",
            // whereas alliance members above get "1".
            var rela = Rela(a);
            Assert.Equal(teams[0].RelaCode, rela._rela_code);
            Assert.Equal("2", rela._group_mark);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void MalePayWindowChangesTheTeamsPayer()
        {
            // Team and male-model codes built from the tag, so Dispose removes both through
            // t_u_team.rela_code and t_u_male_model.code.
            string team = _tag + "T", male = _tag + "M";
            var args = new Dictionary<string, object> { { "@r", team }, { "@m", male }, { "@h", _hotel } };
            DataMapper.Execute("insert into t_u_team (rela_code, hotelcode, team_name) values (@r, @h, 'tour')", args);
            DataMapper.Execute("insert into t_u_male_model (code, hotelcode, name) values (@m, @h, 'room only')", args);
            // Both rows must be visible through the client's searches before the payer is changed;
            // the male-model search with an empty filter must include the new model.
            Assert.Single(UserConnect.SearchUTeam(new TUTeam { _rela_code = team }));
            Assert.Contains(UserConnect.SearchUMaleModel(new TUMaleModel()), m => m._code == male);

            // Sets the team's payer model by relation code. The name check afterwards asserts the
            // call leaves the team's other columns, here "tour", as they were.
            Assert.Equal(global::Common.Constants.SUCCESS, UserConnect.ChangeMalePay(new TUTeam { _rela_code = team, _male_code = male }));

            var saved = UserConnect.SearchUTeam(new TUTeam { _rela_code = team }).Single();
            Assert.Equal(male, saved._male_code);
            Assert.Equal("tour", saved._team_name);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void RatesWindowSetsAHandPriceAndLogsIt()
        {
            string a = Stay("A"), b = Stay("B");

            // Sets a hand price of 168 on order a by order number alone, with _is_handprice 1.
            Assert.Equal(global::Common.Constants.SUCCESS, UserConnect.UpdateUOrder(new TUOrder { _order_no = a, _price = 168m, _is_handprice = 1 }));
            // Logs the change as an anomaly row from 198 to 168 on room a. SaveRAnomaly returns
            // the new row's id, which must be positive. Dispose removes the row because room a's
            // code starts with the tag.
            long id = RoomConnect.SaveRAnomaly(new TRAnomaly
            {
                _anomalytypecode = "YD-FJ", _roomcode = a, _oldroom = a, _newroom = a, _oldprice = "198", _newprice = "168", _employee = "admin", _createtime = DateTime.Now
            });

            Assert.True(id > 0);
            var order = UserConnect.SearchUOrder(new TUOrder { _order_no = a }).Single();
            Assert.Equal(168m, order._price);
            Assert.Equal(1, order._is_handprice);
            // Order b keeps its 198, so the update by a's order number touched a alone.
            Assert.Equal(198m, UserConnect.SearchUOrder(new TUOrder { _order_no = b }).Single()._price);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void CreditCheckInWithoutAPlatformHotelCodeFailsAndClearsTheOrderType()
        {
            string a = Stay("A");
            // Marks the order as type '6' directly in the table, the way a credit stay is stored.
            DataMapper.Execute("update t_u_order set order_type = '6' where order_no = @n", new Dictionary<string, object> { { "@n", a } });
            var order = UserConnect.SearchUOrder(new TUOrder { _order_no = a }).Single();
            // The guest found through the order's archives_no, which Stay set to the order number.
            var guest = UserConnect.SearchUGuest(new TUGuest { _archives_no = order._archives_no }).Single();

            // Runs credit check-in with the order, an empty reservation and the guest. The result
            // is a string whose text before the first colon is compared with SUCCESS.
            string result = UserConnect.HandleCreditCheckIn(order, new TUReserve(), guest);

            // the installation's hotel has no platform code, so no credit order is made
            Assert.NotEqual(global::Common.Constants.SUCCESS, result.Split(':')[0]);
            Assert.StartsWith("创建信用住订单失败", result);
            // Afterwards the order type must be empty; the ?? treats a null column the same as an
            // empty one.
            Assert.Equal("", UserConnect.SearchUOrder(new TUOrder { _order_no = a }).Single()._order_type ?? "");
        }

        /// <summary>A walk-in guest checked in from CheckInNew on each room, as the check-in window does it; the orders by room.</summary>
        private string[] CheckIn(params TRRoom[] rooms)
        {
            // Checks in each room through its own check-in window and returns the order numbers in
            // the same order as the rooms passed in, for example CheckIn(r0, r1) gives {order of
            // r0, order of r1}.
            return rooms.Select(room =>
            {
                var window = new ClientCheckInTests.CheckInWindow(_hotel);
                window.AddRoom(new TRRoom { _room_code = room._room_code, _room_no = room._room_no, _room_type_code = room._room_type_code }, "房型");
                // Unique guest names and certificate numbers keep each walk-in from matching a
                // guest made by an earlier run.
                window.MainGuest._name = ClientSession.Unique("散客");
                window.MainGuest._cert_no = ClientSession.Unique("110");
                var response = window.CheckIn();
                // On failure the response's Result text becomes the assertion message; on success
                // the window must report exactly one order number.
                Assert.True(response.IsSuccess, response.Result);
                return response.OrderNoList.Single();
            }).ToArray();
        }

        /// <summary>RoomStateViewmodel.RefreshMax: the room panel of a room and its stay (RoomMaxStateModel holds WPF types and does not load here).</summary>
        internal static Dictionary<object, object> Panel(string roomCode, string orderNo)
        {
            // Calls QueryRoomOrderInfo through ServiceInvoker with the room code and order number.
            // Single() requires the service to return exactly one row, whose keys are column names
            // such as "price", "room_code" and "due_check_out_time".
            return ServiceInvoker.Call<Model.RoomService.IRRoomService, List<Dictionary<object, object>>>("RoomService",
                c => c.QueryRoomOrderInfo(new TRRoom { _room_code = roomCode, _order_no = orderNo })).Single();
        }

        /// <summary>The board's tile of a room (RoomStateFWViewModel.Refresh_Implement, QueryRoomOrder of every room).</summary>
        private static Dictionary<object, object> Tile(List<Dictionary<object, object>> board, TRRoom room)
        {
            // Finds the row whose room_code, read as a string, matches the room; Single() throws
            // if the board lacks the room or lists it twice.
            return board.Single(r => Convert.ToString(r["room_code"]) == room._room_code);
        }

        internal static List<Dictionary<object, object>> Board()
        {
            // QueryRoomOrder with an empty filter returns one dictionary row per room the board
            // shows.
            return ServiceInvoker.Call<Model.RoomService.IRRoomService, List<Dictionary<object, object>>>("RoomService", c => c.QueryRoomOrder(new TRRoom()));
        }

        /// <summary>
        /// A door card written for a room (DoorLockNew, lock type 1, through the encoder stand-in: its record, then UpdateRoomLock
        /// with the room's id and count) counts on that room alone; the same card written again (ret 1) moves its record's times;
        /// 换房's 无卡退房 (ChangeRoomViewModel.SaveChangeRoom) takes the card off that room alone.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void DoorCardCountsOnItsOwnRoomOnly()
        {
            // Two vacant rooms whose card counts start at zero; the first count check below
            // depends on that.
            var rooms = ClientCheckInTests.VacantRooms(2);
            // Reads each room's card count fresh from the server, in the order of rooms, treating
            // a null count as 0.
            Func<int[]> cards = () => rooms.Select(r => RoomConnect.SearchRRoom(new TRRoom { _room_code = r._room_code }).Single()._card_num ?? 0).ToArray();
            string card = ClientSession.Unique("CARD");
            // Writes the card's lock record on the first room, valid from now until noon tomorrow.
            Assert.Equal(global::Common.Constants.SUCCESS, RoomConnect.SavaTRLockRecord(new Model.HotelService.TRLockRecord
            {
                _room_no = rooms[0]._room_no, _hotel_code = _hotel, _card_data = card, _room_code = rooms[0]._room_code, _start_time = DateTime.Now, _end_time = DateTime.Today.AddDays(1).AddHours(12)
            }));
            // Raises the first room's count by one, addressed by the room's id, so the counts read
            // {1, 0}.
            RoomConnect.UpdateRoomLock(new TRRoom { _id = rooms[0]._id, _card_num = (rooms[0]._card_num ?? 0) + 1 });
            Assert.Equal(new[] { 1, 0 }, cards());

            DateTime due = DateTime.Today.AddDays(3).AddHours(12);
            // Writes the same card data again with a new end time. The search by card data must
            // then find one record whose end time is the new due date, three days out at noon.
            Assert.Equal(global::Common.Constants.SUCCESS, RoomConnect.UpdateTRLockRecord(new Model.HotelService.TRLockRecord { _card_data = card, _start_time = DateTime.Now, _end_time = due }));
            Assert.Equal(due, RoomConnect.SearchTRLockRecord(new Model.HotelService.TRLockRecord { _card_data = card }).Single()._end_time);

            // Gives the second room one card directly by id.
            RoomConnect.UpdateRoomLock(new TRRoom { _id = rooms[1]._id, _card_num = 1 });
            // Looks the first room up by its number, as the room-change path does, and lowers the
            // first match's count by one. The counts must end as {0, 1}, so only that room
            // changed.
            var list = RoomConnect.SearchRRoom(new TRRoom { _room_no = rooms[0]._room_no }).ToList();
            RoomConnect.UpdateRoomLock(new TRRoom { _id = list.First()._id, _card_num = (list.First()._card_num ?? 0) - 1 });
            Assert.Equal(new[] { 0, 1 }, cards());
        }

        /// <summary>SaveProliveNew's order for a checked row: the stay's order with the nights added (_plivedays) and the new departure.</summary>
        private static ProliveOrder Prolive(Model.UserModels.OrderRelaModel stay, DateTime date)
        {
            // Builds the extension order from the stay. _plivedays is the whole days between the
            // new date and the current due out, e.g. a due time of noon tomorrow and a date of
            // noon the day after give 1. .Value throws if the order has no due-out time. The room
            // number comes from the stay's RoomNumber; every other field is copied from the order.
            var o = stay.UOrder;
            return new ProliveOrder
            {
                _plivedays = (date - o._due_check_out_time.Value).Days, _plivedate = date, _id = o._id, _order_no = o._order_no, _hotelcode = o._hotelcode, _name = o._name, _spell = o._spell, _cred_type_code = o._cred_type_code,
                _cred_no = o._cred_no, _email = o._email, _room_no = stay.RoomNumber, _room_code = o._room_code, _room_type_code = o._room_type_code, _standard_type = o._standard_type,
                _standard = o._standard, _price = o._price, _market_type = o._market_type, _channel = o._channel, _check_in_time = o._check_in_time, _due_check_out_time = o._due_check_out_time,
                _days = o._days, _secrecy = o._secrecy, _address = o._address, _others = o._others, _is_handprice = o._is_handprice, _call_level = o._call_level, _account_to = o._account_to,
                _free_talk = o._free_talk, _create_time = o._create_time, _member_acc_no = o._member_acc_no, _unit_acc_no = o._unit_acc_no, _in_class_no = o._in_class_no, _in_creater = o._in_creater,
                _salesman = o._salesman, _invoice_no = o._invoice_no, _park_no = o._park_no, _need_breakfast = o._need_breakfast, _breakfast = o._breakfast, _remark = o._remark,
                _activity_code = o._activity_code, _guarantee_no = o._guarantee_no, _archives_no = o._archives_no, _medi_code = o._medi_code, _room_manage_state = o._room_manage_state,
                _room_manage_remark = o._room_manage_remark, _rela_code = o._rela_code
            };
        }

        [Fact]
        [Trait("Category", "Server")]
        public void InHouseRoomIsChangedAndExtendedAndTheBoardShowsBoth()
        {
            var rooms = ClientCheckInTests.VacantRooms(2);
            string order = CheckIn(rooms[0])[0];
            // The new stay's panel supplies the price that the room change keeps and the room code
            // it moves from.
            var panel = Panel(rooms[0]._room_code, order);
            decimal price = Convert.ToDecimal(panel["price"]);

            // ChangeRoomWindow: the new room typed in, SaveChangeRoom's calls with the price kept.
            var newRoom = RoomConnect.SearchRRoom(new TRRoom { _room_no = rooms[1]._room_no }).FirstOrDefault();
            var oldRoom = RoomConnect.SearchRRoom(new TRRoom { _room_code = Convert.ToString(panel["room_code"]) }).FirstOrDefault();
            // The C_QFK constant's first value must parse as 0 for this change path to apply;
            // int.Parse throws if it is not a number.
            Assert.Equal(0, int.Parse(HotelConnect.SearchHSysConstant(new THSysConstant { _code = "C_QFK" }).First()._first_value));
            // Moves the order from the old room to the new one at the kept price, with 0 and null
            // as the last two arguments.
            Assert.Equal(global::Common.Constants.SUCCESS, RoomConnect.ChangeRoom(order, oldRoom, newRoom, price, 0, null));
            // Logs the move as a YD-HF anomaly with the FJFASK plan and the same price on both
            // sides; the returned id must be positive.
            Assert.True(RoomConnect.SaveRAnomaly(new TRAnomaly
            {
                _anomalytypecode = "YD-HF", _roomcode = oldRoom._room_code, _oldroom = oldRoom._room_no, _newroom = newRoom._room_no, _newpriceplan = global::Common.Constants.FJFASK,
                _oldpriceplan = global::Common.Constants.FJFASK, _oldprice = Convert.ToString(price), _newprice = Convert.ToString(price), _employee = "admin", _remark = "", _createtime = DateTime.Now
            }) > 0);

            // ProlongLivedWindow on the new room: the order's stays, one more night (SaveProliveNew).
            var stay = UserConnect.SearchAllOrderRela(new TUOrder { _order_no = order, _in_state1 = "3" }).Single();
            var o = stay.UOrder;
            DateTime due = o._due_check_out_time.Value;
            DateTime date = due.AddDays(1);
            // The date is one day after the due time, so days is 1.
            int days = (date - due).Days;
            // Extension parameters: type 2, one day, not from a booking, spanning from the current
            // due time to the new date in the stay's room.
            var para = new CheckInRoomPara { _checkin_type = 2, _day = days, _destine_source = false, _room_type_code = o._room_type_code, _room_code = o._room_code, _room_no = stay.RoomNumber, _start_time = due, _end_time = date, _destine_day = 0 };
            // A null roomTypeTip from RoomTypeNum means the room type can take the added night.
            Assert.Null(UserConnect.RoomTypeNum(new[] { para }).roomTypeTip);
            var prolive = Prolive(stay, date);
            var keys = new Dictionary<string, bool>();
            string errmsg = string.Empty, thirdresult = string.Empty;
            var saved = new ProliveOrder[0];
            // SaveProLived fills keys, errmsg, thirdresult and saved through its ref parameters.
            // The call and the third-party result must both report SUCCESS, and one extended order
            // must come back.
            Assert.Equal(global::Common.Constants.SUCCESS, UserConnect.SaveProLived(new[] { prolive }, ref keys, ref errmsg, ref thirdresult, ref saved));
            Assert.Equal(global::Common.Constants.SUCCESS, thirdresult);
            Assert.Single(saved);

            // The board: the old room dirty and empty, the guest in the new one; its panel shows the later departure.
            var board = Board();
            // The old room turns VD with no order on it, and the new room is OC with this order.
            Assert.Equal("VD", Tile(board, rooms[0])["room_state_code"]);
            Assert.Null(Tile(board, rooms[0])["order_no"]);
            Assert.Equal("OC", Tile(board, rooms[1])["room_state_code"]);
            Assert.Equal(order, Tile(board, rooms[1])["order_no"]);
            var moved = Panel(rooms[1]._room_code, order);
            // The new room's panel shows the extended due-out date and the unchanged price.
            Assert.Equal(date, Convert.ToDateTime(moved["due_check_out_time"]));
            Assert.Equal(price, Convert.ToDecimal(moved["price"]));
        }

        /// <summary>
        /// ProlongLivedWindow on two rooms, 2 and 1 more nights (SaveProliveNew): saved, then its deposit step (PayDepositNews,
        /// the orders by id) asks GetProliveDespoit, the room type's advance fee for each added night.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void TwoRoomsAreExtendedAndTheDepositStepGetsTheAdvanceFeeOfTheirNights()
        {
            // Two walk-in stays, one on each of two vacant rooms.
            var orders = CheckIn(ClientCheckInTests.VacantRooms(2));
            var list = orders.Select((order, i) =>
            {
                var stay = UserConnect.SearchAllOrderRela(new TUOrder { _order_no = order, _in_state1 = "3" }).Single();
                // Index i gives the first order 2 added nights and the second 1, through AddDays(2
                // - i) on each order's own due-out time.
                return Prolive(stay, stay.UOrder._due_check_out_time.Value.AddDays(2 - i));
            }).ToArray();
            var keys = new Dictionary<string, bool>();
            string errmsg = string.Empty, thirdresult = string.Empty;
            var saved = new ProliveOrder[0];
            Assert.Equal(global::Common.Constants.SUCCESS, UserConnect.SaveProLived(list, ref keys, ref errmsg, ref thirdresult, ref saved));
            // Both extended orders must come back from the save.
            Assert.Equal(2, saved.Length);

            // The room type's individual price 280 gives an advance fee of 300 a night.
            Assert.Equal(900m, UserConnect.GetProliveDespoit(list.OrderBy(p => p._id).ToArray()));
        }

        [Fact]
        [Trait("Category", "Server")]
        public void ChangeToAnOccupiedRoomIsRefused()
        {
            var rooms = ClientCheckInTests.VacantRooms(2);
            // Both rooms are occupied, so the room change below targets a room that already has a
            // guest.
            var orders = CheckIn(rooms);
            var newRoom = RoomConnect.SearchRRoom(new TRRoom { _room_no = rooms[1]._room_no }).FirstOrDefault();
            var oldRoom = RoomConnect.SearchRRoom(new TRRoom { _room_code = rooms[0]._room_code }).FirstOrDefault();

            // ChangeRoom's own check of the room moved into; SaveChangeRoom shows the message.
            var refused = Assert.ThrowsAny<Exception>(() => RoomConnect.ChangeRoom(orders[0], oldRoom, newRoom, 0m, 0, null));

            Assert.Contains("换入的房间状态发生变化", refused.Message);
            // After the refusal the order is still on the first room and that room is still OC, so
            // the failed change leaves both untouched.
            Assert.Equal(rooms[0]._room_code, UserConnect.SearchUOrder(new TUOrder { _order_no = orders[0] }).Single()._room_code);
            Assert.Equal("OC", RoomConnect.SearchRRoom(new TRRoom { _room_code = rooms[0]._room_code }).Single()._room_state_code);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void StandardChangeGivesTheStayItsNewPriceAndDeparture()
        {
            var room = ClientCheckInTests.VacantRooms(1)[0];
            string order = CheckIn(room)[0];
            // The first standard the hotel has; its code becomes the order's new standard.
            var standard = HotelConnect.SearchHStandard(new Model.HotelService.THStandard()).First();
            // The new departure: noon two days from today.
            DateTime departure = DateTime.Now.Date.AddDays(2).AddHours(12);

            // ChangedStandardView, a full-day standard: ChangedStandardViewModel.Save's calls.
            var before = UserConnect.SearchUOrder(new TUOrder { _order_no = order }).Single();
            // Before the change the order has no YW-SR-FF-QRZ postings.
            Assert.Empty(HotelConnect.SearchHAccounts(new Model.HotelService.THAccounts { _no = order, _business_type = "YW-SR-FF-QRZ" }));
            // ChangeInStandard returns a bool: a full-day standard (type 1) at 168 with the new
            // departure, addressed by order number.
            Assert.True(UserConnect.ChangeInStandard(new TUOrder { _standard_type = 1, _order_no = order, _price = 168m, _due_check_out_time = departure, _standard = standard._standard_code }));

            var after = UserConnect.SearchUOrder(new TUOrder { _order_no = order }).Single();
            Assert.Equal(168m, after._price);
            Assert.Equal(departure, after._due_check_out_time);
            Assert.Equal(standard._standard_code, after._standard);
            // The price, departure and standard change while the room stays the same.
            Assert.Equal(before._room_code, after._room_code);
        }

        /// <summary>
        /// ProlongLivedWindow (ProlongLivedViewModel; its RoomMaxStateModel does not load here) on a room of a relation whose other
        /// room's relation row is no longer in house (state 4; no checkout of this client leaves its order on file, so it is made
        /// here): SearchAllOrderRela with _in_state1 "3" offers the in-house room only.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void ExtensionOffersOnlyTheRelationsInHouseRooms()
        {
            // Two stays, the second of which will be made to have left its relation.
            string stay = Stay("E1"), left = Stay("E2");
            // One update puts both orders into the first order's relation. The if() sets in_state
            // '4' on the leaving order and keeps the first order's '3'.
            DataMapper.Execute("update t_u_order_rela set rela_code = @s, in_state = if(order_no = @l, '4', in_state) where order_no in (@s, @l)",
                new Dictionary<string, object> { { "@s", stay }, { "@l", left } });

            // The extension window's query: the relation's stays of the given order, limited to
            // in_state "3".
            var offered = UserConnect.SearchAllOrderRela(new TUOrder { _order_no = stay, _in_state1 = "3" });

            // Only the stay still in house is offered.
            Assert.Equal(stay, Assert.Single(offered).UOrder._order_no);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void InRoomManagementMarksTheStayOnTheBoard()
        {
            var room = ClientCheckInTests.VacantRooms(1)[0];
            string order = CheckIn(room)[0];

            // RoomManagerViewModel: the order's in-house stays, the room that opened it ticked; SaveHandle(true).
            var stays = UserConnect.SearchAllOrderRela(new TUOrder { _order_no = order }).Where(c => c._in_state == "3").ToList();
            var stay = Assert.Single(stays, m => m.RoomNumber == room._room_no);
            RoomConnect.SearchULeaseManger(new Model.HotelService.TULeaseManger());
            var o = stay.UOrder;
            // Sends a full copy of the order with _room_manage_state set to "1". The due-out check
            // afterwards asserts the other copied fields came through unchanged.
            UserConnect.SetRoomManager(new[]
            {
                new TUOrder
                {
                    _id = o._id, _order_no = o._order_no, _hotelcode = o._hotelcode, _name = o._name, _spell = o._spell, _cred_type_code = o._cred_type_code, _cred_no = o._cred_no,
                    _email = o._email, _room_no = o._room_no, _room_type_code = o._room_type_code, _standard_type = o._standard_type, _standard = o._standard, _price = o._price,
                    _market_type = o._market_type, _channel = o._channel, _check_in_time = o._check_in_time, _due_check_out_time = o._due_check_out_time, _days = o._days,
                    _secrecy = o._secrecy, _address = o._address, _others = o._others, _call_level = o._call_level, _account_to = o._account_to, _free_talk = o._free_talk,
                    _create_time = o._create_time, _member_acc_no = o._member_acc_no, _unit_acc_no = o._unit_acc_no, _in_class_no = o._in_class_no, _in_creater = o._in_creater,
                    _salesman = o._salesman, _invoice_no = o._invoice_no, _park_no = o._park_no, _need_breakfast = o._need_breakfast, _breakfast = o._breakfast, _remark = o._remark,
                    _activity_code = o._activity_code, _guarantee_no = o._guarantee_no, _archives_no = o._archives_no, _medi_code = o._medi_code, _room_manage_state = "1",
                    _room_manage_remark = o._room_manage_remark, _rela_code = o._rela_code, _room_code = o._room_code
                }
            });

            // The board's tile for the room carries room_manage_state "1".
            Assert.Equal("1", Tile(Board(), room)["room_manage_state"]);
            Assert.Equal(o._due_check_out_time, UserConnect.SearchUOrder(new TUOrder { _order_no = order }).Single()._due_check_out_time);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void TileShowsWhetherTheStayOwesOrIsCovered()
        {
            var room = ClientCheckInTests.VacantRooms(1)[0];
            string order = CheckIn(room)[0];
            // One account object reused for both postings below, with only the amount, type, night
            // count and payment method changed between them.
            var account = new Model.HotelService.THAccounts
            {
                _no = order, _room_no = room._room_no, _room_code = room._room_code, _class_no = HotelConnect.SearchHShiftNo(), _creater = _user._user_id, _num = 1, _hotel_code = _hotel
            };

            // RoomChargeVm: a night's rent; the room's tile carries the arrears mark. The tile's balance state is the row's
            // yu_e, which RoomMinStateModel takes as its _Balance (that model holds WPF types and does not load here).
            account._money = 280m;
            // A 280 rent posting for one room night. The tile's yu_e must then equal YEZT3.
            account._business_type = global::Common.Constants.YYXM_SR_FF_QRZ;
            account._room_night_no = 1.0f;
            Assert.True(HotelConnect.SaveHAccounts(account));
            Assert.Equal(global::Common.Constants.YEZT3, Tile(Board(), room)["yu_e"]);

            // PayDepositVm, cash: a deposit above the rent; the balance is in order and the board loads with it.
            account._money = 500m;
            // A 500 cash deposit, more than the rent, with no room night. The tile's yu_e must
            // then read "YEZT1".
            account._business_type = global::Common.Constants.YYXM_JS_YJ_XJ;
            account._room_night_no = null;
            account._payment_method = "ZFFS-XJ";
            Assert.Equal(global::Common.Constants.SUCCESS, HotelConnect.SaveYjAccounts(account));
            Assert.Equal("YEZT1", Tile(Board(), room)["yu_e"]);
        }

        /// <summary>A credit stay made at the desk (order type 6 without a platform order number) is marked 线下信用住 on its room's tile.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void DeskCreditStayIsMarkedOnItsTile()
        {
            var room = ClientCheckInTests.VacantRooms(1)[0];
            string order = CheckIn(room)[0];
            // Sets order type '6' directly, without any platform order number, so the board's tile
            // must label the stay "线下信用住".
            DataMapper.Execute("update t_u_order set order_type = '6' where order_no = @n", new Dictionary<string, object> { { "@n", order } });
            Assert.Equal("线下信用住", Tile(Board(), room)["order_type"]);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void StayWhoseCheckoutIsUndoneIsBackInItsRoomWithItsRoomType()
        {
            // One stay checked in through the shared helper; Single() requires exactly one.
            var order = Stays.CheckIn(_user, 1).Single();
            // The folio (AccountsProcessVm): a night's rent, settled in cash, checked out.
            var account = new Model.HotelService.THAccounts
            {
                _no = order._order_no, _room_no = order._room_no, _room_code = order._room_code, _class_no = HotelConnect.SearchHShiftNo(), _creater = _user._user_id,
                _num = 1, _hotel_code = _hotel, _money = 268m, _business_type = global::Common.Constants.YYXM_SR_FF_QRZ, _room_night_no = 1.0f
            };
            // Posts one room night of rent at 268 on the order.
            Assert.True(HotelConnect.SaveHAccounts(account));
            // Pays the order's balance in cash: the negated balance Ye becomes the posting's
            // amount, so rent and payment sum to zero before checkout. The "#" is passed as the
            // balance search's second argument.
            account._money = -HotelConnect.SearchHAccountsAndBalance(new Model.HotelService.THAccounts { _no = order._order_no, _rela_code = order.RelaCode }, "#").OrderAccount.Ye;
            account._business_type = global::Common.Constants.YYXM_JS_YJ_XJ;
            account._room_night_no = null;
            account._payment_method = "ZFFS-XJ";
            Assert.Equal(global::Common.Constants.SUCCESS, HotelConnect.SaveYjAccounts(account));
            // Checks the stay out from a checkout order built from the stay; the remark must read
            // "退房成功".
            Assert.Equal("退房成功", HotelConnect.OutCustomer(new Model.AutoChargingService.TUOrder
            {
                _rela_code = order.RelaCode, _order_no = order._order_no, _room_no = order._room_no, _room_code = order._room_code, _name = order.Name,
                _check_in_time = order._check_in_time, _due_check_out_time = order._due_check_out_time, _price = order._price, _standard_type = order._standard_type,
                _standard = order._standard, _order_source = order._order_source
            }, _hotel).ResultRemark);

            // OrderInquiryVm.RoolBackCheckOut: the order as the inquiry's row gives it.
            var row = UserConnect.QueryUOrderRelaPage(new TUOrderRela { _order_no = order._order_no }).List.First();
            var o = row.UOrder;
            // Undoes the checkout with the row's relation code, a copy of its order and its group
            // mark; the call returns a bool.
            Assert.True(HotelConnect.RoolBackCheckOutService(row._rela_code, new Model.AutoChargingService.TUOrder
            {
                _id = o._id, _order_no = o._order_no, _hotelcode = row._hotelcode, _name = o._name, _room_no = o._room_no, _room_type_code = o._room_type_code,
                _standard_type = o._standard_type, _standard = o._standard, _is_handprice = o._is_handprice, _price = o._price, _market_type = o._market_type,
                _channel = o._channel, _check_in_time = o._check_in_time, _due_check_out_time = o._due_check_out_time, _days = o._days, _create_time = o._create_time,
                _archives_no = o._archives_no, _room_code = o._room_code, _order_type = o._order_type, _order_source = o._order_source
            }, row._group_mark));

            var room = new TRRoom { _room_code = order._room_code };
            // After the undo the board shows the order back on its room, and the order keeps its
            // room type.
            Assert.Equal(order._order_no, Tile(Board(), room)["order_no"]);
            Assert.Equal(order._room_type_code, UserConnect.SearchUOrder(new TUOrder { _order_no = order._order_no }).Single()._room_type_code);
            // ProlongLivedWindow: one more night is counted against the hotel's room types.
            var due = order._due_check_out_time.Value;
            // An extension of one night from the restored stay's due time must raise no room-type
            // shortage.
            Assert.Null(UserConnect.RoomTypeNum(new[] { new CheckInRoomPara { _checkin_type = 2, _day = 1, _destine_source = false, _room_type_code = order._room_type_code,
                _room_code = order._room_code, _room_no = order._room_no, _start_time = due, _end_time = due.AddDays(1), _destine_day = 0 } }).roomTypeTip);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void BoardPickersListTheTeamsAndLinkedRoomsAndNarrowTheBoardToTheirRooms()
        {
            // A two-room team and two stays checked in together without a team.
            var team = Stays.CheckIn(_user, 2, team: true);
            var linked = Stays.CheckIn(_user, 2);

            // RoomStateView's 团队 and 联房 pickers show the view model's _TeamObc/_UnionObc with their selection (WPF does not load here: its compiled markup is read).
            var resources = new System.Resources.ResourceSet(typeof(RoomManager.ViewModel.TeamManagerViewModel).Assembly.GetManifestResourceStream("RoomManager.g.resources"));
            // The compiled room-state view is read as text, and the binding names are looked for
            // as plain substrings.
            var view = new System.IO.StreamReader((System.IO.Stream)resources.GetObject("view/roomstateview.baml")).ReadToEnd();
            Assert.All(new[] { "_TeamObc", "_SelectTeam", "_UnionObc", "_SelectUnion" }, name => Assert.Contains(name, view));

            // RoomStateViewModel.InitializeCondition fills them from the board: relation codes of group mark 2 (named by SearchUTeam) and 1.
            var board = Board();
            // groups(mark) returns the distinct relation codes of the board rows with that group
            // mark, e.g. groups("2") gives the team relations.
            Func<string, IEnumerable<string>> groups = mark => board.Where(r => Convert.ToString(r["group_mark"]) == mark).Select(r => Convert.ToString(r["rela_code"])).Distinct();
            Assert.Contains(team[0].RelaCode, groups("2"));
            // The team's relation code must name exactly one team in SearchUTeam.
            Assert.Single(UserConnect.SearchUTeam(new TUTeam { _rela_code = team[0].RelaCode }));
            Assert.Contains(linked[0].RelaCode, groups("1"));
            // SelectTeamHandle: the rooms of the picked relation code.
            foreach (var stay in new[] { team, linked })
            {
                // For both the team and the linked stays, the sorted room codes on the board under
                // that relation code must equal the stays' own sorted room codes.
                Assert.Equal(stay.Select(o => o._room_code).OrderBy(c => c), board.Where(r => Convert.ToString(r["rela_code"]) == stay[0].RelaCode).Select(r => Convert.ToString(r["room_code"])).OrderBy(c => c));
            }
        }

        [Fact]
        [Trait("Category", "Server")]
        public void BoardSearchFindsARoomByNumberAndAnOccupiedRoomByItsGuestWithVacantRoomsOnTheBoard()
        {
            var rooms = ClientCheckInTests.VacantRooms(2);
            // The guest name of the stay made on the first room; the second room stays vacant.
            string guest = UserConnect.SearchUOrder(new TUOrder { _order_no = CheckIn(rooms[0])[0] }).Single()._name;

            // RoomStateViewModel.Refresh_Implement's lists (it hands them on through WPF's dispatcher, which does not load here):
            // the buildings and the board's rooms (QueryRoomOrder) by floor; then the search box (SearchRoomResult).
            var vm = new RoomManager.ViewModel.RoomStateViewModel(null, null) { BuildingCategoryList = RoomConnect.SearchRBuilding(new TRBuilding()) };
            // The board's rooms from QueryRoomOrder, grouped by floor into one RoomStateModel per
            // floor, stand in for the list the view model would load itself.
            vm.LatestAllRoomStateList = new System.Collections.ObjectModel.ObservableCollection<RoomManager.Bussiness.RoomStateModel>(RoomConnect.QueryRoomOrder(new TRRoom())
                .GroupBy(r => r._floor).Select(f => new RoomManager.Bussiness.RoomStateModel { FloorCode = f.Key, RModelList = new System.Collections.ObjectModel.ObservableCollection<Model.RoomMinStateModel>(f) }));
            // search(text) flattens SearchRoomResult's floors into the room codes found.
            Func<string, IEnumerable<string>> search = text => vm.SearchRoomResult(text).SelectMany(f => f.RModelList).Select(r => r._room_code);

            // A room number finds only its own vacant room, and the guest's name finds only the
            // occupied room.
            Assert.Equal(new[] { rooms[1]._room_code }, search(rooms[1]._room_no));
            Assert.Equal(new[] { rooms[0]._room_code }, search(guest));
        }

        /// <summary>The board's tile size (RoomStateViewModel.SelectedRoomItemSizeCommand) picked after its cache entry (480 minutes) lapsed.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void TileSizePickedAfterItsCacheLapsedIsShownAndKept()
        {
            var vm = new RoomManager.ViewModel.RoomStateViewModel(null, null);
            // Clears the cached tile size, so the pick below starts with no cache entry.
            Model.Common.CacheHelper.Remove(Model.Common.casheEnum.RoomStateItemSize);
            try
            {
                // Picking "小" and running the command sets the small tile width to 75 and caches
                // the choice.
                vm.SelectedRoomItemSize = "小";
                vm.SelectedRoomItemSizeCommand.Execute();

                Assert.Equal(75d, vm.SmallRoomItemWidth);
                // A new view model reads "小" back, so the pick was kept in the cache.
                Assert.Equal("小", new RoomManager.ViewModel.RoomStateViewModel(null, null).SelectedRoomItemSize);
            }
            finally
            {
                // Runs whether or not the asserts pass, and puts "大" back into the cache for 480
                // minutes.
                Model.Common.CacheHelper.Add(Model.Common.casheEnum.RoomStateItemSize, "大", 480);
            }
        }

        /// <summary>
        /// A room tile's 房态帐务 tab (RoomStateViewModel.RefreshMediumFWardRoomState: SelectFwardRoomStateByRoomCode, today to 14
        /// days ahead) with its type booked for 2 rooms arriving in two days at 14:00 and leaving two days later at 12:00: 排房 on
        /// the booking's two nights, 空 on every other day.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void RoomTilesForwardStateMarksTheRoomOnItsTypesBookedNights()
        {
            // A room whose room type code is its own code, so the booking below concerns this
            // room's type alone.
            string room = _tag + "F";
            // Arrival in two days at 14:00 and departure two days later at 12:00, which covers the
            // nights starting on days 2 and 3.
            var args = new Dictionary<string, object> { { "@n", room }, { "@h", _hotel }, { "@in", DateTime.Today.AddDays(2).AddHours(14) }, { "@out", DateTime.Today.AddDays(4).AddHours(12) } };
            // The room is published (publish 1) with no state code set.
            DataMapper.Execute("insert into t_r_room (room_code, room_no, hotel_code, room_type_code, publish) values (@n, @n, @h, @n, 1)", args);
            DataMapper.Execute("insert into t_u_reserve (order_no, hotelcode, state, in_time, out_time) values (@n, @h, '0', @in, @out)", args);
            // The booking asks for 2 rooms of that type, in state '0'.
            DataMapper.Execute("insert into t_u_reserve_room (main_order_no, hotelcode, roomtype_code, amount, state) values (@n, @h, @n, 2, '0')", args);
            var tile = new Model.RoomMinStateModel { _room_code = room };

            new RoomManager.ViewModel.RoomStateViewModel(null, null).RefreshMediumFWardRoomState(tile);

            // The tab has 15 rows, today and 14 days ahead. Column 1 of each row must read "排房" on
            // days 2 and 3 and "空" on every other day.
            Assert.Equal(Enumerable.Range(0, 15).Select(day => day == 2 || day == 3 ? "排房" : "空"), tile.MediumStateModel._WardRoomStates.Select(row => row._FwrRooms[1]._Content));
        }

        /// <summary>
        /// 在住 over the stay: guests checked in today (CheckInNew) to room A for 2 nights and room B for 1, a third room of the type
        /// vacant and the type booked for 1 room tomorrow. The tiles' strips show A 在住 today and tomorrow, B 在住 today only;
        /// the type's grid (GetForwardRoomStateData) counts 可售 1, 1, 3 and marks B and the third room 预订预离房 tomorrow while
        /// A is in house; the grids of all types and of all hotels count the same.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void ForwardRoomStateShowsAndCountsTheRoomsInHouseUpToTheirDueOutDay()
        {
            var rooms = ClientCheckInTests.VacantRooms(3);
            // The first pass (nights 2) checks a guest into rooms[0] due out in two days at noon;
            // the second (nights 1) checks one into rooms[1] due out tomorrow at noon. rooms[2]
            // stays vacant.
            for (int nights = 2; nights >= 1; nights--)
            {
                var room = rooms[2 - nights];
                var window = new ClientCheckInTests.CheckInWindow(_hotel) { DayNum = nights, OutTime = DateTime.Today.AddDays(nights).AddHours(12) };
                window.AddRoom(new TRRoom { _room_code = room._room_code, _room_no = room._room_no, _room_type_code = room._room_type_code }, "房型");
                window.MainGuest._name = ClientSession.Unique("散客");
                window.MainGuest._cert_no = ClientSession.Unique("110");
                Assert.True(window.CheckIn().IsSuccess);
            }
            string type = rooms[0]._room_type_code;
            // A booking for one room of the first room's type, from tomorrow at 14:00 to noon the
            // day after.
            var args = new Dictionary<string, object> { { "@n", _tag + "V" }, { "@h", _hotel }, { "@t", type }, { "@in", DateTime.Today.AddDays(1).AddHours(14) }, { "@out", DateTime.Today.AddDays(2).AddHours(12) } };
            DataMapper.Execute("insert into t_u_reserve (order_no, hotelcode, state, in_time, out_time) values (@n, @h, '0', @in, @out)", args);
            DataMapper.Execute("insert into t_u_reserve_room (main_order_no, hotelcode, roomtype_code, amount, state) values (@n, @h, @t, 1, '0')", args);

            var tiles = rooms.Take(2).Select(r => new Model.RoomMinStateModel { _room_code = r._room_code }).ToList();
            // Runs the forward-state refresh on the tiles of the two occupied rooms, through one
            // view model.
            tiles.ForEach(new RoomManager.ViewModel.RoomStateViewModel(null, null).RefreshMediumFWardRoomState);
            // Room A shows "在住" today and tomorrow and "空" on the third day; room B shows "在住"
            // today only.
            Assert.Equal(new[] { "在住", "在住", "空" }, tiles[0].MediumStateModel._WardRoomStates.Take(3).Select(row => row._FwrRooms[1]._Content));
            Assert.Equal(new[] { "在住", "排房", "空" }, tiles[1].MediumStateModel._WardRoomStates.Take(3).Select(row => row._FwrRooms[1]._Content));
            // Inside the admin server-call scope the server's service classes are called directly;
            // the scope ends with the using block.
            using (MELREVIO.Tests.ServerCall.Admin())
            {
                var service = new MELREVIO.Server.Service.User.Impl.UserService();
                string title = new MELREVIO.Server.Service.Room.Impl.RoomService().SearchRRoomType(new MELREVIO.Server.Models.Room.TRRoomType { RoomTypeCode = type }).Single().RoomTypeTitle;
                // The grid for one room type. Row 1 holds the headers, which include the room
                // codes, and the day rows start at row 2.
                var grid = service.GetForwardRoomStateData(DateTime.Today, new MELREVIO.Server.Models.Room.TRRoomType { RoomTypeCode = type, RoomTypeTitle = title });
                // Each room's column in the header row; a room missing from the headers gives -1,
                // and the cell lookups below would then throw.
                var cells = rooms.Select(r => grid[1].Content.IndexOf(r._room_code)).ToList();
                // Each day joins column 2's count with the three rooms' cells: for tomorrow, "1 在住
                // 预订预离房 预订预离房".
                Assert.Equal(new[] { "1 在住 在住 空", "1 在住 预订预离房 预订预离房", "3 空 空 空" },
                    grid.Skip(2).Take(3).Select(day => string.Join(" ", new[] { day.Content[2] }.Concat(cells.Select(c => day.Content[c])))));
                var all = service.GetForwardRoomStateData(DateTime.Today, new MELREVIO.Server.Models.Room.TRRoomType { RoomTypeTitle = "所有房型" });
                // In the all-types grid the type's column is found by its title in header row 1,
                // and each cell reads "可售n 预订m".
                int column = all[1].Content.IndexOf(title);
                Assert.Equal(new[] { "可售1 预订0", "可售1 预订1", "可售3 预订0" }, all.Skip(2).Take(3).Select(day => day.Content[column]));
                // The all-hotels grid has its headers in row 2 and its days from row 3, with a
                // comma in each cell.
                var hotels = service.GetLinkForwardRoomStateData(DateTime.Today, null, _hotel);
                column = hotels[2].Content.IndexOf(title);
                Assert.Equal(new[] { "可售1,预订0", "可售1,预订1", "可售3,预订0" }, hotels.Skip(3).Take(3).Select(day => day.Content[column]));
            }
        }

        [Fact]
        [Trait("Category", "Server")]
        public void AccountRoomPickOffersTheOccupiedRooms()
        {
            var rooms = ClientCheckInTests.VacantRooms(2);
            CheckIn(rooms[0]);

            // SelectAccountRooom: every room, of which the occupied ones are offered.
            var pick = new RoomManager.ViewModel.SelectAccountRooomViewModel();

            // The occupied room is offered and the vacant one is not.
            Assert.Contains(pick.Rooms, r => r._room_code == rooms[0]._room_code);
            Assert.DoesNotContain(pick.Rooms, r => r._room_code == rooms[1]._room_code);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void TeamManagementListsTheTeamWithItsRooms()
        {
            var rooms = ClientCheckInTests.VacantRooms(2);
            // Index 1 and a unique group name make this a team check-in of both rooms under one
            // name.
            var window = new ClientCheckInTests.CheckInWindow(_hotel) { SelectedCheckInIndex = 1, GroupName = ClientSession.Unique("团队") };
            foreach (var room in rooms)
            {
                window.AddRoom(new TRRoom { _room_code = room._room_code, _room_no = room._room_no, _room_type_code = room._room_type_code }, "房型");
            }
            window.MainGuest._name = ClientSession.Unique("领队");
            window.MainGuest._cert_no = ClientSession.Unique("130");
            // The main guest's mobile is later expected on the team row as its contact phone.
            window.MainGuest._mobile = "13700000000";
            var response = window.CheckIn();
            Assert.True(response.IsSuccess, response.Result);

            // TeamManagerView: Refresh by the team's name (GetQueryCondition), with its contact and phone, then RefreshTeamDetails without the team's own row.
            var page = UserConnect.SearchUTeamPage(new TUTeam { _team_name = window.GroupName, _isgroup = 1 }, new PageUtil { _pageIndex = 1, _pagesize = global::Common.Constants.Pagesize });
            var team = Assert.Single(page.List);
            Assert.Equal(response.RelaCode, team._rela_code);
            Assert.Equal(window.MainGuest._name, team._name);
            Assert.Equal("13700000000", team._mobile);
            // The team's relation rows, without the main-mark row and any row whose _invoic_state
            // is "2".
            var details = UserConnect.QueryUOrderRelaPage(new TUOrderRela { _rela_code = team._rela_code }, null).List.Where(i => i._main_mark != "1" && i._invoic_state != "2").ToList();
            // The remaining rows' room numbers, sorted, must equal those of the two checked-in
            // rooms.
            Assert.Equal(rooms.Select(r => r._room_no).OrderBy(n => n), details.Select(d => d.UOrder._room_no).OrderBy(n => n));
        }
    }
}
