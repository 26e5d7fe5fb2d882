/*
 * Handles goods records. Save and delete pass a TWGoods to AreaDb. Update names goods_code and
 * hotel_code. The two reads return Hashtable rows: QueryWGoods can leave one id out, and
 * SearchWGoods joins in category and unit titles and matches the spelling by substring.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Business.Depot;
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
        bool DeleteWGoods(TWGoods obj);
        List<Hashtable> QueryWGoods(TWGoods obj, string excludeId);
        bool SaveWGoods(TWGoods obj);
        List<Hashtable> SearchWGoods(TWGoods obj);
        bool UpdateWGoods(TWGoods obj);
    }
}

namespace MELREVIO.Server.Business.Depot.Impl
{
    public partial class WGoodsBusiness : IWGoodsBusiness
    {
        public bool DeleteWGoods(TWGoods obj)
        {
            return AreaDb.Delete(obj);
        }

        public List<Hashtable> QueryWGoods(TWGoods obj, string excludeId)
        {
            // Rows matching the example are fetched first, then filtered in memory. Rows whose id,
            // as text, equals excludeId are dropped; excludeId "12" removes the row with id 12. A
            // null or empty excludeId keeps every row.
            return AreaDb.FindRows(obj).Where(h => string.IsNullOrEmpty(excludeId) || Convert.ToString(h["id"]) != excludeId).ToList();
        }

        public bool SaveWGoods(TWGoods obj)
        {
            return AreaDb.Insert(obj);
        }

        /// <summary>
        /// Goods matching the example, with their category's and unit's titles; the spelling typed in a slip's goods cell
        /// matches the goods whose spelling contains it.
        /// </summary>
        public List<Hashtable> SearchWGoods(TWGoods obj)
        {
            // Each title comes from a correlated subquery ending in limit 1, so a goods row stays
            // a single row even if a code repeats. A missing category or unit gives a null title.
            // The category is matched by code and hotel, the unit by code only.
            return AreaDb.Rows(new SqlText("select g.*, (select c.cate_title from t_w_goods_category c where c.cate_code = g.cate_code and c.hotel_code = g.hotel_code limit 1) as cate_title,"
                    + " (select u.unit_title from t_w_goods_unit u where u.unit_code = g.unit_code limit 1) as unit_title from t_w_goods g where 1=1").Example(AreaDb.Without(obj, "spell"), "g")
                .And("g.spell like {0}", string.IsNullOrEmpty(obj.Spell) ? null : "%" + obj.Spell + "%").OrderBy("g.id"));
        }

        public bool UpdateWGoods(TWGoods obj)
        {
            // Passes goods_code and hotel_code to AreaDb.Update as named columns.
            return AreaDb.Update(obj, "goods_code", "hotel_code");
        }
    }
}
