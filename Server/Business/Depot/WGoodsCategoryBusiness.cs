/*
 * Provides search, save, update and delete for TWGoodsCategory rows. Each method delegates to
 * AreaDb with the caller's object as is and returns AreaDb's result, with no validation, defaults
 * or extra filtering here.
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
    public partial interface IWGoodsCategoryBusiness
    {
        bool DeleteWGoodsCategory(TWGoodsCategory obj);
        bool SaveWGoodsCategory(TWGoodsCategory obj);
        List<TWGoodsCategory> SearchWGoodsCategory(TWGoodsCategory obj);
        bool UpdateWGoodsCategory(TWGoodsCategory obj);
    }
}

namespace MELREVIO.Server.Business.Depot.Impl
{
    public partial class WGoodsCategoryBusiness : IWGoodsCategoryBusiness
    {
        /// <summary>
        /// The category object goes to AreaDb.Delete unchanged.
        /// </summary>
        public bool DeleteWGoodsCategory(TWGoodsCategory obj)
        {
            return AreaDb.Delete(obj);
        }

        /// <summary>
        /// The caller's category object is inserted as given.
        /// </summary>
        public bool SaveWGoodsCategory(TWGoodsCategory obj)
        {
            return AreaDb.Insert(obj);
        }

        /// <summary>
        /// Returns the typed TWGoodsCategory list from AreaDb.Find, not Hashtable rows.
        /// </summary>
        public List<TWGoodsCategory> SearchWGoodsCategory(TWGoodsCategory obj)
        {
            return AreaDb.Find(obj);
        }

        /// <summary>
        /// No key column names are passed, unlike UpdateWGoods.
        /// </summary>
        public bool UpdateWGoodsCategory(TWGoodsCategory obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
