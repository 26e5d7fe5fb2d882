/*
 * Hour-room prices are saved, deleted, found and updated through AreaDb. Only the search changes
 * its input: it leaves the modification time out of the example before the lookup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Business.Room;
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

namespace MELREVIO.Server.Business.Room
{
    public partial interface IRHourRoomPriceBusiness
    {
        bool DeleteRHourRoomPrice(TRHourRoomPrice obj);
        bool SaveRHourRoomPrice(TRHourRoomPrice obj);
        List<TRHourRoomPrice> SearchRHourRoomPrice(TRHourRoomPrice obj);
        bool UpdateRHourRoomPrice(TRHourRoomPrice obj);
    }
}

namespace MELREVIO.Server.Business.Room.Impl
{
    public partial class RHourRoomPriceBusiness : IRHourRoomPriceBusiness
    {
        public bool DeleteRHourRoomPrice(TRHourRoomPrice obj)
        {
            return AreaDb.Delete(obj);
        }

        public bool SaveRHourRoomPrice(TRHourRoomPrice obj)
        {
            return AreaDb.Insert(obj);
        }

        /// <summary>Prices matching the example; its modification time is no filter.</summary>
        public List<TRHourRoomPrice> SearchRHourRoomPrice(TRHourRoomPrice obj)
        {
            // Without this step, a last_mod_time set on the example would also have to match
            // exactly, and prices changed at any other time would be missed.
            return AreaDb.Find(AreaDb.Without(obj, "last_mod_time"));
        }

        public bool UpdateRHourRoomPrice(TRHourRoomPrice obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
