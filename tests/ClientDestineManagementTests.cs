using System;
using System.Collections.Generic;
using System.Linq;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserService;
using Xunit;
using THUser = Model.HotelService.THUser;
using static MELREVIO.Client.Tests.ClientSession;

namespace MELREVIO.Client.Tests
{
    /// <summary>
    /// The booking part (006): each job's server calls as its view model makes them, against a running server.
    /// </summary>
    public class ClientDestineManagementTests
    {
        private const string Success = "Success";

        /// <summary>DestineBussinessViewModel.SaveReservation for a booking without rooms yet.</summary>
        private static TUReserve NewBooking(THUser user)
        {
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
            Assert.Equal(Success, UserConnect.UpdateorAddUReserve_new(booking, new TUReserveRoom[0], new TUReserveRoom[0]));
            return booking;
        }

        [Fact]
        [Trait("Category", "Server")]
        public void NewBookingShowsOnTheBoardAndInTheOrderSearch()
        {
            var user = SignIn();
            var booking = NewBooking(user);

            // DestineManagementViewModel: bookings arriving from now to the 16th day.
            var now = HotelConnect.GetDateTime();
            var board = UserConnect.QueryUReservePage(new TUReserve { _in_time = now, _in_time1 = now.Date.AddDays(15) },
                new Model.RoomModels.PageUtil { _pageIndex = 1, _pagesize = 100 });
            Assert.Contains(board.List, b => b._Reserve._order_no == booking._order_no);

            // DestineOrderManagementVM / DestineBussinessViewModel read the booking back by its number.
            var found = Assert.Single(UserConnect.SearchUReserve(new TUReserve { _order_no = booking._order_no }));
            Assert.Equal("李四", found._name);
            Assert.Equal("0", found._state);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void BookingIsCancelledAndRestored()
        {
            var user = SignIn();
            var booking = NewBooking(user);

            // DestineOrderManagementVM.CanCelDestine: "1" cancels, "0" restores.
            Assert.Equal(Success, UserConnect.UpdateCancelReserve(booking._order_no, "1"));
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
            Assert.Equal(200m, deposits.Sum(a => a._money ?? 0m));

            Assert.Equal("有预订金不能取消！", UserConnect.UpdateCancelReserve(booking._order_no, "1"));
        }

        [Fact]
        [Trait("Category", "Server")]
        public void UnknownBookingIsNotCancelled()
        {
            SignIn();

            Assert.Equal("未找到此订单号", UserConnect.UpdateCancelReserve("YD-NO-SUCH-ORDER", "1"));
        }

        [Fact]
        [Trait("Category", "Server")]
        public void BookedRoomsArePagedByArrival()
        {
            SignIn();
            var today = HotelConnect.GetDateTime().Date;

            // DestineRoomVM.ReserveRoomSearch with the default range (today) and no state.
            var page = UserConnect.SelectDestineRoomInfo(new Dictionary<object, object> { { "InTime1", today }, { "InTime2", today.AddDays(1) } },
                new PageUtil { _pageIndex = 1, _pagesize = 20 });

            Assert.NotNull(page);
            Assert.True(page.List.Count <= 20);
        }
    }
}
