/*
 * Gives create, read, update and delete over operators through AreaDb. Local updates are keyed by
 * user id, while updates sent down from the cloud are first mapped to the local row id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Users (operators).</summary>
    public class HUserBusiness
    {
        public List<THUser> SearchHUser(THUser obj)
        {
            return AreaDb.Find(obj);
        }

        public IList<Hashtable> QueryHUser(THUser obj)
        {
            return AreaDb.FindRows(obj);
        }

        public bool SaveHUser(THUser obj)
        {
            return AreaDb.Insert(obj);
        }

        public bool UpdateHUser(THUser obj)
        {
            // Names user_id as the key column, so the operator is found by login name.
            return AreaDb.Update(obj, "user_id");
        }

        /// <summary>Update sent down from the cloud: the row is named by its login name.</summary>
        public bool UpdateHUser_Server(THUser obj)
        {
            // Looks up the local row by UserId only to get its Id; returns false when there is no
            // local row, and nothing is inserted.
            var row = AreaDb.Find(new THUser { UserId = obj.UserId }).FirstOrDefault();
            if (row == null) return false;
            // The update then goes through AreaDb's default matching, using the local Id copied
            // here.
            obj.Id = row.Id;
            return AreaDb.Update(obj);
        }

        public bool DeleteHUser(THUser obj)
        {
            return AreaDb.Delete(obj);
        }
    }
}
