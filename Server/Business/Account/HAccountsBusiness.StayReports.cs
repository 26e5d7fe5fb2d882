using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>
    /// Front-desk reports over stays: channel analysis, a stay's entries, agents' business by salesman and
    /// orders taken by receptionist. A stay is a live order or, once checked out, its history order.
    /// </summary>
    public partial class HAccountsBusiness
    {
        /// <summary>Live orders and checked-out ones (history orders not reopened), under the live order's column names.</summary>
        private const string Stays = "(select o.order_no, o.hotelcode, o.channel, o.receptionist, o.salesman, o.medi_code, o.rela_code,"
            + " o.room_no, o.name, o.price, o.check_in_time, o.due_check_out_time as out_time from t_u_order o"
            + " union all select h.checkinno, h.hotelcode, h.channel, h.receptionist, h.salesman, h.medi_code, h.rela_code,"
            + " h.roomno, h.name, h.price, h.checkintime, ifnull(h.out_time, h.duecheckouttime) from t_u_history_order h"
            + " where not exists (select 1 from t_u_order l where l.order_no = h.checkinno and l.hotelcode = h.hotelcode))";

        /// <summary>The channel an entry belongs to: its stay's channel, else the one written on the entry.</summary>
        private const string EntryChannel = "ifnull(nullif(s.channel, ''), ifnull(a.channel, ''))";

        /// <summary>
        /// Room nights (room-charge entries) posted in the period per channel, with the room nights the hotel had
        /// to sell (published rooms × days) as room_count.
        /// </summary>
        public List<Hashtable> SelectCheckinAnalysisByChannel(THAccounts obj)
        {
            var q = new SqlText("select " + EntryChannel + " as channel, ifnull(sum(a.room_night_no), 0) as nights"
                + " from t_h_accounts a left join " + Stays + " s on s.order_no = a.no and s.hotelcode = a.hotel_code"
                + " where a.business_type like 'YW-SR-FF%'")
                .And("a.hotel_code = {0}", obj.HotelCode)
                .And("a.consume_time >= {0}", obj.ConsumeTime)
                .And("a.consume_time <= {0}", obj.ConsumeTime2)
                .And(EntryChannel + " = {0}", obj.Channel)
                .Add("group by " + EntryChannel)
                .OrderBy("channel");
            var rows = AreaDb.Rows(q);
            int roomCount = 0;
            if (obj.ConsumeTime.HasValue && obj.ConsumeTime2.HasValue)
            {
                var rooms = new SqlText("select count(*) from t_r_room where ifnull(publish, 0) = 1").And("hotel_code = {0}", obj.HotelCode);
                roomCount = Convert.ToInt32(AreaDb.Scalar(rooms)) * ((obj.ConsumeTime2.Value.Date - obj.ConsumeTime.Value.Date).Days + 1);
            }
            foreach (var row in rows)
                row["room_count"] = roomCount;
            return rows;
        }

        /// <summary>The entries of one channel in the period whose business type starts with BusinessType (the channel in Source, else Channel).</summary>
        public List<CommChildReport> SelectChannelDetail(THAccounts obj)
        {
            var q = new SqlText("select a.*, a.no as order_no, " + EntryChannel + " as channel"
                + " from t_h_accounts a left join " + Stays + " s on s.order_no = a.no and s.hotelcode = a.hotel_code where 1=1")
                .And("a.hotel_code = {0}", obj.HotelCode)
                .And("a.consume_time >= {0}", obj.ConsumeTime)
                .And("a.consume_time <= {0}", obj.ConsumeTime2)
                .And("a.business_type like {0}", string.IsNullOrEmpty(obj.BusinessType) ? null : obj.BusinessType + "%")
                .And(EntryChannel + " = {0}", string.IsNullOrEmpty(obj.Source) ? obj.Channel : obj.Source);
            return AreaDb.List<CommChildReport>(q.OrderBy("a.consume_time, a.id"));
        }

        /// <summary>Every entry of the order (No), in posting order.</summary>
        public List<CommChildReport> SelectTodayYLChildOrder(THAccounts obj)
        {
            if (string.IsNullOrEmpty(obj.No)) return new List<CommChildReport>();
            var q = new SqlText("select a.*, a.no as order_no from t_h_accounts a where 1=1")
                .And("a.no = {0}", obj.No)
                .And("a.hotel_code = {0}", obj.HotelCode);
            return AreaDb.List<CommChildReport>(q.OrderBy("a.consume_time, a.id"));
        }

        /// <summary>
        /// Stays brought by agents that checked in in the period: salesman (the order's, else the agent's), agent,
        /// room nights, room fee and other charges of each stay.
        /// </summary>
        private static SqlText MediStays(ReportInPutPar rip, string select, string tail)
        {
            var q = new SqlText("select " + select + " from (select ifnull(nullif(s.salesman, ''), m.user_id) as salesman, u.name as salesman_name, s.medi_code, m.medi_name,"
                + " s.order_no, s.room_no, s.name, s.price, s.check_in_time, s.out_time,"
                + " (select ifnull(sum(a.room_night_no), 0) from t_h_accounts a where a.no = s.order_no and a.hotel_code = s.hotelcode and a.business_type like 'YW-SR-FF%') as nights,"
                + " (select ifnull(sum(a.money), 0) from t_h_accounts a where a.no = s.order_no and a.hotel_code = s.hotelcode and a.business_type like 'YW-SR-FF%') as room_fee,"
                + " (select ifnull(sum(a.money), 0) from t_h_accounts a where a.no = s.order_no and a.hotel_code = s.hotelcode and a.business_type like 'YW-SR-XF%') as consume"
                + " from " + Stays + " s left join t_u_medi m on m.medi_code = s.medi_code and m.hotel_code = s.hotelcode"
                + " left join t_h_user u on u.user_id = ifnull(nullif(s.salesman, ''), m.user_id)"
                + " where ifnull(s.medi_code, '') <> ''");
            q.And("s.hotelcode = {0}", rip.HotelCode)
             .And("s.check_in_time >= {0}", rip.StartTime)
             .And("s.check_in_time <= {0}", rip.EndTime);
            q.Add(") f where 1=1").And("f.salesman = {0}", rip.Creater);
            if (rip.CreaterList != null && rip.CreaterList.Length > 0)
                q.Add("and f.salesman in (" + string.Join(",", rip.CreaterList.Select(c => q.Arg(c))) + ")");
            return q.Add(tail);
        }

        /// <summary>One row per agent stay (salesman, salesman_name, medi_code, medi_name, order_no, room_no, name, price, check_in_time, out_time, nights, room_fee, consume).</summary>
        public List<Hashtable> SelectMediFeatDetailReport(ReportInPutPar rip)
        {
            return AreaDb.Rows(MediStays(rip, "f.*", "").OrderBy("f.salesman, f.medi_code, f.check_in_time"));
        }

        /// <summary>Per salesman and agent: stays (num), room nights, room fee and other charges.</summary>
        public List<Hashtable> SelectMediFeatSummaryReport(ReportInPutPar rip)
        {
            var q = MediStays(rip, "f.salesman, max(f.salesman_name) as salesman_name, f.medi_code, max(f.medi_name) as medi_name,"
                + " count(*) as num, sum(f.nights) as nights, sum(f.room_fee) as room_fee, sum(f.consume) as consume",
                "group by f.salesman, f.medi_code");
            return AreaDb.Rows(q.OrderBy("f.salesman, f.medi_code"));
        }

        /// <summary>Stays (live and checked out) whose check-in falls in the period, with whether they belong to a team.</summary>
        private static SqlText ReceptionistStays(ReportInPutPar rip, string select, string tail)
        {
            var q = new SqlText("select " + select + " from (select s.receptionist,"
                + " case when exists (select 1 from t_u_order_rela r where r.order_no = s.order_no and r.hotelcode = s.hotelcode and r.group_mark in ('1', '2')) then 1 else 0 end as team"
                + " from " + Stays + " s where ifnull(s.receptionist, '') <> ''");
            q.And("s.hotelcode = {0}", rip.HotelCode)
             .And("s.check_in_time >= {0}", rip.StartTime)
             .And("s.check_in_time <= {0}", rip.EndTime)
             .And("s.receptionist = {0}", rip.Receptionist);
            return q.Add(") f " + tail);
        }

        /// <summary>Per receptionist: rooms taken for guests on their own (roomnum) and for teams (teamnum).</summary>
        public List<Hashtable> SelectReceptionistTotal(ReportInPutPar rip)
        {
            var q = ReceptionistStays(rip, "f.receptionist, sum(case when f.team = 0 then 1 else 0 end) as roomnum, sum(f.team) as teamnum", "group by f.receptionist");
            return AreaDb.Rows(q.OrderBy("f.receptionist"));
        }

        /// <summary>One row: the receptionist's rooms for guests on their own (roomnum) and for teams (teamroomnum).</summary>
        public List<Hashtable> SelectReceptionistRoomAndTeam(ReportInPutPar rip)
        {
            var q = ReceptionistStays(rip, "ifnull(sum(case when f.team = 0 then 1 else 0 end), 0) as roomnum, ifnull(sum(f.team), 0) as teamroomnum", "");
            return AreaDb.Rows(q);
        }
    }
}
