/*
 * Exposes goods-out headers through a business contract whose implementation forwards each call to
 * AreaDb and returns its result unchanged. Reads come back as Hashtable rows rather than typed
 * objects.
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
    public partial interface IWGoodsOutBusiness
    {
        bool DeleteWGoodsOut(TWGoodsOut obj);
        List<Hashtable> QueryWGoodsOut(TWGoodsOut obj);
        bool SaveWGoodsOut(TWGoodsOut obj);
        List<Hashtable> SearchWGoodsOut(TWGoodsOut obj);
        bool UpdateWGoodsOut(TWGoodsOut obj);
    }
}

namespace MELREVIO.Server.Business.Depot.Impl
{
    public partial class WGoodsOutBusiness : IWGoodsOutBusiness
    {
        public bool DeleteWGoodsOut(TWGoodsOut obj)
        {
            return AreaDb.Delete(obj);
        }

        /// <summary>
        /// QueryWGoodsOut and SearchWGoodsOut make the same FindRows call, so for the same obj they
        /// give the same rows; a change to one does not carry to the other.
        /// </summary>
        public List<Hashtable> QueryWGoodsOut(TWGoodsOut obj)
        {
            return AreaDb.FindRows(obj);
        }

        public bool SaveWGoodsOut(TWGoodsOut obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<Hashtable> SearchWGoodsOut(TWGoodsOut obj)
        {
            return AreaDb.FindRows(obj);
        }

        /// <summary>
        /// This is the only update in these files that passes extra arguments: the column names
        /// out_code and hotel_code go to AreaDb.Update along with obj.
        /// </summary>
        public bool UpdateWGoodsOut(TWGoodsOut obj)
        {
            return AreaDb.Update(obj, "out_code", "hotel_code");
        }
    }
}
