using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>
    /// Guest accounts (t_h_accounts): one row per charge ("YW-SR-…") or payment ("YW-JS-…") on an order
    /// (No), with the shift (ClassNo) that posted it.
    /// </summary>
    public partial class HAccountsBusiness : IHAccountsBusiness
    {
        private const string From = "t_h_accounts a";

        public List<THAccounts> SearchHAccounts(THAccounts obj)
        {
            var q = AccSql.Where(new SqlText("select a.* from " + From + " where 1=1"), obj).OrderBy("a.id desc");
            return AreaDb.List<THAccounts>(q);
        }

        public bool SaveHAccounts(THAccounts obj)
        {
            if (AccSql.OrNull(obj.CreateTime) == null) obj.CreateTime = DateTime.Now;
            if (AccSql.OrNull(obj.ConsumeTime) == null) obj.ConsumeTime = DateTime.Now;
            return AreaDb.Insert(obj);
        }

        /// <summary>Saves the entry and returns its new id (0 when nothing was saved).</summary>
        public long SaveHAccounts_id(THAccounts obj)
        {
            obj.Id = default;
            return SaveHAccounts(obj) ? Convert.ToInt64(obj.Id) : 0;
        }

        public bool UpdateHAccounts(THAccounts obj)
        {
            return AreaDb.Update(obj);
        }

        /// <summary>Deletes the entries matching the example; an example without filters deletes nothing.</summary>
        public bool DeleteHAccounts(THAccounts obj)
        {
            var q = AccSql.Where(new SqlText("delete a from " + From + " where 1=1"), obj);
            if (q.Args.Count == 0) return false;
            return AreaDb.Execute(q) > 0;
        }

        /// <summary>
        /// The name an entry is listed under: its stay's guest (the history order, else the order in house),
        /// else the entry's own name.
        /// </summary>
        private const string GuestName = "ifnull((select h.name from t_u_history_order h where h.checkinno = a.no and h.name <> '' limit 1),"
            + " ifnull((select o.name from t_u_order o where o.order_no = a.no and o.name <> '' limit 1), a.name)) like {0}";

        /// <summary>
        /// Entries as rows, newest last; with a Name, only those whose guest's name holds it. With a page: from row
        /// fromIndex when it is 0 or more, else the page's own rows; the page's total count is set.
        /// </summary>
        public IList<Hashtable> QueryHAccounts(THAccounts obj, PageUtil pageUtil, int fromIndex)
        {
            string name = obj == null || string.IsNullOrEmpty(obj.Name) ? null : "%" + obj.Name + "%";
            var q = AccSql.Where(new SqlText("select a.* from " + From + " where 1=1"), obj).And(GuestName, name);
            if (pageUtil == null) return AreaDb.Rows(q.OrderBy("a.consume_time, a.id"));
            var count = AccSql.Where(new SqlText("select count(*) from " + From + " where 1=1"), obj).And(GuestName, name);
            pageUtil.TotalCount = Convert.ToInt32(AreaDb.Scalar(count));
            int size = pageUtil.Pagesize;
            int offset = fromIndex >= 0 ? fromIndex : Math.Max(pageUtil.PageIndex - 1, 0) * size;
            q.Add("order by a.consume_time, a.id limit " + Math.Max(offset, 0) + ", " + Math.Max(size, 0));
            return AreaDb.Rows(q);
        }

        /// <summary>Entries as rows; one page of them (the page's own rows) when a page is given.</summary>
        public IList<Hashtable> QueryHAccounts(THAccounts obj, PageUtil pageUtil)
        {
            // Its callers add the guest's "name" to each row themselves.
            var rows = QueryHAccounts(obj, pageUtil, -1);
            foreach (var row in rows) row.Remove("name");
            return rows;
        }

        /// <summary>Balance of the account: payments (pre-authorisations left out, refunds taken off) less charges.</summary>
        public decimal SelectHAccountsYue(THAccounts obj)
        {
            var sums = AccSql.Sums(new Dictionary<string, string[]> { { "paid", AccSql.Paid }, { "charged", AccSql.Charged } },
                q => AccSql.Where(q, obj));
            return (decimal)sums["paid"] - (decimal)sums["charged"];
        }

        /// <summary>One row of the account's figures: ff room fees, sp goods, cy catering, xj cash, yhk bank card, … (see AccSql.BalanceKeys).</summary>
        public IList<Hashtable> SelectHAccountsYuee(THAccounts obj)
        {
            return new List<Hashtable> { AccSql.Sums(AccSql.BalanceKeys, q => AccSql.Where(q, obj)) };
        }

        /// <summary>Money held as guarantee (deposits and pre-authorisations) on the account.</summary>
        public decimal SelectGuaranteeMoney(THAccounts obj)
        {
            return (decimal)SelectHAccountsYuee(obj)[0]["deposit"];
        }

        /// <summary>Entries that were reversed (red) or are reversals, in the hotel and time span.</summary>
        public List<THAccounts> SearchHAccountsByRed(THAccounts obj)
        {
            var q = AccSql.Where(new SqlText("select a.* from " + From + " where (a.red = 1 or a.rich_id is not null)"), obj);
            return AreaDb.List<THAccounts>(q.OrderBy("a.consume_time, a.id"));
        }

        /// <summary>Entries of the account given by its fields, as a list (used for room nights).</summary>
        public List<THAccounts> SearchHACByList(THAccounts obj)
        {
            return SearchHAccounts(obj);
        }

        /// <summary>
        /// The automatic full-day room charges (type YYXM17 posted by the system operator DefaultId) of the
        /// relation's orders, the latest of each order.
        /// </summary>
        public List<THAccounts> GetLatestAutoFullDayAccountList(THAccounts obj)
        {
            var q = AutoFullDay();
            AccSql.Where(q, obj);
            q.Add("and not exists (select 1 from t_h_accounts b where b.no = a.no and b.hotel_code = a.hotel_code"
                + " and b.business_type = a.business_type and b.creater = a.creater and b.id > a.id)");
            return AreaDb.List<THAccounts>(q.OrderBy("a.id"));
        }

        /// <summary>The latest automatic full-day room charge of the order, or null.</summary>
        public THAccounts GetLatestAutoFullDayAccount(THAccounts obj)
        {
            var q = AutoFullDay();
            AccSql.Where(q, obj);
            q.Add("order by a.id desc limit 1");
            return AreaDb.List<THAccounts>(q).FirstOrDefault();
        }

        private static SqlText AutoFullDay()
        {
            return new SqlText("select a.* from " + From + " where 1=1")
                .Add("and a.business_type = {0} and a.creater = {1}", MELREVIO.Server.Common.Constants.YYXM17, MELREVIO.Server.Common.Constants.DefaultId);
        }

        /// <summary>The earliest consume time of the hotel's entries (key "consume_time").</summary>
        public List<Hashtable> SelectMinConsumeDate(THAccounts obj)
        {
            var q = AccSql.Where(new SqlText("select min(a.consume_time) as consume_time from " + From + " where 1=1"), obj);
            return AreaDb.Rows(q);
        }

        /// <summary>Figures of one order in a relation (or of the relation's own account).</summary>
        public AccStatData GetAllTeamData(TUOrderRela rela)
        {
            return Stat(new THAccounts { HotelCode = rela.Hotelcode, No = rela.OrderNo });
        }

        /// <summary>Figures of all orders of a relation (linked rooms) together.</summary>
        public AccStatData GetAllianceAccStat(TUOrderRela rela)
        {
            return Stat(new THAccounts { HotelCode = rela.Hotelcode, RelaCode = rela.RelaCode });
        }

        private AccStatData Stat(THAccounts filter)
        {
            var h = SelectHAccountsYuee(filter)[0];
            Func<string, decimal> v = k => (decimal)h[k];
            var stat = new AccStatData();
            var fields = new Dictionary<string, decimal>
            {
                { "ff", v("ff") }, { "sp", v("sp") + v("cy") }, { "cy", v("cy") }, { "xj", v("xj") }, { "yhk", v("yhk") }, { "hyk", v("hyk") },
                { "qtsk", v("qtsk") - v("alipay") - v("wechatpay") }, { "wxpay", v("wechatpay") }, { "zfbpay", v("alipay") },
                { "grc", v("grc") }, { "grr", v("grr") }, { "groupc", v("groupc") }, { "groupr", v("groupr") }, { "thirdxf", v("third") },
                { "ysq", v("ysq") }, { "hydb", v("hydb") }, { "existdeposit", v("existDeposit") },
            };
            foreach (var f in AreaDb.Fields(typeof(AccStatData)))
            {
                decimal value;
                if (fields.TryGetValue(AreaDb.ColumnOf(f), out value))
                    f.SetValue(stat, AreaDb.ConvertTo(value, f.FieldType));
            }
            return stat;
        }
    }
}
