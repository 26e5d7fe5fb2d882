/*
 * Keeps amount present rules through AreaDb: insert, update and delete pass the record straight
 * through and return AreaDb's success flag, and search returns the rules that match an example. A
 * rule's store_value_mode_id ties it to a store value mode, and
 * TMActivitiesBusiness.QueryTMActivities joins on that column, so a rule with no matching mode is
 * absent from that listing.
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
    public partial interface ITMAmountPresentRuleBusiness
    {
        bool DeleteTMAmountPresentRule(TMAmountPresentRule obj);
        bool SaveTMAmountPresentRule(TMAmountPresentRule obj);
        List<TMAmountPresentRule> SearchTMAmountPresentRule(TMAmountPresentRule obj);
        bool UpdateTMAmountPresentRule(TMAmountPresentRule obj);
    }
}

namespace MELREVIO.Server.Business.Member.Impl
{
    public partial class TMAmountPresentRuleBusiness : ITMAmountPresentRuleBusiness
    {
        public bool DeleteTMAmountPresentRule(TMAmountPresentRule obj)
        {
            return AreaDb.Delete(obj);
        }

        /// <summary>
        /// Unlike activities and modes, this insert returns only a success flag, not the new id.
        /// </summary>
        public bool SaveTMAmountPresentRule(TMAmountPresentRule obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<TMAmountPresentRule> SearchTMAmountPresentRule(TMAmountPresentRule obj)
        {
            return AreaDb.Find(obj);
        }

        public bool UpdateTMAmountPresentRule(TMAmountPresentRule obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
