/*
 * Gives create, read, update and delete over an event's room prices; each method is one AreaDb
 * call on the example passed in, and its result is returned unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Room prices of an event.</summary>
    public class HEventRoomPriceBusiness
    {
        public List<THEventRoomPrice> SearchTHEventRoomPrice(THEventRoomPrice obj)
        {
            return AreaDb.Find(obj);
        }

        public bool SaveTHEventRoomPrice(THEventRoomPrice obj)
        {
            return AreaDb.Insert(obj);
        }

        /// <summary>
        /// No key columns are named, so the update uses AreaDb's default matching.
        /// </summary>
        public bool UpdateTHEventRoomPrice(THEventRoomPrice obj)
        {
            return AreaDb.Update(obj);
        }

        public bool DeleteTHEventRoomPrice(THEventRoomPrice obj)
        {
            return AreaDb.Delete(obj);
        }
    }
}
