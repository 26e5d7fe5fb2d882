/*
 * Gives create, read, update and delete over employees; each method forwards the example object to
 * AreaDb and returns its result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Employees.</summary>
    public class HEmplBusiness
    {
        /// <summary>
        /// Returns typed models; QueryHEmpl returns the same matches as hashtables.
        /// </summary>
        public List<THEmpl> SearchHEmpl(THEmpl obj)
        {
            return AreaDb.Find(obj);
        }

        public IList<Hashtable> QueryHEmpl(THEmpl obj)
        {
            return AreaDb.FindRows(obj);
        }

        public bool SaveHEmpl(THEmpl obj)
        {
            return AreaDb.Insert(obj);
        }

        public bool UpdateHEmpl(THEmpl obj)
        {
            return AreaDb.Update(obj);
        }

        public bool DeleteHEmpl(THEmpl obj)
        {
            return AreaDb.Delete(obj);
        }
    }
}
