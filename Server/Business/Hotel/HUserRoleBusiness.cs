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

        /// <summary>Gives the user the role once; the relation takes its own id (the user screen sends the role's id along).</summary>
        public bool SaveHUserRole(THUserRole obj)
        {
            obj.Id = null;
            if (AreaDb.Find(new THUserRole { UserId = obj.UserId, RoleCode = obj.RoleCode, HotelCode = obj.HotelCode }).Count > 0) return true;
            return AreaDb.Insert(obj);
        }

        /// <summary>Takes a role from a user (named by user and role), or deletes the relations matching the example.</summary>
        public bool DeleteHUserRole(THUserRole obj)
        {
            if (!string.IsNullOrEmpty(obj.UserId) && !string.IsNullOrEmpty(obj.RoleCode))
                return AreaDb.Delete(new THUserRole { UserId = obj.UserId, RoleCode = obj.RoleCode, HotelCode = obj.HotelCode });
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
