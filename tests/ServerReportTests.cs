/*
 * Runs the front-desk report queries of HotelService, plus one business-figures query of the
 * accounts facade, against a real database over rows each test writes itself. xUnit builds a new
 * instance for every test. The constructor seeds two stays, their link rows, an agent, three rooms
 * and five account entries under a fresh hotel code, and Dispose deletes every table the tests
 * touch by that code. Exec, Period and Num share that code and a fixed day, so every expected
 * figure below follows from the seeded rows alone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Service.Hotel.Impl;
using Xunit;

namespace MELREVIO.Server.Tests
{
    /// <summary>
    /// The front-desk reports (channel analysis, a stay's entries, agents by salesman, receptionists), called on
    /// the service class against MariaDB over stays and entries the test writes: O1 live (walk-in channel,
    /// receptionist R1, agent M1 by salesman S1), O2 checked out (agreement channel, R1, a team room, M1/S1).
    /// </summary>
    public class ServerReportTests : IDisposable
    {
        /// <summary>
        /// The two channel names are used both to seed the stays and to pick result rows back out.
        /// </summary>
        private const string WalkIn = "门市散客";
        private const string Agreement = "协议散客";
        /// <summary>
        /// Eight hex digits of a new Guid give each test instance its own hotel code, so rows left
        /// by other runs stay out of the reports and Dispose removes only this instance's rows.
        /// </summary>
        private readonly string hotel = "TRPT" + Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// A fixed day keeps every date independent of when the tests run; the seeded times are
        /// noon of this day and noon of the next.
        /// </summary>
        private readonly DateTime day = new DateTime(2026, 3, 10);
        private readonly HotelService service = new HotelService();

        public ServerReportTests()
        {
            // O1 is the live stay and O2 the checked-out one. Both run from noon of the day to
            // noon of the next and share receptionist R1, salesman S1 and agent M1, which the
            // receptionist and agent reports group on.
            Exec("insert into t_u_order (hotelcode, order_no, rela_code, channel, receptionist, salesman, medi_code, room_no, name, price, check_in_time, due_check_out_time)"
                + " values (@h, 'O1', 'R-O1', @walk, 'R1', 'S1', 'M1', '101', 'Zhang', 200, @d, @d2)");
            Exec("insert into t_u_history_order (hotelcode, checkinno, rela_code, channel, receptionist, salesman, medi_code, roomno, name, price, checkintime, out_time)"
                + " values (@h, 'O2', 'T-1', @agree, 'R1', 'S1', 'M1', '102', 'Li', 150, @d, @d2)");
            // Only O2's link row sets group_mark; the receptionist tests expect O1 counted as an
            // own room and O2 as a team room.
            Exec("insert into t_u_order_rela (hotelcode, order_no, rela_code, group_mark) values (@h, 'O1', 'R-O1', null), (@h, 'O2', 'T-1', '1')");
            Exec("insert into t_u_medi (hotel_code, medi_code, medi_name) values (@h, 'M1', 'Agent One')");
            Exec("insert into t_r_room (hotel_code, room_no, publish) values (@h, '101', 1), (@h, '102', 1), (@h, '103', 0)");
            // The entries carry no channel, yet the channel tests expect them under their stay's
            // channel. O1 has two room-night entries of 200 on consecutive noons, one of 30 and
            // one of 500, so its entries add to 930, its nights to 2 and its room fee to 400; O2
            // has one night of 150.
            Exec("insert into t_h_accounts (hotel_code, no, business_type, money, room_night_no, consume_time, channel) values"
                + " (@h, 'O1', 'YW-SR-FF-QRZ', 200, 1, @d, null), (@h, 'O1', 'YW-SR-FF-QRZ', 200, 1, @d2, null),"
                + " (@h, 'O1', 'YW-SR-XF-KFB', 30, 0, @d, null), (@h, 'O2', 'YW-SR-FF-QRZ', 150, 1, @d, null),"
                + " (@h, 'O1', 'YW-JS-YJ-XJ', 500, 0, @d, null)");
        }

        public void Dispose()
        {
            // The stay tables name the hotel column hotelcode and the others hotel_code, hence two
            // loops; the second list also holds tables that only the last two tests write.
            foreach (var table in new[] { "t_u_order", "t_u_history_order", "t_u_order_rela" })
                Exec("delete from " + table + " where hotelcode = @h");
            foreach (var table in new[] { "t_u_medi", "t_r_room", "t_h_accounts", "t_h_unit_account", "t_u_member", "t_u_member_type", "t_u_protocol_unit" })
                Exec("delete from " + table + " where hotel_code = @h");
        }

        private void Exec(string sql)
        {
            // Every statement gets the same parameter set, so any SQL here may use the hotel code,
            // both channel names and the two noon times by name.
            DataMapper.Execute(sql, new Dictionary<string, object>
            {
                { "@h", hotel }, { "@walk", WalkIn }, { "@agree", Agreement }, { "@d", day.AddHours(12) }, { "@d2", day.AddDays(1).AddHours(12) }
            });
        }

        private ReportInPutPar Period()
        {
            // Covers the day and the next one up to their last second, so both noon times fall
            // inside.
            return new ReportInPutPar { HotelCode = hotel, StartTime = day, EndTime = day.AddDays(2).AddSeconds(-1) };
        }

        private static decimal Num(Hashtable row, string key)
        {
            // Convert.ToDecimal turns a null into 0, so without this check a missing column would
            // pass a zero assertion silently; converting also lets sums and counts come back as
            // any numeric type.
            Assert.True(row.ContainsKey(key), "row lacks " + key);
            return Convert.ToDecimal(row[key]);
        }

        [Fact]
        public void CheckinAnalysisCountsRoomNightsPerChannel()
        {
            // Over both days the walk-in channel gets O1's two nights and the agreement channel
            // O2's one; the second call narrows to the first day and the walk-in channel, leaving
            // only the entry at noon of the day.
            var rows = service.SelectCheckinAnalysisByChannel(new THAccounts { HotelCode = hotel, ConsumeTime = day, ConsumeTime2 = day.AddDays(2).AddSeconds(-1) });
            Assert.Equal(2, rows.Count);
            Hashtable walkIn = rows.Single(r => (string)r["channel"] == WalkIn);
            Assert.Equal(2m, Num(walkIn, "nights"));
            Assert.Equal(4m, Num(walkIn, "room_count"));
            Assert.Equal(1m, Num(rows.Single(r => (string)r["channel"] == Agreement), "nights"));

            var one = service.SelectCheckinAnalysisByChannel(new THAccounts { HotelCode = hotel, ConsumeTime = day, ConsumeTime2 = day.AddDays(1).AddSeconds(-1), Channel = WalkIn });
            Assert.Equal(1m, Num(Assert.Single(one), "nights"));
        }

        [Fact]
        public void ChannelDetailListsTheChannelsEntriesOfTheType()
        {
            // The type given is a leading part of O1's YW-SR-XF-KFB code; the test expects exactly
            // that entry of 30 under walk-in and none under agreement.
            var rows = service.SelectChannelDetail(new THAccounts { HotelCode = hotel, BusinessType = "YW-SR-XF-", Source = WalkIn, ConsumeTime = day, ConsumeTime2 = day.AddDays(2) });
            CommChildReport row = Assert.Single(rows);
            Assert.Equal("O1", row.OrderNo);
            Assert.Equal(30m, row.Money);
            Assert.Equal(WalkIn, row.Channel);
            Assert.Empty(service.SelectChannelDetail(new THAccounts { HotelCode = hotel, BusinessType = "YW-SR-XF-", Source = Agreement, ConsumeTime = day, ConsumeTime2 = day.AddDays(2) }));
        }

        [Fact]
        public void DueOutChildListsEveryEntryOfTheOrder()
        {
            // Only the order and hotel are set, and all four of O1's entries come back whatever
            // their type: 200 + 200 + 30 + 500 = 930.
            var rows = service.SelectTodayYLChildOrder(new THAccounts { No = "O1", HotelCode = hotel });
            Assert.Equal(4, rows.Count);
            Assert.All(rows, r => Assert.Equal("O1", r.OrderNo));
            Assert.Equal(930m, rows.Sum(r => r.Money ?? 0));
        }

        [Fact]
        public void MediFeatDetailGivesEachAgentStayWithItsFees()
        {
            // Both stays are M1's, so each gives a row; O1's room fee is its two nights of 200 and
            // its consumption the single 30. A salesman list naming only S9 shuts both out.
            var rows = service.SelectMediFeatDetailReport(Period());
            Assert.Equal(2, rows.Count);
            Hashtable o1 = rows.Single(r => (string)r["order_no"] == "O1");
            Assert.Equal("S1", o1["salesman"]);
            Assert.Equal("Agent One", o1["medi_name"]);
            Assert.Equal(400m, Num(o1, "room_fee"));
            Assert.Equal(30m, Num(o1, "consume"));
            Assert.Equal(2m, Num(o1, "nights"));
            Assert.Empty(service.SelectMediFeatDetailReport(new ReportInPutPar { HotelCode = hotel, StartTime = day, EndTime = day.AddDays(2), CreaterList = new[] { "S9" } }));
        }

        [Fact]
        public void MediFeatSummaryAddsUpPerSalesmanAndAgent()
        {
            // Both stays share S1 and M1, so they fold into one row: 2 stays, room fee 400 + 150 =
            // 550 and nights 2 + 1 = 3.
            Hashtable row = Assert.Single(service.SelectMediFeatSummaryReport(Period()));
            Assert.Equal("S1", row["salesman"]);
            Assert.Equal("M1", row["medi_code"]);
            Assert.Equal(2m, Num(row, "num"));
            Assert.Equal(550m, Num(row, "room_fee"));
            Assert.Equal(3m, Num(row, "nights"));
        }

        [Fact]
        public void ReceptionistTotalSplitsOwnAndTeamRooms()
        {
            Hashtable row = Assert.Single(service.SelectReceptionistTotal(Period()));
            Assert.Equal("R1", row["receptionist"]);
            Assert.Equal(1m, Num(row, "roomnum"));
            Assert.Equal(1m, Num(row, "teamnum"));
        }

        [Fact]
        public void ReceptionistRoomAndTeamGivesOneRowForTheReceptionist()
        {
            var par = Period();
            par.Receptionist = "R1";
            Hashtable row = Assert.Single(service.SelectReceptionistRoomAndTeam(par));
            Assert.Equal(1m, Num(row, "roomnum"));
            Assert.Equal(1m, Num(row, "teamroomnum"));

            par.Receptionist = "R9";
            // A receptionist with no stays still gets a single row, with zero rooms.
            Assert.Equal(0m, Num(Assert.Single(service.SelectReceptionistRoomAndTeam(par)), "roomnum"));
        }

        /// <summary>The check-in analyses by member, agency and company group the stays' room nights by member level, agency and company.</summary>
        [Fact]
        public void CheckinAnalysesGroupByMemberLevelAgencyAndCompany()
        {
            // The member, member type and company rows reuse the hotel code as their key, which
            // keeps them unique and lets Dispose delete them by hotel_code. O1 is tied to the
            // member and O2 to the company, so the expected nights are 2 for the member level, 1
            // for the company and 3 for the agency.
            Exec("update t_u_order_rela set invoic_state = '1' where hotelcode = @h");
            Exec("update t_u_order set member_acc_no = @h where hotelcode = @h");
            Exec("update t_u_history_order set unit_acc_no = @h where hotelcode = @h");
            Exec("insert into t_u_member (hotel_code, acc_no, member_type) values (@h, @h, @h)");
            Exec("insert into t_u_member_type (hotel_code, type_code, type_name) values (@h, @h, 'Gold')");
            Exec("insert into t_u_protocol_unit (hotel_code, archives_no, name) values (@h, @h, 'Firm One')");
            DateTime end = day.AddDays(2).AddSeconds(-1);

            var member = Assert.Single(service.CheckinAnalysisByMember(hotel, day, end));
            Assert.Equal(new object[] { "Gold", 2f }, new object[] { member.MemberLevel, member.Nights });
            var agency = Assert.Single(service.CheckinAnalysisByMedi(hotel, day, end));
            Assert.Equal(new object[] { "Agent One", 3f }, new object[] { agency.MemberLevel, agency.Nights });
            var company = Assert.Single(service.CheckinAnalysisByUnit(hotel, day, end));
            Assert.Equal(new object[] { "Firm One", 1f }, new object[] { company.MemberLevel, company.Nights });
        }

        [Fact]
        public void DailyBusinessFiguresCarryTheDaysAgentCommission()
        {
            // The commission row is dated at noon of the day, inside the one-day window below, so
            // the day's zjfy is its 45.
            Exec("insert into t_h_unit_account (hotel_code, custom_acc, order_no, business_type, money, `time`) values (@h, 'M1', 'O1', 'YW-DWJS-FY', 45, @d)");
            Hashtable row = Assert.Single(MELREVIO.Server.BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.QueryBusinessReport(
                new THAccounts { HotelCode = hotel, ConsumeTime = day, ConsumeTime2 = day.AddDays(1).AddSeconds(-1) }));
            Assert.Equal(45m, Num(row, "zjfy"));
        }
    }
}
