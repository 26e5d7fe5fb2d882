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
    public partial interface IUOrderRelaBusiness
    {
        List<Hashtable> QueryAllTUOrderRela(TUOrderRela obj);
        List<Hashtable> QueryAllTUOrderRela(TUOrderRela obj, PageUtil pageUtil);
        List<Hashtable> QueryCheckinFeat(TUOrderRela obj, PageUtil pageUtil);
        List<Hashtable> SearchOrderByRelaCode(TUOrderRela obj);
        List<Hashtable> SearchUAccountOtherDeatil(TUOrderRela obj);
        List<Hashtable> SearchUHistoryRelaCode(TUOrderRela obj);
        bool UpdateUOrderRela_code(TUOrderRela obj);
        bool UpdateUOrderRela_no(TUOrderRela obj, string qlyHotelCode, string hotelCode);
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class UOrderRelaBusiness
    {
        /// <summary>
        /// Adds to a relation row the columns of its order (live, or else checked out) that the row
        /// does not have, its room type's title, its standard's name, and the team name as groupname.
        /// </summary>
        private static Hashtable WithOrder(Hashtable rela)
        {
            string orderNo = Convert.ToString(rela["order_no"]);
            Hashtable order = null;
            if (orderNo.Length > 0)
            {
                order = AreaDb.FindRows(new TUOrder { OrderNo = orderNo }).FirstOrDefault();
                if (order == null)
                {
                    var h = AreaDb.Find(new TUHistoryOrder { CheckInno = orderNo }).FirstOrDefault();
                    if (h != null)
                    {
                        order = UOrderBusiness.HistoryRow(h);
                        order["is_history"] = 1;
                    }
                }
            }
            if (order != null)
                foreach (DictionaryEntry e in order)
                    if (!rela.ContainsKey(e.Key) || rela[e.Key] == null) rela[e.Key] = e.Value;
            // A row without an order (a team's main row) has an empty room, the guest file of the team's first member order, and the team's name and stay, as the deposit slip reads them.
            if (!rela.ContainsKey("room_no")) rela["room_no"] = rela["roomn"] ?? "";
            if (!rela.ContainsKey("archives_no")) rela["archives_no"] = "";
            var stay = order ?? rela;
            rela["standard_name"] = AreaDb.Scalar(new SqlText("select " + UOrderBusiness.StandardName + " from (select {0} as standard_type, {1} as standard) o", stay["standard_type"], stay["standard"]));
            string roomType = Convert.ToString(rela["room_type_code"]);
            if (roomType.Length > 0)
                rela["room_type_title"] = AreaDb.Find(new TRRoomType { RoomTypeCode = roomType, HotelCode = Convert.ToString(rela["hotelcode"]) }).Select(t => t.RoomTypeTitle).FirstOrDefault();
            string relaCode = Convert.ToString(rela["rela_code"]);
            if (relaCode.Length > 0)
            {
                var team = AreaDb.Find(new TUTeam { RelaCode = relaCode }).FirstOrDefault();
                if (team != null)
                {
                    rela["groupname"] = AreaDb.Get(team, "team_name") ?? AreaDb.Get(team, "name");
                    rela["team_name"] = rela["groupname"];
                    rela["team_in_time"] = AreaDb.Get(team, "in_time");
                    rela["team_out_time"] = AreaDb.Get(team, "out_time");
                    if (order == null)
                    {
                        rela["name"] = rela["name"] ?? rela["groupname"];
                        rela["check_in_time"] = rela["team_in_time"];
                        rela["due_check_out_time"] = rela["team_out_time"];
                        var first = AreaDb.Find(new TUOrderRela { RelaCode = relaCode }).Where(r => r.MainMark != "1" && !string.IsNullOrEmpty(r.OrderNo)).OrderBy(r => r.Id).FirstOrDefault();
                        if (first != null) rela["archives_no"] = WithOrder(AreaDb.ToRow(first))["archives_no"];
                    }
                }
            }
            return rela;
        }

        /// <summary>Relation rows with their orders' columns (live or checked out) and team name.</summary>
        public List<Hashtable> QueryAllTUOrderRela(TUOrderRela obj)
        {
            return QueryAllTUOrderRela(obj, null);
        }

        public List<Hashtable> QueryAllTUOrderRela(TUOrderRela obj, PageUtil pageUtil)
        {
            // The guest name and room number asked for are those of the row's order (live or checked out).
            var q = new SqlText("select r.* from t_u_order_rela r where 1=1").Example(Unselected(obj), "r")
                .And("(exists (select 1 from t_u_order o where o.order_no = r.order_no and o.name = {0})"
                    + " or exists (select 1 from t_u_history_order h where h.checkinno = r.order_no and h.name = {0}))", obj.Name)
                .And("(exists (select 1 from t_u_order o where o.order_no = r.order_no and o.room_no = {0})"
                    + " or exists (select 1 from t_u_history_order h where h.checkinno = r.order_no and h.roomno = {0}))", obj.Roomn)
                .OrderBy("r.id");
            var rows = AreaDb.Rows(Selected(obj, q), pageUtil).Select(WithOrder).ToList();
            // The order inquiry's export: the guest's phone (tele, as QueryUOrderRela gives it) and what the order was charged.
            foreach (var row in rows)
            {
                row["tele"] = AreaDb.Scalar(new SqlText("select mobile from t_u_guest where archives_no = {0} limit 1", row["archives_no"]));
                row["consume_total_money"] = AreaDb.Scalar(new SqlText("select ifnull(sum(money), 0) from t_h_accounts where no = {0} and business_type like 'YW-SR%'", row["order_no"]));
            }
            return rows;
        }

        /// <summary>The relation row's filters less the name and room (the order's) and the selectors that <see cref="Selected"/> reads.</summary>
        private static TUOrderRela Unselected(TUOrderRela obj)
        {
            return AreaDb.Without(obj, "name", "roomn", "where_begintime", "where_endtime", "order_type", "third_order_no");
        }

        /// <summary>
        /// The selectors of the order inquiry and the guest screens, on the row's order (live, else checked out):
        /// _where_outtime–_where_outtime2 bound its departure (due, or checked out; one instant stands for its day, and with
        /// _where_begintime it is the stays due before that time), _where_endtime its arrival (check-in, or the booking's),
        /// _where_checkIntime–_where_checkIntime2 its check-in; _order_type is the order's type, and _third_order_no "1" or
        /// _where_condition "1" ask for an order without or with the channel's order number.
        /// </summary>
        private static SqlText Selected(TUOrderRela obj, SqlText q)
        {
            Func<string, string, string> ofOrder = (live, history) => "coalesce((select lo." + live + " from t_u_order lo where lo.order_no = r.order_no limit 1), "
                + "(select ho." + history + " from t_u_history_order ho where ho.checkinno = r.order_no limit 1)";
            string departure = ofOrder("due_check_out_time", "out_time") + ")", thirdNo = "ifnull(" + ofOrder("third_order_no", "third_order_no") + "), '')";
            string arrival = ofOrder("check_in_time", "checkintime") + ", (select v.in_time from t_u_reserve v where v.order_no = r.order_no limit 1))";
            DateTime? from = obj.WhereOuttime, to = AreaDb.DayEnd(obj.WhereOuttime2);
            if (obj.WhereBegintime != null) { from = null; to = obj.WhereBegintime; }
            else if (from != null && from == obj.WhereOuttime2) { from = from.Value.Date; to = from.Value.AddDays(1); }
            q.And(departure + " >= {0}", from).And(departure + " < {0}", to).And(arrival + " < {0}", obj.WhereEndtime)
                .And(arrival + " >= {0}", obj.WhereCheckIntime).And(arrival + " < {0}", AreaDb.DayEnd(obj.WhereCheckIntime2))
                .And(ofOrder("order_type", "order_type") + ") = {0}", obj.OrderType);
            if (obj.ThirdOrderNo == "1") q.Add("and " + thirdNo + " = ''");
            if (obj.WhereCondition == "1") q.Add("and " + thirdNo + " <> ''");
            return q;
        }

        /// <summary>
        /// Relation rows of stays in house or checked out, of the states asked for (a quoted list), with the guest name,
        /// check-in, due-out and out times of their orders and the team's name and times; as the check-in performance
        /// reports read them, each stay's room fee (YW-SR-FF%), its room nights, its other charges (YW-SR%), its room
        /// type's title and its check-in operator (a left stay's history inoperator) with the operator's name as cashier.
        /// </summary>
        public List<Hashtable> QueryCheckinFeat(TUOrderRela obj, PageUtil pageUtil)
        {
            var q = new SqlText("select r.* from t_u_order_rela r where (exists (select 1 from t_u_order o where o.order_no = r.order_no)"
                    + " or exists (select 1 from t_u_history_order h where h.checkinno = r.order_no))")
                .Example(AreaDb.Without(obj, "in_state"), "r").In("r.in_state", obj.InState).OrderBy("r.id desc");
            var rows = AreaDb.Rows(q, pageUtil).Select(WithOrder).ToList();
            foreach (var row in rows)
            {
                row["guestName"] = row["name"];
                row["duecheckouttime"] = row["due_outtime"] = row["due_check_out_time"];
                row["out_time"] = row["out_time"] ?? row["due_check_out_time"];
                row["in_creater"] = row["in_creater"] ?? row["inoperator"];
                row["cashier"] = AreaDb.Scalar(new SqlText("select name from t_h_user where user_id = {0} limit 1", row["in_creater"]));
                row["room_type"] = row["room_type_title"];
                const string fee = "business_type like 'YW-SR-FF%'";
                var sums = AreaDb.Rows(new SqlText("select ifnull(sum(case when " + fee + " then money end), 0) as roomfee, ifnull(sum(case when " + fee + " then room_night_no end), 0) as jys,"
                    + " ifnull(sum(case when " + fee + " then 0 else money end), 0) as consume from t_h_accounts where no = {0} and business_type like 'YW-SR%'", row["order_no"])).Single();
                foreach (DictionaryEntry e in sums) row[e.Key] = e.Value;
            }
            return rows;
        }

        /// <summary>The orders of a relation group, with their relation rows.</summary>
        public List<Hashtable> SearchOrderByRelaCode(TUOrderRela obj)
        {
            return AreaDb.FindRows(obj).Select(WithOrder).ToList();
        }

        /// <summary>The other orders of the group the given order belongs to (not the order itself).</summary>
        public List<Hashtable> SearchUAccountOtherDeatil(TUOrderRela obj)
        {
            string relaCode = obj.RelaCode;
            if (string.IsNullOrEmpty(relaCode) && !string.IsNullOrEmpty(obj.OrderNo))
            {
                var own = AreaDb.Find(new TUOrderRela { OrderNo = obj.OrderNo, Hotelcode = obj.Hotelcode }).FirstOrDefault();
                if (own == null) return new List<Hashtable>();
                relaCode = own.RelaCode;
            }
            return AreaDb.FindRows(new TUOrderRela { RelaCode = relaCode, Hotelcode = obj.Hotelcode })
                .Where(r => string.IsNullOrEmpty(obj.OrderNo) || Convert.ToString(r["order_no"]) != obj.OrderNo)
                .Select(WithOrder).ToList();
        }

        /// <summary>Checked-out orders of a relation group.</summary>
        public List<Hashtable> SearchUHistoryRelaCode(TUOrderRela obj)
        {
            var result = new List<Hashtable>();
            foreach (var rela in AreaDb.Find(obj))
                foreach (var h in AreaDb.Find(new TUHistoryOrder { CheckInno = rela.OrderNo }))
                {
                    var row = UOrderBusiness.HistoryRow(h);
                    row["rela_code"] = rela.RelaCode;
                    result.Add(row);
                }
            return result;
        }

        /// <summary>Writes the set fields to every relation row of the group.</summary>
        public bool UpdateUOrderRela_code(TUOrderRela obj)
        {
            return AreaDb.UpdateWhere(obj, "rela_code", "hotelcode", "!order_no", "!related_order_no", "!main_mark");
        }

        /// <summary>Writes the set fields to the relation row of the order.</summary>
        public bool UpdateUOrderRela_no(TUOrderRela obj, string qlyHotelCode, string hotelCode)
        {
            // The row is found by its order number; an empty relation code leaves the row's relation as it is.
            if (!AreaDb.IsSet(obj.RelaCode))
                return AreaDb.UpdateWhere(obj, "order_no", "hotelcode", "!rela_code");
            return AreaDb.UpdateWhere(obj, "order_no", "hotelcode");
        }
    }
}
