/*
 * Exposes supplier schedules through a business contract. Saves, updates and deletes are forwarded
 * to AreaDb, while search fetches typed schedules and converts each one into a Hashtable by
 * reflection.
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
    public partial interface IWSupplierScheduleBusiness
    {
        bool DeleteWSupplierSchedule(TWSupplierSchedule obj);
        bool SaveWSupplierSchedule(TWSupplierSchedule obj);
        List<Hashtable> SearchWSupplierSchedule(TWSupplierSchedule obj);
        bool UpdateWSupplierSchedule(TWSupplierSchedule obj);
    }
}

namespace MELREVIO.Server.Business.Depot.Impl
{
    public partial class WSupplierScheduleBusiness : IWSupplierScheduleBusiness
    {
        public bool DeleteWSupplierSchedule(TWSupplierSchedule obj)
        {
            return AreaDb.Delete(obj);
        }

        public bool SaveWSupplierSchedule(TWSupplierSchedule obj)
        {
            return AreaDb.Insert(obj);
        }

        /// <summary>Matching schedules as rows keyed by the model's member names (CreateTime, SupplierCode, …), as the payable report reads them.</summary>
        public List<Hashtable> SearchWSupplierSchedule(TWSupplierSchedule obj)
        {
            // Each object from Find becomes one row, and the rows keep Find's order.
            return AreaDb.Find(obj).Select(s =>
            {
                var row = new Hashtable();
                // GetProperties is read again for every row, and every public property is copied,
                // nulls included, so a row has a key for each property even when its value is
                // null. Hashtable keys compare case-sensitively by default, so readers must use
                // the exact property casing.
                foreach (var p in typeof(TWSupplierSchedule).GetProperties()) row[p.Name] = p.GetValue(s, null);
                return row;
            }).ToList();
        }

        public bool UpdateWSupplierSchedule(TWSupplierSchedule obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
