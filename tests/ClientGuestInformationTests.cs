using System;
using System.Collections.Generic;
using System.Linq;
using Common.Event;
using GuestInformation.ViewModel;
using Model.HotelService;
using Model.ServiceConnect;
using Xunit;
using PageUtil = Model.UserService.PageUtil;
using TUGuest = Model.UserService.TUGuest;
using TUGuestsGoodsManagement = Model.UserService.TUGuestsGoodsManagement;
using static MELREVIO.Client.Tests.ClientSession;

namespace MELREVIO.Client.Tests
{
    /// <summary>
    /// The guest part (009): each job's server calls as its view model makes them, against a running server.
    /// </summary>
    [Collection("CustomShowMessage")]
    public class ClientGuestInformationTests
    {
        private static void SignIn()
        {
            Assert.NotNull(UserConnect.VerifySuccess(new Random().Next(100000, 999999).ToString(), "admin", "admin"));
        }

        /// <summary>MoreGuestInfoViewModel.AddGuestInfo: a new archive, then found by spelling as MainGuestViewModel pages it.</summary>
        private static TUGuest AddGuest(string spell)
        {
            Assert.True(UserConnect.SaveUGuest(new TUGuest { _name = "测试" + spell, _spell = spell, _sex = 1, _cert_type = "0", _mobile = "13800000000" }));
            var page = UserConnect.SearchUGuestPage(new TUGuest { _spell = spell }, new PageUtil { _pageIndex = 1, _pagesize = 20 });
            return Assert.Single(page.List);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void AddedGuestIsFoundInTheArchiveBySpelling()
        {
            SignIn();
            string spell = Unique("cs");

            var guest = AddGuest(spell);

            Assert.Equal("测试" + spell, guest._name);
            Assert.False(string.IsNullOrEmpty(guest._archives_no));
        }

        [Fact]
        [Trait("Category", "Server")]
        public void GuestIsBlacklistedWithAReasonAndLiftedAgain()
        {
            SignIn();
            var guest = AddGuest(Unique("hmd"));

            // BlackViewModel.Init: the guest by id and the "LH" reasons; UpdateGuestInfo sets the flag.
            HotelConnect.SearchHBusinessRemark(new THBusinessRemark { _busi_type = "LH" });
            var stored = UserConnect.SearchUGuest(new TUGuest { _id = guest._id }).Single();
            stored._black = 1;
            stored._black_reason = "逃单";
            stored._black_time = DateTime.Now;
            Assert.True(UserConnect.UpdateUGuest(stored, null, true));
            Assert.Equal(1, UserConnect.SearchUGuest(new TUGuest { _id = guest._id }).Single()._black);

            // MainGuestViewModel.UpdateGuestInfoB lifts it.
            stored._black = 0;
            stored._black_reason = null;
            Assert.True(UserConnect.UpdateUGuest(stored, null, true));
            Assert.Equal(0, UserConnect.SearchUGuest(new TUGuest { _id = guest._id }).Single()._black);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void InHouseGuestsSplitIntoGuestAndStay()
        {
            SignIn();

            // CheckInGuestInfoVM.CheckInGuestSearch: the filter keys and the first page.
            var filter = new Dictionary<object, object> { { "Spell", null }, { "Mobile", null }, { "RoomNo", null } };
            var page = UserConnect.SearchCheckInUGuestInfo(filter, new PageUtil { _pageIndex = 1, _pagesize = 20 });

            Assert.NotNull(page);
            Assert.All(page.List, row =>
            {
                Assert.NotNull(row.TuGuest);
                Assert.False(string.IsNullOrEmpty(row.OrderObc._room_no));
            });
        }

        [Fact]
        [Trait("Category", "Server")]
        public void BookingWithoutGuestsHasNothingToBatchEdit()
        {
            SignIn();

            // BatchAlterGuestModel.Init reads the booking's guests by room; ExecSave sends only changed ones, and
            // nothing saved counts as a failure there.
            Assert.Empty(UserConnect.GetGuestInfoByRoom(Unique("NONE")));
            Assert.False(UserConnect.SaveGuestByBatch(new Model.UserService.TuGuestByRoom[0]));
        }

        [Fact]
        [Trait("Category", "Server")]
        public void StoredBelongingsAreFoundByTheAdvancedSearch()
        {
            SignIn();
            string name = Unique("行李");
            string message = null;
            CustomShowMessage.ShowMessage = (s, e) => message = e.Message;

            // StoreGuestGoodsVM: a hotel-left item for a guest and room.
            var store = new StoreGuestGoodsVM();
            store.Init();
            store.Goods._googs_name = name;
            store.Goods._guest_name = "测试";
            store.Goods._room_no = "8001";
            store.SelectType = store.TypeList[1];
            Assert.True(store.SaveGoodsInfo(), message);

            // GuestGoodsManagementVM.QueryGoodsBySelect with the advanced fields.
            var page = UserConnect.SearchUGuestsGoods(new TUGuestsGoodsManagement { _googs_name = name }, new PageUtil { _pageIndex = 1, _pagesize = 20 });
            var item = Assert.Single(page.List);
            Assert.Equal("WPLX-YL", item._googs_type);
            Assert.Equal("8001", item._room_no);
        }

        [Fact]
        public void BelongingsWithoutANameAreNotStored()
        {
            string message = null;
            CustomShowMessage.ShowMessage = (s, e) => message = e.Message;
            var store = new StoreGuestGoodsVM();
            store.Init();

            Assert.False(store.SaveGoodsInfo());
            Assert.Equal(global::Common.Constants.NAMENOTNULL, message);
        }
    }
}
