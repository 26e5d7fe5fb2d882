/*
 * Protocol prices (TUProtocolPrice) are deleted, listed, saved, searched and updated through one
 * AreaDb call each, taking the caller's object as it is. The class holds no state and runs no
 * checks, so errors and empty results come straight from AreaDb. Query returns Hashtable rows,
 * while Search returns TUProtocolPrice objects for the same example.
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
    public partial interface IUProtocolPriceBusiness
    {
        bool DeleteUProtocolPrice(TUProtocolPrice obj);
        List<Hashtable> QueryUProtocolPrice(TUProtocolPrice obj);
        bool SaveUProtocolPrice(TUProtocolPrice obj);
        List<TUProtocolPrice> SearchUProtocolPrice(TUProtocolPrice obj);
        bool UpdateUProtocolPrice(TUProtocolPrice obj);
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class UProtocolPriceBusiness : IUProtocolPriceBusiness
    {
        public bool DeleteUProtocolPrice(TUProtocolPrice obj)
        {
            return AreaDb.Delete(obj);
        }

        public List<Hashtable> QueryUProtocolPrice(TUProtocolPrice obj)
        {
            return AreaDb.FindRows(obj);
        }

        public bool SaveUProtocolPrice(TUProtocolPrice obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<TUProtocolPrice> SearchUProtocolPrice(TUProtocolPrice obj)
        {
            return AreaDb.Find(obj);
        }

        public bool UpdateUProtocolPrice(TUProtocolPrice obj)
        {
            // The update passes only the object, with no column names, unlike the intermediary and
            // history-order updates.
            return AreaDb.Update(obj);
        }
    }
}
