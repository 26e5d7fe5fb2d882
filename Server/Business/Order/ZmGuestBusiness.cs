/*
 * Lets callers insert, search and update ZmGuest records through AreaDb. This business offers no
 * delete and adds no logic of its own; each method returns AreaDb's result unchanged.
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
    public partial interface IZmGuestBusiness
    {
        bool SaveZmGuest(ZmGuest obj);
        List<ZmGuest> SearchZmGuest(ZmGuest obj);
        bool UpdateZmGuest(ZmGuest obj);
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class ZmGuestBusiness : IZmGuestBusiness
    {
        public bool SaveZmGuest(ZmGuest obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<ZmGuest> SearchZmGuest(ZmGuest obj)
        {
            // Returns typed ZmGuest objects from AreaDb.Find for the given example.
            return AreaDb.Find(obj);
        }

        public bool UpdateZmGuest(ZmGuest obj)
        {
            // No column names are passed to AreaDb.Update, unlike the order businesses that name
            // their columns.
            return AreaDb.Update(obj);
        }
    }
}
