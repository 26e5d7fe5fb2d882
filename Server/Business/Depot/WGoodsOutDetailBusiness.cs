/*
 * Exposes goods-out detail records through a business contract whose implementation hands each
 * call straight to AreaDb and returns its result unchanged, adding no validation.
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
    public partial interface IWGoodsOutDetailBusiness
    {
        bool DeleteWGoodsOutDetail(TWGoodsOutDetail obj);
        bool SaveWGoodsOutDetail(TWGoodsOutDetail obj);
        List<TWGoodsOutDetail> SearchWGoodsOutDetail(TWGoodsOutDetail obj);
        bool UpdateWGoodsOutDetail(TWGoodsOutDetail obj);
    }
}

namespace MELREVIO.Server.Business.Depot.Impl
{
    public partial class WGoodsOutDetailBusiness : IWGoodsOutDetailBusiness
    {
        /// <summary>
        /// obj is passed on unchecked, so null handling is whatever AreaDb.Delete does.
        /// </summary>
        public bool DeleteWGoodsOutDetail(TWGoodsOutDetail obj)
        {
            return AreaDb.Delete(obj);
        }

        public bool SaveWGoodsOutDetail(TWGoodsOutDetail obj)
        {
            return AreaDb.Insert(obj);
        }

        /// <summary>
        /// The goods-out header reads yield Hashtable rows, but this returns typed TWGoodsOutDetail
        /// objects from AreaDb.Find.
        /// </summary>
        public List<TWGoodsOutDetail> SearchWGoodsOutDetail(TWGoodsOutDetail obj)
        {
            return AreaDb.Find(obj);
        }

        /// <summary>
        /// Calls the one-argument AreaDb.Update, not the form with out_code and hotel_code that the
        /// header update uses.
        /// </summary>
        public bool UpdateWGoodsOutDetail(TWGoodsOutDetail obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
