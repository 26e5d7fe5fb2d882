/*
 * Maintains member types through AreaDb. It offers insert, delete and an update that passes the
 * type_code and hotel_code column names. Example searches return either typed TUMemberType objects
 * or raw Hashtable rows from AreaDb.FindRows. The excludeId search runs the same Find and then
 * filters the results in memory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Business.User;
using MELREVIO.Server.Models;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.Market;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.Sms;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;

namespace MELREVIO.Server.Business.User
{
    public partial interface IUMemberTypeBusiness
    {
        bool DeleteUMemberType(TUMemberType obj);
        List<Hashtable> QueryUMemberType(TUMemberType obj);
        bool SaveUMemberType(TUMemberType obj);
        List<TUMemberType> SearchUMemberType(TUMemberType obj);
        List<TUMemberType> SearchUMemberType(TUMemberType obj, string excludeId);
        bool UpdateUMemberType(TUMemberType obj);
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class UMemberTypeBusiness : IUMemberTypeBusiness
    {
        public bool DeleteUMemberType(TUMemberType obj)
        {
            return AreaDb.Delete(obj);
        }

        public List<Hashtable> QueryUMemberType(TUMemberType obj)
        {
            return AreaDb.FindRows(obj);
        }

        public bool SaveUMemberType(TUMemberType obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<TUMemberType> SearchUMemberType(TUMemberType obj)
        {
            return AreaDb.Find(obj);
        }

        /// <summary>
        /// An empty or null excludeId keeps every match. Otherwise, rows whose Id converted to a
        /// string equals it are dropped: excludeId "7" keeps Id 3 and drops Id 7. The comparison is
        /// exact text, so "07" drops nothing.
        /// </summary>
        public List<TUMemberType> SearchUMemberType(TUMemberType obj, string excludeId)
        {
            return AreaDb.Find(obj).Where(o => string.IsNullOrEmpty(excludeId) || Convert.ToString(o.Id) != excludeId).ToList();
        }

        public bool UpdateUMemberType(TUMemberType obj)
        {
            return AreaDb.Update(obj, "type_code", "hotel_code");
        }
    }
}
