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
    /// The guest module (GuestInformation): each job's server calls as its view model makes them, against a running server.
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

        /// <summary>
        /// A team of two rooms checked in as CheckInNewVM does it, each room with its own guest; then the guest
        /// jobs on a real stay: belongings stored against a guest picked among the in-house guests (GuestInfoVM,
        /// StoreGuestGoodsVM.GetGuestInfo) and searched by name, the guest found by Chinese name with the stay's 同来标志
        /// (CheckInGuestInfoVM), and the team's guests batch-edited from the room map (BatchAlterGuestModel).
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void InHouseGuestHasBelongingsStoredIsFoundByNameAndIsBatchEdited()
        {
            var user = ClientSession.SignIn();
            var rooms = ClientCheckInTests.VacantRooms(2);
            var window = new ClientCheckInTests.CheckInWindow(user._hotel_code) { SelectedCheckInIndex = 1, GroupName = Unique("团队") };
            window.AddRoom(rooms[0], "房型");
            var second = window.AddRoom(rooms[1], "房型");
            window.MainGuest._name = Unique("领队");
            window.MainGuest._cert_no = Unique("130");
            string name = Unique("住客");
            second._tuGestField._name = name;
            second._tuGestField._cert_no = Unique("140");
            var response = window.CheckIn();
            Assert.True(response.IsSuccess, response.Result);
            string orderNo = UserConnect.SearchUOrder(new Model.UserService.TUOrder { _room_code = rooms[1]._room_code }).Single()._order_no;

            // StoreGuestGoods' 选择客人: GuestInfo on the in-house guests, paged on to the stay, which is picked.
            CustomShowMessage.ShowMessage = (s, e) => { };
            var store = new StoreGuestGoodsVM();
            store.Init();
            var pick = new GuestInfoVM("在住客人", new PageUtil { _pageIndex = 1, _pagesize = 20 });
            for (int p = 2; !pick.GuestList.Any(g => g._order_no == orderNo) && (p - 1) * 20 < pick.Page.PageUtil._totalCount; p++)
            {
                pick.SearchGuestInfo("在住客人", new PageUtil { _pageIndex = p, _pagesize = 20 });
            }
            pick.SelectGuest = pick.GuestList.Single(g => g._order_no == orderNo);
            store.GetGuestInfo(pick.SelectGuest);
            store.Goods._googs_name = Unique("行李");
            Assert.True(store.SaveGoodsInfo());
            var goods = Assert.Single(UserConnect.SearchUGuestsGoods(new TUGuestsGoodsManagement { _googs_name = store.Goods._googs_name }, new PageUtil { _pageIndex = 1, _pagesize = 20 }).List);
            Assert.Equal(name, goods._guest_name);
            Assert.Equal(rooms[1]._room_no, goods._room_no);
            // The same picker with the guest's name as its search text, one row a page: the guest is on the first page,
            // and only the matches are counted.
            pick.SearchText = name;
            pick.SearchGuestInfo("在住客人", new PageUtil { _pageIndex = 1, _pagesize = 1 });
            Assert.Equal(name, Assert.Single(pick.GuestList)._name);
            Assert.Equal(1, pick.Page.PageUtil._totalCount);

            // CheckInGuestInfo: the search box (姓名/拼音) with the Chinese name.
            var inHouse = Idle(new CheckInGuestInfoVM());
            inHouse.SearchText = name;
            inHouse.CheckInGuestSearch(global::Common.Constants.PageIndex, global::Common.Constants.Pagesize);
            var found = Assert.Single(Idle(inHouse).CheckInGuestList);
            Assert.Equal(name, found.TuGuest._name);
            Assert.Equal(rooms[1]._room_no, found.OrderObc._room_no);
            Assert.Equal(response.RelaCode, found.Flag);

            // RoomStateView's 入住人信息 on the team's room: the room panel's stay (RefreshMax; BatchAlterGuestModel holds
            // the panel's RoomMaxStateModel, which holds WPF types and does not load here), then BatchAlterGuestModel.Init
            // on its relation: the relation's guests, the room's guest selected.
            var stay = ClientRoomStateBoardTests.Panel(rooms[1]._room_code, orderNo);
            Assert.Equal(response.RelaCode, stay["rela_code"]);
            // A team's relation (group mark "2") opens the batch editor rather than the one guest's window.
            Assert.Equal("2", UserConnect.SearchUOrderRela(new Model.UserService.TUOrderRela { _rela_code = (string)stay["rela_code"] }).First()._group_mark);
            var guests = UserConnect.GetGuestInfoByRoom((string)stay["rela_code"]);
            Assert.Equal(2, guests.Count);
            var selected = guests.Where(cc => cc._roomnum == (string)stay["room_no"]).First();
            Assert.Equal(name, selected._tuguest._name);

            // The guest edited in the row; ExecSave sends the rows that differ from the copy taken at Init.
            selected._tuguest._address = "批量修改地址";
            selected._tuguest._mobile = "13600001111";
            Assert.True(UserConnect.SaveGuestByBatch(new[] { selected }));

            var edited = Assert.Single(UserConnect.SearchUGuest(new TUGuest { _name = name }));
            Assert.Equal("批量修改地址", edited._address);
            Assert.Equal("13600001111", edited._mobile);
        }

        /// <summary>GuestInfoVM's 离店客人 (StoreGuestGoods' 选择客人): the stays checked out in the last seven days, not one before.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void DepartedGuestsAreThoseOfTheLastWeek()
        {
            var left = new[] { 0, 8 }.Select(daysAgo =>
            {
                var order = new ClientReceptionStayTests().CheckedOut();
                MELREVIO.Server.DataAccess.DataMapper.Execute("update t_u_history_order set out_time = now() - interval " + daysAgo + " day where checkinno = @n",
                    new Dictionary<string, object> { { "@n", order._order_no } });
                return order._order_no;
            }).ToArray();

            var departed = new GuestInfoVM("离店客人", new PageUtil { _pageIndex = 1, _pagesize = 100000 }).GuestList.Select(g => g._order_no).ToList();
            Assert.Contains(left[0], departed);
            Assert.DoesNotContain(left[1], departed);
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
