/*
 * Tests UserService's order, booking, team and history-order operations directly against MariaDB,
 * with a few business-layer and client view-model calls. Each test instance draws its own tag, and
 * every key it writes starts with it (order numbers, relation codes, certificate numbers, room
 * codes), so Dispose can remove that test's rows with LIKE patterns and leave other data alone.
 * CheckedOutOrder seeds the relation row and history order that the re-settlement tests start
 * from. AssertPageTwo checks a paged read against the same read without paging. Calls that need a
 * signed-in user run inside ServerCall.Admin(); the others run with no session.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Common;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Service.User.Impl;
using Xunit;

namespace MELREVIO.Server.Tests
{
    /// <summary>
    /// The order operations of UserService that re-settlement (反结账), its cancel and the history orders rest on,
    /// called on the service class against MariaDB. Without a session the service works for the installation's hotel.
    /// </summary>
    public class ServerUserServiceOrderTests : IDisposable
    {
        /// <summary>
        /// "TO" plus the first 8 hex digits of a new GUID, e.g. "TO3f9a1c2e". xUnit builds a new
        /// instance for each test, so each test gets its own tag, and the "tag%" patterns in
        /// Dispose match only the rows this test wrote.
        /// </summary>
        private readonly string tag = "TO" + Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// Code of the first hotel row the search returns; construction throws if the table is
        /// empty. Tests compare stored hotel codes with it, because the service falls back to this
        /// hotel when no session is open.
        /// </summary>
        private readonly string hotel = DataMapper.Search(new THHotel()).First().HotelCode;

        /// <summary>
        /// Runs after each test. Where a delete finds its rows through a subquery, it has to come
        /// before the delete that removes the rows the subquery reads; otherwise the subquery
        /// matches nothing and rows are left behind.
        /// </summary>
        public void Dispose()
        {
            // One parameter, the tag followed by the SQL wildcard, is shared by every statement
            // below.
            var args = new Dictionary<string, object> { { "@t", tag + "%" } };
            // A re-settlement gets an order number from the service that does not start with the
            // tag, but it keeps the old relation code (asserted in the first test). Its history
            // copy is therefore found through t_u_order_rela, so this must run before the next
            // line deletes those relation rows.
            DataMapper.Execute("delete from t_u_history_order where checkinno in (select order_no from t_u_order_rela where rela_code like @t) or checkinno like @t", args);
            // Matching on rela_code as well catches re-settlement rows whose own order number is
            // not tagged.
            DataMapper.Execute("delete from t_u_order_rela where rela_code like @t or order_no like @t", args);
            // Only charges under tagged numbers match here. The test that books a charge under a
            // generated re-settlement number deletes that charge itself.
            DataMapper.Execute("delete from t_h_accounts where no like @t", args);
            DataMapper.Execute("delete from t_u_reserve where order_no like @t", args);
            DataMapper.Execute("delete from t_u_reserve_room where main_order_no like @t", args);
            DataMapper.Execute("delete from t_u_medi where medi_code like @t", args);
            DataMapper.Execute("delete from t_u_order where order_no like @t", args);
            // Orders made by the check-in test carry tagged room codes rather than tagged order
            // numbers. Their relation rows are found through t_u_order, so this has to run before
            // the next line deletes those orders.
            DataMapper.Execute("delete from t_u_order_rela where order_no in (select order_no from t_u_order where room_code like @t)", args);
            DataMapper.Execute("delete from t_u_order where room_code like @t", args);
            // Guests created by check-in are found by their tagged certificate numbers.
            DataMapper.Execute("delete from t_u_guest where cert_no like @t", args);
            DataMapper.Execute("delete from t_r_room where room_code like @t", args);
            DataMapper.Execute("delete from t_r_room_type where room_type_code like @t", args);
            DataMapper.Execute("delete from t_u_team where rela_code like @t", args);
        }

        /// <summary>A checked-out, settled order: its relation row and history order.</summary>
        private TUOrderRela CheckedOutOrder(string suffix, string standardType, DateTime checkIn)
        {
            // InState "6" with InvoicState "3" is the settled, checked-out state the re-settlement
            // tests start from. The relation code tag+"R"+suffix is copied onto any re-settlement,
            // which is how Dispose finds it.
            var rela = new TUOrderRela { OrderNo = tag + suffix, RelaCode = tag + "R" + suffix, Hotelcode = hotel, InState = "6", InvoicState = "3", MainMark = "1", GroupMark = "1", CreateTime = checkIn };
            DataMapper.Insert(rela);
            // Roomcharge 180 is checked later to show that cancelling a re-settlement leaves the
            // original stay's totals as they were.
            DataMapper.Insert(new TUHistoryOrder { CheckInno = rela.OrderNo, Hotelcode = hotel, Name = "guest " + suffix, Roomno = "8101", StandardType = standardType, CheckIntime = checkIn, Roomcharge = 180, Other = 20 });
            return rela;
        }

        /// <summary>
        /// The re-settlement gets a new order number, links back through RelatedOrderNo and keeps
        /// the relation code. Cancelling is refused for the original and succeeds for the
        /// re-settlement, which removes only the re-settlement's own relation row and history copy.
        /// </summary>
        [Fact]
        public void ReSettlementIsOpenedAndCancelledWithoutTouchingTheOrder()
        {
            var service = new UserService();
            TUOrderRela old = CheckedOutOrder("A", "1", DateTime.Now.AddDays(-1));

            // Returns the newly created relation row, not the one passed in.
            TUOrderRela reversal = service.SaveFCheckOutUOrderRela(old);

            Assert.NotEqual(old.OrderNo, reversal.OrderNo);
            Assert.Equal(old.OrderNo, reversal.RelatedOrderNo);
            Assert.Equal(old.RelaCode, reversal.RelaCode);
            // found again the way the checkout window looks for an open re-settlement
            TUOrderRela open = service.SearchUOrderRela(new TUOrderRela { Hotelcode = hotel, RelatedOrderNo = old.OrderNo, InState = "6", InvoicState = "1" }).Single();
            Assert.Equal(reversal.OrderNo, open.OrderNo);
            // the re-settlement books onto a copy of the stay under the new number, totals cleared
            TUHistoryOrder copy = DataMapper.Search(new TUHistoryOrder { CheckInno = reversal.OrderNo }).Single();
            Assert.Equal("guest A", copy.Name);
            Assert.Equal(0m, copy.Roomcharge);

            // The checked-out original itself cannot be cancelled.
            Assert.Equal(Constants.ERROR0, service.CancelCheckOut(old.OrderNo));
            Assert.Equal(Constants.SUCCESS, service.CancelCheckOut(reversal.OrderNo));
            Assert.Empty(DataMapper.Search(new TUOrderRela { OrderNo = reversal.OrderNo }));
            Assert.Empty(DataMapper.Search(new TUHistoryOrder { CheckInno = reversal.OrderNo }));
            Assert.Single(DataMapper.Search(new TUOrderRela { OrderNo = old.OrderNo }));
            // The original history order still holds 180 after the copy was deleted.
            Assert.Equal(180m, DataMapper.Search(new TUHistoryOrder { CheckInno = old.OrderNo }).Single().Roomcharge);
        }

        /// <summary>
        /// Reopening through UpdateUOrderRela with the three invoice fields set to null writes them
        /// as empty. GroupMark is not given in the update and keeps its stored value.
        /// </summary>
        [Fact]
        public void ReopenedOrderLosesItsCheckoutTimeShiftAndCreator()
        {
            TUOrderRela rela = CheckedOutOrder("D", "1", DateTime.Now.AddDays(-1));
            // CheckedOutOrder does not fill the checkout time, shift or creator, so they are set
            // here with SQL to give the update something to clear.
            DataMapper.Execute("update t_u_order_rela set invoic_time = now(), invoic_shift = 'BC1', invoic_creater = 'admin' where order_no = @n",
                new Dictionary<string, object> { { "@n", rela.OrderNo } });
            // The update finds its row by Id, so the stored Id is read back first.
            int? id = DataMapper.Search(new TUOrderRela { OrderNo = rela.OrderNo }).Single().Id;

            // as the reverse checkout in HotelService.CheckOutRollback reopens the order
            Assert.True(BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.UpdateUOrderRela(new TUOrderRela { Id = id, InState = "3", InvoicState = "1", InvoicTime = null, InvoicShift = null, InvoicCreater = null }));

            TUOrderRela reopened = DataMapper.Search(new TUOrderRela { OrderNo = rela.OrderNo }).Single();
            Assert.Equal("3", reopened.InState);
            Assert.Equal("1", reopened.InvoicState);
            Assert.Null(reopened.InvoicTime);
            Assert.Null(reopened.InvoicShift);
            Assert.Null(reopened.InvoicCreater);
            Assert.Equal(rela.GroupMark, reopened.GroupMark);
        }

        /// <summary>
        /// A re-settlement is not cancelled while a charge is booked under its number. Once that
        /// charge is removed it is still refused when its invoice state is JZZT3.
        /// </summary>
        [Fact]
        public void SettledOrBookedReSettlementIsNotCancelled()
        {
            var service = new UserService();
            TUOrderRela old = CheckedOutOrder("B", "1", DateTime.Now.AddDays(-1));

            TUOrderRela booked = service.SaveFCheckOutUOrderRela(old);
            // A charge booked under the re-settlement's generated number, which Dispose would not
            // match.
            DataMapper.Execute("insert into t_h_accounts (hotel_code, no, business_type, money) values (@h, @n, 'YW-SR-FF-QRZ', 100)",
                new Dictionary<string, object> { { "@h", hotel }, { "@n", booked.OrderNo } });
            Assert.Equal(Constants.ERROR0, service.CancelCheckOut(booked.OrderNo));
            Assert.Single(DataMapper.Search(new TUOrderRela { OrderNo = booked.OrderNo }));

            DataMapper.Execute("delete from t_h_accounts where no = @n", new Dictionary<string, object> { { "@n", booked.OrderNo } });
            // The charge was just removed, so this second refusal can come only from the state.
            DataMapper.Execute("update t_u_order_rela set invoic_state = @s where order_no = @n", new Dictionary<string, object> { { "@s", Constants.JZZT3 }, { "@n", booked.OrderNo } });
            Assert.Equal(Constants.ERROR0, service.CancelCheckOut(booked.OrderNo));
            Assert.Single(DataMapper.Search(new TUOrderRela { OrderNo = booked.OrderNo }));
        }

        /// <summary>
        /// Two walk-in relation rows (InState RZZT5) that differ only in invoice state. The JZZT1
        /// one is cancelled together with its history order; the JZZT0 one is refused and kept.
        /// </summary>
        [Fact]
        public void UnsavedWalkInChargeIsCancelledAndAParkedOneKept()
        {
            var service = new UserService();
            // Each state value also serves as the order-number suffix, which gives the two rows
            // distinct keys.
            foreach (var state in new[] { Constants.JZZT1, Constants.JZZT0 })
            {
                DataMapper.Insert(new TUOrderRela { OrderNo = tag + state, RelaCode = tag + "W" + state, Hotelcode = hotel, InState = Constants.RZZT5, InvoicState = state });
                DataMapper.Insert(new TUHistoryOrder { CheckInno = tag + state, Hotelcode = hotel, Name = "非在住客" });
            }

            Assert.Equal(Constants.SUCCESS, service.CancelCheckOut(tag + Constants.JZZT1));
            Assert.Empty(DataMapper.Search(new TUOrderRela { OrderNo = tag + Constants.JZZT1 }));
            Assert.Empty(DataMapper.Search(new TUHistoryOrder { CheckInno = tag + Constants.JZZT1 }));
            Assert.Equal(Constants.ERROR0, service.CancelCheckOut(tag + Constants.JZZT0));
            Assert.Single(DataMapper.Search(new TUHistoryOrder { CheckInno = tag + Constants.JZZT0 }));
        }

        /// <summary>A booking that the external channel sends (UpdateorAddUReserve_wd) under the hotel's cloud code is stored under the hotel's own code.</summary>
        [Fact]
        public void ChannelBookingIsStoredUnderTheHotelsOwnCode()
        {
            // Reads the hotel's cloud code so the channel booking can be sent under it instead of
            // the hotel's own code.
            string cloudCode = DataMapper.Search(new THHotel { HotelCode = hotel }).Single().QlyHotelCode;
            using (MELREVIO.Tests.ServerCall.Admin())
            {
                Assert.Equal(Constants.SUCCESS, new UserService().UpdateorAddUReserve_wd(new TUReserve
                {
                    OrderNo = tag + "W", Hotelcode = cloudCode, Name = "channel guest", State = "0", OrderSource = "1", InTime = DateTime.Today.AddHours(14), OutTime = DateTime.Today.AddDays(1)
                }));
            }
            // Read with plain SQL, so the column value is checked exactly as stored.
            Assert.Equal(hotel, DataMapper.Scalar("select hotelcode from t_u_reserve where order_no = @n", new Dictionary<string, object> { { "@n", tag + "W" } }));
        }

        /// <summary>
        /// The history order is saved with no hotel code and comes back with the installation's
        /// hotel. An update that gives only Roomcharge leaves Roomno as it was. A delete whose
        /// example names no order is refused and removes nothing.
        /// </summary>
        [Fact]
        public void HistoryOrderIsSavedQueriedUpdatedAndDeleted()
        {
            var service = new UserService();
            Assert.True(service.SaveUHistoryOrder(new TUHistoryOrder { CheckInno = tag + "H", Name = "history guest", Roomno = "8102", Roomcharge = 99 }));

            // QueryUHistoryOrder returns rows keyed by column name, not typed objects.
            var row = service.QueryUHistoryOrder(new TUHistoryOrder { CheckInno = tag + "H" }).Single();
            Assert.Equal(hotel, row["hotelcode"]);
            Assert.Equal("history guest", row["name"]);

            Assert.True(service.UpdateUHistoryOrder(new TUHistoryOrder { CheckInno = tag + "H", Roomcharge = 120 }));
            TUHistoryOrder stored = DataMapper.Search(new TUHistoryOrder { CheckInno = tag + "H" }).Single();
            Assert.Equal(120m, stored.Roomcharge);
            Assert.Equal("8102", stored.Roomno);

            // an example naming no order deletes nothing
            Assert.False(service.DeleteUHistoryOrder(new TUHistoryOrder { Name = "history guest" }));
            Assert.Single(DataMapper.Search(new TUHistoryOrder { CheckInno = tag + "H" }));
            Assert.True(service.DeleteUHistoryOrder(new TUHistoryOrder { CheckInno = tag + "H" }));
            Assert.Empty(DataMapper.Search(new TUHistoryOrder { CheckInno = tag + "H" }));
        }

        /// <summary>The ZhongHui flash check-in of a booking (state 4, as the daily job sends it) marks the booking's rooms in-house (2).</summary>
        [Fact]
        public void FlashCheckInMarksTheBookedRoomsInHouse()
        {
            // A booking and its one room, both in state "0", so the change the call makes to the
            // room can be seen.
            DataMapper.Insert(new TUReserve { OrderNo = tag + "Z", Hotelcode = hotel, State = "0", ThirdOrderNo = tag + "3" });
            DataMapper.Insert(new TUReserveRoom { MainOrderNo = tag + "Z", OrderNo = tag + "Z1", Hotelcode = hotel, State = "0" });
            TUReserve reserve = DataMapper.Search(new TUReserve { OrderNo = tag + "Z" }).Single();
            List<TUReserveRoom> rooms = DataMapper.Search(new TUReserveRoom { MainOrderNo = tag + "Z" });

            // No ZhongHui channel is open here, so the call ends in the channel's refusal, after the states are written.
            Record.Exception(() => new UserService().ZhongHuiOrderFlashCheckin(new List<TUOrder>(), reserve, rooms, "4"));

            // The room state is written before the call fails, so it reads "2" even though the
            // call threw and Record.Exception absorbed the failure.
            Assert.Equal("2", DataMapper.Search(new TUReserveRoom { MainOrderNo = tag + "Z" }).Single().State);
        }

        /// <summary>A team saved (SaveUTeam) is stored; it is not deleted (DeleteUTeam) while it is in house, and is deleted once it has left.</summary>
        [Fact]
        public void TeamIsDeletedOnceItHasLeft()
        {
            // The team's only relation row is a main group row with InState "3", which is what
            // makes DeleteUTeam return ERROR2 below.
            DataMapper.Insert(new TUOrderRela { OrderNo = tag + "G1", RelaCode = tag + "G", Hotelcode = hotel, InState = "3", MainMark = "1", GroupMark = "2" });
            using (MELREVIO.Tests.ServerCall.Admin())
            {
                Assert.Equal(Constants.SUCCESS, new UserService().SaveUTeam(new TUTeam { RelaCode = tag + "G", TeamName = "team " + tag }));
                Assert.Equal(Constants.ERROR2, new UserService().DeleteUTeam(new TUTeam { RelaCode = tag + "G" }));
                // Moving the row to InState "4" with SQL is all that changes before the second
                // delete succeeds.
                DataMapper.Execute("update t_u_order_rela set in_state = '4' where order_no = @o", new Dictionary<string, object> { { "@o", tag + "G1" } });
                Assert.Equal(Constants.SUCCESS, new UserService().DeleteUTeam(new TUTeam { RelaCode = tag + "G" }));
            }
            // Checked outside the session, straight in the table.
            Assert.Empty(DataMapper.Search(new TUTeam { RelaCode = tag + "G" }));
        }

        /// <summary>An order without a due check-out time (a walk-in charge) is saved again (UpdateorAddUOrder with its id).</summary>
        [Fact]
        public void OrderWithoutADueCheckOutTimeIsSavedAgain()
        {
            // Inserted with no DueCheckOutTime, the case the update must accept.
            DataMapper.Insert(new TUOrder { OrderNo = tag + "T", Hotelcode = hotel, RoomNo = "8101" });
            int? id = DataMapper.Search(new TUOrder { OrderNo = tag + "T" }).Single().Id;
            using (MELREVIO.Tests.ServerCall.Admin())
            {
                // Passing the Id makes UpdateorAddUOrder update the existing row instead of adding
                // one; only Remark is given.
                Assert.Equal(Constants.SUCCESS, new UserService().UpdateorAddUOrder(new TUOrder { Id = id, OrderNo = tag + "T", Remark = "walk-in" }));
            }
            Assert.Equal("walk-in", DataMapper.Search(new TUOrder { OrderNo = tag + "T" }).Single().Remark);
        }

        /// <summary>
        /// The last stay's summary that the check-in window shows (SearchUHistoryOrderDic): an agency stay names its agency, and a
        /// unit stay whose unit is gone, or a stay whose room type is gone, leaves that name empty.
        /// </summary>
        [Fact]
        public void LastStaySummaryNamesItsAgencyAndLeavesGoneOnesEmpty()
        {
            // The agency stay's room type code tag+"GONE" matches no room type, and the unit
            // stay's account number matches no unit, so both names come back as empty strings
            // rather than missing keys.
            var service = new UserService();
            DataMapper.Insert(new TUMedi { MediCode = tag + "M", MediName = "agency " + tag, HotelCode = hotel });
            DataMapper.Insert(new TUHistoryOrder { CheckInno = tag + "M", Hotelcode = hotel, MarketType = "中介", MediCode = tag + "M", Roomtypecode = tag + "GONE" });
            DataMapper.Insert(new TUHistoryOrder { CheckInno = tag + "U", Hotelcode = hotel, MarketType = "单位", UnitAccNo = tag + "GONE" });

            using (MELREVIO.Tests.ServerCall.Admin())
            {
                Dictionary<string, string> agency = service.SearchUHistoryOrderDic(new TUHistoryOrder { CheckInno = tag + "M" });
                Assert.Equal("agency " + tag, agency["Name"]);
                Assert.Equal("", agency["RoomTypeTitle"]);
                Assert.Equal("", service.SearchUHistoryOrderDic(new TUHistoryOrder { CheckInno = tag + "U" })["Name"]);
            }
        }

        /// <summary>
        /// 23 past orders in one room, and 23 cancelled bookings of one room each by one booker: the past-order picker (AllOrderInfoVm with the
        /// room typed in), the booking list's advanced search by booker (DestineOrderManagementVM) and the booked rooms' list by booker
        /// (DestineRoomVM) give all 23 as their page's total, and page 2 holds the rows after the first 20.
        /// </summary>
        [Fact]
        public void PagedOrderAndBookingListsGiveTheirTotalAndTheirSecondPage()
        {
            // Each index i yields keys tag+"0" through tag+"22". Every history order has the tag
            // as its room number and every booking has it as its booker's name, so a single search
            // value matches all 23.
            for (int i = 0; i < 23; i++)
            {
                DataMapper.Insert(new TUOrderRela { OrderNo = tag + i, RelaCode = tag + "R" + i, Hotelcode = hotel, InState = "4" });
                DataMapper.Insert(new TUHistoryOrder { CheckInno = tag + i, Roomno = tag, Hotelcode = hotel, Name = "guest " + i });
                DataMapper.Insert(new TUReserve { OrderNo = tag + i, Name = tag, Hotelcode = hotel, State = "1", InTime = DateTime.Today.AddHours(14), OutTime = DateTime.Today.AddDays(1) });
                DataMapper.Insert(new TUReserveRoom { MainOrderNo = tag + i, OrderNo = tag + i, Hotelcode = hotel, State = "1", RoomtypeCode = tag, Amount = 1 });
            }
            using (MELREVIO.Tests.ServerCall.Admin())
            {
                var service = new UserService();
                List<Hashtable> rooms;
                // InState1 "4" matches the InState "4" the relation rows were given.
                AssertPageTwo(page => service.SearchAllOrderPage(new TUOrder { RoomNo = tag, InState1 = "4" }, page).List, "order_no");
                // The span from today to 15 days ahead covers each booking's arrival at 14:00
                // today.
                AssertPageTwo(page => service.QueryUReservePage(new TUReserve { InTime = DateTime.Today, InTime1 = DateTime.Today.AddDays(15), Name = tag }, page, out rooms).List, "order_no");
                // Booked-room rows carry main_order_no, so rows are compared by that column.
                AssertPageTwo(page => service.SelectDestineRoomInfo(new Hashtable { { "InTime1", DateTime.Today }, { "InTime2", DateTime.Today.AddDays(1) }, { "Name", tag } }, page).List, "main_order_no");
            }
        }

        /// <summary>
        /// Calls read once with a null page and once with page 2 of size 20. The paged read writes
        /// the total into the PageUtil it is given. With 23 rows, page 2 must equal the unpaged
        /// list with its first 20 rows skipped, i.e. the last 3; this holds only if both reads
        /// return rows in the same order.
        /// </summary>
        private static void AssertPageTwo(Func<PageUtil, IList<Hashtable>> read, string key)
        {
            // A null page returns the whole list, which is also the source of the expected rows.
            var all = read(null).Select(r => r[key]).ToList();
            var page = new PageUtil { PageIndex = 2, Pagesize = 20 };
            var rows = read(page).Select(r => r[key]).ToList();
            Assert.Equal(23, all.Count);
            Assert.Equal(23, page.TotalCount);
            Assert.Equal(all.Skip(20), rows);
        }

        /// <summary>
        /// 换单 of a past order (AddChangeOrderVm, type 3): the order picker AllOrderInfo("4"), its room typed in and searched, lists a stay
        /// checked out today with its guest; picked, its charges are loaded by its order number.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void PastOrderPickerListsAStayCheckedOutTodayAndLoadsItsCharges()
        {
            // The client fixture creates a stay that was checked out today and returns its order
            // number, room number and guest name.
            var stay = new MELREVIO.Client.Tests.ClientReceptionStayTests().CheckedOut();

            // "4" is the picker's mode argument; the search runs on the room number typed in.
            var picker = new Reception.ViewModel.AllOrderInfoVm("4") { SearchText = stay._room_no };
            picker.SearchCommand.Execute(null);
            // Assert.Single checks that exactly one order matches and returns it as the picked
            // item.
            picker.SelectedOrderItem = Assert.Single(picker.OrderList);

            Assert.Equal(stay._order_no, picker.SelectedOrderItem.tUOrder._order_no);
            Assert.Equal(stay._room_no, picker.SelectedOrderItem.tUOrder._room_no);
            Assert.Equal(stay.Name, picker.SelectedOrderItem.Name);
            // Charges are loaded through the client connection by the picked order's number, the
            // same way the picker's caller loads them.
            var charges = global::Model.ServiceConnect.HotelConnect.SearchHAccountsByNo(new global::Model.HotelService.THAccounts { _no = picker.SelectedOrderItem.tUOrder._order_no });
            Assert.Contains(charges, a => a._business_type == "YW-SR-FF-QRZ" && a._money == 268m);
        }

        [Fact]
        public void CheckInDetailsAreThoseOfTheStayKindInTheSpan()
        {
            var service = new UserService();
            // A fixed past day at 10:00, so the one-day span holds only the orders seeded here.
            DateTime day = new DateTime(2001, 2, 3, 10, 0, 0);
            CheckedOutOrder("C", "2", day);
            CheckedOutOrder("D", "1", day);
            CheckedOutOrder("E", "2", day.AddDays(3));
            service.SaveFCheckOutUOrderRela(DataMapper.Search(new TUOrderRela { OrderNo = tag + "C" }).Single());

            // The span runs from that day's midnight to the next midnight; rows are keyed by
            // column name.
            var rows = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.GetCheckInDetailByStandCode(day.Date, day.Date.AddDays(1), "2", hotel);

            Assert.Equal(new[] { tag + "C" }, rows.Select(r => (string)r["order_no"]).ToArray());
            // The row also carries the relation code, tag+"RC".
            Assert.Equal(tag + "RC", rows[0]["relacode"]);
            // The service wrapper returns the same single row.
            Assert.Single(service.GetCheckInDetailByStandCode(day.Date, day.Date.AddDays(1), "2", hotel));
        }

        /// <summary>
        /// A walk-in check-in of two rooms (UserService.SaveCheckInNew, and the partner check-in SaveCheckInNew_Third) whose
        /// second room is under repair is refused, and the first room is left as it was: vacant, with no order.
        /// </summary>
        [Fact]
        public void CheckInOfTwoRoomsRefusedForTheSecondLeavesTheFirstVacant()
        {
            // Sets up a tagged room type and two rooms: room 1 in state VC and room 2 in state OO.
            // Both check-ins must be refused because of room 2, and room 1 must be left as it was.
            using (MELREVIO.Tests.ServerCall.Admin())
            {
                var rooms = new MELREVIO.Server.Service.Room.Impl.RoomService();
                Assert.Equal(Constants.SUCCESS, rooms.UpdateorAddRRoomType(new MELREVIO.Server.Models.Room.TRRoomType { RoomTypeCode = tag + "T", RoomTypeTitle = "房型" + tag }));
                // Each entry splits into a room-number suffix and a state code, e.g. "2|OO"
                // becomes {"2", "OO"}.
                foreach (var room in new[] { "1|VC", "2|OO" }.Select(r => r.Split('|')))
                {
                    Assert.Equal(Constants.SUCCESS, rooms.UpdateorAddRRoom(new MELREVIO.Server.Models.Room.TRRoom { RoomNo = tag + room[0], RoomCode = tag + room[0], RoomTypeCode = tag + "T", Publish = 1, RoomStateCode = room[1] }));
                }
                // A factory, so each check-in call gets newly built guests, orders and rooms
                // instead of objects the previous call already handled.
                Func<List<TUCheckIn>> checkIns = () => new[] { "1", "2" }.Select(n => new TUCheckIn
                {
                    TuGest = new TUGuest { Name = "guest " + n, CertNo = tag + n, CertType = "0", Sex = 1 },
                    TuOrder = new TUOrder { StandardType = 1, Standard = "HSTAND150117000001", Price = 180, Days = 1, DueCheckOutTime = DateTime.Today.AddDays(1).AddHours(12), MarketType = "1", Channel = "1" },
                    TrRoom = rooms.SearchRRoom(new MELREVIO.Server.Models.Room.TRRoom { RoomCode = tag + n }).Single()
                }).ToList();

                // Runs the plain check-in and the partner check-in in turn, and applies the same
                // three checks to each response.
                foreach (var response in new Func<MELREVIO.Server.Models.Response.CheckInResponse>[]
                {
                    () => new UserService().SaveCheckInNew(CheckIntype.COMMON, null, null, new List<TUReserveRoom>(), checkIns()),
                    () => new UserService().SaveCheckInNew_Third(CheckIntype.COMMON, null, null, new List<TUReserveRoom>(), checkIns(), hotel)
                }.Select(checkIn => checkIn()))
                {
                    Assert.False(response.IsSuccess);
                    // No order exists for room 1, searched by its tagged room code, which is also
                    // how Dispose would find any such order.
                    Assert.Empty(BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { RoomCode = tag + "1", Hotelcode = hotel }));
                    Assert.Equal("VC", rooms.SearchRRoom(new MELREVIO.Server.Models.Room.TRRoom { RoomCode = tag + "1" }).Single().RoomStateCode);
                }
            }
        }
    }
}
