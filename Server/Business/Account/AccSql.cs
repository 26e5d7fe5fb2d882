/*
 * Turns THAccounts example objects into SQL conditions and builds money sums over business type
 * codes for the account and report queries. Where appends one condition per member of the example.
 * Sum writes a CASE expression for a list of types, taking its arguments through the same SqlText.
 * Sums puts one such column per key into a single select, lets the caller's filter append
 * conditions, and reads the row back as decimals; Total is Sums with one key. BalanceKeys, Paid,
 * Charged and ReportKeys are the type lists fed to them. OrNull and Member both turn value-type
 * members left at their default into null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>
    /// Building blocks of the account queries: the filters a THAccounts example stands for, and
    /// sums of money by business type ("YW-SR-…" charges, "YW-JS-…" payments, "YW-CZ-…" member top-ups).
    /// A type holding '%' is a pattern.
    /// </summary>
    internal static class AccSql
    {
        /// <summary>Figures of an order's (or a group's) account, as the front desk shows them.</summary>
        internal static readonly Dictionary<string, string[]> BalanceKeys = new Dictionary<string, string[]>
        {
            { "ff", new[] { "YW-SR-FF-QRZ", "YW-SR-FF-BRZ", "YW-SR-FF-ZD", "YW-SR-FF-FFZK", "YW-SR-FF-JCF" } },
            { "sp", new[] { "YW-SR-XF-KFB", "YW-SR-XF-PC", "YW-SR-XF-HY", "YW-SR-XF-DH", "YW-SR-XF-KL", "YW-SR-XF-QT" } },
            { "cy", new[] { "YW-SR-XF-CY" } },
            { "hydb", new[] { "YW-JS-YJ-HYDB" } },
            { "deposit", new[] { "YW-JS-YJ-XJ", "YW-JS-DJ-XJ", "YW-JS-YJ-YHK", "YW-JS-DJ-YHK", "YW-JS-YJ-YSQ", "YW-JS-DJ-YSQ", "YW-JS-YJ-HYDB", "YW-JS-YJ-AliPay", "YW-JS-DJ-AliPay", "YW-JS-YJ-WXinPay", "YW-JS-DJ-WXinPay" } },
            { "existDeposit", new[] { "YW-JS-YJ-XJ", "YW-JS-DJ-XJ", "YW-JS-YJ-YHK", "YW-JS-DJ-YHK", "YW-JS-YJ-AliPay", "YW-JS-DJ-AliPay", "YW-JS-YJ-WXinPay", "YW-JS-DJ-WXinPay" } },
            { "xj", new[] { "YW-JS-YJ-XJ", "YW-JS-DJ-XJ", "YW-JS-SK-XJ", "-YW-JS-TK-XJ" } },
            { "yhk", new[] { "YW-JS-YJ-YHK", "YW-JS-DJ-YHK", "YW-JS-SK-YHK", "-YW-JS-TK-YHK" } },
            { "ysq", new[] { "YW-JS-YJ-YSQ", "YW-JS-DJ-YSQ" } },
            { "hyk", new[] { "YW-JS-SK-HYK" } },
            { "qtsk", new[] { "YW-JS-GZ-DW", "YW-JS-GZ-ZJ", "YW-JS-GZ-GRR", "YW-JS-GZ-GFR", "YW-JS-MD", "YW-JS-ZP", "YW-JS-DJJ", "YW-JS-ZDY%", "YW-JS-SK-JFZF", "YW-JS-JFZF", "YW-JS-SK-AliCreditIn", "YW-JS-SK-CripIn",
                               "YW-JS-YJ-AliPay", "YW-JS-DJ-AliPay", "YW-JS-SK-AliPay", "-YW-JS-TK-AliPay", "YW-JS-YJ-WXinPay", "YW-JS-DJ-WXinPay", "YW-JS-SK-WXinPay", "-YW-JS-TK-WeChatPay", "-YW-JS-TK-WXinPay" } },
            { "grc", new[] { "YW-JS-GZ-GRC" } },
            { "grr", new[] { "YW-JS-GZ-GRR" } },
            { "groupc", new[] { "YW-JS-GZ-GFC" } },
            { "groupr", new[] { "YW-JS-GZ-GFR" } },
            { "third", new[] { "YW-JS-GZ-THIRD" } },
            { "alipay", new[] { "YW-JS-YJ-AliPay", "YW-JS-DJ-AliPay", "YW-JS-SK-AliPay", "-YW-JS-TK-AliPay" } },
            { "wechatpay", new[] { "YW-JS-YJ-WXinPay", "YW-JS-DJ-WXinPay", "YW-JS-SK-WXinPay", "-YW-JS-TK-WeChatPay", "-YW-JS-TK-WXinPay" } },
        };

        /// <summary>
        /// Payments that settle an account (all "YW-JS" but pre-authorisations; refunds and what the account pays for
        /// another room, for the team's rooms or to a third party subtracted).
        /// </summary>
        internal static readonly string[] Paid = { "YW-JS%", "-YW-JS-TK%", "!YW-JS-YJ-YSQ", "!YW-JS-DJ-YSQ", "-YW-JS-GZ-GRC", "-YW-JS-GZ-GFC", "-YW-JS-GZ-THIRD" };

        /// <summary>Charges (all "YW-SR").</summary>
        internal static readonly string[] Charged = { "YW-SR%" };

        /// <summary>Figures of a shift or a day, by the keys the shift and daily reports read.</summary>
        internal static readonly Dictionary<string, string[]> ReportKeys = new Dictionary<string, string[]>
        {
            { "qrz", new[] { "YW-SR-FF-QRZ" } },
            { "brz", new[] { "YW-SR-FF-BRZ" } },
            { "zd", new[] { "YW-SR-FF-ZD" } },
            { "ffzk", new[] { "YW-SR-FF-FFZK" } },
            { "jcf", new[] { "YW-SR-FF-JCF" } },
            { "kfb", new[] { "YW-SR-XF-KFB" } },
            { "pc", new[] { "YW-SR-XF-PC" } },
            { "hy", new[] { "YW-SR-XF-HY" } },
            { "dh", new[] { "YW-SR-XF-DH" } },
            { "cy", new[] { "YW-SR-XF-CY" } },
            { "kl", new[] { "YW-SR-XF-KL" } },
            { "qt", new[] { "YW-SR-XF-QT" } },
            { "zdy", new[] { "YW-JS-ZDY%" } },
            { "zp", new[] { "YW-JS-ZP" } },
            { "djj", new[] { "YW-JS-DJJ" } },
            { "hyk", new[] { "YW-JS-SK-HYK" } },
            { "md", new[] { "YW-JS-MD" } },
            { "zj", new[] { "YW-JS-GZ-ZJ" } },
            { "dw", new[] { "YW-JS-GZ-DW" } },
            { "grr", new[] { "YW-JS-GZ-GRR" } },
            { "groups", new[] { "YW-JS-GZ-GFR" } },
            { "thirdparty", new[] { "YW-JS-GZ-THIRD" } },
            { "third", new[] { "YW-JS-GZ-THIRD" } },
            { "hycz", new[] { "YW-CZ-SR%" } },
            { "hyczxj", new[] { "YW-CZ-SR-XJ" } },
            { "hyczyhk", new[] { "YW-CZ-SR-YHK" } },
            { "hyczzs", new[] { "YW-CZ-SR-ZS", "YW-CZ-ZS" } },
            { "hyczali", new[] { "YW-CZ-SR-Ali" } },
            { "hyczwxin", new[] { "YW-CZ-SR-WXin" } },
            { "hyczqt", new[] { "YW-CZ-SR%", "!YW-CZ-SR-XJ", "!YW-CZ-SR-YHK", "!YW-CZ-SR-ZS", "!YW-CZ-SR-Ali", "!YW-CZ-SR-WXin" } },
            { "ysq", new[] { "YW-JS-YJ-YSQ", "YW-JS-DJ-YSQ" } },
            { "xjs", new[] { "YW-JS-YJ-XJ", "YW-JS-DJ-XJ", "YW-JS-SK-XJ" } },
            { "xjt", new[] { "YW-JS-TK-XJ" } },
            { "yhks", new[] { "YW-JS-YJ-YHK", "YW-JS-DJ-YHK", "YW-JS-SK-YHK" } },
            { "yhkt", new[] { "YW-JS-TK-YHK" } },
            { "alipay", new[] { "YW-JS-YJ-AliPay", "YW-JS-DJ-AliPay", "YW-JS-SK-AliPay", "-YW-JS-TK-AliPay" } },
            { "wxinpay", new[] { "YW-JS-YJ-WXinPay", "YW-JS-DJ-WXinPay", "YW-JS-SK-WXinPay", "-YW-JS-TK-WeChatPay", "-YW-JS-TK-WXinPay" } },
            { "wechatpay", new[] { "YW-JS-YJ-WXinPay", "YW-JS-DJ-WXinPay", "YW-JS-SK-WXinPay", "-YW-JS-TK-WeChatPay", "-YW-JS-TK-WXinPay" } },
        };

        /// <summary>The filters of an account example: its set columns, BusinessTypeLike (prefix), BusinessDetaillike (part of the detail), WhereInNo (order list) and ConsumeTime…ConsumeTime2.</summary>
        internal static SqlText Where(SqlText q, THAccounts a, string alias = "a")
        {
            // A null example adds nothing, and q comes back as given.
            if (a == null) return q;
            string p = alias + ".";
            // Every member goes through OrNull, so a non-nullable value left at its default (a
            // number at 0, say) is passed as null rather than as that value. The last two
            // conditions bound consume_time from ConsumeTime to ConsumeTime2, both ends included.
            q.And(p + "id = {0}", OrNull(a.Id))
             .And(p + "hotel_code = {0}", OrNull(a.HotelCode))
             .And(p + "no = {0}", OrNull(a.No))
             .And(p + "business_type = {0}", OrNull(a.BusinessType))
             .And(p + "custom_acc_no = {0}", OrNull(a.CustomAccNo))
             .And(p + "room_no = {0}", OrNull(a.RoomNo))
             .And(p + "room_code = {0}", OrNull(a.RoomCode))
             .And(p + "business_detail = {0}", OrNull(a.BusinessDetail))
             .And(p + "creater = {0}", OrNull(a.Creater))
             .And(p + "payment_method = {0}", OrNull(a.PaymentMethod))
             .And(p + "class_no = {0}", OrNull(a.ClassNo))
             .And(p + "archives_no = {0}", OrNull(a.ArchivesNo))
             .And(p + "serial_no = {0}", OrNull(a.SerialNo))
             .And(p + "rich_id = {0}", OrNull(a.RichId))
             .And(p + "red = {0}", OrNull(a.Red))
             .And(p + "acc_attr = {0}", OrNull(a.AccAttr))
             .And(p + "consume_time >= {0}", OrNull(a.ConsumeTime))
             .And(p + "consume_time <= {0}", OrNull(a.ConsumeTime2));
            // This is a prefix match: a BusinessTypeLike of " YW-JS " is trimmed and becomes like
            // 'YW-JS%'.
            if (!string.IsNullOrEmpty(a.BusinessTypeLike))
                q.And(p + "business_type like {0}", a.BusinessTypeLike.Trim() + "%");
            // This is a contains match: the trimmed text is wrapped in % on both sides.
            if (!string.IsNullOrEmpty(a.BusinessDetaillike))
                q.And(p + "business_detail like {0}", "%" + a.BusinessDetaillike.Trim() + "%");
            // A list that splits into no numbers adds "and 1=0", so the query returns nothing
            // instead of dropping the filter and matching every order. Otherwise the raw list goes
            // to q.In.
            if (a.WhereInNo != null)
            {
                var nos = AreaDb.SplitList(a.WhereInNo);
                if (nos.Count == 0) q.Add("and 1=0");
                else q.In(p + "no", a.WhereInNo);
            }
            // This keeps the orders related under RelaCode in t_u_order_rela. Through the union it
            // also keeps the order whose number is RelaCode itself; both placeholders take the
            // same value.
            if (!string.IsNullOrEmpty(a.RelaCode))
                q.Add("and " + p + "no in (select order_no from t_u_order_rela where rela_code = {0} union select {1})", a.RelaCode, a.RelaCode);
            return q;
        }

        /// <summary>
        /// "sum(case …)" of money over the types: "!x" counts nothing, "-x" subtracts (refunds), others add;
        /// the first matching entry in that order wins.
        /// </summary>
        internal static string Sum(SqlText q, string[] types, string alias = "a")
        {
            // The three loops emit exclusions, then subtractions, then additions. SQL CASE takes
            // the first WHEN that matches, so this order, not the array's, decides. With Paid, a
            // YW-JS-TK-XJ entry of 100 meets -YW-JS-TK% before YW-JS% and counts -100. A
            // YW-JS-YJ-YSQ entry meets its ! entry first and counts 0. An unmatched type gives 0
            // through "else 0", and no rows give 0 through ifnull.
            var sb = new StringBuilder("ifnull(sum(case");
            foreach (var t in types.Where(t => t.StartsWith("!")))
                sb.Append(" when ").Append(Match(q, t.Substring(1), alias)).Append(" then 0");
            foreach (var t in types.Where(t => t.StartsWith("-")))
                sb.Append(" when ").Append(Match(q, t.Substring(1), alias)).Append(" then -").Append(alias).Append(".money");
            foreach (var t in types.Where(t => !t.StartsWith("-") && !t.StartsWith("!")))
                sb.Append(" when ").Append(Match(q, t, alias)).Append(" then ").Append(alias).Append(".money");
            sb.Append(" else 0 end),0)");
            return sb.ToString();
        }

        private static string Match(SqlText q, string type, string alias)
        {
            // A type holding % is compared with like, any other with =. The type goes in through
            // q.Arg, so Match must be handed the SqlText whose text will carry this expression.
            return type.Contains("%")
                ? alias + ".business_type like " + q.Arg(type)
                : alias + ".business_type = " + q.Arg(type);
        }

        /// <summary>One row holding, under each key, the sum of its types over the filtered accounts.</summary>
        internal static Hashtable Sums(IDictionary<string, string[]> keys, Func<SqlText, SqlText> filter, string from = "t_h_accounts a")
        {
            // The columns are built with this same q before their text is added, because each Sum
            // registers its type arguments on q. Every key becomes one column, aliased by the key
            // in backticks.
            var q = new SqlText("select ");
            var cols = keys.Select(k => Sum(q, k.Value) + " as `" + k.Key + "`").ToList();
            // The "where 1=1" lets filter append its and-conditions directly.
            q.Add(string.Join(", ", cols) + " from " + from + " where 1=1");
            filter(q);
            // When there is no row, an empty Hashtable stands in, so every key then reads 0.
            var row = AreaDb.Rows(q).FirstOrDefault() ?? new Hashtable();
            var result = new Hashtable();
            // Each key is read back by its alias, and a null sum becomes 0M. Every key of keys
            // therefore ends up present, holding a decimal.
            foreach (var k in keys.Keys)
                result[k] = row[k] == null ? 0M : Convert.ToDecimal(row[k]);
            return result;
        }

        /// <summary>The value as a filter: null when it is a non-nullable value type left at its default (unset).</summary>
        internal static object OrNull<T>(T value)
        {
            // typeof(T) is the static type at the call. An int left at 0 or a DateTime left at its
            // default gives null, while an int? holding 0 and any reference value are returned
            // unchanged.
            if (typeof(T).IsValueType && Nullable.GetUnderlyingType(typeof(T)) == null && EqualityComparer<T>.Default.Equals(value, default(T)))
                return null;
            return value;
        }

        /// <summary>The value of the model's member stored under the column name (e.g. "start_time"), or null when it has none.</summary>
        internal static object Member(object model, string column)
        {
            if (model == null) return null;
            // The member is found among AreaDb.Fields by the column name that AreaDb.ColumnOf maps
            // it to. A model lacking that column gives null, as a null model does.
            var f = AreaDb.Fields(model.GetType()).FirstOrDefault(x => AreaDb.ColumnOf(x) == column);
            if (f == null) return null;
            object v = f.GetValue(model);
            // Activator.CreateInstance yields the type's default value. So a non-nullable member
            // left unset, such as a DateTime behind start_time, reads as null, the same rule
            // OrNull keeps. ReportParam goes through here, so unset report parameters are passed
            // as null.
            if (v != null && f.FieldType.IsValueType && Nullable.GetUnderlyingType(f.FieldType) == null && v.Equals(Activator.CreateInstance(f.FieldType)))
                return null;
            return v;
        }

        /// <summary>The single sum of the types over the filtered accounts.</summary>
        internal static decimal Total(string[] types, Func<SqlText, SqlText> filter, string from = "t_h_accounts a")
        {
            // The types go in under the single key "v". The cast holds because Sums stores a
            // decimal under every key.
            return (decimal)Sums(new Dictionary<string, string[]> { { "v", types } }, filter, from)["v"];
        }
    }
}
