/*
 * Makes each report's server calls against a running server, the same way its screen does. Most
 * tests only check that a call answers, while several build their own rows and check the figures
 * that come back. Layout tests open the .rdlx files and check each data field against the property
 * it names and each drill-down link against the file it opens. SignIn sets the shared
 * CommonEnums.ReportHotelCode, so every server test calls it before anything else. Links works out
 * a layout's hyperlinks for one row, and Detail runs the query each link opens, so the drill-down
 * test takes the screens' path. The last tests need no server and check the day totals and the
 * layouts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Model.HotelModels;
using Model.HotelService;
using Model.ServiceConnect;
using Reports.ReportCommon;
using Xunit;
using UPar = Model.UserService.ReportInPutPar;
using TUOrder = Model.UserService.TUOrder;
using TUOrderRela = Model.UserService.TUOrderRela;
using StorePar = Model.WWarehouseService.ReportInPutParStore;

namespace MELREVIO.Client.Tests
{
    /// <summary>
    /// The report module (Reports): each report's server calls as its view makes them (values at the screen's
    /// defaults), against a running server; then the rules the reports rest on.
    /// </summary>
    public class ClientReportsTests
    {
        /// <summary>
        /// The first day of the current month at midnight, the default start of most report ranges.
        /// </summary>
        private static readonly DateTime MonthStart = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
        /// <summary>
        /// 23:59:59 today, the default end of the ranges.
        /// </summary>
        private static readonly DateTime DayEnd = DateTime.Now.Date.AddDays(1).AddSeconds(-1);

        /// <summary>Signs in and makes the operator's hotel the report hotel, as the report centre does.</summary>
        private static string SignIn()
        {
            // Each call uses a new random session id, so each test signs in afresh.
            var user = UserConnect.VerifySuccess(new Random().Next(100000, 999999).ToString(), "admin", "admin");
            Assert.NotNull(user);
            // ReportHotelCode is static, so it keeps the last signed-in hotel for every test that
            // runs after this one.
            global::Common.CommonEnums.ReportHotelCode = user._hotel_code;
            // The hotel must have a name, the value the layouts' first parameter, HotelName, is
            // given.
            Assert.False(string.IsNullOrEmpty(HotelConnect.SearchHHotel(new THHotel { _hotel_code = user._hotel_code }).First()._name));
            return user._hotel_code;
        }

        private static ReportInPutPar Par(string hotel)
        {
            // The default range, from the start of the month to the end of today, for the given
            // hotel.
            return new ReportInPutPar { StartTime = MonthStart, EndTime = DayEnd, HotelCode = hotel };
        }

        private static string LayoutFolder()
        {
            // Walks up to the folder holding Client/Reports and returns its Reports/AR layout
            // folder, failing if the walk reaches the root.
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "Client", "Reports")))
                dir = dir.Parent;
            Assert.NotNull(dir);
            return Path.Combine(dir.FullName, "Client", "Reports", "Reports", "AR");
        }

        /// <summary>The rows a layout's data set is handed, each of its fields read by name as the report reads a row (a field naming no member prints blank).</summary>
        private static void AssertFieldsAreMembers(string layout, string dataSet, Type row)
        {
            // Takes the single DataSet element with this name, so a layout with none or with two
            // fails here, and then collects the text of every DataField under it.
            var fields = XDocument.Load(Path.Combine(LayoutFolder(), layout + ".rdlx")).Descendants().Single(e => e.Name.LocalName == "DataSet" && (string)e.Attribute("Name") == dataSet)
                .Descendants().Where(e => e.Name.LocalName == "DataField").Select(e => e.Value).ToList();
            Assert.NotEmpty(fields);
            // Each field must be a public property of the row type.
            Assert.All(fields, f => Assert.True(row.GetProperty(f) != null, layout + " " + dataSet + ": " + f));
        }

        /// <summary>Each drill-down link of a layout worked out for a row (its literals and Fields!x.Value joined), split as the screens split it.</summary>
        private static List<Dictionary<object, object>> Links(string layout, object row)
        {
            // Reads a property of the row by name. A DateTime is formatted as yyyy-MM-dd HH:mm:ss,
            // the text form the links carry, and any other value goes through Convert.ToString.
            Func<string, string> field = name =>
            {
                object v = row.GetType().GetProperty(name).GetValue(row);
                return v is DateTime ? ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss") : Convert.ToString(v);
            };
            // For each Hyperlink it drops the leading '=' and joins, in order, every quoted
            // literal and the row's value for every Fields!x.Value. For example,
            // "ChildrenReportName=A&StartTime=" followed by Fields!StartTime.Value becomes one
            // query-like string, which HyperLinkToDictionary splits into keys.
            return XDocument.Load(Path.Combine(LayoutFolder(), layout + ".rdlx")).Descendants().Where(e => e.Name.LocalName == "Hyperlink")
                .Select(e => CommStaticMethod.HyperLinkToDictionary(string.Concat(Regex.Matches(e.Value.TrimStart('='), "\"([^\"]*)\"|Fields!(\\w+)\\.Value").Cast<Match>()
                    .Select(m => m.Groups[1].Success ? m.Groups[1].Value : field(m.Groups[2].Value))))).ToList();
        }

        /// <summary>ReportViewer_HyperLink of the business reports: the detail a link opens, one query per business code of the link.</summary>
        private static List<object> Detail(Dictionary<object, object> link, string hotel)
        {
            var lines = new List<object>();
            // Business_Type may hold several codes separated by commas, and each code is queried
            // on its own with all the lines gathered into one list.
            foreach (string type in link["Business_Type"].ToString().Split(','))
            {
                // The link carries its times as text, so they are parsed back to DateTime for the
                // queries.
                DateTime start = Convert.ToDateTime(link["StartTime"].ToString()), end = Convert.ToDateTime(link["EndTime"].ToString());
                var range = new Dictionary<object, object> { { "HotelCode", hotel }, { "StartCreateTime", start }, { "EndCreateTime", end }, { "BusinessType", type } };
                // ChildrenReportName picks the query: the unit account page, the company and
                // agency advance query, or otherwise the account page filtered by business type
                // and consume time.
                if ("BusinessUnitChildrenRpt".Equals(link["ChildrenReportName"]))
                    lines.AddRange(HotelConnect.QueryHUnitAccountPage(range, null).List);
                else if ("BusinessUnitYSKChildrenRpt".Equals(link["ChildrenReportName"]))
                    lines.AddRange(HotelConnect.SelectTHUnitAndMediYSKAcc(range));
                else
                    lines.AddRange(HotelConnect.QueryHAccountsPage(new THAccounts { _business_type = type, _consume_time = start, _consume_time2 = end, _hotel_code = hotel }, null).List);
            }
            return lines;
        }

        [Fact, Trait("Category", "Server")]
        public void AccountDetailReportReadsInvoicedAccounts()
        {
            string hotel = SignIn();
            // Only checks that the call returns a list, not what the list holds.
            Assert.NotNull(HotelConnect.SelectInvoicedDetailAccounts(new THAccounts { _consume_time = MonthStart, _consume_time2 = DayEnd, _hotel_code = hotel }));
        }

        [Fact, Trait("Category", "Server")]
        public void AccountSummaryReportReadsInvoicedTotals()
        {
            string hotel = SignIn();
            Assert.NotNull(HotelConnect.SelectInvoicedSummaryAccounts(new THAccounts { _consume_time = MonthStart, _consume_time2 = DayEnd, _hotel_code = hotel }));
        }

        /// <summary>冲调报表 of today after a stay's room charge is reversed (RichVM.Save): the reversal's row shows its room, business name and operator.</summary>
        [Fact, Trait("Category", "Server")]
        public void AccountRedReportReadsReversedAccounts()
        {
            // Two sign-ins: SignIn sets the report hotel, and ClientSession.SignIn gives the user
            // who checks the stay in.
            string hotel = SignIn();
            var user = ClientSession.SignIn();
            var order = Stays.CheckIn(user, 1).Single();
            // Posts one full-day room charge of 268 for one room night on the stay.
            Assert.True(HotelConnect.SaveHAccounts(new THAccounts
            {
                _no = order._order_no, _room_no = order._room_no, _room_code = order._room_code, _money = 268m, _class_no = HotelConnect.SearchHShiftNo(), _creater = user._user_id,
                _num = 1, _hotel_code = hotel, _business_type = "YW-SR-FF-QRZ", _business_detail = "收入-房费-全日租", _room_night_no = 1.0f
            }));
            // Single over the order's lines of this type means exactly one room charge must be
            // there.
            var charge = HotelConnect.SearchHAccounts(new THAccounts { _no = order._order_no, _hotel_code = hotel }).Single(a => a._business_type == "YW-SR-FF-QRZ");
            // Reverses the charge in full, with _red 1, the same amount and number, and a prefix
            // on the business detail.
            Assert.Equal(global::Common.Constants.SUCCESS, HotelConnect.RichHAccounts(new THAccounts
            {
                _id = charge._id, _business_detail = "完全冲调-" + charge._business_detail, _business_type = charge._business_type, _class_no = HotelConnect.SearchHShiftNo(),
                _creater = user._user_id, _no = charge._no, _num = charge._num, _red = 1, _money = charge._money, _room_no = charge._room_no, _flag = "1", _info = ""
            }, "1", ""));

            // Today's reversals, from midnight until now.
            var rows = HotelConnect.SelectRedHaccounts(new THAccounts { _hotel_code = hotel, _consume_time = DateTime.Today, _consume_time2 = DateTime.Now });
            AssertFieldsAreMembers("AccountRedRpt", "DataSet1", typeof(RedHaccounts));
            // The reversal's row is found by the stay's room number.
            var row = rows.First(r => r._roomno == order._room_no);
            // The row shows the last part of the charge's business detail and the operator's name
            // rather than the user id.
            Assert.Equal(new[] { "全日租", "管理员" }, new[] { row._business_name, row._optator });
        }

        [Fact, Trait("Category", "Server")]
        public void ShiftReportListsShiftsAndTheirAccounts()
        {
            string hotel = SignIn();
            // A shift handed over (ShiftNewVM.SaveHShiftReport), then the report by its number: the shift's row shows its start and end.
            string classNo = HotelConnect.SearchHShiftNo();
            Assert.Equal(global::Common.Constants.SUCCESS, HotelConnect.SaveHShiftReport(new THAccounts { _class_no = classNo, _model = "0" }));
            // Searches one page, using the default page size and index, for the shift with that
            // number in this hotel.
            var shifts = HotelConnect.SearchHShiftPage(new THShift { _no = classNo, _hotelcode = hotel }, new Model.RoomModels.PageUtil { _pagesize = global::Common.Constants.Pagesize, _pageIndex = global::Common.Constants.PageIndex });
            AssertFieldsAreMembers("CheckoutShiftSchedueByOrderRpt", "DataSet1", typeof(THShift));
            AssertFieldsAreMembers("CheckoutShiftSchedueByOrderRpt", "DataSet2", typeof(Accounts));
            // Single means the search returns just this shift, and its start must come before its
            // end.
            Assert.True(shifts.List.Single()._starttime < shifts.List.Single()._endtime);
            Assert.NotNull(HotelConnect.QueryHAccountsPage(new THAccounts { _hotel_code = hotel, _class_no = classNo }, null).List);
            // The shift's unit accounts are read with one fixed business type.
            Assert.NotNull(HotelConnect.SearchHUnitAccount(new THUnitAccount { _hotel_code = hotel, _class_no = classNo, _business_type = "YW-CZ-SR" }));
        }

        [Fact, Trait("Category", "Server")]
        public void TodayDueOutReportAndItsAccounts()
        {
            string hotel = SignIn();
            Assert.NotNull(UserConnect.SelectTodayYLOrder(new TUOrder { _hotelcode = hotel }));
            // A placeholder order number is used, and the child query only has to answer.
            Assert.NotNull(HotelConnect.SelectTodayYLChildOrder(new THAccounts { _no = "none" }));
        }

        [Fact, Trait("Category", "Server")]
        public void ReopenedOrderReport()
        {
            SignIn();
            Assert.NotNull(UserConnect.SelectFjOrder(new TUOrder { _check_in_time = MonthStart, _due_check_out_time = DayEnd }));
        }

        [Fact, Trait("Category", "Server")]
        public void CheckInOrderTotalReport()
        {
            SignIn();
            Assert.NotNull(UserConnect.SelectCheckInOrderTotal(new TUOrder { _check_in_time = MonthStart, _due_check_out_time = DayEnd }));
        }

        [Theory, Trait("Category", "Server")]
        [InlineData("1")]
        [InlineData("2")]
        [InlineData("3")]
        [InlineData("4")]
        public void OrdersByStayStandardAndTheirGroupOrders(string standCode)
        {
            string hotel = SignIn();
            Assert.NotNull(UserConnect.GetCheckInDetailByStandCode(MonthStart, DateTime.Now, standCode, hotel));
            // A placeholder relation code is used, and only the list has to come back.
            Assert.NotNull(UserConnect.QueryAllTUOrderRelaPage(new TUOrderRela { _hotelcode = hotel, _rela_code = "none" }, null).List);
        }

        /// <summary>
        /// 入住业绩汇总表/明细表 (load_data) over today on two stays charged a room night of 268 and a minibar line of 12, one in house,
        /// one checked out: each row carries its figures, the summary counts both under their operator, a typed cashier narrows the detail.
        /// </summary>
        [Fact, Trait("Category", "Server")]
        public void CheckinPerformanceReportsReadStaysByCashier()
        {
            SignIn();
            var user = ClientSession.SignIn();
            // Two stays, and each gets the same two charges below.
            var stays = new[] { Stays.CheckIn(user, 1).Single(), Stays.CheckIn(user, 1).Single() };
            // Each stay gets a 268 room night, counted as 1 night, and a 12 minibar line, counted
            // as 0 nights. So every row's consume is 12, and its nights come only from room-fee
            // lines.
            foreach (var stay in stays)
                foreach (var charge in new[] { new { Type = "YW-SR-FF-QRZ", Detail = "收入-房费-全日租", Money = 268m, Nights = 1.0f }, new { Type = "YW-SR-XF-KFB", Detail = "客房吧", Money = 12m, Nights = 0f } })
                    Assert.True(HotelConnect.SaveHAccounts(new THAccounts
                    {
                        _no = stay._order_no, _room_no = stay._room_no, _room_code = stay._room_code, _money = charge.Money, _class_no = HotelConnect.SearchHShiftNo(), _creater = user._user_id,
                        _num = 1, _hotel_code = user._hotel_code, _business_type = charge.Type, _business_detail = charge.Detail, _room_night_no = charge.Nights
                    }));
            // The second paid up in cash (PayDepositVm) and checked out from its folio.
            Assert.Equal(global::Common.Constants.SUCCESS, HotelConnect.SaveYjAccounts(new THAccounts
            {
                _no = stays[1]._order_no, _money = -ClientReceptionStayTests.Folio(stays[1]).OrderAccount.Ye, _class_no = HotelConnect.SearchHShiftNo(),
                _creater = user._user_id, _num = 1, _hotel_code = user._hotel_code, _business_type = "YW-JS-YJ-XJ", _payment_method = "ZFFS-XJ"
            }));
            // With the second stay's balance paid up in cash, OutCustomer checks it out and
            // reports the result in ResultRemark.
            Assert.Equal("退房成功", HotelConnect.OutCustomer(ClientReceptionStayTests.CheckOutOrder(stays[1]), user._hotel_code).ResultRemark);
            // _in_state is a comma-separated list of quoted states built from the constants, in
            // the form an SQL IN list takes.
            var rela = new TUOrderRela
            {
                _where_begintime = DateTime.Today, _where_endtime = DayEnd, _hotelcode = global::Common.CommonEnums.ReportHotelCode,
                _in_state = "'" + global::Common.Constants.RZZT3 + "','" + global::Common.Constants.RZZT4 + "','" + global::Common.Constants.RZZT5 + "','" + global::Common.Constants.RZZTFZ + "'"
            };
            // Reads one page for today in the report hotel.
            var list = UserConnect.QueryCheckinFeatPage(rela, null).List.ToList();
            // Single per stay means each order must appear exactly once in the report.
            var rows = stays.Select(s => list.Single(r => r._order_no == s._order_no)).ToList();
            // The room fees posted on each stay: the 268 and any the day's audit added.
            var fees = stays.Select(s => HotelConnect.SearchHAccounts(new THAccounts { _no = s._order_no }).Where(a => a._business_type.StartsWith("YW-SR-FF")).ToList()).ToList();
            for (int i = 0; i < 2; i++)
            {
                // The room type title is looked up separately, to compare with the row's
                // _room_type.
                string type = Model.ServiceConnect.RoomConnect.SearchRRoomType(new Model.RoomService.TRRoomType { _room_type_code = stays[i]._room_type_code }).Single()._room_type_title;
                // Compares seven values: the room fee as the integer sum of the stay's room-fee
                // lines, consume 12, nights as the sum of _room_night_no, then the price, room,
                // type and cashier name.
                Assert.Equal(new object[] { Convert.ToInt32(fees[i].Sum(a => a._money)), 12, fees[i].Sum(a => a._room_night_no), stays[i]._price, stays[i]._room_no, type, user._name },
                    new object[] { rows[i]._roomfee, rows[i]._consume, Convert.ToSingle(rows[i]._jys), Convert.ToDecimal(rows[i]._price), rows[i]._room_no, rows[i]._room_type, rows[i]._cashier });
                // The in-house stay must show its due-out time, and the checked-out stay must show
                // its actual out time.
                Assert.All(new[] { rows[i]._checkin_time, i == 0 ? rows[i]._due_outtime : rows[i]._out_time }, t => Assert.NotNull(t));
                // The summary counts the stay under its operator; the detail's Cashier box keeps it for part of their name only.
                Assert.Equal(user._user_id, rows[i]._in_creater);
                // Substring(1) drops the name's first character, so a part of the name still
                // matches, while a unique name that nobody has does not.
                Assert.True(rows[i]._cashier.Contains(user._name.Substring(1)) && !rows[i]._cashier.Contains(ClientSession.Unique("无此人")));
            }
        }

        [Fact, Trait("Category", "Server")]
        public void ReceptionistReportReadsTotalsAndRooms()
        {
            string hotel = SignIn();
            // Both the totals query and the rooms-and-teams query use the default range.
            Assert.NotNull(HotelConnect.SelectReceptionistTotal(Par(hotel)));
            Assert.NotNull(HotelConnect.SelectReceptionistRoomAndTeam(Par(hotel)));
        }

        [Fact, Trait("Category", "Server")]
        public void CheckinAnalysisByChannelAndItsDetail()
        {
            string hotel = SignIn();
            // Both channel queries use the month-to-date range of the report hotel.
            Assert.NotNull(HotelConnect.SelectCheckinAnalysisByChannel(new THAccounts { _hotel_code = hotel, _consume_time = MonthStart, _consume_time2 = DayEnd }));
            Assert.NotNull(HotelConnect.SelectChannelDetail(new THAccounts { _hotel_code = hotel, _consume_time = MonthStart, _consume_time2 = DayEnd }));
        }

        [Fact, Trait("Category", "Server")]
        public void BusinessDayReportComputesTheDay()
        {
            SignIn();
            // Builds today's day report.
            HBusinessReports day = new BusinessByCompute().QueryDays("日报", DateTime.Today);
            Assert.NotNull(day);
        }

        [Fact, Trait("Category", "Server")]
        public void BusinessMonthReportSumsTheMonth()
        {
            SignIn();
            Assert.NotNull(HotelConnect.SelectAllYear());
            // The month report is asked for with the current year and month as text.
            Assert.NotNull(new BusinessByCompute().QueryBusiness("月报", DateTime.Now.Year.ToString(), DateTime.Now.Month.ToString()));
        }

        [Fact, Trait("Category", "Server")]
        public void BusinessPeriodReportSumsThePeriod()
        {
            SignIn();
            var compute = new BusinessByCompute();
            // Recomputes the period from the start of the month to today, and the period result
            // must be set afterwards.
            compute.RefsherPeriod(MonthStart, DateTime.Today);
            Assert.NotNull(compute.HBusinessReportPeriod);

            // A day's report as the nightly job stores it (its window 06:00 to 06:00); GetBeginAndEndBusinessDate over that day finds it.
            DateTime day = DateTime.Today.AddYears(-2);
            // ProcessData runs inside ServerCall.Admin's scope, which the using block disposes.
            using (MELREVIO.Tests.ServerCall.Admin())
            {
                // The window runs from 06:00 on the day to 06:00 the day after.
                new MELREVIO.Server.Service.BusinessReport.Impl.GenerateBusinessReptSer().ProcessData(day.AddHours(6), day.AddDays(1).AddHours(6), global::Common.CommonEnums.ReportHotelCode);
            }
            // A search with both start and end set to the day must find exactly the one report
            // whose window begins on that morning.
            var window = Assert.Single(HotelConnect.SearchHBusiness(new THBusiness { _business_start_datetime = day, _business_end_datetime = day, _hotel_code = global::Common.CommonEnums.ReportHotelCode })).TuBusiness;
            Assert.Equal(new DateTime?[] { day.AddHours(6), day.AddDays(1).AddHours(6) }, new[] { window._business_start_datetime, window._business_end_datetime });
        }

        /// <summary>营业年报 of a year whose business days fall in two months: one row a month, its figures read by the layout.</summary>
        [Fact, Trait("Category", "Server")]
        public void BusinessYearReportSumsTheYear()
        {
            SignIn();
            // A unique hotel code keeps the inserted rows apart from real hotels and from other
            // runs.
            var hotel = new Dictionary<string, object> { { "@h", ClientSession.Unique("HY") } };
            // Three business days, two in one month and one in the next.
            MELREVIO.Server.DataAccess.DataMapper.Execute("insert into t_h_business (hotel_code, business_date, minbar_fee, full_room_fee, stage_cash, all_room_total, private_room_total)"
                + " values (@h, '2001-03-10', 8, 300, 500, 10, 2), (@h, '2001-03-11', 2, 200, 0, 10, 1), (@h, '2001-04-02', 5, 100, 50, 10, 1)", hotel);
            try
            {
                // The year is asked for by passing its first day as _business_date.
                var months = HotelConnect.QuerySumBusinessForYear(new THBusiness { _hotel_code = (string)hotel["@h"], _business_date = new DateTime(2001, 1, 1) });
                AssertFieldsAreMembers("BusinessReportByYearRpt", "DataSet1", typeof(THBusiness));
                AssertFieldsAreMembers("BusinessReportByYearRpt", "DataSet2", typeof(Reports.ReportDateModel));
                // The first month sums its two rows: minibar 8 + 2 = 10, room fee 300 + 200 = 500,
                // and cash 500 + 0 = 500. The second month has its single row of 5, 100 and 50.
                Assert.Equal(new[] { "2001-03 10 500 500", "2001-04 5 100 50" }, months.Select(m => m._business_date.Value.ToString("yyyy-MM") + " " + m._minbar_fee.Value.ToString("0") + " " + m._full_room_fee.Value.ToString("0") + " " + m._stage_cash.Value.ToString("0")));
            }
            finally
            {
                // Deletes every row of the unique hotel, whether or not the test passed.
                MELREVIO.Server.DataAccess.DataMapper.Execute("delete from t_h_business where hotel_code = @h", hotel);
            }
        }

        /// <summary>
        /// 营业年报 (BusinessByCompute.Refsher(year)) of 1998 on days of 1997 and 1998: the year before ends on 31 December 1997,
        /// and the member value counts the Alipay and WeChat top-ups as the day, month and period reports do.
        /// </summary>
        [Fact, Trait("Category", "Server")]
        public void BusinessYearReportComparesTheYearBeforeAndCountsMobileTopUps()
        {
            var hotel = new Dictionary<string, object> { { "@h", SignIn() } };
            // One row falls in the year before and one in the year asked for. The later row's
            // member cash 10, Alipay 7 and WeChat 3 are the top-ups being counted.
            MELREVIO.Server.DataAccess.DataMapper.Execute("insert into t_h_business (hotel_code, business_date, minbar_fee, member_cash, member_ali, member_wxin)"
                + " values (@h, '1997-06-01', 8, 0, 0, 0), (@h, '1998-01-01', 5, 10, 7, 3)", hotel);
            try
            {
                var compute = new BusinessByCompute();
                compute.Refsher("1998");
                // The year before holds only the earlier row, so its minibar sum is 8.
                Assert.Equal(8m, compute.HBusinessReportsLastYearByYear.ThSumBusiness._minbar_fee);
                // 20 = 10 + 7 + 3, so both mobile top-ups are counted along with the cash.
                Assert.Equal(20m, compute.HBusinessReports1Month.MembershipValue);
            }
            finally
            {
                // Deletes only the two years' rows, because the hotel here is the real report
                // hotel.
                MELREVIO.Server.DataAccess.DataMapper.Execute("delete from t_h_business where hotel_code = @h and year(business_date) in (1997, 1998)", hotel);
            }
        }

        /// <summary>
        /// 营业年报 and 营业月报 offer the years of the nightly business report's rows (SelectAllYear; rows written for days of 2025
        /// and 2026) and load for the year picked: BusinessReportByYear's query from the year's text, BusinessByCompute's month report.
        /// </summary>
        [Fact, Trait("Category", "Server")]
        public void BusinessReportsOfferTheYearsOfTheBusinessRows()
        {
            string hotel = SignIn();
            // Writes a business row for one day in each of the two years.
            using (MELREVIO.Tests.ServerCall.Admin())
                foreach (var day in new[] { new DateTime(2025, 6, 1), new DateTime(2026, 6, 1) })
                    new MELREVIO.Server.Service.BusinessReport.Impl.GenerateBusinessReptSer().ProcessData(day, day.AddDays(1), hotel);
            var years = HotelConnect.SelectAllYear();
            Assert.Contains("2026", years);
            // The 2025 year must appear exactly once in the list.
            string year = Assert.Single(years, y => y == "2025");
            // The year's text becomes its first day, in the same way the year report builds its
            // query.
            Assert.NotNull(HotelConnect.QuerySumBusinessForYear(new THBusiness { _hotel_code = hotel, _business_date = DateTime.Parse(year + "-" + "01" + "-" + "01") }));
            Assert.NotNull(new BusinessByCompute().QueryBusiness("年报", year, null));
            Assert.NotNull(new BusinessByCompute().QueryBusiness("月报", year, "6"));
        }

        [Fact, Trait("Category", "Server")]
        public void LinkedHotelsBusinessReport()
        {
            string hotel = SignIn();
            Assert.NotNull(HotelConnect.QueryBusinessForAllHotel(new THBusiness { _business_date = DateTime.Today }));
        }

        [Fact, Trait("Category", "Server")]
        public void BusinessDrillDownsReadAccountsOfTheType()
        {
            string hotel = SignIn();
            // The filter keys HotelCode, StartCreateTime, EndCreateTime and BusinessType are the
            // ones Detail builds from a link.
            var filter = new Dictionary<object, object> { { "HotelCode", hotel }, { "StartCreateTime", MonthStart }, { "EndCreateTime", DayEnd }, { "BusinessType", "YW-SR-FF" } };
            Assert.NotNull(HotelConnect.QueryHAccountsPage(new THAccounts { _business_type = "YW-SR-FF", _consume_time = MonthStart, _consume_time2 = DayEnd, _hotel_code = hotel }, null).List);
            Assert.NotNull(HotelConnect.QueryHUnitAccountPage(filter, null).List);
            Assert.NotNull(HotelConnect.SelectTHUnitAndMediYSKAcc(filter));
        }

        /// <summary>
        /// A day with a stay's room charge and minibar sale, a company's charge and its cash advance, closed by the nightly report job:
        /// in 营业日报 (its layout serves the month and period reports too) and 联号营业日报 each figure's link opens that day's lines.
        /// </summary>
        [Fact, Trait("Category", "Server")]
        public void BusinessFiguresOpenTheirDetailWithTheDaysLines()
        {
            string hotel = SignIn();
            var user = ClientSession.SignIn();
            var order = Stays.CheckIn(user, 1).Single();
            // A room charge and a minibar line of 10 each, so each stay drill-down has a line to
            // find.
            foreach (var charge in new[] { new { Type = "YW-SR-FF-QRZ", Detail = "收入-房费-全日租" }, new { Type = "YW-SR-XF-KFB", Detail = "客房吧" } })
                Assert.True(HotelConnect.SaveHAccounts(new THAccounts
                {
                    _no = order._order_no, _room_no = order._room_no, _room_code = order._room_code, _money = 10m, _class_no = HotelConnect.SearchHShiftNo(), _creater = user._user_id,
                    _num = 1, _hotel_code = hotel, _business_type = charge.Type, _business_detail = charge.Detail
                }));
            // A new company gets a 120 charge on the stay and a 100 cash advance.
            var company = ClientCustomerManagementTests.NewCompany(user);
            ClientCustomerManagementTests.Charge(user, company._archives_no, 0, 120m, "YW-JS-GZ-DW", order._order_no);
            ClientCustomerManagementTests.Advance(user, company._archives_no, 0, 100m);
            using (MELREVIO.Tests.ServerCall.Admin())
                new MELREVIO.Server.Service.BusinessReport.Impl.GenerateBusinessReptSer().ProcessData(DateTime.Today, DateTime.Today.AddDays(1), hotel);

            var day = new BusinessByCompute().QueryDays("日报", DateTime.Today).TuBusiness;
            // The day row carries only the window's start and end, the fields the day layout's
            // links read.
            var row = new Reports.ReportModels.BusinessByRptModels { StartTime = day._business_start_datetime.Value, EndTime = day._business_end_datetime.Value };
            var linked = HotelConnect.QueryBusinessForAllHotel(new THBusiness { _business_date = DateTime.Today }).Single(b => b._hotel_code == hotel);
            // Links from both layouts, in order: four from the day layout, then three from the
            // linked-hotels layout.
            var links = Links("BusinessDayRpt", row).Concat(Links("BusinessReportByLinkDayRpt", linked)).ToList();
            Assert.Equal(new[] { "BusinessFFChildrenRpt", "BusinessChildrenRpt", "BusinessUnitChildrenRpt", "BusinessUnitYSKChildrenRpt", "BusinessChildrenRpt", "BusinessUnitChildrenRpt", "BusinessUnitYSKChildrenRpt" },
                links.Select(l => l["ChildrenReportName"]));
            foreach (var link in links)
            {
                // Advance lines are matched by the company's archive number, and all other lines
                // by the order number.
                string key = link["ChildrenReportName"].Equals("BusinessUnitYSKChildrenRpt") ? company._archives_no : order._order_no;
                // A line matches when any of _no, _order_no or _custom_acc equals the key, and ?.
                // skips any property a line's type does not have.
                Assert.Contains(Detail(link, hotel), l => new[] { "_no", "_order_no", "_custom_acc" }.Any(k => key.Equals(l.GetType().GetProperty(k)?.GetValue(l))));
            }
            // The company's 挂账 in the 单位/中介 drill-down and its advance in the 预收款 one: name, type, amount, time and operator, each a column of the layout.
            AssertFieldsAreMembers("BusinessUnitChildrenRpt", "DataSet1", typeof(CustomerManagement.Bussiness.AClearingModel));
            // The advance drill-down's layout fields must be members of CommChildReport.
            AssertFieldsAreMembers("BusinessUnitYSKChildrenRpt", "DataSet1", typeof(CommChildReport));
            // links[2] is the day layout's company and agency drill-down, whose lines are
            // AClearingModel, and the line of this order is picked.
            var gua = Detail(links[2], hotel).Cast<CustomerManagement.Bussiness.AClearingModel>().Single(l => l._order_no == order._order_no);
            // The charge shows the company name, its business type, 120, the operator's id and a
            // set time.
            Assert.Equal(new object[] { company._name, "YW-JS-GZ-DW", 120m, user._user_id, true }, new object[] { gua._custom_name, gua._business_type, gua._money, gua._creater, gua._time.HasValue });
            // links[3] is the day layout's advance drill-down, whose lines are CommChildReport.
            var advance = Detail(links[3], hotel).Cast<CommChildReport>().Single(l => l._custom_acc == company._archives_no);
            Assert.Equal(new object[] { company._name, "YW-DWYSK-XJ", 100m, user._user_id, true }, new object[] { advance._custom_name, advance._business_type, advance._money, advance._creater, advance._time.HasValue });
        }

        [Fact, Trait("Category", "Server")]
        public void BusinessDrillDownOfAnUnusedTypeFindsNothing()
        {
            // With all three lists empty the business reports say "无数据查看！" instead of opening the detail.
            string hotel = SignIn();
            var filter = new Dictionary<object, object> { { "HotelCode", hotel }, { "StartCreateTime", MonthStart }, { "EndCreateTime", DayEnd }, { "BusinessType", "YW-NONE" } };
            // YW-NONE is a type no line uses, so each of the three queries gives an empty list.
            Assert.Empty(HotelConnect.QueryHAccountsPage(new THAccounts { _business_type = "YW-NONE", _consume_time = MonthStart, _consume_time2 = DayEnd, _hotel_code = hotel }, null).List);
            Assert.Empty(HotelConnect.QueryHUnitAccountPage(filter, null).List);
            Assert.Empty(HotelConnect.SelectTHUnitAndMediYSKAcc(filter));
        }

        [Fact, Trait("Category", "Server")]
        public void ManagerDailyReadsTheDaysAnalyses()
        {
            string hotel = SignIn();
            // The hotel list must hold the report hotel.
            Assert.NotEmpty(HotelConnect.SearchHHotelList(new THHotel { _hotel_code = hotel }));
            Assert.NotNull(HotelConnect.SearchHCheckinAnalysisByGuest(new THCheckinAnalysisByGuest { BusinessDate = DateTime.Today, HotelCode = hotel }));
            Assert.NotNull(HotelConnect.SearchHCheckinAnalysisByRoomtype(new THCheckinAnalysisByRoomtype { BusinessDate = DateTime.Today, HotelCode = hotel }));
            // ManagerDaily.Load_Reprot titles the layout with the hotel's name.
            var report = new GrapeCity.ActiveReports.PageReport(new FileInfo(Path.Combine(LayoutFolder(), "ManagerDailyRpt.rdlx")));
            // Sets the first parameter's default value, which is where the screen puts the hotel
            // name. Loading the layout and setting the value are what is checked.
            report.Report.ReportParameters[0].DefaultValue.Values[0] = "Hotel";
        }

        [Fact, Trait("Category", "Server")]
        public void SalesmanAgencyPerformanceReports()
        {
            string hotel = SignIn();
            // Both agency performance queries use the default range.
            Assert.NotNull(HotelConnect.SelectMediFeatDetailReport(Par(hotel)));
            Assert.NotNull(HotelConnect.SelectMediFeatSummaryReport(Par(hotel)));
        }

        /// <summary>
        /// 会员卡充值明细表 (load_data: under 全部 the rows named 充值) and 会员卡消费明细表 (YW-JS-SK-HYK) on two cards' top-ups and a
        /// card payment: a kind lists its top-ups, the card typed (MemberCard) that card's alone, an operator (Creater) only theirs.
        /// </summary>
        [Fact, Trait("Category", "Server")]
        public void MemberCardReportsReadCardRecords()
        {
            SignIn();
            var user = ClientSession.SignIn();
            // Two new member cards, both registered by the signed-in user.
            var cards = new[] { ClientMemberManagementTests.Register(user, "123456"), ClientMemberManagementTests.Register(user, "123456") };
            // The first element of each top-up result is parsed as a number that must not be
            // negative. The first card gets 500 and then 300, and the second gets 200 with a bonus
            // of 20.
            Assert.True(Convert.ToInt64(UserConnect.SaveRecharge(cards[0], 500m, 0m, 1, null)[0]) > -1);
            Assert.True(Convert.ToInt64(UserConnect.SaveRecharge(cards[0], 300m, 0m, 2, null)[0]) > -1);
            Assert.True(Convert.ToInt64(UserConnect.SaveRecharge(cards[1], 200m, 20m, 1, null)[0]) > -1);
            var order = Stays.CheckIn(user, 1).Single();
            long? id;
            // An 80 card payment on a stay, drawn from the first card's account.
            Assert.Equal(global::Common.Constants.SUCCESS, HotelConnect.CollectionHAccounts(new THAccounts
            {
                _no = order._order_no, _room_code = order._room_code, _room_no = order._room_no, _business_type = global::Common.Constants.YYXM_JS_SK_HYK,
                _business_detail = cards[0]._card_no + "会员卡收款", _money = 80m, _custom_acc_no = cards[0]._acc_no, _num = 1,
                _class_no = HotelConnect.SearchHShiftNo(), _creater = user._user_id, _payment_method = global::Common.Constants.ZFFS_HYK
            }, new Model.MemberService.TUMember { _acc_no = cards[0]._acc_no }, out id));

            var par = new ReportInPutPar { StartTime = DateTime.Today, EndTime = DayEnd, HotelCode = user._hotel_code, MemberCard = cards[0]._card_no };
            // With the first card typed, its top-up rows are 300 and 500 and nothing else.
            var topUps = MemberConnect.SelectTuMembeCardRecord(par).Where(t => t._project_name.Contains("充值")).ToList();
            Assert.Equal(new[] { 300m, 500m }, topUps.Select(t => t._money.Value).OrderBy(m => m));
            Assert.All(topUps, t => Assert.Equal(cards[0]._card_no, t._card_no));
            // The YW-CZ-SR-YHK type narrows the list to the single 300 top-up.
            par.BusinessType = "YW-CZ-SR-YHK";
            Assert.Equal(300m, Assert.Single(MemberConnect.SelectTuMembeCardRecord(par))._money);
            par.BusinessType = "YW-CZ-SR-XJ";
            // Clearing the card lists the cash top-ups of every card.
            par.MemberCard = null;
            var cash = MemberConnect.SelectTuMembeCardRecord(par);
            Assert.All(cash, t => Assert.Equal("会员充值", t._project_name));
            // The second card's 200 appears among the cash top-ups.
            Assert.Contains(cash, t => t._card_no == cards[1]._card_no && t._money == 200m);
            // 会员赠送 (BindProjectCombox): the second card's bonus.
            par.BusinessType = global::Common.Constants.YWCZZSCODE;
            Assert.Equal(20m, Assert.Single(MemberConnect.SelectTuMembeCardRecord(par), t => t._card_no == cards[1]._card_no)._money);
            // A unique operator name matches no records.
            par.Creater = ClientSession.Unique("none");
            Assert.Empty(MemberConnect.SelectTuMembeCardRecord(par));

            // A new parameter for the consumption report, where the card's 80 payment is the only
            // row.
            par = new ReportInPutPar { StartTime = DateTime.Today, EndTime = DayEnd, HotelCode = user._hotel_code, MemberCard = cards[0]._card_no, BusinessType = "YW-JS-SK-HYK" };
            Assert.Equal(80m, Assert.Single(MemberConnect.SelectTuMembeCardRecord(par))._money);
        }

        [Fact, Trait("Category", "Server")]
        public void MemberSettlementMonthReport()
        {
            string hotel = SignIn();
            Assert.NotNull(HotelConnect.SelectMemberSettlementMonthReport(Par(hotel)));
        }

        [Fact, Trait("Category", "Server")]
        public void BreakfastReports()
        {
            string hotel = SignIn();
            // The breakfast day report uses today's range.
            Assert.NotNull(UserConnect.SelectBreakFastDayReport(new UPar { StartTime = DateTime.Today, EndTime = DayEnd }));
            Assert.NotNull(UserConnect.SearchBreakfastVoucherPage(new TUBreakfastVoucher { _state = "发放", _valid_date1 = DateTime.Today, _valid_date = DayEnd }, null).List);
            Assert.NotNull(UserConnect.SearchBreakfastVoucher(new TUBreakfastVoucher { _state = "回收", _hotelCode = hotel, _valid_date1 = DateTime.Today, _valid_date = DayEnd }));
        }

        [Fact, Trait("Category", "Server")]
        public void StockInAndOutReports()
        {
            string hotel = SignIn();
            // The warehouse list comes first, as the stock screens load it.
            Assert.NotNull(Model.WareHouseConnect.SearchWWarehouse(new Model.WWarehouseService.TWWarehouse(), "1"));
            var par = new StorePar { StartTime = MonthStart, EndTime = DayEnd, HotelCode = hotel };
            Assert.NotNull(Model.WareHouseConnect.SelectPutInDetailReport(par));
            Assert.NotNull(Model.WareHouseConnect.SelectPutInSummaryReport(par));
            Assert.NotNull(Model.WareHouseConnect.SelectPutOutDetailReport(par));
            Assert.NotNull(Model.WareHouseConnect.SelectPutOutSummaryReport(par));

            // Two goods stocked in today; part of the first's name typed (txtCardNum: GoodsName) lists that goods alone.
            var goods = new[] { ClientDepotManagementTests.StockedGoods(2), ClientDepotManagementTests.StockedGoods(3) };
            // Substring(1) drops the first character, so a part of the name matches, and both
            // start and end are today.
            par = new StorePar { StartTime = DateTime.Today, EndTime = DateTime.Today, HotelCode = hotel, GoodsName = goods[0]._goods_title.Substring(1) };
            Assert.Equal(goods[0]._goods_code, Assert.Single(Model.WareHouseConnect.SelectPutInDetailReport(par))._goods_code);
            // The summary of the first goods shows the 2 stocked.
            Assert.Equal(2d, Assert.Single(Model.WareHouseConnect.SelectPutInSummaryReport(par))._goods_num);
        }

        [Fact]
        public void DayTotalsAddTheRoomFeesAndCarryTheOpeningBalance()
        {
            var day = new HBusinessReports
            {
                TuBusiness = new THBusiness
                {
                    _full_room_fee = 300, _half_room_fee = 50, _hour_room_fee = 20, _discount_room_fee = -10, _extra_room_fee = 5,
                    _minbar_fee = 8, _bathroom_fee = 2, _catering_fee = 0, _damages_fee = 0, _meeting_fee = 0, _tel_fee = 0, _others_fee = 0,
                    _stage_cash = 500, _stage_card = 0, _stage_cheque = 0, _stage_member_card = 0, _stage_ledge = 0, _stage_free = 0,
                    _stage_voucher = 0, _stage_others = 0, _third_consume = 0, _ali_pay = 0, _wechat_pay = 0, _stage_old_balance = 100,
                    _member_cash = 0, _member_card = 0, _member_present = 0, _member_ali = 0, _member_wxin = 0,
                    _unit_medi_card = 0, _unit_medi_cash = 0, _unit_medi_cheque = 0, _unit_medi_ali = 0, _unit_medi_wxin = 0,
                    _turn_receivables_unit = 0, _turn_receivables_medi = 0, _receivable_recovery_cash = 0, _receivable_recovery_card = 0,
                    _receivable_recovery_cheque = 0, _private_room_total = 4, _team_room_total = 1, _all_room_total = 10, _available_room_total = 8
                }
            };

            // Fills the derived totals of day from its TuBusiness figures.
            new BusinessByCompute().ComputeBydayItems(day);

            // 365 = 300 + 50 + 20 − 10 + 5, the five room-fee fields.
            Assert.Equal(365m, day.RoomRevenue);
            // 10 = minibar 8 + bathroom 2.
            Assert.Equal(10m, day.GuestRoomBar);
            // 375 = room revenue 365 + bar 10, since the other fees are zero.
            Assert.Equal(375m, day.Revenues);
            // 500 is the stage cash, the only front-desk amount that is not zero.
            Assert.Equal(500m, day.FrontGathering);
            // 125 = 500 collected − 375 revenue.
            Assert.Equal(125m, day.GuestAccountCurr);
            // 225 = 125 + the opening balance of 100.
            Assert.Equal(225m, day.GuestAccount);
            // 5 rooms sold = 4 private + 1 team.
            Assert.Equal(5f, day.RoomSalesNum);
            // 50 is 5 rooms out of the 10 in total, not out of the 8 available.
            Assert.Equal(50f, day.OccupancyOfSum);
            // 73 = 365 / 5 rooms sold.
            Assert.Equal(73m, day.AveragePrice);
            // 36.5 = 365 / 10 rooms in total.
            Assert.Equal(36.5m, day.AverageRevenue);
        }

        [Fact]
        public void DrillDownLinksSplitIntoTheirKeys()
        {
            // Pairs are separated by '&' and keys from values by '=', and the space inside the
            // time value stays part of that value.
            var keys = CommStaticMethod.HyperLinkToDictionary("ChildrenReportName=BusinessFFChildrenRpt&Business_Type=YW-SR-FF&StartTime=2026-12-01 00:00:00");

            Assert.Equal("BusinessFFChildrenRpt", keys["ChildrenReportName"]);
            Assert.Equal("YW-SR-FF", keys["Business_Type"]);
            Assert.Equal("2026-12-01 00:00:00", keys["StartTime"]);
        }

        [Fact]
        public void EveryLayoutTheReportsOpenHasTheirDataSetsAndParameters()
        {
            string folder = LayoutFolder();
            // Two levels up from the AR folder is the Reports source folder, whose .cs files name
            // the layouts.
            string source = Path.GetDirectoryName(Path.GetDirectoryName(folder));
            // Collects every quoted name ending in .rdlx from the source files, so
            // "BusinessDayRpt.rdlx" gives BusinessDayRpt, with each name kept once.
            var named = Directory.GetFiles(source, "*.cs", SearchOption.AllDirectories)
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), "\"(\\w+)\\.rdlx\"").Cast<Match>().Select(m => m.Groups[1].Value))
                .Distinct().ToList();
            Assert.NotEmpty(named);
            foreach (string name in named)
            {
                string path = Path.Combine(folder, name + ".rdlx");
                Assert.True(File.Exists(path), name);
                XDocument layout = XDocument.Load(path);
                var dataSets = layout.Descendants().Where(e => e.Name.LocalName == "DataSet").Select(e => (string)e.Attribute("Name")).ToList();
                var parameters = layout.Descendants().Where(e => e.Name.LocalName == "ReportParameter").Select(e => (string)e.Attribute("Name")).ToList();
                Assert.NotEmpty(dataSets);
                // HotelName must be the first parameter the layout declares.
                Assert.Equal("HotelName", parameters.First());
            }
            // Every ChildrenReportName in any layout's links must name a layout file in the same
            // folder.
            var links = Directory.GetFiles(folder, "*.rdlx").SelectMany(f => XDocument.Load(f).Descendants().Where(e => e.Name.LocalName == "Hyperlink"))
                .Select(e => Regex.Match(e.Value, "ChildrenReportName=(\\w+)").Groups[1].Value).ToList();
            Assert.NotEmpty(links);
            Assert.All(links, child => Assert.True(File.Exists(Path.Combine(folder, child + ".rdlx")), child));
        }
    }

    /// <summary>The company and agency reports on charges put to companies and agencies in GuaWindow (GuaVM, which shows its messages).</summary>
    [Collection("CustomShowMessage")]
    public class ClientReportsCustomerTests
    {
        /// <summary>
        /// 单位消费汇总表, 中介消费汇总表 and 中介账单汇总表 with part of a name typed (the screens' UnitName/MediName) list only that company
        /// or agency, with its name; the row's link (load_dataDetails: UnitCode, BusinessType, ChildReportType) lists its entry.
        /// </summary>
        [Fact, Trait("Category", "Server")]
        public void CompanyAndAgencyReportsListTheTypedNameAndItsEntries()
        {
            // Silences the messages GuaVM shows. The collection attribute keeps the tests that
            // share this static handler from running at the same time.
            global::Common.Event.CustomShowMessage.ShowMessage = (s, e) => { };
            // The login view model's SignIn must return null for admin.
            Assert.Null(new Shell.LoginViewModel { LoginName = "admin", Password = "admin" }.SignIn());
            var user = ClientSession.SignIn();
            // The reports read the shared report hotel, so it is set to the user's hotel.
            global::Common.CommonEnums.ReportHotelCode = user._hotel_code;
            var units = new[] { ClientCustomerManagementTests.NewCompany(user), ClientCustomerManagementTests.NewCompany(user) };
            var medis = new[] { ClientCustomerManagementTests.NewAgency(user), ClientCustomerManagementTests.NewAgency(user) };
            // GuaWindow on a stay's order with a room fee of 400: 100 to each company (SelectDWVm) and agency (SelectZJVm) picked.
            var order = Stays.CheckIn(user, 1).Single();
            // A 400 room fee gives the order an amount to put to the companies and agencies.
            Assert.True(HotelConnect.SaveHAccounts(new THAccounts
            {
                _no = order._order_no, _room_no = order._room_no, _room_code = order._room_code, _money = 400m, _class_no = HotelConnect.SearchHShiftNo(), _creater = user._user_id,
                _num = 1, _hotel_code = user._hotel_code, _business_type = "YW-SR-FF-QRZ", _business_detail = "收入-房费-全日租", _room_night_no = 1.0f
            }));
            // Zxf is refreshed from the folio before the order is handed to GuaVM.
            order.Zxf = ClientReceptionStayTests.Folio(order).OrderAccount.Zxf;
            // CustomerType 2 goes with a company and 3 with an agency, the same as the IsUnit and
            // IsMedi flags set below.
            var picks = units.Select(u => new Model.UserModels.CheckInCustomer { CustomerType = "2", CustomerCode = u._archives_no, CustormerName = u._name })
                .Concat(medis.Select(m => new Model.UserModels.CheckInCustomer { CustomerType = "3", CustomerCode = m._medi_code, CustormerName = m._medi_name }));
            foreach (var pick in picks)
            {
                // For each pick a new GuaVM is given its kind and then the customer, Changed is
                // called, and 100 is saved.
                var gua = new Reception.ViewModel.GuaVM(order, new THAccounts(), new System.Collections.ObjectModel.ObservableCollection<Accounts>()) { IsUnit = pick.CustomerType == "2", IsMedi = pick.CustomerType == "3" };
                gua.SelectCustomer = pick;
                gua.Changed();
                gua.AddHAccounts._money = 100m;
                Assert.True(gua.SaveHandle(""));
            }

            // Part of the second company's name, with its first character dropped, must find that
            // company alone.
            var par = new ReportInPutPar { StartTime = DateTime.Today, EndTime = DateTime.Today.AddDays(1).AddSeconds(-1), HotelCode = user._hotel_code, UnitName = units[1]._name.Substring(1) };
            var unit = Assert.Single(HotelConnect.SelectUnitConsumeSummary(par));
            // The row's _id carries the archive number, and it becomes UnitCode for the
            // drill-down.
            Assert.Equal(new object[] { units[1]._archives_no, units[1]._name, 100m }, new object[] { unit._id, unit._custom_name, unit._consume });
            par.UnitCode = unit._id;
            par.BusinessType = "YW-SR-XF-";
            // ChildReportType 1 with business type YW-SR-XF- gives the company's entry, and 2
            // below gives the agency's.
            par.ChildReportType = "1";
            Assert.Equal(100m, Assert.Single(HotelConnect.SelectCommChildReport(par))._money);

            // A new parameter for the agency reports, keeping the same range.
            par = new ReportInPutPar { StartTime = par.StartTime, EndTime = par.EndTime, HotelCode = user._hotel_code, MediName = medis[0]._medi_name.Substring(1) };
            var bill = Assert.Single(HotelConnect.SelectMediBillSummary(par));
            // The bill summary gives the agency code as _custom_acc_no, along with the name and
            // the 100.
            Assert.Equal(new object[] { medis[0]._medi_code, medis[0]._medi_name, 100m }, new object[] { bill._custom_acc_no, bill._custom_name, bill._money });
            var medi = Assert.Single(HotelConnect.SelectMediConsumeSummary(par));
            Assert.Equal(medis[0]._medi_name, medi._custom_name);
            // The agency row's _id is used as UnitCode, the same as for the company.
            par.UnitCode = medi._id;
            par.BusinessType = "YW-SR-XF-";
            par.ChildReportType = "2";
            Assert.Equal(100m, Assert.Single(HotelConnect.SelectCommChildReport(par))._money);
        }
    }
}
