/*
 * Builds member reports and look-ups. Some queries run SQL through SqlText with example filters;
 * others load members by example, then walk each member's history orders, account entries or
 * unit-account entries through AreaDb and build Hashtable rows in memory. Filter fields that are
 * not member columns (where_begintime, where_endtime, project_name, cardnos) are read first and
 * stripped with AreaDb.Without before the example search. In-memory reports set the total on
 * PageUtil and then slice with Page; CardPayments feeds the card transaction list, the card record
 * report and both consumption rankings. The member-type part runs a bulk link-code update and
 * hashtable-keyed look-ups.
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
using MELREVIO.Server.Common;

namespace MELREVIO.Server.Business.User
{
    public partial interface IUMemberBusiness
    {
        List<Hashtable> QueryUMember(TUMember obj);
        List<Hashtable> QueryUMemberList(TUMember obj, PageUtil pageUtil);
        List<Hashtable> QueryUMember_third(TUMember obj);
        List<Hashtable> QueryTuMemberHis(TUMember obj);
        List<Hashtable> QueryTuMembeRecharge(TUMember obj);
        List<Hashtable> QueryTuMembeConsume(TUMember obj, PageUtil pageUtil);
        List<Hashtable> QueryTuMemberSales(TUMember obj, PageUtil pageUtil);
        List<Hashtable> QueryTuMembeCardConsume(TUMember obj, PageUtil pageUtil);
        List<Hashtable> SelectTuMembeCardRecord(ReportInPutPar rip);
        List<MemberConsumptionRanking> QueryMemberConsumptionRanking(ReportInPutPar rip);
        List<MemberConsumptionRankingDetails> QueryMemberConsumptionRankingDetails(ReportInPutPar rip);
        bool UpdateUMember_addMoney(TUMember obj, string qlyHotelCode, string hotelCode);
    }

    public partial interface IUMemberTypeBusiness
    {
        bool UpdateMemberTypeByLink(TUMemberType obj);
        List<Hashtable> SelectTUMemberType_qly(Hashtable obj);
        List<Hashtable> SelectTRHourRoomPrice_qly(Hashtable obj);
        List<Hashtable> SelectTRSpecialRoomPrice_qly(Hashtable obj);
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class UMemberBusiness
    {
        /// <summary>
        /// Members matching the example; with WhereBeginTime set, only those whose guest archive has
        /// that day's birthday (month and day).
        /// </summary>
        public List<Hashtable> QueryUMember(TUMember obj)
        {
            // Only the month and day are compared, so a WhereBeginTime of 14 March in any year
            // matches guests born on 14 March of any year.
            var birthday = AreaDb.Get<DateTime?>(obj, "where_begintime");
            // Both time fields are stripped so the example search does not treat them as member
            // columns.
            var q = new SqlText("select m.* from t_u_member m where 1=1").Example(AreaDb.Without(obj, "where_begintime", "where_endtime"), "m");
            // Without a birthday, every member matching the example is returned; with one, a
            // member whose archives_no has no guest row never passes the exists test.
            if (birthday.HasValue)
                q.Add("and exists (select 1 from t_u_guest g where g.archives_no = m.archives_no and month(g.birthday) = {0} and dayofmonth(g.birthday) = {1})",
                    birthday.Value.Month, birthday.Value.Day);
            return AreaDb.Rows(q.OrderBy("m.id"));
        }

        /// <summary>Members with their card type's and guest archive's columns as QueryUMemberAndGuest gives them, paged.</summary>
        public List<Hashtable> QueryUMemberList(TUMember obj, PageUtil pageUtil)
        {
            // Left joins keep members that have no type or guest row, and a type attaches only
            // when both type_code and hotel_code match. All three tables have an id, so the type
            // and guest ids are also exposed as type_id and guest_id.
            var q = new SqlText("select t.*, g.*, m.*, g.id as guest_id, t.id as type_id from t_u_member m left join t_u_member_type t on t.type_code = m.member_type and t.hotel_code = m.hotel_code"
                    + " left join t_u_guest g on g.archives_no = m.archives_no where 1=1")
                .Example(obj, "m").OrderBy("m.id desc");
            return AreaDb.Rows(q, pageUtil);
        }

        /// <summary>Partner lookup of a member by account, card (CardNos: either card field) or phone.</summary>
        public List<Hashtable> QueryUMember_third(TUMember obj)
        {
            // CardNos is not a column: it is cleared while the example is built, matched against
            // both card_no and acc_no, then put back so the caller's object ends as it began.
            string cards = obj.CardNos;
            obj.CardNos = null;
            var q = new SqlText("select * from t_u_member where 1=1").Example(obj)
                .And("(card_no = {0} or acc_no = {0})", cards);
            obj.CardNos = cards;
            return AreaDb.Rows(q.OrderBy("id"));
        }

        /// <summary>The history orders of a member (those charged to the member's account).</summary>
        private static List<TUHistoryOrder> Stays(TUMember m)
        {
            // The account number is set by column name; a member without an AccNo gets an empty
            // list and no search runs.
            var example = new TUHistoryOrder();
            AreaDb.Set(example, "member_acc_no", m.AccNo);
            return string.IsNullOrEmpty(m.AccNo) ? new List<TUHistoryOrder>() : AreaDb.Find(example);
        }

        /// <summary>The member's past stays.</summary>
        public List<Hashtable> QueryTuMemberHis(TUMember obj)
        {
            // One row per history order of every matching member: HistoryRow's columns plus the
            // member's card, account and type, so a member with three stays gives three rows and
            // one with none gives none.
            var rows = new List<Hashtable>();
            foreach (var m in AreaDb.Find(obj))
                foreach (var h in Stays(m))
                {
                    var row = UOrderBusiness.HistoryRow(h);
                    row["card_no"] = m.CardNo;
                    row["acc_no"] = m.AccNo;
                    row["member_type"] = m.MemberType;
                    rows.Add(row);
                }
            return rows;
        }

        /// <summary>The member's recharges (member card account entries of the recharge type).</summary>
        public List<Hashtable> QueryTuMembeRecharge(TUMember obj)
        {
            var rows = new List<Hashtable>();
            foreach (var m in AreaDb.Find(obj))
                foreach (var a in AreaDb.Find(new THAccounts { CustomAccNo = m.AccNo, BusinessType = Constants.YYXM15 }))
                {
                    // Each row is the entry's own columns plus the member's card, account, name
                    // and type.
                    var row = AreaDb.ToRow(a);
                    row["card_no"] = m.CardNo;
                    row["acc_no"] = m.AccNo;
                    row["name"] = m.Name;
                    row["member_type"] = m.MemberType;
                    rows.Add(row);
                }
            return rows;
        }

        /// <summary>
        /// Stays of members (their history orders) that ended from WhereBeginTime up to WhereEndTime, with the member's card,
        /// type and name; the page carries their total.
        /// </summary>
        public List<Hashtable> QueryTuMembeConsume(TUMember obj, PageUtil pageUtil)
        {
            var rows = new List<Hashtable>();
            DateTime? from = AreaDb.Get<DateTime?>(obj, "where_begintime"), to = AreaDb.Get<DateTime?>(obj, "where_endtime");
            // The time fields are stripped before the member search because they filter stays, not
            // members.
            foreach (var m in AreaDb.Find(AreaDb.Without(obj, "where_begintime", "where_endtime")))
                foreach (var h in Stays(m))
                {
                    var outTime = AreaDb.Get<DateTime?>(h, "out_time");
                    // The range is half-open: a stay counts when out_time >= from and out_time <
                    // to, and a null bound is not applied. With from 1 May and to 2 May, an
                    // out_time of 1 May 23:59 counts and 2 May 00:00 does not. A stay with no
                    // out_time is skipped whenever either bound is set, because lifted comparisons
                    // with null are false.
                    if ((from.HasValue && !(outTime >= from)) || (to.HasValue && !(outTime < to))) continue;
                    var row = new Hashtable();
                    row["order_no"] = AreaDb.Get(h, "checkinno");
                    row["member_type"] = m.MemberType;
                    row["room_no"] = AreaDb.Get(h, "roomno");
                    row["card_no"] = m.CardNo;
                    row["name"] = m.Name;
                    row["remark"] = AreaDb.Get(h, "remark");
                    // create_time in the row carries the stay's out_time.
                    row["create_time"] = AreaDb.Get(h, "out_time");
                    row["hotelcode"] = AreaDb.Get(h, "hotelcode");
                    rows.Add(row);
                }
            // The total is set before slicing, so it counts every matching stay, not only those on
            // this page.
            if (pageUtil != null) pageUtil.setTotalCount(rows.Count);
            return Page(rows, pageUtil);
        }

        /// <summary>
        /// No PageUtil or a Pagesize of zero or less returns every row; a PageIndex below 1 counts
        /// as 1. With Pagesize 10 and PageIndex 3, rows 20 to 29 come back, and a page past the end
        /// is empty.
        /// </summary>
        internal static List<Hashtable> Page(List<Hashtable> rows, PageUtil pageUtil)
        {
            if (pageUtil == null || pageUtil.Pagesize <= 0) return rows;
            int index = pageUtil.PageIndex < 1 ? 1 : pageUtil.PageIndex;
            return rows.Skip((index - 1) * pageUtil.Pagesize).Take(pageUtil.Pagesize).ToList();
        }

        /// <summary>Member cards sold (members with their salesman and grant date), paged.</summary>
        public List<Hashtable> QueryTuMemberSales(TUMember obj, PageUtil pageUtil)
        {
            // Sorted by id, newest first, with paging done by AreaDb.FindRows.
            return AreaDb.FindRows(obj, pageUtil, "id desc");
        }

        /// <summary>
        /// Collects the given members' account entries of business type Constants.YYXM12 whose
        /// create_time is in range according to UOrderBusiness.InRange. Each row adds the member's
        /// fields and, through the entry's no, the room, guest name and stay times of the matching
        /// current or history order.
        /// </summary>
        private static List<Hashtable> CardPayments(IEnumerable<TUMember> members, DateTime? from, DateTime? to)
        {
            var rows = new List<Hashtable>();
            foreach (var m in members)
                foreach (var a in AreaDb.Find(new THAccounts { CustomAccNo = m.AccNo, BusinessType = Constants.YYXM12 }))
                {
                    var time = AreaDb.Get<DateTime?>(a, "create_time");
                    // A member without an AccNo contributes nothing; the check runs per entry
                    // after the search.
                    if (string.IsNullOrEmpty(m.AccNo) || !UOrderBusiness.InRange(time, from, to)) continue;
                    var row = AreaDb.ToRow(a);
                    string no = AreaDb.Get<string>(a, "no");
                    row["order_no"] = no;
                    row["member_type"] = m.MemberType;
                    row["card_no"] = m.CardNo;
                    row["name"] = m.Name;
                    row["time"] = time;
                    // The current order is looked up first; only when none matches is the history
                    // order with the same check-in number used, and both fill the same row keys.
                    // When neither is found, those keys are absent from the row.
                    var order = AreaDb.Find(new TUOrder { OrderNo = no }).FirstOrDefault();
                    if (order != null)
                    {
                        row["room_no"] = order.RoomNo;
                        row["ordername"] = order.Name;
                        row["checkintime"] = AreaDb.Get(order, "check_in_time");
                        row["out_time"] = AreaDb.Get(order, "due_check_out_time");
                    }
                    else
                    {
                        // An empty no skips the history search.
                        var h = string.IsNullOrEmpty(no) ? null : AreaDb.Find(new TUHistoryOrder { CheckInno = no }).FirstOrDefault();
                        if (h != null)
                        {
                            row["room_no"] = AreaDb.Get(h, "roomno");
                            row["ordername"] = AreaDb.Get(h, "name");
                            row["checkintime"] = AreaDb.Get(h, "checkintime");
                            row["out_time"] = AreaDb.Get(h, "out_time");
                        }
                    }
                    rows.Add(row);
                }
            return rows;
        }

        /// <summary>
        /// The member cards' transactions, latest first: the card account's entries (recharges and bonuses) and the
        /// payments made with the cards, in the range (where_begintime, where_endtime) and of the project chosen; CardNos is
        /// one card (either card field), as in QueryUMember_third.
        /// </summary>
        public List<Hashtable> QueryTuMembeCardConsume(TUMember obj, PageUtil pageUtil)
        {
            DateTime? from = AreaDb.Get<DateTime?>(obj, "where_begintime"), to = AreaDb.Get<DateTime?>(obj, "where_endtime");
            string project = AreaDb.Get<string>(obj, "project_name"), cards = obj.CardNos;
            // After the filter fields are stripped, cards keeps members whose CardNo or AccNo
            // equals it, so one value finds a member through either field; an empty value keeps
            // them all.
            var members = AreaDb.Find(AreaDb.Without(obj, "where_begintime", "where_endtime", "project_name", "cardnos"))
                .Where(m => string.IsNullOrEmpty(cards) || m.CardNo == cards || m.AccNo == cards).ToList();
            // Card payments come first. Unit-account entries of type YYXM12 are then skipped, so
            // payments come only from CardPayments.
            var rows = CardPayments(members, from, to);
            foreach (var m in members.Where(m => !string.IsNullOrEmpty(m.AccNo)))
                foreach (var u in AreaDb.Find(new THUnitAccount { CustomAcc = m.AccNo }))
                {
                    var time = AreaDb.Get<DateTime?>(u, "time");
                    if (u.BusinessType == Constants.YYXM12 || !UOrderBusiness.InRange(time, from, to)) continue;
                    var row = AreaDb.ToRow(u);
                    row["member_type"] = m.MemberType;
                    row["card_no"] = m.CardNo;
                    row["name"] = m.Name;
                    rows.Add(row);
                }
            // project must be a prefix of business_type. Rows then sort by time, newest first, and
            // a row whose time is not a DateTime counts as DateTime.MinValue and goes last.
            // Payment rows took time from create_time, unit rows from their own time column.
            rows = rows.Where(r => string.IsNullOrEmpty(project) || Convert.ToString(r["business_type"]).StartsWith(project))
                .OrderByDescending(r => r["time"] as DateTime? ?? DateTime.MinValue).ToList();
            if (pageUtil != null) pageUtil.setTotalCount(rows.Count);
            return Page(rows, pageUtil);
        }

        private static List<TUMember> Members(ReportInPutPar rip)
        {
            // Only the report's hotel code filters members here; callers apply the date range
            // themselves.
            return AreaDb.Find(new TUMember { HotelCode = AreaDb.Get<string>(rip, "hotel_code") });
        }

        /// <summary>Member-card payments and top-ups of the hotel in the report's date range, of the card, business type and operator chosen.</summary>
        public List<Hashtable> SelectTuMembeCardRecord(ReportInPutPar rip)
        {
            // The report's fields are mapped onto a member example so that QueryTuMembeCardConsume
            // does the work; with no PageUtil, every row comes back.
            var cards = new TUMember { HotelCode = AreaDb.Get<string>(rip, "hotel_code"), CardNo = AreaDb.Get<string>(rip, "member_card"), WhereBeginTime = AreaDb.Get<DateTime?>(rip, "start_time"), WhereEndTime = AreaDb.Get<DateTime?>(rip, "end_time"), ProjectName = AreaDb.Get<string>(rip, "business_type") };
            string creater = AreaDb.Get<string>(rip, "creater");
            // An empty creater keeps all rows; otherwise the row's creater must equal it exactly.
            return QueryTuMembeCardConsume(cards, null).Where(r => string.IsNullOrEmpty(creater) || creater.Equals(r["creater"])).ToList();
        }

        /// <summary>Members ranked by what they paid by card in the report's range, highest first.</summary>
        public List<MemberConsumptionRanking> QueryMemberConsumptionRanking(ReportInPutPar rip)
        {
            DateTime? from = AreaDb.Get<DateTime?>(rip, "start_time"), to = AreaDb.Get<DateTime?>(rip, "end_time");
            var ranked = new List<KeyValuePair<decimal, MemberConsumptionRanking>>();
            foreach (var m in Members(rip))
            {
                // Each payment's money is summed, a missing value counting as 0; payments of 120
                // and 80 give 200. A member whose total is 0 is left out of the ranking.
                decimal sum = CardPayments(new[] { m }, from, to).Sum(r => Convert.ToDecimal(r["money"] ?? 0m));
                if (sum == 0) continue;
                var rank = AreaDb.Map<MemberConsumptionRanking>(m);
                AreaDb.Set(rank, "money", sum);
                ranked.Add(new KeyValuePair<decimal, MemberConsumptionRanking>(sum, rank));
            }
            // Members with equal totals keep their search order, because OrderByDescending is a
            // stable sort.
            return ranked.OrderByDescending(r => r.Key).Select(r => r.Value).ToList();
        }

        /// <summary>The card payments behind the ranking, one row per payment.</summary>
        public List<MemberConsumptionRankingDetails> QueryMemberConsumptionRankingDetails(ReportInPutPar rip)
        {
            DateTime? from = AreaDb.Get<DateTime?>(rip, "start_time"), to = AreaDb.Get<DateTime?>(rip, "end_time");
            var result = new List<MemberConsumptionRankingDetails>();
            foreach (var m in Members(rip))
                foreach (var row in CardPayments(new[] { m }, from, to))
                {
                    // Each detail starts from the member's mapped fields and takes order number,
                    // money and room number from one payment; a member with no payments in range
                    // adds nothing.
                    var d = AreaDb.Map<MemberConsumptionRankingDetails>(m);
                    AreaDb.Set(d, "order_no", row["order_no"]);
                    AreaDb.Set(d, "money", row["money"]);
                    AreaDb.Set(d, "room_no", row["room_no"]);
                    result.Add(d);
                }
            return result;
        }

        /// <summary>Adds the consumed amount (BalanceS) to the member named by the account number.</summary>
        public bool UpdateUMember_addMoney(TUMember obj, string qlyHotelCode, string hotelCode)
        {
            // The addition happens in SQL, so it adds to the stored balance_s instead of
            // overwriting it. A null balance_s counts as 0 and a null BalanceS adds 0. Every row
            // with this acc_no is updated, and the result is true when at least one row changed.
            var q = new SqlText("update t_u_member set balance_s = ifnull(balance_s, 0) + {0} where acc_no = {1}", obj.BalanceS ?? 0m, obj.AccNo);
            return AreaDb.Execute(q) > 0;
        }
    }

    public partial class UMemberTypeBusiness
    {
        /// <summary>Gives the chain's link code to the member types that have none yet.</summary>
        public bool UpdateMemberTypeByLink(TUMemberType obj)
        {
            // Rows with a null or empty link_code get obj.LinkCode; rows that already have one
            // keep it.
            var q = new SqlText("update t_u_member_type set link_code = {0} where link_code is null or link_code = ''", obj.LinkCode);
            AreaDb.Execute(q);
            // Always true, however many rows were updated.
            return true;
        }

        /// <summary>Member types (filter keyed by property names) for the room-trend parameters.</summary>
        public List<Hashtable> SelectTUMemberType_qly(Hashtable obj)
        {
            // The hashtable's keys name TUMemberType properties; FromHashtable builds the example
            // that FindRows then searches by.
            return AreaDb.FindRows(AreaDb.FromHashtable<TUMemberType>(obj));
        }

        /// <summary>Hourly-room prices (filter keyed by property names) for the room-trend parameters.</summary>
        public List<Hashtable> SelectTRHourRoomPrice_qly(Hashtable obj)
        {
            // Keys name TRHourRoomPrice properties and become the example for FindRows.
            return AreaDb.FindRows(AreaDb.FromHashtable<TRHourRoomPrice>(obj));
        }

        /// <summary>Holiday (special) room prices (filter keyed by property names) for the room-trend parameters.</summary>
        public List<Hashtable> SelectTRSpecialRoomPrice_qly(Hashtable obj)
        {
            // Keys name TRSpecialRoomPrice properties and become the example for FindRows.
            return AreaDb.FindRows(AreaDb.FromHashtable<TRSpecialRoomPrice>(obj));
        }
    }
}
