using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Utils;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Unit and agent account lists (CustomType 0 unit, 1 agent), read into their report models by member name.</summary>
    public partial class HUnitAccountBusiness
    {
        /// <summary>
        /// Filters from a parameter model: each member whose name is a column filters on it; members ending in
        /// begin/start and end bound the entry time.
        /// </summary>
        private static SqlText Where(SqlText q, object para, string alias)
        {
            if (para == null) return q;
            var cols = AreaDb.Columns(Table);
            foreach (var f in AreaDb.Fields(para.GetType()))
            {
                object v = f.GetValue(para);
                if (!AreaDb.IsSet(v)) continue;
                string col = AreaDb.ColumnOf(f);
                if (col.EndsWith("_begin") || col.EndsWith("_start") || col.StartsWith("start_") || col.StartsWith("begin_"))
                    q.And(alias + ".`time` >= {0}", v);
                else if (col.EndsWith("_end") || col.StartsWith("end_"))
                    q.And(alias + ".`time` <= {0}", v);
                else if (cols.Contains(col))
                    q.And(alias + ".`" + col + "` = {0}", v);
            }
            return q;
        }

        private static List<UnitResultPara> Entries(UnitInPara para, string condition)
        {
            var q = new SqlText("select a.* from " + Table + " a where " + condition);
            return AreaDb.List<UnitResultPara>(Where(q, para, "a").OrderBy("a.`time`, a.id"));
        }

        /// <summary>Entries of the unit not settled yet.</summary>
        public List<UnitResultPara> SelectUnitUnSettleAccountList(UnitInPara para)
        {
            return Entries(para, "ifnull(a.is_settle, 0) = 0");
        }

        /// <summary>Entries of the unit already settled.</summary>
        public List<UnitResultPara> SelectUnitSettleAccountList(UnitInPara para)
        {
            return Entries(para, "a.is_settle = 1");
        }

        /// <summary>Bills moved to units (CustomType 0).</summary>
        public List<UnitResultPara> SelectUnitGuaDetail(UnitInPara para)
        {
            return Entries(para, "ifnull(a.custom_type, 0) = 0 and (a.business_type like 'YW-JS-GZ%' or a.business_type = 'YW-DWJS-FY')");
        }

        /// <summary>Bills moved to agents (CustomType 1).</summary>
        public List<UnitResultPara> SelectMediGuaDetail(UnitInPara para)
        {
            return Entries(para, "a.custom_type = 1 and (a.business_type like 'YW-JS-GZ%' or a.business_type = 'YW-DWJS-FY')");
        }

        /// <summary>Advance payments (YW-DWYSK) of units and agents, filtered as in QueryHUnitAccount.</summary>
        public List<CommChildReport> SelectTHUnitAndMediYSKAcc(Hashtable filter)
        {
            var q = new SqlText(SelectNamed + " from " + Table + " where business_type like 'YW-DWYSK%'");
            return AreaDb.List<CommChildReport>(Where(q, filter).OrderBy("`time`, id"));
        }

        /// <summary>One page of the units' entries whose unit name holds CustomName; the page's total count is set.</summary>
        public List<THUnitAccount> SearchHAccountByUnitNamePage(THUnitAccount obj, PageUtil pageUtil)
        {
            return ByName(obj, pageUtil, 0);
        }

        /// <summary>One page of the agents' entries whose agent name holds CustomName; the page's total count is set.</summary>
        public List<THUnitAccount> SearchMediAccountByMediNamePage(THUnitAccount obj, PageUtil pageUtil)
        {
            return ByName(obj, pageUtil, 1);
        }

        private static List<THUnitAccount> ByName(THUnitAccount obj, PageUtil pageUtil, int customType)
        {
            string name = obj.CustomName;
            obj.CustomName = null;
            Func<string, SqlText> make = select =>
            {
                var q = new SqlText(select + " from " + Table + " where 1=1").Add("and ifnull(custom_type, 0) = {0}", customType);
                Where(q, obj);
                if (!string.IsNullOrEmpty(name)) q.Add("and custom_name like {0}", "%" + name + "%");
                return q;
            };
            var list = AreaDb.List<THUnitAccount>(make(SelectNamed).OrderBy("`time` desc, id desc"), pageUtil);
            obj.CustomName = name;
            return list;
        }
    }
}
