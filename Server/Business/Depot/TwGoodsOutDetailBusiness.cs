/*
 * Declares and implements a single detail lookup, SearchTwGoodsOutDetail. It hands a
 * TWGoodsOutDetail example to AreaDb.Find and returns the resulting list. Both declarations are
 * partial, so further members can be added by other partial parts of the same type.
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
    public partial interface ITwGoodsOutDetailBusiness
    {
        List<TWGoodsOutDetail> SearchTwGoodsOutDetail(TWGoodsOutDetail obj);
    }
}

namespace MELREVIO.Server.Business.Depot.Impl
{
    public partial class TwGoodsOutDetailBusiness : ITwGoodsOutDetailBusiness
    {
        /// <summary>
        /// The example goes to AreaDb unchanged.
        /// </summary>
        public List<TWGoodsOutDetail> SearchTwGoodsOutDetail(TWGoodsOutDetail obj)
        {
            return AreaDb.Find(obj);
        }
    }
}
