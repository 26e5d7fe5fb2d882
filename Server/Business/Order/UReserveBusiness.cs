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
    public partial interface IUReserveBusiness
    {
        bool DeleteUReserve(TUReserve obj);
        List<Hashtable> QueryUReserve(TUReserve obj);
        bool SaveUReserve(TUReserve obj);
        List<TUReserve> SearchUReserve(TUReserve obj);
        bool UpdateUReserve(TUReserve obj);
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class UReserveBusiness : IUReserveBusiness
    {
        public bool DeleteUReserve(TUReserve obj)
        {
            return AreaDb.Delete(obj);
        }

        public List<Hashtable> QueryUReserve(TUReserve obj)
        {
            return AreaDb.FindRows(obj);
        }

        public bool SaveUReserve(TUReserve obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<TUReserve> SearchUReserve(TUReserve obj)
        {
            return AreaDb.Find(obj);
        }

        public bool UpdateUReserve(TUReserve obj)
        {
            return AreaDb.Update(obj, "order_no", "hotelcode");
        }
    }
}
