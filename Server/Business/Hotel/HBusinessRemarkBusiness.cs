/*
 * Gives create, read, update and delete over business remarks, with each method a single AreaDb
 * call on the example passed in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Business remarks.</summary>
    public class HBusinessRemarkBusiness
    {
        /// <summary>
        /// Returns typed models; QueryHBusinessRemark returns the same matches as hashtable rows.
        /// </summary>
        public List<THBusinessRemark> SearchHBusinessRemark(THBusinessRemark obj)
        {
            return AreaDb.Find(obj);
        }

        public IList<Hashtable> QueryHBusinessRemark(THBusinessRemark obj)
        {
            return AreaDb.FindRows(obj);
        }

        public bool SaveHBusinessRemark(THBusinessRemark obj)
        {
            return AreaDb.Insert(obj);
        }

        /// <summary>
        /// The update goes through AreaDb's default matching, since no key columns are named here.
        /// </summary>
        public bool UpdateHBusinessRemark(THBusinessRemark obj)
        {
            return AreaDb.Update(obj);
        }

        public bool DeleteHBusinessRemark(THBusinessRemark obj)
        {
            return AreaDb.Delete(obj);
        }
    }
}
