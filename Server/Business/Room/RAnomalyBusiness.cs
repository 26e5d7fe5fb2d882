/*
 * Room anomaly records go through AreaDb. Unlike most businesses here, saving returns a long from
 * AreaDb.InsertId rather than a bool. A save overload first passes the record through
 * AreaDb.WithHotel with the hotel code.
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
    public partial interface IRAnomalyBusiness
    {
        bool DeleteRAnomaly(TRAnomaly obj);
        List<Hashtable> QueryRAnomaly(TRAnomaly obj);
        long SaveRAnomaly(TRAnomaly obj);
        long SaveRAnomaly(TRAnomaly obj, string qlyHotelCode, string hotelCode);
        List<TRAnomaly> SearchRAnomaly(TRAnomaly obj);
        bool UpdateRAnomaly(TRAnomaly obj);
    }
}

namespace MELREVIO.Server.Business.Room.Impl
{
    public partial class RAnomalyBusiness : IRAnomalyBusiness
    {
        public bool DeleteRAnomaly(TRAnomaly obj)
        {
            return AreaDb.Delete(obj);
        }

        public List<Hashtable> QueryRAnomaly(TRAnomaly obj)
        {
            return AreaDb.FindRows(obj);
        }

        public long SaveRAnomaly(TRAnomaly obj)
        {
            // The long from AreaDb.InsertId is passed back unchanged, not turned into a success
            // flag.
            return AreaDb.InsertId(obj);
        }

        public long SaveRAnomaly(TRAnomaly obj, string qlyHotelCode, string hotelCode)
        {
            // Does the same as the plain save, after AreaDb.WithHotel applies hotelCode to the
            // record.
            return AreaDb.InsertId(AreaDb.WithHotel(obj, hotelCode));
        }

        public List<TRAnomaly> SearchRAnomaly(TRAnomaly obj)
        {
            return AreaDb.Find(obj);
        }

        public bool UpdateRAnomaly(TRAnomaly obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
