/*
 * Stores and reads TMAccrule records, each method passing the record straight to AreaDb: delete,
 * insert and update by record, plus rows as Hashtables or typed records found by example. The
 * typed search can also drop one record by id, letting a caller find other records that match the
 * same example while leaving out the one it is editing.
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
    public partial interface IMAccruleBusiness
    {
        bool DeleteMAccrule(TMAccrule obj);
        List<Hashtable> QueryMAccrule(TMAccrule obj);
        bool SaveMAccrule(TMAccrule obj);
        List<TMAccrule> SearchMAccrule(TMAccrule obj, string excludeId);
        bool UpdateMAccrule(TMAccrule obj);
    }
}

namespace MELREVIO.Server.Business.Market.Impl
{
    public partial class MAccruleBusiness : IMAccruleBusiness
    {
        public bool DeleteMAccrule(TMAccrule obj)
        {
            return AreaDb.Delete(obj);
        }

        public List<Hashtable> QueryMAccrule(TMAccrule obj)
        {
            return AreaDb.FindRows(obj);
        }

        public bool SaveMAccrule(TMAccrule obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<TMAccrule> SearchMAccrule(TMAccrule obj, string excludeId)
        {
            // excludeId is compared with each Id converted to a string; a null or empty excludeId
            // keeps every match, while "7" drops only the record whose Id converts to "7".
            return AreaDb.Find(obj).Where(o => string.IsNullOrEmpty(excludeId) || Convert.ToString(o.Id) != excludeId).ToList();
        }

        public bool UpdateMAccrule(TMAccrule obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
