/*
 * Stores and reads TMPromotionrule records by handing each record straight to AreaDb: delete,
 * insert and update, rows as Hashtables, or typed records found by example. The typed search takes
 * an id to leave out, so a caller can look for other rules matching the same example without
 * finding the rule it is editing, for instance before saving a change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Business.Market;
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

namespace MELREVIO.Server.Business.Market
{
    public partial interface IMPromotionruleBusiness
    {
        bool DeleteMPromotionrule(TMPromotionrule obj);
        List<Hashtable> QueryMPromotionrule(TMPromotionrule obj);
        bool SaveMPromotionrule(TMPromotionrule obj);
        List<TMPromotionrule> SearchMPromotionrule(TMPromotionrule obj, string excludeId);
        bool UpdateMPromotionrule(TMPromotionrule obj);
    }
}

namespace MELREVIO.Server.Business.Market.Impl
{
    public partial class MPromotionruleBusiness : IMPromotionruleBusiness
    {
        public bool DeleteMPromotionrule(TMPromotionrule obj)
        {
            return AreaDb.Delete(obj);
        }

        public List<Hashtable> QueryMPromotionrule(TMPromotionrule obj)
        {
            return AreaDb.FindRows(obj);
        }

        public bool SaveMPromotionrule(TMPromotionrule obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<TMPromotionrule> SearchMPromotionrule(TMPromotionrule obj, string excludeId)
        {
            // excludeId is compared with each Id converted to a string; null or empty keeps all
            // matches, and a value such as "12" removes only the rule whose Id converts to "12".
            return AreaDb.Find(obj).Where(o => string.IsNullOrEmpty(excludeId) || Convert.ToString(o.Id) != excludeId).ToList();
        }

        public bool UpdateMPromotionrule(TMPromotionrule obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
