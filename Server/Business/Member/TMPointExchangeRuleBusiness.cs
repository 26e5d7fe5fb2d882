/*
 * Keeps point exchange rules through AreaDb: insert, update and delete pass the record straight
 * through and return AreaDb's success flag, and search returns the rules that match the fields set
 * on an example rule. No defaults are filled and no checks are made before a write, so callers
 * supply complete records.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Business.Member;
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

namespace MELREVIO.Server.Business.Member
{
    public partial interface ITMPointExchangeRuleBusiness
    {
        bool DeleteTMPointExchangeRule(TMPointExchangeRule obj);
        bool SaveTMPointExchangeRule(TMPointExchangeRule obj);
        List<TMPointExchangeRule> SearchTMPointExchangeRule(TMPointExchangeRule obj);
        bool UpdateTMPointExchangeRule(TMPointExchangeRule obj);
    }
}

namespace MELREVIO.Server.Business.Member.Impl
{
    public partial class TMPointExchangeRuleBusiness : ITMPointExchangeRuleBusiness
    {
        public bool DeleteTMPointExchangeRule(TMPointExchangeRule obj)
        {
            return AreaDb.Delete(obj);
        }

        public bool SaveTMPointExchangeRule(TMPointExchangeRule obj)
        {
            return AreaDb.Insert(obj);
        }

        /// <summary>
        /// Any field set on obj acts as a filter; the list comes back as AreaDb.Find returns it.
        /// </summary>
        public List<TMPointExchangeRule> SearchTMPointExchangeRule(TMPointExchangeRule obj)
        {
            return AreaDb.Find(obj);
        }

        public bool UpdateTMPointExchangeRule(TMPointExchangeRule obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
