using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Utils;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>
    /// Accounts of units and agents (t_h_unit_account): charges moved to a unit or agent (CustomAcc),
    /// their payments, advance payments and settlements.
    /// </summary>
    public partial class HUnitAccountBusiness
    {
        private const string Table = "t_h_unit_account";

        /// <summary>Saves the entry and returns its new id (0 when nothing was saved).</summary>
        public long SaveHUnitAccount(THUnitAccount obj)
        {
            obj.Id = default;
            if (AccSql.OrNull(obj.Time) == null) obj.Time = DateTime.Now;
            return AreaDb.Insert(obj) ? Convert.ToInt64(obj.Id) : 0;
        }

        public List<THUnitAccount> SearchHUnitAccount(THUnitAccount obj)
        {
            return AreaDb.List<THUnitAccount>(Where(new SqlText("select * from " + Table + " where 1=1"), obj).OrderBy("id"));
        }

        public List<THUnitAccount> Search(THUnitAccount obj)
        {
            return SearchHUnitAccount(obj);
        }

        public bool UpdateHUnitAccount(THUnitAccount obj)
        {
            return AreaDb.Update(obj);
        }

        public bool DeleteHUnitAccount(THUnitAccount obj)
        {
            return AreaDb.Delete(obj);
        }

        /// <summary>One page of the matching entries, newest first; the page's total count is set.</summary>
        public List<THUnitAccount> SearchHUnitAccountPage(THUnitAccount obj, PageUtil pageUtil)
        {
            return AreaDb.List<THUnitAccount>(Where(new SqlText(SelectNamed + " from " + Table + " where 1=1"), obj).OrderBy("id desc"), pageUtil);
        }

        /// <summary>The entries with the name of their company (t_u_protocol_unit) or agency (t_u_medi) as custom_name.</summary>
        private static readonly string SelectNamed = "select *, ifnull(custom_name, " + HAccountsBusiness.Named(Table + ".custom_acc") + ") as custom_name";

        /// <summary>Matching entries as rows, one page of them when a page is given (filters as in QueryHUnitAccount).</summary>
        public IList<Hashtable> SearchHUnitAccountPage(Hashtable filter, PageUtil pageUtil)
        {
            return AreaDb.Rows(Where(new SqlText(SelectNamed + " from " + Table + " where 1=1"), filter).OrderBy("id desc"), pageUtil);
        }

        /// <summary>Matching entries as rows, one page of them when a page is given.</summary>
        public IList<Hashtable> QueryHUnitAccountPage(Hashtable filter, PageUtil pageUtil)
        {
            return SearchHUnitAccountPage(filter, pageUtil);
        }

        /// <summary>
        /// Entries filtered by a table of values: a key names a column (HotelCode → hotel_code), Start…/Begin…
        /// and End… keys bound it ("StartTime"/"EndTime" bound the entry time); a quoted list is an IN-list.
        /// </summary>
        public IList<Hashtable> QueryHUnitAccount(Hashtable filter)
        {
            return AreaDb.Rows(Where(new SqlText("select * from " + Table + " where 1=1"), filter).OrderBy("id"));
        }

        /// <summary>The entries, each with its order's relation columns (in_state, invoic_state, main_mark, related_order_no).</summary>
        private const string WithRela = "select * from (select a.*, r.in_state, r.invoic_state, r.main_mark, r.related_order_no from " + Table
            + " a left join t_u_order_rela r on r.id = (select min(x.id) from t_u_order_rela x where x.order_no = a.order_no and x.hotelcode = a.hotel_code)) a where 1=1";

        /// <summary>Entries of the example as rows (in time order), with their orders' relation columns.</summary>
        public IList<Hashtable> SelectUnitAccount(THUnitAccount obj)
        {
            return AreaDb.Rows(Where(new SqlText(WithRela), obj).OrderBy("`time`, id"));
        }

        /// <summary>One page of the example's entries as rows, with their orders' relation columns; the page's total count is set.</summary>
        public IList<Hashtable> SelectUnitAccountPage(THUnitAccount obj, PageUtil pageUtil)
        {
            return AreaDb.Rows(Where(new SqlText(WithRela), obj).OrderBy("`time` desc, id desc"), pageUtil);
        }

        /// <summary>Takes the entry (by id) out of its account book.</summary>
        public bool UpdateHUnitBookCodeToNull(THUnitAccount obj)
        {
            object id = AccSql.OrNull(obj.Id);
            var q = new SqlText("update " + Table + " set account_book_code = null where 1=1").And("id = {0}", id);
            if (id == null) q.And("account_book_code = {0}", obj.AccountBookCode);
            if (q.Args.Count == 0) return false;
            return AreaDb.Execute(q) > 0;
        }

        /// <summary>Sets the settled flag (IsSettle) of the book's transfer entries (BusinessType is a prefix).</summary>
        public bool UpdateHUnitAccState(THUnitAccount obj)
        {
            if (string.IsNullOrEmpty(obj.AccountBookCode)) return false;
            var q = new SqlText("update " + Table + " set").Add("is_settle = {0} where 1=1", obj.IsSettle);
            q.And("account_book_code = {0}", obj.AccountBookCode)
             .And("hotel_code = {0}", obj.HotelCode);
            if (!string.IsNullOrEmpty(obj.BusinessType)) q.And("business_type like {0}", obj.BusinessType + "%");
            AreaDb.Execute(q);
            return true;
        }

        /// <summary>Reversed (red) and reversing entries of the hotel between TimeBegin and TimeEnd.</summary>
        public IList<Hashtable> SearchHUnitAccountByRed(THUnitAccount obj)
        {
            var q = new SqlText("select * from " + Table + " where (red = 1 or rich_id is not null)")
                .And("hotel_code = {0}", obj.HotelCode)
                .And("`time` >= {0}", obj.TimeBegin)
                .And("`time` <= {0}", obj.TimeEnd);
            return AreaDb.Rows(q.OrderBy("`time`, id"));
        }

        /// <summary>The receipt queries' methods (PaymentType, ReceivablesType) → the ends of their business types.</summary>
        private static readonly Dictionary<string, string[]> Methods = new Dictionary<string, string[]>
        {
            { "全部", new[] { "" } }, { "现金", new[] { "-XJ" } }, { "银行卡", new[] { "-YHK" } }, { "支票", new[] { "-ZP" } }, { "会员卡", new[] { "-HYK" } },
            { "预收款", new[] { "-YSK" } }, { "佣金", new[] { "-ZFYJ" } }, { "微信", new[] { "-WeChatPay", "-WXinPay" } }, { "支付宝", new[] { "-AliPay" } }, { "自定义", new string[0] }
        };

        /// <summary>
        /// The example's columns and the time range; the receipt queries' selectors as their screens set them: CustomType 5 the
        /// companies' entries, Name part of the company's name, PaymentType the kind (结算… settlement receipts, 预收款全部 advance
        /// receipts with the method in ReceivablesType, a bare method or 全部 both) and the method.
        /// </summary>
        private static SqlText Where(SqlText q, THUnitAccount obj)
        {
            var example = AreaDb.Without(obj, "payment_type", "receivables_type");
            if (example.CustomType == 5) example.CustomType = 0;
            q.Example(example);
            q.And("`time` >= {0}", obj.TimeBegin).And("`time` <= {0}", obj.TimeEnd);
            if (!string.IsNullOrEmpty(obj.Name)) q.Add("and custom_acc in (select u.archives_no from t_u_protocol_unit u where u.name like {0})", "%" + obj.Name + "%");
            if (string.IsNullOrEmpty(obj.PaymentType)) return q;
            bool advance = obj.PaymentType == "预收款全部", settle = obj.PaymentType.StartsWith("结算");
            string method = advance ? obj.ReceivablesType : settle ? obj.PaymentType.Substring(2) : obj.PaymentType;
            string[] ends;
            if (!Methods.TryGetValue(method ?? "全部", out ends)) ends = new string[0];
            var likes = ends.SelectMany(e => new[] { advance ? null : "YW-DWJS%" + e, settle ? null : "YW-DWYSK%" + e }).Where(l => l != null).ToList();
            if (!advance && (method == "全部" || method == "自定义")) likes.Add("YW-JS-ZDY%");
            return q.Add("and business_type <> 'YW-DWJS-FY' and (" + (likes.Count == 0 ? "1=0" : string.Join(" or ", likes.Select(l => "business_type like " + q.Arg(l)))) + ")");
        }

        private static SqlText Where(SqlText q, Hashtable filter)
        {
            if (filter == null) return q;
            var cols = AreaDb.Columns(Table);
            foreach (DictionaryEntry e in filter)
            {
                string key = Convert.ToString(e.Key);
                object v = e.Value;
                if (!AreaDb.IsSet(v)) continue;
                string op = "=";
                string name = key;
                if (key.StartsWith("Start") || key.StartsWith("Begin")) { op = ">="; name = key.Substring(5); }
                else if (key.StartsWith("End")) { op = "<="; name = key.Substring(3); }
                string col = Snake(name);
                if (op != "=" && !cols.Contains(col) && (col.EndsWith("time") || col == "date")) col = "time";
                if (!cols.Contains(col)) continue;
                if (op == "=" && v is string && ((string)v).Contains("'")) q.In("`" + col + "`", (string)v);
                else q.And("`" + col + "` " + op + " {0}", v);
            }
            return q;
        }

        /// <summary>HotelCode → hotel_code, Business_Type → business_type.</summary>
        private static string Snake(string name)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                if (char.IsUpper(c) && i > 0 && name[i - 1] != '_') sb.Append('_');
                sb.Append(char.ToLowerInvariant(c));
            }
            return sb.ToString();
        }
    }
}
