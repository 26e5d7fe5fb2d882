/*
 * Special-room prices go through RSpecialRoomPriceBusiness to AreaDb. Delete, insert and update
 * pass the TRSpecialRoomPrice on unchanged, while the search first drops one column. No state is
 * kept, and each result comes straight back from AreaDb.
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
    public partial interface IRSpecialRoomPriceBusiness
    {
        bool DeleteRSpecialRoomPrice(TRSpecialRoomPrice obj);
        bool SaveRSpecialRoomPrice(TRSpecialRoomPrice obj);
        List<TRSpecialRoomPrice> SearchRSpecialRoomPrice(TRSpecialRoomPrice obj);
        bool UpdateRSpecialRoomPrice(TRSpecialRoomPrice obj);
    }
}

namespace MELREVIO.Server.Business.Room.Impl
{
    public partial class RSpecialRoomPriceBusiness : IRSpecialRoomPriceBusiness
    {
        public bool DeleteRSpecialRoomPrice(TRSpecialRoomPrice obj)
        {
            return AreaDb.Delete(obj);
        }

        public bool SaveRSpecialRoomPrice(TRSpecialRoomPrice obj)
        {
            return AreaDb.Insert(obj);
        }

        /// <summary>Prices matching the example; its modification time is no filter.</summary>
        public List<TRSpecialRoomPrice> SearchRSpecialRoomPrice(TRSpecialRoomPrice obj)
        {
            // Find receives the result of Without rather than obj itself. Because last_mod_time is
            // left out, two prices that differ only in that column both come back.
            return AreaDb.Find(AreaDb.Without(obj, "last_mod_time"));
        }

        public bool UpdateRSpecialRoomPrice(TRSpecialRoomPrice obj)
        {
            // No column names are passed here, unlike the two-argument Update calls of the room
            // type and special room classes.
            return AreaDb.Update(obj);
        }
    }
}
