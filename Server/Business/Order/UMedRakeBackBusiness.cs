/*
 * Rebate rules (TUMedRakeBack) are deleted, inserted, searched and updated by passing the caller's
 * object directly to the matching AreaDb call and returning its result. The class is partial: its
 * paged and Hashtable-based queries sit with the intermediary queries, and none of the methods
 * keeps state or checks its input.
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
    public partial interface IUMedRakeBackBusiness
    {
        bool DeleteUMedRakeBack(TUMedRakeBack obj);
        bool SaveUMedRakeBack(TUMedRakeBack obj);
        List<TUMedRakeBack> SearchUMedRakeBack(TUMedRakeBack obj);
        bool UpdateUMedRakeBack(TUMedRakeBack obj);
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class UMedRakeBackBusiness : IUMedRakeBackBusiness
    {
        public bool DeleteUMedRakeBack(TUMedRakeBack obj)
        {
            // The bool from AreaDb.Delete comes back as is, and no key field is checked first,
            // unlike the history-order delete.
            return AreaDb.Delete(obj);
        }

        public bool SaveUMedRakeBack(TUMedRakeBack obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<TUMedRakeBack> SearchUMedRakeBack(TUMedRakeBack obj)
        {
            return AreaDb.Find(obj);
        }

        public bool UpdateUMedRakeBack(TUMedRakeBack obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
