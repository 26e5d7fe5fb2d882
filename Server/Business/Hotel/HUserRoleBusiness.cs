using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Users' roles.</summary>
    public class HUserRoleBusiness
    {
        public List<THUserRole> SearchHUserRole(THUserRole obj)
        {
            return AreaDb.Find(obj);
        }

        public bool SaveHUserRole(THUserRole obj)
        {
            return AreaDb.Insert(obj);
        }

        public bool DeleteHUserRole(THUserRole obj)
        {
            return AreaDb.Delete(obj);
        }

        public IList<Hashtable> QueryHUserRole(THUserRole obj)
        {
            return AreaDb.FindRows(obj);
        }

        public bool UpdateHUserRole(THUserRole obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
