/*
 * Exposes goods unit records through a business contract whose implementation passes each call to
 * AreaDb and returns its result unchanged. There is no row-shaped query here, so reads always
 * yield typed TWGoodsUnit objects.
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
    public partial interface IWGoodsUnitBusiness
    {
        bool DeleteWGoodsUnit(TWGoodsUnit obj);
        bool SaveWGoodsUnit(TWGoodsUnit obj);
        List<TWGoodsUnit> SearchWGoodsUnit(TWGoodsUnit obj);
        bool UpdateWGoodsUnit(TWGoodsUnit obj);
    }
}

namespace MELREVIO.Server.Business.Depot.Impl
{
    public partial class WGoodsUnitBusiness : IWGoodsUnitBusiness
    {
        /// <summary>
        /// obj goes to AreaDb.Delete unchecked, and the bool returned is AreaDb's own.
        /// </summary>
        public bool DeleteWGoodsUnit(TWGoodsUnit obj)
        {
            return AreaDb.Delete(obj);
        }

        /// <summary>
        /// Returns a bool, not a new id; WSaleBusiness is the one place in these files that asks
        /// AreaDb for an id, through InsertId.
        /// </summary>
        public bool SaveWGoodsUnit(TWGoodsUnit obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<TWGoodsUnit> SearchWGoodsUnit(TWGoodsUnit obj)
        {
            return AreaDb.Find(obj);
        }

        public bool UpdateWGoodsUnit(TWGoodsUnit obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
