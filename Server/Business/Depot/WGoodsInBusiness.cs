/*
 * Handles goods-in slips. Save and delete pass a TWGoodsIn to AreaDb, and update names in_code and
 * hotel_code. QueryWGoodsIn returns one row per slip with its supplier's title. SearchWGoodsIn
 * returns one row per detail line, repeating the slip's columns and adding the goods title.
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
    public partial interface IWGoodsInBusiness
    {
        bool DeleteWGoodsIn(TWGoodsIn obj);
        List<Hashtable> QueryWGoodsIn(TWGoodsIn obj);
        bool SaveWGoodsIn(TWGoodsIn obj);
        List<Hashtable> SearchWGoodsIn(TWGoodsIn obj);
        bool UpdateWGoodsIn(TWGoodsIn obj);
    }
}

namespace MELREVIO.Server.Business.Depot.Impl
{
    public partial class WGoodsInBusiness : IWGoodsInBusiness
    {
        public bool DeleteWGoodsIn(TWGoodsIn obj)
        {
            return AreaDb.Delete(obj);
        }

        /// <summary>The slips, each with its supplier's name (supplier_title).</summary>
        public List<Hashtable> QueryWGoodsIn(TWGoodsIn obj)
        {
            // The supplier is matched by code and by hotel; limit 1 keeps one slip per row, and a
            // missing supplier gives a null supplier_title. obj's fields filter on the i alias,
            // and rows are ordered by slip id.
            var q = new SqlText("select i.*, (select s.supplier_title from t_w_supplier s where s.supplier_code = i.supplier_code and s.hotel_code = i.hotel_code limit 1) as supplier_title"
                    + " from t_w_goods_in i where 1=1").Example(obj, "i").OrderBy("i.id");
            return AreaDb.Rows(q);
        }

        public bool SaveWGoodsIn(TWGoodsIn obj)
        {
            return AreaDb.Insert(obj);
        }

        /// <summary>The slips' detail lines (goods, quantity, price, goods title), each with its slip's columns; a slip without lines gives one row.</summary>
        public List<Hashtable> SearchWGoodsIn(TWGoodsIn obj)
        {
            // Left joins keep slips that have no lines: such a slip gives one row with null detail
            // and goods columns. A slip with three lines gives three rows that repeat its columns.
            // Goods are matched by code and hotel.
            var q = new SqlText("select i.*, d.goods_code, d.goods_num, d.in_price, d.out_num, g.goods_title from t_w_goods_in i"
                    + " left join t_w_goods_in_detail d on d.in_code = i.in_code and d.hotel_code = i.hotel_code"
                    + " left join t_w_goods g on g.goods_code = d.goods_code and g.hotel_code = d.hotel_code where 1=1")
                .Example(obj, "i").OrderBy("i.id, d.id");
            return AreaDb.Rows(q);
        }

        public bool UpdateWGoodsIn(TWGoodsIn obj)
        {
            // in_code and hotel_code are passed to AreaDb.Update as named columns.
            return AreaDb.Update(obj, "in_code", "hotel_code");
        }
    }
}
