/*
 * Room records go through AreaDb. The search treats LockRoom as a switch rather than a field to
 * match. Update names room_code and hotel_code, and an overload applies the hotel code through
 * AreaDb.WithHotel first.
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
    public partial interface IRRoomBusiness
    {
        bool DeleteRRoom(TRRoom obj);
        List<TRRoom> QueryRRoom(TRRoom obj);
        bool SaveRRoom(TRRoom obj);
        List<TRRoom> SearchRRoom(TRRoom obj);
        bool UpdateRRoom(TRRoom obj);
        bool UpdateRRoom(TRRoom obj, string qlyHotelCode, string hotelCode);
    }
}

namespace MELREVIO.Server.Business.Room.Impl
{
    public partial class RRoomBusiness : IRRoomBusiness
    {
        public bool DeleteRRoom(TRRoom obj)
        {
            return AreaDb.Delete(obj);
        }

        public List<TRRoom> QueryRRoom(TRRoom obj)
        {
            return AreaDb.Find(obj);
        }

        public bool SaveRRoom(TRRoom obj)
        {
            return AreaDb.Insert(obj);
        }

        /// <summary>Rooms matching the example; LockRoom 1 in it, as its callers set it, asks for the rooms not locked.</summary>
        public List<TRRoom> SearchRRoom(TRRoom obj)
        {
            // For any LockRoom other than 1, including null, the example is matched as it is.
            if (obj.LockRoom != 1) return AreaDb.Find(obj);
            // lock_room leaves the example so the value 1 is not matched as a column. A null
            // lock_room counts as unlocked, so rooms with null, 0 or 2 are returned and rooms with
            // 1 are not.
            var q = new SqlText("select * from t_r_room where (lock_room is null or lock_room <> 1)").Example(AreaDb.Without(obj, "lock_room"));
            return AreaDb.List<TRRoom>(q.OrderBy("id"));
        }

        public bool UpdateRRoom(TRRoom obj)
        {
            return AreaDb.Update(obj, "room_code", "hotel_code");
        }

        public bool UpdateRRoom(TRRoom obj, string qlyHotelCode, string hotelCode)
        {
            // Names the same columns as the plain update, after AreaDb.WithHotel applies hotelCode
            // to the record.
            return AreaDb.Update(AreaDb.WithHotel(obj, hotelCode), "room_code", "hotel_code");
        }
    }
}
