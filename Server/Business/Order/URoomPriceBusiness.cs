/*
 * Room-price records go straight through to AreaDb for delete, insert, typed find, row query and
 * update. The one addition is a search overload that leaves one record, given by its id, out of
 * the found list. Callers can use it to find other prices that match an example.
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
    public partial interface IURoomPriceBusiness
    {
        bool DeleteURoomPrice(TURoomPrice obj);
        List<Hashtable> QueryURoomPrice(TURoomPrice obj);
        bool SaveURoomPrice(TURoomPrice obj);
        List<TURoomPrice> SearchURoomPrice(TURoomPrice obj);
        List<TURoomPrice> SearchURoomPrice(TURoomPrice obj, string excludeId);
        bool UpdateURoomPrice(TURoomPrice obj);
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class URoomPriceBusiness : IURoomPriceBusiness
    {
        public bool DeleteURoomPrice(TURoomPrice obj)
        {
            return AreaDb.Delete(obj);
        }

        public List<Hashtable> QueryURoomPrice(TURoomPrice obj)
        {
            return AreaDb.FindRows(obj);
        }

        public bool SaveURoomPrice(TURoomPrice obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<TURoomPrice> SearchURoomPrice(TURoomPrice obj)
        {
            return AreaDb.Find(obj);
        }

        public List<TURoomPrice> SearchURoomPrice(TURoomPrice obj, string excludeId)
        {
            // The filter runs in memory after AreaDb.Find. A null or empty excludeId keeps every
            // record. Otherwise each Id is turned to a string and compared as text, so "7" drops
            // the record with Id 7 but "07" drops none.
            return AreaDb.Find(obj).Where(o => string.IsNullOrEmpty(excludeId) || Convert.ToString(o.Id) != excludeId).ToList();
        }

        public bool UpdateURoomPrice(TURoomPrice obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
