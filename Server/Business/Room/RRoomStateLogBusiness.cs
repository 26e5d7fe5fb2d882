/*
 * Room-state log rows are written and read through AreaDb. Saving fills in the room type from
 * t_r_room when the caller leaves it empty. The typed search returns logs with the highest ids
 * first, optionally capped by TopCount.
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
    public partial interface IRRoomStateLogBusiness
    {
        bool DeleteRRoomStateLog(TRRoomStateLog obj);
        List<Hashtable> QueryRRoomStateLog(TRRoomStateLog obj);
        bool SaveRRoomStateLog(TRRoomStateLog obj);
        List<TRRoomStateLog> SearchRRoomStateLog(TRRoomStateLog obj);
        bool UpdateRRoomStateLog(TRRoomStateLog obj);
    }
}

namespace MELREVIO.Server.Business.Room.Impl
{
    public partial class RRoomStateLogBusiness : IRRoomStateLogBusiness
    {
        public bool DeleteRRoomStateLog(TRRoomStateLog obj)
        {
            return AreaDb.Delete(obj);
        }

        public List<Hashtable> QueryRRoomStateLog(TRRoomStateLog obj)
        {
            return AreaDb.FindRows(obj);
        }

        /// <summary>Saves the log row with the room's type (清洁查询 filters and shows it), taken from the room when not given.</summary>
        public bool SaveRRoomStateLog(TRRoomStateLog obj)
        {
            // The room is looked up by room_no and hotel_code. Convert.ToString turns a null or
            // DBNull result into an empty string, so the log is still saved, with an empty room
            // type.
            if (string.IsNullOrEmpty(obj.RoomType))
                obj.RoomType = Convert.ToString(AreaDb.Scalar(new SqlText("select room_type_code from t_r_room where room_no = {0} and hotel_code = {1}", obj.RoomNum, obj.HotelCode)));
            return AreaDb.Insert(obj);
        }

        /// <summary>The room's logs, the latest first; TopCount, when set, is how many.</summary>
        public List<TRRoomStateLog> SearchRRoomStateLog(TRRoomStateLog obj)
        {
            // A null, zero or negative TopCount means there is no cap.
            int top = obj.TopCount ?? 0;
            // top_count leaves the example so it is not matched as a column. For example, TopCount
            // 5 asks for page 1 of size 5 sorted by id desc, which is the five highest ids.
            return AreaDb.Find(AreaDb.Without(obj, "top_count"), top > 0 ? new PageUtil { PageIndex = 1, Pagesize = top } : null, "id desc");
        }

        public bool UpdateRRoomStateLog(TRRoomStateLog obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
