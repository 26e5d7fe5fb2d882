/*
 * Drives the booking module's view models and server calls against a running server, each test
 * creating its own data so it does not rely on rows left by others. Signing in stores the operator
 * globally for the view models built afterwards. CaptureMessages swaps the single global message
 * handler, so the class sits in an xUnit collection whose tests run one at a time.
 * RoomTypeWithTwoRooms gives each test a fresh type whose room count starts at two.
 * BookThroughTheWindow, OpenForChange and NewBooking make and reopen bookings. WaitUntilLoaded
 * holds a test until a view model's background load clears IsBusy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Common.ViewModelBase;
using DestineManagement.ViewModel;
using Model.HotelService;
using Model.RoomService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using Xunit;
using THUser = Model.HotelService.THUser;
using static MELREVIO.Client.Tests.ClientSession;

namespace MELREVIO.Client.Tests
{
    /// <summary>
    /// The booking module (DestineManagement): each job's server calls as its view model makes them, against a running server;
    /// the booking window, the board, the order search and the booked-rooms list run their own view models.
    /// </summary>
    [Collection("CustomShowMessage")]
    public class ClientDestineManagementTests
    {
        /// <summary>
        /// The reply that UserConnect and HotelConnect calls give on success; RoomConnect calls are
        /// compared with Constants.SUCCESS instead.
        /// </summary>
        private const string Success = "Success";

        /// <summary>Signs in as the login window does (LoginViewModel.SignIn): the operator and hotel the view models read.</summary>
        private static THUser SignInAtTheLoginWindow()
        {
            // SignIn comes from ClientSession through the static using; the converted user is
            // stored globally, so this must run before any view model is constructed.
            var user = SignIn();
            global::Common.User.SetUser(global::Common.User.ConverthUser(user));
            return user;
        }

        /// <summary>
        /// Only the list from the latest call receives messages, because each call replaces the one
        /// global handler.
        /// </summary>
        private static List<string> CaptureMessages()
        {
            var messages = new List<string>();
            // The lock guards the list in case a message is raised on a thread other than the
            // test's.
            global::Common.Event.CustomShowMessage.ShowMessage = (sender, e) => { lock (messages) messages.Add(e.Message); };
            return messages;
        }

        /// <summary>A new room type (AddRoomTypeViewModel.Save) with two published rooms, so two bookings of it fit.</summary>
        private static TRRoomType RoomTypeWithTwoRooms()
        {
            // The title is unique so the window's room-left rows, looked up by title with Single,
            // match exactly this type.
            var type = new TRRoomType
            {
                _room_type_code = Model.WareHouseConnect.GetSerialNo("RFX"), _room_type_title = Unique("房型"), _check_in_num = 2, _first_deposit = 100m,
                _market_price = 300m, _individual_price = 280m, _agreement_price = 260m, _members_price = 250m, _mediation_price = 240m,
                _hours_price = 120m, _over_reserve_num = 0, _reservation = 1
            };
            // The type must exist before its rooms are added, because each room carries its type
            // code.
            Assert.Equal(global::Common.Constants.SUCCESS, RoomConnect.UpdateorAddRRoomType(type));
            // Each room number is the first eight characters of a unique string; the two prefixes
            // keep the two numbers apart.
            foreach (var roomNo in new[] { Unique("A").Substring(0, 8), Unique("B").Substring(0, 8) })
            {
                // The room-save result is not checked here; the room-left assertions in the tests
                // show whether both rooms were added.
                RoomConnect.UpdateorAddRRoom(ClientRoomManagerTests.NewRoom(roomNo, type._room_type_code));
            }
            return type;
        }

        /// <summary>
        /// The booking window (DestineBussinessViewModel) as staff fill it: guest, tomorrow's stay, one room of the type
        /// typed into the room-type count (and its room number, when given), then Save; arriving at 14:00 unless told.
        /// </summary>
        private static string BookThroughTheWindow(THUser user, TRRoomType type, string guest, string roomNo, DateTime? arrival = null)
        {
            var messages = CaptureMessages();
            // With no arrival given, the stay runs from tomorrow 14:00 to the day after at 12:00,
            // held until 18:00 (arrival plus four hours).
            var arrives = arrival ?? DateTime.Now.Date.AddDays(1).AddHours(14);
            var window = new DestineBussinessViewModel(null, user._hotel_code, null);
            window._uReserve._name = guest;
            window._uReserve._mobile = "13900000000";
            window._uReserve._in_time = arrives;
            // Departure is built from the arrival's date, so a 09:00 arrival today leaves tomorrow
            // at 12:00.
            window._uReserve._out_time = arrives.Date.AddDays(1).AddHours(12);
            window._uReserve._keep_time = arrives.AddHours(4);
            // Typing 1 into the type's count produces the standard room lines; the next line's
            // Single fails unless exactly one line appeared.
            window.DestinRoomLeft.Single(d => d.Roomtype == type._room_type_title).Makeroomnum = 1;
            // A null room number leaves the line with no room assigned.
            window._StandardDestineRoomList.Single()._RoomNumber = roomNo;
            var orderNo = window.StandardDestineSave();
            // An empty order number means the save was refused; the captured messages are joined
            // into the failure text so the reason shows.
            Assert.False(string.IsNullOrEmpty(orderNo), string.Join("|", messages));
            return orderNo;
        }

        /// <summary>DestineManagementView.Btn_Update_Click: the board row read again, then the booking window on it.</summary>
        private static DestineBussinessViewModel OpenForChange(THUser user, DestineManagementBusModel row)
        {
            // The row is read again by order number so the window opens on the server's current
            // booking and rooms, not the board's copy.
            row._Reserve = UserConnect.SearchUReserve(new TUReserve { _order_no = row._Reserve._order_no }).First();
            row._ReserveRoomList = UserConnect.SelectDestineRoom(new TUReserve { _order_no = row._Reserve._order_no });
            return new DestineBussinessViewModel(row, user._hotel_code, null);
        }

        /// <summary>
        /// Polls IsBusy every 100 ms up to 300 times, about 30 seconds; the final assertion fails
        /// the test if loading never finished.
        /// </summary>
        private static void WaitUntilLoaded(BaseViewModel vm)
        {
            for (int i = 0; i < 300 && vm.IsBusy; i++)
            {
                Thread.Sleep(100);
            }
            Assert.False(vm.IsBusy);
        }

        /// <summary>DestineBussinessViewModel.SaveReservation for a booking without rooms yet (changed as told before it is saved).</summary>
        private static TUReserve NewBooking(THUser user, Action<TUReserve> change = null)
        {
            // Dates come from HotelConnect.GetDateTime rather than the local clock.
            var now = HotelConnect.GetDateTime();
            var booking = new TUReserve
            {
                _order_no = Model.WareHouseConnect.GetSerialNo("YD"),
                _name = "李四",
                _mobile = "13800000000",
                _in_time = now.Date.AddDays(1).AddHours(14),
                _out_time = now.Date.AddDays(2).AddHours(12),
                _keep_time = now.Date.AddDays(1).AddHours(18),
                _state = "0",
                _standard_type = "1",
                _isgroup = 0,
                _receptionist = user._user_id,
                _hotelcode = user._hotel_code
            };
            // The change runs before the save, so fields it sets (standard type, plan, company) go
            // in with the first save.
            change?.Invoke(booking);
            // Both room arrays are empty, so the booking is saved without any rooms.
            Assert.Equal(Success, UserConnect.UpdateorAddUReserve_new(booking, new TUReserveRoom[0], new TUReserveRoom[0]));
            return booking;
        }

        /// <summary>
        /// The board's row details (DestineManagementView.RadGv_DestineDetailed_RowDetailsVisibilityChanged → GetReserveRoomList)
        /// on a booking of an hour-room plan (standard type "2") and one of a special-room plan ("3"): the hour booking shows its hour plan, the special one lists its special plan.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void BoardRowShowsTheHourOrSpecialPlanOfItsBooking()
        {
            var user = SignInAtTheLoginWindow();
            // The hour plan gets a unique name, so the name assertion cannot pass on another plan.
            var hourPlan = new TRHourRoom { _z_code = Model.WareHouseConnect.GetSerialNo(global::Common.Constants.HZDF), _z_name = Unique("钟点"), _time_length = 3, _half_price_time = 15, _full_price_time = 60, _is_top_flag = 0, _limit_logo = "0", _hotel_code = user._hotel_code };
            Assert.NotEqual(global::Common.Constants.ERROR0, RoomConnect.SaveRHourRoom(hourPlan));
            // two special plans: the booking takes the second one
            TRSpecialRoom specialPlan = null;
            // Because the loop variable ends on the second plan, a row that showed the first
            // plan's name would fail the last assertion.
            foreach (string name in new[] { Unique("其他"), Unique("特殊") })
            {
                specialPlan = new TRSpecialRoom
                {
                    _plan_code = Model.WareHouseConnect.GetSerialNo(global::Common.Constants.HTSF), _planname = name, _charge_way = "2", _half_price_time = 15, _full_price_time = 60,
                    _is_top_flag = 0, _limit_logo = "0", _out_time = DateTime.Today.AddHours(12), _hotel_code = user._hotel_code
                };
                Assert.NotEqual(global::Common.Constants.ERROR0, RoomConnect.SaveRSpecialRoom(specialPlan));
            }
            // Standard type "2" with the hour plan's code, and below "3" with the special plan's
            // code, select which plan the row should load.
            var hour = NewBooking(user, b => { b._standard_type = "2"; b._standard = hourPlan._z_code; });
            var special = NewBooking(user, b => { b._standard_type = "3"; b._standard = specialPlan._plan_code; });

            var board = new DestineManagementViewModel(null, null);
            // Page 1 of 100 rows; the new bookings must fall within it for the Single lookups to
            // find them.
            board.Refresh(1, 100);
            var hourRow = board._ReserveBusList.Single(b => b._Reserve._order_no == hour._order_no);
            // The flags and selected standard are only asserted after GetReserveRoomList has
            // filled them on the row.
            board.GetReserveRoomList(hourRow);
            Assert.True(hourRow.HourStandard);
            Assert.Equal(hourPlan._z_name, hourRow._SelectStandard.StandardName);
            var specialRow = board._ReserveBusList.Single(b => b._Reserve._order_no == special._order_no);
            board.GetReserveRoomList(specialRow);
            Assert.True(specialRow.PreferentialStandard);
            Assert.Equal(specialPlan._planname, specialRow._SelectStandard.StandardName);
        }

        /// <summary>
        /// The order search's actions (ShowModifyCommand and the others reload the row through GetReserveRoomListNew) on a
        /// company's booking: the row's customer is the company, of customer type "2".
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void OrderSearchActionReloadsTheBookingsCustomerWithItsType()
        {
            var user = SignInAtTheLoginWindow();
            var company = ClientCustomerManagementTests.NewCompany(user);
            var guest = Unique("客");
            var booking = NewBooking(user, b => { b._name = guest; b._unit_acc_no = company._archives_no; });

            var search = new DestineOrderManagementVM();
            // The search's own loading is waited out before its fields are set.
            WaitUntilLoaded(search);
            // The arrival window runs from the booking's arrival date to midnight of the next day,
            // so a 14:00 arrival tomorrow falls inside it.
            search.InBeginTime = booking._in_time.Value.Date;
            search.InEndTime = booking._in_time.Value.Date.AddDays(1);
            search.DestinePerson = guest;
            // The view model's current selections are passed back unchanged; true asks for the
            // advanced search, page 1 of 100.
            search.SelectReseveOrderList(search.SelectedReserveIntime, search.SelectedCheckState, search.SelectedDestineType, true, 1, 100);
            WaitUntilLoaded(search);
            // The unique guest name narrows the result to this one booking.
            var row = search.ReserveBusList.Single();
            search.GetReserveRoomListNew(row);
            Assert.Equal("2", row._SelectCustomer.CustomerType);
            Assert.Equal(company._archives_no, row._SelectCustomer.CustomerCode);
        }

        /// <summary>
        /// Books two rooms of a fresh type, the first with a room number and the second without,
        /// checks the printed slip, then changes each booking's mobile through the window opened
        /// from the board.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void BookingsAreMadeAndChangedInTheBookingWindow()
        {
            var user = SignInAtTheLoginWindow();
            // The list is not read; capturing only routes the window's messages away from the
            // normal handler.
            CaptureMessages();
            var type = RoomTypeWithTwoRooms();
            // The first room of the fresh type is assigned to the first booking; the second
            // booking is left unassigned.
            var roomNo = RoomConnect.SearchRRoom(new TRRoom { _room_type_code = type._room_type_code }).First()._room_no;
            var guest = Unique("客");
            var first = BookThroughTheWindow(user, type, guest, roomNo);
            var second = BookThroughTheWindow(user, type, guest, null);
            // StandardDestineSave prints the booking slip (GetDestineDataSource "YDD").
            Assert.Equal(new[] { HotelConnect.SearchHHotel(new Model.HotelService.THHotel { _hotel_code = user._hotel_code }).First()._name, first, guest, "13900000000", user._name },
                ClientPrintDocumentTests.Shown(HotelConnect.GetDestineDataSource(first, user._hotel_code, "YDD"), "DestineDoc", "HotelName", "OrderNo", "Name", "Tel", "Cashier"));

            // Each booking is changed from its board row: a new mobile, the rooms kept as they are.
            var board = new DestineManagementViewModel(null, null);
            // The board is loaded after both bookings exist, so both rows can be found.
            board.Refresh(1, 100);
            foreach (var orderNo in new[] { first, second })
            {
                // OpenForChange reloads the row, so the window edits the saved booking rather than
                // starting a new one.
                var window = OpenForChange(user, board._ReserveBusList.Single(b => b._Reserve._order_no == orderNo));
                window._uReserve._mobile = "13911111111";
                // Saving a change returns the same order number, showing the booking was updated,
                // not duplicated.
                Assert.Equal(orderNo, window.StandardDestineSave());
                Assert.Equal("13911111111", UserConnect.SearchUReserve(new TUReserve { _order_no = orderNo }).Single()._mobile);
            }

            // Changing the mobile kept the rooms: the first booking still holds its type and room
            // number, the second still has no room code.
            var firstRoom = UserConnect.SelectDestineRoom(new TUReserve { _order_no = first }).Single();
            Assert.Equal(type._room_type_code, firstRoom._ReserveRoom._roomtype_code);
            Assert.Equal(roomNo, firstRoom._RoomNumber);
            Assert.True(string.IsNullOrEmpty(UserConnect.SelectDestineRoom(new TUReserve { _order_no = second }).Single()._ReserveRoom._room_code));
        }

        /// <summary>
        /// The partner's deposit on a booking made in the booking window (ThirdpartyService's web binding, payBookGold, as the
        /// partner sends it again when it gets no answer): sent twice, the deposit of 200 is booked on the order once.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void PartnerDepositSentTwiceIsBookedOnce()
        {
            var user = SignInAtTheLoginWindow();
            var orderNo = BookThroughTheWindow(user, RoomTypeWithTwoRooms(), Unique("客"), null);
            // The partner addresses the hotel by this code from the hotel record, not by the
            // internal hotel code.
            string qly = HotelConnect.SearchHHotel(new Model.HotelService.THHotel { _hotel_code = user._hotel_code }).First()._qlyhotelcode;
            string message = "<request><payBookGold><hotelCode>" + qly + "</hotelCode><key>YiDangJia_Canying</key><money>200</money><orderId>" + orderNo
                + "</orderId></payBookGold></request>";
            // The same message is sent twice, as a partner resends it when no answer arrives.
            for (int i = 0; i < 2; i++)
            {
                using (var web = new System.Net.WebClient { Encoding = System.Text.Encoding.UTF8 })
                {
                    // The message is escaped into the query string; the reply's XML wraps the
                    // inner result as text, which Value unwraps before the check.
                    string reply = System.Xml.Linq.XElement.Parse(web.DownloadString(ServiceInvoker.CreateAddress("ThirdpartyService", "IThirdpartyService").Uri + "/payBookGold?message=" + Uri.EscapeDataString(message))).Value;
                    // Each reply, the repeat included, must report result 0, so the duplicate is
                    // answered as accepted rather than refused.
                    Assert.Contains("<result>0</result>", reply);
                }
            }
            // Only lines of the partner's deposit type are summed; 200 means one posting, while
            // two postings would give 400.
            Assert.Equal(200m, HotelConnect.SearchHAccounts(new THAccounts { _no = orderNo }).Where(a => a._business_type == "YW-JS-DJ-WXinPay").Sum(a => a._money));
        }

        /// <summary>
        /// The booking window's remaining rooms (GetRoooms → SelectDestineRoomState): a room of the type put under repair from today
        /// (BatchRepairRoomWnd.Ok_Click: the room out of order and its plan) is one fewer to book.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void RoomUnderRepairIsTakenOffTheRoomsLeftToBook()
        {
            var user = SignInAtTheLoginWindow();
            var type = RoomTypeWithTwoRooms();
            // Each call builds a new window, so the count is read from the server at that moment.
            Func<int> left = () => new DestineBussinessViewModel(null, user._hotel_code, null).DestinRoomLeft.Single(d => d.Roomtype == type._room_type_title).Canroomnum;
            // Two rooms of the fresh type and no bookings give two left.
            Assert.Equal(2, left());

            var room = RoomConnect.SearchRRoom(new TRRoom { _room_type_code = type._room_type_code }).First();
            // The room is saved with the OO state code by its id and room code.
            RoomConnect.UpdateorAddRRoom(new TRRoom { _id = room._id, _room_code = room._room_code, _room_state_code = global::Common.Constants.OO });
            // The repair plan covers today's midnight to tomorrow's midnight, which includes the
            // window's default stay.
            Assert.Equal(global::Common.Constants.SUCCESS, RoomConnect.SaveRRepairPlan(new TRRepairPlan
            {
                _room_code = room._room_code, _room_no = room._room_no, _start_time = DateTime.Now.Date, _end_time = DateTime.Now.Date.AddDays(1), _remark = "修空调", _type = 1, _state = 0
            }));
            // One of the two rooms is out, so one is left.
            Assert.Equal(1, left());
        }

        /// <summary>
        /// The booking window's remaining rooms follow its dates (GetRoooms on a date change): a booking for tomorrow night
        /// takes a room off tomorrow, not off tonight.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void BookingForTomorrowTakesARoomOffTomorrowOnly()
        {
            var user = SignInAtTheLoginWindow();
            var type = RoomTypeWithTwoRooms();
            // The default arrival books the stay from tomorrow 14:00 to the day after at 12:00.
            BookThroughTheWindow(user, type, Unique("客"), null);

            var window = new DestineBussinessViewModel(null, user._hotel_code, null);
            Func<int> left = () => window.DestinRoomLeft.Single(d => d.Roomtype == type._room_type_title).Canroomnum;
            // The window's default dates do not cover tomorrow's booking, so both rooms still
            // count as left.
            Assert.Equal(2, left());
            // Recounting for tomorrow 14:00 to the day after at 12:00 overlaps the booking, so the
            // same window now shows one left.
            window.GetRoooms(DateTime.Today.AddDays(1).AddHours(14), DateTime.Today.AddDays(2).AddHours(12), null);
            Assert.Equal(1, left());
        }

        [Fact]
        [Trait("Category", "Server")]
        public void BookingsShowWithTheirRoomsOnTheBoardInTheOrderSearchAndInTheBookedRoomsList()
        {
            var user = SignInAtTheLoginWindow();
            CaptureMessages();
            var type = RoomTypeWithTwoRooms();
            var guest = Unique("客");
            // Two bookings of one room each, both for tomorrow under the same unique guest name.
            var orders = new[] { BookThroughTheWindow(user, type, guest, null), BookThroughTheWindow(user, type, guest, null) };
            var tomorrow = DateTime.Now.Date.AddDays(1);

            // The board: each booking with its one room, and tomorrow's count of booked rooms.
            var board = new DestineManagementViewModel(null, null);
            board.Refresh(1, 100);
            foreach (var orderNo in orders)
            {
                var row = board._ReserveBusList.Single(b => b._Reserve._order_no == orderNo);
                // Each booking was made with a count of 1, so each row carries one room of the
                // fresh type.
                Assert.Equal(1, row._DestineRoomCount);
                Assert.Equal(type._room_type_code, row._ReserveRoomList.Single()._ReserveRoom._roomtype_code);
            }
            var day = board._DestineTimeList.Single(d => d._DestineTime == tomorrow);
            // The day's text starts with the booked count before a slash, for example "3/10" gives
            // 3; at least 2 because other bookings may share the day.
            Assert.True(int.Parse(day._RoomDestine.Split('/')[0].Trim()) >= 2);

            // PayReservationVM.OkClick: a cash deposit of 100 on the first booking.
            Assert.Equal(Success, HotelConnect.SaveDjAccounts(new THAccounts
            {
                _no = orders[0], _money = 100m, _class_no = HotelConnect.SearchHShiftNo(), _creater = user._user_id,
                _serial_no = Model.WareHouseConnect.GetSerialNo("DJ"), _num = 1, _business_type = "YW-JS-DJ-XJ", _business_detail = "现金订金", _payment_method = "ZFFS-XJ"
            }));

            // The order search, advanced: tomorrow's arrivals by the guest's name, with their room rows, deposits and method.
            var search = new DestineOrderManagementVM();
            // The search waits for its own load before its fields are set.
            WaitUntilLoaded(search);
            search.InBeginTime = tomorrow;
            search.InEndTime = tomorrow.AddDays(1);
            search.DestinePerson = guest;
            search.SelectReseveOrderList(search.SelectedReserveIntime, search.SelectedCheckState, search.SelectedDestineType, true, 1, 100);
            WaitUntilLoaded(search);
            // Both bookings are found and no others, since the guest name is unique; both sides
            // are sorted so order does not matter.
            Assert.Equal(orders.OrderBy(o => o), search.ReserveBusList.Select(b => b._Reserve._order_no).OrderBy(o => o));
            // "0/1" is expected for each row, each booking holding one room.
            Assert.All(search.ReserveBusList, b => Assert.Equal("0/1", b._StrDestineRoomCount));
            // Deposits follow the orders array: 100 on the first from the cash deposit above, 0 on
            // the second.
            Assert.Equal(new decimal?[] { 100m, 0m }, orders.Select(o => search.ReserveBusList.Single(b => b._Reserve._order_no == o).Reservation));
            Assert.All(search.ReserveBusList, b => Assert.Equal("本地预订", b._Reserve._order_method));

            // The booked-rooms list, searched for tomorrow's arrivals by the booker: one row per booked room, with its booking.
            var list = new DestineRoomVM();
            WaitUntilLoaded(list);
            // Both ends are set to tomorrow here, unlike the order search, whose end is the next
            // day.
            list.InTime = tomorrow;
            list.InEndTime = tomorrow;
            list.DestinePerson = guest;
            list.ReserveRoomSearch(1, 100);
            WaitUntilLoaded(list);
            // One row per booked room; each booking has one room, so two rows with the two order
            // numbers.
            Assert.Equal(orders.OrderBy(o => o), list.ReserveRoomList.Select(r => r._Reserve._order_no).OrderBy(o => o));
            Assert.All(list.ReserveRoomList, row =>
            {
                Assert.Equal(type._room_type_code, row._ReserveRoom._roomtype_code);
                // State "0" is the state the board's restore sets, so the rooms are not cancelled.
                Assert.Equal("0", row._ReserveRoom._state);
            });

            // Today's arrivals leave them out.
            list.InTime = list.InEndTime = DateTime.Today;
            // Searching today's arrivals again with the same guest name must drop both bookings,
            // which arrive tomorrow.
            list.ReserveRoomSearch(1, 100);
            WaitUntilLoaded(list);
            Assert.DoesNotContain(list.ReserveRoomList, r => r._Reserve._name == guest);

            // The order search, advanced, by the room type picked: the bookings holding a room of that type, not a booking of another type.
            BookThroughTheWindow(user, RoomTypeWithTwoRooms(), guest, null);
            // The dates and guest name set earlier stay in place, so the third booking matches
            // them and differs only by room type.
            search.RoomTypeConditon = search.RoomTypeList.First(t => t._room_type_code == type._room_type_code);
            search.SelectReseveOrderList(search.SelectedReserveIntime, search.SelectedCheckState, search.SelectedDestineType, true, 1, 100);
            WaitUntilLoaded(search);
            // Only the two bookings of the picked type come back; the third, of another type, is
            // left out.
            Assert.Equal(orders.OrderBy(o => o), search.ReserveBusList.Select(b => b._Reserve._order_no).OrderBy(o => o));
        }

        [Fact]
        [Trait("Category", "Server")]
        public void TodaysTileListsTheBookingsArrivingTodayAtAnyHour()
        {
            var user = SignInAtTheLoginWindow();
            CaptureMessages();
            var type = RoomTypeWithTwoRooms();
            var guest = Unique("客");
            // A 09:00 and a 19:00 arrival today use the fresh type's two rooms; the booking for
            // tomorrow uses another fresh type.
            var today = new[] { BookThroughTheWindow(user, type, guest, null, DateTime.Today.AddHours(9)), BookThroughTheWindow(user, type, guest, null, DateTime.Today.AddHours(19)) };
            var tomorrow = BookThroughTheWindow(user, RoomTypeWithTwoRooms(), guest, null);

            // DestineManagementView: today's tile ticked, the list reloaded by it (CheckTimeRefresh).
            var board = new DestineManagementViewModel(null, null);
            board.Refresh(1, 100);
            // Tile dates are compared with DateTime.Today, so today's tile is the one dated
            // midnight today.
            board._DestineTimeList.Single(d => d._DestineTime == DateTime.Today)._IsChecked = true;
            board.CheckTimeRefresh(1, 100);

            var listed = board._ReserveBusList.Select(b => b._Reserve._order_no).ToList();
            // Both of today's bookings must be among the listed rows; other bookings arriving
            // today may be listed too.
            Assert.Subset(new HashSet<string>(listed), new HashSet<string>(today));
            // The booking arriving tomorrow must not appear under today's tile.
            Assert.DoesNotContain(tomorrow, listed);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void BoardCancelsAndRestoresABookingWithItsRooms()
        {
            var user = SignInAtTheLoginWindow();
            CaptureMessages();
            var orderNo = BookThroughTheWindow(user, RoomTypeWithTwoRooms(), Unique("客"), null);
            var board = new DestineManagementViewModel(null, null);
            board.Refresh(1, 100);
            var row = board._ReserveBusList.Single(b => b._Reserve._order_no == orderNo);

            // DestineManagementViewModel.CanCelDestine: the booking and each of its rooms take the state.
            board.CanCelDestine(row, "1");
            Assert.Equal("1", UserConnect.SearchUReserve(new TUReserve { _order_no = orderNo }).Single()._state);
            // The room's state follows the booking's, checked on its single room.
            Assert.Equal("1", UserConnect.SelectDestineRoom(new TUReserve { _order_no = orderNo }).Single()._ReserveRoom._state);

            board.CanCelDestine(row, "0");
            Assert.Equal("0", UserConnect.SearchUReserve(new TUReserve { _order_no = orderNo }).Single()._state);
            // Restoring sets the booking and its room back to "0".
            Assert.Equal("0", UserConnect.SelectDestineRoom(new TUReserve { _order_no = orderNo }).Single()._ReserveRoom._state);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void BookingWithoutGuestNameIsRefusedByTheWindow()
        {
            var user = SignInAtTheLoginWindow();
            var messages = CaptureMessages();

            // Only the mobile is filled and no guest name, so the save must be refused.
            var window = new DestineBussinessViewModel(null, user._hotel_code, null);
            window._uReserve._mobile = "13900000000";

            // A refused save returns an empty string instead of an order number, and the reason is
            // raised as a message.
            Assert.Equal(string.Empty, window.StandardDestineSave());
            Assert.Contains("名称不能为空", messages);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void DepositAdjustmentPostsTheAmountEntered()
        {
            var user = SignInAtTheLoginWindow();
            var booking = NewBooking(user);
            // The deposit view models read the booking from this row, which needs no rooms.
            var row = new DestineManagementBusModel { _Reserve = booking };

            // PayReservationVM.OkClick, cash.
            Assert.Equal(Success, HotelConnect.SaveDjAccounts(new THAccounts
            {
                _no = booking._order_no, _money = 100m, _class_no = HotelConnect.SearchHShiftNo(), _creater = user._user_id,
                _serial_no = Model.WareHouseConnect.GetSerialNo("DJ"), _num = 1, _business_type = "YW-JS-DJ-XJ", _business_detail = "现金订金", _payment_method = "ZFFS-XJ"
            }));

            // DepositManagementVm selects the deposit; DepositRich posts 30 of it as a partial adjustment.
            var deposits = new DepositManagementVm(row);
            // The one cash line of 100 is the cash deposit before the adjustment.
            Assert.Equal(100m, deposits.CashDeposit);
            // The selected deposit line is the single cash line saved above.
            var line = (THAccounts)deposits.SelectDepositAccountList;
            // The adjustment copies the selected line's fields, with red set to 1, flag "2" and an
            // amount of 30.
            var adjustment = new THAccounts
            {
                _id = line._id, _archives_no = line._archives_no, _business_detail = line._business_detail, _business_type = line._business_type,
                _class_no = HotelConnect.SearchHShiftNo(), _creater = user._user_id, _custom_acc_no = line._custom_acc_no, _no = line._no, _num = line._num,
                _page = line._page, _payment_method = line._payment_method, _red = 1, _rela_code = line._rela_code, _money = 30m, _remark = line._remark,
                _room_no = line._room_no, _serial_no = line._serial_no, _voucher_no = line._voucher_no, _flag = "2", _info = "客人要求"
            };
            // The adjustment type "2" and reason are passed with the copy.
            Assert.Equal(Success, HotelConnect.RichHAccounts(adjustment, "2", "客人要求"));

            var lines = HotelConnect.QueryHAccounts(new THAccounts { _no = booking._order_no }).Cast<THAccounts>().ToList();
            // The original line is marked red, and a new line that points back to it through
            // _rich_id carries -30.
            Assert.Equal(1, lines.Single(a => a._id == line._id)._red);
            Assert.Equal(-30m, lines.Single(a => a._rich_id == line._id)._money);
            // A new view model reads the lines again: 100 less 30 gives 70.
            Assert.Equal(70m, new DepositManagementVm(row).CashDeposit);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void BookingIsCancelledAndRestored()
        {
            // No view model is built here, so the user is not stored globally.
            var user = SignIn();
            var booking = NewBooking(user);

            // DestineOrderManagementVM.CanCelDestine: "1" cancels, "0" restores.
            Assert.Equal(Success, UserConnect.UpdateCancelReserve(booking._order_no, "1"));
            // The state read back after the cancel call is "1".
            Assert.Equal("1", UserConnect.SearchUReserve(new TUReserve { _order_no = booking._order_no }).Single()._state);

            Assert.Equal(Success, UserConnect.UpdateCancelReserve(booking._order_no, "0"));
            Assert.Equal("0", UserConnect.SearchUReserve(new TUReserve { _order_no = booking._order_no }).Single()._state);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void BookingWithADepositIsNotCancelled()
        {
            var user = SignIn();
            var booking = NewBooking(user);

            // PayReservationVM.Save, cash deposit on the booking.
            var deposit = new THAccounts
            {
                _no = booking._order_no,
                _money = 200m,
                _class_no = HotelConnect.SearchHShiftNo(),
                _creater = user._user_id,
                _serial_no = Model.WareHouseConnect.GetSerialNo("DJ"),
                _num = 1,
                _business_type = "YW-JS-DJ-XJ",
                _business_detail = "现金订金",
                _payment_method = "ZFFS-XJ"
            };
            Assert.Equal(Success, HotelConnect.SaveDjAccounts(deposit));

            // DepositManagementVm.Refresh lists the booking's deposits.
            var deposits = HotelConnect.QueryHAccounts(new THAccounts { _no = booking._order_no });
            // Null amounts count as 0; the single cash line gives 200.
            Assert.Equal(200m, deposits.Sum(a => a._money ?? 0m));

            // The refusal text comes back in place of Success, so the booking stays as it was.
            Assert.Equal("有预订金不能取消！", UserConnect.UpdateCancelReserve(booking._order_no, "1"));
        }

        [Fact]
        [Trait("Category", "Server")]
        public void UnknownBookingIsNotCancelled()
        {
            SignIn();

            // No booking uses this order number, so the call replies with a not-found text rather
            // than Success.
            Assert.Equal("未找到此订单号", UserConnect.UpdateCancelReserve("YD-NO-SUCH-ORDER", "1"));
        }
    }
}
