/*
 * Gives create, read, update and delete over print history through AreaDb, returning each call's
 * result unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Print history.</summary>
    public class HPrintHistoryBusiness
    {
        /// <summary>
        /// Returns typed models; QueryHPrintHistory returns the same matches as hashtable rows.
        /// </summary>
        public List<THPrintHistory> SearchHPrintHistory(THPrintHistory obj)
        {
            return AreaDb.Find(obj);
        }

        public IList<Hashtable> QueryHPrintHistory(THPrintHistory obj)
        {
            return AreaDb.FindRows(obj);
        }

        public bool SaveHPrintHistory(THPrintHistory obj)
        {
            return AreaDb.Insert(obj);
        }

        /// <summary>
        /// No key columns are named, so AreaDb's default matching applies.
        /// </summary>
        public bool UpdateHPrintHistory(THPrintHistory obj)
        {
            return AreaDb.Update(obj);
        }

        public bool DeleteHPrintHistory(THPrintHistory obj)
        {
            return AreaDb.Delete(obj);
        }
    }
}
