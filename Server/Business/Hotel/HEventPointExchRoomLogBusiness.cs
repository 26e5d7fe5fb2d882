using System;
using System.Collections.Generic;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Utils;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Log of rooms taken for points.</summary>
    public class HEventPointExchRoomLogBusiness
    {
        /// <summary>Matching log rows, one page of them when a page is given.</summary>
        public List<THEventPointExchRoomLog> SearchTHEventPointExchRoomLog(THEventPointExchRoomLog obj, PageUtil pageUtil)
        {
            return AreaDb.Find(obj, pageUtil, "id desc");
        }

        public bool SaveTHEventPointExchRoomLog(THEventPointExchRoomLog obj)
        {
            return AreaDb.Insert(obj);
        }
    }
}
