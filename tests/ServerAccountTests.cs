/*
 * Exercises hotel account postings through HotelService against MariaDB. Each test posts charges
 * and payments under codes drawn per test instance, then reads them back through searches, pages,
 * the balance, the shift report or the business-report jobs. Most tests run inside
 * ServerCall.Admin(), where a posting saved with a null hotel code ends up under ServerCall.Hotel.
 * Some tests insert rows straight through DataMapper to set fields the service would fill. xUnit
 * builds a new instance for each test and calls Dispose after it, so the deletes there, keyed by
 * those codes, clear what the tests wrote.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Common;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Service.BusinessReport.Impl;
using MELREVIO.Server.Service.Hotel.Impl;
using Xunit;

namespace MELREVIO.Tests
{
    using THHotel = MELREVIO.Server.Models.Hotel.THHotel;
    using THUser = MELREVIO.Server.Models.Hotel.THUser;

    /// <summary>Account postings, shift hand-over and account queries, called on HotelService against MariaDB.</summary>
    public class ServerAccountTests : IDisposable
    {
        /// <summary>
        /// Order number used as the account no, and in one test as the shift number; it is drawn
        /// anew for each test, since xUnit builds one instance per test.
        /// </summary>
        private readonly string order = ServerCall.NewCode("ACC");
        /// <summary>
        /// Hotel code for rows that the tests insert with an explicit hotel; most deletes below key
        /// on it.
        /// </summary>
        private readonly string hotel = ServerCall.NewCode("TSH");

        public void Dispose()
        {
            // Postings saved with a null hotel code land under the session hotel, so they are
            // reached by no = order rather than by hotel_code.
            ServerCall.Sql("delete from t_h_accounts where no = @p0 or hotel_code = @p1", order, hotel);
            ServerCall.Sql("delete from t_h_shift where hotelcode = @p0", hotel);
            ServerCall.Sql("delete from t_h_hotel where hotel_code = @p0", hotel);
            ServerCall.Sql("delete from t_h_business where hotel_code = @p0", hotel);
            ServerCall.Sql("delete from t_u_order where hotelcode = @p0", hotel);
            // The invoiced-order test files its relation under ServerCall.Hotel, so order_no is
            // needed here besides hotelcode.
            ServerCall.Sql("delete from t_u_order_rela where order_no = @p0 or hotelcode = @p1", order, hotel);
            // The guest-name order test saves postings numbered order+A, +B and +C under the
            // session hotel, with order as their shift, so only class_no reaches them.
            ServerCall.Sql("delete from t_h_accounts where class_no = @p0", order);
        }

        /// <summary>
        /// Builds one posting stamped now and created by admin; a null hotelCode leaves the hotel
        /// to the service, which fills it from the session, as the searches below assert.
        /// </summary>
        private static THAccounts Entry(string hotelCode, string no, string shift, string type, decimal money)
        {
            return new THAccounts { HotelCode = hotelCode, No = no, ClassNo = shift, BusinessType = type, Money = money, ConsumeTime = DateTime.Now, Creater = "admin" };
        }

        /// <summary>
        /// Posts one charge and one payment to an order, then reads them through the search, the
        /// raw query and the balance.
        /// </summary>
        [Fact]
        public void PostedChargeAndPaymentMakeTheOrdersBalance()
        {
            using (ServerCall.Admin())
            {
                HotelService service = new HotelService();
                // Same order, two types: 200 of the first type and 150 of the second.
                Assert.True(service.SaveHAccounts(Entry(null, order, "BC0", "YW-SR-FF-QRZ", 200m)));
                Assert.True(service.SaveHAccounts(Entry(null, order, "BC0", "YW-JS-YJ-XJ", 150m)));

                List<THAccounts> entries = service.SearchHAccounts(new THAccounts { No = order });
                Assert.Equal(2, entries.Count);
                // Although both were saved with a null hotel code, each carries ServerCall.Hotel.
                Assert.All(entries, e => Assert.Equal(ServerCall.Hotel, e.HotelCode));

                IList<Hashtable> rows = service.QueryHAccounts(new THAccounts { No = order });
                Assert.Equal(2, rows.Count);
                // QueryHAccounts returns raw rows joined with the creator's user name, so admin's
                // entry shows 管理员 rather than the login.
                Assert.Contains(rows, r => (string)r["business_type"] == "YW-JS-YJ-XJ" && (string)r["username"] == "管理员");

                // Besides listing both rows, the balance sums by type: the 200 of the first type
                // lands in Ff and the 150 of the second in Xj.
                Balance<Hashtable> balance = service.SearchHAccountsAndBalance(new THAccounts { No = order });
                Assert.Equal(2, balance.List.Count);
                Assert.Equal(200m, balance.TuOrderAcc.Ff);
                Assert.Equal(150m, balance.TuOrderAcc.Xj);
            }
        }

        /// <summary>Accounts by order, one page: an invoiced order alone in its group is listed.</summary>
        [Fact]
        public void InvoicedOrderAloneInItsGroupIsListedByOrder()
        {
            // Relation inserted directly under the session hotel, with InState 3 and InvoicState
            // 2, so the admin-session query below can list the order.
            DataMapper.Insert(new MELREVIO.Server.Models.User.TUOrderRela { OrderNo = order, RelaCode = order + "R", Hotelcode = ServerCall.Hotel, InState = "3", InvoicState = "2" });
            using (ServerCall.Admin())
            {
                HotelService service = new HotelService();
                Assert.True(service.SaveHAccounts(Entry(null, order, "BC0", "YW-SR-FF-QRZ", 200m)));
                // Page 1 of size 10; the one listed group is keyed by the order number.
                Page<Hashtable> page = service.QueryHAccountsByOrderPage(new THAccounts { No = order }, new PageUtil { PageIndex = 1, Pagesize = 10 });
                Assert.Equal(order, Assert.Single(page.List)["no"]);
            }
        }

        /// <summary>
        /// Accounts by guest name, page by page: the page holds the named guest's entries, and the total counts only them,
        /// though other guests' entries come first.
        /// </summary>
        [Fact]
        public void AccountsFoundByGuestNameArePagedOverTheirOwnEntries()
        {
            // A second order whose entries are inserted first, so a paging that ignored the name
            // filter would fill page 1 with them.
            string other = order + "B";
            // Names carry the hotel code, so rows left by other runs cannot match the name filter.
            DataMapper.Insert(new MELREVIO.Server.Models.User.TUOrder { OrderNo = other, Name = "李四" + hotel, Hotelcode = hotel });
            DataMapper.Insert(new MELREVIO.Server.Models.User.TUOrder { OrderNo = order, Name = "张三" + hotel, Hotelcode = hotel });
            // Three entries for the other order, then two for the named one: five in all, two of
            // them matching.
            foreach (string no in new[] { other, other, other, order, order })
            {
                DataMapper.Insert(Entry(hotel, no, "BC0", "YW-SR-FF-QRZ", 100m));
            }
            using (ServerCall.Admin())
            {
                PageUtil pageUtil = new PageUtil { PageIndex = 1, Pagesize = 2 };
                // Page 1 of size 2, filtered by hotel and guest name. TotalCount must be 2,
                // counting only the matching entries and not all 5.
                Page<Hashtable> page = new HotelService().QueryHAccountsPage(new THAccounts { HotelCode = hotel, Name = "张三" + hotel }, pageUtil);
                Assert.Equal(2, page.List.Count);
                Assert.All(page.List, row => Assert.Equal(order, row["no"]));
                Assert.Equal(2, page.pageUtil.TotalCount);
            }
        }

        /// <summary>
        /// Accounts by order searched by guest name, page by page: the page holds the named guest's order, and the total
        /// counts only it, though other guests' orders come first.
        /// </summary>
        [Fact]
        public void OrdersFoundByGuestNameArePagedOverTheirOwnOrders()
        {
            // Three orders, only the C one named 张三, each with a relation row in InState 3 under
            // the test hotel.
            foreach (string no in new[] { order + "A", order + "B", order + "C" })
            {
                DataMapper.Insert(new MELREVIO.Server.Models.User.TUOrder { OrderNo = no, Name = (no == order + "C" ? "张三" : "李四") + hotel, Hotelcode = hotel });
                DataMapper.Insert(new MELREVIO.Server.Models.User.TUOrderRela { OrderNo = no, RelaCode = no, Hotelcode = hotel, InState = "3" });
            }
            using (ServerCall.Admin())
            {
                HotelService service = new HotelService();
                foreach (string no in new[] { order + "A", order + "B", order + "C" })
                {
                    // Each posting takes order as its shift (ClassNo), which lets the query below
                    // narrow to these three by class alone.
                    Assert.True(service.SaveHAccounts(Entry(null, no, order, "YW-SR-FF-QRZ", 100m)));
                }
                PageUtil pageUtil = new PageUtil { PageIndex = 1, Pagesize = 2 };
                // With page size 2, A and B would fill the page if the name were applied after
                // paging. Only C must come back, with a total of 1.
                Page<Hashtable> page = service.QueryHAccountsByOrderPage(new THAccounts { ClassNo = order, Name = "张三" + hotel }, pageUtil);
                Assert.Equal(order + "C", Assert.Single(page.List)["no"]);
                Assert.Equal(1, page.pageUtil.TotalCount);
            }
        }

        /// <summary>
        /// Hands over an open shift. The preview and the closed shift count only that shift's
        /// postings, and a new open shift follows.
        /// </summary>
        [Fact]
        public void ShiftHandOverClosesTheShiftWithItsFiguresAndOpensTheNext()
        {
            using (ServerCall.Admin())
            {
                HotelService service = new HotelService();
                string shift = ServerCall.NewCode("BC");
                DataMapper.Insert(new THHotel { HotelCode = hotel, Name = "shift test" });
                // Open shift (Whether 0) begun eight hours ago, with 50 cash carried in.
                DataMapper.Insert(new THShift { No = shift, Hotelcode = hotel, Whether = 0, Starttime = DateTime.Now.AddHours(-8), YOnshiftCash = 50, YOnshiftBank = 0, SOnshiftCash = 50, SOnshiftBank = 0 });
                Assert.True(service.SaveHAccounts(Entry(hotel, order, shift, "YW-SR-FF-QRZ", 200m)));
                Assert.True(service.SaveHAccounts(Entry(hotel, order, shift, "YW-JS-SK-XJ", 200m)));
                // 999 on another shift must stay out of every figure below.
                Assert.True(service.SaveHAccounts(Entry(hotel, order, "other", "YW-JS-SK-XJ", 999m)));

                // Preview before closing: the 200 charge shows in AccFull and the 200 payment in
                // AccCashColl.
                THShift preview = service.SearchHShiftReport(new THAccounts { HotelCode = hotel, ClassNo = shift });
                Assert.Equal(200m, preview.AccFull);
                Assert.Equal(200m, preview.AccCashColl);

                // Closes this shift and opens the next, answering Constants.SUCCESS.
                Assert.Equal(Constants.SUCCESS, service.SaveHShiftReport(new THAccounts { HotelCode = hotel, ClassNo = shift }));

                THShift closed = service.SearchHShiftObject(new THShift { Hotelcode = hotel, No = shift });
                Assert.Equal(1, closed.Whether);
                Assert.NotNull(closed.Endtime);
                Assert.Equal(200m, closed.AccFull);
                Assert.Equal(200m, closed.AccCashColl);
                // The closed record keeps the preview's figures, and YShiftCash holds 200.
                Assert.Equal(200m, closed.YShiftCash);

                // The one open shift after hand-over is a new record rather than the closed one,
                // and it carries 50 in YOnshiftCash.
                THShift next = service.SearchHShiftObject(new THShift { Hotelcode = hotel, Whether = 0 });
                Assert.NotEqual(shift, next.No);
                Assert.Equal(50m, next.YOnshiftCash);
            }
        }

        /// <summary>
        /// The day's check-in analysis by guest source (营业日报 job, MakeAnalysisReportEachData) puts a member stay's room fee in the
        /// member (会员) row and a walk-in stay's in the walk-in (散客) row.
        /// </summary>
        [Fact]
        public void GuestSourceAnalysisPutsMemberAndWalkInFeesInTheirOwnRows()
        {
            // Yesterday, so the whole reporting window lies in the past.
            DateTime day = DateTime.Today.AddDays(-1);
            DataMapper.Insert(new THHotel { HotelCode = hotel, Name = "analysis test" });
            // One stay with RZSCFL4 and a fee of 300 and one with RZSCFL1 and 200; each gets an
            // order of that market type, a relation row and a room-fee posting.
            foreach (var stay in new[] { new { No = order + "M", Source = Constants.RZSCFL4, Fee = 300m }, new { No = order + "W", Source = Constants.RZSCFL1, Fee = 200m } })
            {
                DataMapper.Insert(new MELREVIO.Server.Models.User.TUOrder { OrderNo = stay.No, Hotelcode = hotel, MarketType = stay.Source });
                DataMapper.Insert(new MELREVIO.Server.Models.User.TUOrderRela { OrderNo = stay.No, RelaCode = stay.No, Hotelcode = hotel, InState = "3" });
                THAccounts entry = Entry(hotel, stay.No, "BC0", "YW-SR-FF-QRZ", stay.Fee);
                // 10:00 of that day lies inside the window from 06:00 to 06:00 the next day that
                // the job is given below.
                entry.ConsumeTime = day.AddHours(10);
                entry.RoomNightNo = 1;
                DataMapper.Insert(entry);
            }
            try
            {
                // Run directly, outside any session, over the business day from 06:00 to 06:00
                // next day.
                new GenerateBusinessReptSer().MakeAnalysisReportEachData(day.AddHours(6), day.AddDays(1).AddHours(6), hotel);
                List<THCheckinAnalysisByGuest> rows = MELREVIO.Server.BusinessDataAccessFacade.BusinessFacade.HCheckinAnalysisByGuestBusiness
                    .SearchHCheckinAnalysisByGuest(new THCheckinAnalysisByGuest { HotelCode = hotel, BusinessDate = day });
                // Single throws unless exactly one row per source exists, so duplicated rows fail
                // as well.
                Assert.Equal(300m, rows.Single(r => r.GuestSource == "会员").DayRevenues);
                Assert.Equal(200m, rows.Single(r => r.GuestSource == "散客").DayRevenues);
            }
            finally
            {
                // The analysis rows are not covered by Dispose, so they are cleared here even when
                // an assert fails.
                ServerCall.Sql("delete from t_u_order where hotelcode = @p0", hotel);
                ServerCall.Sql("delete from t_u_order_rela where hotelcode = @p0", hotel);
                ServerCall.Sql("delete from t_h_checkin_analysis_by_guest where hotel_code = @p0", hotel);
            }
        }

        /// <summary>
        /// Two charges and a payment dated yesterday, and one charge dated now. The day's report,
        /// built twice, must hold one row with the 250 of yesterday's charges.
        /// </summary>
        [Fact]
        public void DailyBusinessReportSumsTheDaysPostingsAndIsRebuiltOnRerun()
        {
            using (ServerCall.Admin())
            {
                HotelService service = new HotelService();
                DateTime day = DateTime.Today.AddDays(-1);
                DataMapper.Insert(new THHotel { HotelCode = hotel, Name = "report test" });
                foreach (THAccounts entry in new[] { Entry(hotel, order, "BC0", "YW-SR-FF-QRZ", 200m), Entry(hotel, order, "BC0", "YW-SR-FF-QRZ", 50m), Entry(hotel, order, "BC0", "YW-JS-SK-XJ", 250m) })
                {
                    // Moved to 10:00 yesterday before saving, so the day's report takes them.
                    entry.ConsumeTime = day.AddHours(10);
                    Assert.True(service.SaveHAccounts(entry));
                }
                // Dated now, after the window from yesterday 00:00 to today 00:00, so its 999 must
                // not be summed.
                Assert.True(service.SaveHAccounts(Entry(hotel, order, "BC0", "YW-SR-FF-QRZ", 999m)));

                GenerateBusinessReptSer report = new GenerateBusinessReptSer();
                report.ProcessData(day, day.AddDays(1), hotel);
                // A second run over the same day must rebuild the report: one row with 250, not
                // two rows or 500.
                report.ProcessData(day, day.AddDays(1), hotel);

                // Single fails if the rerun added a second row.
                THBusiness business = service.SearchHBusiness(new THBusiness { HotelCode = hotel }).Single();
                Assert.Equal(day, business.BusinessDate);
                Assert.Equal(250m, business.FullRoomFee);
            }
        }
    }
}
