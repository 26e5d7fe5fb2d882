/*
 * Reads and appends server version log entries. It has no update or delete, so entries are only
 * ever added through this class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Server version log.</summary>
    public class HUpdateLogBusiness
    {
        /// <summary>
        /// Returns typed models; QueryHUpdateLog returns the same matches as hashtables.
        /// </summary>
        public List<THUpdateLog> SearchHUpdateLog(THUpdateLog obj)
        {
            return AreaDb.Find(obj);
        }

        public IList<Hashtable> QueryHUpdateLog(THUpdateLog obj)
        {
            return AreaDb.FindRows(obj);
        }

        public bool SaveHUpdateLog(THUpdateLog obj)
        {
            return AreaDb.Insert(obj);
        }
    }
}
