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

namespace MELREVIO.Server.Business.User
{
    public partial interface IUOrderBusiness
    {
        List<Hashtable> SearchAllOrder(TUOrder obj, PageUtil pageUtil);
        List<Hashtable> SearchAllOrderRela(TUOrder obj);
        List<Hashtable> SearchOrderByOrderRela(TUOrder obj);
        List<Hashtable> SearchOrderInfo(TUOrder obj);
        List<Hashtable> SelectYLRoom(TUOrder obj);
        List<TodayYLOrder> SelectTodayYLOrder(TUOrder obj);
        List<FJOrderModel> SelectFjOrder(TUOrder obj);
        List<CheckInOrderTotal> SelectCheckInOrderTotal(TUOrder obj);
        bool UpdateUOrderGuest(TUOrder obj, string qlyHotelCode, string hotelCode);
        bool UpdateUOrder_offline(TUOrder obj, string qlyHotelCode, string hotelCode);
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class UOrderBusiness
    {
        /// <summary>The live order's columns that a history order gives under other names.</summary>
        private static readonly Dictionary<string, string> HistoryNames = new Dictionary<string, string>
        {
            { "order_no", "checkinno" }, { "room_no", "roomno" }, { "room_type_code", "roomtypecode" },
            { "check_in_time", "checkintime" }, { "due_check_out_time", "duecheckouttime" }
        };

        /// <summary>
        /// Orders with their relation row (rela_code, main_mark, group_mark, in_state), InState1 being the relation row's state, paged;
        /// an order that has left (checked out) is its history order under the live table's names; CustomerType is the picked
        /// customer's type as the check-in sets it from the guest source (1 会员, 2 单位, 3 中介).
        /// </summary>
        public List<Hashtable> SearchAllOrder(TUOrder obj, PageUtil pageUtil)
        {
            var live = AreaDb.Columns("t_u_order").ToList();
            var gone = AreaDb.Columns("t_u_history_order");
            string orders = "(select `" + string.Join("`, `", live) + "` from t_u_order union all select "
                + string.Join(", ", live.Select(c => HistoryNames.TryGetValue(c, out var h) ? h : gone.Contains(c) ? "`" + c + "`" : "null"))
                + " from t_u_history_order h where not exists (select 1 from t_u_order x where x.order_no = h.checkinno))";
            var q = new SqlText("select r.*, o.*, case o.market_type when {0} then '1' when {1} then '2' when {2} then '3' end as CustomerType from " + orders
                    + " o left join t_u_order_rela r on r.order_no = o.order_no where 1=1", "会员", "单位", "中介")
                .Example(AreaDb.Without(obj, "in_state1"), "o").And("r.in_state = {0}", obj.InState1).OrderBy("o.id");
            return AreaDb.Rows(q, pageUtil);
        }

        /// <summary>All orders of the relation group the given order belongs to (in the relation state InState1, when given), with their relation rows (id is the order's, RoomNumber its room).</summary>
        public List<Hashtable> SearchAllOrderRela(TUOrder obj)
        {
            var q = new SqlText("select o.*, r.*, o.id, o.room_no as RoomNumber from t_u_order_rela r join t_u_order o on o.order_no = r.order_no where 1=1");
            if (!string.IsNullOrEmpty(obj.RelaCode))
                q.And("r.rela_code = {0}", obj.RelaCode);
            else
                q.Add("and r.rela_code in (select x.rela_code from t_u_order_rela x where x.order_no = {0})", obj.OrderNo);
            q.And("o.hotelcode = {0}", obj.Hotelcode).And("r.in_state = {0}", obj.InState1);
            return AreaDb.Rows(q.OrderBy("r.id"));
        }

        /// <summary>Orders (with relation rows) matching the example, by relation when one is given.</summary>
        public List<Hashtable> SearchOrderByOrderRela(TUOrder obj)
        {
            return SearchAllOrderRela(obj);
        }

        /// <summary>
        /// The order's row; an order already checked out is read from the history orders
        /// (room_no and name as in the live table).
        /// </summary>
        public List<Hashtable> SearchOrderInfo(TUOrder obj)
        {
            var rows = AreaDb.FindRows(obj);
            if (rows.Count > 0 || string.IsNullOrEmpty(obj.OrderNo)) return rows;
            foreach (var h in AreaDb.Find(new TUHistoryOrder { CheckInno = obj.OrderNo, Hotelcode = obj.Hotelcode }))
                rows.Add(HistoryRow(h));
            return rows;
        }

        /// <summary>A history order as a row, with the live order's names for its order number, room, room type and times.</summary>
        internal static Hashtable HistoryRow(TUHistoryOrder h)
        {
            var row = AreaDb.ToRow(h);
            foreach (var n in HistoryNames) row[n.Key] = row[n.Value];
            return row;
        }

        private List<TUOrder> DueOutToday(TUOrder obj)
        {
            DateTime today = DateTime.Today;
            return AreaDb.Find(obj).Where(o =>
            {
                var due = AreaDb.Get<DateTime?>(o, "due_check_out_time");
                return due.HasValue && due.Value.Date <= today;
            }).ToList();
        }

        /// <summary>In-house orders due to leave today (rows with room_no and room_type_code).</summary>
        public List<Hashtable> SelectYLRoom(TUOrder obj)
        {
            return DueOutToday(obj).Select(AreaDb.ToRow).ToList();
        }

        /// <summary>Orders due to leave today, for the due-out report.</summary>
        public List<TodayYLOrder> SelectTodayYLOrder(TUOrder obj)
        {
            return DueOutToday(obj).Select(AreaDb.Map<TodayYLOrder>).ToList();
        }

        /// <summary>
        /// Reopened stays within the check-in range: live orders whose stay was settled before
        /// (a history order with the same order number exists).
        /// </summary>
        public List<FJOrderModel> SelectFjOrder(TUOrder obj)
        {
            DateTime? from = AreaDb.Get<DateTime?>(obj, "check_in_time"), to = AreaDb.Get<DateTime?>(obj, "due_check_out_time");
            return AreaDb.Find(new TUOrder { Hotelcode = obj.Hotelcode })
                .Where(o => InRange(AreaDb.Get<DateTime?>(o, "check_in_time"), from, to)
                            && AreaDb.Count(new TUHistoryOrder { CheckInno = o.OrderNo }) > 0)
                .Select(AreaDb.Map<FJOrderModel>).ToList();
        }

        /// <summary>Check-in orders (live and checked out) whose check-in time falls in the range.</summary>
        public List<CheckInOrderTotal> SelectCheckInOrderTotal(TUOrder obj)
        {
            DateTime? from = AreaDb.Get<DateTime?>(obj, "check_in_time"), to = AreaDb.Get<DateTime?>(obj, "due_check_out_time");
            var live = AreaDb.Find(new TUOrder { Hotelcode = obj.Hotelcode })
                .Where(o => InRange(AreaDb.Get<DateTime?>(o, "check_in_time"), from, to))
                .Select(AreaDb.Map<CheckInOrderTotal>);
            var gone = new UOrderRelaBusiness().RowsAs<CheckInOrderTotal>(AreaDb.Find(new TUHistoryOrder { Hotelcode = obj.Hotelcode })
                .Where(h => InRange(AreaDb.Get<DateTime?>(h, "checkintime"), from, to))
                .Select(HistoryRow).ToList());
            return live.Concat(gone).ToList();
        }

        internal static bool InRange(DateTime? value, DateTime? from, DateTime? to)
        {
            if (!value.HasValue) return !from.HasValue && !to.HasValue;
            return (!from.HasValue || value.Value >= from.Value.Date) && (!to.HasValue || value.Value < to.Value.Date.AddDays(1));
        }

        /// <summary>Writes the guest fields of the order named by its order number.</summary>
        public bool UpdateUOrderGuest(TUOrder obj, string qlyHotelCode, string hotelCode)
        {
            return AreaDb.UpdateWhere(obj, "order_no");
        }

        /// <summary>Marks an order as taken over from an offline (credit) channel.</summary>
        public bool UpdateUOrder_offline(TUOrder obj, string qlyHotelCode, string hotelCode)
        {
            return AreaDb.Update(obj, "order_no");
        }
    }
}
