/*
 * Gives callers one interface for protocol-unit records, with an implementation that passes each
 * call straight to AreaDb and returns its result unchanged. Every method takes a TUProtocolUnit,
 * either as the example to match or as the record to write, and adds no rules of its own.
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
    public partial interface IUProtocolUnitBusiness
    {
        bool DeleteUProtocolUnit(TUProtocolUnit obj);
        List<Hashtable> QueryUProtocolUnit(TUProtocolUnit obj);
        bool SaveUProtocolUnit(TUProtocolUnit obj);
        List<TUProtocolUnit> SearchUProtocolUnit(TUProtocolUnit obj);
        bool UpdateUProtocolUnit(TUProtocolUnit obj);
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class UProtocolUnitBusiness : IUProtocolUnitBusiness
    {
        public bool DeleteUProtocolUnit(TUProtocolUnit obj)
        {
            return AreaDb.Delete(obj);
        }

        public List<Hashtable> QueryUProtocolUnit(TUProtocolUnit obj)
        {
            // Returns the matches as Hashtable rows through AreaDb.FindRows, where
            // SearchUProtocolUnit uses AreaDb.Find for typed objects.
            return AreaDb.FindRows(obj);
        }

        public bool SaveUProtocolUnit(TUProtocolUnit obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<TUProtocolUnit> SearchUProtocolUnit(TUProtocolUnit obj)
        {
            return AreaDb.Find(obj);
        }

        public bool UpdateUProtocolUnit(TUProtocolUnit obj)
        {
            // archives_no and hotel_code are the column names given to AreaDb.Update here.
            return AreaDb.Update(obj, "archives_no", "hotel_code");
        }
    }
}
