/*
 * Adds query methods to three room businesses. The room-type reads join rooms, room prices,
 * standards and reservations in SQL and return Hashtable rows, with optional paging and sorting.
 * PageOf turns page and rows into a PageUtil, and Order checks the caller's sort text against the
 * table's columns before using it. The repair-plan and state-log parts add paged reads, an overlap
 * search over plan periods that runs in memory, and a log search whose range and state fields
 * become SQL conditions instead of example matches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.Market;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.Sms;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Business.Room;

namespace MELREVIO.Server.Business.Room
{
    public partial interface IRRoomTypeBusiness
    {
        TRRoomType SearchByKey(TRRoomType obj);
        List<Hashtable> SelectAllStandardByRoomType(TRRoomType obj);
        List<Hashtable> ExclusionRoomType(string hotelCode);
        List<Hashtable> SearchRoom(string roomTypeCode, string hotelCode);
        List<Hashtable> QueryRoomTypeDetail(Hashtable query, int page, int rows, string sortColumns);
        List<Hashtable> QueryRoomTypeDetailForRegister(Hashtable query, int page, int rows, string sortColumns);
        List<Hashtable> QueryRoomDetail(Hashtable query, int page, int rows, string sortColumns);
    }

    public partial interface IRRepairPlanBusiness
    {
        List<TRRepairPlan> QueryRepairRecordPage(TRRepairPlan obj, PageUtil pageUtil);
        List<TRRepairPlan> SearchArrayHasRRepairPlan(TRRepairPlan obj);
    }

    public partial interface IRRoomStateLogBusiness
    {
        List<TRRoomStateLog> SearchRRoomStateLogPage(TRRoomStateLog obj, PageUtil pageUtil);
    }
}

namespace MELREVIO.Server.Business.Room.Impl
{
    public partial class RRoomTypeBusiness
    {
        public TRRoomType SearchByKey(TRRoomType obj)
        {
            // Returns the first match, or null when there is none. When several types match, the
            // first one in Find's order wins.
            return AreaDb.Find(obj).FirstOrDefault();
        }

        /// <summary>The check-in standards priced for the room type (room-price rows with the standard's columns).</summary>
        public List<Hashtable> SelectAllStandardByRoomType(TRRoomType obj)
        {
            // Starting from room prices and left-joining standards keeps prices whose type_code
            // has no standard; the standard's columns are then null. A standard must match on both
            // code and hotel.
            var q = new SqlText("select s.*, p.* from t_u_room_price p left join t_h_standard s on s.standard_code = p.type_code and s.hotel_code = p.hotel_code where 1=1")
                .And("p.roomtype_code = {0}", obj.RoomTypeCode)
                .And("p.hotel_code = {0}", obj.HotelCode)
                .OrderBy("p.id");
            return AreaDb.Rows(q);
        }

        /// <summary>Room types that have a room that can be sold now (vacant clean, not locked).</summary>
        public List<Hashtable> ExclusionRoomType(string hotelCode)
        {
            // EXISTS lists each type once, however many of its rooms qualify. A lock_room of null
            // counts as unlocked, so a type whose only 'VC' room has lock_room 1 is left out.
            var q = new SqlText("select t.* from t_r_room_type t where exists (select 1 from t_r_room r where r.room_type_code = t.room_type_code"
                    + " and r.hotel_code = t.hotel_code and r.room_state_code = 'VC' and (r.lock_room is null or r.lock_room <> 1))")
                .And("t.hotel_code = {0}", hotelCode).OrderBy("t.room_type_code");
            return AreaDb.Rows(q);
        }

        /// <summary>Rooms of a type with their state as room_status (hourRoomCount 0: rooms carry no hour-room mark).</summary>
        public List<Hashtable> SearchRoom(string roomTypeCode, string hotelCode)
        {
            // room_status repeats room_state_code under a second name, and hourRoomCount is the
            // constant 0 on every row. Rooms come sorted by room_no.
            var q = new SqlText("select r.*, r.room_state_code as room_status, 0 as hourRoomCount from t_r_room r where 1=1")
                .And("r.room_type_code = {0}", roomTypeCode)
                .And("r.hotel_code = {0}", hotelCode).OrderBy("r.room_no");
            return AreaDb.Rows(q);
        }

        /// <summary>
        /// A rows value of zero or less means no paging, so a caller passing 0 gets every row. The
        /// page number is used as given.
        /// </summary>
        private static PageUtil PageOf(int page, int rows)
        {
            return rows > 0 ? new PageUtil { PageIndex = page, Pagesize = rows } : null;
        }

        /// <summary>The caller's sort columns when each names a column of the table, else the fallback.</summary>
        private static string Order(string sortColumns, string table, string alias, string fallback)
        {
            // Blank sort text takes the fallback without reading the table's columns.
            if (string.IsNullOrWhiteSpace(sortColumns)) return fallback;
            var cols = AreaDb.Columns(table);
            // The text is split on commas, then on spaces with empty pieces dropped, so " name
            // desc " becomes [name, desc].
            var parts = sortColumns.Split(',').Select(p => p.Trim().Split(' ').Where(w => w.Length > 0).ToArray()).ToList();
            // Each part must be one known column with an optional asc or desc, in any letter case.
            // One bad part rejects the whole text, so "room_type_code desc, x up" falls back
            // entirely.
            bool valid = parts.All(p => p.Length >= 1 && p.Length <= 2 && cols.Contains(p[0])
                                        && (p.Length == 1 || p[1].Equals("asc", StringComparison.OrdinalIgnoreCase) || p[1].Equals("desc", StringComparison.OrdinalIgnoreCase)));
            // Valid parts are rebuilt with the alias, so "room_type_code DESC" with alias t
            // becomes "t.room_type_code DESC". The table checked must be the one the alias stands
            // for.
            return valid ? string.Join(", ", parts.Select(p => alias + "." + string.Join(" ", p))) : fallback;
        }

        /// <summary>Room types of the hotel with their room counts (roomName, room_num, room_no free rooms, roomTypeCode).</summary>
        public List<Hashtable> QueryRoomTypeDetail(Hashtable query, int page, int rows, string sortColumns)
        {
            // room_num counts every room of the type in the hotel, and room_no counts only those
            // in state 'VC', so room_no is never above room_num. Both counts are correlated
            // subqueries, run once per type row.
            var q = new SqlText("select t.*, t.room_type_title as roomName, t.room_type_code as roomTypeCode,"
                    + " (select count(*) from t_r_room r where r.room_type_code = t.room_type_code and r.hotel_code = t.hotel_code) as room_num,"
                    + " (select count(*) from t_r_room r where r.room_type_code = t.room_type_code and r.hotel_code = t.hotel_code and r.room_state_code = 'VC') as room_no"
                    + " from t_r_room_type t where 1=1")
                .And("t.hotel_code = {0}", query == null ? null : query["hotelCode"])
                .OrderBy(Order(sortColumns, "t_r_room_type", "t", "t.room_type_code"));
            return AreaDb.Rows(q, PageOf(page, rows));
        }

        public List<Hashtable> QueryRoomTypeDetailForRegister(Hashtable query, int page, int rows, string sortColumns)
        {
            // Returns exactly the rows of QueryRoomTypeDetail, so any change there reaches both
            // callers.
            return QueryRoomTypeDetail(query, page, rows, sortColumns);
        }

        /// <summary>Open reserved rooms of the hotel with their reservation (type_code, archives_no, nights, standard_code).</summary>
        public List<Hashtable> QueryRoomDetail(Hashtable query, int page, int rows, string sortColumns)
        {
            // The inner join keeps only reserve rooms whose main_order_no matches a booking's
            // order_no, and only bookings in state '0'. nights is datediff of the booking's out
            // and in dates, so in on day 3 and out on day 5 gives 2. r.hotelcode is repeated as
            // hotel_code.
            var q = new SqlText("select r.*, rr.*, r.hotelcode as hotel_code, datediff(r.out_time, r.in_time) as nights"
                    + " from t_u_reserve_room rr join t_u_reserve r on r.order_no = rr.main_order_no where r.state = '0'")
                .And("r.hotelcode = {0}", query == null ? null : query["hotelCode"])
                .OrderBy(Order(sortColumns, "t_u_reserve_room", "rr", "rr.id"));
            return AreaDb.Rows(q, PageOf(page, rows));
        }
    }

    public partial class RRepairPlanBusiness
    {
        public List<TRRepairPlan> QueryRepairRecordPage(TRRepairPlan obj, PageUtil pageUtil)
        {
            // Returns one page, highest id first. pageUtil is passed to Find as it is.
            return AreaDb.Find(obj, pageUtil, "id desc");
        }

        /// <summary>Repair plans (of the given type, state and hotel) whose period overlaps StartTime–EndTime.</summary>
        public List<TRRepairPlan> SearchArrayHasRRepairPlan(TRRepairPlan obj)
        {
            // Unset or minimum dates on the example become null, which leaves that side of the
            // range open.
            DateTime? from = Date(obj, "start_time"), to = Date(obj, "end_time");
            // The dates leave the example, so only the other set fields are matched by Find. The
            // overlap test then runs on the returned list.
            return AreaDb.Find(AreaDb.Without(obj, "start_time", "end_time")).Where(p =>
            {
                DateTime? b = Date(p, "start_time"), e = Date(p, "end_time");
                // A plan overlaps when it starts no later than the range end and ends no earlier
                // than the range start. For a range from day 10 to day 12, a plan from day 8 to
                // day 10 overlaps and one from day 13 to day 15 does not. A plan missing a date is
                // open on that side.
                return (!to.HasValue || !b.HasValue || b.Value <= to.Value) && (!from.HasValue || !e.HasValue || e.Value >= from.Value);
            }).ToList();
        }

        /// <summary>
        /// Reads a date column from either a model or the example through AreaDb.Get.
        /// DateTime.MinValue, the default of an unset DateTime, is treated the same as null.
        /// </summary>
        private static DateTime? Date(object model, string column)
        {
            var d = AreaDb.Get<DateTime?>(model, column);
            return d.HasValue && d.Value > DateTime.MinValue ? d : null;
        }
    }

    public partial class RRoomStateLogBusiness
    {
        /// <summary>Logs changed within ChangeTimeBegin–ChangeTimeEnd, new state NewState/NewState2, old state OldState1/OldState2, the other set fields matched.</summary>
        public List<TRRoomStateLog> SearchRRoomStateLogPage(TRRoomStateLog obj, PageUtil pageUtil)
        {
            // The range and state fields are removed from the example, so they act only as the
            // conditions below and are not matched for equality.
            var q = new SqlText("select * from t_r_room_state_log where 1=1")
                .Example(AreaDb.Without(obj, "change_time_begin", "change_time_end", "new_state", "new_state2", "old_state1", "old_state2"))
                .And("change_time >= {0}", obj.ChangeTimeBegin)
                .And("change_time < {0}", obj.ChangeTimeEnd)
                .In("new_state", string.Join(",", new[] { obj.NewState, obj.NewState2 }.Where(AreaDb.IsSet)))
                .In("old_state", string.Join(",", new[] { obj.OldState1, obj.OldState2 }.Where(AreaDb.IsSet)))
                .OrderBy("id desc");
            // pageUtil is passed through, so the caller chooses the page and its size.
            return AreaDb.List<TRRoomStateLog>(q, pageUtil);
        }
    }
}
