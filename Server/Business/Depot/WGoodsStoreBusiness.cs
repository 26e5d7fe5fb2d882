/*
 * Exposes goods store records through a business contract whose implementation forwards every call
 * to AreaDb unchanged. The same lookup is offered in two shapes: Hashtable rows whose columns are
 * read by key, and typed TWGoodsStore objects.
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
    public partial interface IWGoodsStoreBusiness
    {
        bool DeleteWGoodsStore(TWGoodsStore obj);
        List<Hashtable> QueryWGoodsStore(TWGoodsStore obj);
        bool SaveWGoodsStore(TWGoodsStore obj);
        List<TWGoodsStore> SearchWGoodsStore(TWGoodsStore obj);
        bool UpdateWGoodsStore(TWGoodsStore obj);
    }
}

namespace MELREVIO.Server.Business.Depot.Impl
{
    public partial class WGoodsStoreBusiness : IWGoodsStoreBusiness
    {
        public bool DeleteWGoodsStore(TWGoodsStore obj)
        {
            return AreaDb.Delete(obj);
        }

        /// <summary>
        /// Gives FindRows' Hashtable rows; SearchWGoodsStore gives the same lookup as TWGoodsStore
        /// objects through Find.
        /// </summary>
        public List<Hashtable> QueryWGoodsStore(TWGoodsStore obj)
        {
            return AreaDb.FindRows(obj);
        }

        public bool SaveWGoodsStore(TWGoodsStore obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<TWGoodsStore> SearchWGoodsStore(TWGoodsStore obj)
        {
            return AreaDb.Find(obj);
        }

        /// <summary>
        /// The result is AreaDb.Update's bool, passed back as is; nothing here retries or reports
        /// why a false came back.
        /// </summary>
        public bool UpdateWGoodsStore(TWGoodsStore obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
