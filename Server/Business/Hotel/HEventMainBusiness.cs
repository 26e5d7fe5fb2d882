/*
 * Reads and writes events, and builds the SQL for two event listings and two in-force lookups. The
 * listings keep only events that have at least one row in a detail table, optionally page them,
 * then fill each event's detail list by reflection and load its targets, using two further queries
 * per event. The lookups join events to their detail rows and filter by a hashtable of optional
 * keys. Conditions are appended with SqlText's And and Add, each carrying its value as a
 * parameter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>
    /// Events: room-price activities (EventType "2") and points-for-room activities, each with its targets.
    /// An example with Id -4 asks for the events in force between StartDate and EndDate.
    /// </summary>
    public class HEventMainBusiness : IHEventMainBusiness
    {
        /// <summary>
        /// This is a sentinel id: an example that carries it makes Where match on date overlap
        /// instead of on id.
        /// </summary>
        private const long InForce = -4;

        public List<THEventMain> SearchTHEventMain(THEventMain obj)
        {
            return AreaDb.Find(obj);
        }

        public bool SaveTHEventMain(THEventMain obj)
        {
            return AreaDb.Insert(obj);
        }

        public bool UpdateTHEventMain(THEventMain obj)
        {
            // Names event_code and hotel_code as the key columns for the update, so an event is
            // found by its codes within a hotel.
            return AreaDb.Update(obj, "event_code", "hotel_code");
        }

        public bool DeleteTHEventMain(THEventMain obj)
        {
            return AreaDb.Delete(obj);
        }

        /// <summary>Events with points-for-room rules, each with its rules and targets.</summary>
        public List<THEventMain> SearchTHEventMainByEventPoint(THEventMain obj)
        {
            // Unpaged: passes a null page to the shared listing.
            return SelectByEventPoint(obj, null);
        }

        /// <summary>Events with room prices, each with its room prices and targets.</summary>
        public List<THEventMain> SelectTHEventMainByEventRoom(THEventMain obj)
        {
            return SelectByEventRoom(obj, null);
        }

        /// <summary>
        /// CommonMBusiness also calls this, once with a null page for the count and once with the
        /// page.
        /// </summary>
        internal List<THEventMain> SelectByEventPoint(THEventMain obj, MELREVIO.Server.Models.Utils.PageUtil page)
        {
            var q = Where(obj, "t_h_event_point_exch_room");
            // The page applies only to the events; the detail and target reads below run per event
            // and are not paged.
            var list = AreaDb.List<THEventMain>(q, page);
            foreach (var e in list)
            {
                // The field name must match THEventMain's non-public field for the rule list
                // exactly; a wrong name leaves the list unset, because Fill returns without error.
                Fill(e, "_th_event_point_exch_room", "t_h_event_point_exch_room");
                // Targets are matched on both codes, the same way as the detail rows.
                e.THEventTarget = AreaDb.Find(new THEventTarget { EventCode = e.EventCode, HotelCode = e.HotelCode });
            }
            return list;
        }

        internal List<THEventMain> SelectByEventRoom(THEventMain obj, MELREVIO.Server.Models.Utils.PageUtil page)
        {
            var q = Where(obj, "t_h_event_room_price");
            var list = AreaDb.List<THEventMain>(q, page);
            foreach (var e in list)
            {
                // This follows the same flow as SelectByEventPoint, with the room-price table and
                // its field name.
                Fill(e, "thEventRoomPrice", "t_h_event_room_price");
                e.THEventTarget = AreaDb.Find(new THEventTarget { EventCode = e.EventCode, HotelCode = e.HotelCode });
            }
            return list;
        }

        /// <summary>
        /// Holds the open generic AreaDb.List, looked up once and closed over the detail type on
        /// each Fill.
        /// </summary>
        private static readonly System.Reflection.MethodInfo ListOf = typeof(AreaDb).GetMethod("List");

        /// <summary>Reads the event's rows of the detail table into the event's list member (a list of the detail model).</summary>
        private static void Fill(THEventMain e, string field, string table)
        {
            // Looks up a non-public instance field by its exact name; if there is no match the
            // method does nothing.
            var f = typeof(THEventMain).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (f == null || !f.FieldType.IsGenericType) return;
            // The field type's first type argument is used as the row type; for example,
            // List<THEventRoomPrice> gives THEventRoomPrice. A list of strings is left alone.
            Type item = f.FieldType.GetGenericArguments()[0];
            if (item == typeof(string)) return;
            // Selects this event's rows in this hotel, in id order. The table name is concatenated
            // into the SQL, so only the fixed names this class passes ever reach it.
            var q = new SqlText("select * from " + table + " where 1=1")
                .And("event_code = {0}", e.EventCode).And("hotel_code = {0}", e.HotelCode).OrderBy("id");
            // Invokes the static AreaDb.List<item>(q, null) and stores the result into the field
            // as is, so its type must be assignable to the field type.
            object rows = ListOf.MakeGenericMethod(item).Invoke(null, new object[] { q, null });
            f.SetValue(e, rows);
        }

        private static SqlText Where(THEventMain obj, string detailTable)
        {
            // Only events with at least one row in the detail table, matched on both codes, can
            // appear.
            var q = new SqlText("select m.* from t_h_event_main m where exists (select 1 from " + detailTable
                + " d where d.event_code = m.event_code and d.hotel_code = m.hotel_code)");
            q.And("m.hotel_code = {0}", AccSql.OrNull(obj.HotelCode))
             .And("m.event_code = {0}", AccSql.OrNull(obj.EventCode))
             .And("m.event_type = {0}", AccSql.OrNull(obj.EventType))
             .And("m.is_enable = {0}", AccSql.OrNull(obj.IsEnable));
            // With the sentinel id the two dates form an overlap test. For example, StartDate 1
            // May and EndDate 10 May match an event that runs from 8 May to 20 May, because 8 May
            // <= 10 May and 20 May >= 1 May.
            if (obj.Id == InForce)
            {
                q.And("m.start_date <= {0}", AccSql.OrNull(obj.EndDate))
                 .And("m.end_date >= {0}", AccSql.OrNull(obj.StartDate));
            }
            else
            {
                // Otherwise the example's id is used as the filter.
                q.And("m.id = {0}", AccSql.OrNull(obj.Id));
            }
            // Returns the newest id first.
            return q.OrderBy("m.id desc");
        }

        /// <summary>Points-for-room rules in force on "Date" for the member type ("TargetType"/"TargetCode", or every guest), with the room type's title.</summary>
        public IList<Hashtable> QueryTHEventExchInfo(Hashtable h)
        {
            // The left join keeps rules whose room type has no row in t_r_room_type;
            // room_type_title is then null.
            var q = new SqlText("select p.*, m.event_name, m.event_code, m.event_type, m.start_date, m.end_date, m.is_enable, t.room_type_title"
                + " from t_h_event_main m join t_h_event_point_exch_room p on p.event_code = m.event_code and p.hotel_code = m.hotel_code"
                + " left join t_r_room_type t on t.room_type_code = p.room_type_code and t.hotel_code = p.hotel_code where 1=1");
            // Filter adds the hashtable conditions and the ordering before the rows are read as
            // hashtables.
            return AreaDb.Rows(Filter(q, h));
        }

        /// <summary>Room prices of the events in force on "Date" for the target ("TargetType"/"TargetCode", or every guest).</summary>
        public IList<Hashtable> QueryTHEventRoomInfo(Hashtable h)
        {
            // This is an inner join, so only events that have room-price rows appear, with one
            // result row per price.
            var q = new SqlText("select p.*, m.event_name, m.event_code, m.event_type, m.start_date, m.end_date, m.is_enable"
                + " from t_h_event_main m join t_h_event_room_price p on p.event_code = m.event_code and p.hotel_code = m.hotel_code where 1=1");
            return AreaDb.Rows(Filter(q, h));
        }

        private static SqlText Filter(SqlText q, Hashtable h)
        {
            // A key missing from the Hashtable reads as null.
            q.And("m.hotel_code = {0}", h["HotelCode"])
             .And("m.is_enable = {0}", h["IsEnable"])
             .And("m.event_type = {0}", h["EventType"])
             .And("m.event_code = {0}", h["EventCode"]);
            // Keeps only the events in force on that day. Times are dropped on both sides, so an
            // event that ends at 09:00 on 5 May still counts on 5 May.
            if (h["Date"] != null)
            {
                // Accepts a DateTime or a parseable string; a string that cannot be parsed throws
                // FormatException.
                DateTime day = Convert.ToDateTime(h["Date"]).Date;
                q.Add("and date(m.start_date) <= {0} and date(m.end_date) >= {1}", day, day);
            }
            // Either key on its own turns on the target test; the other key is then passed as
            // null.
            if (h["TargetType"] != null || h["TargetCode"] != null)
            {
                // An event passes when any of its targets has type 7, whatever type and code were
                // given; otherwise a target must match both the type and the code.
                q.Add("and exists (select 1 from t_h_event_target t where t.event_code = m.event_code and t.hotel_code = m.hotel_code"
                    + " and (t.target_type = 7 or (t.target_type = {0} and t.target_code = {1})))",
                    h["TargetType"], h["TargetCode"]);
            }
            // Returns the oldest id first, unlike the listings.
            return q.OrderBy("m.id");
        }
    }
}
