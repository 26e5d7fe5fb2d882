/*
 * Gives create, read, update and delete over menu permissions through AreaDb. Updates are keyed by
 * permission code rather than by the default match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Permissions (menu rights).</summary>
    public class HPermissionBusiness
    {
        public bool SaveHPermission(THPermission obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<THPermission> SearchHPermission(THPermission obj)
        {
            return AreaDb.Find(obj);
        }

        /// <summary>
        /// Returns the same matches as SearchHPermission, as hashtable rows.
        /// </summary>
        public IList<Hashtable> QueryHPermission(THPermission obj)
        {
            return AreaDb.FindRows(obj);
        }

        public bool UpdateHPermission(THPermission obj)
        {
            // Names perm_code as the key column for the update, so a permission is found by its
            // code.
            return AreaDb.Update(obj, "perm_code");
        }

        public bool DeleteHPermission(THPermission obj)
        {
            return AreaDb.Delete(obj);
        }
    }
}
