/*
 * Exposes sales records through a business contract. Delete and update go straight to AreaDb, save
 * returns an id, and search runs its own join SQL.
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
    public partial interface IWSaleBusiness
    {
        bool DeleteWSale(TWSale obj);
        long SaveWSale(TWSale obj);
        List<Hashtable> SearchWSale(TWSale obj);
        bool UpdateWSale(TWSale obj);
    }
}

namespace MELREVIO.Server.Business.Depot.Impl
{
    public partial class WSaleBusiness : IWSaleBusiness
    {
        public bool DeleteWSale(TWSale obj)
        {
            return AreaDb.Delete(obj);
        }

        /// <summary>
        /// Returns the long from InsertId instead of the bool that every other save in these files
        /// returns.
        /// </summary>
        public long SaveWSale(TWSale obj)
        {
            return AreaDb.InsertId(obj);
        }

        /// <summary>Sales matching the example, each with its goods title.</summary>
        public List<Hashtable> SearchWSale(TWSale obj)
        {
            // The left join keeps sales with no matching goods and gives them a null goods_title.
            // Matching on hotel_code as well stops a goods code shared by two hotels from joining
            // across them. The alias s passed to Example ties its conditions to the sale columns,
            // because both tables have goods_code and hotel_code.
            var q = new SqlText("select s.*, g.goods_title from t_w_sale s"
                    + " left join t_w_goods g on g.goods_code = s.goods_code and g.hotel_code = s.hotel_code where 1=1")
                .Example(obj, "s").OrderBy("s.id");
            return AreaDb.Rows(q);
        }

        public bool UpdateWSale(TWSale obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
