/*
 * Exposes goods-in detail records through a business contract whose implementation forwards every
 * call to AreaDb, with no checks or changes of its own. Each method returns exactly what its
 * AreaDb call returns, so any rule about keys, nulls or failure is decided there.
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
    public partial interface IWGoodsInDetailBusiness
    {
        bool DeleteWGoodsInDetail(TWGoodsInDetail obj);
        bool SaveWGoodsInDetail(TWGoodsInDetail obj);
        List<TWGoodsInDetail> SearchWGoodsInDetail(TWGoodsInDetail obj);
        bool UpdateWGoodsInDetail(TWGoodsInDetail obj);
    }
}

namespace MELREVIO.Server.Business.Depot.Impl
{
    public partial class WGoodsInDetailBusiness : IWGoodsInDetailBusiness
    {
        /// <summary>
        /// There is no guard on obj, so a null or partly filled record is handed on as is.
        /// </summary>
        public bool DeleteWGoodsInDetail(TWGoodsInDetail obj)
        {
            return AreaDb.Delete(obj);
        }

        public bool SaveWGoodsInDetail(TWGoodsInDetail obj)
        {
            return AreaDb.Insert(obj);
        }

        /// <summary>
        /// Returns typed TWGoodsInDetail objects rather than Hashtable rows.
        /// </summary>
        public List<TWGoodsInDetail> SearchWGoodsInDetail(TWGoodsInDetail obj)
        {
            return AreaDb.Find(obj);
        }

        public bool UpdateWGoodsInDetail(TWGoodsInDetail obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
