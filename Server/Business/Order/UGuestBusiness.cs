/*
 * Covers the basic guest archive operations. Insert returns AreaDb.InsertId's long, search matches
 * the example's set fields through AreaDb.Find, and update passes the archives_no column name. The
 * class is partial, so the same instance also carries the in-house and paged guest searches.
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
    public partial interface IUGuestBusiness
    {
        long SaveUGuest(TUGuest obj);
        List<TUGuest> SearchUGuest(TUGuest obj);
        bool UpdateUGuest(TUGuest obj);
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class UGuestBusiness : IUGuestBusiness
    {
        public long SaveUGuest(TUGuest obj)
        {
            return AreaDb.InsertId(obj);
        }

        public List<TUGuest> SearchUGuest(TUGuest obj)
        {
            return AreaDb.Find(obj);
        }

        public bool UpdateUGuest(TUGuest obj)
        {
            return AreaDb.Update(obj, "archives_no");
        }
    }
}
