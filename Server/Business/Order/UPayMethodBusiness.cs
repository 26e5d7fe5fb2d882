/*
 * Payment methods (TUPayMethod) get the usual five operations, each a single AreaDb call on the
 * caller's object with the result returned unchanged. QueryUPayMethod and SearchUPayMethod read
 * the same example in different shapes: Hashtable rows from FindRows, or typed TUPayMethod objects
 * from Find. Nothing is checked before AreaDb runs.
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
    public partial interface IUPayMethodBusiness
    {
        bool DeleteUPayMethod(TUPayMethod obj);
        List<Hashtable> QueryUPayMethod(TUPayMethod obj);
        bool SaveUPayMethod(TUPayMethod obj);
        List<TUPayMethod> SearchUPayMethod(TUPayMethod obj);
        bool UpdateUPayMethod(TUPayMethod obj);
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class UPayMethodBusiness : IUPayMethodBusiness
    {
        public bool DeleteUPayMethod(TUPayMethod obj)
        {
            // The delete goes straight to AreaDb, which decides which fields identify the row.
            return AreaDb.Delete(obj);
        }

        public List<Hashtable> QueryUPayMethod(TUPayMethod obj)
        {
            return AreaDb.FindRows(obj);
        }

        public bool SaveUPayMethod(TUPayMethod obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<TUPayMethod> SearchUPayMethod(TUPayMethod obj)
        {
            return AreaDb.Find(obj);
        }

        public bool UpdateUPayMethod(TUPayMethod obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
