/*
 * History orders are deleted, queried, inserted, searched and updated by handing the caller's
 * TUHistoryOrder to the matching AreaDb call, with no state kept in the class. Only delete checks
 * its input first and ties the row to a hotel. Update passes two column names to AreaDb.Update
 * along with the object.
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
    public partial interface IUHistoryOrderBusiness
    {
        bool DeleteUHistoryOrder(TUHistoryOrder obj, string qlyHotelCode, string hotelCode);
        List<Hashtable> QueryUHistoryOrder(TUHistoryOrder obj);
        bool SaveUHistoryOrder(TUHistoryOrder obj);
        List<TUHistoryOrder> SearchUHistoryOrder(TUHistoryOrder obj);
        bool UpdateUHistoryOrder(TUHistoryOrder obj);
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class UHistoryOrderBusiness : IUHistoryOrderBusiness
    {
        /// <summary>Deletes the history order named by its id or check-in number (in the hotel); nothing without either.</summary>
        public bool DeleteUHistoryOrder(TUHistoryOrder obj, string qlyHotelCode, string hotelCode)
        {
            // Without an id or a non-empty check-in number, the method returns false and AreaDb is
            // never called. An empty CheckInno counts the same as a null one.
            if (obj.Id == null && string.IsNullOrEmpty(obj.CheckInno)) return false;
            // The example goes through AreaDb.WithHotel with hotelCode before the delete, so the
            // delete also carries the hotel.
            return AreaDb.Delete(AreaDb.WithHotel(obj, hotelCode));
        }

        public List<Hashtable> QueryUHistoryOrder(TUHistoryOrder obj)
        {
            return AreaDb.FindRows(obj);
        }

        public bool SaveUHistoryOrder(TUHistoryOrder obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<TUHistoryOrder> SearchUHistoryOrder(TUHistoryOrder obj)
        {
            return AreaDb.Find(obj);
        }

        public bool UpdateUHistoryOrder(TUHistoryOrder obj)
        {
            // Unlike the other update wrappers here, this one passes the column names checkinno
            // and hotelcode to AreaDb.Update.
            return AreaDb.Update(obj, "checkinno", "hotelcode");
        }
    }
}
