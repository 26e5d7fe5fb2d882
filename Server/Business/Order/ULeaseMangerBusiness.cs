/*
 * Lease-manager records get a thin business layer: each of the five methods hands the caller's
 * TULeaseManger straight to the matching AreaDb call (Delete, FindRows, Insert, Find, Update) and
 * returns its result unchanged. The class keeps no state and adds no checks, so what a null or
 * empty example does is decided by AreaDb alone.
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
    public partial interface IULeaseMangerBusiness
    {
        bool DeleteULeaseManger(TULeaseManger obj);
        List<Hashtable> QueryULeaseManger(TULeaseManger obj);
        bool SaveULeaseManger(TULeaseManger obj);
        List<TULeaseManger> SearchULeaseManger(TULeaseManger obj);
        bool UpdateULeaseManger(TULeaseManger obj);
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class ULeaseMangerBusiness : IULeaseMangerBusiness
    {
        public bool DeleteULeaseManger(TULeaseManger obj)
        {
            return AreaDb.Delete(obj);
        }

        /// <summary>
        /// FindRows returns untyped Hashtable rows, while SearchULeaseManger returns typed
        /// TULeaseManger objects for the same example.
        /// </summary>
        public List<Hashtable> QueryULeaseManger(TULeaseManger obj)
        {
            return AreaDb.FindRows(obj);
        }

        public bool SaveULeaseManger(TULeaseManger obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<TULeaseManger> SearchULeaseManger(TULeaseManger obj)
        {
            return AreaDb.Find(obj);
        }

        public bool UpdateULeaseManger(TULeaseManger obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
