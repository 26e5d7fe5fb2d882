/*
 * Hour-room records pass straight through to AreaDb for delete, find, insert and update, with no
 * logic of their own.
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
    public partial interface IRHourRoomBusiness
    {
        bool DeleteRHourRoom(TRHourRoom obj);
        List<TRHourRoom> QueryRHourRoom(TRHourRoom obj);
        bool SaveRHourRoom(TRHourRoom obj);
        List<TRHourRoom> SearchRHourRoom(TRHourRoom obj);
        bool UpdateRHourRoom(TRHourRoom obj);
    }
}

namespace MELREVIO.Server.Business.Room.Impl
{
    public partial class RHourRoomBusiness : IRHourRoomBusiness
    {
        public bool DeleteRHourRoom(TRHourRoom obj)
        {
            return AreaDb.Delete(obj);
        }

        public List<TRHourRoom> QueryRHourRoom(TRHourRoom obj)
        {
            // QueryRHourRoom and SearchRHourRoom make the same AreaDb.Find call, so both return
            // the same typed list.
            return AreaDb.Find(obj);
        }

        public bool SaveRHourRoom(TRHourRoom obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<TRHourRoom> SearchRHourRoom(TRHourRoom obj)
        {
            return AreaDb.Find(obj);
        }

        public bool UpdateRHourRoom(TRHourRoom obj)
        {
            // z_code and hotel_code are the column names given to AreaDb.Update.
            return AreaDb.Update(obj, "z_code", "hotel_code");
        }
    }
}
