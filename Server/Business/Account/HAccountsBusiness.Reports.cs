/*
 * Report queries over t_h_accounts. Business-type codes are grouped under named keys, and
 * AccSql.Sums or AccSql.Total turn each list into summed columns over the entries that pass a
 * filter. Codes may carry the SQL % wildcard or a leading '-' or '!', and AccSql applies those
 * marks. The daily report combines several such sums with room counts into one row. The analysis
 * reports group room-charge entries by order, and the invoiced reports keep only orders whose
 * relation row has invoic_time set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Report;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Reports over the accounts, each computed in one query from the accounts, orders and rooms tables.</summary>
    public partial class HAccountsBusiness
    {
        /// <summary>Entries already recorded for a partner's transaction (HotelCode and BusinessDetail).</summary>
        public List<THAccounts> SearchTHAccountsAgain(THAccounts obj)
        {
            // Passes the example straight to SearchHAccounts, so matching follows that method's
            // rules.
            return SearchHAccounts(obj);
        }

        /// <summary>
        /// Each key becomes one column of the daily row, summed over the listed codes. hysum covers
        /// every YW-CZ-SR code, and hyqtcz starts from the same pattern with the named top-up codes
        /// marked '!'. dwgz and zjgz split out the two codes that qtgz sums together.
        /// </summary>
        private static readonly Dictionary<string, string[]> DayKeys = new Dictionary<string, string[]>
        {
            { "qtxj", new[] { "YW-JS-YJ-XJ", "YW-JS-DJ-XJ", "YW-JS-SK-XJ", "-YW-JS-TK-XJ" } },
            { "qtsk", new[] { "YW-JS-YJ-YHK", "YW-JS-DJ-YHK", "YW-JS-SK-YHK", "-YW-JS-TK-YHK" } },
            { "qtzp", new[] { "YW-JS-ZP" } },
            { "qthy", new[] { "YW-JS-SK-HYK" } },
            { "qtgz", new[] { "YW-JS-GZ-DW", "YW-JS-GZ-ZJ" } },
            { "qtmd", new[] { "YW-JS-MD" } },
            { "qtdjj", new[] { "YW-JS-DJJ" } },
            { "qtqt", new[] { "YW-JS-ZDY%", "YW-JS-JFZF", "YW-JS-SK-JFZF", "YW-JS-SK-AliCreditIn", "YW-JS-SK-CripIn" } },
            { "hyxjcz", new[] { "YW-CZ-SR-XJ" } },
            { "hyskcz", new[] { "YW-CZ-SR-YHK" } },
            { "hyalicz", new[] { "YW-CZ-SR-Ali" } },
            { "hywxincz", new[] { "YW-CZ-SR-WXin" } },
            { "hyzscz", new[] { "YW-CZ-SR-ZS", "YW-CZ-ZS" } },
            { "hyqtcz", new[] { "YW-CZ-SR%", "!YW-CZ-SR-XJ", "!YW-CZ-SR-YHK", "!YW-CZ-SR-Ali", "!YW-CZ-SR-WXin", "!YW-CZ-SR-ZS" } },
            { "hysum", new[] { "YW-CZ-SR%" } },
            { "dwgz", new[] { "YW-JS-GZ-DW" } },
            { "zjgz", new[] { "YW-JS-GZ-ZJ" } },
        };

        /// <summary>
        /// Same shape as DayKeys, but these codes are summed over t_h_unit_account, not
        /// t_h_accounts.
        /// </summary>
        private static readonly Dictionary<string, string[]> UnitDayKeys = new Dictionary<string, string[]>
        {
            { "dwxj", new[] { "YW-DWYSK-XJ" } },
            { "dwsk", new[] { "YW-DWYSK-YHK" } },
            { "dwzp", new[] { "YW-DWYSK-ZP" } },
            { "dwali", new[] { "YW-DWYSK-AliPay" } },
            { "dwwxin", new[] { "YW-DWYSK-WXinPay" } },
            { "ysshxj", new[] { "YW-DWJS-SK-XJ", "-YW-DWJS-TK-XJ" } },
            { "ysshsk", new[] { "YW-DWJS-SK-YHK", "-YW-DWJS-TK-YHK" } },
            { "ysshzp", new[] { "YW-DWJS-ZP" } },
            { "ysshali", new[] { "YW-DWJS-SK-AliPay", "-YW-DWJS-TK-AliPay" } },
            { "ysshwxin", new[] { "YW-DWJS-SK-WeChatPay", "-YW-DWJS-TK-WeChatPay" } },
            { "ysshzdy", new[] { "YW-DWJS-HYK", "YW-DWJS-MD" } },
            { "yskzf", new[] { "YW-DWJS-YSK", "YW-DWJS-ZFYJ" } },
            { "zjfy", new[] { "YW-DWJS-FY" } },
        };

        /// <summary>
        /// One row of the day's figures (ConsumeTime…ConsumeTime2) for the daily business report: charges by kind,
        /// front-desk payments, member top-ups, unit and agent payments, and the room counts.
        /// </summary>
        public List<Hashtable> QueryBusinessReport(THAccounts obj)
        {
            // Only the hotel and the time span are copied, so other fields set on obj never narrow
            // the daily report.
            var period = new THAccounts { HotelCode = obj.HotelCode, ConsumeTime = obj.ConsumeTime, ConsumeTime2 = obj.ConsumeTime2 };
            // Takes fifteen of the shared ReportKeys. A name in this list that ReportKeys lacks
            // simply yields no column.
            var row = AccSql.Sums(AccSql.ReportKeys.Where(k => new[] { "qrz", "brz", "zd", "ffzk", "jcf", "kfb", "pc", "hy", "dh", "cy", "kl", "qt", "alipay", "wechatpay", "third" }.Contains(k.Key))
                .ToDictionary(k => k.Key, k => k.Value), q => AccSql.Where(q, period));
            // These sums go into the same Hashtable, so a key that is already present would be
            // overwritten.
            foreach (DictionaryEntry e in AccSql.Sums(DayKeys, q => AccSql.Where(q, period))) row[e.Key] = e.Value;
            // ctyj totals the AccSql.Charged codes, counting only entries whose rich_id is set.
            row["ctyj"] = AccSql.Total(AccSql.Charged, q => AccSql.Where(q, period).Add("and a.rich_id is not null"));
            // The unit table is filtered on its own `time` column with inclusive bounds, so
            // AccSql.Where, built for the accounts table, is not used.
            foreach (DictionaryEntry e in AccSql.Sums(UnitDayKeys, q => q.And("a.hotel_code = {0}", obj.HotelCode)
                .And("a.`time` >= {0}", obj.ConsumeTime).And("a.`time` <= {0}", obj.ConsumeTime2), "t_h_unit_account a"))
                row[e.Key] = e.Value;

            // zfs counts published rooms, where a null publish counts as published. wxfs counts
            // those of them in state OO.
            var rooms = new SqlText("select count(*) as zfs, ifnull(sum(case when room_state_code = 'OO' then 1 else 0 end),0) as wxfs from t_r_room where 1=1")
                .And("hotel_code = {0}", obj.HotelCode).Add("and ifnull(publish, 1) = 1");
            // With no result row, both counts fall back to 0.
            var r = AreaDb.Rows(rooms).FirstOrDefault() ?? new Hashtable();
            decimal zfs = Convert.ToDecimal(r["zfs"] ?? 0), wxfs = Convert.ToDecimal(r["wxfs"] ?? 0);
            row["zfs"] = zfs;
            row["wxfs"] = wxfs;
            // For example, 120 rooms with 5 in OO give ksfs = 115.
            row["ksfs"] = zfs - wxfs;
            // Splits the room nights of room charges by whether the order's relation code belongs
            // to a team: team orders go to tdfs, all others to skfs. A null night count adds 0.
            var nights = new SqlText("select ifnull(sum(case when exists (select 1 from t_u_order_rela o join t_u_team t on t.rela_code = o.rela_code"
                + " where o.order_no = a.no) then ifnull(a.room_night_no, 0) else 0 end),0) as tdfs,"
                + " ifnull(sum(case when exists (select 1 from t_u_order_rela o join t_u_team t on t.rela_code = o.rela_code"
                + " where o.order_no = a.no) then 0 else ifnull(a.room_night_no, 0) end),0) as skfs"
                + " from t_h_accounts a where a.business_type like 'YW-SR-FF%'");
            var n = AreaDb.Rows(AccSql.Where(nights, period)).FirstOrDefault() ?? new Hashtable();
            row["tdfs"] = Convert.ToDecimal(n["tdfs"] ?? 0);
            row["skfs"] = Convert.ToDecimal(n["skfs"] ?? 0);
            // Always exactly one row, even when no entries match.
            return new List<Hashtable> { row };
        }

        /// <summary>
        /// Room revenue of each order in ConsumeTime…ConsumeTime2 with its order data (no, in_state, invoic_state,
        /// main_mark, group_mark, rela_code, related_order_no, type_name = what the analysis groups by, the check-in standard
        /// type unless given, money, nights) and roomCount, the room nights on sale in the span.
        /// </summary>
        private List<Hashtable> Analysis(THAccounts obj, string typeName = "r.standard_type")
        {
            // The number of days counts both ends: 1st to 3rd gives 3. A missing bound or a
            // reversed span gives 1.
            DateTime? from = obj.ConsumeTime, to = obj.ConsumeTime2;
            int days = from != null && to != null ? Math.Max((to.Value.Date - from.Value.Date).Days + 1, 1) : 1;
            var q = new SqlText("select a.no, max(a.hotel_code) as hotel_code, max(r.in_state) as in_state, max(r.invoic_state) as invoic_state,"
                + " max(r.main_mark) as main_mark, max(r.group_mark) as group_mark, max(r.rela_code) as rela_code,"
                + " max(r.related_order_no) as related_order_no, max(" + typeName + ") as type_name,"
                + " ifnull(sum(a.money),0) as money, ifnull(sum(a.room_night_no),0) as nights,");
            // roomCount is the same on every row: published rooms times days, for example 80 × 3 =
            // 240.
            q.Add("(select count(*) from t_r_room m where m.hotel_code = {0} and ifnull(m.publish, 1) = 1) * {1} as roomCount", obj.HotelCode, days);
            // The left join keeps entries that have no relation row; their order columns come back
            // null.
            q.Add("from t_h_accounts a left join t_u_order_rela r on r.order_no = a.no where a.business_type like 'YW-SR-FF%'");
            // The caller's filters from AccSql.Where come before the grouping, giving one row per
            // order number.
            AccSql.Where(q, obj).Add("group by a.no");
            return AreaDb.Rows(q.OrderBy("a.no"));
        }

        /// <summary>
        /// The guest and standard analyses return the same rows, both grouped by r.standard_type.
        /// </summary>
        public List<Hashtable> QueryAnalysisByGuestRpt(THAccounts obj) { return Analysis(obj); }
        public List<Hashtable> QueryAnalysisByStandandRpt(THAccounts obj) { return Analysis(obj); }
        /// <summary>
        /// typeName is placed inside max(), so each subquery runs per entry. limit 1 keeps it to a
        /// single value when several rows match.
        /// </summary>
        public List<Hashtable> QueryAnalysisByMemberRpt(THAccounts obj) { return Analysis(obj, "(select t.type_name from t_u_member m join t_u_member_type t on t.type_code = m.member_type where m.acc_no = " + OfOrder("member_acc_no") + " limit 1)"); }
        public List<Hashtable> QueryAnalysisByMediRpt(THAccounts obj) { return Analysis(obj, "(select m.medi_name from t_u_medi m where m.medi_code = " + OfOrder("medi_code") + " limit 1)"); }
        public List<Hashtable> QueryAnalysisByUnitRpt(THAccounts obj) { return Analysis(obj, "(select u.name from t_u_protocol_unit u where u.archives_no = " + OfOrder("unit_acc_no") + " limit 1)"); }

        /// <summary>A column of the entry's order, in house or checked out.</summary>
        private static string OfOrder(string column)
        {
            // Looks in the in-house order first and falls back to the history order through
            // checkinno. The result is null when neither has the order.
            return "coalesce((select o." + column + " from t_u_order o where o.order_no = a.no limit 1), (select h." + column + " from t_u_history_order h where h.checkinno = a.no limit 1))";
        }

        /// <summary>Entries of the settled (invoiced) orders in ConsumeTime…ConsumeTime2, with the business type's name.</summary>
        public List<Hashtable> SelectInvoicedDetailAccounts(THAccounts obj)
        {
            // The inner join drops entries whose order has no invoic_time. The settlement name is
            // matched by code within the same hotel and stays null when none exists.
            var q = new SqlText("select a.*, s.name as business_name, r.invoic_time from t_h_accounts a"
                + " join t_u_order_rela r on r.order_no = a.no and r.invoic_time is not null"
                + " left join t_h_settlement s on s.code = a.business_type and s.hotel_code = a.hotel_code where 1=1");
            return AreaDb.Rows(AccSql.Where(q, obj).OrderBy("a.no, a.consume_time, a.id"));
        }

        /// <summary>The settled orders' entries in ConsumeTime…ConsumeTime2 summed by business type (business_type, business_name, num, money).</summary>
        public List<Hashtable> SelectInvoicedSummaryAccounts(THAccounts obj)
        {
            // num here is the count of entries, not the sum of a.num.
            var q = new SqlText("select a.business_type, max(s.name) as business_name, count(*) as num, ifnull(sum(a.money),0) as money from t_h_accounts a"
                + " join t_u_order_rela r on r.order_no = a.no and r.invoic_time is not null"
                + " left join t_h_settlement s on s.code = a.business_type and s.hotel_code = a.hotel_code where 1=1");
            AccSql.Where(q, obj).Add("group by a.business_type");
            return AreaDb.Rows(q.OrderBy("a.business_type"));
        }
    }
}
