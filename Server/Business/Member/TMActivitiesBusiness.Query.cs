using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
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
    public partial interface ITMActivitiesBusiness
    {
        List<TMActivities> QueryActDate(TMActivities obj);
        List<TMActivities> QueryActDateNull(TMActivities obj);
        List<TMActivities> QueryColsestAct(TMActivities obj);
        List<TMActivities> SelectExistTMActivities(TMActivities obj);
        List<Hashtable> QueryEffectiveTMActivities(TMActivities obj);
        List<Hashtable> QueryTMPointAccrule(TMActivities obj);
        List<Hashtable> QueryTmPointExchangeRule(TMActivities obj);
    }
}

namespace MELREVIO.Server.Business.Market
{
    public partial interface IMPromotionruleBusiness
    {
        List<Hashtable> QueryIsOldNewCode(TMPromotionrule obj, string excludeId);
    }
}

namespace MELREVIO.Server.Business.Member.Impl
{
    public partial class TMActivitiesBusiness
    {
        /// <summary>A date field of the model, none when unset.</summary>
        private static DateTime? Date(object model, string column)
        {
            var d = AreaDb.Get<DateTime?>(model, column);
            return d.HasValue && d.Value > DateTime.MinValue ? d : null;
        }

        /// <summary>The activities of the example, the date fields not used as filters.</summary>
        private static List<TMActivities> Plain(TMActivities obj)
        {
            return AreaDb.Find(AreaDb.Without(obj, "begin_time", "end_time", "query_date"));
        }

        private static bool Covers(TMActivities a, DateTime day)
        {
            DateTime? begin = Date(a, "begin_time"), end = Date(a, "end_time");
            return begin.HasValue && end.HasValue && begin.Value.Date <= day.Date && end.Value.Date >= day.Date;
        }

        private static bool Unlimited(TMActivities a)
        {
            return !Date(a, "begin_time").HasValue && !Date(a, "end_time").HasValue;
        }

        /// <summary>Dated activities of the card type running on QueryDate.</summary>
        public List<TMActivities> QueryActDate(TMActivities obj)
        {
            DateTime day = Date(obj, "query_date") ?? DateTime.Today;
            return Plain(obj).Where(a => Covers(a, day)).ToList();
        }

        /// <summary>Activities of the card type without a period.</summary>
        public List<TMActivities> QueryActDateNull(TMActivities obj)
        {
            return Plain(obj).Where(Unlimited).ToList();
        }

        /// <summary>The activities in force today for the card type: dated ones running today first (latest start first), then those without a period.</summary>
        public List<TMActivities> QueryColsestAct(TMActivities obj)
        {
            var all = Plain(obj);
            return all.Where(a => Covers(a, DateTime.Today)).OrderByDescending(a => Date(a, "begin_time"))
                .Concat(all.Where(Unlimited)).ToList();
        }

        /// <summary>Other activities with the same name, type and card type whose period meets the given one.</summary>
        public List<TMActivities> SelectExistTMActivities(TMActivities obj)
        {
            string id = Convert.ToString(AreaDb.Get(obj, "id"));
            DateTime? begin = Date(obj, "begin_time"), end = Date(obj, "end_time");
            return Plain(AreaDb.Without(obj, "id"))
                .Where(a => Convert.ToString(AreaDb.Get(a, "id")) != id || string.IsNullOrEmpty(id) || id == "0")
                .Where(a =>
                {
                    DateTime? b = Date(a, "begin_time"), e = Date(a, "end_time");
                    return (!b.HasValue && !e.HasValue) || (!begin.HasValue && !end.HasValue)
                           || ((!end.HasValue || !b.HasValue || b.Value <= end.Value) && (!begin.HasValue || !e.HasValue || e.Value >= begin.Value));
                })
                .ToList();
        }

        /// <summary>The point-exchange rules of the activities in force now (running today or without a period), each with its activity's columns.</summary>
        public List<Hashtable> QueryEffectiveTMActivities(TMActivities obj)
        {
            return WithRules<TMPointExchangeRule>(QueryColsestAct(obj));
        }

        private static List<Hashtable> WithRules<TRule>(TMActivities obj) where TRule : new()
        {
            return WithRules<TRule>(AreaDb.Find(obj));
        }

        private static List<Hashtable> WithRules<TRule>(IEnumerable<TMActivities> activities) where TRule : new()
        {
            var rows = new List<Hashtable>();
            foreach (var a in activities)
            {
                var example = new TRule();
                AreaDb.Set(example, "activities_id", AreaDb.Get(a, "id"));
                foreach (var rule in AreaDb.FindRows(example))
                {
                    foreach (DictionaryEntry e in AreaDb.ToRow(a))
                        if (!rule.ContainsKey(e.Key)) rule[e.Key] = e.Value;
                    rule["activities_name"] = AreaDb.Get(a, "activities_name");
                    rule["begin_time"] = Date(a, "begin_time");
                    rule["end_time"] = Date(a, "end_time");
                    rows.Add(rule);
                }
            }
            return rows;
        }

        /// <summary>The point-earning rules of the activity with the activity's columns.</summary>
        public List<Hashtable> QueryTMPointAccrule(TMActivities obj)
        {
            return WithRules<TMAccrule>(obj);
        }

        /// <summary>The point-exchange rules of the activity with the activity's columns.</summary>
        public List<Hashtable> QueryTmPointExchangeRule(TMActivities obj)
        {
            return WithRules<TMPointExchangeRule>(obj);
        }
    }
}

namespace MELREVIO.Server.Business.Market.Impl
{
    public partial class MPromotionruleBusiness
    {
        /// <summary>Promotion rules of the hotel with the same old and new member types (other than the rule being edited).</summary>
        public List<Hashtable> QueryIsOldNewCode(TMPromotionrule obj, string excludeId)
        {
            var q = new SqlText("select * from t_m_promotionrule where 1=1")
                .And("hotel_code = {0}", obj.HotelCode)
                .And("oldtypecode = {0}", obj.Oldtypecode)
                .And("newtypecode = {0}", obj.Newtypecode);
            if (!string.IsNullOrEmpty(excludeId)) q.Add("and id <> {0}", excludeId);
            return AreaDb.Rows(q);
        }
    }
}
