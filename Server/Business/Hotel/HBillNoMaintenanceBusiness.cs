/*
 * Gives create, read, update and delete over bill-number ranges; each method passes the example
 * object straight to AreaDb and returns its result unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Bill number ranges.</summary>
    public class HBillNoMaintenanceBusiness
    {
        /// <summary>
        /// Returns typed models; the Query method below returns the same matches as hashtable rows.
        /// </summary>
        public List<THBillNoMaintenance> SearchHBillNoMaintenance(THBillNoMaintenance obj)
        {
            return AreaDb.Find(obj);
        }

        public IList<Hashtable> QueryHBillNoMaintenance(THBillNoMaintenance obj)
        {
            return AreaDb.FindRows(obj);
        }

        /// <summary>
        /// No check is made here before the write; the bool comes from AreaDb.
        /// </summary>
        public bool SaveHBillNoMaintenance(THBillNoMaintenance obj)
        {
            return AreaDb.Insert(obj);
        }

        public bool UpdateHBillNoMaintenance(THBillNoMaintenance obj)
        {
            return AreaDb.Update(obj);
        }

        public bool DeleteHBillNoMaintenance(THBillNoMaintenance obj)
        {
            return AreaDb.Delete(obj);
        }
    }
}
