using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Roles.</summary>
    public class HRoleBusiness
    {
        public List<THRole> SearchHRole(THRole obj)
        {
            return AreaDb.Find(obj);
        }

        public IList<Hashtable> QueryHRole(THRole obj)
        {
            return AreaDb.FindRows(obj);
        }

        public bool SaveHRole(THRole obj)
        {
            return AreaDb.Insert(obj);
        }

        public bool UpdateHRole(THRole obj)
        {
            return AreaDb.Update(obj);
        }

        public bool DeleteHRole(THRole obj)
        {
            return AreaDb.Delete(obj);
        }
    }
}
