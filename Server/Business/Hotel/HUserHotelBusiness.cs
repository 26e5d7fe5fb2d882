/*
 * Gives create, read, update and delete over the hotels a user may work in; each method is one
 * AreaDb call on the example, and its result is returned unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Hotels a user may work in.</summary>
    public class HUserHotelBusiness
    {
        public List<THUserHotel> SearchHUserHotel(THUserHotel obj)
        {
            return AreaDb.Find(obj);
        }

        public IList<Hashtable> QueryHUserHotel(THUserHotel obj)
        {
            return AreaDb.FindRows(obj);
        }

        public bool SaveHUserHotel(THUserHotel obj)
        {
            return AreaDb.Insert(obj);
        }

        /// <summary>
        /// No key columns are named, so the update uses AreaDb's default matching.
        /// </summary>
        public bool UpdateHUserHotel(THUserHotel obj)
        {
            return AreaDb.Update(obj);
        }

        public bool DeleteHUserHotel(THUserHotel obj)
        {
            return AreaDb.Delete(obj);
        }
    }
}
