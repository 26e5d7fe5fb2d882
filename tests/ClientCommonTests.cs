using System;
using System.Collections.Generic;
using System.Linq;
using Common.CommBusiness;
using GalaSoft.MvvmLight.Messaging;
using Model.HotelService;
using Model.ServiceConnect;
using Xunit;
using static MELREVIO.Client.Tests.ClientSession;

namespace MELREVIO.Client.Tests
{
    /// <summary>
    /// The shared client services (007): the pickers' and price helpers' server calls as the code makes them, and the
    /// event-price rules they rest on.
    /// </summary>
    public class ClientCommonTests
    {
        private static THEventMain Event(string code, string roomType, params THEventTarget[] targets)
        {
            return new THEventMain
            {
                _event_code = code,
                thEventRoomPrice = new List<THEventRoomPrice> { new THEventRoomPrice { _room_type_code = roomType } },
                htEventTarget = targets.ToList()
            };
        }

        [Fact]
        [Trait("Category", "Server")]
        public void HotelPickerPagesTheHotels()
        {
            var user = SignIn();

            // SelectHotelVm: the first page of hotels.
            var page = new Model.UserService.PageUtil { _pageIndex = 1, _pagesize = 20 };
            var hotels = HotelConnect.SearchHHotelPage(new THHotel(), ref page);

            Assert.Contains(hotels, h => h._hotel_code == user._hotel_code);
            Assert.True(page._totalCount >= hotels.Count);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void EventPriceHelperLoadsTodaysRoomPriceEvents()
        {
            SignIn();

            // ChangeEventRoomPriceVm: CommEventMain.GetInUseEventMain for the stay's day.
            var events = new CommEventMain();
            events.GetInUseEventMain(DateTime.Today);

            Assert.All(events.EVENT_MAIN_LIST, e =>
            {
                Assert.True(e._start_date == null || e._start_date.Value.Date <= DateTime.Today);
                Assert.True(e._end_date == null || e._end_date.Value.Date >= DateTime.Today);
            });
        }

        [Fact]
        [Trait("Category", "Server")]
        public void OrderPickerFindsNoOrderForAnUnknownRoom()
        {
            SignIn();

            // SelectOrderModel: the orders of the room typed in.
            Assert.Empty(UserConnect.QueryUOrder(new Model.UserService.TUOrder { _room_no = "NO" + DateTime.Now.Ticks }));
        }

        [Fact]
        public void EventsForAllCustomersOrTheChosenOneApplyToTheRoomType()
        {
            var events = new CommEventMain();
            events.EVENT_MAIN_LIST = new List<THEventMain>
            {
                Event("ALL", "RT1", new THEventTarget { _target_type = 7 }),
                Event("UNIT", "RT1", new THEventTarget { _target_type = 2, _target_code = "U1" }),
                Event("OTHER", "RT2", new THEventTarget { _target_type = 7 })
            };

            Assert.Equal(new[] { "ALL", "UNIT" }, events.GetEventMain("RT1", "2", "U1").Select(e => e._event_code));
            Assert.Equal(new[] { "ALL" }, events.GetEventMain("RT1", "2", "U2").Select(e => e._event_code));
            Assert.Empty(events.GetEventMain("RT3", "2", "U1"));
        }

        /// <summary>A room-state change is announced the way the room-status boards listen for it: "刷新房态" with the room codes.</summary>
        [Fact]
        public void RoomStateChangesReachTheBoardsRefresh()
        {
            var recipient = new object();
            string codes = null;
            Messenger.Default.Register<NotificationMessage<string>>(recipient, nm =>
            {
                if (nm.Notification == "刷新房态")
                    codes = ((GenericMessage<string>)nm).Content;
            });
            try
            {
                global::Common.MessageEx.RefreshRoomStateEx(new List<string> { "R101", "R102" });
            }
            finally
            {
                Messenger.Default.Unregister(recipient);
            }

            Assert.Equal("R101,R102", codes);
        }
    }
}
