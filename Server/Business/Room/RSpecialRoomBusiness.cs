/*
 * Special-room records go through RSpecialRoomBusiness to AreaDb, one call per method, and
 * AreaDb's result comes back unchanged. The class keeps no state, so the order of calls is left to
 * the caller.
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
    public partial interface IRSpecialRoomBusiness
    {
        bool DeleteRSpecialRoom(TRSpecialRoom obj);
        List<TRSpecialRoom> QueryRSpecialRoom(TRSpecialRoom obj);
        bool SaveRSpecialRoom(TRSpecialRoom obj);
        List<TRSpecialRoom> SearchRSpecialRoom(TRSpecialRoom obj);
        bool UpdateRSpecialRoom(TRSpecialRoom obj);
    }
}

namespace MELREVIO.Server.Business.Room.Impl
{
    public partial class RSpecialRoomBusiness : IRSpecialRoomBusiness
    {
        public bool DeleteRSpecialRoom(TRSpecialRoom obj)
        {
            return AreaDb.Delete(obj);
        }

        /// <summary>
        /// This runs the same AreaDb.Find call as SearchRSpecialRoom, so for one argument the two
        /// return the same list. Unlike QueryRRoomType, it returns typed objects rather than
        /// Hashtables.
        /// </summary>
        public List<TRSpecialRoom> QueryRSpecialRoom(TRSpecialRoom obj)
        {
            return AreaDb.Find(obj);
        }

        public bool SaveRSpecialRoom(TRSpecialRoom obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<TRSpecialRoom> SearchRSpecialRoom(TRSpecialRoom obj)
        {
            return AreaDb.Find(obj);
        }

        /// <summary>
        /// The update is given plan_code and hotel_code by name together with the object, in that
        /// order.
        /// </summary>
        public bool UpdateRSpecialRoom(TRSpecialRoom obj)
        {
            return AreaDb.Update(obj, "plan_code", "hotel_code");
        }
    }
}
