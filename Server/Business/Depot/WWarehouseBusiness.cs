/*
 * Exposes warehouse records through a business contract whose implementation forwards each call to
 * AreaDb. Search has two overloads: one returns Find's list as is, and the other drops the row
 * whose Id matches excludeId.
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
    public partial interface IWWarehouseBusiness
    {
        bool DeleteWWarehouse(TWWarehouse obj);
        bool SaveWWarehouse(TWWarehouse obj);
        List<TWWarehouse> SearchWWarehouse(TWWarehouse obj);
        List<TWWarehouse> SearchWWarehouse(TWWarehouse obj, string excludeId);
        bool UpdateWWarehouse(TWWarehouse obj);
    }
}

namespace MELREVIO.Server.Business.Depot.Impl
{
    public partial class WWarehouseBusiness : IWWarehouseBusiness
    {
        public bool DeleteWWarehouse(TWWarehouse obj)
        {
            return AreaDb.Delete(obj);
        }

        public bool SaveWWarehouse(TWWarehouse obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<TWWarehouse> SearchWWarehouse(TWWarehouse obj)
        {
            return AreaDb.Find(obj);
        }

        /// <summary>
        /// A null or empty excludeId makes this return the same list as the one-argument overload.
        /// Otherwise Id is converted to a string and compared exactly, so for an integer Id of 5
        /// only "5" excludes it. Filtering happens in memory after Find.
        /// </summary>
        public List<TWWarehouse> SearchWWarehouse(TWWarehouse obj, string excludeId)
        {
            return AreaDb.Find(obj).Where(o => string.IsNullOrEmpty(excludeId) || Convert.ToString(o.Id) != excludeId).ToList();
        }

        public bool UpdateWWarehouse(TWWarehouse obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
