using System;
using System.Collections.ObjectModel;
using System.Linq;
using MELREVIO.Tests;
using Model.HotelService;
using Model.RoomService;
using Model.ServiceConnect;
using Xunit;
using CommonConstants = global::Common.Constants;
using PageUtil = Model.UserService.PageUtil;
using TUOrder = Model.UserService.TUOrder;
using static MELREVIO.Client.Tests.ClientSession;

namespace MELREVIO.Client.Tests
{
    /// <summary>
    /// Breakfast vouchers (CheckIn: BreakfastManagementVM with its reissue and recycle windows) of a stay checked in the check-in
    /// window's way. The voucher screens' view models touch the print models, whose WPF members do not load under Mono, so
    /// their calls are made with the objects they build, and the print data is asked of the server's own service.
    /// </summary>
    public class ClientBreakfastTests
    {
        /// <summary>
        /// A walk-in stay of two nights, then one free breakfast a day for tomorrow and the day after from the voucher
        /// screen's 补发 (ReissueBreakfastVM: Init on the stay's room, ReissueCard, NomalSend).
        /// </summary>
        private static TRRoom CheckInWithBreakfast(THUser user)
        {
            var room = ClientCheckInTests.VacantRooms(1)[0];
            var window = new ClientCheckInTests.CheckInWindow(user._hotel_code);
            window.DayNum = 2;
            window.OutTime = DateTime.Today.AddDays(2).AddHours(12);
            window.AddRoom(new TRRoom { _room_code = room._room_code, _room_no = room._room_no, _room_type_code = room._room_type_code }, "房型");
            window.MainGuest._name = Unique("早餐");
            window.MainGuest._cert_no = Unique("110");
            var response = window.CheckIn();
            Assert.True(response.IsSuccess, response.Result);

            var order = UserConnect.SearchUOrder(new TUOrder { _room_no = room._room_no }).First();
            var voucher = UserConnect.SearchBreakfastVoucherPage(new TUBreakfastVoucher { _orderNo = order._order_no }, null).List.FirstOrDefault()
                ?? new TUBreakfastVoucher { _type = 1 };
            DateTime from = DateTime.Today.AddDays(1), to = DateTime.Today.AddDays(2);
            voucher._num = 1;
            voucher._price = 0;
            order._days = (int)(to - from).TotalDays + 1;
            order._due_check_out_time = to;
            order._check_in_time = from;
            order._breakfast = "1";
            Assert.Equal(CommonConstants.SUCCESS, UserConnect.SendBreakFast(order, false, null, user._user_id, voucher, false));
            return room;
        }

        /// <summary>BreakfastManagementVM.BreakfastSearch after 查询: the room number and the dates typed in.</summary>
        private static ObservableCollection<TUBreakfastVoucher> Search(string roomNo, DateTime from, DateTime to, string state = null)
        {
            var tu = new TUBreakfastVoucher { _roomNo = roomNo, _valid_date1 = from, _valid_date = to, _state = state };
            return UserConnect.SearchBreakfastVoucherPage(tu, new PageUtil { _pageIndex = CommonConstants.PageIndex, _pagesize = CommonConstants.Pagesize }).List;
        }

        [Fact]
        [Trait("Category", "Server")]
        public void VouchersOfAStayAreFoundByDateRangePrintedAndOneRecycled()
        {
            var user = SignIn();
            var room = CheckInWithBreakfast(user);
            var tomorrow = DateTime.Today.AddDays(1);

            var voucher = Assert.Single(Search(room._room_no, tomorrow, tomorrow));
            Assert.Equal(tomorrow, voucher._valid_date);
            Assert.Equal(CommonConstants.FFANG, voucher._state);
            Assert.Equal(2, Search(room._room_no, tomorrow, tomorrow.AddDays(1)).Count);
            Assert.Empty(Search(room._room_no, DateTime.Today.AddDays(-3), DateTime.Today));

            // EditCommand makes the electronic voucher a paper one; PrintCommand then asks for its print data.
            voucher._type = 0;
            Assert.True(UserConnect.UpdateBreakfastVoucher(voucher));
            using (ServerCall.Admin())
            {
                var print = new MELREVIO.Server.Service.Hotel.Impl.HotelService().GetBreakFastDateSource(voucher._orderNo, voucher._breakfastNo, user._hotel_code);
                Assert.NotEqual(0, print.CanPrint);
                Assert.Equal(room._room_no, print.RoomNo);
                Assert.Equal(tomorrow, print.UserDate);
            }

            // BreakfastRecycle: the voucher found by its number, issued, is collected; the list shows it under 回收.
            var issued = UserConnect.SearchBreakfastVoucher(new TUBreakfastVoucher { _breakfastNo = voucher._breakfastNo }).Single();
            Assert.Equal(CommonConstants.FFANG, issued._state);
            issued._state = CommonConstants.HSHOU;
            Assert.True(UserConnect.UpdateBreakfastVoucher(issued));
            Assert.Equal(voucher._breakfastNo, Search(room._room_no, tomorrow, tomorrow.AddDays(1), CommonConstants.HSHOU).Single()._breakfastNo);
            Assert.Single(Search(room._room_no, tomorrow, tomorrow.AddDays(1), CommonConstants.FFANG));
            // 早餐券回收明细表 of the voucher's day (BreakFastRecycleRpt.load_data: 回收, the hotel, 00:00:00 to 23:59:59) lists it.
            var report = UserConnect.SearchBreakfastVoucher(new TUBreakfastVoucher { _state = "回收", _hotelCode = user._hotel_code, _valid_date1 = tomorrow, _valid_date = tomorrow.AddDays(1).AddSeconds(-1) });
            Assert.Contains(report, v => v._breakfastNo == voucher._breakfastNo);
        }

        /// <summary>
        /// 换房 (ChangeRoomViewModel: AbandonedBreakFast with the old and the new room) of a stay one of whose two vouchers was taken
        /// back: only the issued one is voided and reissued in the new room.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void RoomChangeReissuesTheIssuedVouchersButNotATakenBackOne()
        {
            var user = SignIn();
            var room = CheckInWithBreakfast(user);
            var tomorrow = DateTime.Today.AddDays(1);
            var taken = Search(room._room_no, tomorrow, tomorrow).Single();
            taken._state = CommonConstants.HSHOU;
            Assert.True(UserConnect.UpdateBreakfastVoucher(taken));

            string newRoom = Unique("NR");
            Assert.Equal(CommonConstants.SUCCESS, UserConnect.AbandonedBreakFast(taken._orderNo, room._room_no, "换房", user._hotel_code, newRoom, 100m));
            Assert.Single(Search(newRoom, tomorrow, tomorrow.AddDays(1), CommonConstants.FFANG));
        }

        /// <summary>
        /// 补发 of a charged voucher without billing to a room (ReissueBreakfastVM.TempAcount): the day's voucher, copied from the screen's
        /// blank one and given its issue time and the operator's hotel, and its 餐饮 line go to TemporaryWindow (TemporaryVM), whose 挂账
        /// (SaveHandle "0") saves them with SaveTemporary, the line as the seed's 早餐券 goods; the voucher is stored with its time and hotel.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void ReissuedVoucherIsStoredWithItsTimeAndHotel()
        {
            Assert.Null(new Shell.LoginViewModel { LoginName = "admin", Password = "admin" }.SignIn());
            var user = (THUser)global::Common.User.GetUser();
            var voucher = new TUBreakfastVoucher();
            global::Common.Utils.DeepCopyHelper.CopyPropertiesValue(new TUBreakfastVoucher { _type = 1, _price = 20m }, voucher);
            voucher._num = 1;
            voucher._valid_date = DateTime.Today;
            voucher._createTime = DateTime.Now;
            voucher._hotelCode = user._hotel_code;
            voucher._state = CommonConstants.FFANG;
            var vouchers = new ObservableCollection<TUBreakfastVoucher> { voucher };
            var vm = new Reception.ViewModel.TemporaryVM(null, new ObservableCollection<Model.HotelModels.Accounts>
            {
                new Model.HotelModels.Accounts { BusinessName = "餐饮", _business_type = "YW-SR-XF-CY", PayName = "早餐券", _business_detail = "早餐券", _num = 1, _money = 20m }
            }, vouchers);
            var line = vm.GoodAccountsList.Single();
            Assert.StartsWith(CommonConstants.SUCCESS, HotelConnect.SaveTemporary(new[]
            {
                new THAccounts
                {
                    _no = line._no, _business_type = line._business_type, _business_detail = line._business_detail, _money = line._money, _num = line._num,
                    _class_no = line._class_no, _creater = line._creater, _payment_method = line._payment_method, _warehousecode = line._warehousecode
                }
            }, "0", vm.SelectOrders._order_no, vouchers.ToArray()));

            var stored = UserConnect.SearchBreakfastVoucher(new TUBreakfastVoucher { _orderNo = vm.SelectOrders._order_no }).Single();
            Assert.Equal(user._hotel_code, stored._hotelCode);
            Assert.NotNull(stored._createTime);
            // The order's bill (SearchHAccountsAndBalance, as PrintMXZD_Temporary reads it) names the line by its goods.
            Assert.Equal("早餐券", HotelConnect.SearchHAccountsAndBalance(new THAccounts { _no = vm.SelectOrders._order_no }, "#").List.Single().PayName);
        }
    }
}
