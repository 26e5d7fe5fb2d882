/*
 * Gives create, read, update and delete over print-related bills, passing each example object to
 * AreaDb without change and returning its result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Bills related to a print.</summary>
    public class HBillRelatedBusiness
    {
        /// <summary>
        /// Returns typed models, while QueryHBillRelated returns the same matches as hashtables.
        /// </summary>
        public List<THBillRelated> SearchHBillRelated(THBillRelated obj)
        {
            return AreaDb.Find(obj);
        }

        public IList<Hashtable> QueryHBillRelated(THBillRelated obj)
        {
            return AreaDb.FindRows(obj);
        }

        /// <summary>
        /// Nothing is validated here; success or failure is whatever AreaDb.Insert reports.
        /// </summary>
        public bool SaveHBillRelated(THBillRelated obj)
        {
            return AreaDb.Insert(obj);
        }

        public bool UpdateHBillRelated(THBillRelated obj)
        {
            return AreaDb.Update(obj);
        }

        public bool DeleteHBillRelated(THBillRelated obj)
        {
            return AreaDb.Delete(obj);
        }
    }
}
