/*
 * Booking records in t_u_reserve pass through this business to AreaDb. Delete, save, raw query and
 * update go straight through. Only the search builds its own SQL, and it turns two fields of the
 * example into date conditions instead of equality matches.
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

        /// <summary>Bookings matching the set fields; InTime1 asks for those holding a room on that night, OutTime for those not ended by then.</summary>
        public List<TUReserve> SearchUReserve(TUReserve obj)
        {
            // InTime1 and OutTime are removed from the example so they are not matched as equal
            // columns, and each becomes its own condition. For example, a booking in on day 3 and
            // out on day 5 is found for InTime1 on day 3 or 4 but not on day 5, because its out
            // date must be after that night.
            var q = new SqlText("select * from t_u_reserve where 1=1").Example(AreaDb.Without(obj, "in_time1", "out_time"))
                .And("date(in_time) <= date({0})", obj.InTime1).And("date(out_time) > date({0})", obj.InTime1).And("out_time > {0}", obj.OutTime);
            // Sorting by id gives repeated searches the same order.
            return AreaDb.List<TUReserve>(q.OrderBy("id"));
        }

        public bool UpdateUReserve(TUReserve obj)
        {
            return AreaDb.Update(obj, "order_no", "hotelcode");
        }
    }
}
