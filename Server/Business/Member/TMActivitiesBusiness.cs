/*
 * Keeps activity records through AreaDb and reads them back either as typed records found by
 * example or as joined rows listing each activity's tiers. Saving returns the new row's id, not a
 * flag, because store value modes point back to an activity through activitiesid and amount
 * present rules point to a mode through store_value_mode_id. An activity is therefore saved first,
 * then its modes, then their rules.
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
    public partial interface ITMActivitiesBusiness
    {
        bool DeleteTMActivities(TMActivities obj);
        List<Hashtable> QueryTMActivities(TMActivities obj);
        long SaveTMActivities(TMActivities obj);
        List<TMActivities> SearchTMActivities(TMActivities obj);
        bool UpdateTMActivities(TMActivities obj);
    }
}

namespace MELREVIO.Server.Business.Member.Impl
{
    public partial class TMActivitiesBusiness : ITMActivitiesBusiness
    {
        public bool DeleteTMActivities(TMActivities obj)
        {
            return AreaDb.Delete(obj);
        }

        /// <summary>The tiers of the activities: each store value mode with its amount present rule and the activity's columns, the tier's own ids as mode_id and rule_id.</summary>
        public List<Hashtable> QueryTMActivities(TMActivities obj)
        {
            // Inner joins drop activities with no store value mode and modes with no rule; an
            // activity with two modes and three rules under each yields six rows, ordered by mode
            // id only. Example(obj, "a") filters on the activity's set fields alone.
            var q = new SqlText("select a.*, s.id as mode_id, s.activitiesid, s.present_mode, s.ratio, p.id as rule_id, p.point, p.present_amount, p.present_begin, p.store_value_mode_id"
                    + " from t_m_activities a join t_m_store_value_mode s on s.activitiesid = a.id join t_m_amount_present_rule p on p.store_value_mode_id = s.id where 1=1")
                .Example(obj, "a").OrderBy("s.id");
            return AreaDb.Rows(q);
        }

        /// <summary>
        /// InsertId hands back the new activity's id for use as a mode's activitiesid.
        /// </summary>
        public long SaveTMActivities(TMActivities obj)
        {
            return AreaDb.InsertId(obj);
        }

        public List<TMActivities> SearchTMActivities(TMActivities obj)
        {
            return AreaDb.Find(obj);
        }

        public bool UpdateTMActivities(TMActivities obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
