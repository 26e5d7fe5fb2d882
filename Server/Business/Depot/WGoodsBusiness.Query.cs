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

namespace MELREVIO.Server.Business.Depot
{
    public partial interface IWGoodsBusiness
    {
        List<TWGoods> SearchTwGoods(TWGoods obj);
        List<Hashtable> SelectTWGoodsStore(TWGoods obj);
        List<PutInOutDetailReport> SelectPutInDetailReport(ReportInPutParStore par);
        List<PutInOutDetailReport> SelectPutOutDetailReport(ReportInPutParStore par);
        List<PutInOutSummaryReport> SelectPutInSummaryReport(ReportInPutParStore par);
        List<PutInOutSummaryReport> SelectPutOutSummaryReport(ReportInPutParStore par);
    }

    public partial interface IWWarehouseBusiness
    {
        List<Dictionary<string, object>> QueryWWarehouse(TWWarehouse obj);
    }

    public partial interface IWGoodsStoreBusiness
    {
        List<Hashtable> QueryInventoryAlarm(TWGoodsStore obj);
    }

    public partial interface IWGoodsInBusiness
    {
        List<Hashtable> SearchWGoodsIn_begin(TWGoodsInDetail obj);
    }

    public partial interface IWGoodsInDetailBusiness
    {
        List<TWGoodsInDetail> SearchWGoodsInDetailByGoodsCode(TWGoodsInDetail obj);
    }

    public partial interface IWUnitAccountBusiness
    {
        List<Hashtable> SelectTWAccountsPayable(TWUnitAccount obj);
        List<Hashtable> SelectTWUnitAccountDetail(TWUnitAccount obj);
    }

    public partial interface IWSaleBusiness
    {
        List<Hashtable> SearWSaleByAccount(TwSaleAccount obj);
        List<Hashtable> SearWSaleTotal(TWSaleTotal obj);
    }
}

namespace MELREVIO.Server.Business.Depot.Impl
{
    public partial class WGoodsBusiness
    {
        public List<TWGoods> SearchTwGoods(TWGoods obj)
        {
            return AreaDb.Find(obj);
        }

        /// <summary>Goods with their stock in each warehouse (store_num, total_amount, warehouse_code) and the warehouse's and category's titles.</summary>
        public List<Hashtable> SelectTWGoodsStore(TWGoods obj)
        {
            // The warehouse asked for is the stock row's: a transfer leaves the goods' own warehouse_code as it was.
            // The spelling typed in a slip's goods cell matches the goods whose spelling contains it.
            var q = new SqlText("select g.*, s.warehouse_code, s.store_num, s.total_amount, s.mini_sale, s.sale_by_zero, w.warehouse_title"
                    + " from t_w_goods g join t_w_goods_store s on s.goods_code = g.goods_code and s.hotel_code = g.hotel_code"
                    + " left join t_w_warehouse w on w.warehouse_code = s.warehouse_code and w.hotel_code = s.hotel_code where 1=1")
                .Example(AreaDb.Without(obj, "warehouse_code", "spell"), "g")
                .And("s.warehouse_code = {0}", obj.WarehouseCode)
                .And("g.spell like {0}", string.IsNullOrEmpty(obj.Spell) ? null : "%" + obj.Spell + "%")
                .OrderBy("g.goods_code");
            return AreaDb.Rows(q);
        }

        /// <summary>The report's filter on a bill head (hotel, warehouse, bill time range) and on the goods' name typed (in part).</summary>
        private static SqlText Filter(SqlText q, string warehouse, string time, ReportInPutParStore par)
        {
            DateTime? end = par.EndTime;
            return q.And("h.hotel_code = {0}", par.HotelCode)
                .And("g.goods_title like {0}", string.IsNullOrEmpty(par.GoodsName) ? null : "%" + par.GoodsName + "%")
                .And("h." + warehouse + " = {0}", par.WareHouseCode)
                .And("h." + time + " >= {0}", par.StartTime)
                .And("h." + time + " < {0}", end.HasValue ? (object)end.Value.Date.AddDays(1) : null);
        }

        /// <summary>The detail rows with their quantity column (goods_num on a goods-in line, out_num on a goods-out line) as goods_num.</summary>
        private static SqlText Moves(string head, string detail, string code, string warehouse, string time, string num, ReportInPutParStore par)
        {
            var q = new SqlText("select h." + time + " as time, h." + code + " as code, h." + warehouse + " as warehouse_code, w.warehouse_title, g.goods_title, g.unit_code, d.*, d." + num + " as goods_num"
                    + " from " + detail + " d join " + head + " h on h." + code + " = d." + code + " and h.hotel_code = d.hotel_code"
                    + " left join t_w_goods g on g.goods_code = d.goods_code and g.hotel_code = d.hotel_code"
                    + " left join t_w_warehouse w on w.warehouse_code = h." + warehouse + " and w.hotel_code = h.hotel_code where 1=1");
            return Filter(q, warehouse, time, par).OrderBy("h." + time);
        }

        /// <summary>Goods-in detail rows of the report's warehouse and days.</summary>
        public List<PutInOutDetailReport> SelectPutInDetailReport(ReportInPutParStore par)
        {
            return AreaDb.List<PutInOutDetailReport>(Moves("t_w_goods_in", "t_w_goods_in_detail", "in_code", "warehouse_code", "in_time", "goods_num", par));
        }

        /// <summary>Goods-out detail rows of the report's warehouse and days.</summary>
        public List<PutInOutDetailReport> SelectPutOutDetailReport(ReportInPutParStore par)
        {
            return AreaDb.List<PutInOutDetailReport>(Moves("t_w_goods_out", "t_w_goods_out_detail", "out_code", "out_warehouse_code", "out_time", "out_num", par));
        }

        private static List<PutInOutSummaryReport> Summary(string head, string detail, string code, string warehouse, string time, string num, string price, ReportInPutParStore par)
        {
            var q = new SqlText("select d.goods_code, g.goods_title, g.unit_code, h." + warehouse + " as warehouse_code, w.warehouse_title,"
                    + " sum(d." + num + ") as goods_num, sum(d." + num + " * d." + price + ") as total_money"
                    + " from " + detail + " d join " + head + " h on h." + code + " = d." + code + " and h.hotel_code = d.hotel_code"
                    + " left join t_w_goods g on g.goods_code = d.goods_code and g.hotel_code = d.hotel_code"
                    + " left join t_w_warehouse w on w.warehouse_code = h." + warehouse + " and w.hotel_code = h.hotel_code where 1=1");
            Filter(q, warehouse, time, par)
                .Add("group by d.goods_code, g.goods_title, g.unit_code, h." + warehouse + ", w.warehouse_title")
                .OrderBy("d.goods_code");
            return AreaDb.List<PutInOutSummaryReport>(q);
        }

        /// <summary>Goods taken in per goods and warehouse over the report's days.</summary>
        public List<PutInOutSummaryReport> SelectPutInSummaryReport(ReportInPutParStore par)
        {
            return Summary("t_w_goods_in", "t_w_goods_in_detail", "in_code", "warehouse_code", "in_time", "goods_num", "in_price", par);
        }

        /// <summary>Goods given out per goods and warehouse over the report's days.</summary>
        public List<PutInOutSummaryReport> SelectPutOutSummaryReport(ReportInPutParStore par)
        {
            return Summary("t_w_goods_out", "t_w_goods_out_detail", "out_code", "out_warehouse_code", "out_time", "out_num", "out_price", par);
        }
    }

    public partial class WWarehouseBusiness
    {
        /// <summary>Warehouses matching the example, each row as column name → value.</summary>
        public List<Dictionary<string, object>> QueryWWarehouse(TWWarehouse obj)
        {
            return AreaDb.FindRows(obj).Select(h => h.Cast<DictionaryEntry>().ToDictionary(e => (string)e.Key, e => e.Value)).ToList();
        }
    }

    public partial class WGoodsStoreBusiness
    {
        /// <summary>Stock rows at or below their alarm level (mini_sale), with the goods' and warehouse's titles.</summary>
        public List<Hashtable> QueryInventoryAlarm(TWGoodsStore obj)
        {
            var q = new SqlText("select g.goods_title, g.unit_code, w.warehouse_title, s.* from t_w_goods_store s"
                    + " join t_w_goods g on g.goods_code = s.goods_code and g.hotel_code = s.hotel_code"
                    + " left join t_w_warehouse w on w.warehouse_code = s.warehouse_code and w.hotel_code = s.hotel_code"
                    + " where s.mini_sale is not null and ifnull(s.store_num, 0) <= s.mini_sale")
                .Example(obj, "s").OrderBy("s.goods_code");
            return AreaDb.Rows(q);
        }
    }

    public partial class WGoodsInBusiness
    {
        /// <summary>Opening-stock entries (goods-in of the opening type) with their details.</summary>
        public List<Hashtable> SearchWGoodsIn_begin(TWGoodsInDetail obj)
        {
            var q = new SqlText("select h.in_time, h.in_type, h.warehouse_code as in_warehouse_code, g.goods_title, d.* from t_w_goods_in_detail d"
                    + " join t_w_goods_in h on h.in_code = d.in_code and h.hotel_code = d.hotel_code"
                    + " left join t_w_goods g on g.goods_code = d.goods_code and g.hotel_code = d.hotel_code where h.in_type = '0'")
                .Example(obj, "d").OrderBy("d.id");
            return AreaDb.Rows(q);
        }
    }

    public partial class WGoodsInDetailBusiness
    {
        /// <summary>The goods' receipts that still hold stock (goods_num above out_num), oldest first, for first-in first-out issue.</summary>
        public List<TWGoodsInDetail> SearchWGoodsInDetailByGoodsCode(TWGoodsInDetail obj)
        {
            return AreaDb.Find(AreaDb.Without(obj, "out_num"), null, "id")
                .Where(d => AreaDb.Get<double>(d, "goods_num") > AreaDb.Get<double>(d, "out_num")).ToList();
        }
    }

    public partial class WUnitAccountBusiness
    {
        /// <summary>
        /// Per supplier since the given opening time: purchases cg, returns th, payments fk and refunds tk
        /// (business types as the depot service writes them: 2 goods in, 4 paid at goods in, 3 goods sent back
        /// (coded by the goods-out bill) or a payment, 5 refund).
        /// </summary>
        public List<Hashtable> SelectTWAccountsPayable(TWUnitAccount obj)
        {
            const string goodsOut = "exists (select 1 from t_w_goods_out o where o.out_code = a.code and o.hotel_code = a.hotel_code)";
            var q = new SqlText("select a.supplier_code, s.supplier_title,"
                    + " sum(case when a.business_type in ('1','2') then a.price else 0 end) as cg,"
                    + " sum(case when a.business_type = '3' and " + goodsOut + " then a.price else 0 end) as th,"
                    + " sum(case when a.business_type = '4' or (a.business_type = '3' and not " + goodsOut + ") then a.price else 0 end) as fk,"
                    + " sum(case when a.business_type = '5' then a.price else 0 end) as tk"
                    + " from t_w_unit_account a join t_w_supplier s on s.supplier_code = a.supplier_code and s.hotel_code = a.hotel_code where 1=1")
                .And("a.hotel_code = {0}", obj.HotelCode)
                .And("a.supplier_code = {0}", obj.SupplierCode)
                .And("a.create_time >= {0}", obj.CreateTime)
                .Add("group by a.supplier_code, s.supplier_title");
            return AreaDb.Rows(q);
        }

        /// <summary>Account entries of a supplier or a bill, with the supplier's title.</summary>
        public List<Hashtable> SelectTWUnitAccountDetail(TWUnitAccount obj)
        {
            var q = new SqlText("select s.supplier_title, a.* from t_w_unit_account a left join t_w_supplier s on s.supplier_code = a.supplier_code and s.hotel_code = a.hotel_code where 1=1")
                .Example(obj, "a").OrderBy("a.id");
            return AreaDb.Rows(q);
        }
    }

    public partial class WSaleBusiness
    {
        /// <summary>Sales with the goods' title, filtered by the account's fields (order, room, time range).</summary>
        public List<Hashtable> SearWSaleByAccount(TwSaleAccount obj)
        {
            var sale = AreaDb.Map<TWSale>(obj);
            var q = new SqlText("select g.goods_title, g.unit_code, s.* from t_w_sale s left join t_w_goods g on g.goods_code = s.goods_code and g.hotel_code = s.hotel_code where 1=1")
                .Example(sale, "s").OrderBy("s.id");
            return AreaDb.Rows(q);
        }

        /// <summary>Sales summed per goods (num, money) for the given filter.</summary>
        public List<Hashtable> SearWSaleTotal(TWSaleTotal obj)
        {
            var sale = AreaDb.Map<TWSale>(obj);
            var q = new SqlText("select s.goods_code, g.goods_title, g.unit_code, sum(s.num) as num, sum(s.num * s.price) as money"
                    + " from t_w_sale s left join t_w_goods g on g.goods_code = s.goods_code and g.hotel_code = s.hotel_code where 1=1")
                .Example(sale, "s").Add("group by s.goods_code, g.goods_title, g.unit_code").OrderBy("s.goods_code");
            return AreaDb.Rows(q);
        }
    }
}
