/*
 * Reserved-room records go through this business to AreaDb. The overloads that take a hotel code
 * first pass the record through AreaDb.WithHotel with hotelCode, so the hotel-scoped and plain
 * forms differ only in that step. Search and query both return Hashtable rows from
 * AreaDb.FindRows.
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
    public partial interface IUReserveRoomBusiness
    {
        bool DeleteUReserveRoom(TUReserveRoom obj);
        bool DeleteUReserveRoom(TUReserveRoom obj, string qlyHotelCode, string hotelCode);
        List<Hashtable> QueryUReserveRoom(TUReserveRoom obj);
        bool SaveUReserveRoom(TUReserveRoom obj);
        List<Hashtable> SearchUReserveRoom(TUReserveRoom obj);
        bool UpdateUReserveRoom(TUReserveRoom obj);
        bool UpdateUReserveRoom(TUReserveRoom obj, string qlyHotelCode, string hotelCode);
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class UReserveRoomBusiness : IUReserveRoomBusiness
    {
        public bool DeleteUReserveRoom(TUReserveRoom obj)
        {
            return AreaDb.Delete(obj);
        }

        public bool DeleteUReserveRoom(TUReserveRoom obj, string qlyHotelCode, string hotelCode)
        {
            // The record returned by AreaDb.WithHotel for hotelCode is the one that gets deleted.
            return AreaDb.Delete(AreaDb.WithHotel(obj, hotelCode));
        }

        public List<Hashtable> QueryUReserveRoom(TUReserveRoom obj)
        {
            return AreaDb.FindRows(obj);
        }

        public bool SaveUReserveRoom(TUReserveRoom obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<Hashtable> SearchUReserveRoom(TUReserveRoom obj)
        {
            // Makes the same call as QueryUReserveRoom, so the two methods return identical
            // results.
            return AreaDb.FindRows(obj);
        }

        public bool UpdateUReserveRoom(TUReserveRoom obj)
        {
            // order_no, main_order_no and hotelcode are the columns named to AreaDb.Update. The
            // hotel-scoped overload below names the same three, so a change here belongs in both.
            return AreaDb.Update(obj, "order_no", "main_order_no", "hotelcode");
        }

        public bool UpdateUReserveRoom(TUReserveRoom obj, string qlyHotelCode, string hotelCode)
        {
            return AreaDb.Update(AreaDb.WithHotel(obj, hotelCode), "order_no", "main_order_no", "hotelcode");
        }
    }
}
