/*
 * Shift figures built from static lists of business-type codes. Shift turns a THAccounts into a
 * filter delegate: with settled false it matches entries posted under the shift's class_no, and
 * with settled true it matches entries of orders the shift settled. Each Select_Acc_ and
 * Select_Cash_ pair uses the same code list and differs only in that flag. The summaries and
 * listings below use AccSql.Where over the whole example instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Utils;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>
    /// Shift figures. "Acc" figures are the entries the shift (ClassNo) posted; "Cash" figures are the
    /// entries of the orders the shift settled (t_u_order_rela.invoic_shift).
    /// </summary>
    public partial class HAccountsBusiness
    {
        private static readonly string[] Room = { "YW-SR-FF%" };
        private static readonly string[] Consumption = { "YW-SR-XF%", "YW-SR-SP%" };
        private static readonly string[] MemberPay = { "YW-CZ-SR%" };
        private static readonly string[] MemberPayOthers = { "YW-CZ-SR%", "!YW-CZ-SR-XJ", "!YW-CZ-SR-YHK", "!YW-CZ-SR-Ali", "!YW-CZ-SR-WXin" };
        private static readonly string[] Cash = { "YW-JS-YJ-XJ", "YW-JS-DJ-XJ", "YW-JS-SK-XJ", "-YW-JS-TK-XJ" };
        private static readonly string[] Bank = { "YW-JS-YJ-YHK", "YW-JS-DJ-YHK", "YW-JS-SK-YHK", "-YW-JS-TK-YHK" };
        /// <summary>
        /// Refunds are listed under three spellings, and each is matched only when an entry uses
        /// exactly that code.
        /// </summary>
        private static readonly string[] ThirdParty = { "YW-JS-%AliPay", "YW-JS-%WXinPay", "-YW-JS-TK-AliPay", "-YW-JS-TK-WeChatPay", "-YW-JS-TK-WXinPay" };
        /// <summary>
        /// Takes the YW-JS codes left after excluding the cash, bank, third-party and YSQ patterns.
        /// The WeChatPay refund is excluded by its exact code.
        /// </summary>
        private static readonly string[] Other = { "!YW-JS-%-XJ", "!YW-JS-%-YHK", "!YW-JS-%AliPay", "!YW-JS-%WXinPay", "!YW-JS-TK-WeChatPay", "!YW-JS-%YSQ", "YW-JS%" };

        /// <summary>
        /// Returns a delegate rather than text, so AccSql can apply the same hotel and shift filter
        /// to whatever query it builds.
        /// </summary>
        private static Func<SqlText, SqlText> Shift(THAccounts a, bool settled)
        {
            return q =>
            {
                q.And("a.hotel_code = {0}", a.HotelCode);
                // Matches a.no against both the order numbers and the relation codes settled in
                // the shift, so entries posted under a relation code also count. Each placeholder
                // takes one value, which is why the shift and hotel are passed twice.
                if (settled)
                    q.Add("and a.no in (select r.order_no from t_u_order_rela r where r.invoic_shift = {0} and r.hotelcode = {1}"
                        + " union select r.rela_code from t_u_order_rela r where r.invoic_shift = {2} and r.hotelcode = {3})",
                        a.ClassNo, a.HotelCode, a.ClassNo, a.HotelCode);
                else
                    q.And("a.class_no = {0}", a.ClassNo);
                return q;
            };
        }

        /// <summary>
        /// Each method runs one query and returns a single total.
        /// </summary>
        public decimal Select_Acc_Room(THAccounts a) { return AccSql.Total(Room, Shift(a, false)); }
        public decimal Select_Acc_Consumption(THAccounts a) { return AccSql.Total(Consumption, Shift(a, false)); }
        public decimal Select_Acc_MemberPay(THAccounts a) { return AccSql.Total(MemberPay, Shift(a, false)); }
        public decimal Select_Acc_MemberPay_Cash(THAccounts a) { return AccSql.Total(new[] { "YW-CZ-SR-XJ" }, Shift(a, false)); }
        public decimal Select_Acc_MemberPay_Bank(THAccounts a) { return AccSql.Total(new[] { "YW-CZ-SR-YHK" }, Shift(a, false)); }
        public decimal Select_Acc_MemberPay_Ali(THAccounts a) { return AccSql.Total(new[] { "YW-CZ-SR-Ali" }, Shift(a, false)); }
        public decimal Select_Acc_MemberPay_WXin(THAccounts a) { return AccSql.Total(new[] { "YW-CZ-SR-WXin" }, Shift(a, false)); }
        /// <summary>
        /// Unlike hyqtcz in the daily report, YW-CZ-SR-ZS is not excluded here, so it counts among
        /// the others.
        /// </summary>
        public decimal Select_Acc_MemberPay_Others(THAccounts a) { return AccSql.Total(MemberPayOthers, Shift(a, false)); }
        public decimal Select_Acc_Cash(THAccounts a) { return AccSql.Total(Cash, Shift(a, false)); }
        public decimal Select_Acc_Bank(THAccounts a) { return AccSql.Total(Bank, Shift(a, false)); }
        public decimal Select_Acc_Other(THAccounts a) { return AccSql.Total(Other, Shift(a, false)); }
        public decimal Select_Acc_ThirdParty(THAccounts a) { return AccSql.Total(ThirdParty, Shift(a, false)); }

        /// <summary>
        /// The settled side has no breakdown of member top-ups by payment method.
        /// </summary>
        public decimal Select_Cash_Room(THAccounts a) { return AccSql.Total(Room, Shift(a, true)); }
        public decimal Select_Cash_Consumption(THAccounts a) { return AccSql.Total(Consumption, Shift(a, true)); }
        public decimal Select_Cash_MemberPay(THAccounts a) { return AccSql.Total(MemberPay, Shift(a, true)); }
        public decimal Select_Cash_Cash(THAccounts a) { return AccSql.Total(Cash, Shift(a, true)); }
        public decimal Select_Cash_Bank(THAccounts a) { return AccSql.Total(Bank, Shift(a, true)); }
        public decimal Select_Cash_Other(THAccounts a) { return AccSql.Total(Other, Shift(a, true)); }
        public decimal Select_Cash_ThirdParty(THAccounts a) { return AccSql.Total(ThirdParty, Shift(a, true)); }

        /// <summary>One row of the posted figures of the shift, by the shift report's keys (qrz, brz, …, xjs, xjt, …).</summary>
        public IList<Hashtable> Select_Acc_Report(THAccounts a)
        {
            // Every ReportKeys column comes back in one row, all under the same shift filter.
            return new List<Hashtable> { AccSql.Sums(AccSql.ReportKeys, Shift(a, false)) };
        }

        /// <summary>One row of the figures of the orders the shift settled, by the shift report's keys.</summary>
        public IList<Hashtable> Select_Cash_Report(THAccounts a)
        {
            return new List<Hashtable> { AccSql.Sums(AccSql.ReportKeys, Shift(a, true)) };
        }

        /// <summary>
        /// qt takes the XF and SP charges except KFB. jsqt takes the YW-JS payments that none of
        /// the other payment keys catch.
        /// </summary>
        private static readonly Dictionary<string, string[]> OrderSummaryKeys = new Dictionary<string, string[]>
        {
            { "ff", new[] { "YW-SR-FF%" } },
            { "kfb", new[] { "YW-SR-XF-KFB" } },
            { "qt", new[] { "!YW-SR-XF-KFB", "YW-SR-XF%", "YW-SR-SP%" } },
            { "xj", new[] { "YW-JS-YJ-XJ", "YW-JS-DJ-XJ", "YW-JS-SK-XJ", "-YW-JS-TK-XJ" } },
            { "sk", new[] { "YW-JS-YJ-YHK", "YW-JS-DJ-YHK", "YW-JS-SK-YHK", "-YW-JS-TK-YHK" } },
            { "hy", new[] { "YW-JS-SK-HYK", "YW-JS-YJ-HYDB" } },
            { "gz", new[] { "YW-JS-GZ%" } },
            { "jsqt", new[] { "!YW-JS-%-XJ", "!YW-JS-%-YHK", "!YW-JS-SK-HYK", "!YW-JS-YJ-HYDB", "!YW-JS-GZ%", "!YW-JS-%YSQ", "-YW-JS-TK%", "YW-JS%" } },
        };

        /// <summary>One row of an order's figures within a shift: ff, kfb, qt charges and xj, sk, hy, gz, jsqt payments.</summary>
        public IList<Hashtable> QueryShiftAccountsByOrderSummary(THAccounts a)
        {
            // The filter is AccSql.Where over every field a carries, not Shift, so any limit to a
            // shift has to come from a.
            return new List<Hashtable> { AccSql.Sums(OrderSummaryKeys, q => AccSql.Where(q, a)) };
        }

        /// <summary>The orders with entries matching the example, one row each (no, inState, invoicState, mainMark, relaCode, shiftNo).</summary>
        public IList<Hashtable> QueryHAccountsByOrder(THAccounts a, PageUtil pageUtil)
        {
            var q = new SqlText("select a.no, max(r.in_state) as inState, max(r.invoic_state) as invoicState, max(r.main_mark) as mainMark,"
                + " max(r.rela_code) as relaCode, max(a.class_no) as shiftNo, sum(a.money) as money"
                + " from t_h_accounts a left join t_u_order_rela r on r.order_no = a.no where 1=1");
            AccSql.Where(q, a).Add("group by a.no");
            // Paged through pageUtil, in order-number order.
            return AreaDb.Rows(q.OrderBy("a.no"), pageUtil);
        }

        /// <summary>The entries matching the example summed by business type (business_type, business_name, money, num).</summary>
        public IList<Hashtable> QueryHAccountsByBusinessType(THAccounts a, PageUtil pageUtil)
        {
            // An entry with a null num counts as 1.
            var q = new SqlText("select a.business_type, max(s.name) as business_name, sum(a.money) as money, sum(ifnull(a.num, 1)) as num"
                + " from t_h_accounts a left join t_h_settlement s on s.code = a.business_type and s.hotel_code = a.hotel_code where 1=1");
            AccSql.Where(q, a).Add("group by a.business_type");
            return AreaDb.Rows(q.OrderBy("a.business_type"), pageUtil);
        }

        /// <summary>The charges ("YW-SR") matching the example, with the name of their business type.</summary>
        public IList<Hashtable> SelectAllConsumption(THAccounts a)
        {
            // Only charge codes starting with YW-SR are returned, oldest first, with ties broken
            // by id.
            var q = new SqlText("select a.*, s.name as business_name from t_h_accounts a"
                + " left join t_h_settlement s on s.code = a.business_type and s.hotel_code = a.hotel_code where a.business_type like 'YW-SR%'");
            return AreaDb.Rows(AccSql.Where(q, a).OrderBy("a.consume_time, a.id"));
        }

        /// <summary>The account's rows (as QueryHAccounts) and the hotel's settlement items for their names.</summary>
        public IList<Hashtable> QueryTHAccounts_ThirdPart(THAccounts a, PageUtil pageUtil, out List<THSettlement> settlements)
        {
            // Loads every settlement item of the hotel and passes it back to the caller through
            // the out parameter.
            settlements = AreaDb.Find(new THSettlement { HotelCode = a.HotelCode });
            return QueryHAccounts(a, pageUtil, -1);
        }
    }
}
