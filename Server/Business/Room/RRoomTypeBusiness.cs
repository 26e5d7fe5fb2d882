/*
 * Room-type records pass straight through to AreaDb. Each public method of RRoomTypeBusiness hands
 * its TRRoomType argument to one AreaDb call and returns that call's result, with no checks or
 * state of its own.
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
    public partial interface IRRoomTypeBusiness
    {
        bool DeleteRRoomType(TRRoomType obj);
        List<Hashtable> QueryRRoomType(TRRoomType obj);
        bool SaveRRoomType(TRRoomType obj);
        List<TRRoomType> SearchRRoomType(TRRoomType obj);
        bool UpdateRRoomType(TRRoomType obj);
    }
}

namespace MELREVIO.Server.Business.Room.Impl
{
    public partial class RRoomTypeBusiness : IRRoomTypeBusiness
    {
        public bool DeleteRRoomType(TRRoomType obj)
        {
            return AreaDb.Delete(obj);
        }

        /// <summary>
        /// This takes the same argument as SearchRRoomType, but FindRows yields each row as a
        /// Hashtable rather than as TRRoomType objects.
        /// </summary>
        public List<Hashtable> QueryRRoomType(TRRoomType obj)
        {
            return AreaDb.FindRows(obj);
        }

        public bool SaveRRoomType(TRRoomType obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<TRRoomType> SearchRRoomType(TRRoomType obj)
        {
            return AreaDb.Find(obj);
        }

        /// <summary>
        /// Like UpdateRSpecialRoom, this passes two column names with the object, here
        /// room_type_code and hotel_code. The other Update methods in these classes pass the object
        /// alone.
        /// </summary>
        public bool UpdateRRoomType(TRRoomType obj)
        {
            return AreaDb.Update(obj, "room_type_code", "hotel_code");
        }
    }
}
