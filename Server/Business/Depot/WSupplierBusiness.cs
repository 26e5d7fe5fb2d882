/*
 * Exposes supplier records through a business contract whose implementation forwards each call to
 * AreaDb. The excluding search adds one step of its own: it filters the fetched list in memory.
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
    public partial interface IWSupplierBusiness
    {
        bool DeleteWSupplier(TWSupplier obj);
        List<Hashtable> QueryWSupplier(TWSupplier obj);
        bool SaveWSupplier(TWSupplier obj);
        List<TWSupplier> SearchWSupplier(TWSupplier obj, string excludeId);
        bool UpdateWSupplier(TWSupplier obj);
    }
}

namespace MELREVIO.Server.Business.Depot.Impl
{
    public partial class WSupplierBusiness : IWSupplierBusiness
    {
        public bool DeleteWSupplier(TWSupplier obj)
        {
            return AreaDb.Delete(obj);
        }

        public List<Hashtable> QueryWSupplier(TWSupplier obj)
        {
            return AreaDb.FindRows(obj);
        }

        public bool SaveWSupplier(TWSupplier obj)
        {
            return AreaDb.Insert(obj);
        }

        /// <summary>
        /// A null or empty excludeId keeps every row. Otherwise each Id is turned into a string and
        /// compared exactly, so for an integer Id of 12, excludeId "12" drops it but "012" does
        /// not. The filter runs after Find, so every match is fetched first.
        /// </summary>
        public List<TWSupplier> SearchWSupplier(TWSupplier obj, string excludeId)
        {
            return AreaDb.Find(obj).Where(o => string.IsNullOrEmpty(excludeId) || Convert.ToString(o.Id) != excludeId).ToList();
        }

        public bool UpdateWSupplier(TWSupplier obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
