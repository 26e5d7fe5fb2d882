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

            // MainGuestViewModel.UpdateGuestInfoB lifts it, and the reason goes with it.
            CustomShowMessage.ShowMessage = (s, e) => { };
            Assert.True(new MainGuestViewModel().UpdateGuestInfoB(stored));
            var lifted = UserConnect.SearchUGuest(new TUGuest { _id = guest._id }).Single();
            Assert.Equal(0, lifted._black);
            Assert.True(string.IsNullOrEmpty(lifted._black_reason));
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

        /// <summary>MainGuestViewModel pages the archive: a page of one row carries the total, so the pager goes on.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void GuestArchiveIsPagedWithItsTotal()
        {
            SignIn();
            string spell = Unique("fy");
            AddGuest(spell + "a");
            AddGuest(spell + "b");

            var page1 = UserConnect.SearchUGuestPage(new TUGuest { _spell = spell }, new PageUtil { _pageIndex = 1, _pagesize = 1 });
            var page2 = UserConnect.SearchUGuestPage(new TUGuest { _spell = spell }, new PageUtil { _pageIndex = 2, _pagesize = 1 });

            Assert.Equal(2, page1.PageUtil._totalCount);
            Assert.NotEqual(Assert.Single(page1.List)._id, Assert.Single(page2.List)._id);
        }

        /// <summary>
        /// Two guests' belongings stored (StoreGuestGoodsVM), then found by GuestGoodsManagementVM's advanced search by
        /// 今天 and part of the name, and not by 昨天.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void BelongingsAreFoundByDayAndPartOfTheName()
        {
            SignIn();
            string name = Unique("雨伞");
            CustomShowMessage.ShowMessage = (s, e) => { };
            foreach (var guest in new[] { "张三", "李四" })
            {
                var store = new StoreGuestGoodsVM();
                store.Init();
                store.Goods._googs_name = name + guest;
                store.Goods._guest_name = guest;
                store.Goods._room_no = "8002";
                Assert.True(store.SaveGoodsInfo());
            }

            var vm = Idle(new GuestGoodsManagementVM());
            vm.GoodsName = name;
            vm.QueryGoodsBySelect(vm.TypeList[0], vm.DateList.Single(d => d.OrderDate == global::Common.Constants.Orderdate1), 1, 20, true);
            var found = Idle(vm).GoodsPage.List.Select(g => g._guest_name).ToList();
            Assert.Equal(2, found.Count);
            Assert.Contains("张三", found);
            Assert.Contains("李四", found);

            vm.QueryGoodsBySelect(vm.TypeList[0], vm.DateList.Single(d => d.OrderDate == global::Common.Constants.Orderdate2), 1, 20, true);
            Assert.Empty(Idle(vm).GoodsPage.List);
        }

        private static T Idle<T>(T vm) where T : global::Common.ViewModelBase.BaseViewModel
        {
            for (int i = 0; i < 300 && vm.IsBusy; i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            Assert.False(vm.IsBusy);
            return vm;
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
